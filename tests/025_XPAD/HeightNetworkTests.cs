using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The station setup's height from known points (Surveying.Network, as TPSStationSetup solves it).</summary>
    public class HeightNetworkTests
    {
        [Fact]
        public void WeightedSolve_WeighsEachHeightByOneOverSigmaSquared()
        {
            // Point 2 gives the station 101.0 (σ 0.01), point 3 gives 101.3 (σ 0.02): weights
            // 10000 and 2500, so (101.0·10000 + 101.3·2500) / 12500 = 101.06.
            var network = new Network();
            Node station = network.AddUnknownNode(1, 0.0);
            network.AddKnownNode(2, 100.0);
            network.AddKnownNode(3, 100.0);
            network.AddMeasurement(2, 1, 1.0, 0.01);
            network.AddMeasurement(3, 1, 1.3, 0.02);
            Assert.True(network.TrySolve(true));
            Assert.Equal(101.06, station.Correction, 9);
        }
    }
}
