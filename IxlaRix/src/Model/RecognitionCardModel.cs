/*
 * Maps a card recognition reply: a result count, a 64-bit log id and a Words_Result set. Each
 * Words_Result field is a string array, so one card can report several phones, emails or names.
 */
using System;

namespace IxlaRix.Model
{
    /// <summary>
    /// 百度名片识别接口
    /// </summary>
   public class RecognitionCardModel
    {
        //结果数:0-正面无卡片,非0-有卡片
        public int words_result_num { get; set; }
        /// <summary>
        /// Null here leaves every recognised field unavailable.
        /// </summary>
        public Words_Result words_result { get; set; }
        //平台关联id
        public Int64 log_id { get; set; }

    }

    /// <summary>
    /// 识别返回结果
    /// </summary>
    public class Words_Result
    {
        //邮编
        public string[] PC { get; set; }

        //电话
        public string[] TEL { get; set; }

        //职位
        public  string[] TITLE { get; set; }

        //邮箱
        public string[] EMAIL { get; set; }

        //传真
        public string[] FAX { get; set; }

        //链接
        public string[] URL { get; set; }

        //地址
        public string[] ADDR { get; set; }

        //公司
        public string[] COMPANY { get; set; }

        //手机号
        public string[] MOBILE { get; set; }

        //姓名
        public string[] NAME { get; set; }
    }
}
