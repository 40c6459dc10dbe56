/*
 * Moves a coin toward RandomPlayer._instance.coinimage, covering 5 × deltaTime of the remaining
 * gap each frame (about 8% at 60 fps). It destroys the coin once the squared distance falls below
 * 0.2, about 0.45 units.
 */
using UnityEngine;
public class Coinfly2 : MonoBehaviour
{
    Vector3 target;
    public bool isfly;
    void Update()
    {
        if (!isfly)
        {
            return;
        }
        target = RandomPlayer._instance.coinimage;
        if (isfly)
        {
            float lerpFactor = Time.deltaTime * 5;
            transform.position = new Vector3(Mathf.Lerp(transform.position.x, RandomPlayer._instance.coinimage.x, lerpFactor), Mathf.Lerp(transform.position.y, RandomPlayer._instance.coinimage.y, lerpFactor),
            Mathf.Lerp(transform.position.z, RandomPlayer._instance.coinimage.z, lerpFactor));
        }
        float sqrDistance = (transform.position - target).sqrMagnitude;
        if (sqrDistance < 0.2f)
        {
            isfly = false;
            Destroy(gameObject);
        }
    }
}
