/*
 * Bundles one year's festival figures, with profit as decimal and the rest as whole numbers.
 */
namespace ZalveTix
{
    internal class YearGoalContext {
        public int Visitors, Capacity, Stars, Mood, RealBands, BandCount, MerchSold, Neighbor;
        public decimal Profit;
    }
}
