/// <summary>
/// Three display states for a bolt icon: disabled, collected, not collected.
/// </summary>
public enum BoltIconState
{
    Disabled,
    Collected,
    NotCollected
}
