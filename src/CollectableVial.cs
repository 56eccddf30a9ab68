/// <summary>
/// Vial pickup that runs the base collect step, then hides itself.
/// </summary>
public class CollectableVial : Collectable
{
    public override void Collect()
    {
        base.Collect();

        gameObject.SetActive(false);
    }
}
