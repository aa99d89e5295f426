// Stand-in for Volo.Abp.Ddd.Application's module: it brings this stubs assembly into ABP's
// conventional registration.
using Volo.Abp.Modularity;

namespace Volo.Abp.Application;

public class AbpDddApplicationModule : AbpModule
{
}
