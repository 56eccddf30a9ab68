/*
 * Maps a tile's eight-neighbour occupancy bitmask to a variation index used to pick its sprite. A
 * 256-entry lookup table is built once, when the class loads. Each mask is folded to a shape in
 * which a corner counts only when both edges beside it are present.
 */
using System.Collections.Generic;

public static class TileResolver
{
    private const int TopLeft = 1 << 0;
    private const int Top = 1 << 1;
    private const int TopRight = 1 << 2;
    private const int Left = 1 << 3;
    private const int Right = 1 << 4;
    private const int BottomLeft = 1 << 5;
    private const int Bottom = 1 << 6;
    private const int BottomRight = 1 << 7;

    /// <summary>
    /// Each of the 256 masks maps to one of 47 shape indices, from 0 for no neighbours up to 46 for
    /// all eight.
    /// </summary>
    private static readonly int[] variations = CreateVariationsTable();

    public static int ResolveTileVariation(Vector2INT index, TilesData data)
    {
        // Expects GetTileNeighbourSum to return a mask in 0..255, using the bit values above.
        return variations[data.GetTileNeighbourSum(index)];
    }

    private static int RemoveUnconnectedCorners(int neighbourSum)
    {
        // A lone corner, such as mask 1 with only TopLeft set, folds to 0; mask 11 (TopLeft, Top
        // and Left) keeps its corner.
        if ((neighbourSum & Top) == 0 || (neighbourSum & Left) == 0)
            neighbourSum &= ~TopLeft;

        if ((neighbourSum & Top) == 0 || (neighbourSum & Right) == 0)
            neighbourSum &= ~TopRight;

        if ((neighbourSum & Bottom) == 0 || (neighbourSum & Left) == 0)
            neighbourSum &= ~BottomLeft;

        if ((neighbourSum & Bottom) == 0 || (neighbourSum & Right) == 0)
            neighbourSum &= ~BottomRight;

        return neighbourSum;
    }

    private static int[] CreateVariationsTable()
    {
        var shapes = new List<int>();

        for (int sum = 0; sum < 256; ++sum)
        {
            int shape = RemoveUnconnectedCorners(sum);

            if (!shapes.Contains(shape))
                shapes.Add(shape);
        }

        // Sorting makes the indices follow the numeric order of the folded masks.
        shapes.Sort();

        var table = new int[256];

        for (int sum = 0; sum < 256; ++sum)
            table[sum] = shapes.IndexOf(RemoveUnconnectedCorners(sum));

        return table;
    }
}
