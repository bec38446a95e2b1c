/*
 * Parses decimals written with either a comma or a point, and converts between radians, degrees
 * and a direction angle.
 */
using System;
using System.Globalization;

namespace Telvinex.UtilsManaged
{
    public class NumericHelper
    {
        private static NumberFormatInfo _numberFormatInfoDecimalSeparatorPoint;

        public static NumberFormatInfo NumberFormatInfoDecimalSeparatorPoint
        {
            get
            {
                // Built once, on first read, from a clone of the installed UI culture so that
                // culture's own format is left untouched. Only the decimal separator is forced to
                // a point.
                if (_numberFormatInfoDecimalSeparatorPoint == null)
                {
                    _numberFormatInfoDecimalSeparatorPoint =
                        (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();
                    _numberFormatInfoDecimalSeparatorPoint.NumberDecimalSeparator = ".";
                }
                return _numberFormatInfoDecimalSeparatorPoint;
            }
        }

        public static bool TryParse(string s, out double result)
        {
            // Commas become points before parsing, so "1,5" and "1.5" both give 1.5. A null s
            // throws.
            return Double.TryParse(s.Replace(',', '.'), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
              NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent,
              NumberFormatInfoDecimalSeparatorPoint, out result);
        }

        public static double RadiansToDegrees(double radians)
        {
            return (radians / Math.PI) * 180;
        }

        public static double DegreesToRadians(double degrees)
        {
            return (degrees / 180) * Math.PI;
        }

        public static double CalculateDirectionAngleAsRadians(double radians)
        {
            return DegreesToRadians(CalculateDirectionAngleAsDegrees(RadiansToDegrees(radians)));
        }

        public static double CalculateDirectionAngleAsDegrees(double degrees)
        {
            // Reflects the angle about 90 and adds 360, with no wrapping: 0 gives 450, 90 gives
            // 360 and 180 gives 270.
            return -(degrees - 90) + 360;
        }
    }
}
