// Stand-in for the editor component's image helpers (Veldevik.Common): image lists cut from a strip in a resource,
// the list that fits the screen's resolution, and disposing of a list.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Veldevik.Common
{
    public static class ImageListHelper
    {
        /// <summary>
        /// Cuts the strip in a manifest resource of the type's assembly into square images as high as the strip.
        /// </summary>
        public static ImageList LoadImageListFromStrip(Type type, string resourceName)
        {
            using (var stream = type.Assembly.GetManifestResourceStream(resourceName))
            using (var strip = new Bitmap(stream))
            {
                var images = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(strip.Height, strip.Height) };
                images.Images.AddStrip(strip);
                return images;
            }
        }
    }

    /// <summary>
    /// Chooses between an image list and its high-resolution twin by the screen's resolution.
    /// </summary>
    public class DisplayScaledImages
    {
        private readonly Func<ImageList> images;
        private readonly Func<ImageList> imagesHighDpi;

        public DisplayScaledImages(Func<ImageList> images, Func<ImageList> imagesHighDpi)
        {
            this.images = images;
            this.imagesHighDpi = imagesHighDpi;
        }

        public ImageList Images
        {
            get
            {
                using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                    return graphics.DpiX >= 144 ? imagesHighDpi() : images();
            }
        }
    }

    public static class Utilities
    {
        public static void Dispose<T>(ref T value) where T : class, IDisposable
        {
            value?.Dispose();
            value = null;
        }
    }
}
