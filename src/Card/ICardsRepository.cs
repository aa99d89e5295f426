/*
 * Card repository contract with only the generic IRepository members; CardsRepository implements
 * it.
 */
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.CreditCard.Card;

public interface ICardsRepository : IRepository<Cards, Guid>
{
}
