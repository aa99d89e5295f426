using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Volo.Abp.Data;
using Volo.Abp.Identity;
using QuaviNia.XTime.CreditCard.Card;
using QuaviNia.XTime.Helper;
using QuaviNia.XTime.Site.Site;

namespace QuaviNia.XTime.CreditCard;

/// <summary>
/// One context for the module's tables and the Site module's, since the services join them in one
/// query. Extra properties are stored as JSON text.
/// </summary>
public class CreditCardDbContext : DbContext
{
    public DbSet<Cards> Cards => Set<Cards>();

    public DbSet<UserCards> UserCards => Set<UserCards>();

    public DbSet<Sites> Sites => Set<Sites>();

    public DbSet<Channels> Channels => Set<Channels>();

    public DbSet<IdentityUser> AbpUsers => Set<IdentityUser>();

    public CreditCardDbContext(DbContextOptions<CreditCardDbContext> options) : base(options)
    {
    }

    protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
    {
        configurationBuilder.Properties<ExtraPropertyDictionary>().HaveConversion<ExtraPropertiesConverter>();
    }

    public class ExtraPropertiesConverter() : ValueConverter<ExtraPropertyDictionary, string>(
        v => JsonHelper.SerializeObject(v),
        v => JsonHelper.DeserializeObject<ExtraPropertyDictionary>(v));
}
