/*
 * Keeps the serializable list of placed tiles, each keyed by grid index, and answers queries
 * against it. It can find a tile, list or bitmask its eight surrounding tiles, and add, replace or
 * remove entries. Every lookup is a linear search of the list. AddOrReplaceTile swaps in place any
 * entry that already has the index, so repeated placement at one index does not append a
 * duplicate.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TilesData
{
    /// <summary>
    /// Order matters: a neighbour's position in this array is its bit number in
    /// GetTileNeighbourSum, from (-1,1) as bit 0 to (1,-1) as bit 7.
    /// </summary>
    private static readonly Vector2INT[] neighbourOffsets = {
        new Vector2INT(-1, 1),
        new Vector2INT(0, 1),
        new Vector2INT(1, 1),
        new Vector2INT(-1, 0),
        new Vector2INT(1, 0),
        new Vector2INT(-1, -1),
        new Vector2INT(0, -1),
        new Vector2INT(1, -1),
    };

    public List<TileDataEntry> tiles = new List<TileDataEntry>();

    public TilesData()
    {

    }

    /// <summary>
    /// Sets bit i when a tile exists at index plus neighbourOffsets[i]. For example, tiles only at
    /// index+(0,1) and index+(1,0) set bits 1 and 4, giving 2 + 16 = 18. The result lies in 0..255.
    /// </summary>
    public int GetTileNeighbourSum(Vector2INT index)
    {
        int score = 0;

        for (int i = 0; i < neighbourOffsets.Length; ++i)
        {
            var offset = neighbourOffsets[i];
            var neighbour = GetTile(index + offset);

            if (neighbour != null)
                score |= (1 << i);
        }

        return score;
    }
    public List<TileDataEntry> GetTileNeighbours(Vector2INT index)
    {
        var neighbourList = new List<TileDataEntry>();

        for (int i = 0; i < neighbourOffsets.Length; ++i)
        {
            var offset = neighbourOffsets[i];
            var neighbour = GetTile(index + offset);

            if (neighbour != null)
                neighbourList.Add(neighbour);
        }

        return neighbourList;
    }
    /// <summary>
    /// Returns null when no entry has that index.
    /// </summary>
    public TileDataEntry GetTile(Vector2INT index)
    {
        return tiles.Find(x => x.index == index);
    }
    public void RemoveTile(Vector2INT index)
    {
        var tile = GetTile(index);

        if (tile != null)
        {
            tiles.Remove(tile);

            if (tile.tile != null)
                GameObject.DestroyImmediate(tile.tile.gameObject);
        }
    }
    /// <summary>
    /// Only empties the list; unlike RemoveTile, it destroys no tile GameObject.
    /// </summary>
    public void Clear()
    {
        tiles.Clear();
    }
    /// <summary>
    /// On replace, the old Tile is returned so the caller can dispose of it, and the new entry
    /// keeps the old list position.
    /// </summary>
    public TilesDataUpdateResult AddOrReplaceTile(Tile tileInstance)
    {
        int i = tiles.FindIndex(x => x.index == tileInstance.index);

        if (i >= 0)
        {
            // Replace tile
            var old = tiles[i].tile;
            tiles[i] = new TileDataEntry(tileInstance);

            return new TilesDataUpdateResult(TilesDataUpdateResultAction.Replaced, old);
        }
        else
        {
            // Add tile
            tiles.Add(new TileDataEntry(tileInstance));

            return new TilesDataUpdateResult(TilesDataUpdateResultAction.Added, tileInstance);
        }
    }
}
