/*
 * Json.NET payload for a card image: the file content under "file" plus the shared Params object.
 */
using Newtonsoft.Json;

namespace HttpService.model
{
    public class AddCardFileModel
    {
        [JsonProperty("file")]
        public string File { get; set; }

        [JsonProperty("params")]
        public Params Param { get; set; }
    }
}
