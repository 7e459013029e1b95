using System;

namespace IxlaRix.Model
{
    /// <summary>
    /// 通过服务器返回给客户端的用户登录信息
    /// </summary>
    public class UserAccountInfoModel
    {
        /// <summary>
        /// 账户账号(手机号码)
        /// </summary>

        public string Number { get; set; }

        /// <summary>
        /// 账户姓名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 账户类别 [下发类别在程序中定义]
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 账户有效日期
        /// </summary>
        public string ValidityDateStr { get; set; }

        /// <summary>
        /// 账户剩余有效日期(月)
        /// </summary>
        public int ValidityMin { get; set; }

        /// <summary>
        /// 账户密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 手机号码
        /// </summary>

        public string Mobile { get; set; }
        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { get; set; }//邮箱
      
        /// <summary>
        /// Returned by the server; may be empty for personal accounts.
        /// </summary>
        public string EnterpriseName { get; set; }//企业名称
      
        public string Avatar { get; set; }

        ///<summary>
        ///公司码
        /// </summary>
        public string CompanyCode { get; set; }
        /// <summary>
        /// 名片谜账号
        /// </summary>
        public string MzNumber { get; set; }

        /// <summary>
        /// 企业管理员标识
        /// </summary>
        public bool CompanyAdmin { get; set; }
    }
}
