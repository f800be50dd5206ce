/*
 * Draws one band as a collectible card, 178 px tall. A locked card shows question marks and a
 * hint. A collected card shows the tier, name, logo, genre, origin, fee and up to three wrapped
 * lines of fun fact. The wrapped lines are cached and rebuilt only when the width or the
 * text-and-collected state changes. The card reports itself interactive only when collected, an
 * Open action is set and the band has a SocialUrl; a click then runs Open.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix.DesktopUi
{
    /// <summary>
    /// Sammelkarte für den Bandkatalog. Unbekannte Bands bleiben hinter "???" verborgen,
    /// bis sie gebucht wurden. Gebuchte Bands zeigen Logo, Genre, Fun-Fakt und Rangzeile.
    /// Hat die Band einen Link, ist die ganze Karte ein Linkknopf.
    /// </summary>
    internal sealed class UiBandCard : Widget
    {
        public BandInfo Band;
        public bool Collected;
        public Texture2D Logo;
        public System.Action Open;
        private readonly System.Collections.Generic.List<string> _lines = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Cache keys for _lines; -1 and an empty key force a rebuild on the first draw.
        /// </summary>
        private int _lastW = -1;
        private string _lastKey = "";

        public UiBandCard()
        {
            Local.Height = 178;
        }

        public override bool Interactive { get { return Visible && Collected && Open != null && Band != null && !string.IsNullOrEmpty(Band.SocialUrl); } }
        /// <summary>
        /// OnClick checks only that Open is set; the other conditions are in Interactive.
        /// </summary>
        public override void OnClick() { if (Open != null) Open(); }

        private string TierName()
        {
            int p = Band == null ? 0 : Band.Popularity;
            // Thresholds: below 15 Bronze, 15–34 Silber, 35–69 Gold, 70 and up Legende; e.g.
            // popularity 40 gives Gold. A null band counts as 0.
            return p < 15 ? "Bronze" : p < 35 ? "Silber" : p < 70 ? "Gold" : "Legende";
        }

        private Color TierColor()
        {
            int p = Band == null ? 0 : Band.Popularity;
            // Uses the same thresholds as TierName, so the colour always matches the label.
            return p < 15 ? new Color(190, 120, 70) : p < 35 ? new Color(196, 204, 214) : p < 70 ? UiColor.Gold : new Color(190, 120, 255);
        }

        private void Rebuild(UiContext c)
        {
            // Locked cards wrap the unlock hint instead of the fun fact; a null FunFact becomes
            // empty.
            string fun = Band == null ? "" : (Collected ? (Band.FunFact ?? "") : "Noch nicht gebucht. Bucht diese Band einmal, um die Karte freizuschalten.");
            string key = fun + "|" + Collected;
            if (Local.Width == _lastW && key == _lastKey) return;
            _lastW = Local.Width;
            _lastKey = key;
            _lines.Clear();
            // Wrap width is the card width minus 14 px on each side, at least 40.
            UiLabel.WrapLines(c, UiFonts.Clean(fun), 13f, false, System.Math.Max(40, Local.Width - 28), true, _lines);
        }

        protected override void DrawSelf(UiContext c)
        {
            if (Band == null) return;
            Rebuild(c);
            Color tier = Collected ? TierColor() : UiColor.Border;
            bool hover = ReferenceEquals(c.Hover, this);
            Rectangle b = Bounds;
            c.FillGradient(b, Collected ? new Color(38, 32, 36) : new Color(24, 24, 28), UiColor.BgCardAlt, 4);
            c.Stroke(b, hover ? Color.White : tier, Collected ? 2 : 1);
            if (Collected) c.Stroke(new Rectangle(b.X + 4, b.Y + 4, b.Width - 8, b.Height - 8), UiColor.Alpha(tier, 0.35f), 1);

            string level = Collected ? TierName() : "???";
            // The tier label is right-aligned 14 px from the right edge, and its width also limits
            // the name clip below.
            float lw = c.Measure(level, 13f, true).X;
            c.Text(level, b.Right - 14 - lw, b.Y + 11, 13f, true, tier);

            string name = Collected ? UiFonts.Clean(Band.Name) : "???";
            // Clips the name so it stops before the tier label; the clip is at least 10 px wide.
            c.PushClip(new Rectangle(b.X + 12, b.Y + 6, System.Math.Max(10, b.Width - 36 - (int)lw), 28));
            c.Text(name, b.X + 14, b.Y + 8, 17f, true, Collected ? UiColor.TextPrimary : UiColor.TextMuted);
            c.PopClip();

            Rectangle logoBox = new Rectangle(b.X + 14, b.Y + 38, 122, 70);
            c.Fill(logoBox, new Color(14, 14, 18));
            c.Stroke(logoBox, UiColor.Alpha(tier, 0.6f), 1);
            if (Collected && Logo != null)
            {
                // Fits the logo into the box minus 4 px per side, keeping its aspect ratio. For
                // example, a 200×100 logo scales by min(114/200, 62/100) = 0.57 to 114×57,
                // centred. Smaller logos are scaled up.
                float scale = System.Math.Min((logoBox.Width - 8) / (float)Logo.Width, (logoBox.Height - 8) / (float)Logo.Height);
                // Keeps the drawn size at least 1 px for very thin logos.
                int w = System.Math.Max(1, (int)(Logo.Width * scale));
                int h = System.Math.Max(1, (int)(Logo.Height * scale));
                c.Batch.Draw(Logo, new Rectangle(logoBox.X + (logoBox.Width - w) / 2, logoBox.Y + (logoBox.Height - h) / 2, w, h), Color.White);
            }
            else
            {
                string q = "?";
                float qw = c.Measure(q, 34f, true).X;
                c.Text(q, logoBox.X + (logoBox.Width - qw) / 2f, logoBox.Y + 14, 34f, true, UiColor.TextMuted);
            }

            int tx = logoBox.Right + 14;
            // The text column starts 14 px right of the logo box and ends 12 px before the card
            // edge, at least 40 px wide.
            int tw = System.Math.Max(40, b.Right - 12 - tx);
            if (Collected)
            {
                c.PushClip(new Rectangle(tx, b.Y + 36, tw, 76));
                c.Text(UiFonts.Clean(Band.Genre ?? ""), tx, b.Y + 40, 14f, true, UiColor.TextSecondary);
                // Adds " · seit" and the year only when SinceYear is not empty.
                string origin = Band.Origin + (string.IsNullOrEmpty(Band.SinceYear) ? "" : "  ·  seit " + Band.SinceYear);
                c.Text(UiFonts.Clean(origin), tx, b.Y + 60, 13f, false, UiColor.TextSecondary);
                c.Text("Gage " + Band.Cost.ToString("N0") + " €  ·  Beliebtheit " + Band.Popularity, tx, b.Y + 82, 13f, true, UiColor.Gold);
                c.PopClip();
            }
            else c.Text("Unbekannte Band", tx, b.Y + 40, 14f, true, UiColor.TextMuted);

            // Fun-fact lines start 116 px below the top at 17 px spacing, and at most three are
            // drawn.
            int ly = b.Y + 116;
            for (int i = 0; i < _lines.Count && i < 3; i++)
                c.Text(_lines[i], b.X + 14, ly + i * 17, 13f, false, Collected ? UiColor.TextSecondary : UiColor.TextMuted);
            // The link hint takes the next line slot and is skipped when the fun fact already
            // fills all three.
            if (Collected && !string.IsNullOrEmpty(Band.SocialUrl) && _lines.Count < 3)
                c.Text("Klick: Link öffnen", b.X + 14, ly + _lines.Count * 17, 12f, false, UiColor.Info);
        }
    }
}
