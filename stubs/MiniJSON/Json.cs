// Stand-in for the Facebook SDK's MiniJSON (Facebook.MiniJSON): serializing handed on to System.Text.Json.
using System.Text.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj);
        }
    }
}
