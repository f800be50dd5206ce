/*
 * Defines the theme colours converted to MonoGame colours and the Widget base that every control
 * builds on. Widgets form a tree: Arrange turns each child's Local rectangle into screen Bounds
 * from its parent's child origin, Update and Draw walk the tree depth first, skipping hidden
 * branches, and HitTest searches it in reverse order to find the topmost widget under a point.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ZalveTix.DesktopUi
{
    internal static class UiColor
    {
        public static Color From(System.Drawing.Color c) { return new Color(c.R, c.G, c.B, c.A); }
        /// <summary>
        /// Returns a premultiplied colour, as AlphaBlend expects: (200, 100, 0) at 0.5 becomes
        /// (100, 50, 0, 127).
        /// </summary>
        public static Color Alpha(Color c, float a) { return new Color((int)(c.R * a), (int)(c.G * a), (int)(c.B * a), (int)(255 * a)); }
        public static Color Lerp(Color a, Color b, float t) { return Color.Lerp(a, b, t); }

        public static readonly Color BgDark = From(Theme.BgDark), BgSidebar = From(Theme.BgSidebar), BgTopBar = From(Theme.BgTopBar);
        public static readonly Color BgCard = From(Theme.BgCard), BgCardAlt = From(Theme.BgCardAlt);
        public static readonly Color Accent = From(Theme.Accent), AccentHover = From(Theme.AccentHover);
        public static readonly Color NavBtn = From(Theme.NavBtn), NavBtnHover = From(Theme.NavBtnHover), NavBtnActive = From(Theme.NavBtnActive);
        public static readonly Color Border = From(Theme.Border);
        public static readonly Color TextPrimary = From(Theme.TextPrimary), TextSecondary = From(Theme.TextSecondary), TextMuted = From(Theme.TextMuted);
        public static readonly Color Success = From(Theme.Success), Info = From(Theme.Info), Gold = From(Theme.Gold);
    }

    /// <summary>Basis aller Steuerelemente: Rechteck, Kinder, Hit-Test und Zeichnen.</summary>
    internal abstract class Widget
    {
        public Rectangle Local;   // relativ zum Elternelement
        public Rectangle Bounds;  // Bildschirm-Koordinaten, nach Arrange gültig
        public Widget Parent;
        public readonly List<Widget> Children = new List<Widget>();
        public bool Visible = true;
        public bool Enabled = true;

        public virtual bool Interactive { get { return false; } }
        public virtual void OnClick() { }

        public T Add<T>(T w) where T : Widget { w.Parent = this; Children.Add(w); return w; }
        public void Remove(Widget w) { if (Children.Remove(w)) w.Parent = null; }
        public void Clear() { foreach (var c in Children) c.Parent = null; Children.Clear(); }

        /// <summary>
        /// Subclasses can override this to place children somewhere other than the widget's own
        /// top-left corner.
        /// </summary>
        protected virtual Point ChildOrigin() { return Bounds.Location; }

        public virtual void Arrange(Point origin)
        {
            // Arrange must run before drawing or hit testing, because Bounds is only recomputed
            // here from the parent origin plus Local.
            Bounds = new Rectangle(origin.X + Local.X, origin.Y + Local.Y, Local.Width, Local.Height);
            var o = ChildOrigin();
            for (int i = 0; i < Children.Count; i++) Children[i].Arrange(o);
        }

        public virtual void Update(UiContext c)
        {
            if (!Visible) return;
            for (int i = 0; i < Children.Count; i++) Children[i].Update(c);
        }

        protected virtual void DrawSelf(UiContext c) { }
        public virtual void Draw(UiContext c)
        {
            if (!Visible) return;
            // The widget is drawn before its children, so children appear on top of it and later
            // children on top of earlier ones.
            DrawSelf(c);
            DrawChildren(c);
        }
        protected virtual void DrawChildren(UiContext c)
        {
            for (int i = 0; i < Children.Count; i++) Children[i].Draw(c);
        }

        /// <summary>Hit-Test: sucht das Kind-Steuerelement unter der Maus (von oben nach unten).</summary>
        public virtual Widget HitTest(Point p, bool interactiveOnly)
        {
            // A point outside a widget's Bounds skips all of its children, so children sticking
            // out past the parent cannot be hit.
            if (!Visible || !Bounds.Contains(p)) return null;
            // Searched from the last child to the first, because later children are drawn on top
            // and should win.
            for (int i = Children.Count - 1; i >= 0; i--)
            {
                var h = Children[i].HitTest(p, interactiveOnly);
                if (h != null) return h;
            }
            // In interactive-only mode a non-interactive widget returns null, so the search
            // continues with the remaining siblings and then with the parent's own check.
            if (!interactiveOnly || Interactive) return this;
            return null;
        }
    }
}
