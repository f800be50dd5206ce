/*
 * Carries the per-frame drawing and input state handed to every widget: current and previous mouse
 * and keyboard snapshots for edge detection, and a SpriteBatch with a one-pixel texture for filled
 * rectangles and text. Clipping is a stack of scissor rectangles; Begin must be called before any
 * drawing and End afterwards, with PushClip and PopClip paired in between.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ZalveTix.DesktopUi
{
    /// <summary>Zeichen- und Eingabe-Kontext, der pro Bild an alle Steuerelemente durchgereicht wird.</summary>
    internal sealed class UiContext
    {
        public GraphicsDevice Device;
        public SpriteBatch Batch;
        public Texture2D Pixel;
        public UiFonts Fonts;
        /// <summary>
        /// The previous snapshots must be set by the caller each frame; LeftPressed, LeftReleased,
        /// KeyPressed and WheelDelta are true or nonzero only on the frame where current and
        /// previous differ.
        /// </summary>
        public MouseState Mouse, PrevMouse;
        public KeyboardState Kb, PrevKb;
        public Widget Hover, Active;
        public float Time;

        /// <summary>
        /// Shared by every batch start; enabling the scissor test is what makes PushClip's
        /// rectangle actually cut off drawing.
        /// </summary>
        private static readonly RasterizerState ScissorState = new RasterizerState { CullMode = CullMode.None, ScissorTestEnable = true };
        private readonly Stack<Rectangle> _clips = new Stack<Rectangle>();
        private Rectangle _screen;

        public Point MousePos { get { return new Point(Mouse.X, Mouse.Y); } }

        public bool LeftPressed { get { return Mouse.LeftButton == ButtonState.Pressed && PrevMouse.LeftButton == ButtonState.Released; } }
        public bool LeftReleased { get { return Mouse.LeftButton == ButtonState.Released && PrevMouse.LeftButton == ButtonState.Pressed; } }
        public bool LeftDown { get { return Mouse.LeftButton == ButtonState.Pressed; } }
        public int WheelDelta { get { return Mouse.ScrollWheelValue - PrevMouse.ScrollWheelValue; } }

        public bool KeyPressed(Keys k) { return Kb.IsKeyDown(k) && PrevKb.IsKeyUp(k); }

        public void Begin(Rectangle screen)
        {
            // Begin drops any clips left over from the previous frame and starts with the whole
            // screen as the scissor area.
            _clips.Clear();
            _screen = screen;
            Device.ScissorRectangle = screen;
            BeginBatch();
        }

        public void End() { Batch.End(); }

        public void PushClip(Rectangle r)
        {
            var cur = _clips.Count > 0 ? _clips.Peek() : _screen;
            // Intersecting with the current clip means nested clips can only shrink; a rectangle
            // fully outside yields an empty area.
            var next = Rectangle.Intersect(cur, r);
            _clips.Push(next);
            // In deferred mode sprites are drawn at End, so the batch is flushed before the
            // scissor changes; otherwise already queued sprites would be clipped to the new
            // rectangle.
            Batch.End();
            Device.ScissorRectangle = next;
            BeginBatch();
        }

        public void PopClip()
        {
            // An extra pop on an empty stack falls back to the full screen instead of throwing.
            if (_clips.Count > 0) _clips.Pop();
            var cur = _clips.Count > 0 ? _clips.Peek() : _screen;
            Batch.End();
            Device.ScissorRectangle = cur;
            BeginBatch();
        }

        private void BeginBatch()
        {
            Batch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, ScissorState);
        }

        public void Fill(Rectangle r, Color c)
        {
            // Fully transparent colours and empty rectangles are skipped without a draw call.
            if (c.A == 0 || r.Width <= 0 || r.Height <= 0) return;
            Batch.Draw(Pixel, r, c);
        }

        /// <summary>
        /// The border lies inside r with thickness t; the four strips overlap at the corners.
        /// </summary>
        public void Stroke(Rectangle r, Color c, int t = 1)
        {
            Fill(new Rectangle(r.X, r.Y, r.Width, t), c);
            Fill(new Rectangle(r.X, r.Bottom - t, r.Width, t), c);
            Fill(new Rectangle(r.X, r.Y, t, r.Height), c);
            Fill(new Rectangle(r.Right - t, r.Y, t, r.Height), c);
        }

        public void FillGradient(Rectangle r, Color top, Color bottom, int step)
        {
            if (r.Height <= 0 || r.Width <= 0) return;
            if (step < 1) step = 1;
            // Fills bands of step pixels from top to bottom; for height 5 and step 2 the bands
            // start at 0, 2 and 4 with t 0, 0.5 and 1, and the last band is only 1 px high.
            for (int y = 0; y < r.Height; y += step)
            {
                float t = r.Height <= 1 ? 0 : (float)y / (r.Height - 1);
                Fill(new Rectangle(r.X, r.Y + y, r.Width, Math.Min(step, r.Height - y)), Color.Lerp(top, bottom, t));
            }
        }

        public void Text(string text, float x, float y, float size, bool bold, Color color)
        {
            if (string.IsNullOrEmpty(text)) return;
            // The position is rounded to whole pixels so linear sampling does not smear the glyphs
            // between pixels.
            Fonts.Get(size, bold).DrawText(Batch, text, new Vector2((float)Math.Round(x), (float)Math.Round(y)), color);
        }

        public Vector2 Measure(string text, float size, bool bold = false) { return Fonts.Measure(text, size, bold); }
    }
}
