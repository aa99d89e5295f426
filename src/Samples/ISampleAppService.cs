/*
 * Empty service contract that inherits only IApplicationService.
 */
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.CreditCard.Samples;

public interface ISampleAppService : IApplicationService
{
}
