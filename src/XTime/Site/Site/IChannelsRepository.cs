/*
 * Channel repository contract with only the generic IRepository members.
 */
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Site;

public interface IChannelsRepository : IRepository<Channels, Guid>
{
}
