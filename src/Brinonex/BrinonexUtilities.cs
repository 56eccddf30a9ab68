/*
 * Small helpers: LogIfNull logs a warning and returns true for a null object, otherwise false;
 * Instantiate clones a GameObject through GameObject.Instantiate.
 */
using UnityEngine;

namespace Brinonex
{
    public static class BrinonexUtilities
    {
        public static bool LogIfNull(object o, string msg)
        {
            if (o == null)
            {
                Debug.LogWarning(msg);
                return true;
            }
            else
            {
                return false;
            }
        }

        public static GameObject Instantiate(GameObject source)
        {
            return GameObject.Instantiate(source);
        }
    }
}
