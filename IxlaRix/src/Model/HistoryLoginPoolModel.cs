/*
 * Keeps remembered logins in one static list, reached through a single instance. The list is read
 * from and written to HistoryLoginList.data in the AppData IxlaRixData folder via XmlHelper.
 * LoadHistoryLoginList replaces the list with the file's contents and returns only the entries for
 * SoftwareInfoModel's current server address. AddHistoryLoginModel updates or appends in memory
 * only, and nothing reaches disk until the static SaveHistoryLoginList runs. Loading should
 * therefore come before adding, because a later load replaces any additions with the file's
 * contents.
 */
using MToolKit.Helper;
using System.Collections.Generic;
using System.Linq;
using IxlaRix.Global;
using System.IO;
using IxlaRix.Service;

namespace IxlaRix.Model
{
    /// <summary>
    /// 登录模型对象池
    /// </summary>
    public class HistoryLoginPoolModel
    {
        private static readonly HistoryLoginPoolModel historyLoginModel;
        private static List<HistoryLoginModel> histories;

        static HistoryLoginPoolModel()
        {
            histories = new List<HistoryLoginModel>();
            historyLoginModel = new HistoryLoginPoolModel();
        }
        public static HistoryLoginPoolModel GetInstance()
        {
            return historyLoginModel;
        }

        /// <summary>
        /// 加载所有历史登录
        /// </summary>
        public List<HistoryLoginModel> LoadHistoryLoginList()
        {
            string path = PathHelper.GetApplicationDataPath() + "\\IxlaRixData\\HistoryLoginList.data";
            var list = XmlHelper.Read<HistoryList>(path, null);
            // If the file is missing or unreadable, the earlier in-memory list is kept. The pool
            // keeps every server's logins, so that saving writes them all back.
            if (list != null)
            {
                histories = list.LoginModellist;
            }
            //只返回当前系统配置下的历史登录，其余的不显示
            return histories.Where(x => x.ServerAddress == SoftwareInfoModel.Instance.GetSysConfigUrl).ToList();
        }

        /// <summary>
        /// 保存所有登录列表
        /// </summary>
        public static void SaveHistoryLoginList()
        {
            string dirPath = PathHelper.GetApplicationDataPath() + "\\IxlaRixData";
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }
            var list = new HistoryList();
            list.LoginModellist = new List<HistoryLoginModel>();
            foreach (var item in histories)
            {
                // Entries without a Number are left out of the file but stay in memory.
                if (!string.IsNullOrEmpty(item.Number))
                {
                    list.LoginModellist.Add(item);
                }
            }
            // Entries from other server addresses are kept in memory by LoadHistoryLoginList, so
            // they stay in the file.
            XmlHelper.Write(list, dirPath + "\\HistoryLoginList.data");
        }

        /// <summary>
        /// 添加新登录用户到对象池中
        /// </summary>
        /// <param name="number">账号</param>
        /// <param name="password">密码</param>
        public void AddHistoryLoginModel(string number, string password, string mobile)
        {
            bool isExit = false;
            foreach (HistoryLoginModel item in histories)
            {
                // number is compared with both Number and Mobile, so logging in by phone finds an
                // entry stored under another account number. A match recorded for a different
                // server is ignored, and a new entry is added instead.
                if (item.Number == number || item.Mobile == number)
                {
                    if (item.ServerAddress == SoftwareInfoModel.Instance.GetSysConfigUrl)
                    {
                        isExit = true;
                        // Only the Md5Helper result is stored, never the typed password. The same
                        // user on two servers gives two entries.
                        item.Password = Md5Helper.Md5Encrypt(password); //密码更新
                        item.Mobile = mobile;//手机号码更新
                        break;
                    }
                }
            }
            if (!isExit)
            {
                histories.Add(new HistoryLoginModel() { Number = number, Password = Md5Helper.Md5Encrypt(password), ServerAddress = SoftwareInfoModel.Instance.GetSysConfigUrl, Mobile = mobile });
            }
        }
    }

    /// <summary>
    /// Root object of the XML file, wrapping the list.
    /// </summary>
    public class HistoryList
    {
        public List<HistoryLoginModel> LoginModellist { get; set; }
    }
}
