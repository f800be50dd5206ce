/*
 * Clickable widget that paints a background chosen from its state, an optional left stripe and
 * border, an optional icon (plain or on a dark plate), then one or more lines of text and finally
 * a caller-supplied overlay. Hover and pressed state come from UiContext's Hover and Active, and a
 * click runs the Click action if one is set. Primary is a preset that uses the accent colours.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix.DesktopUi
{
    internal sealed class UiButton : Widget
    {
        public Action Click;
        public Color Normal = UiColor.NavBtn, HoverColor = UiColor.NavBtnHover, Pressed = UiColor.Accent, Disabled = UiColor.BgCardAlt;
        public Color TextColor = UiColor.TextPrimary, DisabledText = UiColor.TextMuted;
        public Color StripeColor = Color.Transparent, BorderColor = Color.Transparent, SelectedColor = UiColor.NavBtnActive;
        public bool StripeAlways; // stripe shown even when neither hovered nor selected
        public float Size = 15f;
        public bool Bold = true;
        public UiAlign Align = UiAlign.Center;
        public int PadLeft = 14;
        public Action<UiContext, Rectangle> Overlay; // extra drawing on top of the button
        public Texture2D Icon;                      // optional image
        public bool LogoPlate;                      // dark slab behind the image
        public Texture2D TooltipImage;              // shown with the tooltip
        public string Tooltip;
        public bool Selected;
        private string _text = "";
        public string Text
        {
            get => _text;
            set => _text = UiFonts.Clean(value); // every write is cleaned for the font
        }

        public UiButton() { }
        /// <summary>
        /// Assigns through Text, so constructor text is cleaned like any later write.
        /// </summary>
        public UiButton(string text, Action click) { Text = text; Click = click; }

        public static UiButton Primary(string text, Action click)
        {
            return new UiButton(text, click) { Normal = UiColor.Accent, HoverColor = UiColor.AccentHover, Pressed = UiColor.AccentHover };
        }

        public override bool Interactive { get { return Visible && Enabled; } }

        public override void OnClick() { if (Click != null) Click(); }

        protected override void DrawSelf(UiContext c)
        {
            bool hot = c.Hover == this;
            bool down = hot && c.Active == this;
            // Colours are picked in this priority: disabled, then pressed (the hover colour
            // darkened 20% toward black), hover, selected, normal; pressed also needs the pointer
            // still over the button.
            Color bg = !Enabled ? Disabled : down ? (Color.Lerp(HoverColor, Color.Black, 0.2f)) : hot ? HoverColor
                : Selected ? SelectedColor : Normal;
            c.Fill(Bounds, bg);
            // The 4-pixel left stripe appears only when StripeColor has some alpha and the button
            // is hot, selected or StripeAlways.
            if (StripeColor.A > 0 && (hot || Selected || StripeAlways))
                c.Fill(new Rectangle(Bounds.X, Bounds.Y, 4, Bounds.Height), StripeColor);
            if (BorderColor.A > 0)
                c.Stroke(Bounds, Selected ? UiColor.Accent : BorderColor, Selected ? 2 : 1);
            Color textColor = Enabled ? TextColor : DisabledText;
            int indent = 0;
            if (Icon != null && LogoPlate)
            {
                // icon centred on a dark slab, at least 96 and at most 132 wide
                int slabH = Bounds.Height - 12;
                // Example: a 60-high button gives slabH 48, so slabW is clamped up to 96.
                int slabW = Math.Min(132, Math.Max(slabH, 96));
                Rectangle slab = new Rectangle(Bounds.X + 12, Bounds.Y + 6, slabW, slabH);
                c.Fill(slab, new Color(30, 31, 36));
                c.Stroke(slab, new Color(70, 72, 82), 1);
                int maxW = slabW - 10;
                int maxH = slabH - 10;
                // A uniform scale fits the icon inside the slab, less 5 pixels on each side,
                // keeping its aspect ratio; w and h never drop below 1.
                float m = Math.Min((float)maxW / Icon.Width, (float)maxH / Icon.Height);
                int w = Math.Max(1, (int)(Icon.Width * m));
                int h = Math.Max(1, (int)(Icon.Height * m));
                c.Batch.Draw(Icon, new Rectangle(slab.X + (slabW - w) / 2, slab.Y + (slabH - h) / 2, w, h),
                    Enabled ? Color.White : new Color(150, 150, 150));
                // Text starts past the slab plus its 12-pixel left offset.
                indent = slabW + 12;
            }
            else if (Icon != null)
            {
                // Plain icons fit a square box of Bounds.Height - 12, never under 16 pixels,
                // placed 8 pixels in from the left.
                int iconBox = Math.Max(16, Bounds.Height - 12);
                float m = Math.Min((float)iconBox / Icon.Width, (float)iconBox / Icon.Height);
                int w = (int)(Icon.Width * m), h = (int)(Icon.Height * m);
                c.Batch.Draw(Icon, new Rectangle(Bounds.X + 8 + (iconBox - w) / 2, Bounds.Y + (Bounds.Height - h) / 2, w, h),
                    Enabled ? Color.White : new Color(150, 150, 150));
                indent = iconBox + 8;
            }
            // one line per '\n', the block centred vertically
            string[] lines = _text.Split('\n');
            // Example: Size 15 gives lineH 19.5; two lines in a 60-high button start 10.5 pixels
            // down.
            float lineH = Size * 1.3f;
            float y = Bounds.Y + (Bounds.Height - lines.Length * lineH) / 2f;
            foreach (string line in lines)
            {
                float x = Bounds.X + PadLeft + indent;
                if (Align != UiAlign.Left)
                {
                    float w = c.Measure(line, Size, Bold).X;
                    // Centred lines ignore PadLeft and the icon indent; right-aligned lines end
                    // PadLeft pixels from the right edge.
                    x = Align == UiAlign.Center ? Bounds.X + (Bounds.Width - w) / 2f : Bounds.Right - PadLeft - w;
                }
                // Each line is centred within its row and raised by one pixel.
                c.Text(line, x, y + (lineH - Size) / 2f - 1f, Size, Bold, textColor);
                y += lineH;
            }
            // Overlay runs last, so it draws over the background, icon and text.
            if (Overlay != null) Overlay(c, Bounds);
        }

    }
}
