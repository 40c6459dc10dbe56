/*
 * On each EasyTouch touch start that picks no object, spawns a copy of touchGameObject at the
 * touch point and hands it the finger index.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

[AddComponentMenu("Hedgehog Team/Demo/Multi finger screen touch")]
public class MutliFingersScreenTouch : MonoBehaviour {

	public GameObject touchGameObject;
	
	void OnEnable(){
		EasyTouch.On_TouchStart += On_TouchStart;
	}
	
	void OnDisable(){
		EasyTouch.On_TouchStart -= On_TouchStart;
	}

	void OnDestroy(){
		EasyTouch.On_TouchStart -= On_TouchStart;
	}


	void On_TouchStart (Gesture gesture) {

		if (gesture.pickedObject == null){
			
			// Converts the screen touch to a world position, using 5 as the depth argument.
			Vector3 pos = gesture.GetTouchToWorldPoint(5f); 

			GameObject current = GameObject.Instantiate( touchGameObject, pos, Quaternion.identity);
			// The spawned prefab must carry a FingerTouch component, or GetComponent returns null
			// here and the call throws.
			current.GetComponent<FingerTouch>().InitTouch( gesture.fingerIndex);

		}
	}
	
}
