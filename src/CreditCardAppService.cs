/*
 * Base for application services: it points localization at CreditCardResource and object mapping
 * at this module's mapper context, so derived services resolve both through this module.
 */
using System.Linq;
using Volo.Abp.Application.Services;
using QuaviNia.XTime.CreditCard.Localization;

namespace QuaviNia.XTime.CreditCard;

/* Inherit your application services from this class.
 */
public abstract class CreditCardAppService : ApplicationService
{
    protected CreditCardAppService()
    {
        LocalizationResource = typeof(CreditCardResource);
        ObjectMapperContext = typeof(CreditCardApplicationModule);
    }
}
