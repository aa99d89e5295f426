/*
 * User-card repository contract with only the generic IRepository members; UserCardsRepository
 * implements it.
 */
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.CreditCard.Card;

public interface IUserCardsRepository : IRepository<UserCards, Guid>
{
}
