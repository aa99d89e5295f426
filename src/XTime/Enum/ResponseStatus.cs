namespace QuaviNia.XTime.Enum;

/// <summary>
/// 返回状态码
/// </summary>
public enum ResponseStatus
{
    /// <summary>
    /// 成功
    /// </summary>
    Success = 10000000,

    /// <summary>
    /// 站点、频道、信用卡或用户不存在
    /// </summary>
    NotExist = 20000007
}
