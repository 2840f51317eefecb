/*
 * Gives model classes shared Json.NET helpers: parsing JSON text into any type, serializing a
 * check or the calling instance, and a shared cents divisor.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace SMART.WiSDoM.BI.Model
{
    public class BaseClass
    {
#pragma warning disable IDE1006
        /// <summary>
        /// Divisor used by the cent-to-euro properties in derived classes: 1250 cents / 100 gives
        /// 12.50.
        /// </summary>
        protected internal static readonly decimal CentsToEuro = 100;
#pragma warning restore IDE1006

        public static T FromJSON<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string ToJSON(Model.FBOCheck check)
        {
            return JsonConvert.SerializeObject(check);
        }

        /// <summary>
        /// Serializes the runtime object, so an FBOCheck writes its own properties under their
        /// JsonProperty names and leaves out the JsonIgnore ones.
        /// </summary>
        public string ToJSON()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
