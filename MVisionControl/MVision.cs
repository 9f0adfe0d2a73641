/*
 * Wraps a native vision library in a WinForms control that grabs camera frames and runs component,
 * nozzle or mark detection on a worker thread. Initialize opens two cameras, starts the worker and
 * then initializes the library with the template fields. CheckCompRun, CheckNozzleRun and
 * CheckMarkRun choose the detection type and wake the worker through a one-slot semaphore, gated
 * by goDone. The worker grabs a frame from Camera1 (component, nozzle) or Camera2 (mark) and
 * passes it to the library with the control's cached window handle and current size. It then
 * copies five result values into fields, which public properties scale by per-camera pixel
 * factors. GoDone and HeartBeat show when a pass has ended, and CheckCompStop or Release shut the
 * worker down.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;

namespace MVisionControl
{
    public class MVision : UserControl
    {
        /// <summary>
        /// Length of cirArray, which MVInitialize receives as the position template. TempDia is
        /// passed as a separate count and is not compared with this length here.
        /// </summary>
        private const int MaxTempSize = 100;
        /// <summary>
        /// Each instance of the control has its own semaphore, which wakes only its own worker, with
        /// a maximum count of 1. A Release while the count is already 1 throws
        /// SemaphoreFullException, so each request must be matched by the worker taking one WaitOne.
        /// </summary>
        private Semaphore sem = new Semaphore(0, 1);
        /// <summary>
        /// Held while the cameras are replaced or a frame is grabbed, so Initialize never disposes
        /// a camera the worker is using.
        /// </summary>
        private readonly object cameraLock = new object();

        #region 声明API
        /// <summary>
        /// Called at the end of Initialize with camNum, tempDia and cirArray as they stand then, so
        /// CamNum, TempDia and the contents of CirArray must be set before Initialize. The wrapper
        /// treats a return of zero as success.
        /// </summary>
        [DllImport("MVision.dll", EntryPoint = "Initialize", CallingConvention = CallingConvention.StdCall)] //初始化
        public static extern Int32 MVInitialize(int CamNum, int TempSize, double[] TempVal);
        /// <summary>
        /// Each of the three Check functions takes the frame pointer, the window handle and a
        /// target size. The worker passes the control's Width and Height and stores the int result
        /// in compSum.
        /// </summary>
        [DllImport("MVision.dll", EntryPoint = "CheckComp", CallingConvention = CallingConvention.StdCall)] //检测元件
        public static extern Int32 MVCheckComp(IntPtr Data, int hWnd, int DstWidth, int DstHeight);
        [DllImport("MVision.dll", EntryPoint = "CheckNozzle", CallingConvention = CallingConvention.StdCall)] //检测吸嘴
        public static extern Int32 MVCheckNozzle(IntPtr Data, int hWnd, int DstWidth, int DstHeight);
        [DllImport("MVision.dll", EntryPoint = "CheckMark", CallingConvention = CallingConvention.StdCall)] //检测基准点
        public static extern Int32 MVCheckMark(IntPtr Data, int hWnd, int DstWidth, int DstHeight, int MarkShape);

        /// <summary>
        /// The worker calls this right after the Check call in every case of its switch. It fills
        /// compWidth, compHeight, compOffsetW, compOffsetH and compOffsetA with unscaled values.
        /// </summary>
        [DllImport("MVision.dll", EntryPoint = "GetOffset", CallingConvention = CallingConvention.StdCall)] //读取检测结果
        public static extern void MVGetOffset(out double w, out double h, out double ow, out double oh, out double a);

        #region 算法参数设置或读取
        /// <summary>
        /// The worker sends compThreshold through this before every detection, so a change to
        /// CompThreshold takes effect on the next pass rather than at once.
        /// </summary>
        [DllImport("MVision.dll", EntryPoint = "SetThreshold", CallingConvention = CallingConvention.StdCall)] //阈值0-255
        public static extern void MVSetThreshold(int v);
        [DllImport("MVision.dll", EntryPoint = "SetCompAngle", CallingConvention = CallingConvention.StdCall)] //角度补偿
        public static extern void MVSetCompAngle(double a);
        [DllImport("MVision.dll", EntryPoint = "SetMarkVisionOffsetXY", CallingConvention = CallingConvention.StdCall)] //偏移补偿
        public static extern void MVSetMarkVisionOffsetXY(double x, double y);
        [DllImport("MVision.dll", EntryPoint = "CheckAvPos", CallingConvention = CallingConvention.StdCall)] //保存平均位置 板光用
        public static extern Int32 MVCheckAvPos(Int32 hWnd, Int32 CamNum, Int32 Width, Int32 Height);
        [DllImport("MVision.dll", EntryPoint = "CheckAvColor", CallingConvention = CallingConvention.StdCall)] //保存平均颜色 板光用
        public static extern Int32 MVCheckAvColor(Int32 hWnd, Int32 CamNum, Int32 Width, Int32 Height);

        [DllImport("MVision.dll", EntryPoint = "SetImgTemplateSize", CallingConvention = CallingConvention.StdCall)] //设置模板大小
        public static extern void SetImgTemplateSize(Int32 size);
        [DllImport("MVision.dll", EntryPoint = "GetImgTemplateSize", CallingConvention = CallingConvention.StdCall)] //读取模板大小
        public static extern void GetImgTemplateSize(out Int32 size);
        [DllImport("MVision.dll", EntryPoint = "SetImgTemplate", CallingConvention = CallingConvention.StdCall)] //设置模板
        public static extern void SetImgTemplate(Int32 size, double[] c);
        [DllImport("MVision.dll", EntryPoint = "GetImgTemplate", CallingConvention = CallingConvention.StdCall)] //读取模板
        public static extern void GetImgTemplate(double[] c);

        [DllImport("MVision.dll", EntryPoint = "SetThresLevel", CallingConvention = CallingConvention.StdCall)] //设置阈值
        public static extern void SetThresLevel(double t);
        [DllImport("MVision.dll", EntryPoint = "GetThresLevel", CallingConvention = CallingConvention.StdCall)] //读取阈值
        public static extern void GetThresLevel(out double t);

        [DllImport("MVision.dll", EntryPoint = "SetDistLevel", CallingConvention = CallingConvention.StdCall)] //设置均值过滤强度
        public static extern void SetDistLevel(double d);
        [DllImport("MVision.dll", EntryPoint = "GetDistLevel", CallingConvention = CallingConvention.StdCall)] //均值过滤强度
        public static extern void GetDistLevel(out double d);

        [DllImport("MVision.dll", EntryPoint = "SetFilterEn", CallingConvention = CallingConvention.StdCall)] //设置被动器件柔性容忍度
        public static extern void SetFilterEn(Boolean f);
        [DllImport("MVision.dll", EntryPoint = "GetFilterEn", CallingConvention = CallingConvention.StdCall)] //读取被动器件柔性容忍度
        public static extern void GetFilterEn(out Boolean f);

        [DllImport("MVision.dll", EntryPoint = "SetShowPosEn", CallingConvention = CallingConvention.StdCall)] //设置位置显示状态
        public static extern void SetShowPosEn(Boolean sp);
        [DllImport("MVision.dll", EntryPoint = "GetShowPosEn", CallingConvention = CallingConvention.StdCall)] //读取位置显示状态
        public static extern void GetShowPosEn(out Boolean sp);

        [DllImport("MVision.dll", EntryPoint = "SetColorRange", CallingConvention = CallingConvention.StdCall)] //设置颜色识别范围
        public static extern void SetColorRange(Int32 c, Int32 row, Int32 col);
        [DllImport("MVision.dll", EntryPoint = "GetColorRange", CallingConvention = CallingConvention.StdCall)] //读取颜色识别范围
        public static extern void GetColorRange(out Int32 c, Int32 row, Int32 col);

        [DllImport("MVision.dll", EntryPoint = "SetWhiteRate", CallingConvention = CallingConvention.StdCall)] //设置白色比例
        public static extern void SetWhiteRate(double w, Int32 i);
        [DllImport("MVision.dll", EntryPoint = "GetWhiteRate", CallingConvention = CallingConvention.StdCall)] //读取白色比例
        public static extern void GetWhiteRate(out Int32 w, Int32 i);
        
        [DllImport("MVision.dll", EntryPoint = "SetLengthTolerance", CallingConvention = CallingConvention.StdCall)] //设置长度容差
        public static extern void SetLengthTolerance(double l);
        [DllImport("MVision.dll", EntryPoint = "GetLengthTolerance", CallingConvention = CallingConvention.StdCall)] //读取长度容差
        public static extern void GetLengthTolerance(out double l);
        [DllImport("MVision.dll", EntryPoint = "SetAngleTolerance", CallingConvention = CallingConvention.StdCall)] //设置角度容差
        public static extern void SetAngleTolerance(double a);
        [DllImport("MVision.dll", EntryPoint = "GetAngleTolerance", CallingConvention = CallingConvention.StdCall)] //读取角度容差
        public static extern void GetAngleTolerance(out double a);
        [DllImport("MVision.dll", EntryPoint = "SetColorSelect", CallingConvention = CallingConvention.StdCall)] //设置颜色识别选择 0:颜色 1:列表 2:颜色列表都
        public static extern void SetColorSelect(Int32 c);
        
        
        [DllImport("MVision.dll", EntryPoint = "Release", CallingConvention = CallingConvention.StdCall)] //释放内存
        public static extern void MVRelease(); 

        #endregion

        #endregion

        #region 声明变量
        /// <summary>
        /// Read only by Initialize when it calls MVInitialize, so changing it later has no effect
        /// until Initialize runs again.
        /// </summary>
        private int camNum;    //摄像头相机编号
        private int answer;    //算法返回值
        private int tempDia;   //位置模板像素数
        private double[] cirArray = new double[MaxTempSize];  //位置模板
        private int matchCount;  //匹配次数
        /// <summary>
        /// The getters that hand out the template arrays raise these flags. They do so on every
        /// read, because the caller receives the live array and may edit it in place.
        /// </summary>
        private volatile bool paraPosChanged = false; //位置模板更改标志
        private volatile bool paraColChanged = false; //颜色模板更改标志
        private volatile bool paraWhtChanged = false; //白色比例更改标志
        private double thresLevel; //阈值
        private double distLevel;  //均值过滤
        private bool filterEn;     //被动器件柔性过滤
        private bool showPosEn;    //显示位置状态
        private int[,] colorRange = new int[5, 6];//颜色查找范围
        private double[] whiteRate = new double[4];//白色比例
        private double lengthTolerance;
        private double angleTolerance;
        private int colorSelect;
        #endregion

        #region 检测返回值
        private int compSum;
        #endregion

        #region 补偿参数
        private double compWidth;
        /// <summary>
        /// Per-camera factors applied by the CompWidth, CompHeight and CompOffset properties, and a
        /// value of 1 leaves results unscaled. Example: compWidth 150 with PixelScaleX1 0.02 gives
        /// CompWidth1 = 3.
        /// </summary>
        public double PixelScaleX1 = 1;
        public double PixelScaleY1 = 1;
        public double PixelScaleX2 = 1;
        public double PixelScaleY2 = 1;
        private double compHeight;
        private double compOffsetW;
        private double compOffsetH;
        private double compOffsetA;
        /// <summary>
        /// Its setter makes no native call. Its value reaches the library only when the worker
        /// calls MVSetThreshold at the start of each pass.
        /// </summary>
        private int compThreshold;
        private double compAngle1;
        private double markVisionOffsetX;
        private double markVisionOffsetY;
        /// <summary>
        /// Starts at -1, which is outside the 0, 1 and 2 listed on ModeShape. MVCheckMark receives
        /// the value unchanged.
        /// </summary>
        private int modeShape = -1;
        #endregion

        /// <summary>
        /// Flipped at the end of every worker pass, whatever the detection type. A caller can
        /// compare it with an earlier read to tell that a pass has finished.
        /// </summary>
        public bool HeartBeat;

        //检测类型
        public enum CheckVisionType { ComponentVision, NozzleVision, PCBVision }

        #region Windows 窗体设计器生成的代码
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Disposes the designer components. The worker is stopped by the Disposed handler wired in
        /// InitializeComponent, which fires during base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The default 600 by 400 size becomes the DstWidth and DstHeight passed to the library
        /// until the control is resized.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AutoScaleMode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Name = "MVisionControl";
            this.Size = new System.Drawing.Size(600, 400);
            this.Load += new System.EventHandler(this.MVisionControl_Load);
            this.Disposed += new EventHandler(MVisionControl_Disposed);
            this.ResumeLayout(false);

        }

        #endregion

        public int CamNum
        {
            get { return camNum; }
            set { camNum = value; }
        }

        public int Answer
        {
            get { return answer; }
            set { answer = value; }
        }

        public int MatchCount
        {
            get { return matchCount; }
        }

        //Template
        public int TempDia
        {
            get { return tempDia; }
            // Raises paraPosChanged. The new count reaches the library only through MVInitialize.
            set { paraPosChanged = true; tempDia = value; }
        }

        public double[] CirArray
        {
            get { paraPosChanged = true; return cirArray; }
        }

        public double ThresLevel
        {
            get { return thresLevel; }
            // Setters of this kind store the value and forward it to the library at once. The
            // getter returns the stored copy, not a value read back from the library.
            set { thresLevel = value; SetThresLevel(thresLevel); }
        }

        public double DistLevel
        {
            get { return distLevel; }
            set { distLevel = value; SetDistLevel(distLevel); }
        }

        public bool FilterEn
        {
            get { return filterEn; }
            set { filterEn = value; SetFilterEn(filterEn); }
        }

        public bool ShowPosEn
        {
            get { return showPosEn; }
            set { showPosEn = value; SetShowPosEn(showPosEn); }
        }

        public int[,] ColorRange     //颜色查询范围
        {
            get { paraColChanged = true; return colorRange; }
        }

        public double[] WhiteRate
        {
            get { paraWhtChanged = true; return whiteRate; }
        }

        public double LengthTolerance
        {
            get { return lengthTolerance; }
            set { lengthTolerance = value; SetLengthTolerance(lengthTolerance); }
        }

        public double AngleTolerance
        {
            get { return angleTolerance; }
            set { angleTolerance = value; SetAngleTolerance(angleTolerance); }
        }
        public int ColorSelect   //0:颜色 1:列表 2:颜色列表都
        {
            get { return colorSelect; }
            // Forwarded without any range check, so values other than 0, 1 or 2 go to the library
            // unchanged.
            set { colorSelect = value; SetColorSelect(colorSelect); }
        }
        public int CompSum   //返回结果
        {
            // Holds the return of the last Check call. The worker overwrites it on every pass,
            // including any value a caller has set.
            get { return compSum; }
            set { compSum = value; }
        }


        public double CompWidth1
        {
            get { return compWidth * PixelScaleX1; }
        }

        public double CompWidth2
        {
            get { return compWidth * PixelScaleX2; }
        }

        public double CompHeight1
        {
            get { return compHeight * PixelScaleY1; }
        }

        public double CompHeight2
        {
            get { return compHeight * PixelScaleY2; }
        }
        public double CompOffsetW1
        {
            get { return compOffsetW * PixelScaleX1; }
        }
        public double CompOffsetW2
        {
            get { return compOffsetW * PixelScaleX2; }
        }
        public double CompOffsetH1
        {
            get { return compOffsetH * PixelScaleY1; }
        }

        public double CompOffsetH2
        {
            get { return compOffsetH * PixelScaleY2; }
        }
        /// <summary>
        /// The angle has no pixel factor applied, unlike the width, height and offset properties.
        /// </summary>
        public double CompOffsetA
        {
            get { return compOffsetA; }
        }

        public int CompThreshold
        {
            get { return compThreshold; }
            set { compThreshold = value; }
        }

        public double CompAngle1
        {
            get { return compAngle1; }
            // Unlike CompThreshold, this value is sent to the library immediately and is not
            // resent on each pass.
            set { compAngle1 = value; MVSetCompAngle(compAngle1); }
        }

        public double MarkVisionOffsetX
        {
            get { return markVisionOffsetX; }
            // The library takes both offsets in one call, so setting X alone resends the stored Y.
            set { markVisionOffsetX = value; MVSetMarkVisionOffsetXY(markVisionOffsetX, markVisionOffsetY); }
        }

        public double MarkVisionOffsetY
        {
            get { return markVisionOffsetY; }
            set { markVisionOffsetY = value; MVSetMarkVisionOffsetXY(markVisionOffsetX, markVisionOffsetY); }
        }

        public int ModeShape  //识别的Mode, 0：矩形 1：圆形 2：1/4圆
        {
            get { return modeShape; }
            set { modeShape = value; }
        }
        /// <summary>
        /// Reading Handle creates the window handle here, and the value is cached as an int. The
        /// worker can then pass it to the library without touching the control's Handle property
        /// from its own thread.
        /// </summary>
        public MVision()
        {
            //初始化组件

            handle = Handle.ToInt32();
            InitializeComponent();
        }
        
        //组件初始化
        private void MVisionControl_Load(object sender, EventArgs e)
        {

        }
        #region 变量及对外接口
        private int handle;        //图形窗口句柄
        /// <summary>
        /// Written by the Check*Run methods on the caller's thread and read by the worker after it
        /// wakes. The worker uses whatever value is current when it reaches its switch.
        /// </summary>
        private CheckVisionType CheckVision = CheckVisionType.ComponentVision;


        

        
        public Camera Camera1;
        public Camera Camera2;

        private String cKey1;
        private String cKey2;
        /// <summary>
        /// Replaces both cameras under cameraLock so the worker cannot be grabbing from a camera
        /// while it is disposed. A camera whose Initialize returns false is left null, and
        /// detections needing it then run without a frame.
        /// </summary>
        public bool Initialize(String key1, String key2)
        {
            lock (cameraLock)
            {
                if (Camera1 != null) { Camera1.Dispose(); Camera1 = null; } //先释放资源
                if (Camera2 != null) { Camera2.Dispose(); Camera2 = null; } //先释放资源
                cKey1 = key1;

                Camera1 = new Camera();
                if (!Camera1.Initialize(cKey1, 960, 720, -8, 4770))
                {
                    Camera1 = null;
                }


                cKey2 = key2;
                Camera2 = new Camera();
                if (!Camera2.Initialize(cKey2, 960, 720, -6, 2770))
                {
                    Camera2 = null;
                }
            }

            // After CheckCompStop, CheckCompThread is null, so a new worker is created here. The
            // spin loop returns only once the thread is running.
            if (CheckCompThread == null)
            {
                CheckCompThread = new Thread(
                   new ThreadStart(this.Check)
                   );
                CheckCompThread.Start();
                while (!CheckCompThread.IsAlive) ;
            }
            else if (!CheckCompThread.IsAlive)
            {
                CheckCompThread.Start();
                while (!CheckCompThread.IsAlive) ;
            }

            // The worker stays blocked until the semaphore is released. If a Check*Run call came
            // before Initialize, the semaphore is already released and the new worker runs one
            // pass straight away.
            return (MVInitialize(camNum, tempDia, cirArray) == 0);
        }

        /// <summary>
        /// True while the worker is idle. A Check*Run call sets it false and the worker sets it
        /// true when its pass ends. It is writable from outside, and Check*Run wakes the worker
        /// only when it reads true.
        /// </summary>
        private bool goDone = true;
        public bool GoDone
        {
            get { return goDone; }
            set { goDone = value; }
        }
        
        /// <summary>
        /// The type is set before goDone is tested. A call made while a pass runs does not queue
        /// another pass; it only changes CheckVision, which matters only if the worker has not yet
        /// reached its switch. The goDone test keeps Release from being called while the semaphore
        /// count is already 1.
        /// </summary>
        public void CheckCompRun()
        {
            CheckVision = CheckVisionType.ComponentVision;
            if (goDone) 
            {
                goDone = false;
                sem.Release();
            }
        }

        /// <summary>
        /// Same gate as CheckCompRun, and nozzle detection also grabs from Camera1.
        /// </summary>
        public void CheckNozzleRun()
        {
            CheckVision = CheckVisionType.NozzleVision;
            if (goDone) 
            {
                goDone = false;
                sem.Release();
            }
        }

        /// <summary>
        /// Same gate again. Mark detection is the only type that uses Camera2 and ModeShape.
        /// </summary>
        public void CheckMarkRun()
        {
            CheckVision = CheckVisionType.PCBVision;
            if (goDone) 
            {
                goDone = false;
                sem.Release();
            }
        }
        #endregion

        #region 内部函数实现
        private Thread CheckCompThread;
        /// <summary>
        /// Set by CheckCompStop and read by the worker after each wake. Being volatile lets the
        /// worker thread see the write.
        /// </summary>
        private volatile bool _CheckCompStop = false;
        /// <summary>
        /// Frame pointer from the latest grab, kept until the start of the next pass. It stays zero
        /// when no frame was grabbed.
        /// </summary>
        private IntPtr m_ip = IntPtr.Zero;
        /// <summary>
        /// Worker loop. It sleeps on the semaphore, runs one detection of the type last
        /// chosen by a Check*Run call, stores the raw pixel results, then sets goDone so the next
        /// request can be accepted. It exits only when _CheckCompStop is set and the semaphore is
        /// released.
        /// </summary>
        private void Check()
        {
            while (!_CheckCompStop)
            {
               
                // Blocks until a Check*Run call or CheckCompStop releases the semaphore. The stop
                // flag is tested right after, so a wake meant for stopping never runs a detection.
                sem.WaitOne();
                if (_CheckCompStop) break;
                // The previous pass's frame is freed only here, so the last frame stays allocated
                // between passes. Freeing a zero pointer does nothing.
                Marshal.FreeCoTaskMem(m_ip);
                m_ip = IntPtr.Zero;
                switch (CheckVision)
                {
                    case CheckVisionType.ComponentVision:


                        lock (cameraLock)
                        {
                            // If Camera1 is null, m_ip stays zero and the detection below still
                            // runs with IntPtr.Zero.
                            if (Camera1 != null) 
                            {
                                m_ip = Camera1.QueryFrame();
                                // A zero frame disposes and drops the camera. Later passes skip
                                // grabbing, and only Initialize brings the camera back.
                                if (m_ip == IntPtr.Zero) { Camera1.Dispose(); Camera1 = null; } 
                            }
                        }
                        
                        MVSetThreshold(compThreshold);
                        // Width and Height are the control's current size, read from the worker
                        // thread on each pass.
                        compSum = MVCheckComp(m_ip, handle, Width, Height);
                        // goDone is set true only after this call returns, so a caller that waits
                        // for GoDone reads fields written in this pass.
                        MVGetOffset(out compWidth, out compHeight, out compOffsetW, out compOffsetH, out compOffsetA);


                        break;
                    case CheckVisionType.NozzleVision:

                        lock (cameraLock)
                        {
                            if (Camera1 != null)
                            {
                                m_ip = Camera1.QueryFrame();
                                if (m_ip == IntPtr.Zero) { Camera1.Dispose(); Camera1 = null; }
                            }
                        }

                        MVSetThreshold(compThreshold);
                        compSum = MVCheckNozzle(m_ip, handle, Width, Height);
                        MVGetOffset(out compWidth, out compHeight, out compOffsetW, out compOffsetH, out compOffsetA);

                        break;

                    case CheckVisionType.PCBVision:

                        lock (cameraLock)
                        {
                            // Mark detection grabs from Camera2. A zero frame drops it the same
                            // way Camera1 is dropped above.
                            if (Camera2 != null)
                            {
                                m_ip = Camera2.QueryFrame();
                                if (m_ip == IntPtr.Zero) { Camera2.Dispose(); Camera2 = null; }
                            }
                        }
                        MVSetThreshold(compThreshold);
                        // If ModeShape was never set, its default of -1 is passed as the mark
                        // shape.
                        compSum = MVCheckMark(m_ip, handle, Width, Height, ModeShape);
                        MVGetOffset(out compWidth, out compHeight, out compOffsetW, out compOffsetH, out compOffsetA);
                        break;
                }
                // A CheckVision value matching none of the three cases skips detection but still
                // flips HeartBeat and reopens goDone.
                HeartBeat = !HeartBeat;
                goDone = true;
            }
            // Clearing the flag on exit lets the next worker, started by Initialize, run its loop
            // instead of leaving at once.
            _CheckCompStop = false;
        }

        /// <summary>
        /// Sets the flag, wakes the worker so it can see it, and waits with Join for the loop to
        /// end. Setting CheckCompThread to null makes the next Initialize build a new thread.
        /// </summary>
        public void CheckCompStop()
        {
            if (CheckCompThread != null && CheckCompThread.IsAlive)
            {
                _CheckCompStop = true;
                sem.Release();
                CheckCompThread.Join();
                //线程销毁
                CheckCompThread.Abort();
                CheckCompThread = null;
            }
        }

        /// <summary>
        /// The worker is a foreground thread by default. Stopping it here keeps a disposed control
        /// from leaving behind a thread blocked on the semaphore, which would keep the process
        /// running.
        /// </summary>
        private void MVisionControl_Disposed(object sender, EventArgs e)
        {
            CheckCompStop();
        }

        /// <summary>
        /// Stops the worker first, so no pass is grabbing frames or calling the library while
        /// MVRelease runs. The cameras are then disposed outside cameraLock, which relies on the
        /// worker having ended.
        /// </summary>
        public void Release()
        {
            CheckCompStop();
            MVRelease();
            if (Camera1 != null) { Camera1.Dispose(); Camera1 = null; }
            if (Camera2 != null) { Camera2.Dispose(); Camera2 = null; }
        }
        #endregion
    }
}
