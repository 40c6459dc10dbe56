/*
 * Receives Android-to-Unity callbacks on a persistent GameObject renamed to NAME;
 * OnRewardAdsFinished hands off to EvriroSdkManager, which runs the reward handler that ShowVideo
 * last stored.
 */
using UnityEngine;
/// <summary>
/// 安卓调用c#所在物体，请勿删除
/// </summary>
public class EvriroAndroidSdkCallBack : BaseSinglton<EvriroAndroidSdkCallBack>
{

    /// <summary>
    /// 该脚本绑定在这个名称的物体上
    /// </summary>
    private const string NAME = "EVRIRO_SDK_CALL_BACK";
    public override void Init()
    {
        base.Init();
        GameObject.DontDestroyOnLoad(gameObject);
        // The object is renamed after DontDestroyOnLoad, so the name the native side addresses
        // stays fixed across scene loads.
        gameObject.name = NAME;
    }
    public override void Build()
    {
        base.Build();
    }
    public void ReceiveMessage(string msg)
    {
        Debug.Log("@@##收取安卓回调");
    }
    /// <summary>
    /// 安卓固定的回调函数
    /// </summary>
    public void OnRewardAdsFinished()
    {
        BaseSinglton<EvriroSdkManager>.Instance.InvokeRewardAdsFinishedHandle();
    }
}
