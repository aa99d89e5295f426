/*
 * Binds each repository contract to ABP's generic EF Core repository over CreditCardDbContext and
 * adds no queries of its own. All five use the same context type, so the card, site, channel and
 * identity-user tables live in one database and can be joined in a single query.
 */
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Identity;
using QuaviNia.XTime.CreditCard.Card;
using QuaviNia.XTime.Site.Site;
using QuaviNia.XTime.Site.User;

namespace QuaviNia.XTime.CreditCard;

public class CardsRepository(CreditCardDbContext dbContext) : EfCoreRepository<CreditCardDbContext, Cards, Guid>(dbContext), ICardsRepository;

public class UserCardsRepository(CreditCardDbContext dbContext) : EfCoreRepository<CreditCardDbContext, UserCards, Guid>(dbContext), IUserCardsRepository;

public class SitesRepository(CreditCardDbContext dbContext) : EfCoreRepository<CreditCardDbContext, Sites, Guid>(dbContext), ISitesRepository;

public class ChannelsRepository(CreditCardDbContext dbContext) : EfCoreRepository<CreditCardDbContext, Channels, Guid>(dbContext), IChannelsRepository;

public class IdentityUserRepository(CreditCardDbContext dbContext) : EfCoreRepository<CreditCardDbContext, IdentityUser, Guid>(dbContext), IIdentityUserRepository;
