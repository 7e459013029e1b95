/*
 * Exposes the native TWAIN wrapper through ITwainService. InitTwain lists source names and hooks
 * the helper's static scan event. ScanPic configures source, type, naming and save folder, clears
 * that folder and starts a scan. A completed scan reaches this instance's EventScanClosed
 * subscribers only if InitTwain has run first.
 */
using MToolkit.Log;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TwainService
{
    public class TwainService : ITwainService
    {
        public static int nScanImgCount = 0;

        public event EventHandler EventScanClosed;

        List<string> ITwainService.InitTwain()
        {
            // Runs before the count check, so the hook exists even when there are no sources. Each
            // call adds one more handler.
            TwainHelper.EventScanClosed += TwainHelper_EventScanClosed;

            var result = new List<string>();
            //获取扫描仪个数
            var nCount = TwainHelper.GetDSCount();
            if (nCount <= 0)
            {
                return result;
            }

            for (var k = 0; k < nCount; k++)
            {
                //获取扫描仪名
                var szBuf = new StringBuilder(260);
                TwainHelper.GetDSAt(k, szBuf);
                result.Add(szBuf.ToString());
            }

            return result;
        }

        bool ITwainService.ScanPic(string prefix, string path, int scannerIndex)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            //设置当前扫描仪
            TwainHelper.SetCurDS(scannerIndex);

            //设置要扫描的类型
            TwainHelper.SetCurImageType(0);

            //设置扫描参数（目前仅全功能扫描仪支持）
            TwainHelper.SetCurImageTypeProperty(0);

            //保存文件时，前缀设置
            var szPrefix = new StringBuilder(prefix);
            TwainHelper.SetNamePrefix(szPrefix);
            //设置文件名中整数部分，如先保存image1，然后image2,
            var szIndex = new StringBuilder("0");
            // Restarts the numeric part of saved names at 0 on every call.
            TwainHelper.SetNameIndex(szIndex);

            LogHelper.LogInfo("Twain init success");
            //设置文件默认保存路径
            StringBuilder szBuf = new StringBuilder(path);
            var nRet = TwainHelper.SetSavePath(szBuf);
            if (nRet)
            {
                // Reached only when SetSavePath succeeds. Every file directly in path is deleted
                // before scanning, and subdirectories are left alone.
                if (Directory.Exists(path)) //删除存在的文件
                {
                    DirectoryInfo di = new DirectoryInfo(path);
                    FileInfo[] fi = di.GetFiles();

                    foreach (var info in fi)
                        info.Delete();
                }

                // Returns the scan's own result. If SetSavePath fails, the method returns false
                // below without deleting anything.
                return TwainHelper.Scan();
            }
            return false;
        }

        private void TwainHelper_EventScanClosed(object sender, EventArgs e)
        {
            EventScanClosed?.Invoke(sender, e);
        }
    }
}
