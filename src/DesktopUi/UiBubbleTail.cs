/*
 * Two widgets: a speech-bubble pointer painted one pixel column at a time, and a single-line text
 * box. A character passed to the static Feed is queued only while some box is focused. That box
 * drains the queue in its Update, passing each character through Insert's filters, then handles
 * Backspace with a held-key repeat and calls Submit on Enter. Focus is one static field shared by
 * every box, so focusing one box takes focus from the rest. Drawing trims the start of the text
 * until the rest fits, blinks a caret and shows a length counter.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ZalveTix.DesktopUi;

// Speech-bubble pointer: a wedge that widens from left to right.
internal sealed class UiBubbleTail : Widget
{
    public Color Fill = Color.White;
    public Color Edge = Color.Black;

    protected override void DrawSelf(UiContext c)
    {
        // The tail is centred vertically: with height 20, half is 10 and each column spans up to
        // 10 px above and below the middle row.
        int half = Bounds.Height / 2;
        for (int x = 0; x < Bounds.Width; x++)
        {
            // t runs from 0 at the left column to 1 at the right one, and Max stops a division by
            // zero when the width is 1. With width 11 and x = 5, t is 0.5, so w = 5 for half = 10
            // and the column covers Y+5 to Y+15.
            float t = (float)x / Math.Max(1, Bounds.Width - 1);
            int w = (int)Math.Round(half * t);              // half-width at this column
            int top = Bounds.Y + half - w;
            // At x = 0, w is 0 and Max leaves a 1-pixel tip.
            c.Fill(new Rectangle(Bounds.X + x, top, 1, Math.Max(1, w * 2)), Edge);
            // fill a couple of rows in so the tail reads as solid
            if (w > 2)
            {
                // The fill is inset 2 px at top and bottom, leaving 2-pixel edge rows; requiring w
                // > 2 keeps the inset height at least 2.
                c.Fill(new Rectangle(Bounds.X + x, top + 2, 1, Math.Max(1, w * 2 - 4)), Fill);
            }
        }
    }
}

// Bounded text entry — click to focus, stops growing at MaxLen.
internal sealed class UiTextBox : Widget
{
    public string Text = "";
    public int MaxLen = 50;
    public string Placeholder = "";
    public Action Changed;
    public Action Submit;

    /// <summary>
    /// Shared by all instances, so only one box receives typed input at a time.
    /// </summary>
    public static UiTextBox Focused;
    /// <summary>
    /// Once 64 characters are waiting, further ones are dropped until the focused box drains the
    /// queue.
    /// </summary>
    private static readonly Queue<char> Typed = new();
    // Typed characters are queued here and taken in by the focused box.
    public static void Feed(char ch) { if (Focused != null && Typed.Count < 64) { Typed.Enqueue(ch); } }
    /// <summary>
    /// The time at which a held Backspace next deletes.
    /// </summary>
    private float _repeatAt;

    public override bool Interactive => Visible && Enabled;

    public override void OnClick() => Focus();

    public void Focus()
    {
        Focused = this;
        // Clearing stops characters queued for the previously focused box from landing in this
        // one.
        Typed.Clear();
    }

    public void Blur()
    {
        if (Focused == this)
        {
            Focused = null;
        }
    }

    private void Insert(char ch)
    {
        // Rejects control characters, DEL, surrogate halves (so nothing outside the basic plane
        // gets in) and braces.
        if (ch < ' ' || ch == 127 || char.IsSurrogate(ch) || ch == '{' || ch == '}')
        {
            return;
        }
        if (Text.Length >= MaxLen)
        {
            return;
        }
        if (ch == ' ')
        {
            // Refuses a leading space and a second space in a row.
            if (Text.Length == 0 || Text.EndsWith(" ")) { return; }
        }
        else if (UiFonts.Clean(ch.ToString()).Length == 0)
        {
            return;  // symbol or emoji that UiFonts.Clean drops
        }
        Text += ch;
        Changed?.Invoke();
    }

    private void Backspace()
    {
        if (Text.Length == 0)
        {
            return;
        }
        Text = Text.Substring(0, Text.Length - 1);
        Changed?.Invoke();
    }

    public override void Update(UiContext c)
    {
        if (!Visible)
        {
            return;
        }
        base.Update(c);

        if (Focused != this)
        {
            return;
        }

        // A click anywhere else drops focus.
        if (c.LeftPressed && c.Hover != this)
        {
            // Characters still queued are left in place until the next Focus clears them.
            Blur();
            return;
        }

        // All queued characters are applied in arrival order; those Insert refuses are discarded.
        while (Typed.Count > 0)
        {
            Insert(Typed.Dequeue());
        }
        if (c.KeyPressed(Keys.Back))
        {
            Backspace();
            // The first press deletes at once and then waits 0.45 s; a press at 10.0 s repeats at
            // 10.45, 10.49 and so on while held.
            _repeatAt = c.Time + 0.45f;
        }
        else if (c.Kb.IsKeyDown(Keys.Back) && c.Time >= _repeatAt)
        {
            Backspace();
            _repeatAt = c.Time + 0.04f;     // repeat behaves like real key repeat
        }
        if (c.KeyPressed(Keys.Enter))
        {
            Submit?.Invoke();
        }
    }

    protected override void DrawSelf(UiContext c)
    {
        bool on = Focused == this;
        c.Fill(Bounds, UiColor.BgDark);
        c.Stroke(Bounds, on ? UiColor.Accent : UiColor.Border, on ? 2 : 1);

        float textSize = 20f;
        // The text area is the box width minus 80 px of margins.
        float availW = Bounds.Width - 28 - 52;
        string shown = Text;
        // Leading characters are dropped until the rest fits, so the end of the text stays
        // visible; at least one character is always kept.
        while (shown.Length > 1 && c.Measure(shown, textSize, true).X > availW)
        {
            shown = shown.Substring(1);      // scroll so the caret stays in view
        }
        float textX = Bounds.X + 14;
        float baseY = Bounds.Y + (Bounds.Height - textSize) / 2f - 1f;
        if (Text.Length == 0 && !on)
        {
            c.Text(Placeholder, textX, baseY, textSize, false, UiColor.TextMuted);
        }
        else
        {
            c.Text(shown, textX, baseY, textSize, true, UiColor.TextPrimary);
            // The caret shows during the first half of each second, where (int)(Time*2) is even.
            if (on && (int)(c.Time * 2) % 2 == 0)
            {
                // The caret goes just after the visible text's measured width.
                float w = shown.Length == 0 ? 0 : c.Measure(shown, textSize, true).X;
                c.Fill(new Rectangle((int)(textX + 1 + w), Bounds.Y + 9, 2, Bounds.Height - 18), UiColor.Gold);
            }
        }

        // For example "12/50"; it turns gold once the length reaches MaxLen.
        string counter = Text.Length + "/" + MaxLen;
        float cw = c.Measure(counter, 12f, false).X;
        c.Text(counter, Bounds.Right - 10 - cw, Bounds.Y + (Bounds.Height - 12f) / 2f - 1f, 12f, false,
            Text.Length >= MaxLen ? UiColor.Gold : UiColor.TextMuted);
    }
}
