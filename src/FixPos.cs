/*
 * Editor context-menu helpers that place this object relative to the GO target and log the
 * resulting transforms. One action puts it straight above GO at world height Height; the other
 * adds the camera's world position to that placement and copies the camera's rotation.
 */
using UnityEngine;

public class FixPos : MonoBehaviour
{
    public int Height = 200;
    public GameObject GO;
    public Camera MainCamere;
    void Start()
    {
    }
    [ContextMenu("Pos")]
    public void GetPostion()
    {
        Debug.Log(transform.position);
        Debug.Log(transform.localEulerAngles);
    }
    [ContextMenu("生成")]
    public void GetLoalPostion()
    {
        // Nothing happens when GO is unassigned, because Unity objects test false when missing.
        if (GO)
        {
            Vector3 temp = transform.position;
            temp.x = GO.transform.position.x;
            temp.z = GO.transform.position.z;
            temp.y = Height;
            transform.position = temp;
            Debug.Log(transform.position);
            Debug.Log(GO.transform.position);
            Debug.Log(transform.localPosition);
        }
    }

    [ContextMenu("生成镜头")]
    public void GetCamLoalPostion()
    {
        if (GO)
        {
            Vector3 temp = transform.position;
            // Example: GO at (10,0,5), camera at (0,30,-20) and Height 200 give (10,230,-15).
            temp.x = GO.transform.position.x + MainCamere.transform.position.x;
            temp.z = GO.transform.position.z + MainCamere.transform.position.z;
            temp.y = Height + MainCamere.transform.position.y;
            transform.position = temp;
            transform.rotation = MainCamere.transform.rotation;
            Debug.Log(transform.position);
            Debug.Log(GO.transform.position);
            Debug.Log(transform.localPosition);
        }
    }
}
