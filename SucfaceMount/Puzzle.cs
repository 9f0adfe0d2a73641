namespace SucfaceMount
{
    //For mark
    public enum MarkModeType : int
    {
        NoMark = 0,
        Manual,
        Auto
    }
    public enum MarkShapeType : int
    {
        Round = 0,
        Rectangle,
        Irregular
    }
    /// <summary>
    /// Settings for fiducial marks: how they are found, their shape, whether to pause, and the
    /// camera exposure.
    /// </summary>
    public struct MarkType
    {
        public MarkModeType Mode;
        public MarkShapeType Shape;
        public bool IsAutoPause;
        public int Exposure;
    };

    //For nozzle
    public struct NozzleType
    {
        public double[] X;
        public double[] Y;
        public double[] Z;
    };

    //For ic stack
    public struct IcStackType
    {
        public double[] StartX;
        public double[] StartY;
        public double[] EndX;
        public double[] EndY;

        //for multi rows/cols
        public int[] ArrayX;
        public int[] ArrayY;
    };

    //For stack
    public struct StackType
    {
        //The max tape width is 100mm,so save me space
        public int[] Width; //Useless when tape is not special

        /// <summary>
        /// Stores a Y offset so that tape with one row and tape with two rows can be handled.
        /// </summary>
        public double[] PrickOffsetY;//1 or 2 rows in tape

        //For select
        public double[] X; //prick offset
        public double[] Y;

        //For mm
        public int[] Feed; //time's feeding
    };

    public struct OtherType
    {
        public double PCBThickness;
    }

    /// <summary>
    /// Per-panel mark data kept as parallel arrays, so each array must have the same length for
    /// every panel. The plain X and Y values are the positions set for the marks. The Measure
    /// values are filled in only by automatic marking.
    /// </summary>
    public struct PuzzleType
    {
        public bool[] IsMark1Used;
        public bool[] IsMark2Used;

        public double[] Mark1X;//used position,not measured
        public double[] Mark1Y;

        public double[] Mark1MeasureX;//measured position after auto mark,or we do not assign them at all
        public double[] Mark1MeasureY;

        public double[] Mark2X;
        public double[] Mark2Y;

        public double[] Mark2MeasureX;
        public double[] Mark2MeasureY;

        public double[] Angle1;
        public double[] Angle2;

        public double[] Scale;
    };
}
