/*
 * Holds a private monster state that starts as None; both Unity callbacks are empty.
 */
using UnityEngine;

public class MonstRun : MonoBehaviour
{
    private MonsterState currentState = MonsterState.None;

    enum MonsterState{
        None,
        Self,
        NormalPeople,
        Monster
    }
	void Start ()
    {
		
	}
	
	    void Update () 
	{

	}
}
