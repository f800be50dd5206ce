using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ZalveTix;

namespace ZalveTix.DesktopUi;

/// <summary>Owns the current screen and the modal dialog layer. Handles hovering,
/// clicking, dragging of native scroll bars, the mouse wheel, tooltips and toasts.</summary>
internal sealed class UiRoot
{
    public Widget Screen;
    public readonly UiContext Ctx = new UiContext();
    public readonly DialogLayer Dialogs = new DialogLayer();
    public int Width, Height;

    private readonly List<Toast> _toasts = new List<Toast>();
    private Widget _tipFor;
    private UiScroll _dragBar;      // scrollbar currently being dragged
    private int _dragGrab;          // thumb grab offset when the drag started
    private float _tipTime;

    private sealed class Toast { public string Text; public Color Color; public Point Pos; public float Age; }

    /// <summary>Invoked right before any button's click handler runs.</summary>
    public System.Action OnAnyClick;

    /// <summary>True while a scroll-bar thumb is being dragged — the shell keeps the
    /// game camera still so a drag that starts on a bar never rotates the city.</summary>
    public bool BarDragging => _dragBar != null;

    public bool ModalActive => Dialogs.Active;

    public void AddToast(string text, Color color, Point pos)
    {
        _toasts.Add(new Toast { Text = UiFonts.Clean(text), Color = color, Pos = pos });
    }

    public void SetScreen(Widget screen)
    {
        Screen = screen;
        Ctx.Active = null;
    }

    /// <summary>Advances interaction by one frame. Arranges both layers against the
    /// current window size, routes the mouse position and the button edges through the
    /// deepest widget under the pointer, and ages the toasts.</summary>
    /// <param name="dt">Seconds since the last frame.</param>
    /// <param name="w">Window width in pixels.</param>
    /// <param name="h">Window height in pixels.</param>
    public void Update(float dt, int w, int h)
    {
        Width = w;
        Height = h;
        UiContext c = Ctx;
        c.Time += dt;
        Dialogs.Update(c, w, h);
        if (Screen != null)
        {
            Screen.Local = new Rectangle(0, 0, w, h);
            Screen.Arrange(Point.Zero);
        }

        Dialogs.Arrange(Point.Zero);

        // While a dialog is open only the dialog layer is hit-tested, so the screen behind it gets
        // no hover, click or wheel.
        Widget target = Dialogs.Active ? Dialogs : Screen;
        c.Hover = target != null ? target.HitTest(c.MousePos, true) : null;

        if (c.LeftPressed && target != null)
        {
            // a press on a native scroll bar becomes a thumb drag instead of a click
            Widget hit = target.HitTest(c.MousePos, false);
            // Walks up from the deepest widget so a press on any child inside a scroll view still
            // finds the enclosing UiScroll.
            while (hit != null && !(hit is UiScroll))
                hit = hit.Parent;
            // Only a press inside the track of a view that shows a bar starts a drag; a press on
            // the content falls through to the normal click path.
            if (hit is UiScroll sc && sc.HasBar && sc.TrackRect.Contains(c.MousePos))
            {
                _dragBar = sc;
                Rectangle th = sc.ThumbRect;
                if (th.Contains(c.MousePos))
                    _dragGrab = c.MousePos.Y - th.Y;           // grabbed the thumb
                else
                {
                    // Grabbing the thumb at its middle centres it on the pointer, e.g. a 40 px
                    // thumb clicked at y=300 is scrolled to start at y=280.
                    _dragGrab = th.Height / 2;                  // clicked the track - jump
                    sc.ScrollToThumb(c.MousePos.Y - _dragGrab);
                }
                c.Hover = null;                               // a bar drag is no button click
            }
        }

        // The drag outlives the pointer leaving the bar and ends only when the left button is no
        // longer down.
        if (_dragBar != null)
        {
            if (c.LeftDown)
            {
                _dragBar.ScrollToThumb(c.MousePos.Y - _dragGrab);
                c.Hover = null;
            }
            else
                _dragBar = null;
        }

        // Active is only taken on a press that did not start a drag, and a click fires only when
        // release happens over that same widget.
        if (c.LeftPressed && _dragBar == null)
            c.Active = c.Hover;
        if (c.LeftReleased)
        {
            Widget act = c.Active;
            c.Active = null;
            if (act != null && act == c.Hover && act.Enabled)
            {
                // OnAnyClick runs before the handler, so it still runs if the handler swaps the
                // screen.
                if (act is UiButton && OnAnyClick != null)
                    OnAnyClick();
                act.OnClick();
            }
        }

        int wheel = c.WheelDelta;
        if (wheel != 0 && target != null)
        {
            Widget hit = target.HitTest(c.MousePos, false);
            while (hit != null && !(hit is UiScroll))
                hit = hit.Parent;
            if (hit is UiScroll sc)
                sc.ScrollBy(-wheel / 120f * 56);
        }

        if (Screen != null)
            Screen.Update(c);

        // The tooltip delay restarts whenever the hovered widget changes, including to or from
        // null.
        if (!ReferenceEquals(c.Hover, _tipFor))
        {
            _tipFor = c.Hover;
            _tipTime = 0;
        }
        else
            _tipTime += dt;

        for (int i = _toasts.Count - 1; i >= 0; i--)
        {
            _toasts[i].Age += dt;
            // Toasts live 1.4 s; iterating backwards keeps indices valid while removing.
            if (_toasts[i].Age > 1.4f)
                _toasts.RemoveAt(i);
        }
    }

    public void Draw()
    {
        UiContext c = Ctx;
        c.Begin(new Rectangle(0, 0, Width, Height));
        if (Screen != null)
            Screen.Draw(c);
        Dialogs.Draw(c);

        // A tooltip shows only after 0.45 s of steady hover on a button and never over a modal
        // dialog.
        if (_tipFor is UiButton tb && !string.IsNullOrEmpty(tb.Tooltip) && _tipTime > 0.45f && !Dialogs.Active)
        {
            var lines = new List<string>();
            UiLabel.WrapLines(c, UiFonts.Clean(tb.Tooltip), 14, false, 380, true, lines);
            float w = 0;
            foreach (string ln in lines)
                w = Math.Max(w, c.Measure(ln, 14).X);
            int thumb = tb.TooltipImage != null ? 96 : 0;
            int tw = (int)w + 20 + thumb;
            // Text height is line count times 14 px at 1.3 line spacing plus 16 padding; with an
            // image the box is at least 100 px so the 84 px thumbnail fits.
            int th = Math.Max((int)(lines.Count * 14 * 1.3f) + 16, thumb > 0 ? 100 : 0);
            // Offsets from the pointer are clamped so the box stays 6 px inside the right and
            // bottom edges.
            int tx = Math.Min(Width - tw - 6, c.Mouse.X + 16);
            int ty = Math.Min(Height - th - 6, c.Mouse.Y + 20);
            c.Fill(new Rectangle(tx, ty, tw, th), new Color(10, 10, 14, 245));
            c.Stroke(new Rectangle(tx, ty, tw, th), UiColor.Accent);
            if (thumb > 0)
            {
                var t = tb.TooltipImage;
                // The image is scaled to fit an 84 x 84 box keeping its aspect ratio.
                float sc = Math.Min(84f / t.Width, 84f / t.Height);
                c.Batch.Draw(t, new Rectangle(tx + 10, ty + 8, (int)(t.Width * sc), (int)(t.Height * sc)), Color.White);
            }
            for (int i = 0; i < lines.Count; i++)
                c.Text(lines[i], tx + 10 + thumb, ty + 8 + i * 14 * 1.3f, 14, false, UiColor.TextPrimary);
        }

        foreach (Toast t in _toasts)
        {
            float k = t.Age / 1.4f;
            // Alpha falls with the square of age, so a toast fades slowly at first: at half its
            // life it is still at 75 %.
            Color col = t.Color * (1f - k * k);
            float tw = c.Measure(t.Text, 17, true).X;
            // Centred horizontally on Pos and drifting up to 30 px over its lifetime.
            c.Text(t.Text, t.Pos.X - tw / 2f, t.Pos.Y - 30f * k - 10, 17, true, col);
        }
        c.End();
    }
}
