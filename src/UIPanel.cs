/*
 * Panel base that opens and closes by toggling its GameObject.
 */
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
