/*
 * Turns the grid stored in data into scene objects, instantiating a prefab per tile under this
 * transform at its grid coordinates. Prefabs come from TilesDatabase by tileset name and variation
 * number. Creating a tile without an explicit variation asks TileResolver for one from the current
 * data. Removing a tile, or rebuilding it with updateNeighbours set, then re-resolves each
 * existing neighbour with propagation off, so a change reaches one ring outward only.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TilesManager : Singleton<TilesManager>, ISceneObject
{
    [HideInInspector]
    public TilesData data;

    [Header("Settings")]
    public bool freezeWorldPosition = true;

    [HideInInspector]
    public string tileset = "world01";

    protected override bool allowMultipleInstances => true;

    /// <summary>
    /// Rebuilds scene objects from the stored entries; entry.tile becomes null where the database
    /// gives no prefab for the entry's variation.
    /// </summary>
    public void InitializeTiles()
    {
        ObjectUtility.ClearTransform(transform);

        foreach (var entry in data.tiles)
        {
            var tile = CreateTileInstance(entry.index, entry.variation);
            entry.tile = tile;
        }
    }
    public void EditorInitialize()
    {

    }
    public Tileset GetActiveTileset()
    {
        return TilesDatabase.GetTileset(tileset);
    }

    private Tile InstantiateTile(Tile tilePrefab)
    {
        return Instantiate(tilePrefab);
    }
    /// <summary>
    /// Returns null when the tileset is not found; one grid unit equals one local unit on x and y.
    /// </summary>
    private Tile CreateTileInstance(Vector2INT index, int variation)
    {
        var tilePrefab = TilesDatabase.GetTile(tileset, variation);

        if (tilePrefab == null)
            return null;

        var tile = InstantiateTile(tilePrefab);

        tile.transform.SetParent(transform);
        tile.transform.localPosition = new Vector3(index.x, index.y);

        tile.index = index;
        tile.variation = variation;
        tile.name = index.ToString();

        return tile;
    }
    public void RemoveTile(Vector2INT index, bool updateNeighbours = true)
    {
        // Removing the entry first means the neighbour re-resolution below sees this cell as
        // empty.
        data.RemoveTile(index);

        if (updateNeighbours)
            UpdateTileNeighbours(index);
    }

    /// <summary>
    /// Passes false so each neighbour is refreshed without recursing into its own neighbours.
    /// </summary>
    private void UpdateTileNeighbours(Vector2INT index)
    {
        var neighbours = data.GetTileNeighbours(index);

        foreach (var neighbour in neighbours)
            CreateTileAtIndex(neighbour.index, false);
    }

    public void CreateTileAtIndex(Vector2INT index, bool updateNeighbours = true)
    {
        var variation = TileResolver.ResolveTileVariation(index, data);

        CreateTileAtIndex(index, variation, updateNeighbours);
    }
    public void CreateTileAtIndex(Vector2INT index, int variation, bool updateNeighbours = true)
    {
        var entry = data.GetTile(index);

        // Rebuilds only for a new cell, a changed variation or a missing scene object; otherwise
        // nothing happens, and neighbours are not touched either.
        if (entry == null || entry.variation != variation || entry.tile == null)
        {
            var newTile = CreateTileInstance(index, variation);
            if (newTile != null)
            {
                var results = data.AddOrReplaceTile(newTile);

                // AddOrReplaceTile only swaps the list entry, so the replaced tile's GameObject is
                // destroyed here.
                if (results.action == TilesDataUpdateResultAction.Replaced && results.tile != null)
                    GameObject.DestroyImmediate(results.tile.gameObject);
            }

            // Runs even when no prefab was found, so neighbours still get re-resolved.
            if (updateNeighbours)
                UpdateTileNeighbours(index);
        }
    }

    public void Initialize()
    {
        InitializeTiles();
    }

    private void Update()
    {
        // Pins this root to the world origin every time Update runs, which with ExecuteInEditMode
        // includes the editor.
        if (freezeWorldPosition)
            transform.position = Vector3.zero;
    }
}
