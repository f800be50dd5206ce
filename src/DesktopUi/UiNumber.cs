/*
 * Edits a decimal between Min and Max through four step buttons and a click-to-type box. Every
 * change goes through SetValue, which rounds and clamps the value and raises Changed only when it
 * really changes. The static Focused field marks the single instance whose box takes keys.
 * NumBox.OnClick sets it, Update collects keys into _buf while it is set, and Commit parses the
 * buffer and releases it. Each button commits any pending typed edit before it applies its step.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ZalveTix.DesktopUi
{
    /// <summary>
    /// A compact numeric input: a central text box the player clicks and types into, with − / +
    /// buttons (single ±<see cref="Step"/> and fast ±<see cref="Step"/>·10) left and right. Typing is
    /// accepted as a fluid numeric edit and only committed (clamped to [Min, Max]) on Enter, Tab or
    /// clicking elsewhere; Escape discards it.
    /// </summary>
    internal sealed class UiNumber : Widget
    {
        private readonly UiButton _m1, _m10, _p1, _p10;
        private readonly NumBox _box;

        /// <summary>
        /// The constructor and SetValue store Value already rounded and clamped; assigning the
        /// field directly skips that.
        /// </summary>
        public decimal Value;
        public decimal Min, Max = 999999, Step = 1m;
        public int     Decimals;
        public string  Suffix = "";
        public System.Action Changed;

        /// <summary>
        /// The typed text: digits and at most one '.', capped at 9 characters. It has no sign, so
        /// negative values can be reached only with the buttons.
        /// </summary>
        private string _buf = "";

        /// <summary>The widget that currently holds keyboard input (or null).</summary>
        public static UiNumber Focused;
        public static bool     EscUsed;

        public UiNumber(decimal value, decimal min, decimal max, decimal step, int decimals, string suffix = "")
        {
            Min = min; Max = max; Step = step; Decimals = decimals; Suffix = suffix;
            Value = Clamp(value);
            Local.Height = 42;
            _m10 = Add(MakeBtn("--", () => { Nudge(-Step * 10); }));
            _m1  = Add(MakeBtn("-",  () => { Nudge(-Step); }));
            _box = Add(new NumBox(this));
            _p1  = Add(MakeBtn("+",  () => { Nudge(Step); }));
            _p10 = Add(MakeBtn("++", () => { Nudge(Step * 10); }));
        }

        private UiButton MakeBtn(string t, System.Action a)
        {
            var b = new UiButton(t, () => { Commit(); a(); }); b.Size = 17f; b.Normal = UiColor.BgCardAlt; b.BorderColor = UiColor.Border; return b;
        }

        /// <summary>
        /// Rounds first with decimal's default midpoint-to-even rule, then clamps: with one decimal
        /// 2.25 becomes 2.2, and with Max 10 an input of 12.34 becomes 10.
        /// </summary>
        private decimal Clamp(decimal v) { v = System.Math.Round(v, Decimals); return v < Min ? Min : (v > Max ? Max : v); }

        public void SetValue(decimal v, bool notify)
        {
            var nv = Clamp(v);
            bool changed = nv != Value;
            Value = nv;
            if (changed && notify) Changed?.Invoke();
        }

        private void Nudge(decimal d) { SetValue(Value + d, true); }

        public string Format() { return Value.ToString("F" + Decimals, System.Globalization.CultureInfo.InvariantCulture); }

        /// <summary>
        /// Does nothing unless this instance holds focus. An empty or unparsable buffer releases
        /// focus and leaves Value as it was.
        /// </summary>
        private void Commit()
        {
            if (Focused != this) return;
            Focused = null;
            if (decimal.TryParse(_buf, System.Globalization.NumberStyles.Number,
                 System.Globalization.CultureInfo.InvariantCulture, out decimal parsed))
                SetValue(parsed, true);
        }

        private void Cancel()
        {
            if (Focused == this) Focused = null;
        }

        public override void Arrange(Microsoft.Xna.Framework.Point origin)
        {
            int w = Local.Width, h = Local.Height;
            int btnW = 44, gap = 4;
            _m10.Local = new Rectangle(0, 0, btnW, h);
            _m1.Local  = new Rectangle(btnW + gap, 0, btnW, h);
            _p10.Local = new Rectangle(w - btnW, 0, btnW, h);
            _p1.Local  = new Rectangle(w - 2 * btnW - gap, 0, btnW, h);
            // Two 44-pixel buttons and two 4-pixel gaps take 96 pixels on each side, so at width
            // 400 the box spans 96 to 304; it is never narrower than 40.
            int x = 2 * (btnW + gap), bw = System.Math.Max(40, w - 2 * x);
            _box.Local = new Rectangle(x, 0, bw, h);
            base.Arrange(origin);
        }

        public override void Update(UiContext c)
        {
            if (!Visible) return;
            base.Update(c);
            if (Focused != this) return;
            // A press anywhere but the box, this widget's own buttons included, commits the typed
            // value.
            if (c.LeftPressed && c.Hover != _box) { Commit(); return; }
            var nums = new[] { Keys.D0, Keys.D1, Keys.D2, Keys.D3, Keys.D4, Keys.D5, Keys.D6, Keys.D7, Keys.D8, Keys.D9 };
            var pads = new[] { Keys.NumPad0, Keys.NumPad1, Keys.NumPad2, Keys.NumPad3, Keys.NumPad4,
                               Keys.NumPad5, Keys.NumPad6, Keys.NumPad7, Keys.NumPad8, Keys.NumPad9 };
            for (int d = 0; d < 10; d++)
                if (c.KeyPressed(nums[d]) || c.KeyPressed(pads[d])) { if (_buf.Length < 9) _buf += (char)('0' + d); }
            // The comma key also enters '.', to match the invariant culture that Commit parses
            // with; an empty buffer gets "0." so the text stays a valid number.
            if (Decimals > 0 && (c.KeyPressed(Keys.OemPeriod) || c.KeyPressed(Keys.OemComma)
                                 || c.KeyPressed(Keys.Decimal)))
                if (_buf.IndexOf('.') < 0 && _buf.Length < 9) _buf += _buf.Length == 0 ? "0." : ".";
            if (c.KeyPressed(Keys.Back) && _buf.Length > 0) _buf = _buf.Substring(0, _buf.Length - 1);
            if (c.KeyPressed(Keys.Enter) || c.KeyPressed(Keys.Tab)) { Commit(); return; }
            if (c.KeyPressed(Keys.Escape)) { Cancel(); EscUsed = true; }
        }

        private void Focus()
        {
            Focused = this;
            // Clearing the buffer on focus makes typing replace the shown value instead of editing
            // it.
            _buf = "";
        }

        private sealed class NumBox : Widget
        {
            private readonly UiNumber _owner;
            public NumBox(UiNumber o) { _owner = o; }
            public override bool Interactive { get { return Visible && Enabled; } }
            public override void OnClick() { _owner.Focus(); }
            protected override void DrawSelf(UiContext c)
            {
                bool f = UiNumber.Focused == _owner;
                c.Fill(Bounds, UiColor.BgDark);
                c.Stroke(Bounds, f ? UiColor.Accent : UiColor.Border, f ? 2 : 1);
                string s = f
                    ? (_owner._buf.Length == 0 ? "" : _owner._buf) + (((int)(c.Time * 2) % 2 == 0) ? "|" : "")
                    : _owner.Format() + (_owner.Suffix.Length > 0 ? " " + _owner.Suffix : "");
                // Gold marks the box being edited; a disabled box is muted whether focused or not.
                var col = Enabled ? (f ? UiColor.Gold : UiColor.TextPrimary) : UiColor.TextMuted;
                float w = c.Measure(s, 18, true).X;
                c.Text(s, Bounds.X + (Bounds.Width - w) / 2f, Bounds.Y + (Bounds.Height - 18) / 2f - 1, 18, true, col);
            }
        }
    }
}
