using System;
using Telvinex.UtilsManaged;

namespace Telvinex.UtilsManaged.Example
{
    /// <summary>
    /// Converts an LKS-94 point (x northing, y easting, in metres) to WGS-84 latitude and longitude.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            double x;
            double y;
            if (args.Length != 2 || !NumericHelper.TryParse(args[0], out x) || !NumericHelper.TryParse(args[1], out y))
            {
                Console.WriteLine("Give an LKS-94 point as two numbers: x (northing) and y (easting) in metres.");
                return 1;
            }
            GeometryHelper.LKSToWGS(ref x, ref y);
            Console.WriteLine("WGS-84 latitude {0:F6}, longitude {1:F6}", x, y);
            return 0;
        }
    }
}
