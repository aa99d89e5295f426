/*
 * The module loads after the domain, contracts, DDD application, AutoMapper and site modules it
 * lists. It then registers AutoMapper as this module's object mapper and adds all profiles in its
 * assembly.
 */
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;
using Microsoft.Extensions.DependencyInjection;
using QuaviNia.XTime.Site;

namespace QuaviNia.XTime.CreditCard;

[DependsOn(
    typeof(CreditCardDomainModule),
    typeof(CreditCardApplicationContractsModule),
    typeof(AbpDddApplicationModule),
    typeof(AbpAutoMapperModule),
    typeof(SiteApplicationModule)
)]
public class CreditCardApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAutoMapperObjectMapper<CreditCardApplicationModule>();
        Configure<AbpAutoMapperOptions>(options =>
        {
            // With validate set to false, an unmapped destination member is not reported at
            // startup.
            options.AddMaps<CreditCardApplicationModule>(validate: false);
        });
    }
}
