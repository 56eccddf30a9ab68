/*
 * Gives static access to a ScriptableObject asset that lists the available tilesets. The asset is
 * loaded from Resources on first use and cached. Each Tileset pairs a name with tile prefabs
 * indexed by variation, plus presentation settings such as a thumbnail and colours.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class TilesDatabase : ScriptableObject
{
    private const string pathToDatabase = "TilesetDatabase";
    private static TilesDatabase _self;

    public List<Tileset> sets = new List<Tileset>();

    public static TilesDatabase self
    {
        get
        {
            // Lazy load; if the asset cannot be loaded this stays null, and the next access tries
            // again.
            if (_self == null)
                _self = Resources.Load<TilesDatabase>(pathToDatabase);

            return _self;
        }
    }

    public static Tileset GetTileset(string name)
    {
        // The first set with a matching name wins; returns null if none matches.
        return self.sets.Find(x => x.name == name);
    }
    public static Tile GetTile(string tilesetName, int variation)
    {
        var tileset = GetTileset(tilesetName);

        if (tileset != null)
        {
            // variation is used directly as a list index, so it must lie in 0..tiles.Count-1 or
            // List throws.
            return tileset.tiles[variation];
        }

        return null;
    }

    public static string[] GetAvialableTilesetNames()
    {
        var sets = self.sets;

        var names = new string[sets.Count];

        for (int i = 0; i < sets.Count; ++i)
            names[i] = sets[i].name;

        return names;
    }
    public static List<Tileset> GetAvialableTilesets()
    {
        // Returns a copy, so callers can change the list without altering the database.
        return new List<Tileset>(self.sets);
    }
}

[System.Serializable]
public class Tileset
{
    public string name = "SomeTilesetName";
    public List<Tile> tiles = new List<Tile>();

    public Texture2D thumbnail;
    public BorderScreenOverlay borderScreenOverlayPrefab;
    public Color cameraBackgroundColor;
    public Color defaultRoomColor;
}
