/*
 * Indicator whose disposal destroys its whole GameObject.
 */
using UnityEngine;

public class MovementDirectionIndicator : MonoBehaviour {
    public void Dispose() {
        Destroy(this.gameObject);
    }
}
