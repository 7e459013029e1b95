/*
 * Creates one shared holder of service objects the first time it is requested and builds each
 * HTTP, image, database, scanner, OCR and capture service in a fixed order. Instance() creates it
 * lazily under a lock. The private constructor binds the five HTTP services to whatever server
 * address the static field holds when the class is initialised, so that address must be set
 * beforehand. Capture is set up last, and its Init result changes only the log message.
 */
using CmCaptureService;
using HttpService;
using ImageProcService;
using MToolkit.Log;
using SQLService;
using System;
using TwainService;

namespace IxlaRix.Global
{
    /// <summary>
    /// 服务助手类
    /// </summary>
    public class ServiceHelper
    {
        #region 字段

        /// <summary>
        /// 名片系统服务器地址
        /// </summary>
        private static string Website = PathHelper.IxlaRixServerUrl;

        #endregion

        #region 被管理的服务对象

        /// <summary>
        /// Each service property has a public setter, so any service can be replaced after
        /// construction.
        /// </summary>
        public IBusinessCardService BusinessCard { get; set; }
        public IGroupService Group { get; set; }
        public ILoginService Login { get; set; }
        public IMessageNoticeService MessageNotice { get; set; }
        public IOrganizationService Organization { get; set; }
        public ICaptureService Capture { get; set; }
        public ICaptureAudioDisplay Audio { get; set; }
        public ICommonProc CommonProc { get; set; }
        public IBusinessCardProc BusinessCardProc { get; set; }
        public IBusinessCardTencent BusinessCardTencent { get; set; }
        public ISQLService SQLite { get; set; }
        public ITwainService Twain { get; set; }
        public IOCRService IRISOCR { get; set; }

        #endregion

        #region 单例构建

        /// <summary>
        /// Used only by Instance() to serialise the first construction.
        /// </summary>
        private static object _lock = new object();
        /// <summary>
        /// Double-checked locking; volatile keeps the second check from seeing a partly built
        /// instance.
        /// </summary>
        private static volatile ServiceHelper _instance = null;

        /// <summary>
        /// 获取ServiceHelper实例
        /// </summary>
        /// <returns>返回ServiceHelper实例</returns>
        public static ServiceHelper Instance()
        {
            // This fast path skips the lock once the instance exists, so later calls cost only a
            // field read.
            if (_instance == null)
            {
                lock (_lock)
                {
                    // A second thread that passed the outer check while the first was building
                    // sees the finished instance here and does not build another.
                    if (_instance == null)
                    {
                        _instance = new ServiceHelper();
                    }
                }
            }
            // Every caller gets the same object for the life of the process. If the constructor
            // caught an exception, this partial instance is still returned and is never rebuilt.
            return _instance;
        }

        /// <summary>
        /// 私有构造函数
        /// </summary>
        private ServiceHelper()
        {
            #region 初始化
            // Each service is set up in turn. One exception stops the rest, leaving later
            // properties null, and is only logged, so callers get a partly built instance.
            try
            {
                #region HTTP Service
                BusinessCard = new BusinessCardService();
                // Every HTTP service is bound to the same server address taken when the class was
                // loaded.
                BusinessCard.Init(Website);
                LogHelper.LogInfo("BusinessCard init pass (2/12)");

                Group = new GroupService();
                Group.Init(Website);
                LogHelper.LogInfo("Group init pass (3/12)");

                Login = new LoginService();
                Login.Init(Website);
                LogHelper.LogInfo("Login init pass (4/12)");

                MessageNotice = new MessageNoticeService();
                MessageNotice.Init(Website);
                LogHelper.LogInfo("MessageNotice init pass (5/12)");

                Organization = new OrganizationService();
                Organization.Init(Website);
                LogHelper.LogInfo("Organization init pass (6/12)");

                #endregion

                #region SDK Service
                CommonProc = new CommonProc();
                // The image SDK is loaded from the CamSDK folder beside the executable.
                CommonProc.Init(AppDomain.CurrentDomain.BaseDirectory + "CamSDK\\CmImage.dll");
                LogHelper.LogInfo("CommonProc init pass (7/12)");

                // The services from here on have no Init call here, so constructing them is the
                // only step logged.
                BusinessCardProc = new BusinessCardProc();
                LogHelper.LogInfo("Baidu BusinessCardProc init pass (8/12)");

                BusinessCardTencent = new BusinessCardTencent();
                LogHelper.LogInfo("Tencent BusinessCardProc init pass (8/12)");

                SQLite = new SQLiteService();
                LogHelper.LogInfo("SQLite init pass (9/12)");

                Twain = new TwainService.TwainService();
                LogHelper.LogInfo("Twain init pass (10/12)");

                IRISOCR = new IRISOCRService();
                LogHelper.LogInfo("IRISOCR init pass (11/12)");

                //Capture.Init()要放在最后
                Capture = new CaptureService();
                // Audio is created before Capture.Init runs, so it is assigned even when Init
                // reports no license.
                Audio = new CaptureAudioDisplay();
                // A false result does not throw and does not clear Capture; only the log text
                // differs.
                if (Capture.Init())
                    LogHelper.LogInfo("Capture init pass (12/12)");
                else
                    LogHelper.LogInfo("Capture Init : NOLICENSE");
                #endregion

            }
            catch (Exception ex)
            {
                // Only the exception message is logged, without the stack trace or the name of the
                // failing service.
                LogHelper.LogError("Service init fail:" + ex.Message);
            }

            #endregion
        }
        #endregion

    }
}
