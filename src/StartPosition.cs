/*
 * Marks a spawn point: it hides itself on Initialize, and UpdateTransform copies its position and
 * rotation onto a target, setting the target's z to 0 because position is a Vector2.
 */
using UnityEngine;

public class StartPosition : Singleton<StartPosition>, ISceneObject 
{

	public Vector2 position => transform.position;
	public Quaternion rotation => transform.rotation;

	protected override bool allowMultipleInstances => true;

	public void Initialize()
	{
		gameObject.SetActive(false);
	}

	public void EditorInitialize()
	{
		
	}

	public void UpdateTransform(Transform target) 
	{
		target.position = position;
		target.rotation = rotation;
	}

}
