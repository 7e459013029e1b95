/*
 * An Image whose Source is a file path string instead of an ImageSource. Each change of the path
 * reads the whole file into memory, decodes it at DecodePixelWidth, and puts the bitmap in the
 * base Image.Source. An empty path, a missing file, or a read or decode error leaves the base
 * source null, and any error is logged.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using MToolkit.Log;

namespace MControls.Controls
{
    public class MImage : Image
    {
        /// <summary>
        /// Hides Image.SourceProperty under the same name but typed as string; the base image
        /// source still exists and is what renders.
        /// </summary>
        public static readonly new DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(string), typeof(MImage),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnSourceChanged), null), null);
        public new string Source
        {
            set { this.SetValue(SourceProperty, value); }
            get { return (string)GetValue(SourceProperty); }
        }

        /// <summary>
        /// Read only inside the Source callback, so set it before Source; changing it later does
        /// not decode the image again. A value of 0 decodes at the file's own width.
        /// </summary>
        public static readonly DependencyProperty DecodePixelWidthProperty = DependencyProperty.Register("DecodePixelWidth", typeof(int), typeof(MImage), new FrameworkPropertyMetadata(0));
        public int DecodePixelWidth
        {
            set { this.SetValue(DecodePixelWidthProperty, value); }
            get { return (int)GetValue(DecodePixelWidthProperty); }
        }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Typed as Image, so image.Source below is the base ImageSource and not the hiding
            // string property.
            Image image = (Image)d;
            if (e.NewValue == null || string.IsNullOrEmpty(e.NewValue.ToString()) || !File.Exists(e.NewValue.ToString()))
            {
                image.Source = null;
                return;
            }

            try
            {
                // The file is opened with FileShare.ReadWrite and closed once its bytes are
                // copied. The bitmap then holds only a memory stream, so the file is not kept
                // locked.
                using (BinaryReader reader = new BinaryReader(File.Open(e.NewValue.ToString(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    try
                    {
                        FileInfo fileInfo = new FileInfo(e.NewValue.ToString());
                        byte[] bytes = reader.ReadBytes((int)fileInfo.Length);
                        reader.Close();
                        BitmapImage bitmap = new BitmapImage();
                        // OnLoad makes EndInit decode the whole stream at once, so the image no
                        // longer depends on the memory stream afterwards.
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.BeginInit();
                        bitmap.StreamSource = new MemoryStream(bytes);
                        bitmap.DecodePixelWidth = (d as MImage).DecodePixelWidth;
                        bitmap.EndInit();
                        image.Source = bitmap;
                    }
                    catch (Exception ex)
                    {
                        // A file that does not decode clears the image too.
                        image.Source = null;
                        LogHelper.LogError("decode picture error:" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                image.Source = null;
                LogHelper.LogError("load picture error:" + ex.Message);
            }
        }
    }
}
