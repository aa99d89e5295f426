// Stand-in for Volo.Abp.Ddd.Application's ApplicationService (the package is not served here).
// It has no public methods, since every public method becomes an HTTP action; the conventional
// controller activator sets LazyServiceProvider.
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Volo.Abp.DependencyInjection;
using Volo.Abp.ObjectMapping;
using Volo.Abp.Users;

namespace Volo.Abp.Application.Services;

public interface IApplicationService : IRemoteService
{
}

public abstract class ApplicationService : IApplicationService, ITransientDependency
{
    public IAbpLazyServiceProvider LazyServiceProvider { get; set; }

    protected Type LocalizationResource { get; set; }

    // One AutoMapper mapper serves every context here, so the context only records the choice.
    protected Type ObjectMapperContext { get; set; }

    protected ILogger Logger => LazyServiceProvider.LazyGetService<ILoggerFactory>()?.CreateLogger(GetType().FullName!) ?? NullLogger.Instance;

    protected IObjectMapper ObjectMapper => LazyServiceProvider.LazyGetRequiredService<IObjectMapper>();

    protected ICurrentUser CurrentUser => LazyServiceProvider.LazyGetRequiredService<ICurrentUser>();
}
