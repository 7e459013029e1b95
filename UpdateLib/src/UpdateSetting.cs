/*
 * Defines the update settings read from the XML file, and a record describing the running
 * application and the newest release on the server.
 */
using System;
using System.Collections.Generic;

namespace UpdateLib
{
    /// <summary>
    /// These stay public fields because ReadSetting matches XML element names with GetField, which
    /// does not see properties. UpdateUrl takes the element text as is, and Scope is parsed with
    /// Convert.ToInt32 before CombineUrl appends both.
    /// </summary>
    public class UpdateSetting
    {
        public string UpdateUrl;
        public int Scope;
    }

    /// <summary>
    /// Only holds values and computes nothing. Urls can list more than one package location and
    /// stays null until assigned.
    /// </summary>
    public class VersionInfo
    {
        /// <summary>
        /// 主程序的当前运行目录
        /// </summary>
        public string CurrentAppRunDir
        {
            get;
            set;
        }

        /// <summary>
        /// 当前应用套件名称
        /// </summary>
        public string CurrentAppName
        {
            get;
            set;
        }

        /// <summary>
        /// 当前应用套件的版本号，用于检查更新用
        /// </summary>
        public string CurrentAppVer
        {
            get;
            set;
        }
        /// <summary>
        /// 服务器的最新版本号
        /// </summary>
        public string Version
        {
            get;
            set;
        }
        /// <summary>
        /// 服务器最新版本的版本名字
        /// </summary>
        public string VersionName
        {
            get;
            set;
        }

        /// <summary>
        /// 更新包大小
        /// </summary>
        public long FileSize
        {
            get;
            set;
        }

        /// <summary>
        /// 更新包MD5校验码
        /// </summary>
        public string FileMD5
        {
            get;
            set;
        }

        /// <summary>
        /// 更新包描述
        /// </summary>
        public string FileDesc
        {
            get;
            set;
        }

        /// <summary>
        /// 更新包下载地址
        /// </summary>
        public List<string> Urls
        {
            get;
            set;
        }

    }

}
