using System.Text.Encodings.Web;
using System.Text.Json;

namespace QuaviNia.XTime.Helper;

public static class JsonHelper
{
    private static readonly JsonSerializerOptions Options = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static string SerializeObject(object value)
    {
        return JsonSerializer.Serialize(value, Options);
    }

    public static T DeserializeObject<T>(string json)
    {
        // The JSON literal null gives default T; malformed JSON throws.
        return JsonSerializer.Deserialize<T>(json, Options);
    }
}
