/*
 * Paints an NPC portrait chosen by Kind. When PortraitArt.Get returns a texture, that image is cut
 * into four equal-width frames, and one is chosen from the time since the widget first drew. Talk
 * and react frames flicker for 2.2 s, then it rests and blinks now and then. Without a texture, a
 * 200x240 figure is built from rectangles and row-drawn discs, centred in Bounds. That figure has
 * per-Kind colours and details, a slow bob, a blink, and a mouth that moves over the same 2.2 s
 * window. _born is set on the first draw and never reset here, so the talking starts when the
 * portrait first appears.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix.DesktopUi;

// The NPC's face — one character per Kind × 4 frames:
//   run 0: rest          run 1: talk (mouth moves)
//   run 2: react         run 3: blink
internal sealed class UiPortrait : Widget
{
    /// <summary>
    /// Compared with SpeechCast constants; any value not matched uses the default palette and the
    /// last drawing branches.
    /// </summary>
    public int Kind;
    private float _born = -1f;          // when this character walked in, for the talk run

    /// <summary>
    /// Draws a filled circle as one 1-pixel row per dy with half-width sqrt(r²−dy²); yMin and yMax
    /// skip rows to cut caps or half-discs. For r = 5 and dy = 3 the row is 8 px wide.
    /// </summary>
    private static void Disc(UiContext c, int cx, int cy, int r, Color col, int yMin = -9999, int yMax = 9999)
    {
        for (int dy = -r; dy <= r; dy++)
        {
            int yy = cy + dy;
            if (yy < yMin || yy > yMax) continue;
            int h = (int)Math.Round(Math.Sqrt(Math.Max(0, r * r - dy * dy)));
            c.Fill(new Rectangle(cx - h, yy, h * 2, 1), col);
        }
    }

    protected override void DrawSelf(UiContext c)
    {
        // The first draw stamps the start of the talk window.
        if (_born < 0)
        {
            _born = c.Time;
        }
        var time = c.Time;

        // One cut-out image per character, four frames each
        // (rest / talk / react / blink). Without one the hand-drawn
        // portrait below is used.
        var tex = PortraitArt.Get(c.Device, Kind);
        if (tex != null)
        {
            // Locked when this person walked in; ~2.2 s of talking, then the
            // rest pose.
            float dt = time - _born;
            // The frame follows |sin(11·dt)|: above 0.66 gives react, above 0.25 gives talk,
            // otherwise rest. At dt = 0.1 the value is about 0.89, so react; at dt = 0.03 it is
            // about 0.32, so talk.
            int run = dt < 2.2f
                ? (Math.Abs(Math.Sin(dt * 11)) > 0.66 ? 2 : Math.Abs(Math.Sin(dt * 11)) > 0.25 ? 1 : 0)
                : 0;
            // A blink replaces only the rest frame, for 0.14 s of every 3.4 s of c.Time rather
            // than of time since arrival.
            if (run == 0 && time % 3.4f < 0.14f)
            {
                run = 3;
            }
            // The frames sit side by side, and integer division drops any leftover columns.
            int fw = tex.Width / 4;
            c.Batch.Draw(tex,
                Bounds, new Rectangle(run * fw, 0, fw, tex.Height), Color.White);
            c.Stroke(Bounds, UiColor.Gold, 2);
            return;
        }

        // If Bounds is smaller than 200x240 the offsets go negative and the figure spills past the
        // card.
        int cx = Bounds.X + (Bounds.Width - 200) / 2;   // character drawn at 200x240
        int cy = Bounds.Y + (Bounds.Height - 240) / 2;

        // backdrop card
        var bg = Bounds;
        c.FillGradient(bg, new Color(52, 46, 62), new Color(24, 22, 30), 4);
        c.Stroke(bg, UiColor.Gold, 2);
        // A translucent dark band along the bottom 22 px.
        c.Fill(new Rectangle(bg.X, bg.Bottom - 22, bg.Width, 22), new Color(0, 0, 0, 70));

        // Rises and falls by up to 2 px with a period of π seconds.
        int bob = (int)Math.Round(Math.Sin(time * 2.0) * 2);
        Color skin, skinS, hairc, cloth, clothS;
        switch (Kind)
        {
            case SpeechCast.Konrad: // mayor
                skin = new Color(233, 190, 160); hairc = new Color(176, 176, 182); cloth = new Color(42, 52, 86); clothS = Color.White;
                break;
            case SpeechCast.Gerlinde: // innkeeper
                skin = new Color(240, 200, 170); hairc = new Color(112, 72, 46); cloth = new Color(150, 52, 52); clothS = new Color(240, 236, 226);
                break;
            case SpeechCast.Hubert: // stage builder
                skin = new Color(225, 175, 140); hairc = new Color(96, 62, 38); cloth = new Color(60, 70, 60); clothS = new Color(240, 132, 32);
                break;
            default: // student Lena
                skin = new Color(245, 208, 185); hairc = new Color(48, 36, 64); cloth = new Color(44, 144, 154); clothS = new Color(30, 110, 120);
                break;
        }
        // A shadow tone 28 below the skin in each channel, used for the neck and nose.
        skinS = new Color(skin.R - 28, skin.G - 28, skin.B - 28);

        // shoulders / cape
        if (Kind == SpeechCast.Lena)
        {
            // Lena's long hair is drawn before the body so the shoulders cover it.
            c.Fill(new Rectangle(cx + 46, cy + 58 + bob, 108, 140), hairc);
        }
        if (Kind == SpeechCast.Gerlinde)
        {
            Disc(c, cx + 100, cy + 48 + bob, 20, hairc);
            // A large hair mass behind the head, cut off at cy+130+bob so it ends above the
            // shoulders.
            Disc(c, cx + 100, cy + 92 + bob, 54, hairc, cy, cy + 130 + bob);
        }

        c.Fill(new Rectangle(cx + 28, cy + 172 + bob, 144, 80), cloth);  // body
        // Rounded shoulders at either end of the body block.
        Disc(c, cx + 40, cy + 178 + bob, 16, cloth);
        Disc(c, cx + 160, cy + 178 + bob, 16, cloth);
        c.Fill(new Rectangle(cx + 90, cy + 148 + bob, 20, 28), skinS);   // neck

        if (Kind == SpeechCast.Konrad)
        {
            // Konrad's shirt front, then a red strip, a gold band and a gold disc over it.
            c.Fill(new Rectangle(cx + 86, cy + 172 + bob, 28, 70), clothS);
            c.Fill(new Rectangle(cx + 96, cy + 176 + bob, 8, 64), new Color(150, 30, 40));
            c.Fill(new Rectangle(cx + 50, cy + 184 + bob, 100, 5), UiColor.Gold);
            Disc(c, cx + 100, cy + 204 + bob, 7, UiColor.Gold);
        }
        else if (Kind == SpeechCast.Gerlinde)
        {
            c.Fill(new Rectangle(cx + 62, cy + 196 + bob, 76, 50), clothS);
            c.Fill(new Rectangle(cx + 68, cy + 172 + bob, 6, 26), clothS);
            c.Fill(new Rectangle(cx + 126, cy + 172 + bob, 6, 26), clothS);
        }
        else if (Kind == SpeechCast.Hubert)
        {
            c.Fill(new Rectangle(cx + 40, cy + 176 + bob, 40, 70), clothS);
            c.Fill(new Rectangle(cx + 120, cy + 176 + bob, 40, 70), clothS);
            c.Fill(new Rectangle(cx + 40, cy + 206 + bob, 120, 8), new Color(210, 214, 220));
        }
        else
        {
            c.Fill(new Rectangle(cx + 70, cy + 178 + bob, 60, 8), clothS);
            c.Fill(new Rectangle(cx + 80, cy + 186 + bob, 3, 24), new Color(220, 230, 230));
            c.Fill(new Rectangle(cx + 117, cy + 186 + bob, 3, 24), new Color(220, 230, 230));
        }

        // head + hair
        Disc(c, cx + 100, cy + 104 + bob, 48, skin);
        Disc(c, cx + 52, cy + 108 + bob, 7, skin);     // ears
        Disc(c, cx + 148, cy + 108 + bob, 7, skin);
        if (Kind == SpeechCast.Konrad)
        {
            Disc(c, cx + 58, cy + 96 + bob, 13, hairc);
            Disc(c, cx + 142, cy + 96 + bob, 13, hairc);
            c.Fill(new Rectangle(cx + 82, cy + 128 + bob, 36, 7), hairc);
        }
        else if (Kind == SpeechCast.Gerlinde)
        {
            // A hair cap kept only above cy+74+bob, so it covers just the top of the head disc.
            Disc(c, cx + 100, cy + 96 + bob, 50, hairc, cy, cy + 74 + bob);
        }
        else if (Kind == SpeechCast.Hubert)
        {
            // beard, then the gold hat
            Disc(c, cx + 100, cy + 112 + bob, 40, hairc, cy + 112 + bob, cy + 152 + bob);
            c.Fill(new Rectangle(cx + 66, cy + 122 + bob, 68, 20), hairc);
            var goldHat = new Color(250, 200, 30);
            // Only the upper half of the disc is kept, giving a dome.
            Disc(c, cx + 100, cy + 88 + bob, 50, goldHat, cy, cy + 88 + bob);
            c.Fill(new Rectangle(cx + 44, cy + 86 + bob, 112, 9), new Color(224, 176, 20));
            c.Fill(new Rectangle(cx + 94, cy + 44 + bob, 12, 40), new Color(224, 176, 20));
        }
        else
        {
            Disc(c, cx + 100, cy + 96 + bob, 50, hairc, cy, cy + 78 + bob);
            c.Fill(new Rectangle(cx + 52, cy + 78 + bob, 18, 60), hairc);
            c.Fill(new Rectangle(cx + 130, cy + 78 + bob, 18, 60), hairc);
            var headphones = new Color(36, 36, 44);
            c.Fill(new Rectangle(cx + 52, cy + 54 + bob, 96, 7), headphones);
            c.Fill(new Rectangle(cx + 48, cy + 58 + bob, 7, 50), headphones);
            c.Fill(new Rectangle(cx + 145, cy + 58 + bob, 7, 50), headphones);
            Disc(c, cx + 50, cy + 112 + bob, 13, headphones);
            Disc(c, cx + 150, cy + 112 + bob, 13, headphones);
        }

        // face: eyes, brows
        bool blink = time % 3.4f < 0.12f;
        var dark = new Color(30, 26, 30);
        if (blink)
        {
            c.Fill(new Rectangle(cx + 77, cy + 105 + bob, 14, 3), dark);
            c.Fill(new Rectangle(cx + 109, cy + 105 + bob, 14, 3), dark);
        }
        else
        {
            Disc(c, cx + 84, cy + 104 + bob, 5, Color.White);
            Disc(c, cx + 116, cy + 104 + bob, 5, Color.White);
            Disc(c, cx + 85, cy + 105 + bob, 3, dark);
            Disc(c, cx + 117, cy + 105 + bob, 3, dark);
        }
        // Dark hair also colours the brows. The stage builder and light hair get a fixed brown.
        c.Fill(new Rectangle(cx + 76, cy + 94 + bob, 16, 3), hairc.R < 90 && Kind != SpeechCast.Hubert ? hairc : new Color(110, 84, 62));
        c.Fill(new Rectangle(cx + 108, cy + 94 + bob, 16, 3), hairc.R < 90 && Kind != SpeechCast.Hubert ? hairc : new Color(110, 84, 62));

        if (Kind == SpeechCast.Konrad)
        {
            // the mayor wears round glasses
            var frame = new Color(40, 36, 36);
            c.Stroke(new Rectangle(cx + 74, cy + 96 + bob, 20, 16), frame, 2);
            c.Stroke(new Rectangle(cx + 106, cy + 96 + bob, 20, 16), frame, 2);
            c.Fill(new Rectangle(cx + 94, cy + 102 + bob, 12, 2), frame);
        }

        c.Fill(new Rectangle(cx + 97, cy + 108 + bob, 6, 12), skinS);    // nose

        float sinceBorn = time - _born;
        // Mouth height runs from 3 to 8 px while talking and stays 3 after that. At t = 0.1, |sin
        // 1.3| is about 0.96, so 6·0.96 truncates to 5 and the height is 8.
        int mouthH = sinceBorn < 2.2f ? 3 + (int)(6 * Math.Abs(Math.Sin(sinceBorn * 13))) : 3;
        int mouthY = (Kind == SpeechCast.Hubert ? 128 : 132);
        c.Fill(new Rectangle(cx + 88, cy + mouthY + bob, 24, mouthH), new Color(120, 40, 44));
        if (mouthH > 5)
        {
            // A teeth strip appears only when the mouth is more than 5 px open.
            c.Fill(new Rectangle(cx + 90, cy + mouthY + bob, 20, 2), Color.White);
        }
    }
}
