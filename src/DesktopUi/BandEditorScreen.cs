/*
 * Lets the player list, create, edit and delete custom bands in CustomBandStore, each with a name,
 * a genre tag, a level and an optional imported logo. Edit state lives in plain fields (_editing,
 * _name, _tag, _level, _logo, _msg) rather than in the widgets, because Rebuild clears the scroll
 * list and recreates every control in it from those fields. Stash copies the name box text back
 * first so that a rebuild keeps what was typed, and UpdateTexts refreshes captions and enabled
 * flags without rebuilding. A logo pick runs through FilePicker and is collected in Update, saving
 * and deleting write through CustomBandStore.Commit, and Arrange centres one column and splits
 * paired rows into halves.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ZalveTix.DesktopUi
{
    // Band-Editor: lege eigene Bands an, zum Beispiel deine Lieblingsbands, die dann in jedem
    // Spiel im Band-Booking auftauchen.
    internal sealed class BandEditorScreen : UiPanel
    {
        /// <summary>
        /// Shell used to return to the start screen, load logo textures, play sounds and show
        /// dialogs.
        /// </summary>
        readonly DesktopShell _sh;
        readonly UiLabel _title;
        readonly UiButton _btnBack;
        readonly UiScroll _scroll;
        /// <summary>
        /// Widgets created by Rebuild; each rebuild nulls and replaces them, so they only point at
        /// controls currently in the scroll list.
        /// </summary>
        UiTextBox _nameBox;
        UiButton _btnTag, _btnLevel, _btnSave, _btnPick, _btnNoLogo, _prevLogo;
        UiLabel _lblStats, _lblMsg;
        /// <summary>
        /// Each entry holds two buttons that share a row; Arrange gives the first the left half of
        /// the column and the second the right half.
        /// </summary>
        readonly List<UiButton[]> _pairs = new List<UiButton[]>();

        /// <summary>
        /// Save writes into this store entry in place instead of adding a new band.
        /// </summary>
        CustomBand _editing;           // null = neue Band
        /// <summary>
        /// Working copy of the name between rebuilds; while the form is built, the text box holds
        /// the live value and Stash copies it here.
        /// </summary>
        string _name = "";
        /// <summary>
        /// Index into CustomBandStore.TagKeys and TagNames, cycled by the genre button.
        /// </summary>
        int _tag;
        /// <summary>
        /// Index into CustomBandStore.LevelNames; every new form starts at 1.
        /// </summary>
        int _level = 1;
        /// <summary>
        /// Holds the logo file name returned by ImportLogo, which is loaded through the "custom:" key. An
        /// empty string means no logo.
        /// </summary>
        string _logo = "";             // leer = kein eigenes Logo
        /// <summary>
        /// Message text and colour are kept here so that a rebuild recreates _lblMsg with the same
        /// text.
        /// </summary>
        string _msg = "";
        Color _msgColor = UiColor.TextSecondary;

        /// <summary>
        /// Only the fixed parts (accent strip, title, back button, scroll area) are made here;
        /// everything inside the scroll area comes from Rebuild.
        /// </summary>
        public BandEditorScreen(DesktopShell sh)
        {
            _sh = sh;
            Fill = UiColor.BgDark;
            Add(new UiPanel { Local = new Rectangle(0, 0, 4000, 6), Fill = UiColor.Accent });
            _title = Add(new UiLabel("BAND-EDITOR", 30, UiColor.TextPrimary, true));
            _btnBack = Add(UiButton.Primary("Zurück zum Hauptmenü", () => _sh.Show(_sh.Start)));
            _btnBack.Size = 16f;
            _scroll = Add(new UiScroll { Padding = 0, Spacing = 10 });
        }

        public void OnEnter()
        {
            // Each visit to the screen starts with a reset picker and an empty new band.
            FilePicker.Reset();
            _editing = null;
            _name = "";
            _tag = 0;
            _level = 1;
            _logo = "";
            _msg = "";
            _scroll.Scroll = 0;
            Rebuild();
        }

        /// <summary>
        /// Must run before any step that rebuilds or saves, since Rebuild makes a new text box from
        /// _name and would otherwise drop unsaved typing.
        /// </summary>
        void Stash()
        {
            if (_nameBox != null) _name = _nameBox.Text;
        }

        /// <summary>
        /// Sets the stored message and, when the label exists, the label itself, so validation
        /// messages show without a rebuild.
        /// </summary>
        void Msg(string text, Color color)
        {
            _msg = text;
            _msgColor = color;
            if (_lblMsg != null)
            {
                _lblMsg.Text = text;
                _lblMsg.Color = color;
            }
        }

        /// <summary>
        /// Adds an accent heading with a rule, preceded by a spacer of 14 when gap is set.
        /// </summary>
        void Section(string title, bool gap)
        {
            if (gap) _scroll.Add(new UiSpacer(14));
            _scroll.Add(new UiLabel(title, 15, UiColor.Accent, true) { Wrap = true, AutoHeight = true, Rule = true, Local = new Rectangle(0, 0, 100, 30) });
        }

        void Rebuild()
        {
            // Clearing focus first keeps a text box that is about to be removed from staying
            // focused.
            UiTextBox.Focused = null;
            _scroll.Clear();
            _pairs.Clear();
            _nameBox = null;
            // With these references null, UpdateTexts sees _btnTag missing and does nothing until
            // the controls are built again below.
            _btnTag = _btnLevel = _btnSave = _btnPick = _btnNoLogo = _prevLogo = null;
            _lblStats = _lblMsg = null;

            _scroll.Add(new UiLabel("Lege eigene Bands an, zum Beispiel deine Lieblingsbands. Sie erscheinen " +
                "in jedem Spiel im Band Booking, in der Stufe, die du wählst, und gelten für alle " +
                "Spielstände. Gage, Beliebtheit und Voraussetzungen ergeben sich aus der Stufe, damit " +
                "das Spiel ausgewogen bleibt. Optional wählst du ein eigenes Logo (PNG oder JPG), das " +
                "Spiel kopiert es und es bleibt auf deinem Rechner. Das Spiel erfindet nichts über " +
                "eigene Bands, es gibt keine Biografie.", 14, UiColor.TextMuted, false)
                { Wrap = true, AutoHeight = true, Local = new Rectangle(0, 0, 100, 40) });

            Section("DEINE BANDS (" + CustomBandStore.Items.Count + " von " + CustomBandStore.MaxBands + ")", true);
            if (CustomBandStore.Items.Count == 0)
                _scroll.Add(new UiLabel("Noch keine eigene Band angelegt.", 15, UiColor.TextSecondary, false)
                    { Wrap = true, AutoHeight = true, Local = new Rectangle(0, 0, 100, 24) });
            foreach (CustomBand cb in CustomBandStore.Items)
            {
                CustomBand keep = cb;
                UiButton b = new UiButton(cb.Name + "\n" + CustomBandStore.LevelNames[cb.Level] + "  ·  " +
                        CustomBandStore.TagKeys[cb.Tag] + "  ·  Gage " + CustomBandStore.GageOf(cb.Level) + " €",
                        () => StartEdit(keep))
                { Align = UiAlign.Left, Size = 15f, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, StripeColor = new Color(150, 130, 210), StripeAlways = true, Local = new Rectangle(0, 0, 100, 54) };
                // Highlights the list entry that is currently open in the form, compared by
                // reference.
                b.Selected = (cb == _editing);
                _scroll.Add(b);
            }

            Section(_editing == null ? "NEUE BAND" : "BAND BEARBEITEN", true);

            _nameBox = _scroll.Add(new UiTextBox { Text = _name, MaxLen = CustomBandStore.MaxNameLength, Placeholder = "Name der Band", Local = new Rectangle(0, 0, 100, 50) });
            // Submitting the name box saves just like the save button.
            _nameBox.Submit = () => Save();

            UiRow r1 = _scroll.Add(new UiRow(48));
            // Genre and level cycle with wrap-around, for example with four level names level 3
            // steps to 0; Stash keeps the typed name and only UpdateTexts runs, since the controls
            // stay in place.
            _btnTag = r1.Add(new UiButton("", () => { Stash(); _tag = (_tag + 1) % CustomBandStore.TagKeys.Length; UpdateTexts(); }) { Size = 15f, Local = new Rectangle(0, 0, 100, 48) });
            _btnLevel = r1.Add(new UiButton("", () => { Stash(); _level = (_level + 1) % CustomBandStore.LevelNames.Length; UpdateTexts(); }) { Size = 15f, Local = new Rectangle(110, 0, 100, 48) });
            // Arrange sets the final rectangles of both buttons in this pair.
            _pairs.Add(new UiButton[] { _btnTag, _btnLevel });

            UiRow r2 = _scroll.Add(new UiRow(48));
            _btnPick = r2.Add(new UiButton("", () => PickLogo()) { Size = 15f, Local = new Rectangle(0, 0, 100, 48) });
            // Removing the logo deletes its file only when it is a fresh import that the edited
            // band does not already store, then clears _logo.
            _btnNoLogo = r2.Add(new UiButton("Logo entfernen", () => { Stash(); DiscardPendingLogo(); _logo = ""; _msg = ""; Rebuild(); }) { Size = 15f, Local = new Rectangle(110, 0, 100, 48) });
            _pairs.Add(new UiButton[] { _btnPick, _btnNoLogo });

            // Button without an action, used only to display the logo preview and its caption.
            _prevLogo = _scroll.Add(new UiButton("", (Action)null) { Align = UiAlign.Left, Size = 15f, Bold = false, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, Local = new Rectangle(0, 0, 100, 84) });
            _lblStats = _scroll.Add(new UiLabel("", 14, UiColor.TextSecondary, false) { Wrap = true, AutoHeight = true, Local = new Rectangle(0, 0, 100, 40) });
            _lblMsg = _scroll.Add(new UiLabel(_msg, 14, _msgColor, false) { Wrap = true, AutoHeight = true, Local = new Rectangle(0, 0, 100, 24) });

            _btnSave = UiButton.Primary("", () => Save());
            _btnSave.Size = 16f;
            _btnSave.Local = new Rectangle(0, 0, 100, 50);
            _scroll.Add(_btnSave);

            // Delete and cancel are only offered while an existing band is being edited.
            if (_editing != null)
                _scroll.Add(new UiButton("Löschen", () => ConfirmDelete())
                    { Size = 15f, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, StripeColor = UiColor.Accent, StripeAlways = true, Local = new Rectangle(0, 0, 100, 44) });
            // Cancelling drops any unsaved imported logo before clearing the edit state.
            if (_editing != null)
                _scroll.Add(new UiButton("Abbrechen, neue Band anlegen", () => { DiscardPendingLogo(); _editing = null; _name = ""; _logo = ""; _msg = ""; Rebuild(); })
                    { Size = 15f, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, Local = new Rectangle(0, 0, 100, 44) });
            // Fills in the captions of the buttons that were just created with empty text.
            UpdateTexts();
        }

        void UpdateTexts()
        {
            // Before the first Rebuild the controls do not exist yet.
            if (_btnTag == null) return;
            _btnTag.Text = "Genre: " + CustomBandStore.TagNames[_tag];
            _btnLevel.Text = "Stufe: " + CustomBandStore.LevelNames[_level];
            _lblStats.Text = "Stufe " + CustomBandStore.LevelNames[_level] + ": " + CustomBandStore.StatsText(_level);
            _btnSave.Text = (_editing == null) ? "Band anlegen" : "Änderungen speichern";
            // While a pick is pending, both logo buttons are disabled.
            bool busy = FilePicker.Busy;
            _btnPick.Text = busy ? "Warte auf Auswahl …" : ((_logo.Length > 0) ? "Anderes Logo wählen …" : "Logo wählen …");
            _btnPick.Enabled = !busy;
            _btnNoLogo.Enabled = _logo.Length > 0 && !busy;
            // When a logo is set but GetLogo returns null, the logo plate is turned off and the
            // caption reports the failure instead of the preview.
            _prevLogo.Icon = (_logo.Length > 0) ? _sh.GetLogo("custom:" + _logo) : null;
            _prevLogo.LogoPlate = _prevLogo.Icon != null;
            _prevLogo.Text = (_logo.Length == 0) ? "Kein Logo gewählt"
                : ((_prevLogo.Icon != null) ? "Vorschau des Logos im Spiel" : "Logo konnte nicht geladen werden");
            // Saving is allowed while editing, or for a new band while the store is below
            // MaxBands.
            _btnSave.Enabled = (_editing != null) || CustomBandStore.Items.Count < CustomBandStore.MaxBands;
        }

        // The logo under construction is only worth keeping once it belongs to a band
        void DiscardPendingLogo()
        {
            // A logo counts as pending when one is set and either no band is being edited or it
            // differs from the edited band's stored logo. Example: while editing a band with logo
            // A, importing B makes B pending, so a discard deletes B and keeps A.
            if (_logo.Length > 0 && (_editing == null || _editing.Logo != _logo))
                CustomBandStore.DeleteLogoFile(_logo);
        }

        void PickLogo()
        {
            Stash();
            // When FilePicker.Start returns false, nothing changes and no message is shown.
            if (!FilePicker.Start("Logo für die Band wählen (PNG oder JPG)")) return;
            Msg("Das Auswahlfenster öffnet sich gleich. Erscheint es nicht, wechsle mit Alt+Tab dorthin. Abbrechen geht jederzeit im Fenster.", UiColor.TextSecondary);
            UpdateTexts();
        }

        public override void Update(UiContext c)
        {
            base.Update(c);
            // The pick finishes asynchronously and is polled every frame. A non-null path is the
            // chosen file, otherwise pickError carries a message, and both null means nothing was
            // chosen.
            if (!FilePicker.TryTake(out string path, out string pickError)) return;
            // Stash before the Rebuild below so that a name typed while the picker was open
            // survives.
            Stash();
            if (path != null)
            {
                string err;
                // ImportLogo returns the stored file name, or null with a reason in err.
                string logoName = CustomBandStore.ImportLogo(path, out err);
                if (logoName == null)
                {
                    _msg = err;
                    _msgColor = UiColor.Gold;
                }
                else
                {
                    // An earlier unsaved import is deleted before the new one takes its place, so
                    // repeated picks do not pile up unsaved files.
                    DiscardPendingLogo();
                    _logo = logoName;
                    _msg = "Logo übernommen. Mit „" + ((_editing == null) ? "Band anlegen" : "Änderungen speichern") + "“ wird es gespeichert.";
                    _msgColor = UiColor.Success;
                }
            }
            else if (pickError != null)
            {
                _msg = pickError;
                _msgColor = UiColor.Gold;
            }
            else
            {
                _msg = "Keine Datei gewählt.";
                _msgColor = UiColor.TextSecondary;
            }
            // Rebuilding shows the new message together with the updated logo preview and buttons.
            Rebuild();
        }

        void StartEdit(CustomBand cb)
        {
            Stash();
            // Drops a pending logo of the band being left before the form switches to cb.
            DiscardPendingLogo();
            _editing = cb;
            _name = cb.Name;
            _tag = cb.Tag;
            _level = cb.Level;
            _logo = cb.Logo;
            _msg = "";
            Rebuild();
        }

        void Save()
        {
            Stash();
            // The sanitized name is both checked and stored; if sanitizing leaves it empty, the
            // save is rejected.
            string name = CustomBandStore.Sanitize(_name);
            if (name.Length == 0)
            {
                Msg("Bitte gib einen Namen ein.", UiColor.Gold);
                return;
            }
            // Checked before anything is changed, so a rejected name leaves the store untouched.
            if (CustomBandStore.NameTaken(name, _editing))
            {
                Msg("Eine Band mit diesem Namen gibt es schon (auch eingebaute Bands zählen).", UiColor.Gold);
                return;
            }
            bool isNew = (_editing == null);
            if (isNew)
            {
                // The limit is checked again here because submitting the name box calls Save even
                // when the save button is disabled.
                if (CustomBandStore.Items.Count >= CustomBandStore.MaxBands)
                {
                    Msg("Mehr als " + CustomBandStore.MaxBands + " eigene Bands passen nicht in die Listen.", UiColor.Gold);
                    return;
                }
                CustomBandStore.Items.Add(new CustomBand { Name = name, Tag = _tag, Level = _level, Logo = _logo });
            }
            else
            {
                // The stored object changes in place, so the list entry shows the new values after
                // Commit and Rebuild.
                _editing.Name = name;
                _editing.Tag = _tag;
                _editing.Level = _level;
                _editing.Logo = _logo;
            }
            // The sound plays whatever Commit returns; a failed write only changes the note, whose
            // text says the band lasts until the game is closed.
            bool saved = CustomBandStore.Commit();
            _sh.PlaySfx("success");
            string note = name + (isNew ? " wurde angelegt." : " wurde gespeichert.")
                + (saved ? "" : " Achtung: Die Datei konnte nicht geschrieben werden, die Band gilt nur bis zum Beenden.");
            // The form then returns to an empty new band; the imported logo now belongs to the
            // saved band and is no longer pending.
            _editing = null;
            _name = "";
            _tag = 0;
            _level = 1;
            _logo = "";
            _msg = note;
            _msgColor = saved ? UiColor.Success : UiColor.Gold;
            Rebuild();
        }

        void ConfirmDelete()
        {
            if (_editing == null) return;
            // Captured locally so that the dialog callback removes and names this band even if
            // _editing changes before the player confirms.
            CustomBand cb = _editing;
            _sh.Root.Dialogs.Show("Band löschen", "Soll \"" + cb.Name + "\" wirklich gelöscht werden? Spielstände, in denen sie gebucht ist, nehmen sie beim Laden aus dem Line-up.",
                new KeyValuePair<string, Action>[]
                {
                    DialogLayer.B("Löschen", () =>
                    {
                        CustomBandStore.Items.Remove(cb);
                        CustomBandStore.Commit();
                        _editing = null;
                        _name = "";
                        _tag = 0;
                        _level = 1;
                        _logo = "";
                        _msg = cb.Name + " wurde gelöscht.";
                        _msgColor = UiColor.TextSecondary;
                        Rebuild();
                    }),
                    DialogLayer.B("Abbrechen", null)
                });
        }

        public override void Arrange(Point origin)
        {
            // The column is the width minus 80, capped at 760, centred with at least 30 on the
            // left. Example: W 1280 gives colW 760 and x0 260, and W 600 gives colW 520 and x0 40.
            int W = Local.Width, H = Local.Height;
            int colW = Math.Min(W - 80, 760);
            int x0 = Math.Max(30, (W - colW) / 2);
            _title.Local = new Rectangle(x0, 30, 400, 44);
            _btnBack.Local = new Rectangle(x0 + colW - 280, 28, 280, 46);
            _scroll.Local = new Rectangle(x0, 90, colW + 10, Math.Max(100, H - 100));
            // Each pair splits the column with a gap of 12: colW 760 gives hw 374, and the second
            // button starts at x 386.
            int hw = (colW - 12) / 2;
            foreach (UiButton[] p in _pairs)
            {
                p[0].Local = new Rectangle(0, 0, hw, 48);
                p[1].Local = new Rectangle(hw + 12, 0, hw, 48);
            }
            // base.Arrange runs last, after every child rectangle has been set.
            base.Arrange(origin);
        }
    }
}
