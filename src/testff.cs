/*
 * Sends this object's NavMeshAgent toward the point tt once, at start.
 */
using UnityEngine;
using UnityEngine.AI;
public class testff : MonoBehaviour
{
    public Vector3 tt;
    private NavMeshAgent nav;
    private void Awake()
    {
        nav = GetComponent<NavMeshAgent>();
    }
    void Start()
    {
        nav.SetDestination(tt);
    }
    void Update()
    {
       
    }
}
