/*
 * Wraps the ad and analytics SDK for game code. Init records the platform once and builds the
 * Android or iOS bridge. Each public method writes a log line when
 * EvriroSdkStaticUtlis.InUnitEditor() is true, then forwards only to the Android bridge if it
 * exists. Without it, calls do nothing and return false or an empty string. For rewarded video,
 * ShowVideo stores a handler, and EvriroAndroidSdkCallBack later triggers it through
 * InvokeRewardAdsFinishedHandle. The JustOnce variants use a PlayerPrefs key as a persistent
 * "already sent" flag.
 */
using UnityEngine;


/// <summary>
/// ShowBanner sends the numeric value, so the two members without explicit values send 3 (Top) and
/// 4 (Bottom).
/// </summary>
public enum BannerPositionType
{
    position_both = 0,        // 横竖都有
    position_horizontal = 1,  // 横屏
    position_portrait = 2,    // 竖屏
    Top,
    Bottom,
}

public delegate void OnRewardAdsFinishedHandle();


/// <summary>
/// SDK接口管理类
/// </summary>
public class EvriroSdkManager : BaseSinglton<EvriroSdkManager>
{

    #region 构建播放器SDK

    public const string SDK_TEST_HAVE_VIDEO_EDITOR_KEY = "EVRIRO_SDK_TEST_HAVE_VIDEO_EDITOR_KEY";

    /// <summary>
    /// 播放器SDK是否可用
    /// </summary>
    public const bool IS_ENABLE = true;

    /// <summary>
    /// RunPlatform is set here once; on platforms other than Android and iOS neither bridge is
    /// built, so every forwarding method below falls through.
    /// </summary>
    public override void Init()
    {
        base.Init();

        RunPlatform = Application.platform;

        // Keeping the manager across scene loads also keeps the stored reward handler and the
        // built bridges.
        GameObject.DontDestroyOnLoad(gameObject);

        switch (RunPlatform)
        {
            case RuntimePlatform.Android:
                BuildAndroidModule();
                break;
            case RuntimePlatform.IPhonePlayer:
                BuildIosModule();
                break;
        }
    }
    public override void Build()
    {
        base.Build();
    }
    /// <summary>
    /// 构建安卓部分
    /// </summary>
    void BuildAndroidModule()
    {
        BaseSinglton<EvriroAndroidSdkCallBack>.Instance.Build();
        AndroidSdkInstance = new EvriroAndroidSdkInstance();
    }
    /// <summary>
    /// 构建IOS部分
    /// </summary>
    void BuildIosModule()
    {
        BaseSinglton<EvriroIosSdkCallBack>.Instance.Build();
        IosSdkInstance = new EvriroIosSdkInstance();
    }
    #endregion
    #region SDK播放器调用类

    /// <summary>
    /// Null unless Init ran on Android; every forwarding method checks it before calling.
    /// </summary>
    public EvriroAndroidSdkInstance AndroidSdkInstance;
    public EvriroIosSdkInstance IosSdkInstance;

    public RuntimePlatform RunPlatform;

    #endregion

    #region SDK的常用方法调用
    /// <summary>
    /// 展示横幅广告
    /// </summary>
    /// <param name="positionType"></param>
    public void ShowBanner(BannerPositionType positionType)
    {
        // The enum name is interpolated, giving a log line such as "ShowBannerTop".
        TryCallInUnity($"ShowBanner{positionType}");
        if (null != AndroidSdkInstance)
        {
            // The cast sends the enum's integer, e.g. position_portrait sends 2.
            AndroidSdkInstance.Call("showBanner", (int)positionType);
        }
    }

    /// <summary>
    /// 隐藏横幅广告
    /// </summary>
    public void HideBanner()
    {
        TryCallInUnity("HideBanner");
        if (null != AndroidSdkInstance)
        {
            AndroidSdkInstance.Call("hideBanner");
        }
    }

    /// <summary>
    /// 显示插屏广告
    /// </summary>
    public void ShowInterstitial()
    {
        TryCallInUnity("ShowInterstitial");
        if (null != AndroidSdkInstance)
        {
            AndroidSdkInstance.Call("showInterstitial");
        }
    }

    /// <summary>
    /// 当前是否有视频
    /// </summary>
    public bool HasVideo()
    {
        EvriroSdkStaticUtlis.InUnitEditor();
        if (null != AndroidSdkInstance)
        {
            return AndroidSdkInstance.CallReturn<bool>("hasVideo");
        }
        // Without the Android bridge, no video is reported as available.
        return false;
    }


    /// <summary>
    /// Only the latest handler is held; a second ShowVideo replaces the first before the SDK
    /// reports completion, and a null argument clears it.
    /// </summary>
    private OnRewardAdsFinishedHandle _rewardAdsFinishedHandle;
    /// <summary>
    /// 播放视频广告
    /// </summary>
    public void ShowVideo(OnRewardAdsFinishedHandle rewardHandle=null) 
    {
        _rewardAdsFinishedHandle = rewardHandle;
        TryCallInUnity($"ShowVideo {rewardHandle}");

        // With this condition true, the handler runs synchronously before ShowVideo returns,
        // without waiting for any native callback.
        if (EvriroSdkStaticUtlis.InUnitEditor())
        {
            InvokeRewardAdsFinishedHandle();
        }

        if (null != AndroidSdkInstance)
        {
            AndroidSdkInstance.Call("showVideo");
        }
    }

    /// <summary>
    /// 调用视频广告结束回调
    /// </summary>
    public void InvokeRewardAdsFinishedHandle()
    {
        // The handler is not cleared after it runs, so each later finish callback runs it again
        // until ShowVideo replaces it.
        if (null != _rewardAdsFinishedHandle) 
        {
            _rewardAdsFinishedHandle();
        }
    }

    /// <summary>
    /// 发送埋点事件
    /// </summary>
    public void DotEvent(string actionType)
    {
        TryCallInUnity("DotEvent   " + actionType);
        if (null != AndroidSdkInstance)
        {
            AndroidSdkInstance.Call("dotEvent", actionType);
        }
    }
    /// <summary>
    /// Sends only if a bridge exists and eventKey is not yet in PlayerPrefs, then records the key.
    /// Example: the first call with key "k" sends and stores "k"; every later call finds "k" and
    /// does nothing.
    /// </summary>
    public void DotEventJustOnce(string actionType, string eventKey)
    {
        bool isEnableSdk = AndroidSdkInstance != null || IosSdkInstance != null;
        if (!HasDotEvent(eventKey)&& isEnableSdk)
        {
            DotEvent(actionType);
            RecordEventKey(eventKey);
        }
    }

    /// <summary>
    /// 发送埋点事件和自定义字段列表
    /// </summary>
    public void DotEvent(string actionType, params string[] actionParams)
    {
        TryCallInUnity($"DotEvent   {actionType}    {actionParams}");
        if (null != AndroidSdkInstance)
        {
            // The generic two-argument overload keeps actionParams as one element of the params
            // array, so Java receives a single String[] argument rather than spread strings.
            AndroidSdkInstance.Call("dotEvent", actionType, actionParams);
        }
    }

    public void DotEventJustOnce(string actionType, string eventKey, params string[] actionParams)
    {
        bool isEnableSdk = AndroidSdkInstance != null || IosSdkInstance != null;
        if (!HasDotEvent(eventKey) && isEnableSdk)
        {
            DotEvent(actionType, actionParams);
            RecordEventKey(eventKey);
        }
    }

    /// <summary>
    /// 用户首次打开X天后发送，发送一次
    /// </summary>
    public void DotEvent_StartApp(int day)
    {
        TryCallInUnity($"DotEvent_StartApp   {day}");
        if (null != AndroidSdkInstance)
        {
            // The day count goes to Java as an int.
            AndroidSdkInstance.Call("dotEvent_StartApp", day);
        }
    }

    /// <summary>
    /// 获取云控制信息
    /// </summary>
    public string GetCloudMessageInfomation()
    {
        TryCallInUnity("GetCloudMessageInfomation");
        if (null != AndroidSdkInstance)
        {
            return AndroidSdkInstance.CallReturn<string>("getCloudMessageInfomation");
        }
        // Off Android the caller gets an empty string, not null.
        return string.Empty;
    }

    /// <summary>
    /// 设置用户属性
    /// </summary>
    public void SetUserProperty(string key, string value)
    {
        TryCallInUnity($"SetUserProperty   {key}    {value}");
        if (null != AndroidSdkInstance)
        {
            AndroidSdkInstance.Call("setUserProperty", key, value);
        }
    }

    public void DotEventJustOnce_StartApp(int day, string eventKey)
    {
        bool isEnableSdk = AndroidSdkInstance != null || IosSdkInstance != null;
        if (!HasDotEvent(eventKey) && isEnableSdk)
        {
            DotEvent_StartApp(day);
            RecordEventKey(eventKey);
        }
    }
    #endregion

    #region 播放器调用日志模块
    /// <summary>
    /// Logging only; it never calls the SDK itself.
    /// </summary>
    private void TryCallInUnity(string methodDesc)
    {
        if (EvriroSdkStaticUtlis.InUnitEditor())
        {
            Debug.Log("##evriro sdk call method " + methodDesc);
        }
    }
    #endregion

    #region 播放器sp键值管理方法
    void RecordEventKey(string eventKey)
    {
        // Only the key's presence matters; HasDotEvent ignores the stored value.
        PlayerPrefs.SetString(eventKey, string.Empty);
        // Saving right away writes the flag to disk at once, instead of leaving it until Unity
        // saves on quit.
        PlayerPrefs.Save();
    }
    bool HasDotEvent(string eventKey) 
    {
        return PlayerPrefs.HasKey(eventKey);
    }
    #endregion
}
