/*
 * Covers numeric and conversion helpers: typed reads from a data reader, LKS-94/WGS-84 coordinate
 * conversion, enum descriptions, approximate equality, culture-tolerant parsing and angle
 * conversion.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Xunit;

namespace Telvinex.UtilsManaged.Tests
{
    public class NumberTests
    {
        private enum Shape
        {
            /// <summary>
            /// Only Circle carries a Description, so Square checks the empty fallback.
            /// </summary>
            [Description("Round shape")]
            Circle,
            Square
        }

        [Fact]
        public void GetValueGivesDefaultForNullAndConvertsNullable()
        {
            DataTable table = new DataTable();
            table.Columns.Add("value", typeof(object));
            // The long is stored in an object column, so GetValue must convert it to int and to
            // int?.
            table.Rows.Add(5L);
            table.Rows.Add(DBNull.Value);
            using (DbDataReader reader = table.CreateDataReader())
            {
                reader.Read();
                Assert.Equal(5, reader.GetValue<int?>(0));
                Assert.Equal(5, reader.GetValue<int>(0));
                reader.Read();
                // DBNull becomes the type's default: 0 for int, null for int? and string.
                Assert.Equal(0, reader.GetValue<int>(0));
                Assert.Null(reader.GetValue<int?>(0));
                Assert.Null(reader.GetValue<string>(0));
            }
        }

        [Fact]
        public void CoordinatesConvertBothWays()
        {
            double x = 6061948.683;
            double y = 582510.367;
            GeometryHelper.LKSToWGS(ref x, ref y);
            Assert.Equal(54.6872, x, 6);
            Assert.Equal(25.2797, y, 6);

            GeometryHelper.WGSToLKS(ref x, ref y);
            // The round trip must restore the original metres to two decimals.
            Assert.Equal(6061948.683, x, 2);
            Assert.Equal(582510.367, y, 2);

            x = 6061948.683;
            // An easting of 500000 lies on the LKS-94 central meridian, so the longitude must come
            // out as exactly 24 degrees.
            y = 500000;
            GeometryHelper.LKSToWGS(ref x, ref y);
            Assert.Equal(24.0, y, 12);
        }

        [Fact]
        public void DescriptionTextOrEmpty()
        {
            Assert.Equal("Round shape", Shape.Circle.ToDescriptionString());
            Assert.Equal(string.Empty, Shape.Square.ToDescriptionString());
        }

        [Fact]
        public void ApproximateEqualityIsStrict()
        {
            Assert.True(1.0.IsApproximatelyEqual(1.0005));
            // A difference equal to the tolerance is not counted as equal. Only a strictly smaller
            // one is, as 0.4 shows.
            Assert.False(1.0.IsApproximatelyEqual(1.5, 0.5));
            Assert.True(1.0.IsApproximatelyEqual(1.4, 0.5));
        }

        [Fact]
        public void TryParseTakesPointOrComma()
        {
            double result;
            Assert.True(NumericHelper.TryParse("6061000,5", out result));
            Assert.Equal(6061000.5, result);
            Assert.True(NumericHelper.TryParse(" -1.5e2 ", out result));
            Assert.Equal(-150, result);
            // A string that uses both a comma and a point is rejected instead of being read with a
            // thousands separator.
            Assert.False(NumericHelper.TryParse("1,234.5", out result));
            Assert.False(NumericHelper.TryParse("x", out result));
            Assert.Equal(".", NumericHelper.NumberFormatInfoDecimalSeparatorPoint.NumberDecimalSeparator);
        }

        [Fact]
        public void AnglesConvert()
        {
            Assert.Equal(180, NumericHelper.RadiansToDegrees(Math.PI), 12);
            Assert.Equal(Math.PI / 2, NumericHelper.DegreesToRadians(90), 12);
            // The expected values fit 450 minus the input: 90 gives 360 and 0 gives 450. The
            // radians case fits 5π/2 minus the input.
            Assert.Equal(360, NumericHelper.CalculateDirectionAngleAsDegrees(90));
            Assert.Equal(450, NumericHelper.CalculateDirectionAngleAsDegrees(0));
            Assert.Equal(2 * Math.PI, NumericHelper.CalculateDirectionAngleAsRadians(Math.PI / 2), 12);
        }
    }
}
