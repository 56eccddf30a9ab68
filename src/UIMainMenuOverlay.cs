/*
 * Singleton type for the main menu overlay; it declares no members of its own.
 */
using UnityEngine;

public class UIMainMenuOverlay : Singleton<UIMainMenuOverlay>
{

}
