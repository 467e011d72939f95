using System;
using System.Data;

namespace NordeRix.Utilities
{
    public static class DtUtilities
    {
        /// <summary>The row's value in the column as T; the default of T for an empty cell.</summary>
        public static T GetRowValue<T>(DataRow row, string column)
        {
            object value = row[column];
            if (value == null || value == DBNull.Value)
            {
                return default(T);
            }
            return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T));
        }
    }
}
