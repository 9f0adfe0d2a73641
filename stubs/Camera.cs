// Stand-in for the USB camera, which this machine lacks (see README). It reads each frame from
// an image file named after the camera key: cameras/<key>.png in the current folder.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace MVisionControl
{
    public class Camera : IDisposable
    {
        private string file;
        private int width;
        private int height;

        /// <summary>
        /// False when no image file stands for this key, as for a camera that is not plugged in.
        /// The last two numbers are the real camera's own settings and are not used here.
        /// </summary>
        public bool Initialize(string key, int width, int height, int exposure, int gain)
        {
            file = Path.Combine("cameras", key + ".png");
            this.width = width;
            this.height = height;
            return File.Exists(file);
        }

        /// <summary>
        /// A new width x height 24-bit BGR frame from AllocCoTaskMem, the image scaled to fit; the
        /// caller frees it with FreeCoTaskMem. IntPtr.Zero when the file can't be read.
        /// </summary>
        public IntPtr QueryFrame()
        {
            try
            {
                using (Image image = Image.FromFile(file))
                using (Bitmap frame = new Bitmap(width, height, PixelFormat.Format24bppRgb))
                {
                    using (Graphics g = Graphics.FromImage(frame))
                    {
                        g.DrawImage(image, 0, 0, width, height);
                    }
                    BitmapData data = frame.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                    IntPtr ip = Marshal.AllocCoTaskMem(width * height * 3);
                    byte[] row = new byte[width * 3];
                    for (int y = 0; y < height; y++)
                    {
                        Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                        Marshal.Copy(row, 0, ip + y * row.Length, row.Length);
                    }
                    frame.UnlockBits(data);
                    return ip;
                }
            }
            catch (Exception)
            {
                return IntPtr.Zero;
            }
        }

        public void Dispose()
        {
        }
    }
}
