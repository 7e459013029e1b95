/*
 * Json.NET attributes bind the lowercase name and id keys to these two properties.
 */
using Newtonsoft.Json;

namespace IxlaRix.Model
{
    public class SharedUserInfoModel
    {

        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
