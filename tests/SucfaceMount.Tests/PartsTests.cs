/*
 * Checks the smaller parts on the bench: the IP dialog, MVision's camera checks, a new part's
 * defaults, the grid double-buffering extension and the SysParam file store. Camera tests save PNG
 * frames with Bench.Disc and then run each check through Check, which waits for the worker's
 * heartbeat to change and GoDone to read true. The SysParam tests use the bench's fresh current
 * folder, so SystemParam.dat exists only once a test or Start writes it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using MVisionControl;
using Xunit;

namespace SucfaceMount.Tests
{
    public class PartsTests : IDisposable
    {
        private readonly Bench bench = new Bench();

        public void Dispose()
        {
            bench.Dispose();
        }

        [Fact]
        public void IpConfigTakesAValidAddressInTheControllersByteOrder()
        {
            // Loopback holds the address bytes as read by BitConverter.ToUInt32. IPAddress turns
            // that value back into dotted text, as the assertions after OK check.
            IpConfig ip = new IpConfig(Bench.Loopback, 5000);
            ip.Show();
            Assert.Equal("127.0.0.1", Bench.Find<TextBox>(ip, "textBoxIpAdd").Text);
            Assert.Equal("5000", Bench.Find<TextBox>(ip, "textBoxPort").Text);

            Bench.Find<TextBox>(ip, "textBoxIpAdd").Text = "192.168.1.20";
            Bench.Find<TextBox>(ip, "textBoxPort").Text = "8080";
            Bench.Find<Button>(ip, "buttonOK").PerformClick();
            Assert.Equal(DialogResult.OK, ip.DialogResult);
            Assert.Equal("192.168.1.20", new System.Net.IPAddress(ip.IpAdd).ToString());
            Assert.Equal(8080u, ip.Port);
        }

        /// <summary>
        /// An out-of-range octet, a three-part address, a port above 65535 and port 0 are each
        /// refused. The dialog stays open with exactly one message, and IpAdd keeps its old value.
        /// </summary>
        [Theory]
        [InlineData("300.1.2.3", "5000", "IP地址无效！")]
        [InlineData("10.0.0", "5000", "IP地址无效！")]
        [InlineData("10.0.0.1", "70000", "端口无效！")]
        [InlineData("10.0.0.1", "0", "端口无效！")]
        public void IpConfigRefusesABadAddressOrPortAndStaysOpen(string address, string port, string message)
        {
            IpConfig ip = new IpConfig(0, 0);
            ip.Show();
            Bench.Find<TextBox>(ip, "textBoxIpAdd").Text = address;
            Bench.Find<TextBox>(ip, "textBoxPort").Text = port;
            Bench.Find<Button>(ip, "buttonOK").PerformClick();
            Assert.Equal(DialogResult.None, ip.DialogResult);
            Assert.Equal(new[] { message }, Bench.Messages());
            Assert.Equal(0u, ip.IpAdd);
        }

        [Fact]
        public void VisionChecksScaleTheFramesResultsPerCamera()
        {
            Bench.Disc("cam1", 600, 300, 40);
            Bench.Disc("cam2", 400, 400, 20);
            MVision vision = new MVision();
            try
            {
                // Only camera 1's X scale (0.5) and camera 2's Y scale (2) are changed; the other
                // two scales are left untouched. The mark offsets apply to camera 2.
                vision.PixelScaleX1 = 0.5;
                vision.PixelScaleY2 = 2;
                vision.MarkVisionOffsetX = 10;
                vision.MarkVisionOffsetY = -5;
                vision.CompThreshold = 100;
                Assert.True(vision.Initialize("cam1", "cam2"));
                Assert.NotNull(vision.Camera2);

                Check(vision, vision.CheckCompRun);
                // A radius-40 disc covers about π × 40² ≈ 5027 pixels.
                Assert.True(vision.CompSum > 4000);
                Assert.Equal(81 * 0.5, vision.CompWidth1, 6);
                Assert.Equal(81 * 2, vision.CompHeight2, 6);
                Assert.Equal(120.5 * 0.5, vision.CompOffsetW1, 6);
                // The disc spans 2 × 40 + 1 = 81 pixels. The 960×720 frame's centre is (479.5,
                // 359.5), so (600, 300) lies 120.5 right and 59.5 above, and 120.5 × 0.5 = 60.25.
                Assert.Equal(-59.5, vision.CompOffsetH1, 6);

                Check(vision, vision.CheckMarkRun); // camera 2, with the mark offset
                // On camera 2, (400, 400) is -79.5 and 40.5 from the centre. The mark offsets then
                // give -79.5 + 10 = -69.5 and (40.5 - 5) × 2 = 71.
                Assert.Equal(-79.5 + 10, vision.CompOffsetW2, 6);
                Assert.Equal((40.5 - 5) * 2, vision.CompOffsetH2, 6);

                vision.CompThreshold = 255; // nothing brighter
                Check(vision, vision.CheckNozzleRun);
                Assert.Equal(0, vision.CompSum);

                // Without its frame file, the next check leaves Camera1 null.
                File.Delete(Path.Combine("cameras", "cam1.png"));
                Check(vision, vision.CheckNozzleRun);
                Assert.Null(vision.Camera1);
            }
            finally
            {
                vision.Release();
                vision.Dispose();
            }
        }

        /// <summary>
        /// Two controls share one camera key, but only one is checked ten times. Each Check waits
        /// on that control's own heartbeat, so a wake that reached the other worker would make Pump
        /// time out.
        /// </summary>
        [Fact]
        public void EachVisionControlWakesOnlyItsOwnWorker()
        {
            Bench.Disc("cam1", 600, 300, 40);
            MVision one = new MVision(), other = new MVision();
            try
            {
                one.Initialize("cam1", "cam1");
                other.Initialize("cam1", "cam1");
                for (int i = 0; i < 10; i++)
                {
                    Check(one, one.CheckNozzleRun);
                }
            }
            finally
            {
                one.Release();
                other.Release();
            }
        }

        /// <summary>
        /// The heartbeat is read before the check starts, so any change afterwards comes from this
        /// run.
        /// </summary>
        private static void Check(MVision vision, Action run)
        {
            bool beat = vision.HeartBeat;
            run();
            Assert.True(Bench.Pump(() => vision.HeartBeat != beat && vision.GoDone));
        }

        [Fact]
        public void NewPartCarriesItsDefaults()
        {
            Component part = new Component();
            Assert.Equal(MyStrings.displaygridViewFileVisionsNone, part.VisionType);
            // The default equals the resource string and also the literal text.
            Assert.Equal("无", part.VisionType);
            Assert.Equal("1", part.NozzleNum);
            Assert.Equal("L1", part.StackNum);
            Assert.Equal("100", part.Speed);
            Assert.True(part.IsSMD);
        }

        [Fact]
        public void GridDoubleBufferingTurnsOnAndOff()
        {
            DataGridView grid = new DataGridView();
            // DoubleBuffered is a non-public property of Control, so it is read through
            // reflection.
            PropertyInfo buffered = typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            grid.SetDoubleBuffered(true);
            Assert.True((bool)buffered.GetValue(grid));
            grid.SetDoubleBuffered(false);
            Assert.False((bool)buffered.GetValue(grid));
        }

        [Fact]
        public void ParameterStoreKeepsTheParametersAndStartsFromDefaultsOnAFirstRun()
        {
            // In the empty folder, Load starts from defaults.
            SysParam.Load();
            Assert.Equal(1, SysParam.Instance.PixelScaleX2);
            Assert.Equal(4, SysParam.Instance.NozzleZ.Length);
            Assert.Equal(10, SysParam.Instance.IcStackArrayX.Length);

            SysParam.Instance.CameraKey2 = 99;
            SysParam.Instance.StackWidth[59] = 8;
            SysParam.Save();
            // The object holding the changed values is replaced, so the values checked next must
            // come from the file.
            new SysParam();
            SysParam.Load();
            Assert.Equal(99u, SysParam.Instance.CameraKey2);
            Assert.Equal(8, SysParam.Instance.StackWidth[59]);
        }

        [Fact]
        public void ParameterStoreReadsBackNoOtherType()
        {
            // The file holds an ArrayList instead of parameters. Load then falls back to defaults:
            // CameraKey2 is 0 and PixelScaleX1 is 1.
            using (FileStream fs = new FileStream("SystemParam.dat", FileMode.Create))
            {
                new BinaryFormatter().Serialize(fs, new System.Collections.ArrayList { 1 });
            }
            SysParam.Load();
            Assert.Equal(0u, SysParam.Instance.CameraKey2);
            Assert.Equal(1, SysParam.Instance.PixelScaleX1);
        }
    }
}
