/*
 * Sends a NavMeshAgent toward a target's position, both when the target is assigned while the
 * component is active and each time it is enabled.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavTest : MonoBehaviour
{

	private Transform target;

	private NavMeshAgent nav;

	public Transform 	 targetpos{
		set{
			target=value ;
			// Before the first OnEnable nav is null, so the target is only stored until OnEnable
			// applies it.
			if (target!=null && nav!=null && isActiveAndEnabled)
			{
				nav.SetDestination( target.position);
			}
		}
		get{
			return target;

		}
	}
	
	void OnEnable()
	{
		nav=gameObject.GetComponent<NavMeshAgent>();
		if (target!=null)
		{
			nav.SetDestination(target.position);
		}
	}
	
	
}
