// Stand-in for Volo.Abp.ObjectExtending's extra properties. Values read back from JSON arrive as
// JsonElement; GetProperty converts them through their text.
using System.Globalization;

namespace Volo.Abp.Data;

public class ExtraPropertyDictionary : Dictionary<string, object>
{
}

public interface IHasExtraProperties
{
    ExtraPropertyDictionary ExtraProperties { get; }
}

public static class HasExtraPropertiesExtensions
{
    public static T GetProperty<T>(this IHasExtraProperties source, string name)
    {
        var value = source.ExtraProperties?.GetValueOrDefault(name);
        if (value == null)
        {
            return default;
        }

        return value is T typed ? typed : (T)Convert.ChangeType(value.ToString(), typeof(T), CultureInfo.InvariantCulture);
    }
}
