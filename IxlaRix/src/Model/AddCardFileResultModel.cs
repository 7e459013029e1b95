/*
 * Holds the picture name returned after a card image upload.
 */
using Newtonsoft.Json;
using System.Security.Claims;

namespace IxlaRix.Model
{
    public class AddCardFileResultModel
    {
        [JsonProperty("picName")]
        public string PicName { get; set; }
    }
}
