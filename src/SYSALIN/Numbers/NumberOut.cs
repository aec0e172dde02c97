/*
 * Formats signed 64-bit amounts either with digit grouping or shortened with an L, M or B suffix.
 */
namespace SYSALIN.Numbers
{
    using System;

    internal static class NumberOut
    {    

        const int L = 100000;
        const int M = 1000000;
        const int B = 1000000000;


        public static string ToNormal(Int64 value)
        {
            return string.Format("{0:N0}", value);
        }

        public static string ToLMB(Int64 value)
        {
            if (value < 0) return ToNormal(value);
            double result = 0;
            string suffix = string.Empty;

            // Thresholds are checked largest first, and L counts 100,000s. For example, 2,345,678
            // becomes 2.345678, rounds to 2.35 and prints 2.35M, while 150,000 prints 1.50L.
            // Values below 100,000 and negatives get grouped digits.
            if (value >= B) { result = value / (double)B; suffix = "B"; }
            else if (value >= M) { result = value / (double)M; suffix = "M"; }
            else if (value >= L) { result = value / (double)L; suffix = "L"; }
            else { return ToNormal(value); }

            result = Math.Round(result, 2);
            return string.Format("{0:N2}{1}", result, suffix);
        }
    }
}
