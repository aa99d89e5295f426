/*
 * Empty ABP module with no dependencies and no service setup of its own.
 */
using Volo.Abp.Modularity;

namespace QuaviNia.XTime.CreditCard;

public class CreditCardDomainModule : AbpModule
{
}
