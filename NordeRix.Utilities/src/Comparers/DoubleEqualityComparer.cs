using System;
using System.Collections.Generic;

namespace NordeRix.Utilities.Comparers
{
    /// <summary>
    /// Compares doubles by value rounded to six decimals, so near-equal values are one key.
    /// </summary>
    public class DoubleEqualityComparer : IEqualityComparer<double>
    {
        private const int Digits = 6;

        public bool Equals(double x, double y) => Math.Round(x, Digits) == Math.Round(y, Digits);

        public int GetHashCode(double value) => Math.Round(value, Digits).GetHashCode();
    }
}
