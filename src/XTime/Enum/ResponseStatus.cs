namespace QuaviNia.XTime.Enum;

/// <summary>
/// 返回状态码；同一个码在不同服务里用不同的名字
/// </summary>
public enum ResponseStatus
{
    /// <summary>
    /// 成功
    /// </summary>
    Code10000000 = 10000000,
    Success = Code10000000,
    Successful = Code10000000,

    /// <summary>
    /// 站点、频道、信用卡或用户不存在
    /// </summary>
    Code20000007 = 20000007,
    CreditCardNotExist = Code20000007,
    CreditCardUserNotFound = Code20000007,
    BusinessChannel = Code20000007
}
