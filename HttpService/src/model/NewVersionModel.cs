/*
 * Json.NET shape of a version-check result: a version string and a urlLocal string.
 */
using Newtonsoft.Json;

namespace HttpService.model
{
    public class NewVersionModel
    {
        [JsonProperty("urlLocal")]
        public string UrlLocal { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }
    }
}
