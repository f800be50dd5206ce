/*
 * Static per-frame values that other code reads while drawing: time, wind and weather amounts, up
 * to 16 point lights, and the sun shadow-map settings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix
{
    public static class SceneFrame
    {
        public static int Version;

        public static Vector3 SkyTop = new Vector3(1, 1, 1);
        public static float Time;
        public static float WindStrength;

        public static float Wetness;
        public static float SnowCover;
        public static float CloudShadow;
        public static float Haze;

        public const int MaxLights = 16;
        /// <summary>
        /// Only the first PointCount entries of PointPos and PointCol are meaningful, so keep it
        /// between 0 and MaxLights.
        /// </summary>
        public static int PointCount;
        public static readonly Vector4[] PointPos = new Vector4[MaxLights];
        public static readonly Vector4[] PointCol = new Vector4[MaxLights];

        public static bool ShadowOn;
        public static Matrix ShadowViewProj = Matrix.Identity;
        public static float ShadowStrength = 1f;
        public static float ShadowTexel = 1f / 1024f;
        public static Texture2D ShadowTexture;
    }
}
