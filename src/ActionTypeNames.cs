/// <summary>
/// Each value is an action type string. DotEvent forwards its actionType unchanged to the native
/// dotEvent call, so the values must match what the native side expects. Being const, these strings
/// are copied into calling assemblies at compile time, so changing one means rebuilding those
/// assemblies.
/// </summary>
public class ActionTypeNames
{
    /// <summary>
    /// 激活应用
    /// </summary>
    public const string ACTIVATE_APP = "ACTIVATE_APP";
    /// <summary>
    /// 启动应用
    /// </summary>
    public const string START_APP = "START_APP";
    /// <summary>
    /// 访问页面
    /// </summary>
    public const string PAGE_VIEW = "PAGE_VIEW";
    /// <summary>
    /// 注册账号
    /// </summary>
    public const string REGISTER = "REGISTER";
    /// <summary>
    /// 访问商品或内容
    /// </summary>
    public const string VIEW_CONTENT = "VIEW_CONTENT";
    /// <summary>
    /// 咨询
    /// </summary>
    public const string CONSULT = "CONSULT";
    /// <summary>
    /// 添加至购物车
    /// </summary>
    public const string ADD_TO_CART = "ADD_TO_CART";
    /// <summary>
    /// 购买
    /// </summary>
    public const string PURCHASE = "PURCHASE";
    /// <summary>
    /// 搜索
    /// </summary>
    public const string SEARCH = "SEARCH";
    /// <summary>
    /// 添加至收藏夹
    /// </summary>
    public const string ADD_TO_WISHLIST = "ADD_TO_WISHLIST";
    /// <summary>
    /// 启动结算
    /// </summary>
    public const string INITIATE_CHECKOUT = "INITIATE_CHECKOUT";
    /// <summary>
    /// 完成订单
    /// </summary>
    public const string COMPLETE_ORDER = "COMPLETE_ORDER";
    /// <summary>
    /// 下载应用
    /// </summary>
    public const string DOWNLOAD_APP = "DOWNLOAD_APP";
    /// <summary>
    /// 评分
    /// </summary>
    public const string RATE = "RATE";
    /// <summary>
    /// 预约
    /// </summary>
    public const string RESERVATION = "RESERVATION";
    /// <summary>
    /// 分享
    /// </summary>
    public const string SHARE = "SHARE";
    /// <summary>
    /// 试用
    /// </summary>
    public const string APPLY = "APPLY";
    /// <summary>
    /// 领取资格
    /// </summary>
    public const string CLAIM_OFFER = "CLAIM_OFFER";
    /// <summary>
    /// 导航
    /// </summary>
    public const string NAVIGATE = "NAVIGATE";
    /// <summary>
    /// 商品推荐
    /// </summary>
    public const string PRODUCT_RECOMMEND = "PRODUCT_RECOMMEND";
}
