/*
 * Start finds each button and the text by child name, builds the SDK manager singleton, then binds
 * every button click to a manager call. The video-check, cloud-info, event and property buttons,
 * and the reward callback, write their results into TxtDebug.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Debug panel that wires child buttons to EvriroSdkManager and shows results in the TxtDebug
/// text.
/// </summary>
public class TestSdkPanel : MonoBehaviour
{
    public Button BtnBannerTop; //顶部显示横幅
    public Button BtnBannerBottom;//底部显示横幅
    public Button BtnHideBanner;//隐藏横幅
    public Button BtnShowInterstitial;//显示全屏
    public Button BtnHaveVideo;//是否有视频
    public Button BtnShowVideo;//显示视频广告
    private Text TxtDebug;//打印信息
    public Button BtnGetCloudMessageInfomation;//获取云控制信息
    public Button BtnDotEvent;//统计事件
    public Button BtnSetUserProperty;//设置用户属性

    void Start()
    {
        // Find returns null when no child has that exact name, so renaming a child in the
        // hierarchy makes this line throw. Any button fields set in the inspector are overwritten
        // here.
        BtnBannerTop = transform.Find("BtnShowBannerTop").GetComponent<Button>();
        BtnBannerBottom = transform.Find("BtnShowBannerBottom").GetComponent<Button>();
        BtnHideBanner = transform.Find("BtnHideBanner").GetComponent<Button>();
        BtnHaveVideo = transform.Find("BtnHaveVideo").GetComponent<Button>();
        BtnShowInterstitial = transform.Find("BtnShowInterstitial").GetComponent<Button>();
        BtnShowVideo = transform.Find("BtnShowVideo").GetComponent<Button>();
        TxtDebug = transform.Find("TxtDebug").GetComponent<Text>();
        BtnGetCloudMessageInfomation =
            transform.Find("BtnGetCloudMessageInfomation").GetComponent<Button>();
        BtnDotEvent = transform.Find("BtnDotEvent").GetComponent<Button>();
        BtnSetUserProperty = transform.Find("BtnSetUserProperty").GetComponent<Button>();


        // Build runs once, before any listener is attached, so every button press reaches a
        // manager that has already been built.
        EvriroSdkManager.Instance.Build();

        BtnBannerTop.onClick.AddListener(() =>
        {
            EvriroSdkManager.Instance.ShowBanner(BannerPositionType.Top);
        });
        BtnBannerBottom.onClick.AddListener(() =>
        {
            EvriroSdkManager.Instance.ShowBanner(BannerPositionType.Bottom);
        });
        BtnHideBanner.onClick.AddListener(() =>
        {
            EvriroSdkManager.Instance.HideBanner();
        });

        BtnHaveVideo.onClick.AddListener(HaveVideo);
        BtnShowInterstitial.onClick.AddListener(() =>
        {
            EvriroSdkManager.Instance.ShowInterstitial();
        });
        BtnShowVideo.onClick.AddListener(() =>
        {
            // GetReward is passed as the callback; the manager decides when and whether it runs.
            EvriroSdkManager.Instance.ShowVideo(GetReward);

        });
        BtnGetCloudMessageInfomation.onClick.AddListener(ShowCloudMessageInfomation);
        BtnDotEvent.onClick.AddListener(TestDotEvent);
        BtnSetUserProperty.onClick.AddListener(TestSetUserProperty);
    }
    
    void HaveVideo()
    {
        // Only reports availability; no ad is shown from this button.
        if (EvriroSdkManager.Instance.HasVideo())
        {
            TxtDebug.text = "视频广告加载完成！";
        }
        else
        {
            TxtDebug.text = "视频广告未完成加载！";
        }
    }

    //领取视频奖励
    void GetReward()
    {
        TxtDebug.text = "领取视频奖励成功！";
    }
    void ShowCloudMessageInfomation()
    {
        TxtDebug.text = "云控制信息：" + EvriroSdkManager.Instance.GetCloudMessageInfomation();
    }
    void TestDotEvent()
    {
        EvriroSdkManager.Instance.DotEvent(ActionTypeNames.PAGE_VIEW);
        // The text shows the event constant that was sent, not a reply from the manager.
        TxtDebug.text = "统计事件：" + ActionTypeNames.PAGE_VIEW;
    }

    void TestSetUserProperty()
    {
        // PlayerPrefs.GetString returns an empty string when no name was saved, and that value is
        // both sent and shown.
        EvriroSdkManager.Instance.SetUserProperty("name", PlayerPrefs.GetString("name"));
        TxtDebug.text = "设置用户属性：name=" + PlayerPrefs.GetString("name");
    }
}
