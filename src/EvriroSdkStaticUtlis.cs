/*
 * Static platform checks; the editor check is fixed to return false.
 */
using UnityEngine;

public class EvriroSdkStaticUtlis
{
    public static bool IsRunInAndroid()
    {
        return Application.platform == RuntimePlatform.Android;
    }

    public static bool InUnitEditor()
    {
        return false;
    }
}
