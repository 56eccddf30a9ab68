/// <summary>
/// Whether a tiles-data update added a tile or replaced one.
/// </summary>
public enum TilesDataUpdateResultAction
{
    Added,
    Replaced
}
