/*
 * A channel that belongs to one site through SiteId and has a name.
 */
using Volo.Abp.Domain.Entities;

namespace QuaviNia.XTime.Site.Site;

/// <summary>
/// 频道，属于一个站点
/// </summary>
public class Channels : AggregateRoot<Guid>
{
    public Guid SiteId { get; set; }

    public string Name { get; set; }
}
