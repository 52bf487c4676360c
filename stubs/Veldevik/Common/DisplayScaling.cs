// Stand-in for the editor component's display scaling (Veldevik.Common): sizes in pixels scaled to the screen's DPI.
using System.Drawing;

namespace Veldevik.Common
{
    public static class DisplayScaling
    {
        /// <summary>
        /// Scales a size given for 96 DPI to the DPI of the screen.
        /// </summary>
        public static int AutoScale(int value)
        {
            using (var bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
                return (int)(value * graphics.DpiX / 96f);
        }
    }
}
