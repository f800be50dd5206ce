/*
 * Locates one entry inside a pak archive by its offset and length.
 */
namespace ZalveTix
{
    internal class PakIndexEntry {
        public long Offset;
        public long Length;
    }
}
