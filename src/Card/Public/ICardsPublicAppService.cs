/*
 * Empty public card-service contract that inherits only IApplicationService.
 */
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.CreditCard.Card.Public;

public interface ICardsPublicAppService : IApplicationService
{
}
