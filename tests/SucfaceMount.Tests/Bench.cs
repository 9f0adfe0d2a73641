extern alias stub;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using stub::ControllerStub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SucfaceMount.Tests
{
    /// <summary>
    /// The machine on the test bench: the controller stand-in on a free port, and a folder of its
    /// own as the current one, where SystemParam.dat and the camera images (cameras/KEY.png) live.
    /// </summary>
    public class Bench : IDisposable
    {
        public static readonly uint Loopback = BitConverter.ToUInt32(IPAddress.Loopback.GetAddressBytes(), 0);

        public readonly Controller Stub = new Controller();
        public readonly int Port;
        public MainForm Main;
        private readonly string dir;
        private readonly string oldDir = Directory.GetCurrentDirectory();

        public Bench()
        {
            Port = Stub.Start(0);
            dir = Path.Combine(Path.GetTempPath(), "smt-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "cameras"));
            Directory.SetCurrentDirectory(dir);
        }

        /// <summary>
        /// A black camera frame with a white disc centred at (x, y), as the camera with this key sees it.
        /// </summary>
        public static void Disc(string key, int x, int y, int r)
        {
            using (Bitmap b = new Bitmap(960, 720))
            {
                using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.Black);
                for (int i = -r; i <= r; i++)
                    for (int j = -r; j <= r; j++)
                        if (i * i + j * j <= r * r) b.SetPixel(x + i, y + j, Color.White);
                b.Save(Path.Combine("cameras", key + ".png"));
            }
        }

        /// <summary>
        /// Starts the program's main window with SystemParam.dat pointing at the stand-in.
        /// </summary>
        public MainForm Start(Action<SysParam> set = null)
        {
            SysParam p = new SysParam();
            p.ipAdd = Loopback;
            p.ipPort = (uint)Port;
            if (set != null) set(p);
            SysParam.Save();
            Main = new MainForm();
            Main.Show();
            return Main;
        }

        public TcpControler Connect()
        {
            TcpControler c = new TcpControler();
            c.IpAdd = Loopback;
            c.Port = (uint)Port;
            Assert.True(c.ConnectTo());
            return c;
        }

        /// <summary>
        /// Runs the message loop until the condition holds; false when it did not within the time.
        /// </summary>
        public static bool Pump(Func<bool> until, int ms = 15000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!until())
            {
                if (sw.ElapsedMilliseconds > ms) return false;
                Application.DoEvents();
                Thread.Sleep(1);
            }
            return true;
        }

        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The texts of the open message boxes.
        /// </summary>
        public static string[] Messages()
        {
            return Application.OpenForms.OfType<MyMessageBox>().Select(m => Find<Label>(m, "labelMessage").Text).ToArray();
        }

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Main).ToArray()) f.Close();
            if (Main != null) Main.Close();
            Stub.Stop();
            Directory.SetCurrentDirectory(oldDir);
            Directory.Delete(dir, true);
        }
    }
}
