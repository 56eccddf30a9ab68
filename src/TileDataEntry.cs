/// <summary>
/// Serializable record of a tile's index and variation. The Tile reference itself is skipped by the
/// Brinonex serializer.
/// </summary>
[System.Serializable]
public class TileDataEntry
{
    public Vector2INT index;
    public int variation;
    [Brinonex.BrinonexNonSerialized]
    public Tile tile;

    public TileDataEntry()
    {

    }

    public TileDataEntry(Tile tile)
    {
        this.tile = tile;
        index = tile.index;
        variation = tile.variation;
    }
}
