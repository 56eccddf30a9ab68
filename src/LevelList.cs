/*
 * Fills a container with one button per level name from the MainStory group. Clicking a button
 * stores its name in GameManager.levelToLoad first and then loads the LevelLoader scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelList : MonoBehaviour
{
	public LevelListButton buttonPrefab;
	public Transform container;

	private void Start()
	{
		List<string> avialableLevels = LevelLoader.GetAllAvialableLevelsNames("MainStory");
		CreateLevelButtons(avialableLevels);
	
		Application.targetFrameRate = 60;
	}

	private void LoadLevel(string name)
	{
		GameManager.levelToLoad = name;
		SceneManager.LoadScene("LevelLoader");
	}

	private void CreateLevelButton(string name)
	{
		LevelListButton button = Instantiate(buttonPrefab);
		button.transform.SetParent(container, false);
		button.SetLevelName(name);
		// The lambda captures this call's name, so each button loads its own level.
		button.SetOnClickAction(() => LoadLevel(name));
		button.gameObject.SetActive(true);
	}

	private void CreateLevelButtons(List<string> levels)
	{
		foreach(string name in levels)
		{
			CreateLevelButton(name);
		}
	}

}
