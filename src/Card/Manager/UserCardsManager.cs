/*
 * Creates links between an identity user and a card and changes their review status. CreateAsync
 * checks, in order, that the user exists, that the card exists and that the pair is not already
 * linked. It throws AbpException at the first failed check and inserts only after all three pass.
 * UpdateStatusAsync loads the record by id, throws when it is missing and changes the status
 * alone.
 */
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Site.User;

namespace QuaviNia.XTime.CreditCard.Card.Manager;

/// <summary>
/// 用户信用卡领域服务
/// </summary>
public class UserCardsManager : ITransientDependency
{
    private readonly IUserCardsRepository _userCardsRepository;
    private readonly ICardsRepository _cardsRepository;
    private readonly IIdentityUserRepository _identityUserRepository;

    public UserCardsManager(IUserCardsRepository userCardsRepository, ICardsRepository cardsRepository, IIdentityUserRepository identityUserRepository)
    {
        _userCardsRepository = userCardsRepository;
        _cardsRepository = cardsRepository;
        _identityUserRepository = identityUserRepository;
    }

    /// <summary>
    /// 用户和信用卡都必须存在，且用户尚未持有这张卡
    /// </summary>
    public async Task<UserCards> CreateAsync(Guid userId, Guid cardId, UserCardStatus status)
    {
        if (await _identityUserRepository.FindAsync(x => x.Id == userId).ConfigureAwait(false) == null)
        {
            throw new AbpException("用户不存在");
        }

        if (await _cardsRepository.FindAsync(x => x.Id == cardId).ConfigureAwait(false) == null)
        {
            throw new AbpException("信用卡不存在");
        }

        // The same user and card count as a duplicate whatever the status, so even a Rejected
        // record blocks a new one.
        if (await _userCardsRepository.FindAsync(x => x.UserId == userId && x.CardId == cardId).ConfigureAwait(false) != null)
        {
            throw new AbpException("用户已持有该信用卡");
        }

        return await _userCardsRepository.InsertAsync(new UserCards { UserId = userId, CardId = cardId, Status = status }).ConfigureAwait(false);
    }

    public async Task<UserCards> UpdateStatusAsync(Guid id, UserCardStatus status)
    {
        // Any status may replace any other; no order of states is enforced.
        var userCard = await _userCardsRepository.FindAsync(x => x.Id == id).ConfigureAwait(false) ?? throw new AbpException("用户信用卡不存在");
        userCard.Status = status;
        return await _userCardsRepository.UpdateAsync(userCard).ConfigureAwait(false);
    }
}
