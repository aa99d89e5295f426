/*
 * Empty app user-card service contract that inherits only IApplicationService.
 */
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.CreditCard.Card;

public interface IUserCardsAppService : IApplicationService
{
}
