/*
 * Constants and unit conversions shared by the parser, the orbit simulation, the Renamer and the
 * printers.
 */
using System;

namespace SystemReport
{
    static class Helper
    {
        /// <summary>
        /// Mass of the Earth in kg.
        /// </summary>
        public const double EARTH_MASS = 5.9722e24;

        public static double toRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        /// <summary>
        /// 1 AU = 149597870691 m, as the printers' 1.49597870691e8 km.
        /// </summary>
        public static double AUtoMeters(double au)
        {
            return au * 149597870691.0;
        }

        public static String ToRoman(int n)
        {
            int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            String[] numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            String s = "";
            for (int i = 0; i < values.Length; i++)
            {
                while (n >= values[i])
                {
                    s += numerals[i];
                    n -= values[i];
                }
            }
            return s;
        }

        /// <summary>
        /// Years of 365.25 days to seconds.
        /// </summary>
        public static double getOrbitalPeriodSeconds(double years)
        {
            return years * 365.25 * 24 * 60 * 60;
        }

        public static double getHoursSeconds(double hours)
        {
            return hours * 60 * 60;
        }

        /// <summary>
        /// Kelvin to degrees Fahrenheit.
        /// </summary>
        public static double getF(double kelvin)
        {
            return (kelvin - 273.15) * 9.0 / 5.0 + 32.0;
        }
    }
}
