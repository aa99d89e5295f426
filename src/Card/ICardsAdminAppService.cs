/*
 * Empty admin card-service contract; its only members come from IApplicationService.
 */
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.CreditCard.Card;

public interface ICardsAdminAppService : IApplicationService
{
}
