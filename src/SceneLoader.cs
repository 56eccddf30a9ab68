/*
 * A MonoBehaviour component that declares no fields or methods of its own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
}
