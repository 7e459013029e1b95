namespace UpdateShell
{
    public class SoftwareInfoModel
    {
        /// <summary>
        /// Shared instance in a writable public field; reassigning it changes what every caller
        /// reads. Properties start null or false.
        /// </summary>
        public static SoftwareInfoModel Instance = new SoftwareInfoModel();
        /// <summary>
        /// 从串口启动入口
        /// </summary>
        public string SoftwareName { set; get; }

        /// <summary>
        /// 查询本地系统配置Url
        /// </summary>
        public string GetSysConfigUrl { set; get; }
        /// <summary>
        /// 串口号
        /// </summary>
        public string Port { set; get; }
        /// <summary>
        /// 语言设置
        /// </summary>
        public string Language { set; get; }

        /// <summary>
        /// 记住密码
        /// </summary>
        public bool KeepPassword { get; set; }
    }
}
