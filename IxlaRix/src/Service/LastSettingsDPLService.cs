/*
 * Keeps the last login settings in one static instance and saves or loads it through XmlHelper at
 * a fixed path under the application data folder. ReadLastNumber replaces the instance with what
 * was read, or with a new empty model when the read gives null.
 */
using MToolKit.Helper;
using IxlaRix.Global;
using IxlaRix.Model;

namespace IxlaRix.Service
{
    internal class LastSettingsDPLService
    {
        static object _lock = new object();

        #region 属性
        private static LastLoginModel instance;
        public static LastLoginModel Instance
        {
            set { instance = value; }
            get
            {
                // The lock guards only the lazy creation in the getter; the setter and both file
                // methods do not take it.
                lock (_lock)
                {
                    if (instance == null)
                    {
                        instance = new LastLoginModel();
                    }
                    return instance;
                }
            }
        }
        #endregion

        public static void SaveLastNumber()
        {
            string configPath = PathHelper.GetApplicationDataPath() + "\\IxlaRixData\\LastNumber.data";

            XmlHelper.Write(Instance, configPath, null);
        }

        public static void ReadLastNumber()
        {
            string configPath = PathHelper.GetApplicationDataPath() + "\\IxlaRixData\\LastNumber.data";

            Instance = XmlHelper.Read<LastLoginModel>(configPath, null);

            if (Instance == null)
            {
                Instance = new LastLoginModel();
            }
        }
    }
}
