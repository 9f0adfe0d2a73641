using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;//BinaryFormatter
using System.IO;

namespace SucfaceMount
{
    /// <summary>
    /// Settings that live for the whole program, stored in SystemParam.dat by binary serialization.
    /// </summary>
    [Serializable]
    public class SysParam
    {
        //Singleton Instance
        public static volatile SysParam Instance = null;

        /// <summary>
        /// Every construction replaces the shared instance, and so does every successful Load.
        /// </summary>
        public SysParam()
        {
            Instance = this;
        }

        public static void Load()
        {
            // OpenOrCreate makes a missing file come back as an empty one. Reading an empty stream
            // throws SerializationException, so a first run lands in the catch and starts from
            // defaults.
            Stream sFile = new FileStream("SystemParam.dat", FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read);
            try
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // The binder limits what the file may turn into. Any type other than SysParam
                // stops the read with SerializationException, which also leads to defaults.
                formatter.Binder = new SysParamBinder();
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
            // FileMode.Create truncates the old file before Serialize runs.
            FileStream fs = new FileStream("SystemParam.dat", FileMode.Create);
            BinaryFormatter formatter = new BinaryFormatter();
            try
            {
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
        /// Only the type name is compared and the assembly name is ignored, so the file still loads
        /// if the assembly identity changes.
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
