/*
 * UI toggle handlers that pass the auto-select and picked-object-update flags to EasyTouch, and
 * add or remove layers 8, 9 and 10 in its 3D pickable layer mask.
 */
using UnityEngine; 
using HedgehogTeam.EasyTouch;

public class MultiLayerUI : MonoBehaviour {


	public void SetAutoSelect( bool value){
		EasyTouch.SetEnableAutoSelect( value);

	}

	public void SetAutoUpdate( bool value){
		EasyTouch.SetAutoUpdatePickedObject( value);

	}


	public void Layer1 (bool value ){

		LayerMask  l = EasyTouch.Get3DPickableLayer();

		if (value) {
			l = l | (1 << 8);
		} else {
			// By De Morgan, ~(~l | bit) equals l & ~bit, so only this layer's bit is cleared; for
			// example, mask 257 (layers 0 and 8) becomes 1.
			l= ~ l;
			l= ~ (l | (1 << 8));
		}

		EasyTouch.Set3DPickableLayer(l);
		
	}

	public void Layer2 (bool value ){
		LayerMask  l = EasyTouch.Get3DPickableLayer();

		if (value) {
			l = l | (1 << 9);
		} else {
			l= ~ l;
			l= ~ (l | (1 << 9));
		}
		
		EasyTouch.Set3DPickableLayer(l);
	}


	public void Layer3 (bool value ){
		LayerMask  l = EasyTouch.Get3DPickableLayer();
		
		if (value) {
			l = l | (1 << 10);
		} else {
			l= ~ l;
			l= ~ (l | (1 << 10));
		}
		
		EasyTouch.Set3DPickableLayer(l);
	}


}
