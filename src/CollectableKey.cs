/// <summary>
/// Key pickup that runs the base collect step, then hides itself.
/// </summary>
public class CollectableKey : Collectable
{
    public override void Collect()
    {
        base.Collect();

        gameObject.SetActive(false);
    }
}
