using UnityEngine; 
using HedgehogTeam.EasyTouch;

[AddComponentMenu("Hedgehog Team/CubeSelect")]
public class CubeSelect : MonoBehaviour {

	
	private GameObject cube;

	

	// Subscribe to events
	void OnEnable(){
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}

	// Unsubscribe
	void OnDisable(){
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

	void OnDestroy(){
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}


	void Start(){
		cube = null; // null cube on start
	}
	
	// Simple tap
	void On_SimpleTap (Gesture gesture) {
		// Only objects named exactly "Cube" can be selected.
		if ( gesture.pickedObject != null && gesture.pickedObject.name == "Cube"){ // Test our cube picked
			// The previous cube is restored before cube is replaced, or it would stay red.
			ResteColor(); // reset previous selected cube
			// set new selected cube
			cube = gesture.pickedObject;
			// change cube color
			cube.GetComponent<Renderer>().material.color = Color.red;
		}
	}
	
	
	// Clear selected cube (if null, no cube selected)
	void ResteColor(){
		if (cube != null){
			// The 0–255 values 60, 143 and 201 are scaled to 0–1, so 60/255 is about 0.235.
			// Renderer.material gives this object its own material copy.
			cube.GetComponent<Renderer>().material.color = new Color (60f/255,143f/255,201f/255,1);

		}
	}

}
