/*
 * Links one identity user to one card with a review status; the creation-audited base adds the
 * creator and the creation time.
 */
using Volo.Abp.Domain.Entities.Auditing;
using QuaviNia.XTime.Enum;

namespace QuaviNia.XTime.CreditCard.Card;

/// <summary>
/// 用户持有或申请的信用卡
/// </summary>
public class UserCards : CreationAuditedAggregateRoot<Guid>
{
    public Guid UserId { get; set; }

    public Guid CardId { get; set; }

    public UserCardStatus Status { get; set; }
}
