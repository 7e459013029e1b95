/*
 * Builds the file locations the client uses from the roaming AppData folder, plus the application
 * folder for the config file. The per-user image, card and database folders embed GetPhoneOrEmail,
 * so they follow whichever account UserInfoDPLService.UserAccount holds at the moment of each
 * call. The static path fields are fixed once, when the class is first used. The server base
 * address comes from an environment variable when one is set, otherwise from a fixed default.
 */
using MToolKit.Helper;
using System;
using System.Text.RegularExpressions;
using IxlaRix.Model;
using IxlaRix.Service;

namespace IxlaRix.Global
{
    public class PathHelper
    {
        #region 2019年8月30日 切换到新版名片夹后台地址
        /// <summary>
        /// Base addresses for the test server and the live card server; the environment variable
        /// IXLARIX_SERVER_URL, where set, replaces both (e.g. a card server on this machine).
        /// </summary>
        public static string GetTestUrl()
        {
            return GetServerSetting() ?? "https://test.bizserver.example";
        }
        public static string GetOfficialUrl()
        {
            return GetServerSetting() ?? "https://bizserver.example";
        }
        public static string GetServerSetting()
        {
            return Environment.GetEnvironmentVariable("IXLARIX_SERVER_URL");
        }
        #endregion

        //SoftwareInfo路径---用于保存上次保存账户时修改的配置参数
        public static string SoftwareInfoPath = AppDomain.CurrentDomain.BaseDirectory + "Config\\SoftwareInfo.dat";

        //最后登录账户文件路径
        public static string LastNumberPath = GetApplicationDataPath() + "\\IxlaRixData\\LastNumber.data";

        //名片系统服务器地址
        public static string IxlaRixServerUrl = string.Empty;

        //启别自动拍照文件路径
        public static string IdentifiedTextPath = GetApplicationDataPath()+"\\IxlaRixData\\Identified.txt";

        /// <summary>
        /// 用于存储拍照图片的文件路径
        /// </summary>
        public static string GetImgPath()
        {
            // GetProcPath returns the proc subfolder of this path. Neither path ends in a
            // backslash, unlike the CardTemp paths below, which callers can put straight in front
            // of a file name.
            return GetApplicationDataPath() + "\\IxlaRix\\Image\\" + GetPhoneOrEmail() + "\\ShootTemp";

        }

        public static string GetProcPath()
        {
            return GetApplicationDataPath() + "\\IxlaRix\\Image\\" + GetPhoneOrEmail() + "\\ShootTemp\\proc";

        }
        public static string GetScanPath()
        {
            // This scan folder is the only image folder here that doesn't depend on the account.
            return GetApplicationDataPath() + "\\IxlaRix\\Image\\ScanTemp";

        }

        /// <summary>
        /// The thumb, front, back, attach, avatar and adver folders all follow this CardTemp layout
        /// under the user key.
        /// </summary>
        public static string GetCardThumbPath()
        {
            return GetApplicationDataPath() + "\\IxlaRix\\Image\\" + GetPhoneOrEmail() + "\\CardTemp\\thumb\\";
        }

        public static string GetCardFrontPath()
        {
            return GetApplicationDataPath() + "\\IxlaRix\\Image\\" + GetPhoneOrEmail() + "\\CardTemp\\front\\";
        }

        public static string GetCardBackPath()
        {
            return GetApplicationDataPath() + "\\IxlaRix\\Image\\" + GetPhoneOrEmail() + "\\CardTemp\\back\\";
        }

        public static string GetCardAttachPath()
        {
            return GetApplicationDataPath() + "\\IxlaRix\\Image\\" + GetPhoneOrEmail() + "\\CardTemp\\attach\\";
        }

        public static string GetCardAvatarPath()
        {
            return GetApplicationDataPath() + "\\IxlaRix\\Image\\" + GetPhoneOrEmail() + "\\CardTemp\\avatar\\";
        }

        //获取广告图片的临时路径
        public static string GetCardAdverPath()
        {
            return GetApplicationDataPath() + "\\IxlaRix\\Image\\" + GetPhoneOrEmail() + "\\CardTemp\\adver\\";
        }

        /// <summary>
        /// 获得公共的AppData的路径
        /// </summary>
        public static string GetApplicationDataPath()
        {

            return System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        /// <summary>
        /// 获得注意的名片中安全件存放路径
        /// </summary>
        public static string GetSqlPath()
        {
            // Each account gets its own SQLite file, so switching users switches databases.
            return GetApplicationDataPath() + "\\IxlaRix\\SQLite\\" + GetPhoneOrEmail() + "\\BussinessCard.sqlite";
        }

        /// <summary>
        /// 获得SQLite的连接语句
        /// </summary>
        public static string GetSqlConn()
        {
            return "Data Source=" + GetSqlPath() + ";Version=3";
        }

        //优先使用手机号码作为唯一标识生成对应文件路径
        public static string GetPhoneOrEmail()
        {
            // The mobile number is used only when it is non-empty and matches 1, then 3, 4, 5, 7
            // or 8, then nine more digits: 13812345678 qualifies, while 16612345678 falls back to
            // Email. A null Email joins paths as an empty segment, giving for example
            // ...\Image\\ShootTemp.
            return !(!string.IsNullOrEmpty(UserInfoDPLService.UserAccount.Mobile) && Regex.IsMatch(UserInfoDPLService.UserAccount.Mobile, @"^1[34578]\d{9}$")) ? UserInfoDPLService.UserAccount.Email : UserInfoDPLService.UserAccount.Mobile;
        }


     
    }
}
