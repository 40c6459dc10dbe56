/*
 * Eases this object toward flypos, which Isbomb sets from one of two singleton coin positions,
 * then destroys it on arrival; it stays still until isfly is set.
 */
using UnityEngine;

public class CoinFly : MonoBehaviour
{
    Vector3 target;
    public  bool isfly;
    public Vector3 flypos;
   public void Isbomb(bool bomb)
    {
        if (bomb)
        {
            flypos = BombRandomPlayer._instance.coinImageinner;
        }
        else
        {
            flypos = DealUI._instance.coinimage;
        }
    }
    void Update()
    {
        if(isfly==false)
        {
            return;
        }
        target = flypos;
        if (isfly)
        {
            // Each frame closes deltaTime×5 of the remaining gap, about 8% at 60 fps, so the coin
            // slows as it nears flypos.
            float lerp = Time.deltaTime * 5f;
            transform.position = new Vector3(Mathf.Lerp(transform.position.x, flypos.x, lerp), Mathf.Lerp(transform.position.y, flypos.y, lerp), Mathf.Lerp(transform.position.z, flypos.z, lerp));
        }
        if ((transform.position - target).sqrMagnitude < 0.2f)
        {
            isfly = false;
            Destroy(gameObject);
        }
    }
}
