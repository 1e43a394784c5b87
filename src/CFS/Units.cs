using System;
using System.Globalization;

namespace LORVIVIO.CFS
{
    /// <summary>
    /// Formats values for the trace in kips, inches and ksi. Each takes the value and, optionally,
    /// the number of significant figures (0 takes four), whether to append the unit (yes), a .NET
    /// numeric format that replaces the default when not empty, a width to pad the number to on
    /// the left (0 leaves it) and a fixed number of decimals (0 leaves the significant figures in
    /// charge).
    /// </summary>
    internal static class Units
    {
        public static string DisplayLen1(float Value, short Digits = 0, bool ShowUnit = true, string Format = "", short Width = 0, short Decimals = 0)
        {
            return Display(Value, Digits, Format, Width, Decimals) + Unit(ShowUnit, "in");
        }

        public static string DisplayLen2(float Value, short Digits = 0, bool ShowUnit = true, string Format = "", short Width = 0, short Decimals = 0)
        {
            return Display(Value, Digits, Format, Width, Decimals) + Unit(ShowUnit, "in^2");
        }

        public static string DisplayLen3(float Value, short Digits = 0, bool ShowUnit = true, string Format = "", short Width = 0, short Decimals = 0)
        {
            return Display(Value, Digits, Format, Width, Decimals) + Unit(ShowUnit, "in^3");
        }

        public static string DisplayLen6(float Value, short Digits = 0, bool ShowUnit = true, string Format = "", short Width = 0, short Decimals = 0)
        {
            return Display(Value, Digits, Format, Width, Decimals) + Unit(ShowUnit, "in^6");
        }

        public static string DisplayStress(float Value, short Digits = 0, bool ShowUnit = true, string Format = "", short Width = 0, short Decimals = 0)
        {
            return Display(Value, Digits, Format, Width, Decimals) + Unit(ShowUnit, "ksi");
        }

        public static string DisplayForce(float Value, short Digits = 0, bool ShowUnit = true, string Format = "", short Width = 0, short Decimals = 0)
        {
            return Display(Value, Digits, Format, Width, Decimals) + Unit(ShowUnit, "k");
        }

        public static string DisplayMoment(float Value, short Digits = 0, bool ShowUnit = true, string Format = "", short Width = 0, short Decimals = 0)
        {
            return Display(Value, Digits, Format, Width, Decimals) + Unit(ShowUnit, "k-in");
        }

        /// <summary>An angle given in radians, shown in degrees.</summary>
        public static string DisplayAngle(float Value, short Digits = 0, bool ShowUnit = true, string Format = "", short Width = 0, short Decimals = 0)
        {
            return Display(Value * 180.0 / Math.PI, Digits, Format, Width, Decimals) + Unit(ShowUnit, "deg");
        }

        public static string DisplayBimoment(float Value, short Digits = 0, bool ShowUnit = true, string Format = "", short Width = 0, short Decimals = 0)
        {
            return Display(Value, Digits, Format, Width, Decimals) + Unit(ShowUnit, "k-in^2");
        }

        /// <summary>A value without a unit.</summary>
        public static string DisplayNone(float Value, string Format = "", short Width = 0, short Decimals = 0)
        {
            return Display(Value, 0, Format, Width, Decimals);
        }

        private static string Unit(bool ShowUnit, string unit)
        {
            return ShowUnit ? " " + unit : string.Empty;
        }

        private static string Display(double value, short digits, string format, short width, short decimals)
        {
            string text;
            if (!string.IsNullOrEmpty(format))
            {
                text = value.ToString(format, CultureInfo.InvariantCulture);
            }
            else
            {
                // Rounds to the significant figures asked for, never in exponent form: 1234.5
                // shows as 1235 and 0.012345 as 0.01235.
                int places = decimals;
                if (decimals <= 0 && value != 0.0)
                {
                    places = (digits > 0 ? digits : 4) - 1 - (int)Math.Floor(Math.Log10(Math.Abs(value)));
                }
                places = Math.Max(0, Math.Min(15, places));
                text = Math.Round(value, places, MidpointRounding.AwayFromZero).ToString("0.###############", CultureInfo.InvariantCulture);
            }
            return text.PadLeft(width);
        }
    }
}
