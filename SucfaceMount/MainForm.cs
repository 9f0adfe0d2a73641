/*
 * Holds the machine's parameters as public fields, loads them from SysParam on start and writes
 * them back through SaveSysParam, which also hands the camera settings to the vision view. On load
 * it creates the TcpControler with the stored address and only then starts a 20 ms timer that
 * polls the controller and shows six axis positions. The buttons open modal dialogs that get the
 * controller or this form itself, and the nozzle offset test writes its results back here and
 * saves them. Closing stops the timer before releasing the vision and the connection.
 */
using System;
using System.Windows.Forms;
using MVisionControl;

namespace SucfaceMount
{
    /// <summary>
    /// The main window. It holds the machine parameters, kept in SystemParam.dat through SysParam,
    /// the controller and the vision view, shows the axis positions and opens the dialogs.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Parameters mirrored one for one in SysParam: each field here needs a matching line in
        /// both LoadSysParam and SaveSysParam, or its value is lost on the next save or load.
        /// macAdd1 and macAdd2 feed MacStr, and ipAdd and ipPort are handed to the controller in
        /// MainForm_Load.
        /// </summary>
        public uint macAdd1, macAdd2, ipAdd, ipPort;
        public double HomePosX, HomePosY, VisionX, VisionY, VisionOffsetX, VisionOffsetY;
        public double LeftPrickOffsetX, LeftPrickOffsetY, BackPrickOffsetX, BackPrickOffsetY;
        public double DiscardCompPosX, DiscardCompPosY;
        public double ZAxisNozzleDownPCBPos, ZAxisNozzleDownStackPos, ZAxisNozzleDownFrontStackPos;
        public double ZAxisNozzleDownDiscardPos, ZAxisPrickDownPos;
        public bool DoubleVisionCheck, PressureCheckTotal;
        public double PixelScaleX1, PixelScaleY1, PixelScaleX2, PixelScaleY2;
        public double VisionZ, NozzleVisionZ, VisionValueNozzle, VisionValueComp;
        public double NozzleOffsetX, NozzleOffsetY, CameraAngle1, FeedBack;
        public uint ZAxisStackDealy, ZAxisPcbDealy1, ZAxisPcbDealy2, CameraKey1, CameraKey2;
        public double Nozzle1VisionX, Nozzle1VisionY, Nozzle2VisionX, Nozzle2VisionY;
        public double MarkVisionOffsetX, MarkVisionOffsetY;
        public int BlowingDealy1, BlowingDealy2;
        public NozzleType Nozzle;
        public StackType LeftAndBackStack;
        public IcStackType IcStack;

        /// <summary>
        /// The last vision heartbeat seen by a dialog that is waiting for a check to finish.
        /// </summary>
        public bool HeartBeatBackup;
        /// <summary>
        /// False while a dialog uses the vision for its own measurement.
        /// </summary>
        public bool MainVisionTest = true;

        /// <summary>
        /// Created in MainForm_Load, not in the constructor; the timer and every button handler
        /// dereference it, so they rely on Load having run.
        /// </summary>
        public TcpControler controler;
        /// <summary>
        /// Built in InitializeComponent, but it gets its scales, angle, mark offset and camera keys
        /// only through ApplyVisionParam.
        /// </summary>
        public MVision mVision1;

        /// <summary>
        /// Owns timerUpdate, so disposing the form disposes the timer as well.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Timer timerUpdate;
        private Label labelPos;
        private RadioButton radioButtonNozzle;
        private RadioButton radioButtonVision;
        private Button buttonGoHome;
        private Button buttonSysParam;
        private Button buttonVisionOffsetTest;

        /// <summary>
        /// Each half is eight upper-case hex digits with leading zeros: macAdd1 = 0x12AB and
        /// macAdd2 = 0xFF give "000012AB-000000FF".
        /// </summary>
        public string MacStr
        {
            get { return macAdd1.ToString("X8") + "-" + macAdd2.ToString("X8"); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the 640 x 480 vision view on the left, with the position label, mode buttons and
        /// dialog buttons in a column to its right. The timer gets its 20 ms interval here but
        /// stays off until MainForm_Load enables it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mVision1 = new MVisionControl.MVision();
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.labelPos = new System.Windows.Forms.Label();
            this.radioButtonNozzle = new System.Windows.Forms.RadioButton();
            this.radioButtonVision = new System.Windows.Forms.RadioButton();
            this.buttonGoHome = new System.Windows.Forms.Button();
            this.buttonSysParam = new System.Windows.Forms.Button();
            this.buttonVisionOffsetTest = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mVision1
            // 
            this.mVision1.Location = new System.Drawing.Point(12, 12);
            this.mVision1.Name = "mVision1";
            this.mVision1.Size = new System.Drawing.Size(640, 480);
            // 
            // timerUpdate
            // 
            this.timerUpdate.Interval = 20;
            this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
            // 
            // labelPos
            // 
            this.labelPos.Font = new System.Drawing.Font("宋体", 12F);
            this.labelPos.Location = new System.Drawing.Point(668, 12);
            this.labelPos.Name = "labelPos";
            this.labelPos.Size = new System.Drawing.Size(170, 150);
            // 
            // radioButtonNozzle
            // 
            this.radioButtonNozzle.Checked = true;
            this.radioButtonNozzle.Font = new System.Drawing.Font("宋体", 12F);
            this.radioButtonNozzle.Location = new System.Drawing.Point(668, 170);
            this.radioButtonNozzle.Name = "radioButtonNozzle";
            this.radioButtonNozzle.Size = new System.Drawing.Size(80, 24);
            this.radioButtonNozzle.Text = "吸嘴";
            // 
            // radioButtonVision
            // 
            this.radioButtonVision.Font = new System.Drawing.Font("宋体", 12F);
            this.radioButtonVision.Location = new System.Drawing.Point(752, 170);
            this.radioButtonVision.Name = "radioButtonVision";
            this.radioButtonVision.Size = new System.Drawing.Size(80, 24);
            this.radioButtonVision.Text = "视觉";
            this.radioButtonVision.CheckedChanged += new System.EventHandler(this.radioButtonVision_CheckedChanged);
            // 
            // buttonGoHome
            // 
            this.buttonGoHome.BackgroundImage = Resource.ButtonUp;
            this.buttonGoHome.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonGoHome.Location = new System.Drawing.Point(668, 210);
            this.buttonGoHome.Name = "buttonGoHome";
            this.buttonGoHome.Size = new System.Drawing.Size(170, 49);
            this.buttonGoHome.Text = "回原点";
            this.buttonGoHome.UseVisualStyleBackColor = true;
            this.buttonGoHome.Click += new System.EventHandler(this.buttonGoHome_Click);
            // 
            // buttonSysParam
            // 
            this.buttonSysParam.BackgroundImage = Resource.ButtonUp;
            this.buttonSysParam.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonSysParam.Location = new System.Drawing.Point(668, 270);
            this.buttonSysParam.Name = "buttonSysParam";
            this.buttonSysParam.Size = new System.Drawing.Size(170, 49);
            this.buttonSysParam.Text = "出厂参数";
            this.buttonSysParam.UseVisualStyleBackColor = true;
            this.buttonSysParam.Click += new System.EventHandler(this.buttonSysParam_Click);
            // 
            // buttonVisionOffsetTest
            // 
            this.buttonVisionOffsetTest.BackgroundImage = Resource.ButtonUp;
            this.buttonVisionOffsetTest.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonVisionOffsetTest.Location = new System.Drawing.Point(668, 330);
            this.buttonVisionOffsetTest.Name = "buttonVisionOffsetTest";
            this.buttonVisionOffsetTest.Size = new System.Drawing.Size(170, 49);
            this.buttonVisionOffsetTest.Text = "吸嘴偏移测试";
            this.buttonVisionOffsetTest.UseVisualStyleBackColor = true;
            this.buttonVisionOffsetTest.Click += new System.EventHandler(this.buttonVisionOffsetTest_Click);
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(850, 504);
            this.Controls.Add(this.mVision1);
            this.Controls.Add(this.labelPos);
            this.Controls.Add(this.radioButtonNozzle);
            this.Controls.Add(this.radioButtonVision);
            this.Controls.Add(this.buttonGoHome);
            this.Controls.Add(this.buttonSysParam);
            this.Controls.Add(this.buttonVisionOffsetTest);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "贴片机";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Only builds the controls; the parameters, controller and cameras are set up in
        /// MainForm_Load.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes the parameters from SystemParam.dat, connects the controller and starts the vision
        /// with them. An address given in the connection dialog is kept.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // SysParam.Load has to come first, because LoadSysParam copies from SysParam.Instance.
            SysParam.Load();
            LoadSysParam();

            controler = new TcpControler();
            controler.owner = this;
            controler.IpAdd = ipAdd;
            controler.Port = ipPort;
            // If CheckConnect succeeds and the controller's IpAdd or Port no longer equals the
            // loaded value, the new pair is copied back and saved. SaveSysParam ends with
            // ApplyVisionParam, so either branch initializes the cameras once.
            if (controler.CheckConnect() && (controler.IpAdd != ipAdd || controler.Port != ipPort))
            {
                ipAdd = controler.IpAdd;
                ipPort = controler.Port;
                SaveSysParam(); //applies the vision parameters too
            }
            else
            {
                ApplyVisionParam();
            }
            // Enabled last, because its tick reads controler, which stays null until the lines
            // above have run.
            timerUpdate.Enabled = true;
        }

        /// <summary>
        /// Copies every parameter from SysParam.Instance into this form's fields. SaveSysParam is
        /// its exact reverse, including the Nozzle, LeftAndBackStack and IcStack members, which
        /// SysParam keeps as separate flat values.
        /// </summary>
        private void LoadSysParam()
        {
            SysParam p = SysParam.Instance;
            macAdd1 = p.macAdd1; macAdd2 = p.macAdd2; ipAdd = p.ipAdd; ipPort = p.ipPort;
            HomePosX = p.HomePosX; HomePosY = p.HomePosY; VisionX = p.VisionX; VisionY = p.VisionY;
            VisionOffsetX = p.VisionOffsetX; VisionOffsetY = p.VisionOffsetY;
            LeftPrickOffsetX = p.LeftPrickOffsetX; LeftPrickOffsetY = p.LeftPrickOffsetY;
            BackPrickOffsetX = p.BackPrickOffsetX; BackPrickOffsetY = p.BackPrickOffsetY;
            DiscardCompPosX = p.DiscardCompPosX; DiscardCompPosY = p.DiscardCompPosY;
            ZAxisNozzleDownPCBPos = p.ZAxisNozzleDownPCBPos; ZAxisNozzleDownStackPos = p.ZAxisNozzleDownStackPos;
            ZAxisNozzleDownFrontStackPos = p.ZAxisNozzleDownFrontStackPos;
            ZAxisNozzleDownDiscardPos = p.ZAxisNozzleDownDiscardPos; ZAxisPrickDownPos = p.ZAxisPrickDownPos;
            DoubleVisionCheck = p.DoubleVisionCheck; PressureCheckTotal = p.PressureCheckTotal;
            PixelScaleX1 = p.PixelScaleX1; PixelScaleY1 = p.PixelScaleY1;
            PixelScaleX2 = p.PixelScaleX2; PixelScaleY2 = p.PixelScaleY2;
            VisionZ = p.VisionZ; NozzleVisionZ = p.NozzleVisionZ;
            VisionValueNozzle = p.VisionValueNozzle; VisionValueComp = p.VisionValueComp;
            NozzleOffsetX = p.NozzleOffsetX; NozzleOffsetY = p.NozzleOffsetY;
            CameraAngle1 = p.CameraAngle1; FeedBack = p.FeedBack;
            ZAxisStackDealy = p.ZAxisStackDealy; ZAxisPcbDealy1 = p.ZAxisPcbDealy1; ZAxisPcbDealy2 = p.ZAxisPcbDealy2;
            CameraKey1 = p.CameraKey1; CameraKey2 = p.CameraKey2;
            Nozzle1VisionX = p.Nozzle1VisionX; Nozzle1VisionY = p.Nozzle1VisionY;
            Nozzle2VisionX = p.Nozzle2VisionX; Nozzle2VisionY = p.Nozzle2VisionY;
            MarkVisionOffsetX = p.MarkVisionOffsetX; MarkVisionOffsetY = p.MarkVisionOffsetY;
            BlowingDealy1 = p.BlowingDealy1; BlowingDealy2 = p.BlowingDealy2;
            Nozzle.X = p.NozzleX; Nozzle.Y = p.NozzleY; Nozzle.Z = p.NozzleZ;
            LeftAndBackStack.X = p.StackX; LeftAndBackStack.Y = p.StackY;
            LeftAndBackStack.Feed = p.StackFeed; LeftAndBackStack.Width = p.StackWidth;
            IcStack.StartX = p.IcStackStartX; IcStack.StartY = p.IcStackStartY;
            IcStack.EndX = p.IcStackEndX; IcStack.EndY = p.IcStackEndY;
            IcStack.ArrayX = p.IcStackArrayX; IcStack.ArrayY = p.IcStackArrayY;
        }

        /// <summary>
        /// Keeps the parameters in SystemParam.dat and hands the vision ones on again.
        /// </summary>
        public void SaveSysParam()
        {
            // Writes every field into SysParam.Instance before Save, so the file gets the current
            // values. Any change to a field lasts past a restart only if this method is called
            // afterwards.
            SysParam p = SysParam.Instance;
            p.macAdd1 = macAdd1; p.macAdd2 = macAdd2; p.ipAdd = ipAdd; p.ipPort = ipPort;
            p.HomePosX = HomePosX; p.HomePosY = HomePosY; p.VisionX = VisionX; p.VisionY = VisionY;
            p.VisionOffsetX = VisionOffsetX; p.VisionOffsetY = VisionOffsetY;
            p.LeftPrickOffsetX = LeftPrickOffsetX; p.LeftPrickOffsetY = LeftPrickOffsetY;
            p.BackPrickOffsetX = BackPrickOffsetX; p.BackPrickOffsetY = BackPrickOffsetY;
            p.DiscardCompPosX = DiscardCompPosX; p.DiscardCompPosY = DiscardCompPosY;
            p.ZAxisNozzleDownPCBPos = ZAxisNozzleDownPCBPos; p.ZAxisNozzleDownStackPos = ZAxisNozzleDownStackPos;
            p.ZAxisNozzleDownFrontStackPos = ZAxisNozzleDownFrontStackPos;
            p.ZAxisNozzleDownDiscardPos = ZAxisNozzleDownDiscardPos; p.ZAxisPrickDownPos = ZAxisPrickDownPos;
            p.DoubleVisionCheck = DoubleVisionCheck; p.PressureCheckTotal = PressureCheckTotal;
            p.PixelScaleX1 = PixelScaleX1; p.PixelScaleY1 = PixelScaleY1;
            p.PixelScaleX2 = PixelScaleX2; p.PixelScaleY2 = PixelScaleY2;
            p.VisionZ = VisionZ; p.NozzleVisionZ = NozzleVisionZ;
            p.VisionValueNozzle = VisionValueNozzle; p.VisionValueComp = VisionValueComp;
            p.NozzleOffsetX = NozzleOffsetX; p.NozzleOffsetY = NozzleOffsetY;
            p.CameraAngle1 = CameraAngle1; p.FeedBack = FeedBack;
            p.ZAxisStackDealy = ZAxisStackDealy; p.ZAxisPcbDealy1 = ZAxisPcbDealy1; p.ZAxisPcbDealy2 = ZAxisPcbDealy2;
            p.CameraKey1 = CameraKey1; p.CameraKey2 = CameraKey2;
            p.Nozzle1VisionX = Nozzle1VisionX; p.Nozzle1VisionY = Nozzle1VisionY;
            p.Nozzle2VisionX = Nozzle2VisionX; p.Nozzle2VisionY = Nozzle2VisionY;
            p.MarkVisionOffsetX = MarkVisionOffsetX; p.MarkVisionOffsetY = MarkVisionOffsetY;
            p.BlowingDealy1 = BlowingDealy1; p.BlowingDealy2 = BlowingDealy2;
            p.NozzleX = Nozzle.X; p.NozzleY = Nozzle.Y; p.NozzleZ = Nozzle.Z;
            p.StackX = LeftAndBackStack.X; p.StackY = LeftAndBackStack.Y;
            p.StackFeed = LeftAndBackStack.Feed; p.StackWidth = LeftAndBackStack.Width;
            p.IcStackStartX = IcStack.StartX; p.IcStackStartY = IcStack.StartY;
            p.IcStackEndX = IcStack.EndX; p.IcStackEndY = IcStack.EndY;
            p.IcStackArrayX = IcStack.ArrayX; p.IcStackArrayY = IcStack.ArrayY;
            SysParam.Save();
            // Runs after Save on every call, so each save also reinitializes both cameras with the
            // current keys.
            ApplyVisionParam();
        }

        /// <summary>
        /// Hands the vision parameters to mVision1 and opens both cameras.
        /// </summary>
        private void ApplyVisionParam()
        {
            // Scale pairs 1 and 2 go to the matching vision properties, and CameraAngle1 becomes
            // CompAngle1.
            mVision1.PixelScaleX1 = PixelScaleX1;
            mVision1.PixelScaleY1 = PixelScaleY1;
            mVision1.PixelScaleX2 = PixelScaleX2;
            mVision1.PixelScaleY2 = PixelScaleY2;
            mVision1.CompAngle1 = CameraAngle1;
            mVision1.MarkVisionOffsetX = MarkVisionOffsetX;
            mVision1.MarkVisionOffsetY = MarkVisionOffsetY;
            // Keys are zero-padded to nine digits: CameraKey1 = 12345 gives "000012345", and a
            // ten-digit key is passed whole.
            mVision1.Initialize(CameraKey1.ToString("D9"), CameraKey2.ToString("D9"));
        }

        /// <summary>
        /// Runs every 20 ms once Load has enabled it, which is about fifty label refreshes a
        /// second.
        /// </summary>
        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            // Only polled while connected, so a lost controller brings up no dialog here.
            if (!controler.IsConnected || controler.Update() != CmdResultType.Done)
            {
                // A tick whose Update does not report Done leaves the label showing the last
                // positions read.
                return;
            }
            // Six lines in the order X, Y, Z, A1, A2, F, each with two decimals: 12.5 shows as
            // "12.50".
            labelPos.Text = "X:  " + controler.PosMM[TcpControler.XAxis].ToString("F2") + "\n" +
                            "Y:  " + controler.PosMM[TcpControler.YAxis].ToString("F2") + "\n" +
                            "Z:  " + controler.PosMM[TcpControler.ZAxis].ToString("F2") + "\n" +
                            "A1: " + controler.PosMM[TcpControler.A1Axis].ToString("F2") + "\n" +
                            "A2: " + controler.PosMM[TcpControler.A2Axis].ToString("F2") + "\n" +
                            "F:  " + controler.PosMM[TcpControler.FAxis].ToString("F2");
        }

        private void radioButtonVision_CheckedChanged(object sender, EventArgs e)
        {
            // Only the vision button is wired. The two radio buttons are exclusive in one
            // container, so checking either one changes this button, and this handler sets both
            // modes.
            controler.PosShow = radioButtonVision.Checked ? TcpControler.PosShowType.VisionPosShow : TcpControler.PosShowType.NozzlePosShow;
        }

        private void buttonGoHome_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog, which ShowDialog leaves undisposed when it
            // closes. The home position is passed as it stands when the button is clicked.
            using (GoHomeForm goHome = new GoHomeForm(controler, HomePosX, HomePosY))
            {
                goHome.ShowDialog();
            }
        }

        private void buttonSysParam_Click(object sender, EventArgs e)
        {
            // The editor receives this form, which exposes the parameters as public fields and
            // SaveSysParam as a public method.
            using (SysParamEdit sysParamEdit = new SysParamEdit(this))
            {
                sysParamEdit.ShowDialog();
            }
        }

        /// <summary>
        /// The measured centre offsets of both nozzles are kept only when the test ends with OK.
        /// </summary>
        private void buttonVisionOffsetTest_Click(object sender, EventArgs e)
        {
            // The current vision position and the second nozzle's offset are set on the test
            // before ShowDialog, so it opens with them.
            using (VisionOffsetTest test = new VisionOffsetTest(this))
            {
                test.VisionX = VisionX;
                test.VisionY = VisionY;
                test.Nozzle2OffsetX = NozzleOffsetX;
                test.Nozzle2OffsetY = NozzleOffsetY;
                // Any result other than OK leaves the four offsets and the file as they were.
                if (test.ShowDialog() == DialogResult.OK)
                {
                    Nozzle1VisionX = test.Nozzle1CenterOffsetX;
                    Nozzle1VisionY = test.Nozzle1CenterOffsetY;
                    Nozzle2VisionX = test.Nozzle2CenterOffsetX;
                    Nozzle2VisionY = test.Nozzle2CenterOffsetY;
                    // Saving here also reinitializes the cameras through ApplyVisionParam.
                    SaveSysParam();
                }
            }
        }

        /// <summary>
        /// Stops the vision worker and closes the connection, so no thread keeps the program alive.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer stops first, so no tick polls a controller whose connection is being
            // closed.
            timerUpdate.Enabled = false;
            mVision1.Release();
            controler.CloseConnect();
        }
    }
}
