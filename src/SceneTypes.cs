using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix
{
    /// <summary>
    /// Eckpunkt der 3D-Szenen: Position, Normale, Farbe, Texturkoordinate (36 Byte). Das Layout passt
    /// zu BasicEffect mit Vertexfarbe, Textur und Licht.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VertexPositionNormalColor : IVertexType
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Color Color;
        public Vector2 TexCoord;

        public static readonly VertexDeclaration VertexDeclaration = new VertexDeclaration(
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(12, VertexElementFormat.Vector3, VertexElementUsage.Normal, 0),
            new VertexElement(24, VertexElementFormat.Color, VertexElementUsage.Color, 0),
            new VertexElement(28, VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate, 0));

        public VertexPositionNormalColor(Vector3 position, Vector3 normal, Color color, Vector2 texCoord)
        {
            Position = position;
            Normal = normal;
            Color = color;
            TexCoord = texCoord;
        }

        public VertexPositionNormalColor(Vector3 position, Vector3 normal, Color color)
            : this(position, normal, color, Vector2.Zero) { }

        VertexDeclaration IVertexType.VertexDeclaration => VertexDeclaration;
    }

    /// <summary>
    /// Kameraseitiges Partikel-Viereck; Upright hält die Welt-Senkrechte (Regenschlieren).
    /// </summary>
    public struct Billboard
    {
        public Vector3 Pos;
        public float Width, Height;
        public Color Color;
        public bool Upright;

        public Billboard(Vector3 pos, float width, float height, Color color, bool upright = false)
        {
            Pos = pos;
            Width = width;
            Height = height;
            Color = color;
            Upright = upright;
        }
    }

    /// <summary>
    /// Ein Modell aus dem CityPack. Jedes Bild ist ein vollständiges Mesh; Bild 0 ist die Ruhepose.
    /// </summary>
    public class CityModel
    {
        public string Name;
        public string[] ClipName;
        public int[] ClipStart, ClipCount;
        public GpuMesh[] Frames;

        public GpuMesh Static => Frames[0];

        /// <summary>Index des benannten Clips, -1 wenn es ihn nicht gibt.</summary>
        public int Clip(string name) => ClipName == null ? -1 : Array.IndexOf(ClipName, name);

        /// <summary>Bildzahl des Clips; ein ungültiger Clip zählt als ein Bild.</summary>
        public int FrameCount(int clip) => clip < 0 || clip >= ClipCount.Length ? 1 : Math.Max(1, ClipCount[clip]);

        /// <summary>Bild eines Clips, das über die Cliplänge hinaus umläuft; ohne Clip die Ruhepose.</summary>
        public GpuMesh Frame(int clip, int frame)
        {
            if (clip < 0 || clip >= ClipCount.Length || ClipCount[clip] <= 0) return Static;
            int n = ClipCount[clip];
            int index = ClipStart[clip] + ((frame % n) + n) % n;
            return index < Frames.Length ? Frames[index] : Static;
        }
    }

    /// <summary>
    /// Globale 3D-Qualität (0 Niedrig, 1 Mittel, 2 Hoch, 3 Ultra) und Schalter; von DesktopSettings gespeichert.
    /// </summary>
    public static class Render3DSettings
    {
        public static int Quality = 1;
        public static bool CameraDrift = true;
        public static bool Sharpen;
        public static bool FilmGrain;

        /// <summary>Anteil der Partikel und Effekte, folgt der Qualität.</summary>
        public static float EffectScale => Quality switch { <= 0 => 0.35f, 1 => 0.7f, 2 => 1f, _ => 1.3f };

        /// <summary>Vier Musterpunkte ab Stufe Hoch.</summary>
        public static int MsaaSamples => Quality >= 2 ? 4 : 0;
    }

    /// <summary>Namen für GpuMesh.ShadowMode.</summary>
    public static class ShadowMode
    {
        public const int None = 0, Projected = 1, Depth = 2;
    }

    /// <summary>
    /// Materialnummern (Felder des Materialatlas, 0 = Weiß) und ihre Schattierungswerte.
    /// </summary>
    public static class Mat
    {
        // 1 Wiese, 2 Erde, 3 Asphalt, 4 Holz, 5 Putz, 6 Dachziegel, 7 Stoff, 8 Ziegel, 9 Stein,
        // 10 Eisen, 11 Nadeln/Laub, 12 Rinde, 13 lackiertes Metall, 14 Wasser
        public const int Wood = 4, Plaster = 5, Iron = 10;

        /// <summary>Metres per texture repeat; divisor of the planar UVs, so never zero.</summary>
        public static readonly float[] TileSize = { 1f, 2f, 2f, 3f, 1.2f, 2f, 1.5f, 1f, 1.5f, 2f, 1f, 0.8f, 1f, 1f, 4f };
        public static readonly float[] SpecStrength = { 0.2f, 0.05f, 0.05f, 0.15f, 0.1f, 0.08f, 0.15f, 0.05f, 0.1f, 0.2f, 0.8f, 0.1f, 0.05f, 0.6f, 1f };
        public static readonly float[] SpecPower = { 16f, 8f, 8f, 12f, 10f, 8f, 12f, 6f, 8f, 12f, 48f, 10f, 6f, 32f, 64f };
        public static readonly float[] Bump = { 0f, 0.6f, 0.7f, 0.5f, 0.6f, 0.4f, 0.6f, 0.3f, 0.7f, 0.8f, 0.3f, 0.4f, 0.8f, 0.1f, 0.2f };
        public static readonly float[] WindMask = { 0f, 0.3f, 0f, 0f, 0f, 0f, 0f, 0.4f, 0f, 0f, 0f, 1f, 0f, 0f, 0f };
        public static readonly float[] Puddle = { 0f, 0.2f, 0.8f, 1f, 0.2f, 0f, 0.3f, 0f, 0.3f, 0.5f, 0.2f, 0f, 0f, 0.2f, 0f };
        public static readonly float[] Snow = { 0.5f, 1f, 1f, 0.8f, 0.8f, 0.3f, 1f, 0.6f, 0.6f, 0.9f, 0.5f, 0.8f, 0.4f, 0.5f, 0f };
        public static readonly float[] WaterAmt = { 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 1f };
        public static readonly float[] Detail = { 0f, 1f, 1f, 0.8f, 0.6f, 0.5f, 0.5f, 0.4f, 0.6f, 0.8f, 0.4f, 0.6f, 0.7f, 0.2f, 0.3f };
        public static readonly float[] Translucency = { 0f, 0.3f, 0f, 0f, 0f, 0f, 0f, 0.2f, 0f, 0f, 0f, 0.6f, 0f, 0f, 0f };
        public static readonly float[] LeafCut = { 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 1f, 0f, 0f, 0f };

        /// <summary>Wetterabhängiger Glanzfaktor, jedes Bild neu gesetzt.</summary>
        public static float SpecScale = 1f;
    }

    /// <summary>
    /// Bäume aus dem CityPack (Modelle "tree_0" bis "tree_2": zwei Nadelbäume, ein Laubbaum).
    /// Draw liefert false, solange das Pack den Baum nicht hält; dann zeichnet der Aufrufer seinen eigenen.
    /// </summary>
    public static class TreeModels
    {
        public static bool Draw(GraphicsDevice device, BasicEffect effect, int model, float scale, float stretch, Matrix world)
        {
            CityModel m = CityPack.Get(device, "tree_" + model);
            if (m == null) return false;
            m.Static.Draw(effect, Matrix.CreateScale(CityPack.MetreScale * scale, CityPack.MetreScale * scale * stretch, CityPack.MetreScale * scale) * world);
            return true;
        }
    }
}
