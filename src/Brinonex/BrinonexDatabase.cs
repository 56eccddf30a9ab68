/*
 * Maps database ids to BrinonexSerializerPrefab components taken from prefabs in the
 * "BrinonexDatabase" resources folder. The map is loaded lazily on first use, and reloaded when it
 * is empty or when a stored entry has been destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brinonex
{
    public static class BrinonexDatabase
    {
        private const string pathToDatabase = "BrinonexDatabase";
        private static Dictionary<long, BrinonexSerializerPrefab> _items;

        private static Dictionary<long, BrinonexSerializerPrefab> items
        {
            get
            {
                // An empty map also triggers a load, so an empty resources folder is rescanned on
                // every access.
                if (_items == null || _items.Count == 0)
                {
                    Load();
                }

                return _items;
            }
        }

        private static void Load()
        {
            _items = new Dictionary<long, BrinonexSerializerPrefab>();

            foreach (GameObject prefab in Resources.LoadAll<GameObject>(pathToDatabase))
            {
                BrinonexSerializerPrefab item = prefab.GetComponent<BrinonexSerializerPrefab>();

                // Each prefab needs this component, or the databaseID read throws. A later prefab
                // with the same id replaces the earlier one.
                _items[item.databaseID] = item;
            }
        }
        private static BrinonexSerializerPrefab Find(long prefabID)
        {
            BrinonexSerializerPrefab item;

            // The reload happens only when the id is present but its object has been destroyed,
            // which Unity's null comparison reports. An unknown id just returns null.
            if (items.TryGetValue(prefabID, out item) && item == null)
            {
                Load();
                _items.TryGetValue(prefabID, out item);
            }

            return item;
        }

        public static Object GetItem(long prefabID)
        {
            BrinonexSerializerPrefab item = Find(prefabID);

            return item == null ? null : item.gameObject;
        }
        public static bool CanDeserializeUnityComponents(long prefabID)
        {
            BrinonexSerializerPrefab item = Find(prefabID);

            // An unknown id returns true; a known one returns its own flag.
            return item == null || item.serializeUnityComponents;
        }
    }
}
