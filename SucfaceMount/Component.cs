/*
 * Holds the settings for one placement entry as plain read/write properties, with no checks or
 * conversions on what is stored: identity text, board position and angle, height, speed, feeder
 * and nozzle choice, and vision and check options. The constructor fills in defaults, and it takes
 * the default vision type from the localized string table.
 */
using System.Text;
using System.Resources;

namespace SucfaceMount
{
    class Component
    {
        private string designator;
        private string footprint;
        private string comment;
        private string layer;
        private double midX;
        private double midY;
        private double rotation; //angle
        /// <summary>
        /// Speed is kept as text, not as a number, so the constructor's default is the string
        /// "100".
        /// </summary>
        private string speed;
        private double height;//Z coordinate
        private string visionType;
        private bool isPressureCheck;

        /// <summary>
        /// The nozzle and stack choices are stored as text keys, not indexes.
        /// </summary>
        private string nozzleNum;
        private string stackNum;

        private string explanation;
        private bool isSMD;

        /// <summary>
        /// Each Component creates its own ResourceManager over MyStrings, and only the constructor
        /// uses it, to fill in the default vision type.
        /// </summary>
        private ResourceManager LocStrings = new ResourceManager(typeof(MyStrings)); //Localized resource
        
        public string Designator
        {
            set
            {
                designator = value;
            }
            get
            {
                return designator;
            }
        }

        public string Footprint
        {
            set
            {
                footprint = value;
            }
            get
            {
                return footprint;
            }
        }

        public string Comment
        {
            set
            {
                comment = value;
            }
            get
            {
                return comment;
            }
        }

        public string Layer
        {
            set
            {
                layer = value;
            }
            get
            {
                return layer;
            }
        }

        public double MidX
        {
            set
            {
                midX = value;
            }
            get
            {
                return midX;
            }
        }

        public double MidY
        {
            set
            {
                midY = value;
            }
            get
            {
                return midY;
            }
        }

        public double Rotation
        {
            set
            {
                rotation = value;
            }
            get
            {
                return rotation;
            }
        }

        public string Speed
        {
            set
            {
                speed = value;
            }
            get
            {
                return speed;
            }
        }

        public double Height
        {
            set
            {
                height = value;
            }
            get
            {
                return height;
            }
        }

        public string VisionType
        {
            set
            {
                visionType = value;
            }
            get
            {
                return visionType;
            }
        }

        public bool IsPressureCheck
        {
            set
            {
                isPressureCheck = value;
            }
            get
            {
                return isPressureCheck;
            }
        }

        public string NozzleNum
        {
            set
            {
                nozzleNum = value;
            }
            get
            {
                return nozzleNum;
            }
        }

        public string StackNum
        {
            set
            {
                stackNum = value;
            }
            get
            {
                return stackNum;
            }
        }

        public string Explanation
        {
            set
            {
                explanation = value;
            }
            get
            {
                return explanation;
            }
        }

        public bool IsSMD
        {
            set
            {
                isSMD = value;
            }
            get
            {
                return isSMD;
            }
        }

        /// <summary>
        /// The constructor does not set Footprint, Layer, Height or IsPressureCheck. A new entry
        /// therefore has a null footprint and layer, a height of 0 and pressure check off until a
        /// caller assigns them.
        /// </summary>
        public Component()
        {
            designator = "";
            comment = "";

            nozzleNum = "1";//default
            stackNum = "L1";
            midX = 0;
            midY = 0;
            rotation = 0; //angle
            speed = "100";//defaul ml/100

            // The default vision type is whatever text the current UI culture gives for this key,
            // so its value differs between cultures and is not a fixed constant.
            visionType = LocStrings.GetString("displaygridViewFileVisionsNone");
            explanation = "";
            // New entries count as SMD unless a caller clears the flag.
            isSMD = true;
        }
    }
}
