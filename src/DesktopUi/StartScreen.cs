/*
 * Builds the start menu: a logo, a title, a centred column of menu buttons added through AddBtn, a
 * hover hint line and, on wide windows, three quick-resume slot buttons and a stage picture.
 * Arrange recomputes every child rectangle from the panel size on each layout pass, along with
 * StageRect and FireRect, which Draw uses to paint the shell-supplied textures over the children.
 * OnEnter refreshes the slot texts and enabled states, and Update picks the hint text from the
 * button under the mouse.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ZalveTix;

namespace ZalveTix.DesktopUi;

/// <summary>The start screen: logo, title, the main menu buttons and the
/// quick-resume save slots. The stage and fire textures are supplied by the shell.</summary>
internal sealed class StartScreen : UiPanel
{
    private readonly DesktopShell _sh;
    private readonly UiImage _logo;
    private readonly UiLabel _title, _sub, _footer, _hint;
    // kept as direct references so the layout never depends on child indices
    private readonly UiPanel _bar, _frame, _rule;
    private readonly UiLabel _slotHead;

    private readonly UiButton[] _slotBtn = new UiButton[3];
    private readonly string[] _slotText = new string[3];
    /// <summary>
    /// Parallel to _buttons: AddBtn appends to both at once, so a button's index in _buttons is
    /// also its description's index here.
    /// </summary>
    private readonly List<string> _desc = new List<string>();
    private readonly List<UiButton> _buttons = new List<UiButton>();

    /// <summary>
    /// Assigned from outside; each is drawn only while the rectangle Arrange computed for it is
    /// wider than 8 pixels.
    /// </summary>
    public Texture2D StageTex, FireTex;
    public Rectangle StageRect, FireRect;

    public StartScreen(DesktopShell sh)
    {
        _sh = sh;
        Fill = UiColor.BgDark;
        GradientBottom = new Color(0x1A, 0x0E, 0x14);
        _bar = Add(new UiPanel { Fill = UiColor.Accent });
        _frame = Add(new UiPanel { Fill = UiColor.Accent });
        _rule = Add(new UiPanel { Fill = UiColor.Accent });

        _logo = Add(new UiImage { Texture = sh.Logo });
        _title = Add(new UiLabel("TYCOON", 46, UiColor.TextPrimary, true) { Align = UiAlign.Center, VCenter = true });
        _sub = Add(new UiLabel("Der Metal-Festival-Manager", 19, UiColor.Accent) { Align = UiAlign.Center, VCenter = true });
        _hint = Add(new UiLabel("", 14, UiColor.TextMuted) { Align = UiAlign.Center });
        _footer = Add(new UiLabel("ZalveTix " + GameCore.AppVersion + "  |  Desktop-Oberfläche (Vorschau)", 13, UiColor.TextMuted) { Align = UiAlign.Right });

        AddBtn("Neues Spiel starten", true, () => _sh.NewGame(),
            "Gründe deine eigene Dorlavo und starte im Januar mit 1.000 € Budget.");
        AddBtn("Spielstand laden", false, () => _sh.ShowSlots(true), "Einen der drei Speicherplätze laden.");
        AddBtn("Anleitung", false, () => { _sh.Show(_sh.Info); _sh.Info.ShowInstructions(); }, "Kurzanleitung zum Spiel.");
        AddBtn("Optionen", false, () => _sh.ShowOptions(this), "Anzeige, Ton, Schwierigkeit und Grafikqualität.");
        AddBtn("Credits & Support", false, () => _sh.Show(_sh.Credits), "Wer hinter der Dorlavo und diesem Spiel steckt.");
        AddBtn("Erfolge", false, () => { _sh.Show(_sh.Info); _sh.Info.ShowAchievements(); }, "Alle Erfolge und was dafür nötig ist.");
        AddBtn("Band-Editor", false, () => _sh.Show(_sh.BandEditor), "Eigene Bands anlegen, zum Beispiel deine Lieblingsbands. Sie erscheinen in allen Spielen im Band Booking.");
        AddBtn("Beenden", false, () => _sh.ExitRequested?.Invoke(), "Das Spiel schließen.");

        _slotHead = Add(new UiLabel("WEITERSPIELEN", 14, UiColor.Accent, true) { Rule = true, Wrap = true, AutoHeight = true });
        for (int i = 0; i < 3; i++)
        {
            // Copies the 1-based slot number per iteration so each lambda loads its own slot
            // instead of sharing the loop variable.
            int slot = i + 1;
            _slotText[i] = "";
            _slotBtn[i] = Add(new UiButton("", () => _sh.LoadSlot(slot))
            {
                Size = 13,
                Bold = false,
                Align = UiAlign.Left,
                Normal = UiColor.BgCardAlt,
                BorderColor = UiColor.Border,
                StripeColor = UiColor.Accent
            });
        }
    }

    /// <summary>Reads the save-slot previews once per showing (the shell calls it on every entry), not every frame.</summary>
    public void OnEnter() => RefreshSlots();

    private void RefreshSlots()
    {
        for (int i = 0; i < 3; i++)
        {
            string p;
            // A failed preview read is treated like an empty slot, so that button is disabled
            // instead of the refresh failing.
            try { p = _sh.Core.GetSaveSlotPreview(i + 1); } catch { p = "Leer"; }
            // Only slots whose preview is neither "Leer" nor starts with "Besch" can be loaded.
            bool has = p != "Leer" && !p.StartsWith("Besch");
            _slotText[i] = p;
            // For slot 2 while it is the current slot, the text reads "Slot 2 (aktuell)" with the
            // preview on a second line.
            _slotBtn[i].Text = "Slot " + (i + 1) + (i + 1 == _sh.Core._currentSaveSlot ? " (aktuell)" : "") + "\n" + p;
            _slotBtn[i].Enabled = has;
            _slotBtn[i].StripeAlways = has;
        }
    }

    public override void Update(UiContext c)
    {
        if (!Visible) return;

        var btn = c.Hover as UiButton;
        int i = btn != null ? _buttons.IndexOf(btn) : -1;
        // Menu buttons show their own description, slot buttons share one sentence, and anything
        // else clears the hint; this runs every visible frame, so text from SetHint lasts only
        // until the next Update.
        if (i >= 0 && i < _desc.Count)
            _hint.Text = _desc[i];
        else if (btn != null && Array.IndexOf(_slotBtn, btn) >= 0)
            _hint.Text = "Diesen Spielstand laden.";
        else _hint.Text = "";
        base.Update(c);
    }

    private void AddBtn(string text, bool primary, Action click, string desc)
    {
        // The object initializer belongs only to the plain-button branch, so the primary button
        // keeps the colours from UiButton.Primary and gets only the white stripe below.
        var b = primary ? UiButton.Primary(text, click) : new UiButton(text, click)
        { Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, StripeColor = UiColor.Accent };
        b.Size = 18;
        if (primary)
            b.StripeColor = Color.White;
        _desc.Add(desc);
        _buttons.Add(Add(b));
    }

    public override void Arrange(Point origin)
    {
        int w = Local.Width, h = Local.Height;
        _bar.Local = new Rectangle(0, 0, w, 6);

        int btnH = h >= 760 ? 52 : 46, gap = h >= 760 ? 10 : 8;
        // Height needed below the logo: with eight buttons at h = 800, btnH 52 and gap 10, this is
        // 120 + 8 × 62 = 616.
        int block = 120 + _buttons.Count * (btnH + gap);
        // Logo side is clamped to 90..380 from the space left; at h = 800 it is max(90, min(380,
        // 800 − 20 − 616 − 36)) = 128.
        int wanted = _sh.Logo == null
            ? 20
            : Math.Max(90, Math.Min(380, h - 20 - block - 36));
        int logoW = wanted, logoH = _sh.Logo == null ? 0 : wanted;
        int top = 18;
        _logo.Local = new Rectangle((w - logoW) / 2, top, logoW, logoH);
        // Advances by the logo width, so with no logo the 20-pixel width still adds space although
        // the image has zero height; at h = 800 the title starts at 18 + 128 + 8 = 154.
        top += logoW + 8;
        _title.Local = new Rectangle((w - 440) / 2, top, 440, 56);
        top += 58;
        _sub.Local = new Rectangle((w - 440) / 2, top, 440, 30);
        _rule.Local = new Rectangle((w - 80) / 2, top + 34, 80, 3);
        top += 44;
        for (int i = 0; i < _buttons.Count; i++)
        {
            // The last button gets 10 extra pixels above it, setting it apart from the rest of the
            // column.
            if (i == _buttons.Count - 1)
                top += 10;
            _buttons[i].Local = new Rectangle((w - 360) / 2, top, 360, btnH);
            top += btnH + gap;
        }

        // The slot column and the stage picture share one threshold: sw below is at least 300
        // exactly when w is at least 1180.
        bool wide = w >= 1180;
        _slotHead.Visible = wide;
        for (int i = 0; i < 3; i++)
        {
            _slotBtn[i].Visible = wide;
            _slotBtn[i].Local = new Rectangle(w - 380, 80 + i * 52, 340, 46);
        }
        _slotHead.Local = new Rectangle(w - 380, 44, 340, 26);

        int sw = w / 2 - 290;
        if (sw >= 300)
        {
            // At w = 1600 the stage is 510 wide and (int)(510 × 0.62) = 316 high, centred
            // vertically but never above y = 40.
            int stageH = (int)(sw * 0.62f);
            int sy = Math.Max(40, (h - stageH) / 2);
            // The frame is 2 pixels larger than the stage on every side, so it shows as an accent
            // border around the picture.
            _frame.Local = new Rectangle(60, sy, sw + 4, stageH + 4);
            StageRect = new Rectangle(62, sy + 2, sw, stageH);
        }
        else
        {
            // Empty rectangles hide the frame and stop Draw from painting the stage.
            _frame.Local = Rectangle.Empty;
            StageRect = Rectangle.Empty;
        }

        FireRect = new Rectangle(w - 130, h - 130, 90, 90);

        _footer.Local = new Rectangle(w - 520, h - 34, 500, 24);
        _hint.Local = new Rectangle(0, h - 34, w, 24);
        base.Arrange(origin);
    }

    public void SetHint(string t) { _hint.Text = t; }

    public override void Draw(UiContext c)
    {
        base.Draw(c);
        if (!Visible)
            return;
        // Drawn after base.Draw so the pictures lie on top of the child widgets, including the
        // frame.
        if (StageTex != null && StageRect.Width > 8)
            c.Batch.Draw(StageTex, StageRect, Color.White);
        if (FireTex != null && FireRect.Width > 8)
            c.Batch.Draw(FireTex, FireRect, Color.White);
    }
}
