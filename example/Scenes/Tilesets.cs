/*
 * Builds the tileset database: one tile prefab per tileset, repeated across every variation slot,
 * with colours taken from parallel arrays. The result is registered under "TilesetDatabase".
 */
using UnityEngine;

public static partial class Game
{
    /// <summary>
    /// Every tileset gets 47 entries, all pointing at one prefab.
    /// </summary>
    const int tileVariations = 47;

    static readonly string[] tilesetNames = { "world01", "world02" };

    static readonly Color[] tilesetBackgrounds = {
        new Color(0.12f, 0.16f, 0.22f), new Color(0.2f, 0.12f, 0.16f)
    };

    static Tile BuildTilePrefab(string tilesetName)
    {
        return Host.Asset(() =>
        {
            GameObject node = Node("Tile_" + tilesetName, null, typeof(SpriteRenderer));
            node.layer = LayerMask.NameToLayer("Tiles");
            node.AddComponent<BoxCollider2D>().size = Vector2.one;
            return node.AddComponent<Tile>();
        });
    }

    static void BuildTilesets()
    {
        TilesDatabase database = Host.Asset(() =>
        {
            TilesDatabase db = ScriptableObject.CreateInstance<TilesDatabase>();
            db.name = "TilesetDatabase";
            return db;
        });

        for (int i = 0; i < tilesetNames.Length; i++)
        {
            Tileset tileset = new Tileset();
            tileset.name = tilesetNames[i];
            tileset.cameraBackgroundColor = tilesetBackgrounds[i];
            // The room colour moves 20% toward white. For (0.12, 0.16, 0.22) that gives about
            // (0.296, 0.328, 0.376).
            tileset.defaultRoomColor = Color.Lerp(tilesetBackgrounds[i], Color.white, 0.2f);

            Tile tile = BuildTilePrefab(tilesetNames[i]);
            for (int variation = 0; variation < tileVariations; variation++)
                tileset.tiles.Add(tile);

            database.sets.Add(tileset);
        }

        Resources.Register("TilesetDatabase", database);
    }
}
