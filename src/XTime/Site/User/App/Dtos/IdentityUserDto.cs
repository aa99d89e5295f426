/*
 * User details copied by CopyProperties from an IdentityUser's properties of the same names;
 * ExtraProperties holds profile values under the UserDataConstants keys.
 */
using Volo.Abp.Data;

namespace QuaviNia.XTime.Site.User.App.Dtos;

/// <summary>
/// 用户，ExtraProperties 里是用户资料
/// </summary>
public class IdentityUserDto : IHasExtraProperties
{
    public Guid Id { get; set; }

    public string UserName { get; set; }

    public string Name { get; set; }

    public string Email { get; set; }

    public string PhoneNumber { get; set; }

    public ExtraPropertyDictionary ExtraProperties { get; set; }
}
