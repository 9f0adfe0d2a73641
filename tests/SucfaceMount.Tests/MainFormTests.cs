using System;
using System.Windows.Forms;
using Xunit;

namespace SucfaceMount.Tests
{
    public class MainFormTests : IDisposable
    {
        private readonly Bench bench = new Bench();

        public void Dispose()
        {
            bench.Dispose();
        }

        [Fact]
        public void StartTakesTheStoredParametersConnectsAndOpensBothCameras()
        {
            // Only one frame file exists, so of the two configured keys only camera 1's finds a
            // source.
            Bench.Disc("000000011", 480, 360, 30);
            MainForm main = bench.Start(p => { p.HomePosX = 12.5; p.CameraKey1 = 11; p.CameraKey2 = 22; p.NozzleX[3] = 7; });

            Assert.True(main.Visible);
            Assert.Equal(12.5, main.HomePosX);
            Assert.Equal(7, main.Nozzle.X[3]);
            // 60 feeder entries, matching the 60 StackWidth slots in the parameters.
            Assert.Equal(60, main.LeftAndBackStack.Feed.Length);
            Assert.True(main.controler.IsConnected);
            Assert.Same(main, main.controler.owner);
            // Each camera gets its own key: only camera 1 has a frame source
            Assert.NotNull(main.mVision1.Camera1);
            Assert.Null(main.mVision1.Camera2);
        }

        [Fact]
        public void PositionsArePolledAndShownWithTheVisionOffsetInVisionView()
        {
            MainForm main = bench.Start(p => { p.VisionOffsetX = 3; p.VisionOffsetY = -4; });
            Label labelPos = Bench.Find<Label>(main, "labelPos");
            // A second connection moves the axes, so the label changes only if the main window
            // polls its own connection.
            TcpControler c = bench.Connect();
            // 1000 and 2000 pulses
            c.DPTP(TcpControler.XAxis, TcpControler.YAxis, -30.48, -60.96, CmdType.CMD_PTP_IMM);

            // The normal view shows the machine position. The vision view adds the offsets: -30.48
            // + 3 = -27.48 and -60.96 - 4 = -64.96.
            Assert.True(Bench.Pump(() => labelPos.Text.StartsWith("X:  -30.48\nY:  -60.96")), labelPos.Text);
            Bench.Find<RadioButton>(main, "radioButtonVision").Checked = true;
            Assert.Equal(TcpControler.PosShowType.VisionPosShow, main.controler.PosShow);
            Assert.True(Bench.Pump(() => labelPos.Text.StartsWith("X:  -27.48\nY:  -64.96")), labelPos.Text);
            c.CloseConnect();
        }

        [Fact]
        public void GoHomeHomesYThenXOntoLmtPlusAndWritesTheHomePositions()
        {
            MainForm main = bench.Start();
            // The dialog gets the home positions 150 and 250 for X and Y.
            using (GoHomeForm home = new GoHomeForm(main.controler, 150, 250))
            {
                home.Show();
                Label x = Bench.Find<Label>(home, "labelXState"), y = Bench.Find<Label>(home, "labelYState");
                Bench.Find<Button>(home, "buttonStart").PerformClick();
                // Y homes first while X's label still shows "...". The 30 s limit covers both
                // homing runs.
                Assert.True(Bench.Pump(() => y.Text.StartsWith(MyStrings.GoHoming)));
                Assert.Equal("...", x.Text);
                Assert.True(Bench.Pump(() => x.Text == MyStrings.Done, 30000), x.Text);
                Assert.Equal(MyStrings.Done, y.Text);

                main.controler.Update();
                Assert.True(main.controler.IsHomed);
                // Both axes end on their positive limit switches, and their positions are then set
                // to the given home values.
                Assert.True(main.controler.XLMTP && main.controler.YLMTP);
                Assert.Equal(150, main.controler.PosMM[TcpControler.XAxis], 1);
                Assert.Equal(250, main.controler.PosMM[TcpControler.YAxis], 1);
                Assert.NotNull(Bench.Find<Label>(home, "labelXLimitP").Image);
            }
        }

        /// <summary>
        /// Stop halts Y in the middle of homing and leaves its label at "..." with the limit not
        /// reached. Cancel, pressed during a second run, closes the dialog and halts Y too, and
        /// neither path marks the machine homed.
        /// </summary>
        [Fact]
        public void GoHomeStopAndCancelHaltTheAxes()
        {
            MainForm main = bench.Start();
            GoHomeForm home = new GoHomeForm(main.controler, 0, 0);
            home.Show();
            Bench.Find<Button>(home, "buttonStart").PerformClick();
            Assert.True(Bench.Pump(() => main.controler.Status[TcpControler.YAxis] != TcpControler.AxisStateType.AX_READY));
            Bench.Find<Button>(home, "buttonStop").PerformClick();
            Assert.True(Bench.Pump(() => main.controler.Status[TcpControler.YAxis] == TcpControler.AxisStateType.AX_READY));
            Assert.Equal("...", Bench.Find<Label>(home, "labelYState").Text);
            Assert.False(main.controler.YLMTP);

            Bench.Find<Button>(home, "buttonStart").PerformClick();
            Assert.True(Bench.Pump(() => main.controler.Status[TcpControler.YAxis] != TcpControler.AxisStateType.AX_READY));
            Bench.Find<Button>(home, "buttonCancel").PerformClick();
            Assert.True(home.IsDisposed);
            main.controler.Update();
            Assert.Equal(TcpControler.AxisStateType.AX_READY, main.controler.Status[TcpControler.YAxis]);
            Assert.False(main.controler.IsHomed);
        }

        [Fact]
        public void NozzleOffsetTestMeasuresBothNozzlesAndOkHandsThemBack()
        {
            Bench.Disc("000000000", 600, 300, 40);
            // X pixels scale by 0.5 and Y pixels by 2, and 100 is the brightness threshold for the
            // nozzle image.
            MainForm main = bench.Start(p => { p.PixelScaleX1 = 0.5; p.PixelScaleY1 = 2; p.VisionValueNozzle = 100; });
            VisionOffsetTest test = new VisionOffsetTest(main);
            test.VisionX = -20;
            test.VisionY = -30;
            test.Nozzle2OffsetX = 10;
            test.Show();
            // Step 1 goes to the vision position. Step 3 shifts X by the nozzle 2 offset: -20 + 10
            // = -10.
            Assert.EndsWith("(-20.00,-30.00)", Bench.Find<Label>(test, "labelStep1").Text);
            Assert.EndsWith("(-10.00,-30.00)", Bench.Find<Label>(test, "labelStep3").Text);

            Button run = Bench.Find<Button>(test, "buttonRun"), ok = Bench.Find<Button>(test, "buttonOK");
            run.PerformClick();
            Assert.Equal(MyStrings.buttonRunStop, run.Text);
            // MainVisionTest drops while the test runs and returns when it ends, with OK enabled.
            Assert.True(Bench.Pump(() => !main.MainVisionTest));
            Assert.True(Bench.Pump(() => main.MainVisionTest && ok.Enabled, 30000));

            // The disc stands 120.5 px right of and 59.5 px above the frame's centre
            Assert.Equal(60.25, test.Nozzle1CenterOffsetX, 6);
            // The pixel offsets are scaled: 120.5 × 0.5 = 60.25 and -59.5 × 2 = -119. Nozzle 2
            // measures the same frame, so it gets the same X value.
            Assert.Equal(-119, test.Nozzle1CenterOffsetY, 6);
            Assert.Equal(60.25, test.Nozzle2CenterOffsetX, 6);
            Assert.EndsWith("(60.25,-119.00)", Bench.Find<Label>(test, "labelStep4").Text);
            // The head is left at step 3's X position.
            Assert.True(main.controler.InPos(TcpControler.XAxis, -10));

            ok.PerformClick();
            Assert.Equal(DialogResult.OK, test.DialogResult);
        }

        [Fact]
        public void NozzleOffsetTestStopsOnStopAndCancelGivesNoResult()
        {
            // A second click on Run stops the test. The button caption returns to its run text and
            // A1 is halted.
            MainForm main = bench.Start();
            VisionOffsetTest test = new VisionOffsetTest(main);
            test.Show();
            Button run = Bench.Find<Button>(test, "buttonRun");
            run.PerformClick();
            Assert.True(Bench.Pump(() => main.controler.Status[TcpControler.A1Axis] != TcpControler.AxisStateType.AX_READY));
            run.PerformClick();
            Assert.Equal("运行", run.Text);
            main.controler.Update();
            Assert.Equal(TcpControler.AxisStateType.AX_READY, main.controler.Status[TcpControler.A1Axis]);
            Assert.True(Bench.Pump(() => Bench.Find<Button>(test, "buttonOK").Enabled));

            // A stopped run yields no result, so OK closes the dialog with Cancel.
            Bench.Find<Button>(test, "buttonOK").PerformClick();
            Assert.Equal(DialogResult.Cancel, test.DialogResult);
        }

        /// <summary>
        /// With no frame files no camera opens, so the run ends with one message box and OK again
        /// gives Cancel.
        /// </summary>
        [Fact]
        public void NozzleOffsetTestWithoutACameraEndsWithAMessageAndGivesNoResult()
        {
            MainForm main = bench.Start();
            VisionOffsetTest test = new VisionOffsetTest(main);
            test.Show();
            Bench.Find<Button>(test, "buttonRun").PerformClick();
            Assert.True(Bench.Pump(() => Bench.Messages().Length > 0, 30000));
            Assert.Equal(new[] { MyStrings.labelNotConnectCamera }, Bench.Messages());
            Assert.True(Bench.Pump(() => main.MainVisionTest && Bench.Find<Button>(test, "buttonOK").Enabled));

            Bench.Find<Button>(test, "buttonOK").PerformClick();
            Assert.Equal(DialogResult.Cancel, test.DialogResult);
        }
    }
}
