/*
 * Statistics keeps the points given to Mean, so the later StdDev call with no arguments works on
 * them; Mean with none throws.
 */
using SolleVo.Math;
using Xunit;

namespace SolleVo.Tests.Math
{
  public class StatisticsTests
  {
    [Fact]
    public void MeanStdDevOutliersAndGcd()
    {
      var stats = new Statistics();
      Assert.Equal(5.0, stats.Mean(new[] { 2, 4, 4, 4, 5, 5, 7, 9 }));
      // For 2,4,4,4,5,5,7,9 the squared deviations sum to 32, 32 / 8 = 4, giving a deviation of 2.
      Assert.Equal(2.0, stats.StdDev(), 10);
      Assert.True(stats.isOutlier(12.0, 2.0));
      Assert.False(stats.isOutlier(8.0, 2.0));
      // A negative value counts by its magnitude; no values give 0.
      Assert.Equal(6, stats.GreatestCommonDenominator(new[] { 12, -18, 30 }));
      Assert.Equal(1, stats.GreatestCommonDenominator(new[] { 4, 9, 30 }));
      Assert.Equal(0, stats.GreatestCommonDenominator(new int[0]));
    }

    [Fact]
    public void EqualFractionsHaveNoSpread()
    {
      var stats = new Statistics();
      Assert.Equal(0.0, stats.StdDev(new[] { 0.1, 0.1, 0.1 }));
      Assert.True(stats.isOutlier(5.0, 3.0));
    }

    [Fact]
    public void MeanWithoutPointsThrows()
    {
      Assert.Throws<System.Exception>(() => new Statistics().Mean());
    }
  }
}
