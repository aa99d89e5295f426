namespace QuaviNia.XTime.Enum;

/// <summary>
/// 用户信用卡审核状态
/// </summary>
public enum UserCardStatus
{
    UnAudited,
    Approved,
    Rejected
}
