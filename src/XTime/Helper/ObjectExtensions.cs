/*
 * Copies values by reflection between objects of different types, matching properties by name. A
 * target property is set only if it is writable, the source has a property of that name, and the
 * source's type can be assigned to it.
 */
namespace QuaviNia.XTime.Helper;

public static class ObjectExtensions
{
    /// <summary>
    /// 把源对象中同名且类型可赋值的公共属性复制到目标对象
    /// </summary>
    public static void CopyProperties(this object source, object target)
    {
        foreach (var targetProperty in target.GetType().GetProperties().Where(p => p.CanWrite))
        {
            var sourceProperty = source.GetType().GetProperty(targetProperty.Name);
            // Assignability is checked one way only: an int source property is not copied into a
            // long target.
            if (sourceProperty != null && targetProperty.PropertyType.IsAssignableFrom(sourceProperty.PropertyType))
            {
                targetProperty.SetValue(target, sourceProperty.GetValue(source));
            }
        }
    }
}
