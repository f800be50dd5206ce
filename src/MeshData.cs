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
        /// Indices are short, so each mesh can address at most 32767 vertices.
        /// </summary>
        public short[] Indices;
        public MaterialRange[] Ranges;
    }
}
