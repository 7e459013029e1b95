namespace CmCaptureService.Enum
{
    /// <summary>
    /// 视频分割格式
    /// </summary>
    public enum CropFormatEnum
    {
        /// <summary>
        /// 无分割
        /// </summary>
        None,
        /// <summary>
        /// 单张分割
        /// </summary>
        Single,
        /// <summary>
        /// 两张分割
        /// </summary>
        Multiple
    }
}
