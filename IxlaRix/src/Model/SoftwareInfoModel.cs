/*
 * Holds the application settings as one process-wide instance. The getter creates a default
 * instance under a lock on first use. The setter swaps in another object without taking the lock,
 * and assigning null makes the next read create a fresh default.
 */
namespace IxlaRix.Model
{
    /// <summary>
    /// 软件基本信息
    /// </summary>
    public class SoftwareInfoModel
    {

        #region 静态单例

        private static SoftwareInfoModel instance = null;
        private static object _lock = new object();
        public static SoftwareInfoModel  Instance
        {
            get
            {
                lock (_lock)
                {
                    if (instance == null)
                    {
                        instance = new SoftwareInfoModel();
                    }
                    return instance;
                }
            }
            set
            {
                instance = value;
            }
        }
        #endregion

        #region 配置文件的长度不能非常大
        public string SoftwareName { get; set; }//软件名称
    
        /// <summary>
        /// Despite its name this is a plain property. HistoryLoginPoolModel filters and tags
        /// remembered logins by its value.
        /// </summary>
        public string GetSysConfigUrl { get; set; }//获取到的有效服务器收集点
       
      

        #endregion

        public string Port { get; set; }//用户端口 
        public string Language { get; set; }//使用的语言

        public bool KeepPassword { get; set; }//是否保存密码

        public string CardProcAPI { get; set; }//图像处理方式:0-百度;1-合思;2-腾讯
    }
}
