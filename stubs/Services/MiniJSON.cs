// Stand-in for the JSON helper CharacterManager imports from MiniJSON (JSON helper library): Serialize hands the
// object on to System.Text.Json (public fields included, cycles ignored).
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MiniJSON
{
    public static class JSONUtil
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            ReferenceHandler = ReferenceHandler.IgnoreCycles
        };

        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj, Options);
        }
    }
}
