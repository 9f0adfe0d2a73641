/*
 * Drives the SysParamEdit dialog against a MainForm started by Bench, with a fresh Bench for each
 * test because xUnit builds a new class instance per test and disposes it afterwards. Each test
 * sets starting parameters through the callback given to Bench.Start, opens the dialog, fills text
 * boxes found by control name and clicks buttons. It then checks the owner's properties, reloaded
 * parameters, the saved file's lines and the messages Bench collected. The rotation-centre tests
 * wait on Bench.Pump because the measurement reports its result later, through a message.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SucfaceMount.Tests
{
    public class SysParamEditTests : IDisposable
    {
        private readonly Bench bench = new Bench();

        public void Dispose()
        {
            bench.Dispose();
        }

        /// <summary>
        /// Show is non-modal, so the test keeps running while the dialog is open, and DialogResult
        /// can still be read after a button click.
        /// </summary>
        private SysParamEdit Open(MainForm main)
        {
            SysParamEdit edit = new SysParamEdit(main);
            edit.Show();
            return edit;
        }

        /// <summary>
        /// Sets Text directly instead of typing keystrokes, so any parsing runs only when the
        /// dialog reads the box on save.
        /// </summary>
        private static void Type(Form form, string name, string text)
        {
            Bench.Find<TextBox>(form, name).Text = text;
        }

        [Fact]
        public void OkAppliesClampedValuesThatAreStillThereAfterARestart()
        {
            MainForm main = bench.Start(p => { p.macAdd1 = 0xAB; p.VisionX = 1.234; });
            SysParamEdit edit = Open(main);
            // The MAC value is shown as two 8-digit hex groups, and VisionX 1.234 is shown with
            // two decimals.
            Assert.Equal("000000AB-00000000", Bench.Find<TextBox>(edit, "textBoxMac").Text);
            Assert.Equal("1.23", Bench.Find<TextBox>(edit, "textBoxVisionX").Text);

            Type(edit, "textBoxHomeX", "12.5");
            // 650 is expected to come back as 500 and -3 as 0, while the unparsable offset still
            // lets OK go through.
            Type(edit, "textBoxVisionValueLow", "650");
            Type(edit, "textBoxVisionValueHigh", "-3");
            Type(edit, "textBoxMarkVisionOffsetY", "not a number");
            Bench.Find<Button>(edit, "buttonSave").PerformClick();
            Assert.Equal(DialogResult.OK, edit.DialogResult);
            Assert.Equal(500, main.VisionValueNozzle);
            Assert.Equal(0, main.VisionValueComp);
            main.Close();

            // The new MainForm is not built by Bench.Start, so HomePosX 12.5 can only come from
            // the parameters the save stored.
            bench.Main = new MainForm();
            bench.Main.Show();
            Assert.Equal(12.5, bench.Main.HomePosX);
            Assert.Equal(500, bench.Main.VisionValueNozzle);
        }

        [Fact]
        public void CancelKeepsTheOwnersValues()
        {
            MainForm main = bench.Start();
            SysParamEdit edit = Open(main);
            Type(edit, "textBoxHomeX", "12.5");
            Bench.Find<Button>(edit, "buttonCancel").PerformClick();
            Assert.Equal(DialogResult.Cancel, edit.DialogResult);
            // The 12.5 typed before Cancel must not reach the owner, which keeps its 0.
            Assert.Equal(0, main.HomePosX);
        }

        [Fact]
        public void SaveFileWritesEveryParameterAndReportsSuccess()
        {
            MainForm main = bench.Start(p => { p.ipPort = (uint)bench.Port; p.IcStackArrayY[9] = 42; p.BlowingDealy2 = -7; });
            SysParamEdit edit = Open(main);
            string file = Path.GetFullPath("params.dat");
            edit.SaveFile(file);

            string[] lines = File.ReadAllLines(file);
            // 48 + 12 + 240 + 60 = 360 lines, one value per line. The port is expected at index 3,
            // BlowingDealy2 at index 45 and IcStackArrayY[9] as the last line.
            Assert.Equal(48 + 4 * 3 + 60 * 4 + 10 * 6, lines.Length);
            Assert.Equal(bench.Port.ToString(), lines[3]);
            Assert.Equal("-7", lines[45]);
            Assert.Equal("42", lines.Last());
            Assert.Equal(new[] { "参数保存成功。" }, Bench.Messages());
        }

        [Fact]
        public void ReadFileLoadsEveryParameterAndRefreshesTheDialog()
        {
            MainForm main = bench.Start(p => { p.HomePosY = 3.5; p.DoubleVisionCheck = true; p.StackFeed[59] = 4; p.ZAxisPcbDealy2 = 9; });
            SysParamEdit edit = Open(main);
            string file = Path.GetFullPath("params.dat");
            edit.SaveFile(file);

            // Each value is cleared after saving, so the asserts below can only pass if ReadFile
            // brings the saved values back. StackFeed[59] is read back through
            // LeftAndBackStack.Feed[59].
            main.HomePosY = 0;
            main.DoubleVisionCheck = false;
            main.LeftAndBackStack.Feed[59] = 0;
            main.ZAxisPcbDealy2 = 0;
            main.CameraKey2 = 5;
            edit.ReadFile(file);
            Assert.Equal(3.5, main.HomePosY);
            Assert.True(main.DoubleVisionCheck);
            Assert.Equal(4, main.LeftAndBackStack.Feed[59]);
            Assert.Equal(9u, main.ZAxisPcbDealy2);
            Assert.Equal("3.50", Bench.Find<TextBox>(edit, "textBoxHomeY").Text);
            // Expects "000000000" and not "000000005", so the camera choice is refreshed from the
            // file and not from the CameraKey2 set just before reading.
            Assert.Equal("000000000", Bench.Find<ComboBox>(edit, "comboBoxFeedCamera2").Text);
        }

        [Fact]
        public void ReadFileOfATruncatedFileReportsAFormatErrorAndLeavesTheFileFree()
        {
            MainForm main = bench.Start();
            SysParamEdit edit = Open(main);
            string file = Path.GetFullPath("params.dat");
            // A two-line file is far short of the 360 lines a save writes.
            File.WriteAllLines(file, new[] { "1", "2" });
            edit.ReadFile(file);
            Assert.Equal(new[] { MyStrings.formatError }, Bench.Messages());

            // Saving to the same path must succeed, showing the failed read did not leave the file
            // open.
            edit.SaveFile(file);
            Assert.Contains("参数保存成功。", Bench.Messages());
        }

        [Fact]
        public void CameraChoiceListsTheStoredKeysAndKeepsTheChosenOne()
        {
            MainForm main = bench.Start(p => { p.CameraKey1 = 7; p.CameraKey2 = 123456789; });
            SysParamEdit edit = Open(main);
            ComboBox camera1 = Bench.Find<ComboBox>(edit, "comboBoxFeedCamera1");
            // Camera keys are shown as 9-digit zero-padded decimals.
            Assert.Equal("000000007", camera1.Text);
            Assert.Equal("123456789", Bench.Find<ComboBox>(edit, "comboBoxFeedCamera2").Text);

            camera1.Items.Add("000000031");
            // Index 1 is the entry just added, so "000000031" must be parsed back to 31 on save.
            camera1.SelectedIndex = 1;
            Bench.Find<Button>(edit, "buttonSave").PerformClick();
            Assert.Equal(31u, main.CameraKey1);
            // Reloading from storage shows the chosen key was persisted, not only set on the
            // owner.
            SysParam.Load();
            Assert.Equal(31u, SysParam.Instance.CameraKey1);
        }

        [Fact]
        public void RotationCentreMeasurementShowsTheAveragedNozzleOffset()
        {
            // Serves a disc frame for camera key "000000000", which the measurement sees.
            Bench.Disc("000000000", 600, 300, 40);
            MainForm main = bench.Start(p => { p.VisionX = -20; p.VisionY = -30; p.NozzleVisionZ = 5; p.VisionValueNozzle = 100; p.PixelScaleX1 = 0.5; });
            SysParamEdit edit = Open(main);
            Bench.Find<Button>(edit, "buttonVisionTest").PerformClick();

            // The result arrives later as a message, so the test waits for it up to the 30000
            // limit.
            Assert.True(Bench.Pump(() => Bench.Messages().Length > 0, 30000));
            Assert.Equal(new[] { "心中点坐标:(60.25,-59.50)" }, Bench.Messages());
            // After measuring, the X and Y axes are expected back at VisionX and VisionY.
            Assert.True(main.controler.InPos(TcpControler.XAxis, -20) && main.controler.InPos(TcpControler.YAxis, -30));
            Assert.True(main.controler.InPos(TcpControler.A1Axis, 315));

            // Another frame gives another result
            Bench.Disc("000000000", 400, 400, 20);
            Bench.Find<Button>(edit, "buttonVisionTest").PerformClick();
            // Messages keep accumulating, so the second result is the second message.
            Assert.True(Bench.Pump(() => Bench.Messages().Length > 1, 30000));
            Assert.Contains("心中点坐标:(-39.75,40.50)", Bench.Messages());
        }

        [Fact]
        public void RotationCentreMeasurementWithoutACameraEndsWithAMessage()
        {
            // No disc frame is served here, so no camera is found.
            MainForm main = bench.Start();
            SysParamEdit edit = Open(main);
            Button measure = Bench.Find<Button>(edit, "buttonVisionTest");
            measure.PerformClick();
            Assert.True(Bench.Pump(() => Bench.Messages().Length > 0, 30000));
            Assert.Equal(new[] { MyStrings.labelNotConnectCamera }, Bench.Messages());

            // It has ended, so another can start
            measure.PerformClick();
            // A second message appearing shows the first run released the measurement.
            Assert.True(Bench.Pump(() => Bench.Messages().Length > 1, 30000));
        }
    }
}
