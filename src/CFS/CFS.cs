using System;

namespace LORVIVIO.CFS
{
    /// <summary>
    /// Shared state and helpers: the calculation trace, its switches, specification codes and the
    /// licence check.
    /// </summary>
    internal static class CFS
    {
        /// <summary>Readable trace of the last CalcStrength or CalcEffProperties.</summary>
        public static string strTrace = string.Empty;
        public static bool blnTraceEffProp;
        public static bool blnTraceColdWork;

        // Editions of the codes from 2 on, five codes (US ASD, US LRFD, Mex ASD, Mex LRFD, Can LSD)
        // each.
        private static readonly short[] Years = { 2001, 2004, 2007, 2010, 2012, 2016, 2018, 2022 };

        /// <summary>The least of two to ten values.</summary>
        public static double Min(double v1, double v2, double v3 = double.MaxValue, double v4 = double.MaxValue, double v5 = double.MaxValue, double v6 = double.MaxValue, double v7 = double.MaxValue, double v8 = double.MaxValue, double v9 = double.MaxValue, double v10 = double.MaxValue)
        {
            return Math.Min(Math.Min(Math.Min(Math.Min(v1, v2), Math.Min(v3, v4)), Math.Min(Math.Min(v5, v6), Math.Min(v7, v8))), Math.Min(v9, v10));
        }

        /// <summary>The greatest of two to ten values.</summary>
        public static double Max(double v1, double v2, double v3 = double.MinValue, double v4 = double.MinValue, double v5 = double.MinValue, double v6 = double.MinValue, double v7 = double.MinValue, double v8 = double.MinValue, double v9 = double.MinValue, double v10 = double.MinValue)
        {
            return Math.Max(Math.Max(Math.Max(Math.Max(v1, v2), Math.Max(v3, v4)), Math.Max(Math.Max(v5, v6), Math.Max(v7, v8))), Math.Max(v9, v10));
        }

        /// <summary>Edition year of a code; codes 0 and 1 are the 1999 edition.</summary>
        public static short SpecYear(short Spec)
        {
            if (Spec < 2)
            {
                return 1999;
            }
            return Years[(Spec - 2) / 5];
        }

        public static bool IsSpec1999(short Spec) { return SpecYear(Spec) == 1999; }
        public static bool IsSpec2001(short Spec) { return SpecYear(Spec) == 2001; }
        public static bool IsSpec2004(short Spec) { return SpecYear(Spec) == 2004; }
        public static bool IsSpec2007(short Spec) { return SpecYear(Spec) == 2007; }
        public static bool IsSpec2010(short Spec) { return SpecYear(Spec) == 2010; }
        public static bool IsSpec2012(short Spec) { return SpecYear(Spec) == 2012; }
        public static bool IsSpec2016(short Spec) { return SpecYear(Spec) == 2016; }
        public static bool IsSpec2018(short Spec) { return SpecYear(Spec) == 2018; }
        public static bool IsSpec2022(short Spec) { return SpecYear(Spec) == 2022; }

        /// <summary>True for the Canadian codes, the fifth of each edition.</summary>
        public static bool IsSpecCan(short Spec)
        {
            return Spec >= 2 && (Spec - 2) % 5 == 4;
        }

        /// <summary>True for the limit states design codes, which are the Canadian ones.</summary>
        public static bool IsSpecLSD(short Spec)
        {
            return IsSpecCan(Spec);
        }

        /// <summary>Asks the licence server whether the library may run.</summary>
        public static bool CheckLicense()
        {
            return LicenseServer.IsLicenseAvailable();
        }
    }
}
