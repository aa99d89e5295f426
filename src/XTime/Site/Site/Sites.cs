/*
 * A site entity whose only field of its own is a name.
 */
using Volo.Abp.Domain.Entities;

namespace QuaviNia.XTime.Site.Site;

/// <summary>
/// 站点
/// </summary>
public class Sites : AggregateRoot<Guid>
{
    public string Name { get; set; }
}
