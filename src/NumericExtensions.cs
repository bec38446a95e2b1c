using System;
using System.ComponentModel;

namespace Telvinex.UtilsManaged
{
    public static class NumericExtensions
    {
        public static string ToDescriptionString(this Enum val)
        {
            // Only values matching a declared member have a field; without one or without a
            // Description attribute the result is empty.
            DescriptionAttribute[] attributes = (DescriptionAttribute[])val.GetType().GetField(val.ToString())
                                                                                        ?.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes != null && attributes.Length > 0 ? attributes[0].Description : string.Empty;
        }

        public static bool IsApproximatelyEqual(this double x, double y, double acceptableVariance = 0.001)
        {
            // Strict comparison: 1.0 and 1.0005 match, a gap equal to the variance does not.
            return Math.Abs(x - y) < acceptableVariance;
        }
    }
}
