/*
 * Loads the scene with the given name through the legacy Application.LoadLevel call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using HedgehogTeam.EasyTouch;

[AddComponentMenu("Hedgehog Team/Demo/Load examples")]
public class LoadExamples : MonoBehaviour {

	public void LoadExample( string  level){
		Application.LoadLevel( level);
	}
}
