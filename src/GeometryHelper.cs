/*
 * Converts coordinates between LKS and WGS latitude/longitude using transverse-Mercator-style
 * series. The ellipsoid semi-axes are scaled by 0.9998, the central meridian is 24°E and the false
 * easting is 500000 m. Both methods rebuild the same constants and overwrite their ref arguments
 * in place: x holds northing or latitude in degrees, and y holds easting or longitude in degrees.
 * No input range is checked.
 */
using System;

namespace Telvinex.UtilsManaged
{
    /// <summary>
    /// Klasė skirta metodams, operuojantiems su geometrija.
    /// </summary>
    public class GeometryHelper
    {
        /// <summary>
        /// Nuskaito LKS koordinates ir konvertuoja jas į WGS koordinates.
        /// </summary>
        public static void LKSToWGS(ref double x, ref double y)
        {
            double a = 6378137.0;
            double b = 6356752.3141;
            double falseNorthing = 0.0;
            double scaleFactor = 0.9998;
            // The axes are scaled by the scale factor first, so the meridian arc and the radii
            // below already include it.
            double ak = a * scaleFactor;
            double bk = b * scaleFactor;
            // This is the third flattening (a-b)/(a+b) of the scaled axes, used by the
            // meridian-arc series.
            double f = (ak - bk) / (ak + bk);
            string pvsq = "N";
            double pd = 0.0;
            double plmn = 0.0;
            double pls = 0.0;
            string rvsq = "E";
            double rd = 24.0;
            double rlmn = 0.0;
            double rls = 0.0;
            double falseEasting = 500000.00000;
            // Easting is taken relative to the central meridian, so an input y of 500000 gives e =
            // 0 and a longitude of exactly 24.
            double e = y - falseEasting;
            // The origin latitude is built from degrees, minutes and seconds. With all three at
            // zero and hemisphere N, pl is 0.
            double pl = 0;
            if (pvsq == "S")
                pl = -1 * (((pls / 60.0) + plmn) / 60.0 + pd);
            else
                pl = ((pls / 60.0) + plmn) / 60.0 + pd;
            // For the central meridian, ((0/60)+0)/60 + 24 gives rl = 24 degrees.
            double rl = 0;
            if (rvsq == "W")
                rl = -1 * (((rls / 60) + rlmn) / 60.0 + rd);
            else
                rl = ((rls / 60) + rlmn) / 60.0 + rd;
            double pphi = Math.PI * pl / 180;
            double rlambda = Math.PI * rl / 180;
            // The first guess at the footpoint latitude is the northing divided by the scaled
            // semi-major axis. mterm is then the meridian arc for that guess.
            double msum = (x - falseNorthing) / ak + pphi;
            double mterm = bk * (((1 + f + 5.0 / 4 * Math.Pow(f, 2) + 5.0 / 4 * Math.Pow(f, 3)) * (msum - pphi)) - ((3 * f + 3 * Math.Pow(f, 2) + 21.0 / 8 * Math.Pow(f, 3)) * Math.Sin(msum - pphi) * Math.Cos(msum + pphi)) + ((15.0 / 8 * Math.Pow(f, 2) + 15.0 / 8 * Math.Pow(f, 3)) * Math.Sin(2 * (msum - pphi)) * Math.Cos(2 * (msum + pphi))) - ((35.0 / 24) * Math.Pow(f, 3) * Math.Sin(3 * (msum - pphi)) * Math.Cos(3 * (msum + pphi))));
            // Two fixed correction steps each add the arc shortfall divided by ak, with no
            // convergence test. mnextterm after the second step is the footpoint latitude used
            // from here on.
            double mnextterm = (x - falseNorthing - mterm) / ak + msum;
            mterm = bk * (((1 + f + 5.0 / 4 * Math.Pow(f, 2) + 5.0 / 4 * Math.Pow(f, 3)) * (mnextterm - pphi)) - ((3 * f + 3 * Math.Pow(f, 2) + 21.0 / 8 * Math.Pow(f, 3)) * Math.Sin(mnextterm - pphi) * Math.Cos(mnextterm + pphi)) + ((15.0 / 8 * Math.Pow(f, 2) + 15.0 / 8 * Math.Pow(f, 3)) * Math.Sin(2 * (mnextterm - pphi)) * Math.Cos(2 * (mnextterm + pphi))) - ((35.0 / 24) * Math.Pow(f, 3) * Math.Sin(3 * (mnextterm - pphi)) * Math.Cos(3 * (mnextterm + pphi))));
            msum = mnextterm;
            mnextterm = (x - falseNorthing - mterm) / ak + msum;
            double esqrd = (Math.Pow(ak, 2) - Math.Pow(bk, 2)) / (Math.Pow(ak, 2));
            // f is reused here for the prime-vertical radius of curvature at the footpoint
            // latitude. rho is the meridional radius, and eta is their ratio minus one.
            f = ak / (Math.Sqrt((1 - (esqrd * (Math.Pow(Math.Sin(mnextterm), 2))))));
            double rho = f * (1 - esqrd) / (1 - (esqrd * Math.Pow(Math.Sin(mnextterm), 2)));
            double eta = f / rho - 1;
            // t1 to t3 are the latitude coefficients applied to even powers of e. t4 to t7 are the
            // longitude coefficients for odd powers.
            double t1 = Math.Tan(mnextterm) / (2 * f * rho);
            double t2 = Math.Tan(mnextterm) / (24 * rho * Math.Pow(f, 3)) * (5 + (3 * (Math.Pow(Math.Tan(mnextterm), 2))) + eta - (9 * (Math.Pow(Math.Tan(mnextterm), 2)) * eta));
            double t3 = Math.Tan(mnextterm) / (720 * rho * Math.Pow(f, 5)) * (61 + (90 * (Math.Pow(Math.Tan(mnextterm), 2))) + (45 * (Math.Pow(Math.Tan(mnextterm), 4))));
            double ln = mnextterm - (Math.Pow(e, 2) * t1) + (Math.Pow(e, 4) * t2) - (Math.Pow(e, 6) * t3);
            double t4 = Math.Pow(Math.Cos(mnextterm), -1) / f;
            double t5 = Math.Pow(Math.Cos(mnextterm), -1) / (6 * Math.Pow(f, 3)) * (f / rho + 2 * Math.Pow(Math.Tan(mnextterm), 2));
            double t6 = Math.Pow(Math.Cos(mnextterm), -1) / (120 * Math.Pow(f, 5)) * (5 + (28 * (Math.Pow(Math.Tan(mnextterm), 2))) + (24 * (Math.Pow(Math.Tan(mnextterm), 4))));
            double t7 = Math.Pow(Math.Cos(mnextterm), -1) / (5040 * Math.Pow(f, 7)) * (61 + ((662 * (Math.Pow(Math.Tan(mnextterm), 2))) + (1320 * (Math.Pow(Math.Tan(mnextterm), 4))) + (720 * (Math.Pow(Math.Tan(mnextterm), 6)))));
            double lt = rlambda + (e * t4) - (Math.Pow((e), 3) * t5) + (Math.Pow((e), 5) * t6) - (Math.Pow((e), 7) * t7);
            // Radians are converted back to degrees: x receives latitude and y receives longitude.
            x = ln * (180 / Math.PI);
            y = lt * (180 / Math.PI);
        }

        /// <summary>
        /// Nuskaito WGS koordinates ir konvertuoja jas į LKS koordinates.
        /// </summary>
        public static void WGSToLKS(ref double x, ref double y)
        {
            double a = 6378137.0;
            double b = 6356752.3141;
            double falseNorthing = 0.0;
            double scaleFactor = 0.9998;
            double ak = a * scaleFactor;
            double bk = b * scaleFactor;
            double f = (ak - bk) / (ak + bk);
            string pvsq = "N";
            double pd = 0.0;
            double plmn = 0.0;
            double pls = 0.0;
            string rvsq = "E";
            double rd = 24.0;
            double rlmn = 0.0;
            double rls = 0.0;
            double falseEasting = 500000.00000;
            double pl = 0;
            if (pvsq == "S")
                pl = -1 * (((pls / 60.0) + plmn) / 60.0 + pd);
            else
                pl = ((pls / 60.0) + plmn) / 60.0 + pd;
            double rl = 0;
            if (rvsq == "W")
                rl = -1 * (((rls / 60) + rlmn) / 60.0 + rd);
            else
                rl = ((rls / 60) + rlmn) / 60.0 + rd;
            double pphi = Math.PI * pl / 180;
            double rlambda = Math.PI * rl / 180;
            // Input x is read as latitude and y as longitude, both in degrees.
            double wgsLongRad = Math.PI * y / 180;
            double wgsLatRad = Math.PI * x / 180;
            // This is the same squared eccentricity as in LKSToWGS, written as 1 - b²/a².
            double esqrd = 1 - (Math.Pow(bk, 2) / Math.Pow(ak, 2));
            double nd = ak / (Math.Sqrt((1 - (esqrd * (Math.Pow(Math.Sin(wgsLatRad), 2))))));
            double rho = nd * (1 - esqrd) / (1 - (esqrd * Math.Pow(Math.Sin(wgsLatRad), 2)));
            double eta = nd / rho - 1;
            // m11, m12 and m13 multiply odd powers of the longitude offset to give easting. m7, m8
            // and m9 multiply even powers to give northing.
            double m13 = nd / 120 * Math.Pow(Math.Cos(wgsLatRad), 5) * (5 - (18 * (Math.Pow(Math.Tan(wgsLatRad), 2))) + (Math.Pow(Math.Tan(wgsLatRad), 4)) + (14 * eta) - (58 * (Math.Pow(Math.Tan(wgsLatRad), 2))) * eta);
            double m12 = nd / 6 * Math.Pow(Math.Cos(wgsLatRad), 3) * ((nd / rho) - Math.Pow(Math.Tan(wgsLatRad), 2));
            double m11 = nd * (Math.Cos(wgsLatRad));
            double m9 = nd / 720 * Math.Sin(wgsLatRad) * Math.Pow(Math.Cos(wgsLatRad), 5) * (61 - (58 * (Math.Pow(Math.Tan(wgsLatRad), 2))) + (Math.Pow(Math.Tan(wgsLatRad), 4)));
            double m8 = nd / 24 * Math.Sin(wgsLatRad) * Math.Pow(Math.Cos(wgsLatRad), 3) * (5 - (Math.Pow(Math.Tan(wgsLatRad), 2)) + (9 * eta));
            double m7 = nd / 2 * Math.Sin(wgsLatRad) * Math.Cos(wgsLatRad);
            // This is the meridian arc from the origin latitude to the input latitude, which forms
            // the base of the output northing.
            double mterm = bk * (((1 + f + 5.0 / 4 * Math.Pow(f, 2) + 5.0 / 4 * Math.Pow(f, 3)) * (wgsLatRad - pphi)) - ((3 * f + 3 * Math.Pow(f, 2) + 21.0 / 8 * Math.Pow(f, 3)) * Math.Sin(wgsLatRad - pphi) * Math.Cos(wgsLatRad + pphi)) + ((15.0 / 8 * Math.Pow(f, 2) + 15.0 / 8 * Math.Pow(f, 3)) * Math.Sin(2 * (wgsLatRad - pphi)) * Math.Cos(2 * (wgsLatRad + pphi))) - ((35.0 / 24) * Math.Pow(f, 3) * Math.Sin(3 * (wgsLatRad - pphi)) * Math.Cos(3 * (wgsLatRad + pphi)))) + falseNorthing;
            // Longitude offset from 24° E; a y of 24 gives n of 0, so y comes out as 500000.
            double n = wgsLongRad - rlambda;
            // As LKSToWGS reads them: y gets the false easting plus the east offset, x the meridian
            // arc plus the curvature terms, both in metres.
            y = falseEasting + (n * m11) + (Math.Pow(n, 3) * m12) + (Math.Pow(n, 5) * m13);
            x = mterm + (Math.Pow(n, 2) * m7) + (Math.Pow(n, 4) * m8) + (Math.Pow(n, 6) * m9);
        }
    }
}
