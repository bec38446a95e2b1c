using System;
using System.Data;
using System.Data.Common;

namespace Telvinex.UtilsManaged
{
    public static class DataExtensions
    {
        /// <summary>
        /// Convenience method for retrieving database values. Return default(T) if value is DBNull. Also performs converting for Nullable types.
        /// </summary>
        public static T GetValue<T>(this DbDataReader dr, int ordinal)
        {
            object value = dr.GetValue(ordinal);
            // A database null yields default(T): null for reference and nullable types, zero for
            // int.
            if (value == DBNull.Value)
                return default(T);

            // handle case where T is nullable (Nullable<>)
            Type type = typeof(T);
            // Convert.ChangeType cannot target Nullable<>, so a long 5 read as int? is converted
            // to int first.
            Type underlyingType = Nullable.GetUnderlyingType(type);
            if (underlyingType != null)
                return (T)Convert.ChangeType(value, underlyingType);
            return (T)Convert.ChangeType(value, type);
        }
    }
}
