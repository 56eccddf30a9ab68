/*
 * Treats Escape on the map as a back button: it closes the settings panel if it is open, otherwise
 * it quits the application.
 */
using UnityEngine;

public class MapExitHandler : MonoBehaviour
{
	void Update()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!Singleton<GlobalCanvas>.self.IsSettingPanelOpened())
            {
                Debug.Log("Exiting game");
                Application.Quit();
            }
            else
            {
                Singleton<GlobalCanvas>.self.CloseSettings();
            }
        }
	}
}
