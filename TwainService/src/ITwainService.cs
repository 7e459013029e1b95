using System.Collections.Generic;

namespace TwainService
{
    /// <summary>
    /// Contract for listing attached scanners and scanning pages into a folder; InitTwain should
    /// run first so the scan-closed event is wired.
    /// </summary>
    public interface ITwainService
    {
        event System.EventHandler EventScanClosed;

        /// <summary>
        /// 初始化扫描仪
        /// </summary>
        List<string> InitTwain();

        /// <summary>
        /// 扫描图像
        /// </summary>
        /// <param name="prefix">扫描文档名中“前缀”部分（不含下划线）</param>
        /// <param name="path">扫描文档保存的路径</param>
        /// <param name="scannerIndex">扫描仪索引</param>
        /// <returns>true扫描成功,false扫描失败</returns>
        bool ScanPic(string prefix, string path, int scannerIndex);
    }
}
