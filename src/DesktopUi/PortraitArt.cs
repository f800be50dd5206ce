using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix.DesktopUi;

/// <summary>Lazy cache of the Tutorial speaker paintings shipped as embedded PNGs
/// (kinds 0..3 = Konrad, Gerlinde, Hubert, Lena - see SpeechCast). A failed load
/// is remembered so a missing art file is never retried.</summary>
internal static class PortraitArt
{
    private static readonly Dictionary<int, Texture2D> Cache = new Dictionary<int, Texture2D>();
    private static readonly HashSet<int> Failed = new HashSet<int>();

    public static Texture2D Get(GraphicsDevice dev, int kind)
    {
        if (Cache.TryGetValue(kind, out Texture2D t))
            return t;
        // A null device returns null without marking a failure, so a later call with a device can
        // still load.
        if (Failed.Contains(kind) || dev == null)
            return null;
        try
        {
            using (Stream s = typeof(PortraitArt).Assembly.GetManifestResourceStream("ZalveTix.portrait_" + kind + ".png"))
            {
                // A missing resource is recorded in Failed, so it is never looked up again.
                if (s == null)
                {
                    Failed.Add(kind);
                    return null;
                }
                // The stream is disposed after decoding; the texture stays in the cache for the
                // life of the process.
                t = Texture2D.FromStream(dev, s);
            }
            Cache[kind] = t;
            return t;
        }
        catch
        {
            Failed.Add(kind);
            return null;
        }
    }
}
