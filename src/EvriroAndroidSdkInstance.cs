/*
 * Wraps the running Android activity, read from UnityPlayer's static currentActivity field when
 * the object is constructed, and forwards Java method calls to it by name with zero to three
 * arguments. EvriroSdkManager creates one only when the runtime platform is Android. Every call
 * goes through the single activity object held in AndroidJavaObject.
 */
using System;
using UnityEngine;

[Serializable]
public class EvriroAndroidSdkInstance
{

    const string ANDROID_JAVA_CLASS_NAME = "com.unity3d.player.UnityPlayer";
   public AndroidJavaClass AndroidJavaClass;
   public AndroidJavaObject AndroidJavaObject;

    public EvriroAndroidSdkInstance()
    {
        AndroidJavaClass = new AndroidJavaClass(ANDROID_JAVA_CLASS_NAME);
        // Every Call, CallReturn and CallStatic below targets this activity object, not the
        // UnityPlayer class.
        AndroidJavaObject = AndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");

        Debug.Log("@@##evriro android sdk instance 构建成功！");
    }

    public void Call(string methodName)
    {
        AndroidJavaObject.Call(methodName);
    }
    /// <summary>
    /// Each argument is boxed into the params array of AndroidJavaObject.Call, so the Java overload
    /// is matched by method name and the arguments' runtime types; the type parameters add no
    /// constraint.
    /// </summary>
    public void Call<T>(string methodName, T param) 
    {
        AndroidJavaObject.Call(methodName, param);
    }
    public void Call<T, U>(string methodName, T param1, U param2) 
    {
        AndroidJavaObject.Call(methodName, param1, param2);
    }
    public void Call<T, U, V>(string methodName, T param1, U param2, V param3)
    {
        AndroidJavaObject.Call(methodName, param1, param2, param3);
    }

    /// <summary>
    /// ReturnType must map to the Java method's return type, such as bool for boolean or string for
    /// String.
    /// </summary>
    public ReturnType CallReturn<ReturnType>(string methodName) 
    {
        return AndroidJavaObject.Call<ReturnType>(methodName);
    }
    public ReturnType CallReturn<ReturnType, T>(string methodName, T param1) 
    {
        return AndroidJavaObject.Call<ReturnType> (methodName, param1) ;
    }

    /// <summary>
    /// AndroidJavaObject.CallStatic resolves the static method on the activity object's Java class.
    /// </summary>
    public void CallStatic(string methodName)
    {
        AndroidJavaObject.CallStatic(methodName);
    }
    public void CallStatic<T>(string methodName, T param)
    {
        AndroidJavaObject.CallStatic(methodName, param);
    }
    public void CallStatic<T, U>(string methodName, T param1, U param2)
    {
        AndroidJavaObject.CallStatic(methodName, param1, param2);
    }
    public void CallStatic<T, U, V>(string methodName, T param1, U param2, V param3)
    {
        AndroidJavaObject.CallStatic(methodName, param1, param2, param3);
    }
}
