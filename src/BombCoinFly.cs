/*
 * Moves a coin each frame toward BombRandomPlayer's coinimage point once isfly is set, and
 * destroys the coin when it arrives.
 */
using UnityEngine;

public class BombCoinFly : MonoBehaviour
{

    private Vector3 target;
    public bool isfly;

    void Update()
    {
        if (!isfly)
        {
            return;
        }
        target = BombRandomPlayer._instance.coinimage;

        if (isfly)
        {
            // Lerp with t = 5 × deltaTime covers a fixed share of the remaining gap each frame,
            // about 8% at 60 frames per second, so the coin slows as it gets close.
            float t = Time.deltaTime * 5;
            transform.position = new Vector3(Mathf.Lerp(this.transform.position.x, BombRandomPlayer._instance.coinimage.x, t),
                                              Mathf.Lerp(this.transform.position.y, BombRandomPlayer._instance.coinimage.y, t),
                                              Mathf.Lerp(this.transform.position.z, BombRandomPlayer._instance.coinimage.z, t));
        }

        // A squared distance under 0.2 means the coin is within about 0.45 units of the point.
        if ((transform.position - target).sqrMagnitude < 0.2f)
        {
            this.isfly = false;

            Destroy(this.gameObject);

        }

    }
}
