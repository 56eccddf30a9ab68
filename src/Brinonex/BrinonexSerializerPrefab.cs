/*
 * Component holding a database ID and two flags; each time it is enabled, in edit mode too, it
 * sets its hideFlags to None.
 */
using UnityEngine;

namespace Brinonex
{
    [BrinonexNonSerialized]
    [ExecuteInEditMode]
    public class BrinonexSerializerPrefab : MonoBehaviour
    {
        public long databaseID = 0;
        public bool canSaveChildren = false;
        public bool serializeUnityComponents = false;

        private void OnEnable()
        {
            hideFlags = HideFlags.None;
        }
    }
}
