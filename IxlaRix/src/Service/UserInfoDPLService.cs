/*
 * Static session state for the signed-in user: ids, server and version strings, all logged-in
 * users, account details and a reload flag.
 */
using MToolKit.Helper;
using System.Collections.Generic;
using IxlaRix.Global;
using IxlaRix.Model;

namespace IxlaRix.Service
{
    public class UserInfoDPLService
    {
        #region 当前用户账户
        public static string Jid { get; set; }
        public static string Vwt { get; set; }
        public static string CurrentService;
        //软件的版本号
        public static string CurrentVersion;

        public static List<LoginSucModel> AllUserInfo = new List<LoginSucModel>();

        /// <summary>
        /// Starts as an empty account object, so readers get an instance before login fills it.
        /// </summary>
        public static UserAccountInfoModel UserAccount { get; set; } = new UserAccountInfoModel();
        #endregion

        public static bool IsLoadAgain = false;
    }
}
