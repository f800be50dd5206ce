/*
 * Plain bundle of post-processing parameters for exposure, saturation, vignette, bloom and its
 * threshold, depth of field, sharpening, grain, tint and a blur pass count, with no behaviour of
 * its own.
 */
using Microsoft.Xna.Framework;

namespace ZalveTix
{
    public struct PostSettings
    {
        public float Exposure;
        public float Saturation;
        public float ToneMix;
        public float Vignette;
        public float BloomStrength;
        public float Threshold;
        public float DofAmount;
        public float DofFocus;
        public float DofBand;
        public float Sharpen;
        public float Grain;
        public float GrainTime;
        public Vector3 Tint;
        public int BlurPasses;
    }
}
