using Microsoft.EntityFrameworkCore;
using Volo.Abp;
using Volo.Abp.Modularity;

namespace QuaviNia.XTime.CreditCard;

[DependsOn(typeof(CreditCardApplicationModule))]
public class CreditCardHostModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // The connection string is read when the context is made, so settings added after start-up
        // (a test's own database) count.
        context.Services.AddDbContext<CreditCardDbContext>((services, options) =>
            options.UseSqlite(services.GetRequiredService<IConfiguration>().GetConnectionString("Default")));
    }

    public override void OnApplicationInitialization(ApplicationInitializationContext context)
    {
        using var scope = context.ServiceProvider.CreateScope();
        scope.ServiceProvider.GetRequiredService<CreditCardDbContext>().Database.EnsureCreated();
    }
}
