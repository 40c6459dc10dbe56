/*
 * Gives this object's material a random color on each EasyTouch double tap that picks it. The
 * handler is attached on enable and removed on disable or destroy.
 */
using UnityEngine; 
using HedgehogTeam.EasyTouch;

[AddComponentMenu("Hedgehog Team/Demo/DoubleTapMe")]
public class DoubleTapMe : MonoBehaviour {

	// Subscribe to events
	void OnEnable(){
		EasyTouch.On_DoubleTap += On_DoubleTap;
	}
	void OnDisable (){
		UnsubscribeEvent();		
	}

	void OnDestroy(){
		UnsubscribeEvent();
	}
	
	void UnsubscribeEvent(){
		EasyTouch.On_DoubleTap -= On_DoubleTap;
	}
	
	void On_DoubleTap(Gesture gesture){
		// check it's our cube
		if (gesture.pickedObject == this.gameObject){
			// change color
			gameObject.GetComponent<Renderer>().material.color = new Color( Random.Range(0f,1f), Random.Range(0f,1f), Random.Range(0f, 1f));
		}
	}
	
	
}
