/*
 * Drives the SDK panel's buttons and EvriroSdkManager directly, then checks what reached phone.Ads
 * through its recorded Calls, cloud settings, video flag and user properties. Panel loads the
 * SdkPanel scene and returns its debug text.
 */
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SdkTests
{
    static Text Panel(Phone phone)
    {
        SceneManager.LoadScene("SdkPanel");
        phone.Wait(0.1f);
        return GameObject.Find("TxtDebug").GetComponent<Text>();
    }

    [Fact]
    public void PanelButtonsReachTheAdServiceAndTheRewardComesBack()
    {
        Phone phone = Game.Boot();
        // Set before the panel loads, so the cloud message shows it.
        phone.Ads.CloudSettings["ads"] = "on";
        Text debug = Panel(phone);
        foreach (string button in new[] { "BtnShowBannerTop", "BtnShowBannerBottom", "BtnHideBanner", "BtnShowInterstitial" })
        {
            Assert.True(phone.Tap(button));
        }
        // The top and bottom banner buttons are recorded as positions 3 and 4.
        Assert.Equal(new[] { "showBanner(3)", "showBanner(4)", "hideBanner()", "showInterstitial()" }, phone.Ads.Calls);

        phone.Tap("BtnHaveVideo");
        Assert.Equal("视频广告加载完成！", debug.text);
        phone.Tap("BtnShowVideo");
        Assert.Equal("领取视频奖励成功！", debug.text);
        // The video reward leaves a callback object named EVRIRO_SDK_CALL_BACK in the scene.
        Assert.NotNull(GameObject.Find("EVRIRO_SDK_CALL_BACK"));
        phone.Tap("BtnGetCloudMessageInfomation");
        Assert.Equal("云控制信息：{\"ads\":\"on\"}", debug.text);
        phone.Tap("BtnDotEvent");
        Assert.Contains("dotEvent(PAGE_VIEW)", phone.Ads.Calls);
        phone.Tap("BtnSetUserProperty");
        Assert.Equal(Login.login.SelfName, phone.Ads.UserProperties["name"]);

        phone.Ads.VideoLoaded = false;
        phone.Tap("BtnHaveVideo");
        Assert.Equal("视频广告未完成加载！", debug.text);
        Game.NoErrors();
    }

    [Fact]
    public void JustOnceEventsAreSentOncePerKeyAcrossRestarts()
    {
        string folder = Game.NewFolder();
        Phone phone = Game.Boot(folder);
        EvriroSdkManager.Instance.DotEventJustOnce(ActionTypeNames.SHARE, "key_share");
        // The repeated key sends nothing; the start-app once-call and the plain call each record
        // one event.
        EvriroSdkManager.Instance.DotEventJustOnce(ActionTypeNames.SHARE, "key_share");
        EvriroSdkManager.Instance.DotEventJustOnce(ActionTypeNames.RATE, "key_rate", "5", "stars");
        EvriroSdkManager.Instance.DotEventJustOnce_StartApp(2, "key_day");
        EvriroSdkManager.Instance.DotEvent_StartApp(2);
        Assert.Equal(new[] { "dotEvent(SHARE)", "dotEvent(RATE, [5, stars])", "dotEvent_StartApp(2)", "dotEvent_StartApp(2)" }, phone.Ads.Calls);

        // Sent keys persist in the boot folder, so a restart sends none of them again.
        phone = Game.Boot(folder);
        EvriroSdkManager.Instance.DotEventJustOnce(ActionTypeNames.SHARE, "key_share");
        EvriroSdkManager.Instance.DotEventJustOnce_StartApp(2, "key_day");
        Assert.Empty(phone.Ads.Calls);
    }

    [Fact]
    public void NothingReachesAndroidWithoutTheAndroidModule()
    {
        Phone phone = Game.Boot();
        // Switched to Windows after boot: no call reaches Ads, no Android instance exists,
        // HasVideo is false and the reward never runs.
        Application.platform = RuntimePlatform.WindowsPlayer;
        EvriroSdkManager sdk = EvriroSdkManager.Instance;
        bool rewarded = false;
        sdk.ShowBanner(BannerPositionType.Top);
        sdk.ShowVideo(() => rewarded = true);
        sdk.DotEvent(ActionTypeNames.SEARCH);
        sdk.DotEventJustOnce(ActionTypeNames.SEARCH, "key_search");
        Assert.False(sdk.HasVideo());
        Assert.Null(sdk.AndroidSdkInstance);
        Assert.False(rewarded);
        Assert.Empty(phone.Ads.Calls);
    }
}
