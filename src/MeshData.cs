namespace ZalveTix
{
    /// <summary>
    /// Triangles drawn with one material, starting at StartIndex in Indices.
    /// </summary>
    public struct MaterialRange
    {
        public int Material;
        public int StartIndex;
        public int TriangleCount;
    }

    public struct MeshData
    {
        public VertexPositionNormalColor[] Vertices;
        /// <summary>
        /// Indices are 16-bit (stored as short, read unsigned), so each mesh can address at most
        /// 65536 vertices.
        /// </summary>
        public short[] Indices;
        public MaterialRange[] Ranges;
    }
}
