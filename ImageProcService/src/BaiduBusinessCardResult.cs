/*
 * Describes the shape of the business-card OCR JSON so that it can be deserialized. A log id and a
 * result count sit beside a nested object of recognized fields.
 */
namespace ImageProcService
{
    /// <summary>
    /// 百度识别名片  JSON解析类
    /// </summary>
    class BaiduBusinessCardResult
    {
        /// <summary>
        /// 请求Id
        /// </summary>
        public string logid { get; set; }

        /// <summary>
        /// 结果数量
        /// </summary>
        public int words_result_num { get; set; }

        public Words_Result words_result { get; set; }

        /// <summary>
        /// Each property is an array, so one kind of field can hold several values, or stays null
        /// when the JSON leaves it out.
        /// </summary>
        public class Words_Result
        {
           public string[] ADDR { get; set; }
            public string[] FAX { get; set; }
            public string[] MOBILE { get; set; }
            public string[] NAME { get; set; }
            public string[] PC { get; set; }

            public string[] URL { get; set; }
            public string[] TEL { get; set; }
            public string[] COMPANY { get; set; }
            public string[] TITLE { get; set; }
        }

    }
}
