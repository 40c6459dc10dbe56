using UnityEngine;

public class BombDestory : MonoBehaviour
{

    private float time;

    void Start() { }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        // Self-destructs the object after 7 seconds of its own lifetime.
        if (time > 7)
        {
            Destroy(this.gameObject);
            time = 0;
        }
    }
}
