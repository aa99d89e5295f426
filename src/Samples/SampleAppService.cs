using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.CreditCard.Samples;

/* Inherit your application services from the CreditCardAppService class.
 * Implement the ISampleAppService defined in the Application.Contracts layer.
 */
public class SampleAppService : CreditCardAppService, ISampleAppService
{
    /// <summary>
    /// Returns a constant value with no authorization, so it can be used to check that the service
    /// is reachable.
    /// </summary>
    public Task<SampleDto> GetAsync()
    {
        return Task.FromResult(
            new SampleDto
            {
                Value = 42
            }
        );
    }

    /// <summary>
    /// Same result as GetAsync, but only for an authenticated caller.
    /// </summary>
    [Authorize]
    public Task<SampleDto> GetAuthorizedAsync()
    {
        return Task.FromResult(
            new SampleDto
            {
                Value = 42
            }
        );
    }
}
