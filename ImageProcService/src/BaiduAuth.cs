/*
 * Maps the token-endpoint JSON that the Baidu processor deserializes; that code reads only
 * access_token and expires_in, in seconds.
 */
namespace ImageProcService
{
    public class BaiduAuth
    {
        public string refresh_token { get; set; }
        /// <summary>
        /// 时间限制
        /// </summary>
        public int expires_in { get; set; }

        public string session_key { get; set; }

        public string access_token { get; set; }

        public string scope { get; set; }

        public string session_secret { get; set; }
    }
}
