using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// Conversion of GDI+ images to WPF image sources.
    /// </summary>
    public static class ImageHelper
    {
        public static BitmapSource ConvertToBitmapSource(System.Drawing.Bitmap bitmap)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                bitmap.Save(ms, ImageFormat.Png);
                // Save leaves the position at the end, and the decoder reads from the current
                // position.
                ms.Position = 0;

                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad decodes the whole stream in EndInit, so the image stays usable after the
                // using block disposes the stream. Freeze lets other threads use it.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = ms;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }
    }
}
