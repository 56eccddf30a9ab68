/*
 * Singleton whose Awake only runs the base singleton setup.
 */
using UnityEngine;

public class GameSystems : Singleton<GameSystems> {

	protected override void Awake() {

		base.Awake();

		if( self != this )
			return;

	}
}
