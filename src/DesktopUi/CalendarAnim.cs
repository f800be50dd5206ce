/*
 * Plays a full-screen calendar animation from an old to a new month, year and week; it blocks
 * input and holds dialogs until it ends. Start records both positions and picks a duration of 2.2
 * for a month or year change or 1.3 otherwise, in c.Time units. Update starts the clock on the
 * first frame after Start and turns elapsed time into progress _t from 0 to 1. DrawSelf maps _t
 * onto phases and draws the pages through Page. Cancel runs at the end or on a click, hides the
 * panel and releases the dialog hold.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix.DesktopUi
{
    // Kalenderblatt-Animation auf dem Desktop: zeigt nach dem Start das aktuelle Monat mit der
    // Woche, die angekommen ist. Im Monatswechsel blaettert das alte Blatt von unten nach oben
    // weg und das neue von oben rein, innerhalb des Monats wird die Woche durchgestrichen.
    internal sealed class CalendarAnim : UiPanel
    {
        readonly DesktopShell _sh;
        /// <summary>
        /// _started tells whether _start has been taken yet, so the clock starts on the first
        /// Update; Start has no time value of its own.
        /// </summary>
        bool _active;
        bool _started;
        float _start;
        float _dur;
        /// <summary>
        /// Old and new calendar positions; Start clamps both weeks to 1..4.
        /// </summary>
        int _oldMonth, _oldYear, _oldWeek, _newMonth, _newYear, _newWeek;
        bool _monthChange;
        /// <summary>
        /// Progress from 0 to 1, computed in Update and read by DrawSelf.
        /// </summary>
        float _t;

        public bool Active { get { return _active; } }

        public CalendarAnim(DesktopShell sh)
        {
            _sh = sh;
            BlockInput = true;
            Visible = false;
        }

        public void Start(int om, int oy, int ow, int nm, int ny, int nw)
        {
            // Weeks outside 1..4 are clamped, for example 0 shows week 1 and 5 shows week 4.
            _oldMonth = om; _oldYear = oy; _oldWeek = Math.Max(1, Math.Min(4, ow));
            _newMonth = nm; _newYear = ny; _newWeek = Math.Max(1, Math.Min(4, nw));
            // A change of month or of year uses the longer page-turning sequence.
            _monthChange = (om != nm || oy != ny);
            _dur = _monthChange ? 2.2f : 1.3f;
            _active = true;
            _started = false;
            Visible = true;
            // Dialogs stay held while the animation runs; Cancel releases the hold.
            _sh.Root.Dialogs.Hold = true;
        }

        public void Cancel()
        {
            _active = false;
            Visible = false;
            _sh.Root.Dialogs.Hold = false;
        }

        public override void OnClick()
        {
            Cancel();
        }

        public override void Update(UiContext c)
        {
            if (_active)
            {
                if (!_started) { _started = true; _start = c.Time; }
                if (c.Time - _start >= _dur) Cancel();
            }
            // When inactive, _t stays 1. Example: with duration 1.3 and 0.65 elapsed, _t is 0.5.
            _t = _active ? Math.Min(1f, (c.Time - _start) / _dur) : 1f;
            base.Update(c);
        }

        static float Ease(float x)
        {
            x = Math.Max(0f, Math.Min(1f, x));
            // Smoothstep on the clamped input: 0 gives 0, 0.5 gives 0.5 and 1 gives 1, with flat
            // slopes at both ends.
            return x * x * (3f - 2f * x);
        }

        static float Seg(float t, float a, float b)
        {
            // Eased progress of t within a..b, 0 before a and 1 after b. Example: Seg(0.425, 0.3,
            // 0.55) is Ease(0.5), which is 0.5.
            return Ease((t - a) / (b - a));
        }

        static string MonthName(int m)
        {
            // Months below 1 or past the name table give an empty name, so month numbers start at
            // 1.
            if (m < 1 || m >= GameCore.GermanMonthNames.Length) return "";
            return GameCore.GermanMonthNames[m];
        }

        void Centered(UiContext c, string text, Rectangle r, float size, bool bold, Color col)
        {
            Vector2 m = c.Measure(text, size, bold);
            // Vertical centring treats 1.3 times the font size as the line height.
            c.Text(text, r.X + (r.Width - m.X) / 2f, r.Y + (r.Height - size * 1.3f) / 2f, size, bold, col);
        }

        // visible 0..1 zieht das Blatt von oben nach unten auf, crossed 0..1 streicht die Marke durch
        void Page(UiContext c, Rectangle r, float visible, int month, int year, int markWeek, float crossed, float pulse, bool showText)
        {
            int vh = (int)(r.Height * visible);
            // Below a visible height of 4 nothing is drawn, and text only appears once at least
            // 0.9 of the page is visible.
            if (vh < 4) return;
            Rectangle blatt = new Rectangle(r.X, r.Y, r.Width, vh);
            c.Fill(new Rectangle(blatt.X + 8, blatt.Y + 10, blatt.Width, blatt.Height), new Color(0, 0, 0, 90));
            c.Fill(blatt, new Color(240, 234, 220));
            c.Fill(new Rectangle(blatt.X, blatt.Y, blatt.Width, Math.Min(vh, 74)), new Color(178, 36, 48));
            c.Stroke(blatt, new Color(60, 40, 34), 2);
            if (!showText || visible < 0.9f) return;
            Centered(c, MonthName(month), new Rectangle(blatt.X, blatt.Y + 6, blatt.Width, 40), 30, true, Color.White);
            Centered(c, year.ToString(), new Rectangle(blatt.X, blatt.Y + 42, blatt.Width, 26), 17, false, new Color(255, 220, 220));
            for (int w = 1; w <= 4; w++)
            {
                Rectangle row = new Rectangle(blatt.X + 24, blatt.Y + 88 + (w - 1) * 54, blatt.Width - 48, 44);
                bool marked = (w == markWeek);
                if (marked && pulse > 0f)
                {
                    // grow rises from 0 to 6 and falls back as pulse goes from 0 through 0.5 to 1;
                    // pulse 0.25 gives 3.
                    int grow = (int)(6f * (1f - Math.Abs(2f * pulse - 1f)));
                    Rectangle glow = new Rectangle(row.X - grow, row.Y - grow, row.Width + grow * 2, row.Height + grow * 2);
                    c.Fill(glow, new Color(228, 176, 40, (int)(70f + 150f * pulse)));
                    c.Stroke(glow, new Color(180, 120, 20), 2);
                }
                else
                {
                    c.Stroke(row, new Color(150, 130, 110), 1);
                }
                Centered(c, "Woche " + w, row, 20, marked, new Color(40, 30, 28));
                if (marked && crossed > 0f)
                {
                    // The strike line grows from left to right with crossed.
                    int cw = (int)(row.Width * crossed);
                    c.Fill(new Rectangle(row.X, row.Y + row.Height / 2 - 2, cw, 4), new Color(170, 24, 36));
                }
            }
        }

        protected override void DrawSelf(UiContext c)
        {
            if (!_active) return;
            float t = _t;
            // The backdrop dims in over the first 0.08 of progress and out over the last 0.08,
            // reaching alpha 150 in between.
            float fin = Seg(t, 0f, 0.08f);
            float fout = 1f - Seg(t, 0.92f, 1f);
            c.Fill(Bounds, new Color(0, 0, 0, (int)(150f * Math.Min(fin, fout))));
            int W = 330, H = 330;
            Rectangle card = new Rectangle(
                Bounds.X + (Bounds.Width - W) / 2,
                Bounds.Y + (Bounds.Height - H) / 2 - 10, W, H);
            // Within a month, the first half strikes through the old week between 0.12 and 0.45,
            // and the second half shows the new week with a glow from 0.5 to 0.9.
            if (!_monthChange)
            {
                float pulse = Seg(t, 0.12f, 0.45f);
                if (t < 0.5f)
                    Page(c, card, 1f, _oldMonth, _oldYear, _oldWeek, pulse, 0f, true);
                else
                    Page(c, card, 1f, _newMonth, _newYear, _newWeek, 0f, Seg(t, 0.5f, 0.9f), true);
            }
            else
            {
                // On a month change, week 4 of the old month is struck until 0.3, the old page
                // rolls up until 0.55, the new page rolls in until 0.8 with week 0 matching no
                // row, and then the new week glows.
                if (t < 0.3f)
                    Page(c, card, 1f, _oldMonth, _oldYear, 4, Seg(t, 0.05f, 0.28f), 0f, true);
                else if (t < 0.55f)
                    Page(c, card, 1f - Seg(t, 0.3f, 0.55f), _oldMonth, _oldYear, 4, 1f, 0f, true);
                else if (t < 0.8f)
                    Page(c, card, Seg(t, 0.55f, 0.8f), _newMonth, _newYear, 0, 0f, 0f, true);
                else
                    Page(c, card, 1f, _newMonth, _newYear, _newWeek, 0f, Seg(t, 0.8f, 0.97f), true);
            }
            // The skip hint appears below the card once progress passes 0.3.
            if (t > 0.3f)
            {
                string hint = "Klick zum Überspringen";
                Vector2 m = c.Measure(hint, 13f, false);
                c.Text(hint, Bounds.X + (Bounds.Width - m.X) / 2f, card.Bottom + 18,
                    13, false, new Color(200, 200, 200, 160));
            }
        }
    }
}
