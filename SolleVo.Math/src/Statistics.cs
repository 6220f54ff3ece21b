/*
 * Keeps a running count, sum and sum of squares of numbers added singly or from arrays, and
 * derives mean, population standard deviation and an outlier test from those totals, plus integer
 * greatest-common-divisor helpers. The array overloads of Mean, StdDev and isOutlier add their
 * data to the running totals first, so repeated calls accumulate until DataPointsClear resets
 * them. StdDev stores the mean in dMean, which the two-argument isOutlier reads after calling
 * StdDev.
 */
using System;
using System.Linq;

namespace SolleVo.Math
{
    public class Statistics
    {
        private double 
            dSum = 0
            , dSquaredSum = 0;
        private int iDataPoints = 0;
        /// <summary>
        /// Set only by StdDev; not reset by DataPointsClear.
        /// </summary>
        private double dMean;

        public Statistics() { }

        public int DataPoints
        {
            get { return iDataPoints; }
            set { iDataPoints = value; }
        }

        public double Sum
        {
            get { return dSum; }
            set { dSum = value; }
        }

        public double SquaredSum
        {
            get { return dSquaredSum; }
            set { dSquaredSum = value; }
        }

        /// <summary>
        /// No individual values are kept, so only statistics derivable from count, sum and sum of
        /// squares are available.
        /// </summary>
        public void DataPointsAdd(double dPoint)
        {
            iDataPoints += 1;
            dSum += dPoint;
            dSquaredSum += (dPoint * dPoint);
        }

        public void DataPointsAdd(int iPoint)
        {
            DataPointsAdd((double)iPoint);
        }

        public void DataPointsAdd(double[] data)
        {
            foreach (double number in data)
            {
                DataPointsAdd(number);
            }
        }

        public void DataPointsAdd(int[] data)
        {
            foreach (int number in data)
            {
                DataPointsAdd((double)number);
            }
        }

        public void DataPointsClear()
        {
            iDataPoints = 0;
            dSum = 0;
            dSquaredSum = 0;
        }
        
        /// <summary>
        /// Standard Deviation
        /// </summary>
        public double StdDev(int[] data)
        {
            DataPointsAdd(data);
            return StdDev();
        }
        /// <summary>
        /// Standard Deviation
        /// </summary>
        public double StdDev(double[] data)
        {
            DataPointsAdd(data);
            return StdDev();
        }
        /// <summary>
        /// Standard Deviation
        /// </summary>
        public double StdDev()
        {
            // Mean throws when the count is zero, so StdDev throws then as well.
            dMean = Mean();
            // Population variance as E[x²] − mean²: for 2 and 4, 20/2 − 3² = 1, so the result is
            // 1. Rounding can push the difference slightly below zero for near-equal values, so
            // it is clamped at zero before Sqrt.
            return System.Math.Sqrt(System.Math.Max(0.0, (dSquaredSum / iDataPoints) - (dMean * dMean)));
        }

        public bool isOutlier(double[] data, double dPoint, double dMultiple)
        {
            DataPointsAdd(data);
            return isOutlier(dPoint, dMultiple);
        }

        public bool isOutlier(int[] data, int iPoint, double dMultiple)
        {
            DataPointsAdd(data);
            return isOutlier((double)iPoint, dMultiple);
        }

        public bool isOutlier(double dPoint, double dMultiple)
        {
            // StdDev runs first and refreshes dMean. Example: data 2 and 4 give mean 3 and
            // deviation 1; with multiple 2, point 6 (distance 3) is an outlier, but point 5
            // (distance 2) is not because the comparison is strict.
            return StdDev() * dMultiple < System.Math.Abs(dPoint - dMean);
        }

        public double Mean(int[] data)
        {
            DataPointsAdd(data);
            return Mean();
        }

        public double Mean(double[] data)
        {
            DataPointsAdd(data);
            return Mean();
        }

        public double Mean()
        {
            // A zero count throws instead of returning a NaN mean.
            if(iDataPoints > 0)
                return dSum / iDataPoints;
            else
                throw new Exception("No data points available to calculate from.");
        }

        public int GreatestCommonDenominator(int[] data)
        {
            // An empty array yields 0 and a single value yields its absolute value.
            switch (data.Length)
            {
                case 0:
                    return 0;
                case 1:
                    return System.Math.Abs(data[0]);
                default:
                    // Folds GCD over the first two values, then from the last index down to 2.
                    // Example: {12, 18, 8} gives GCD(12,18)=6, then GCD(6,8)=2. A running result
                    // of 1 or -1 returns 1 early.
                    int first = GCD(data[0], data[1]);
                    if (first == -1 || first == 1)
                        return 1;
                    for (int i = data.Length - 1; i > 1; i--)
                    {
                        first = GCD(first, data[i]);
                        if (first == -1 || first == 1)
                            return 1;
                    }
                    return System.Math.Abs(first);
            }
        }

        /// <summary>
        /// Euclid's recursion on the remainder. Example: GCD(12,18) goes to (18,12), (12,6), (6,0)
        /// and returns 6. A result may be negative, which GreatestCommonDenominator removes with
        /// Abs.
        /// </summary>
        public int GCD(int a, int b)
        {
            switch (b)
            {
                case 0:
                    return a;
                case 1:
                case -1:
                    return 1;
                default:
                    return GCD(b, a % b);
            }
        }
    }
}
