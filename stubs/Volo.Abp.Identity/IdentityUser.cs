// Stand-in for Volo.Abp.Identity's user entity (table AbpUsers), with the members this module reads.
using Volo.Abp.Domain.Entities;

namespace Volo.Abp.Identity;

public class IdentityUser : AggregateRoot<Guid>
{
    public string UserName { get; set; }

    public string Name { get; set; }

    public string Email { get; set; }

    public string PhoneNumber { get; set; }
}
