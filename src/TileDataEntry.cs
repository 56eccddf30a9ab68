[System.Serializable]
public class TileDataEntry
{
    public Vector2INT index;
    public int variation;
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
