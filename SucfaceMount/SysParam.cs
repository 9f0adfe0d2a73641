/*
 * Keeps the machine-wide settings in one serializable object reached through the static Instance,
 * and stores it in a binary file in the working directory. Instance stays null until Load runs or
 * a SysParam is constructed. Load reads the file, or falls back to a fresh object with default
 * values when the file is empty or holds anything but this type. Save writes whatever Instance
 * currently holds back over the same file.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;//BinaryFormatter
using System.IO;

namespace SucfaceMount
{
    [Serializable]
    public class SysParam
    {
        //Singleton Instance
        public static volatile SysParam Instance = null;

        //Parameters, as MainForm names them; primitive values and arrays only (SysParamBinder)
        public uint macAdd1, macAdd2, ipAdd, ipPort;
        public double HomePosX, HomePosY, VisionX, VisionY, VisionOffsetX, VisionOffsetY;
        public double LeftPrickOffsetX, LeftPrickOffsetY, BackPrickOffsetX, BackPrickOffsetY;
        public double DiscardCompPosX, DiscardCompPosY;
        public double ZAxisNozzleDownPCBPos, ZAxisNozzleDownStackPos, ZAxisNozzleDownFrontStackPos;
        public double ZAxisNozzleDownDiscardPos, ZAxisPrickDownPos;
        public bool DoubleVisionCheck, PressureCheckTotal;
        /// <summary>
        /// The pixel scales start at 1 only in a newly constructed object. A deserialized object
        /// takes them from the file, because BinaryFormatter runs neither field initializers nor
        /// constructors.
        /// </summary>
        public double PixelScaleX1 = 1, PixelScaleY1 = 1, PixelScaleX2 = 1, PixelScaleY2 = 1;
        public double VisionZ, NozzleVisionZ, VisionValueNozzle, VisionValueComp;
        public double NozzleOffsetX, NozzleOffsetY, CameraAngle1, FeedBack;
        public uint ZAxisStackDealy, ZAxisPcbDealy1, ZAxisPcbDealy2, CameraKey1, CameraKey2;
        public double Nozzle1VisionX, Nozzle1VisionY, Nozzle2VisionX, Nozzle2VisionY;
        public double MarkVisionOffsetX, MarkVisionOffsetY;
        public int BlowingDealy1, BlowingDealy2;
        /// <summary>
        /// These lengths give capacity for 4 nozzles, 60 stacks and 10 IC stacks. An object read
        /// from a file keeps the array lengths that were stored in it.
        /// </summary>
        public double[] NozzleX = new double[4], NozzleY = new double[4], NozzleZ = new double[4];
        public double[] StackX = new double[60], StackY = new double[60];
        public int[] StackFeed = new int[60], StackWidth = new int[60];
        public double[] IcStackStartX = new double[10], IcStackStartY = new double[10];
        public double[] IcStackEndX = new double[10], IcStackEndY = new double[10];
        public int[] IcStackArrayX = new int[10], IcStackArrayY = new int[10];

        /// <summary>
        /// Every construction replaces the shared Instance, and the fallback in Load depends on
        /// this.
        /// </summary>
        public SysParam()
        {
            Instance = this;
        }

        public static void Load()
        {
            // OpenOrCreate turns a missing file into an empty one. Deserializing an empty stream
            // throws SerializationException, so a first run ends up in the default branch.
            Stream sFile = new FileStream("SystemParam.dat", FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read);
            try
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new SysParamBinder();
                // Instance is assigned here explicitly because deserialization bypasses the
                // constructor that would otherwise set it.
                Instance = (SysParam)formatter.Deserialize(sFile);//deserialize
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                //If old file is invalid,create new one
                Instance = new SysParam();
            }
            finally
            {
                sFile.Close();
            }
        }

        public static void Save()
        {
            // FileMode.Create truncates any existing file before the new data is written.
            FileStream fs = new FileStream("SystemParam.dat", FileMode.Create);
            BinaryFormatter formatter = new BinaryFormatter();
            try
            {
                // A SerializationException is caught and ignored, so the caller gets no sign of
                // it. Other exceptions, such as IO errors, propagate after the finally block
                // closes the stream.
                formatter.Serialize(fs, Instance);//serialize
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
            }
            finally
            {
                fs.Close();
            }
        }
    }

    //Only lets the parameter type itself be read back from the file
    sealed class SysParamBinder : SerializationBinder
    {
        /// <summary>
        /// Called for each type name found in the stream. Any name other than SysParam's full name
        /// throws SerializationException, which Load catches and answers with default settings.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(SysParam).FullName)
            {
                return typeof(SysParam);
            }

            throw new SerializationException("Unexpected type: " + typeName);
        }
    }
}
