/*
 * Shows the festival schedule as one row per day and lets the mouse rearrange it. Layout runs at
 * the start of every Update and rebuilds _segs from GameCore: per day, a gate block for the time
 * before the show, then each band's play block, preceded by a change block for every band after
 * the first. A press picks a segment and a drag mode. While the button is held, door times and
 * play or change overrides are written to GameCore live, and a move only tracks a drop target. On
 * release, Finish applies the reorder, updates the selection and raises the Changed and
 * SelectionChanged callbacks. DrawSelf paints the rows, the segments and the drag ghost from the
 * same _segs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace ZalveTix.DesktopUi
{
    /// <summary>
    /// The draggable timetable timeline. Solid blocks = bands (Spielzeit length).
    /// Thin block between bands = band change (Umbau length), draggable too
    /// (change length is draggable). Time ruler on top.
    /// </summary>
    internal sealed class UiTimetable : Widget
    {
        private readonly DesktopShell _sh;
        private static readonly Color[] Palette = new Color[]
        {
            new Color(120, 52, 62), new Color(52, 82, 130), new Color(70, 110, 76),
            new Color(112, 82, 128), new Color(138, 100, 48), new Color(48, 112, 118)
        };
        /// <summary>
        /// One day row stacks HeadH 26, RulerH 18 and TrackH 66, then 16 px of space, which gives
        /// RowH 126.
        /// </summary>
        private const int HeadH = 26;    // headline + smalltalk row
        private const int RulerH = 18;
        private const int TrackH = 66;
        private const int RowGap = 16;   // height of one text line inside a block (also the grip inset)
        private const int RowH = 126;    // height of one day row (head, ruler, track, labels)
        /// <summary>
        /// Width in pixels of the right-edge zone of a segment where a press starts a resize
        /// instead of a move.
        /// </summary>
        private const int Grip = 9;

        private GameCore Core { get { return _sh.Core; } }
        public override bool Interactive { get { return Visible; } }

        private enum Mode { None, Move, ResizePlay, ResizeChange, MoveDay, ResizeGate }
        /// <summary>
        /// One clickable rectangle from the last Layout. Day is the row index into _days, Index is
        /// the band's position in that row, and DayNo is the festival day number used for GameCore
        /// calls.
        /// </summary>
        private sealed class Seg
        {
            public bool IsChange;
            public bool IsGate;   // festival morning before a day's Show
            public string Band;   // band change: the band it starts
            public int Day;
            public int Index;
            public int DayNo;     // gate: owning festival day
            public Rectangle Rect;
        }

        private readonly List<Seg> _segs = new List<Seg>();
        private List<List<string>> _days = new List<List<string>>();
        private List<int> _dayNumbers = new List<int>();
        /// <summary>
        /// Pixels per minute, shared by all rows and recomputed on every Layout.
        /// </summary>
        private float _px;
        private int _dropDay = -1;
        /// <summary>
        /// The scale captured at press time. Drag deltas are converted with it, because _px can
        /// change mid-drag as durations are edited.
        /// </summary>
        private float _downPx;
        private int _origDoor;
        /// <summary>
        /// Gate state captured at press time, so each frame applies the total drag offset to the
        /// original values instead of adding up frame-to-frame changes.
        /// </summary>
        private int _origGap;
        private int _windowMin;
        private Mode _mode = Mode.None;
        private Seg _drag;
        private Point _down;
        private int _origMin;
        private bool _moved;
        /// <summary>
        /// Target row and insert position for a band move. _dropDay is -1 when there is no target.
        /// </summary>
        private int _dropIndex;
        public string Sel; // selected band, shared with the details panels
        public Action Changed;
        public Action SelectionChanged;

        public UiTimetable(DesktopShell sh) { _sh = sh; Local.Height = 3 * RowH; }

        /// <summary>Layout only, no input.</summary>
        private void Layout()
        {
            _days = Core.GetScheduleByDay();
            _dayNumbers = Core.GetUnlockedFestivalDayNumbers();
            _windowMin = Core.GetFestivalWindowMinutes();
            // All rows share one scale, so the longest day must fit; each ruler starts at that
            // day's door time.
            int span = _windowMin;
            // Every row shares one scale, so the span has to cover the festival window or the
            // longest day, whichever is larger.
            foreach (List<string> d in _days) span = Math.Max(span, Core.DayMinutes(d));
            span = Math.Max(60, span);
            int maxGate = 120;
            foreach (int dn in _dayNumbers)
            {
                // Room is also reserved for the widest pre-show gate of any day, at least 120
                // minutes.
                maxGate = Math.Max(maxGate, Core.ShowStartMinutes(dn) - Core.DoorOpenMinutes(dn));
            }
            span += maxGate;
            // Example: a 300-minute window, a 340-minute longest day and a 120-minute gate give a
            // span of 460. At a width of 926 that is (926 - 6) / 460 = 2 px per minute, and the
            // scale never drops below 1.
            _px = Math.Max(1f, (float)(Bounds.Width - 6) / span);
            Local.Height = Math.Max(1, _days.Count) * RowH;

            _segs.Clear();
            for (int d = 0; d < _days.Count; d++)
            {
                int y = Bounds.Y + d * RowH + HeadH + RulerH;
                float x = Bounds.X + 2;
                // If there are more day lists than day numbers, the last day number is reused.
                int dayNo = _dayNumbers[Math.Min(d, _dayNumbers.Count - 1)];
                // Pre-show gate: before THIS day's on-clock
                int gateMin = Core.ShowStartMinutes(dayNo) - Core.DoorOpenMinutes(dayNo);
                // The minimum width only affects the drawn rectangle. x advances by the exact gate
                // length, so a tiny gate can overlap the next block.
                int gw = Math.Max(6, (int)Math.Round(gateMin * _px));
                _segs.Add(new Seg { IsGate = true, Day = d, DayNo = dayNo,
                    Rect = new Rectangle((int)x, y, gw, TrackH) });
                x += gateMin * _px;
                for (int j = 0; j < _days[d].Count; j++)
                {
                    string band = _days[d][j];
                    if (j > 0)
                    {
                        // Change blocks are drawn 8 px lower and 50 px tall, so they sit inside
                        // the track height as thinner bars between bands.
                        int cw = Math.Max(4, (int)Math.Round(Core.BandChangeMinutesFor(band) * _px));
                        _segs.Add(new Seg { IsChange = true, Band = band, Day = d, Index = j,
                            Rect = new Rectangle((int)x, y + 8, cw, 50) });
                        // x stays a float and adds up exact minute lengths, so rounding each
                        // rectangle does not make later blocks drift.
                        x += Core.BandChangeMinutesFor(band) * _px;
                    }
                    int w = Math.Max(6, (int)Math.Round(Core.BandPlayMinutesFor(band) * _px));
                    _segs.Add(new Seg { IsChange = false, Band = band, Day = d, Index = j,
                        Rect = new Rectangle((int)x, y, w, TrackH) });
                    x += Core.BandPlayMinutesFor(band) * _px;
                }
            }
        }

        private int Snap(float v, int step)
        {
            // Rounds a minute delta to the nearest multiple of step. Example: 20 minutes with step
            // 15 gives round(1.33) * 15 = 15.
            return (int)Math.Round(v / step) * step;
        }

        public override void Update(UiContext c)
        {
            if (!Visible) return;
            // Layout runs before hit testing, so the rectangles match the current schedule and
            // widget width.
            Layout();
            Point m = c.MousePos;
            if (c.LeftPressed && c.Active == this && _mode == Mode.None)
            {
                // Edge of a band/change = resize drag.
                for (int i = _segs.Count - 1; i >= 0; i--)
                {
                    Seg s = _segs[i];
                    if (s.Rect.Contains(m))
                    {
                        _drag = s;
                        _down = m;
                        _moved = false;
                        _downPx = _px;
                        // A press inside the right Grip pixels counts as the edge.
                        bool edge = m.X >= s.Rect.Right - Grip;
                        if (s.IsGate)
                        {
                            _origDoor = Core.DoorOpenMinutes(s.DayNo);
                            _origGap = Core.ShowStartMinutes(s.DayNo) - _origDoor;
                            // Dragging the gate edge changes its length while the door time stays
                            // fixed. Dragging its body shifts the door time and keeps the gap to
                            // the show start.
                            _mode = edge ? Mode.ResizeGate : Mode.MoveDay;
                            break;
                        }
                        if (s.IsChange)
                        {
                            _mode = edge ? Mode.ResizeChange : Mode.None;
                            _origMin = Core.BandChangeMinutesFor(s.Band);
                        }
                        else
                        {
                            _mode = edge ? Mode.ResizePlay : Mode.Move;
                            _origMin = Core.BandPlayMinutesFor(s.Band);
                        }
                        // A press on the body of a change block only selects the band that follows
                        // it, with no drag.
                        if (s.IsChange && !edge) { _drag = null; SetSel(s.Band); }
                        break;
                    }
                }
            }
            if (_mode != Mode.None && _drag != null)
            {
                if (c.LeftDown)
                {
                    // Pixel offset from the press point turned into minutes. Example: 40 px at 2
                    // px per minute is 20 minutes.
                    float dMin = (m.X - _down.X) / _downPx;
                    if (_mode == Mode.ResizeGate)
                    {
                        // The gate length snaps to 15 minutes and stays between 0 and 240.
                        int g = Math.Max(0, Math.Min(240, _origGap + Snap(dMin, 15)));
                        Core.SetDayTimes(_drag.DayNo, _origDoor, _origDoor + g);
                        _moved = true;
                    }
                    else if (_mode == Mode.MoveDay)
                    {
                        // The door time snaps to 15 minutes and is clamped to GameCore's earliest
                        // and latest door times.
                        int door = Math.Max(GameCore.DoorEarliest, Math.Min(GameCore.DoorLatest, _origDoor + Snap(dMin, 15)));
                        Core.SetDayTimes(_drag.DayNo, door, door + _origGap);
                        _moved = true;
                    }
                    else if (_mode == Mode.ResizePlay)
                    {
                        // Play length snaps to 5 minutes within 5 to 240 and is stored as that
                        // band's override right away.
                        int v = Math.Max(5, Math.Min(240, _origMin + Snap(dMin, 5)));
                        Core._gameData.BandPlayOverride[_drag.Band] = v;
                        _moved = true;
                    }
                    else if (_mode == Mode.ResizeChange)
                    {
                        // Change length snaps to 5 minutes within 3 to 120 and is stored as that
                        // band's override right away.
                        int v = Math.Max(3, Math.Min(120, _origMin + Snap(dMin, 5)));
                        Core._gameData.BandChangeOverride[_drag.Band] = v;
                        _moved = true;
                    }
                    else
                    {
                        // A move only starts after the pointer travels more than 6 px (horizontal
                        // plus vertical distance), so a plain click stays a selection.
                        if (Math.Abs(m.X - _down.X) + Math.Abs(m.Y - _down.Y) > 6) _moved = true;
                        if (_moved) ComputeDrop(m);
                    }
                }
                else Finish();
            }
            else if (_mode != Mode.None) _mode = Mode.None;
            base.Update(c);
        }

        private void ComputeDrop(Point m)
        {
            if (_days.Count == 0) return;
            // The row comes from the pointer's height and is clamped to the existing days, so
            // dropping above or below the widget targets the first or last row.
            int day = Math.Max(0, Math.Min(_days.Count - 1, (m.Y - Bounds.Y) / RowH));
            // Wo im Tag: vor die erste Gruppe, deren Mitte rechts liegt
            List<Seg> inDay = new List<Seg>();
            foreach (Seg s in _segs) if (!s.IsGate && !s.IsChange && s.Day == day && s.Band != _drag.Band) inDay.Add(s);
            int idx = 0;
            // The insert index counts the other bands in that row whose center lies left of the
            // pointer. Example: centers at 100, 250 and 400 with the pointer at 300 give index 2.
            foreach (Seg s in inDay) if (s.Rect.X + s.Rect.Width / 2 < m.X) idx++;
            _dropDay = day;
            _dropIndex = idx;
        }

        private void Finish()
        {
            Mode mode = _mode;
            Seg drag = _drag;
            // Drag state is cleared before anything else, so every return path leaves the widget
            // idle.
            _mode = Mode.None;
            _drag = null;
            if (drag == null) return;
            if (mode == Mode.MoveDay || mode == Mode.ResizeGate)
            {
                // Gate edits were already written during the drag, so only listeners need telling,
                // and only if something moved.
                if (_moved && Changed != null) Changed();
                return;
            }
            if (mode == Mode.Move)
            {
                if (!_moved) { SetSel(drag.Band); }
                else if (_dropDay >= 0)
                {
                    // GameCore preserves the band set, so a cross-row move is
                    // just a reorder of the flat playing order.
                    List<List<string>> bd = Core.GetScheduleByDay();
                    // The band is removed from every day and inserted once into the target row at
                    // a clamped index, and the whole schedule is written back.
                    foreach (List<string> dl in bd) dl.Remove(drag.Band);
                    List<string> tgt = bd[Math.Min(_dropDay, bd.Count - 1)];
                    tgt.Insert(Math.Max(0, Math.Min(tgt.Count, _dropIndex)), drag.Band);
                    Core.SetScheduleByDay(bd);
                    SetSel(drag.Band);
                    if (Changed != null) Changed();
                }
            }
            else
            {
                // Resize overrides were already stored during the drag. Release selects the band
                // and raises Changed even if the pointer never moved.
                SetSel(drag.Band);
                if (Changed != null) Changed();
            }
            _dropDay = -1;
        }

        private void SetSel(string band)
        {
            Sel = band;
            if (SelectionChanged != null) SelectionChanged();
        }

        private Texture2D LogoOf(string band)
        {
            BandInfo g = Core.FindBandInfoByName(band);
            // Only real or custom bands get a logo. Any other band returns null and is drawn
            // without one.
            return g != null && (g.IsReal || g.IsCustom) ? _sh.GetLogo(g.LogoFileName) : null;
        }

        private void Label(UiContext c, string text, Rectangle r, float size, bool bold, Color col)
        {
            // Clipping keeps the text inside r, so labels never spill out of narrow blocks.
            c.PushClip(r);
            c.Text(text, r.X, r.Y, size, bold, col);
            c.PopClip();
        }

        private void DrawGate(UiContext c, Seg s)
        {
            DayPlanInfo dp = Core.GetDayPlan(s.DayNo);
            ScheduleAssessment a = dp.Gate;
            // Fill by assessment level: red for 2, amber for 1, otherwise green when the mood
            // delta is positive and blue when it is not.
            Color fill = a.Level == 2 ? new Color(122, 58, 54)
                : (a.Level == 1 ? new Color(122, 98, 44)
                : (a.MoodDelta > 0 ? new Color(52, 96, 70) : new Color(58, 76, 108)));
            // The gate being dragged is drawn brighter.
            if ((_mode == Mode.MoveDay || _mode == Mode.ResizeGate) && ReferenceEquals(_drag, s))
            {
                fill = Color.Lerp(fill, Color.White, 0.18f);
            }
            c.Fill(s.Rect, fill);
            Color border = a.Level == 2 ? UiColor.Accent : (a.Level == 1 ? UiColor.Gold : new Color(0, 0, 0, 120));
            c.Stroke(s.Rect, border, a.Level > 0 ? 2 : 1);
            c.Fill(new Rectangle(s.Rect.Right - 4, s.Rect.Y + 8, 2, s.Rect.Height - RowGap), new Color(255, 255, 255, 90));
            Rectangle inner = new Rectangle(s.Rect.X + 4, s.Rect.Y + 3, Math.Max(1, s.Rect.Width - 12), s.Rect.Height - 6);
            Label(c, "Einlass", inner, 12, true, Color.White);
            Label(c, dp.Gap + " Min.", new Rectangle(inner.X, inner.Y + RowGap, inner.Width, RowGap), 13, false, new Color(235, 235, 240));
            // The short warning appears only when the block is at least 70 px wide inside.
            if (a.Level > 0 && inner.Width >= 70)
            {
                Label(c, a.Short, new Rectangle(inner.X, inner.Y + 34, inner.Width, RowGap), 11, true,
                    a.Level == 2 ? new Color(255, 150, 140) : new Color(255, 220, 130));
            }
        }

        protected override void DrawSelf(UiContext c)
        {
            // Lays out on demand if drawing happens before any Update has filled _days.
            if (_days.Count == 0) Layout();
            int windowMin = _windowMin;
            Dictionary<string, int> rowIndex = new Dictionary<string, int>();
            // Each booked band gets its booking position as a color index, so its color stays the
            // same wherever it is moved. A band not in the list gets index 0.
            foreach (string b in Core._gameData.BookedBandsList) rowIndex[b] = rowIndex.Count;
            for (int d = 0; d < _days.Count; d++)
            {
                int rowTop = Bounds.Y + d * RowH;
                int tot = Core.DayMinutes(_days[d]);
                int dayNoHere = _dayNumbers[Math.Min(d, _dayNumbers.Count - 1)];
                string day = Core.GetWeekdayName(dayNoHere);
                bool over = tot > windowMin;
                c.Text(day, Bounds.X + 2, rowTop + 2, 17, true, UiColor.TextPrimary);
                DayPlanInfo dp = Core.GetDayPlan(dayNoHere);
                int axis = dp.Door;
                string meta = "Einlass " + GameCore.ClockText(dp.Door) + " · Start "
                    + GameCore.ClockText(dp.Start) + " · Ende " + GameCore.ClockText(dp.End)
                    + (dp.End >= 1440 ? " (nach 24 Uhr)" : "");
                c.Text(meta, Bounds.X + 2 + c.Measure(day, 17, true).X + 14, rowTop + 6, 13, false,
                    dp.Level == 2 ? UiColor.Accent : (dp.Level == 1 || !dp.Planned ? UiColor.Gold : UiColor.TextSecondary));
                string total = "Gesamt " + tot + " / " + windowMin + " Min."
                    + (over ? "  (" + (tot - windowMin) + " Min. zu viel)" : "");
                Vector2 ts = c.Measure(total, 14, true);
                c.Text(total, Bounds.Right - ts.X - 4, rowTop + 4, 14, true, over ? UiColor.Accent : UiColor.Success);
                int hr = rowTop + HeadH;
                // Ruler ticks every 30 minutes across the widget, labelled as clock times counted
                // from this day's door time.
                for (int m = 0; m * _px < Bounds.Width - 6; m += 30)
                {
                    int x = Bounds.X + 2 + (int)(m * _px);
                    c.Fill(new Rectangle(x, hr + 12, 1, TrackH + 6), new Color(255, 255, 255, 22));
                    c.Text(GameCore.ClockText(axis + m), x + 2, hr, 11, false, UiColor.TextMuted);
                }
                int trackY = hr + RulerH;
                // The dark track stands for the festival window. It starts after this day's gate
                // and is windowMin minutes wide.
                Rectangle track = new Rectangle(Bounds.X + 2 + (int)Math.Round(dp.Gap * _px), trackY, (int)(windowMin * _px), TrackH);
                c.Fill(track, new Color(28, 30, 40));
                c.Stroke(track, UiColor.Border, 1);
                if (_days[d].Count == 0) c.Text("Hierher ziehen", track.X + 12, track.Y + 22, 15, false, UiColor.TextMuted);
                if (over)
                {
                    // Minutes beyond the window are shaded red to the right of the track.
                    c.Fill(new Rectangle(track.Right, trackY, (int)((tot - windowMin) * _px), TrackH), new Color(200, 40, 40, 70));
                }
            }
            foreach (Seg s in _segs)
            {
                if (s.IsGate) { DrawGate(c, s); continue; }
                // While being moved, the dragged band's own block is dimmed to 40% so the ghost
                // stands out.
                bool ghost = _mode == Mode.Move && _moved && _drag != null && s.Band == _drag.Band && !s.IsChange;
                ScheduleAssessment segA = s.IsChange ? Core.AssessChange(s.Band) : Core.AssessPlay(s.Band);
                Color fill;
                if (s.IsChange)
                {
                    string why;
                    double ch = s.Index > 0 ? Core.GetGenreFlowChanceDelta(_days[s.Day][s.Index - 1], s.Band, out why) : 0;
                    // Change blocks are colored by the genre-flow chance delta from the previous
                    // band to this one: green below zero, red above, neutral at zero.
                    fill = ch < 0 ? new Color(52, 96, 70) : (ch > 0 ? new Color(120, 58, 54) : new Color(64, 72, 96));
                }
                else
                {
                    int ri;
                    rowIndex.TryGetValue(s.Band, out ri);
                    fill = Palette[ri % Palette.Length];
                }
                if (ghost) fill *= 0.4f;
                c.Fill(s.Rect, fill);
                bool isSel = s.Band == Sel;
                Color border = segA.Level == 2 ? UiColor.Accent : (segA.Level == 1 ? UiColor.Gold : new Color(0, 0, 0, 120));
                // The selected band gets a white 2 px border, and a band with a warning gets a 2
                // px border in its warning color.
                c.Stroke(s.Rect, isSel ? Color.White : border, isSel || segA.Level > 0 ? 2 : 1);
                // resize grip on the right edge
                c.Fill(new Rectangle(s.Rect.Right - 4, s.Rect.Y + 8, 2, s.Rect.Height - RowGap), new Color(255, 255, 255, 90));
                Rectangle inner = new Rectangle(s.Rect.X + 4, s.Rect.Y + 3, Math.Max(1, s.Rect.Width - 12), s.Rect.Height - 6);
                if (s.IsChange)
                {
                    int umbau = Core.BandChangeMinutesFor(s.Band);
                    // Narrow change blocks show only the minutes followed by an apostrophe.
                    if (inner.Width >= 46)
                    {
                        Label(c, "Umbau", inner, 12, false, new Color(230, 230, 236));
                        Label(c, umbau + " Min.", new Rectangle(inner.X, inner.Y + RowGap, inner.Width, RulerH), 13, true, Color.White);
                    }
                    else Label(c, umbau + "'", inner, 12, true, Color.White);
                }
                else
                {
                    // Mini logo + name
                    int tx = inner.X;
                    Texture2D lg = inner.Width >= 120 ? LogoOf(s.Band) : null;
                    if (lg != null)
                    {
                        // Logos are scaled to fit a 56 x 54 box while keeping their shape.
                        // Example: a 200 x 100 logo scales by min(0.54, 0.28) = 0.28 and is drawn
                        // at 56 x 28.
                        float ls = Math.Min(54f / lg.Height, 56f / lg.Width);
                        c.Batch.Draw(lg, new Rectangle(tx, inner.Y + 3, (int)(lg.Width * ls), (int)(lg.Height * ls)), Color.White);
                        tx += (int)(lg.Width * ls) + 6;
                    }
                    Rectangle nameRect = new Rectangle(tx, inner.Y, Math.Max(1, inner.Right - tx), inner.Height);
                    Label(c, s.Band, nameRect, 13, true, Color.White);
                    int playMin = Core.BandPlayMinutesFor(s.Band);
                    Label(c, playMin + " Min.", new Rectangle(nameRect.X, nameRect.Y + RulerH, nameRect.Width, RowGap), 13, false, new Color(235, 235, 240));
                    if (segA.Level > 0)
                    {
                        Label(c, segA.Short, new Rectangle(nameRect.X, nameRect.Y + 36, nameRect.Width, RowGap), 12, true,
                            segA.Level == 2 ? new Color(255, 150, 140) : new Color(255, 220, 130));
                    }
                }
            }
            // drag ghost
            if (_mode == Mode.Move && _moved && _drag != null)
            {
                Point m = c.MousePos;
                if (_dropDay >= 0)
                {
                    int dropX = Bounds.X + 2;
                    int seen = 0;
                    foreach (Seg s in _segs)
                    {
                        if (s.IsGate || s.IsChange || s.Day != _dropDay || s.Band == _drag.Band) continue;
                        // Walks the bands of the drop row in drawing order, skipping the dragged
                        // one. The marker goes just before the band at _dropIndex, or after the
                        // last band when the index is at the end.
                        if (seen == _dropIndex) { dropX = s.Rect.X - 2; break; }
                        dropX = s.Rect.Right + 2;
                        seen++;
                    }
                    c.Fill(new Rectangle(dropX - 1, Bounds.Y + _dropDay * RowH + HeadH + RulerH - 4, 3, TrackH + 8), UiColor.Gold);
                }
                // The floating ghost is as wide as the band's play time but at least 80 px, and it
                // is centered on the pointer.
                int gw = Math.Max(80, (int)(Core.BandPlayMinutesFor(_drag.Band) * _px));
                Rectangle ghost = new Rectangle(m.X - gw / 2, m.Y - 24, gw, 48);
                c.Fill(ghost, new Color(240, 200, 90, 190));
                c.Stroke(ghost, Color.White, 2);
                Label(c, _drag.Band, new Rectangle(ghost.X + 6, ghost.Y + 14, ghost.Width - 10, 20), 13, true, new Color(30, 24, 20));
            }
        }
    }
}
