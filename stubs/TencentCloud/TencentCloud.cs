// Stand-in for the TencentCloud SDK (not served): the business-card OCR call that ImageProcService makes. The request goes,
// unsigned, to the endpoint in the environment variable IXLARIX_TENCENT_ENDPOINT (the stand-in server on this
// machine), else to https://<HttpProfile.Endpoint>.
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TencentCloud.Common
{
    public class Credential
    {
        public string SecretId { get; set; }
        public string SecretKey { get; set; }
    }

    public abstract class AbstractModel
    {
        public static string ToJsonString<V>(V model) where V : AbstractModel
        {
            return JsonConvert.SerializeObject(model, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }
    }
}

namespace TencentCloud.Common.Profile
{
    public class HttpProfile
    {
        public string Endpoint { get; set; }
        public string ReqMethod { get; set; }
        /// <summary>Seconds.</summary>
        public int Timeout { get; set; } = 60;
    }

    public class ClientProfile
    {
        public const string SIGN_TC3SHA256 = "TC3-HMAC-SHA256";
        public string SignMethod { get; set; }
        public HttpProfile HttpProfile { get; set; } = new HttpProfile();
    }
}

namespace TencentCloud.Ocr.V20181119.Models
{
    using TencentCloud.Common;

    /// <summary>
    /// Only ImageBase64 is modelled here, while the SDK's request also has other fields such as
    /// ImageUrl.
    /// </summary>
    public class BusinessCardOCRRequest : AbstractModel
    {
        public string ImageBase64 { get; set; }
    }

    public class ItemCoord
    {
        public long? X { get; set; }
        public long? Y { get; set; }
        public long? Width { get; set; }
        public long? Height { get; set; }
    }

    public class BusinessCardInfo
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public ItemCoord ItemCoord { get; set; }
    }

    public class BusinessCardOCRResponse : AbstractModel
    {
        public BusinessCardInfo[] BusinessCardInfos { get; set; }
        public string RetImageBase64 { get; set; }
        public float? Angle { get; set; }
        public string RequestId { get; set; }
    }
}

namespace TencentCloud.Ocr.V20181119
{
    using TencentCloud.Common;
    using TencentCloud.Common.Profile;
    using TencentCloud.Ocr.V20181119.Models;

    public class OcrClient
    {
        private readonly string region;
        private readonly ClientProfile profile;

        /// <summary>
        /// The credential is dropped, and the real SDK would use it to sign every call.
        /// </summary>
        public OcrClient(Credential credential, string region, ClientProfile profile)
        {
            this.region = region;
            this.profile = profile;
        }

        /// <summary>Throws on a transport error or an error answer, as the SDK does.</summary>
        public BusinessCardOCRResponse BusinessCardOCRSync(BusinessCardOCRRequest request)
        {
            string endpoint = Environment.GetEnvironmentVariable("IXLARIX_TENCENT_ENDPOINT") ?? "https://" + profile.HttpProfile.Endpoint;
            var web = (HttpWebRequest)WebRequest.Create(endpoint.TrimEnd('/') + "/");
            web.Method = profile.HttpProfile.ReqMethod ?? "POST";
            web.Timeout = profile.HttpProfile.Timeout * 1000;
            web.ContentType = "application/json; charset=utf-8";
            web.Headers["X-TC-Action"] = "BusinessCardOCR";
            web.Headers["X-TC-Version"] = "2018-11-19";
            web.Headers["X-TC-Region"] = region;
            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(request));
            using (var stream = web.GetRequestStream()) stream.Write(body, 0, body.Length);
            string text;
            using (var response = web.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                text = reader.ReadToEnd();
            var answer = (JObject)JObject.Parse(text)["Response"];
            if (answer == null) throw new Exception("no Response in the answer");
            // Errors surface as a plain Exception carrying only the message, whereas the SDK
            // throws its own TencentCloudSDKException type.
            if (answer["Error"] != null) throw new Exception((string)answer["Error"]["Message"]);
            return answer.ToObject<BusinessCardOCRResponse>();
        }
    }
}
