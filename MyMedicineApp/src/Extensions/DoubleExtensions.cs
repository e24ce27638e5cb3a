/*
 * Adds a Clamp extension method that limits a double to a given range.
 */
using System;

namespace MyMedicineApp.Extensions
{
    public static class DoubleExtensions
    {
        public static double Clamp(this double self, double min, double max)
        {
            // Example: 5.Clamp(0, 3) gives Math.Max(5, 0) = 5, then Math.Min(3, 5) = 3. If min is
            // greater than max, max wins: 4.Clamp(5, 3) gives 3.
            return Math.Min(max, Math.Max(self, min));
        }
    }
}
