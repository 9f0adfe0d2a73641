/*
 * Turns double buffering of a DataGridView on or off by setting its non-public DoubleBuffered
 * property through reflection.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace SucfaceMount
{
    public static class ClassExtensions
    {
        public static void SetDoubleBuffered(this DataGridView datagrid, bool opened)
        {
            Type t = datagrid.GetType();
            // DoubleBuffered is protected, so it is looked up with non-public binding flags.
            PropertyInfo propertyInfo = t.GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            propertyInfo.SetValue(datagrid, opened, null);
        }
    } 
}
