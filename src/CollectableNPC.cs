/// <summary>
/// Pickup that unlocks the NPC named by ID, then hides itself.
/// </summary>
public class CollectableNPC : Collectable
{
    public string ID;

    public override void Collect()
    {
        base.Collect();

        PlayerData.SetNPCUnlocked(ID);
        gameObject.SetActive(false);
    }
}
