/*
 * One neighbor topic with three choices; every array holds one value per choice at the same index,
 * and Curfew defaults to -1 for all three.
 */
namespace ZalveTix
{
    internal class NeighborTopic {
        public string Title = ""; public string Desc = "";
        public string[] Choices = new string[3], Results = new string[3];
        public int[] Neighbor = new int[3], Rep = new int[3], Cost = new int[3];
        public int[] Hours = new int[3];
        public int[] Curfew = new int[] { -1, -1, -1 };
    }

}
