/// <summary>
/// Pairs the tile affected by a tiles-data update with whether it was added or replaced.
/// </summary>
public class TilesDataUpdateResult
{
    public TilesDataUpdateResultAction action;
    public Tile tile;

    public TilesDataUpdateResult(TilesDataUpdateResultAction action, Tile tile)
    {
        this.action = action;
        this.tile = tile;
    }
}
