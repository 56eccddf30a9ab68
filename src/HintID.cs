/// <summary>
/// Tutorial hints; PlayerData stores each one's seen state by member name.
/// </summary>
public enum HintID
{
    TapToGrab,
    CollectBolts,
    CollectVials,
    WorldMap,
    NewCharacterAvialable,
    Laboratory
}
