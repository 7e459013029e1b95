/*
 * Holds an advert's picture URL and link URL, read from the JSON fields picUrl and linkUrl.
 */
using Newtonsoft.Json;
using System.Security.Claims;
using System.Xml.Serialization;

namespace IxlaRix.Model
{
    public class AdvertisingResultModel
    {
        [JsonProperty("picUrl")]
        public string PicUrl { get; set; }
        [JsonProperty("linkUrl")]
        public string LinkUrl { get; set; }
    }
}
