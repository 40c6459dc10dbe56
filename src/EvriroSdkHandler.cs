/*
 * Two parts of an iOS bridge: a persistent singleton GameObject renamed to a fixed name, and a
 * wrapper that forwards a function name and JSON string to native code.
 */
using System.Runtime.InteropServices;
using UnityEngine;


/// <summary>
/// 回调ios信息
/// </summary>
public class EvriroIosSdkCallBack : BaseSinglton<EvriroIosSdkCallBack>
{
    private const string NAME = "EVRIRO_IOS_SDK_CALL_BACK";
    public override void Init()
    {
        base.Init();
        DontDestroyOnLoad(this.gameObject);

        this.gameObject.name = NAME;
    }
}

public class EvriroIosSdkInstance
{
    /// <summary>
    /// "__Internal" binds to native code linked statically into the iOS player.
    /// </summary>
    [DllImport("__Internal")]
    public static extern void CallIOSSdkFunc(string func, string jsonParam);
    public void CallFunc(string func, string jsonParam)
    {
        CallIOSSdkFunc(func, jsonParam);
    }

}
