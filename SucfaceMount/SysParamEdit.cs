/*
 * Lets the user edit a set of machine parameters that live on the owning MainForm, and runs a
 * nozzle-center vision measurement. Load copies owner values into the text boxes and camera combo
 * boxes. OK parses them back, clamps the two thresholds and calls owner.SaveSysParam. The file
 * buttons export or import a larger fixed-order parameter set as one text line per value; SaveFile
 * re-reads the file it wrote and compares each line. The measure button starts a 10 ms timer state
 * machine that moves axes through controler, takes VisionTestNum vision samples while rotating A1,
 * and shows their average; closing the form stops the timer and resets the state.
 */
using MVisionControl;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;


namespace SucfaceMount
{
    public partial class SysParamEdit : Form
    {
        /// <summary>
        /// Sets how many vision samples one measurement takes, the length of both sample arrays,
        /// and the rotation step between samples: 360 / 8 = 45 degrees in integer division.
        /// </summary>
        private const int VisionTestNum = 8;    //心中点测量视觉点数

        //轴编号
        private const int FAxis = 0;
        /// <summary>
        /// Axis indices passed to controler.DPTP and SPTP in timer_Tick; that code uses only ZAxis,
        /// XAxis, A1Axis and YAxis.
        /// </summary>
        private const int ZAxis = 1;
        private const int XAxis = 2;
        private const int A1Axis = 3;
        private const int YAxis = 4;
        private const int A2Axis = 5;

        /// <summary>
        /// Per-sample nozzle offsets, indexed by sample number. Each measurement overwrites all
        /// VisionTestNum slots before the OK stage averages them.
        /// </summary>
        private double[] VisionCenterX = new double[VisionTestNum];
        private double[] VisionCenterY = new double[VisionTestNum];

        /// <summary>
        /// The form holding every parameter this dialog reads and writes. The dialog keeps no copy
        /// of its own apart from the text in its controls.
        /// </summary>
        private MainForm owner;
        /// <summary>
        /// Null until the first click on the measure button, which takes it from owner.controler;
        /// it is then kept for later runs.
        /// </summary>
        private TcpControler controler;
        /// <summary>
        /// Stages of the vision measurement, advanced by timer_Tick. Stage1 to Stage4 move the head
        /// into position, Stage5 triggers a capture, Stage6 waits for its result, Stage7 rotates
        /// A1, and OK shows the average. Done is not assigned in this code.
        /// </summary>
        private enum VisionTestStateType
        {
            None,
            Stage1,
            Stage2,
            Stage3,
            Stage4,
            Stage5,
            Stage6,
            Stage7,
            OK,
            Done,
        }
        /// <summary>
        /// Starts as None; only buttonVisionTest_Click leaves None, and FormClosing or the end of a
        /// run returns to it.
        /// </summary>
        private VisionTestStateType VisionTestState;
        /// <summary>
        /// Tick countdown for the pause before each capture in Stage5. A value of 0 means no
        /// countdown is active.
        /// </summary>
        private int RunVisionDelayCounter;
        /// <summary>
        /// Index of the next sample slot. Stage4 resets it to 0, and Stage6 increments it after
        /// each result.
        /// </summary>
        private int VisionTestCounter;

        /// <summary>
        /// ow must not be null, because Load, the save buttons and the vision test all dereference
        /// owner.
        /// </summary>
        public SysParamEdit(MainForm ow)
        {
            InitializeComponent();
            owner = ow;          
        }

        /// <summary>
        /// Every number is shown with "F2", so 12.345 appears as "12.35". Pressing OK without
        /// editing writes 12.35 back to the owner, because the text is parsed again.
        /// </summary>
        private void SysParamEdit_Load(object sender, EventArgs e)
        {
            // textBoxMac is read-only in the designer, so the save handlers never parse it back.
            textBoxMac.Text = owner.MacStr;
            textBoxHomeX.Text = owner.HomePosX.ToString("F2");
            textBoxHomeY.Text = owner.HomePosY.ToString("F2");
            textBoxVisionX.Text = owner.VisionX.ToString("F2");
            textBoxVisionY.Text = owner.VisionY.ToString("F2");
            textBoxVisionZ.Text = owner.VisionZ.ToString("F2");
            textBoxNozzleVisionZ.Text = owner.NozzleVisionZ.ToString("F2");
            textBoxDiscardCompPosX.Text = owner.DiscardCompPosX.ToString("F2");
            textBoxDiscardCompPosY.Text = owner.DiscardCompPosY.ToString("F2");
            textBoxVisionValueLow.Text = owner.VisionValueNozzle.ToString("F2");
            textBoxVisionValueHigh.Text = owner.VisionValueComp.ToString("F2");
            textBoxFeedBack.Text = owner.FeedBack.ToString("F2");
            textBoxMarkVisionOffsetX.Text = owner.MarkVisionOffsetX.ToString("F2");
            textBoxMarkVisionOffsetY.Text = owner.MarkVisionOffsetY.ToString("F2");

            // Fills the camera combo boxes after the text fields, with the current keys at index
            // 0.
            LoadCameraKey();
        }
        /// <summary>
        /// Builds both camera lists. Each list starts with the current key for its camera,
        /// formatted "D9" and selected. The list then adds every string value found under the
        /// registry key, converted the same way, except one equal to that camera's current key.
        /// </summary>
        private void LoadCameraKey()
        {
            // Clearing first allows ReadFile to call this again without duplicating entries.
            comboBoxFeedCamera1.Items.Clear();
            comboBoxFeedCamera2.Items.Clear();

            // "D9" pads to nine digits, so 12345678 becomes "012345678". uint.TryParse in the save
            // handlers turns it back into 12345678.
            comboBoxFeedCamera1.Items.Add(owner.CameraKey1.ToString("D9"));
            comboBoxFeedCamera1.SelectedIndex = 0;

            comboBoxFeedCamera2.Items.Add(owner.CameraKey2.ToString("D9"));
            comboBoxFeedCamera2.SelectedIndex = 0;

            // If the key is missing or cannot be opened and null is returned, the lists hold only
            // the current keys.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\services\\usbccgp\\Enum");
            if (key != null)
            {
                // Only value names are listed; subkeys are not visited.
                string[] obj = key.GetValueNames();
                foreach (string s in obj)
                {
                    // Values of any kind other than String are skipped, so the cast to string
                    // below succeeds.
                    if (key.GetValueKind(s) == Microsoft.Win32.RegistryValueKind.String)
                    {
                        string val = (string)key.GetValue(s);

                        // end walks backwards from the last character, so the loop reads at most
                        // the final 8 characters of the value.
                        int end = val.Length;
                        uint v = 0;
                        // Builds a decimal number from the last up to 8 characters. Character i
                        // from the end is weighted by 10^i. For a value ending in "…12345678", v =
                        // 8·1 + 7·10 + … + 1·10^7 = 12345678. A value shorter than 8 characters
                        // uses only the characters it has.
                        for (int i = 0; i < 8; i++)
                        {
                            if (--end >= 0)
                            {
                                // val[end] - 0x30 is the character's code minus that of '0', which
                                // gives the digit value for '0' to '9'.
                                v += (uint)((val[end] - 0x30) * Math.Pow(10, i));
                            }
                        }
                        // Formatted like the current keys so both kinds of entry look alike in the
                        // lists.
                        val = v.ToString("D9");
                        // Skips the value equal to the current key, which is already at index 0.
                        // Other repeated values are added each time they are found.
                        if (v != owner.CameraKey1)
                        {
                            comboBoxFeedCamera1.Items.Add(val);
                        }
                        if (v != owner.CameraKey2)
                        {
                            comboBoxFeedCamera2.Items.Add(val);
                        }
                    }
                }
                key.Close();
            }
        }
        /// <summary>
        /// Commits the dialog. Each field is parsed separately, and a field whose text does not
        /// parse keeps its previous owner value without any message. The owner then persists the
        /// values through SaveSysParam, and the form closes with OK.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            double da;
            // Double.TryParse uses the current culture, which matches the culture that "F2" used
            // to format the value on Load.
            if (Double.TryParse(textBoxHomeX.Text, out da)) owner.HomePosX = da;
            if (Double.TryParse(textBoxHomeY.Text, out da)) owner.HomePosY = da;
            if (Double.TryParse(textBoxVisionX.Text, out da)) owner.VisionX = da;
            if (Double.TryParse(textBoxVisionY.Text, out da)) owner.VisionY = da;
            if (Double.TryParse(textBoxVisionZ.Text, out da)) owner.VisionZ = da;
            if (Double.TryParse(textBoxNozzleVisionZ.Text, out da)) owner.NozzleVisionZ = da;
            if (Double.TryParse(textBoxDiscardCompPosX.Text, out da)) owner.DiscardCompPosX = da;
            if (Double.TryParse(textBoxDiscardCompPosY.Text, out da)) owner.DiscardCompPosY = da;
            // Both thresholds are clamped to 0..500 before storing: 620 is stored as 500, and -3
            // as 0.
            if (Double.TryParse(textBoxVisionValueLow.Text, out da))
            {
                if(da > 500)
                    da = 500;
                if(da < 0)
                    da = 0;
                owner.VisionValueNozzle = da;//吸嘴视觉阈值
            }
            if (Double.TryParse(textBoxVisionValueHigh.Text,out da))
            {
                if (da > 500)
                    da = 500;
                if (da < 0)
                    da = 0;
                owner.VisionValueComp = da;     //元件检测阈值
            }
            uint ua;
            // The combo box Text is the selected nine-digit string. Parsing drops the leading
            // zeros, so "012345678" stores 12345678.
            if (uint.TryParse(comboBoxFeedCamera1.Text, out ua)) owner.CameraKey1 = ua;
            if (uint.TryParse(comboBoxFeedCamera2.Text, out ua)) owner.CameraKey2 = ua;
            if (Double.TryParse(textBoxFeedBack.Text, out da)) owner.FeedBack = da;
            if (Double.TryParse(textBoxMarkVisionOffsetX.Text, out da)) owner.MarkVisionOffsetX = da;
            if (Double.TryParse(textBoxMarkVisionOffsetY.Text, out da)) owner.MarkVisionOffsetY = da;
            // Called only after all fields have been assigned, so the saved set is the full edited
            // one.
            owner.SaveSysParam();
            // Setting DialogResult tells a caller that used ShowDialog whether the edit was
            // accepted.
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Leaves every owner value as it was. Unlike the file buttons, neither OK nor Cancel
        /// touches the fields outside this dialog.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Copies the dialog fields into owner with the same parsing and clamping as
        /// buttonSave_Click, but without calling SaveSysParam. The owner fields therefore change
        /// even if the user then cancels the file dialog.
        /// </summary>
        private void buttonSaveFile_Click(object sender, EventArgs e)
        {
            double da;
            if (Double.TryParse(textBoxHomeX.Text, out da)) owner.HomePosX = da;
            if (Double.TryParse(textBoxHomeY.Text, out da)) owner.HomePosY = da;
            if (Double.TryParse(textBoxVisionX.Text, out da)) owner.VisionX = da;
            if (Double.TryParse(textBoxVisionY.Text, out da)) owner.VisionY = da;
            if (Double.TryParse(textBoxVisionZ.Text, out da)) owner.VisionZ = da;
            if (Double.TryParse(textBoxNozzleVisionZ.Text, out da)) owner.NozzleVisionZ = da;
            if (Double.TryParse(textBoxDiscardCompPosX.Text, out da)) owner.DiscardCompPosX = da;
            if (Double.TryParse(textBoxDiscardCompPosY.Text, out da)) owner.DiscardCompPosY = da;
            if (Double.TryParse(textBoxVisionValueLow.Text, out da))
            {
                if (da > 500)
                    da = 500;
                if (da < 0)
                    da = 0;
                owner.VisionValueNozzle = da;//吸嘴视觉阈值
            }
            if (Double.TryParse(textBoxVisionValueHigh.Text, out da))
            {
                if (da > 500)
                    da = 500;
                if (da < 0)
                    da = 0;
                owner.VisionValueComp = da;     //元件检测阈值
            }
            uint ua;
            if (uint.TryParse(comboBoxFeedCamera1.Text, out ua)) owner.CameraKey1 = ua;
            if (uint.TryParse(comboBoxFeedCamera2.Text, out ua)) owner.CameraKey2 = ua;
            if (Double.TryParse(textBoxFeedBack.Text, out da)) owner.FeedBack = da;
            if (Double.TryParse(textBoxMarkVisionOffsetX.Text, out da)) owner.MarkVisionOffsetX = da;
            if (Double.TryParse(textBoxMarkVisionOffsetY.Text, out da)) owner.MarkVisionOffsetY = da;

            // saveFileDialog allows only *.dat files and adds the extension "dat" by default.
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // Writes the owner's current values, including the ones just copied from the dialog,
            // to the chosen path.
            SaveFile(saveFileDialog.FileName);
        }

        /// <summary>
        /// Writes every machine parameter to the file str and checks it by reading it back.
        /// </summary>
        internal void SaveFile(String str)
        {

            // FileMode.Create truncates an existing file, so a failed write leaves no earlier
            // contents behind.
            FileStream fs = new FileStream(str, FileMode.Create, FileAccess.Write);//创建写入文件    
            StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);//创建写入流    
            // The line order below is the file format. ReadFile reads lines in exactly this order
            // and parses each one with the type of its field, so any field added, removed or moved
            // here must change in both places. The 48 single values are followed by 4×3 nozzle
            // lines, 60×4 stack lines and 10×6 IC tray lines, which gives 360 lines.
            sw.WriteLine(owner.macAdd1.ToString());
            sw.WriteLine(owner.macAdd2.ToString());
            sw.WriteLine(owner.ipAdd.ToString());
            sw.WriteLine(owner.ipPort.ToString());
            sw.WriteLine(owner.HomePosX.ToString());
            sw.WriteLine(owner.HomePosY.ToString());
            sw.WriteLine(owner.VisionX.ToString());
            sw.WriteLine(owner.VisionY.ToString());
            sw.WriteLine(owner.VisionOffsetX.ToString());
            sw.WriteLine(owner.VisionOffsetY.ToString());
            sw.WriteLine(owner.LeftPrickOffsetX.ToString());
            sw.WriteLine(owner.LeftPrickOffsetY.ToString());
            sw.WriteLine(owner.DiscardCompPosX.ToString());
            sw.WriteLine(owner.DiscardCompPosY.ToString());
            sw.WriteLine(owner.ZAxisNozzleDownPCBPos.ToString());
            sw.WriteLine(owner.ZAxisNozzleDownStackPos.ToString());
            sw.WriteLine(owner.ZAxisNozzleDownFrontStackPos.ToString());
            sw.WriteLine(owner.ZAxisNozzleDownDiscardPos.ToString());
            sw.WriteLine(owner.ZAxisPrickDownPos.ToString());
            sw.WriteLine(owner.DoubleVisionCheck.ToString());
            sw.WriteLine(owner.PixelScaleX1.ToString());
            sw.WriteLine(owner.PixelScaleY1.ToString());
            sw.WriteLine(owner.VisionZ.ToString());
            sw.WriteLine(owner.PressureCheckTotal.ToString());
            sw.WriteLine(owner.VisionValueNozzle.ToString());
            sw.WriteLine(owner.VisionValueComp.ToString());
            sw.WriteLine(owner.NozzleVisionZ.ToString());
            sw.WriteLine(owner.NozzleOffsetX.ToString());
            sw.WriteLine(owner.NozzleOffsetY.ToString());
            sw.WriteLine(owner.ZAxisStackDealy.ToString());
            sw.WriteLine(owner.ZAxisPcbDealy1.ToString());
            sw.WriteLine(owner.ZAxisPcbDealy2.ToString());
            sw.WriteLine(owner.CameraKey1.ToString());
            sw.WriteLine(owner.CameraKey2.ToString());
            sw.WriteLine(owner.PixelScaleX2.ToString());
            sw.WriteLine(owner.PixelScaleY2.ToString());
            sw.WriteLine(owner.CameraAngle1.ToString());
            sw.WriteLine(owner.FeedBack.ToString());
            sw.WriteLine(owner.Nozzle1VisionX.ToString());
            sw.WriteLine(owner.Nozzle1VisionY.ToString());
            sw.WriteLine(owner.Nozzle2VisionX.ToString());
            sw.WriteLine(owner.Nozzle2VisionY.ToString());
            sw.WriteLine(owner.MarkVisionOffsetX.ToString());
            sw.WriteLine(owner.MarkVisionOffsetY.ToString());
            sw.WriteLine(owner.BlowingDealy1.ToString());
            sw.WriteLine(owner.BlowingDealy2.ToString());
            sw.WriteLine(owner.BackPrickOffsetX.ToString());
            sw.WriteLine(owner.BackPrickOffsetY.ToString());
            for (uint i=0; i<4; i++)
            {
                sw.WriteLine(owner.Nozzle.X[i].ToString());
                sw.WriteLine(owner.Nozzle.Y[i].ToString());
                sw.WriteLine(owner.Nozzle.Z[i].ToString());
            }
            // Each of the 60 stacks writes four lines in the order X, Y, Feed, Width.
            for (uint i=0; i<60; i++)
            {
                sw.WriteLine(owner.LeftAndBackStack.X[i].ToString());
                sw.WriteLine(owner.LeftAndBackStack.Y[i].ToString());
                sw.WriteLine(owner.LeftAndBackStack.Feed[i].ToString());
                sw.WriteLine(owner.LeftAndBackStack.Width[i].ToString());
            }
            // Each of the 10 IC trays writes six lines: the start point, the end point, then the
            // two array counts.
            for(uint i=0; i<10; i++)
            {
                sw.WriteLine(owner.IcStack.StartX[i].ToString());
                sw.WriteLine(owner.IcStack.StartY[i].ToString());
                sw.WriteLine(owner.IcStack.EndX[i].ToString());
                sw.WriteLine(owner.IcStack.EndY[i].ToString());
                sw.WriteLine(owner.IcStack.ArrayX[i].ToString());
                sw.WriteLine(owner.IcStack.ArrayY[i].ToString());
            }
            // Closing the writer flushes its buffer and closes fs, so the read-back below sees the
            // complete file.
            sw.Close(); //关闭写入流             
            // The read-back opens the same path with the same encoding and compares each line, as
            // a string, with the value's ToString. The first mismatch closes the reader, shows a
            // message naming that field and returns, so the success message appears only after all
            // 360 lines match.
            fs = new FileStream(str, FileMode.Open, FileAccess.Read);//打开读取文件    
            StreamReader sr = new StreamReader(fs, System.Text.Encoding.Default);   //读取  
            // Comparing strings avoids parsing. A file ending early also fails here, because
            // ReadLine returns null, which differs from any formatted value.
            if (owner.macAdd1.ToString() != sr.ReadLine())
            {
                sr.Close();
                // Every message is centred on this form: Location plus half of Size in each
                // direction.
                new MyMessageBox(null, "MAC 地址保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.macAdd2.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "MAC 地址保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.ipAdd.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "IP地址保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.ipPort.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "IP端口保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.HomePosX.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "X原点坐标保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.HomePosY.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "Y原点坐标保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.VisionX.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "X轴视觉保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.VisionY.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "Y轴视觉保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.VisionOffsetX.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "X轴相机偏移保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.VisionOffsetY.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "Y轴相机偏移保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.LeftPrickOffsetX.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "X轴拨针偏移保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.LeftPrickOffsetY.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "Y轴拨针偏移保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.DiscardCompPosX.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "弃料位置X坐标保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.DiscardCompPosY.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "弃料位置Y坐标保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.ZAxisNozzleDownPCBPos.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "吸嘴下降PCB保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.ZAxisNozzleDownStackPos.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "吸嘴下降料栈保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.ZAxisNozzleDownFrontStackPos.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "吸嘴下降前置料栈保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.ZAxisNozzleDownDiscardPos.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "吸嘴下降弃料保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.ZAxisPrickDownPos.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "拨针下降坐标保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.DoubleVisionCheck.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "参数保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.PixelScaleX1.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "视觉X系数保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.PixelScaleY1.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "视觉Y系数保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.VisionZ.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "视觉Z坐标保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.PressureCheckTotal.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "压力检测保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.VisionValueNozzle.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "视觉阀值1保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.VisionValueComp.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "视觉阀值2保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.NozzleVisionZ.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "吸嘴视觉保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.NozzleOffsetX.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "吸嘴偏移X保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.NozzleOffsetY.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "吸嘴偏移Y保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.ZAxisStackDealy.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "吸嘴下降料栈等待保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.ZAxisPcbDealy1.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "吸嘴下降PCB等待保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.ZAxisPcbDealy2.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "吸嘴下降PCB等待保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.CameraKey1.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "相机序号保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.CameraKey2.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "相机序号保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.PixelScaleX2.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "视觉X系数保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.PixelScaleY2.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "视觉Y系数保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.CameraAngle1.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "上视角度保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.FeedBack.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "拨针回退保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.Nozzle1VisionX.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "吸嘴坐标保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.Nozzle1VisionY.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "吸嘴坐标保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.Nozzle2VisionX.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "吸嘴坐标保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.Nozzle2VisionY.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "吸嘴坐标保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.MarkVisionOffsetX.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "下视偏移保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.MarkVisionOffsetY.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "下视偏移保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.BlowingDealy1.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "贴料吹气保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.BlowingDealy2.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "贴料吹气保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.BackPrickOffsetX.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "X轴拨针偏移保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (owner.BackPrickOffsetY.ToString() != sr.ReadLine())
            {
                sr.Close();
                new MyMessageBox(null, "Y轴拨针偏移保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            // The nozzle, stack and tray blocks are checked in the same loop order and field order
            // in which they were written.
            for (uint i=0; i<4; i++)
            {
                if (owner.Nozzle.X[i].ToString() != sr.ReadLine())
                {
                    sr.Close();
                    new MyMessageBox(null, "吸嘴X保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                    return;
                }
                if (owner.Nozzle.Y[i].ToString() != sr.ReadLine())
                {
                    sr.Close();
                    new MyMessageBox(null, "吸嘴Y保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                    return;
                }
                if (owner.Nozzle.Z[i].ToString() != sr.ReadLine())
                {
                    sr.Close();
                    new MyMessageBox(null, "吸嘴Z保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                    return;
                }
            }
            for (uint i = 0; i < 60; i++)
            {
                if (owner.LeftAndBackStack.X[i].ToString() != sr.ReadLine())
                {
                    sr.Close();
                    new MyMessageBox(null, "料栈X保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                    return;
                }
                if (owner.LeftAndBackStack.Y[i].ToString() != sr.ReadLine())
                {
                    sr.Close();
                    new MyMessageBox(null, "料栈Y保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                    return;
                }
                if (owner.LeftAndBackStack.Feed[i].ToString() != sr.ReadLine())
                {
                    sr.Close();
                    new MyMessageBox(null, "料栈进给保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                    return;
                }
                if (owner.LeftAndBackStack.Width[i].ToString() != sr.ReadLine())
                {
                    sr.Close();
                    new MyMessageBox(null, "料栈宽度保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                    return;
                }
            }
            for(uint i=0; i<10; i++)
            {
                if (owner.IcStack.StartX[i].ToString() != sr.ReadLine())
                {
                    sr.Close();
                    new MyMessageBox(null, "IC托盘参数保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                    return;
                }
                if (owner.IcStack.StartY[i].ToString() != sr.ReadLine())
                {
                    sr.Close();
                    new MyMessageBox(null, "IC托盘参数保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                    return;
                }
                if (owner.IcStack.EndX[i].ToString() != sr.ReadLine())
                {
                    sr.Close();
                    new MyMessageBox(null, "IC托盘参数保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                    return;
                }
                if (owner.IcStack.EndY[i].ToString() != sr.ReadLine())
                {
                    sr.Close();
                    new MyMessageBox(null, "IC托盘参数保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                    return;
                }
                if (owner.IcStack.ArrayX[i].ToString() != sr.ReadLine())
                {
                    sr.Close();
                    new MyMessageBox(null, "IC托盘参数保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                    return;
                }
                if (owner.IcStack.ArrayY[i].ToString() != sr.ReadLine())
                {
                    sr.Close();
                    new MyMessageBox(null, "IC托盘参数保存错误！", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                    return;
                }
            }
            // Reached only when every line matched. The reader is closed before the success
            // message is shown.
            sr.Close();
            new MyMessageBox(null, "参数保存成功。", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
        }

        /// <summary>
        /// Loads all parameters from a file written by buttonSaveFile_Click, reading lines in the
        /// same fixed order. Each line is parsed with the type of its target field: uint, double,
        /// bool or int. A missing line or text that does not parse closes the file and shows a
        /// format error, and fields assigned before that point keep the new values.
        /// </summary>
        private void buttonReadFile_Click(object sender, EventArgs e)
        {
            // Canceling the open dialog returns before any owner value is changed.
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            ReadFile(openFileDialog.FileName);
        }

        /// <summary>
        /// Loads every machine parameter from the file str and refreshes the dialog.
        /// </summary>
        internal void ReadFile(String str)
        {

            // The file is opened outside the try, so an exception raised while opening it
            // propagates to the caller and is not shown as a format error.
            FileStream fs = new FileStream(str, FileMode.Open, FileAccess.Read);//打开读取文件    
            StreamReader sr = new StreamReader(fs, System.Text.Encoding.Default);   //读取   
            // Owner fields are assigned one by one as they are read. If a later line fails, the
            // fields read before it keep their new values, and the text boxes are not refreshed
            // because the catch returns.
            try
            {
                // uint.Parse throws ArgumentNullException when ReadLine returns null at the end of
                // the file, so a short file also ends in the catch block below.
                owner.macAdd1 = uint.Parse(sr.ReadLine());
                owner.macAdd2 = uint.Parse(sr.ReadLine());
                owner.ipAdd = uint.Parse(sr.ReadLine());
                owner.ipPort = uint.Parse(sr.ReadLine());
            
                owner.HomePosX = double.Parse(sr.ReadLine());
                owner.HomePosY = double.Parse(sr.ReadLine());
                owner.VisionX = double.Parse(sr.ReadLine());
                owner.VisionY = double.Parse(sr.ReadLine());
                owner.VisionOffsetX = double.Parse(sr.ReadLine());
                owner.VisionOffsetY = double.Parse(sr.ReadLine());
                owner.LeftPrickOffsetX = double.Parse(sr.ReadLine());
                owner.LeftPrickOffsetY = double.Parse(sr.ReadLine());
                owner.DiscardCompPosX = double.Parse(sr.ReadLine());
                owner.DiscardCompPosY = double.Parse(sr.ReadLine());
                owner.ZAxisNozzleDownPCBPos = double.Parse(sr.ReadLine());
                owner.ZAxisNozzleDownStackPos = double.Parse(sr.ReadLine());
                owner.ZAxisNozzleDownFrontStackPos = double.Parse(sr.ReadLine());
                owner.ZAxisNozzleDownDiscardPos = double.Parse(sr.ReadLine());
                owner.ZAxisPrickDownPos = double.Parse(sr.ReadLine());
                // bool.Parse accepts "True" and "False", which is what bool.ToString wrote in
                // SaveFile.
                owner.DoubleVisionCheck = bool.Parse(sr.ReadLine());
                owner.PixelScaleX1 = double.Parse(sr.ReadLine());
                owner.PixelScaleY1 = double.Parse(sr.ReadLine());
                owner.VisionZ = double.Parse(sr.ReadLine());
                owner.PressureCheckTotal = bool.Parse(sr.ReadLine());
                owner.VisionValueNozzle = double.Parse(sr.ReadLine());
                owner.VisionValueComp = double.Parse(sr.ReadLine());
                owner.NozzleVisionZ = double.Parse(sr.ReadLine());
                owner.NozzleOffsetX = double.Parse(sr.ReadLine());
                owner.NozzleOffsetY = double.Parse(sr.ReadLine());
                // These three delays are read as uint, while BlowingDealy1 and BlowingDealy2 below
                // are read as int. Text that is negative or too large for the type throws and ends
                // in the catch block.
                owner.ZAxisStackDealy = uint.Parse(sr.ReadLine());
                owner.ZAxisPcbDealy1 = uint.Parse(sr.ReadLine());
                owner.ZAxisPcbDealy2 = uint.Parse(sr.ReadLine());
                owner.CameraKey1 = uint.Parse(sr.ReadLine());
                owner.CameraKey2 = uint.Parse(sr.ReadLine());
                owner.PixelScaleX2 = double.Parse(sr.ReadLine());
                owner.PixelScaleY2 = double.Parse(sr.ReadLine());
                owner.CameraAngle1 = double.Parse(sr.ReadLine());
                owner.FeedBack = double.Parse(sr.ReadLine());
                owner.Nozzle1VisionX = double.Parse(sr.ReadLine());
                owner.Nozzle1VisionY = double.Parse(sr.ReadLine());
                owner.Nozzle2VisionX = double.Parse(sr.ReadLine());
                owner.Nozzle2VisionY = double.Parse(sr.ReadLine());
                owner.MarkVisionOffsetX = double.Parse(sr.ReadLine());

                owner.MarkVisionOffsetY = double.Parse(sr.ReadLine());
                owner.BlowingDealy1 = int.Parse(sr.ReadLine());
                owner.BlowingDealy2 = int.Parse(sr.ReadLine());
                owner.BackPrickOffsetX = double.Parse(sr.ReadLine());
                owner.BackPrickOffsetY = double.Parse(sr.ReadLine());
                // The array lengths here (4, 60, 10) must match those in SaveFile, or every later
                // line is read into the wrong field.
                for (uint i = 0; i < 4; i++)
                {
                    owner.Nozzle.X[i] = double.Parse(sr.ReadLine());
                    owner.Nozzle.Y[i] = double.Parse(sr.ReadLine());
                    owner.Nozzle.Z[i] = double.Parse(sr.ReadLine());
                }
                for (uint i = 0; i < 60; i++)
                {
                    owner.LeftAndBackStack.X[i] = double.Parse(sr.ReadLine());
                    owner.LeftAndBackStack.Y[i] = double.Parse(sr.ReadLine());
                    owner.LeftAndBackStack.Feed[i] = int.Parse(sr.ReadLine());
                    owner.LeftAndBackStack.Width[i] = int.Parse(sr.ReadLine());
                }
                for (uint i = 0; i < 10; i++)
                {
                    owner.IcStack.StartX[i] = double.Parse(sr.ReadLine());
                    owner.IcStack.StartY[i] = double.Parse(sr.ReadLine());
                    owner.IcStack.EndX[i] = double.Parse(sr.ReadLine());
                    owner.IcStack.EndY[i] = double.Parse(sr.ReadLine());
                    owner.IcStack.ArrayX[i] = int.Parse(sr.ReadLine());
                    owner.IcStack.ArrayY[i] = int.Parse(sr.ReadLine());
                }
            }
            catch (Exception)
            {
                // The same message is shown for every parse failure, so it does not tell which
                // line was wrong.
                new MyMessageBox(null, MyStrings.formatError, this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            finally
            {
                // Runs on success and after the catch, so the file is released in both cases.
                sr.Close();
            }

            // Only the fields this dialog shows are refreshed. The other values read from the file
            // are stored on owner without being displayed.
            textBoxHomeX.Text = owner.HomePosX.ToString("F2");
            textBoxHomeY.Text = owner.HomePosY.ToString("F2");
            textBoxVisionX.Text = owner.VisionX.ToString("F2");
            textBoxVisionY.Text = owner.VisionY.ToString("F2");
            textBoxVisionZ.Text = owner.VisionZ.ToString("F2");
            textBoxNozzleVisionZ.Text = owner.NozzleVisionZ.ToString("F2");
            textBoxDiscardCompPosX.Text = owner.DiscardCompPosX.ToString("F2");
            textBoxDiscardCompPosY.Text = owner.DiscardCompPosY.ToString("F2");
            textBoxVisionValueLow.Text = owner.VisionValueNozzle.ToString("F2");
            textBoxVisionValueHigh.Text = owner.VisionValueComp.ToString("F2");
            textBoxFeedBack.Text = owner.FeedBack.ToString("F2");
            textBoxMarkVisionOffsetX.Text = owner.MarkVisionOffsetX.ToString("F2");
            textBoxMarkVisionOffsetY.Text = owner.MarkVisionOffsetY.ToString("F2");
            // Rebuilds the camera lists so that the keys read from the file appear at index 0.
            LoadCameraKey();
        }
        /// <summary>
        /// Starts a measurement only from the None state, so clicks during a run have no effect.
        /// The timer then drives the steps.
        /// </summary>
        private void buttonVisionTest_Click(object sender, EventArgs e)
        {
            // Takes the controller from owner only once; later clicks reuse the stored reference.
            if (controler == null)
            {
                controler = owner.controler;
            }
            // Enabling the timer starts ticks every 10 ms, as set in the designer.
            if (VisionTestStateType.None == VisionTestState)
            {
                VisionTestState = VisionTestStateType.Stage1;
                timer.Enabled = true;
            }
        }
        /// <summary>
        /// Runs one step of the measurement per tick. A motion stage calls its controller command
        /// again on every tick until it returns Done, then advances. Stage5 and Stage6 alternate
        /// with Stage7 until VisionTestNum samples exist.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            switch (VisionTestState)
            {
                // Reaching None, after a run finishes or is aborted, stops the timer on the next
                // tick.
                case VisionTestStateType.None:
                    timer.Enabled = false;
                    break;
                // Stage1 sends ZAxis and A1Axis to 0 before any XY motion, so sample 0 is taken at
                // A1 = 0.
                case VisionTestStateType.Stage1:
                    if (controler.DPTP(ZAxis, A1Axis, 0, 0, CmdType.CMD_PTP_IMM) == CmdResultType.Done)
                    {
                        VisionTestState = VisionTestStateType.Stage2;
                    }
                    break;
                // Moves X and then Y to the camera position held on owner, one axis per stage.
                case VisionTestStateType.Stage2:
                    if (controler.SPTP(XAxis, owner.VisionX, CmdType.CMD_PTP_IMM) == CmdResultType.Done)
                    {
                        VisionTestState = VisionTestStateType.Stage3;
                    }
                    break;
                case VisionTestStateType.Stage3:
                    if (controler.SPTP(YAxis, owner.VisionY, CmdType.CMD_PTP_IMM) == CmdResultType.Done)
                    {
                        VisionTestState = VisionTestStateType.Stage4;
                    }
                    break;
                // Moves Z to the height used for nozzle vision before sampling starts.
                case VisionTestStateType.Stage4:
                    if (controler.SPTP(ZAxis, owner.NozzleVisionZ, CmdType.CMD_PTP_IMM) == CmdResultType.Done)
                    {
                        // Resets the sample index here so that every run fills the arrays from
                        // slot 0.
                        VisionTestCounter = 0;
                        VisionTestState = VisionTestStateType.Stage5;
                    }
                    break;
                // Waits a few ticks before each capture. If the counter is 0 it is set to 5 and
                // then decremented, and the capture happens on the tick where it reaches 0. That
                // is the 5th tick in this stage, about 50 ms at the 10 ms interval.
                case VisionTestStateType.Stage5:
                    // A nonzero counter left from an earlier tick continues to count down and is
                    // not restarted.
                    if (RunVisionDelayCounter == 0)
                    {
                        RunVisionDelayCounter = 5;
                    }
                    // After the capture the counter is 0 again, so the next visit to Stage5 starts
                    // a fresh 5-tick wait.
                    RunVisionDelayCounter--;
                    if (RunVisionDelayCounter == 0)
                    {
                        // The camera is triggered only when Camera1 exists, and the state then
                        // advances to Stage6. Without a camera the measurement ends with a message.
                        if (owner.mVision1.Camera1 != null)
                        {
                            // The cast truncates, so a nozzle threshold of 123.7 is passed as 123.
                            owner.mVision1.CompThreshold = (int)owner.VisionValueNozzle;
                            // Stores the heartbeat before triggering, so Stage6 can tell a new
                            // result by a changed value.
                            owner.HeartBeatBackup = owner.mVision1.HeartBeat;
                            // CheckNozzleRun is called once per sample; Stage6 then polls for its
                            // result.
                            owner.mVision1.CheckNozzleRun();
                            VisionTestState = VisionTestStateType.Stage6;
                        }
                        else
                        {
                            new MyMessageBox(null, MyStrings.labelNotConnectCamera, this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                            VisionTestState = VisionTestStateType.None;
                        }
                    }
                    break;
                // Waits, with no time limit, until the vision heartbeat differs from the stored
                // copy, then records that result as one sample.
                case VisionTestStateType.Stage6:
                    if (owner.HeartBeatBackup != owner.mVision1.HeartBeat)
                    {
                        // The component offsets CompOffsetW1 and CompOffsetH1 are stored as the X
                        // and Y of this sample.
                        VisionCenterX[VisionTestCounter] = owner.mVision1.CompOffsetW1;
                        VisionCenterY[VisionTestCounter] = owner.mVision1.CompOffsetH1;
                        VisionTestCounter++;
                        // With VisionTestNum = 8, samples 0 to 7 are taken; after the 8th the
                        // state goes to OK instead of rotating again.
                        if (VisionTestCounter >= VisionTestNum)
                        {
                            VisionTestState = VisionTestStateType.OK;
                        }
                        else
                        {
                            VisionTestState = VisionTestStateType.Stage7;
                        }
                    }
                    break;
                // Rotates A1 before the next capture. Sample n is taken at n·45 degrees, so the
                // samples cover 0, 45, …, 315.
                case VisionTestStateType.Stage7:
                    // 360 / VisionTestNum is integer division. With VisionTestNum = 8 the step is
                    // exactly 45; a count of 7 would give 51.
                    if (controler.SPTP(A1Axis, VisionTestCounter * (360 / VisionTestNum), CmdType.CMD_PTP_IMM) == CmdResultType.Done)
                    {
                        VisionTestState = VisionTestStateType.Stage5;
                    }
                    break;
                // All VisionTestNum slots are filled when this state is reached, so the average
                // covers only this run's samples.
                case VisionTestStateType.OK:
                    // The mean of the samples taken around a full turn of A1 is reported as the
                    // center point.
                    double x = VisionCenterX.Average();
                    double y = VisionCenterY.Average();

                    // The result is only shown, to two decimals. It is not stored on owner or in
                    // any text box.
                    new MyMessageBox(null, "心中点坐标:(" + x.ToString("F2") + "," + y.ToString("F2") + ")", this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                    VisionTestState = VisionTestStateType.None;
                    break;
            }
        }

        /// <summary>
        /// Stopping the timer and returning to None ensures no motion or vision step runs after the
        /// form closes. A later click then starts again from Stage1.
        /// </summary>
        private void SysParamEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer.Enabled = false;
            VisionTestState = VisionTestStateType.None;
        }

    }
}
