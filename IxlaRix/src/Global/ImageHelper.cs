/*
 * Rewrites pictures on disk with GDI+. GetImageThumb redraws an image at its own pixel size and
 * saves it beside the source. CompressImage re-encodes an image as JPEG and lowers the quality in
 * steps of 20 while the result is larger than a limit given in KB. CompressImg drives
 * CompressImage: it picks a fresh file name in PathHelper's processing folder and returns the
 * input path when compression reports false. The methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Drawing.Drawing2D;
using System.Windows.Media;

namespace IxlaRix.Global
{
    public class ImageHelper
    {
        /// <summary>
        /// Size is read from the image itself, so both ratios in the comparison equal 1, xCoef is
        /// 1, newSize equals the source size, and x and y are 0. The result is a full-size redraw
        /// with low interpolation, saved in the source's format. Example: C:\pics\abcCard.jpg is
        /// written and returned as C:\pics\Card.jpg. A file name under three characters makes
        /// Substring throw.
        /// </summary>
        public static string GetImageThumb(string filename)
        {
            double xCoef = 0.0, h = 0, w = 0;
            int x = 0, y = 0;
             
            System.Drawing.Bitmap img = new System.Drawing.Bitmap(filename);
            System.Drawing.Size size = img.Size;
            ImageFormat format = img.RawFormat;
           
            if (img.Width / System.Convert.ToDouble(size.Width) > img.Height / System.Convert.ToDouble(size.Height))
                xCoef = System.Convert.ToDouble(img.Width) / System.Convert.ToDouble(size.Width);
            else
                xCoef = System.Convert.ToDouble(img.Height) / System.Convert.ToDouble(size.Height);
            h =System.Math.Ceiling(img.Height / xCoef);
            w = System.Math.Ceiling(img.Width / xCoef);
            System.Drawing.Size newSize = new System.Drawing.Size(size.Width, size.Height);
            Bitmap ImageOutput;
            ImageOutput = new Bitmap(size.Width, size.Height);
           
            x = System.Convert.ToInt32((size.Width - newSize.Width) / 2);
            y = size.Height - newSize.Height;
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(ImageOutput);
            g.SmoothingMode = SmoothingMode.None;
            g.InterpolationMode = InterpolationMode.Low;
            g.PixelOffsetMode = PixelOffsetMode.None;
           
            System.Drawing.Rectangle rectDestination = new System.Drawing.Rectangle(x, y, newSize.Width, newSize.Height);
            g.DrawImage(img, rectDestination, 0, 0, img.Width, img.Height, System.Drawing.GraphicsUnit.Pixel);
            // Disposing the source before the save releases GDI+'s lock on its file. The format
            // object was read earlier, so it can still be used after the dispose.
            g.Dispose();
            img.Dispose();

            ImageOutput.Save(Path.Combine(Path.GetDirectoryName(filename), Path.GetFileName(filename).Substring(3)), format);
            ImageOutput.Dispose();
            return Path.Combine(Path.GetDirectoryName(filename), Path.GetFileName(filename).Substring(3));
        }

        /// <summary>  
        /// 压缩图片  
        /// </summary>  
        /// <param name="sFile">原图片</param>  
        /// <param name="dFile">压缩后保存位置</param>  
        /// <param name="quality">压缩质量(1-100)</param>  
        /// <param name="size">压缩后图片的最大大小</param>  
        /// <param name="isFirstCall">是否是第一次调用</param>  
        public static bool CompressImage(string sFile, string dFile, int quality = 80, int size = 600, bool isFirstCall = true)
        {
            System.IO.FileInfo firstFileInfo = new System.IO.FileInfo(sFile);
            //如果是第一次调用，原始图片大小小于要压缩的大小，则直接复制文件，并且返回true  
            if (isFirstCall && firstFileInfo.Length < size * 1024)
            {
                // With the default size of 600, a 500000-byte source is under 614400 bytes, so it
                // is copied over dFile unchanged. Retries pass isFirstCall as false, so they
                // always re-encode.
                firstFileInfo.CopyTo(dFile, true);
                return true;
            }

            // FromFile sits outside the try, so a missing or unreadable source throws to the
            // caller on the first call. During a retry it throws inside the calling level's try
            // instead, and that level returns false.
            System.Drawing.Image iSource = System.Drawing.Image.FromFile(sFile);
            System.Drawing.Imaging.ImageFormat tFormat = iSource.RawFormat;
            // The new bitmap has the source's width and height, drawn at offset 0,0.
            int srcWidth = iSource.Width;
            int srcHeight = iSource.Height;
            int dWidth = srcWidth;
            int dHeight = srcHeight;
            Bitmap newImage = new System.Drawing.Bitmap(srcWidth, srcHeight);
            Graphics g = System.Drawing.Graphics.FromImage(newImage);
            // Clearing to WhiteSmoke first gives transparent pixels a light grey backing, because
            // the JPEG output keeps no alpha channel.
            g.Clear(System.Drawing.Color.WhiteSmoke);
            g.CompositingQuality = CompositingQuality.HighSpeed;
            g.SmoothingMode = SmoothingMode.None;
            g.InterpolationMode = InterpolationMode.Default;
            g.DrawImage(iSource, new Rectangle((srcWidth - dWidth) / 2, (srcHeight - dHeight) / 2, dWidth, dHeight), 0, 0, iSource.Width, iSource.Height, GraphicsUnit.Pixel);
            g.Dispose();

            #region 以下代码为保存图片时，设置压缩质量  
            System.Drawing.Imaging.EncoderParameters ep = new System.Drawing.Imaging.EncoderParameters();
            long[] qy = new long[1];
            // Quality starts at 80 and drops by 20 on each retry: 80, 60, 40, 20, 0. The file saved
            // at 0 is kept even if it is still too large; the catch covers the other failures.
            qy[0] = quality;//设置压缩的比例1-100  
            // The parameterless EncoderParameters holds one slot, and the quality goes into it.
            System.Drawing.Imaging.EncoderParameter eParam = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, qy);
            ep.Param[0] = eParam;

            try
            {
                System.Drawing.Imaging.ImageCodecInfo[] arrayICI = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
                System.Drawing.Imaging.ImageCodecInfo jpegICIinfo = null;
                // The encoder is matched by its FormatDescription text. When it is found, the
                // output is JPEG whatever the source format or the extension of dFile.
                for (int x = 0; x < arrayICI.Length; x++)
                {
                    if (arrayICI[x].FormatDescription.Equals("JPEG"))
                    {
                        jpegICIinfo = arrayICI[x];
                        break;
                    }
                }
                if (jpegICIinfo != null)
                {
                    newImage.Save(dFile, jpegICIinfo, ep);//dFile是压缩后的新路径  
                    System.IO.FileInfo fi = new System.IO.FileInfo(dFile);
                    // The limit is size KB, so the default 600 means 614400 bytes. If the file is
                    // larger, the sources are released and the method retries at a lower quality,
                    // whose result is returned.
                    if (fi.Length > 1024 * size && quality > 0)
                    {
                        iSource.Dispose();
                        newImage.Dispose();
                        quality = quality - 20;
                        // The retry reads sFile again rather than the previous output, so losses
                        // from repeated encoding don't stack. The finally block still runs after
                        // the retry returns.
                        return CompressImage(sFile, dFile, quality, size, false);
                    }
                }
                else
                {
                    // Without a JPEG encoder, the image is saved once in its source format, with
                    // no quality setting and no size check.
                    newImage.Save(dFile, tFormat);
                }
                return true;
            }
            catch
            {
                // When a later attempt fails, dFile can still hold an earlier, larger save.
                return false;
            }
            finally
            {
                iSource.Dispose();
                newImage.Dispose();
            }
            #endregion


        }

        /// <summary>
        /// Exceptions that CompressImage raises outside its try, such as a missing source, pass
        /// through to the caller. A small source is copied, so its copy's path is still returned.
        /// </summary>
        public static string CompressImg(string filePath)
        {
            // The compressed copy goes to the processing folder under a new name, never beside the
            // user's own file.
            Directory.CreateDirectory(PathHelper.GetProcPath());
            string outfilePath = Path.Combine(PathHelper.GetProcPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(filePath));
            // Without a compressed copy the picture itself is used.
            return CompressImage(filePath, outfilePath) ? outfilePath : filePath;
        }

        
     
    }
}
