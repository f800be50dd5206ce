/*
 * Shows modal dialogs one at a time over a translucent layer that covers the whole window. The
 * Show methods only build a DialogSpec and enqueue it. Each Update takes the next spec when
 * nothing is open and Hold is false. It then builds child widgets in one of four layouts
 * (newspaper, name input, speech scene, plain message) and rebuilds them when the window size
 * changes. A button or an accepted input calls Close, which removes the widgets and only then runs
 * the button's action, so that action can queue the next dialog. The shell supplies voice
 * callbacks and, for newspapers, a backdrop texture and a landed flag that control when the card
 * appears.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix.DesktopUi {
    // ============================================================
    // DIALOG LAYER — one modal card over a dimmed backdrop. Dialogs
    // queue: Show while one is open waits its turn, so message
    // text and follow-up prompts can never overlap.
    // ============================================================

    internal sealed class DialogSpec {
        /// <summary>
        /// Describes one queued dialog. Build picks its layout in this order: a non-null Masthead
        /// wins, then Input, then Speaker &gt;= 0, and otherwise the plain message card.
        /// </summary>
        public string Title, Text;
        public string Masthead;                 // set → newspaper layout
        public string DateLine, Eyebrow;
        /// <summary>
        /// The default of -1 keeps the speech layout off; any other value is handed to
        /// UiPortrait.Kind to choose the portrait.
        /// </summary>
        public int Speaker = -1;                // >= 0 → speech-bubble layout (talking head left)
        public string Voice;                    // voice id read aloud on open
        public bool Input;                      // show an editable name field
        /// <summary>
        /// The input layout writes every edit back here, so a rebuild after a resize refills the
        /// text box with what was typed so far.
        /// </summary>
        public string InputText = "";
        public int InputMax = 50;
        public Action<string> InputDone;        // receives the field contents
        public Texture2D Logo;
        /// <summary>
        /// Each pair is a caption and an action that runs after Close; a null action just closes.
        /// Every Show method puts at least one entry here.
        /// </summary>
        public List<KeyValuePair<string, Action>> Buttons = new List<KeyValuePair<string, Action>>();
    }

    internal sealed class DialogLayer : UiPanel {
        /// <summary>
        /// Dialogs waiting to open, first in first out; _current is the one on screen and is null
        /// when none is.
        /// </summary>
        private readonly Queue<DialogSpec> _queue = new Queue<DialogSpec>();
        private DialogSpec _current;
        private bool _built;
        /// <summary>
        /// Window size of the last build; Update compares it with the current size to decide on a
        /// rebuild instead of rebuilding every frame.
        /// </summary>
        private int _builtW = -1, _builtH = -1;
        public Action<string> VoiceStart;       // shell voice service; invoked on dialog open
        public Action VoiceStop;
        /// <summary>
        /// Set on the first Update after a dialog is dequeued, so its voice starts only once even
        /// though Update runs every frame.
        /// </summary>
        private bool _voiceDone;
        /// <summary>
        /// Only stops the next dialog from being dequeued; a dialog that is already open stays on
        /// screen.
        /// </summary>
        public bool Hold;                       // defer queued dialogs (e.g. while the poster reveal runs)
        public int PaperSerial;                 // increments on each newspaper open
        /// <summary>
        /// Copied from the newspaper card's Local each time BuildPaper runs.
        /// </summary>
        public Rectangle PaperRect;             // the newspaper card's area (logical px)
        public Texture2D PaperBackdrop;         // rendered paper frame; set by the shell
        public bool PaperLanded;                // set by the shell when the page touches down → card pops in
        /// <summary>
        /// The hidden newspaper card, the c.Time value when it was built, and whether Update has
        /// revealed it yet.
        /// </summary>
        private UiPanel _paperCard;
        private float _paperStart;
        private bool _paperShown;

        public bool Active { get { return _current != null; } }
        /// <summary>
        /// True while a dialog is open or still waiting, including while Hold keeps the queue back.
        /// </summary>
        public bool Pending { get { return _current != null || _queue.Count > 0; } }  // open or still queued
        public bool PaperActive { get { return _current != null && _current.Masthead != null; } }

        protected override void DrawSelf(UiContext c) {
            // With a newspaper open and a backdrop supplied, the backdrop texture is stretched
            // over the layer's bounds and the base panel drawing is skipped.
            if (PaperActive && PaperBackdrop != null) {
                c.Batch.Draw(PaperBackdrop, Bounds, Color.White);   // the whole page IS the picture
                return;
            }
            base.DrawSelf(c);
        }

        public DialogLayer() {
            // Alpha 175 of 255 dims whatever lies behind. The layer starts hidden, and Update
            // shows it only while a dialog is current.
            Fill = new Color(0, 0, 0, 175);
            BlockInput = true;
            Visible = false;
        }

        /// <summary>
        /// Shorthand for a button entry; leaving act null makes a button that only closes the
        /// dialog.
        /// </summary>
        public static KeyValuePair<string, Action> B(string text, Action act = null) {
            return new KeyValuePair<string, Action>(text, act);
        }

        public void Show(string title, string text, params KeyValuePair<string, Action>[] buttons) {
            var spec = new DialogSpec { Title = title ?? "", Text = text ?? "" };
            // Kept so that a call made right after Show can still change the queued spec, because
            // the queue holds this same object.
            _lastQueued = spec; // ShowLogo patches Logo right after Show()
            // With no buttons, the dialog gets a single OK button whose null action just closes.
            if (buttons == null || buttons.Length == 0)
                spec.Buttons.Add(new KeyValuePair<string, Action>("OK", null));
            else
                spec.Buttons.AddRange(buttons);
            _queue.Enqueue(spec);
        }

        private DialogSpec _lastQueued;

        /// <summary>A message dialog with a logo beside the title.</summary>
        public void ShowLogo(Texture2D logo, string title, string text, params KeyValuePair<string, Action>[] buttons) {
            Show(title, text, buttons);
            // This works because Show has just pointed _lastQueued at the new spec, and Logo is
            // read only when the card is built.
            _lastQueued.Logo = logo;
        }

        /// <summary>A centred modal asking for one line of text, e.g. the player's name.</summary>
        public void ShowInput(string title, string text, string initial, int maxLen, string okText,
                              Action<string> done, string cancelText = null, Action cancel = null) {
            // The OK button's own action stays null, because AcceptInput passes the text to done
            // instead. A cancel button is added only when cancelText is given, so this dialog has
            // one or two buttons.
            var spec = new DialogSpec { Title = title ?? "", Text = text ?? "", Input = true,
                                        InputText = initial ?? "", InputMax = maxLen, InputDone = done };
            spec.Buttons.Add(new KeyValuePair<string, Action>(okText ?? "OK", null));
            if (cancelText != null) spec.Buttons.Add(new KeyValuePair<string, Action>(cancelText, cancel));
            _queue.Enqueue(spec);
        }

        private UiTextBox _inputBox;
        private UiButton _inputOk;

        private void BuildInput(UiContext c, int winW, int winH) {
            const int pad = 28;
            // Narrow windows shrink the card to leave 20 px free on each side; the text column
            // sits inside 28 px of padding.
            int w = Math.Min(600, winW - 40), textW = w - pad * 2;
            var textLines = new List<string>();
            UiLabel.WrapLines(c, UiFonts.Clean(_current.Text), 16f, false, textW - 10, true, textLines);
            int textH = (int)Math.Ceiling(textLines.Count * 16f * 1.3f) + 8;
            const int btnH = 44, gap = 8, boxH = 50;
            int btnCount = _current.Buttons.Count;
            int btnsH = btnCount * btnH + (btnCount - 1) * gap;
            // Example: a 1280 px wide window gives w = 600 and textW = 544. Three wrapped lines
            // give textH = ceil(3 × 16 × 1.3) + 8 = 71, and two buttons give btnsH = 2 × 44 + 8 =
            // 96. So h = 68 + 71 + 14 + 50 + 20 + 96 + 26 = 345.
            int h = 68 + textH + 14 + boxH + 20 + btnsH + 26;

            UiPanel card = Add(new UiPanel {
                Fill = UiColor.BgCard, BorderColor = UiColor.Border, BorderWidth = 1,
                StripeColor = UiColor.Accent, StripeWidth = 4, BlockInput = true
            });
            // Centred both ways, but when the card is taller than the window allows, its top stays
            // at 10.
            card.Local = new Rectangle((winW - w) / 2, Math.Max(10, (winH - h) / 2), w, h);

            int y = 28;
            card.Add(new UiLabel(_current.Title, 20f, UiColor.Accent, true) { Local = new Rectangle(pad, y - 4, textW, 34) });
            y += 40;
            card.Add(new UiLabel(_current.Text, 16f, UiColor.TextPrimary) {
                Wrap = true, AutoHeight = true, Local = new Rectangle(pad, y, textW - 10, textH)
            });
            y += textH + 14;

            // Captured in a local so the Changed handler keeps writing to this spec even after
            // _current is replaced.
            DialogSpec spec = _current;
            _inputBox = card.Add(new UiTextBox {
                Text = spec.InputText ?? "", MaxLen = spec.InputMax, Placeholder = "Name eingeben",
                Local = new Rectangle(pad, y, textW, boxH), Changed = () => { spec.InputText = _inputBox.Text; }
            });
            // Focus goes to the field at once so typing can start without a click; Close later
            // clears UiTextBox.Focused.
            _inputBox.Focus();
            y += boxH + 20;

            for (int i = 0; i < btnCount; i++) {
                var b = _current.Buttons[i];
                Action act = b.Value;
                UiButton btn;
                if (i == 0) {
                    // The first button confirms through AcceptInput, which ignores blank text; any
                    // other button closes with its own action, such as cancel.
                    btn = card.Add<UiButton>(UiButton.Primary(b.Key, delegate { AcceptInput(); }));
                    _inputOk = btn;
                } else {
                    btn = card.Add(new UiButton(b.Key, delegate { Close(act); }) {
                        Normal = UiColor.BgCardAlt, HoverColor = UiColor.NavBtnHover, BorderColor = UiColor.Border
                    });
                }
                btn.Size = 15f;
                btn.Local = new Rectangle(pad, y, textW, btnH);
                y += btnH + gap;
            }
            _inputBox.Submit = AcceptInput;   // Enter in the field confirms too
        }

        /// <summary>Validates and closes the input dialog. Empty text does nothing.</summary>
        private void AcceptInput() {
            // Returns early when no dialog is open or the current one is not an input dialog.
            if (_current == null || !_current.Input || _inputBox == null) return;
            // Leading and trailing spaces are trimmed, so "  abc  " is delivered as "abc", and
            // blank text leaves the dialog open.
            string v = (_inputBox.Text ?? "").Trim();
            if (v.Length == 0) return;
            // Read before Close because Close sets _current to null; done then runs after the
            // close with the trimmed text.
            var done = _current.InputDone;
            Close(delegate { if (done != null) done(v); });
        }

        /// <summary>A centred speech scene: a portrait instead of a photo, speech text
        /// with a pointed tail, options below. <paramref name="sub"/> is the small grey caption under
        /// the name (e.g. "Entwickler · Besucher").</summary>
        public void ShowSpeech(int speaker, string name, string sub, string text, string voice,
                               params KeyValuePair<string, Action>[] buttons) {
            var spec = new DialogSpec { Title = name ?? "", Text = text ?? "", Eyebrow = sub,
                                        Speaker = speaker, Voice = voice };
            // "Weiter" is the default caption when no buttons are given; its null action just
            // closes.
            if (buttons == null || buttons.Length == 0)
                spec.Buttons.Add(new KeyValuePair<string, Action>("Weiter", null));
            else
                spec.Buttons.AddRange(buttons);
            // Points _lastQueued at this spec, as Show does; ShowInput and ShowNewspaper leave
            // _lastQueued unchanged.
            _lastQueued = spec;
            _queue.Enqueue(spec);
        }

        private void BuildSpeech(UiContext c, int winW, int winH) {
            Color ink = new Color(44, 36, 30), bubbleFill = new Color(246, 238, 218);
            const int pad = 24, tailW = 60, headW = 200, headH = 260;
            // The bubble takes the width left beside the 200 px head, the gap and a 60 px tail
            // allowance, clamped to 340..640. A 1280 px window gives min(640, 996) = 640 and textW
            // = 592.
            int bubbleW = Math.Min(640, Math.Max(340, winW - headW - pad - tailW));
            int textW = bubbleW - pad * 2;

            var lines = new List<string>();
            UiLabel.WrapLines(c, UiFonts.Clean(_current.Text), 17f, false, textW - 10, true, lines);
            int textH = (int)Math.Ceiling(lines.Count * 17f * 1.3f) + 8;

            int nBtn = _current.Buttons.Count;
            // Up to two buttons share one row; three or more are stacked, one per row.
            bool inline = nBtn <= 2;
            const int btnH = 42, btnGap = 8;
            int btnRow = inline ? btnH : nBtn * btnH + (nBtn - 1) * btnGap;
            int captionRow = string.IsNullOrEmpty(_current.Eyebrow) ? 0 : 22;
            // Everything in the bubble except the text: top margin, title plus optional caption,
            // gap, buttons and bottom margin. With a caption and two inline buttons this is 18 +
            // 58 + 12 + 42 + 20 = 150.
            int bubbleContentH = 18 + (36 + captionRow) + 12 + btnRow + 20;
            // Text taller than this budget is cut to it and scrolls. A 720 px high window with the
            // example above leaves max(60, 720 - 80 - 150) = 490.
            int maxTextH = Math.Max(60, winH - 80 - bubbleContentH);
            int shownText = Math.Min(textH, maxTextH);
            int bubbleH = bubbleContentH + shownText;

            int stageH = Math.Max(260, bubbleH);
            int stageW = headW + pad + bubbleW;
            int left = Math.Max(10, (winW - stageW) / 2), top = Math.Max(10, (winH - stageH) / 2);
            int headX = left, bubbleX = left + headW + pad;
            // The stage is at least as tall as the 260 px head. Whichever of head and bubble is
            // shorter is pushed down so that their bottom edges line up.
            int headY = top + Math.Max(0, bubbleH - headH);
            int bubbleTop = top + Math.Max(0, headH - bubbleH);

            Add(new UiPortrait { Kind = _current.Speaker, Local = new Rectangle(headX, headY, headW, headH) });
            var bubble = Add(new UiPanel { Fill = bubbleFill, BorderColor = ink, BorderWidth = 3, BlockInput = true });
            bubble.Local = new Rectangle(bubbleX, bubbleTop, bubbleW, bubbleH);

            // The tail aims about 70 px below the head's top, clamped to stay at least 20 px below
            // the bubble's top and 60 px above its bottom.
            int mid = Math.Max(bubbleTop + 20, Math.Min(bubbleTop + bubbleH - 60, headY + 70));
            // Placed just left of the bubble at X = bubbleX - 22, so it overlaps the bubble's 3 px
            // border by 2 px.
            Add(new UiBubbleTail { Fill = bubbleFill, Edge = ink,
                Local = new Rectangle(bubbleX - 24 + 2, mid, 24, 34) });

            int y = 18;
            bubble.Add(new UiLabel(_current.Title, 21f, new Color(150, 40, 40), true)
                { Local = new Rectangle(pad, y, textW, 30) });
            y += 32;
            if (captionRow > 0) {
                bubble.Add(new UiLabel(_current.Eyebrow, 14f, new Color(110, 98, 84)) { Local = new Rectangle(pad, y - 2, textW, 20) });
                y += captionRow - 2;
            }
            y += 6;

            // The scroll area has the shown height, while the label inside keeps its full wrapped
            // height textH.
            var scroll = bubble.Add(new UiScroll { Padding = 0, Spacing = 0 });
            scroll.Local = new Rectangle(pad, y, textW, shownText);
            scroll.Add(new UiLabel(_current.Text, 17f, ink, false) { Wrap = true, AutoHeight = true,
                Local = new Rectangle(0, 0, textW - 10, textH) });
            y += shownText + 12;

            for (int i = 0; i < nBtn; i++) {
                var b = _current.Buttons[i];
                Action act = b.Value;
                UiButton btn = i == 0
                    ? bubble.Add<UiButton>(UiButton.Primary(b.Key, delegate { Close(act); }))
                    : bubble.Add(new UiButton(b.Key, delegate { Close(act); }) { Normal = UiColor.BgCardAlt, HoverColor = UiColor.NavBtnHover, BorderColor = UiColor.Border });
                btn.Size = 15f;
                if (inline) {
                    // Inline buttons split the text width evenly; two buttons in a 592 px column
                    // get (592 - 8) / 2 = 292 px each.
                    int bw = (textW - (nBtn - 1) * btnGap) / nBtn;
                    btn.Local = new Rectangle(pad + i * (bw + btnGap), y, bw, btnH);
                } else { btn.Local = new Rectangle(pad, y, textW, btnH); y += btnH + btnGap; }
            }
        }

        /// <summary>A laid-out newspaper spread: black type on an off-white page with a black ink
        /// border.</summary>
        public void ShowNewspaper(string masthead, string dateLine, string eyebrow, string headline,
                                  string body, string button, Texture2D logo = null) {
            var spec = new DialogSpec { Title = headline ?? "", Text = body ?? "",
                                        Masthead = masthead, DateLine = dateLine, Eyebrow = eyebrow, Logo = logo };
            // A newspaper has exactly one button, which BuildPaper reads as Buttons[0].
            spec.Buttons.Add(new KeyValuePair<string, Action>(button ?? "Weiterlesen", null));
            _queue.Enqueue(spec);
        }

        private void BuildPaper(UiContext c, int winW, int winH) {
            // The card stays hidden until the page lands; Update reveals it.
            Color paper = new Color(236, 228, 208), ink = new Color(30, 26, 22), sub = new Color(95, 86, 72);

            const int pad = 32;
            // Up to 760 px wide; on a 1280 px window textW = 760 - 64 = 696.
            int w = Math.Min(760, winW - 40), textW = w - pad * 2;
            const int mastSize = 40;                    // masthead type size
            const int masthRow = 126;                   // masthead band height
            List<string> head = new List<string>(), body = new List<string>();
            UiLabel.WrapLines(c, UiFonts.Clean(_current.Title), 26f, true, textW - 10, true, head);
            UiLabel.WrapLines(c, UiFonts.Clean(_current.Text), 17f, false, textW - 10, true, body);
            int headH = (int)Math.Ceiling(head.Count * 26f * 1.30f) + 6;
            int bodyH = (int)Math.Ceiling(body.Count * 17f * 1.30f) + 8;

            // The body gets what remains after a 60 px window margin and every fixed row. Example:
            // a two-line headline gives headH = ceil(2 × 26 × 1.3) + 6 = 74, and the fixed rows
            // sum to 126 + 22 + 74 + 12 + 20 + 48 + 26 = 328. A 720 px window then leaves 720 - 60
            // - 328 = 332 px for the body.
            int maxH = Math.Max(60, winH - 60 - (masthRow + 22 + headH + 12 + 20 + 48 + 26));
            int bodyShown = Math.Min(bodyH, maxH);
            int baseH = masthRow + 22 + headH + 12 + bodyShown + 20 + 48 + 26;
            UiPanel card = Add(new UiPanel { Fill = paper, BorderColor = ink, BorderWidth = 2, BlockInput = true });
            card.Local = new Rectangle((winW - w) / 2, Math.Max(10, (winH - baseH) / 2), w, baseH);
            // The card starts hidden and the reveal timer restarts here. Build also runs when the
            // window size changes, so a resize hides the card again, resets PaperLanded and bumps
            // PaperSerial, just as opening does.
            _paperCard = card; _paperShown = false; _paperStart = c.Time; card.Visible = false;
            PaperRect = card.Local;
            PaperLanded = false;   // shell flips this true once the page lands
            PaperSerial++;

            card.Add(new UiLabel(_current.Masthead, mastSize, ink, true) { Local = new Rectangle(pad, 18, textW, 54) });
            if (_current.Logo != null)
                card.Add(new UiImage { Texture = _current.Logo, Local = new Rectangle(pad + textW - 64, 12, 64, 62) });
            card.Add(new UiPanel { Fill = ink, Local = new Rectangle(pad, 76, textW, 3) });
            card.Add(new UiLabel(_current.DateLine ?? "", 14f, sub, false) { Local = new Rectangle(pad, 84, textW / 2, 22) });
            card.Add(new UiLabel((_current.Eyebrow ?? "").ToUpperInvariant(), 14f, sub, true)
                { Local = new Rectangle(pad + textW / 2, 84, textW / 2, 22) });
            card.Add(new UiPanel { Fill = ink, Local = new Rectangle(pad, 108, textW, 1) });

            // The headline starts 12 px above the end of the masthead band plus its gap, at y =
            // 126 + 22 - 12 = 136.
            int y = masthRow + 22 - 12;
            card.Add(new UiLabel(_current.Title, 26f, ink, true) { Wrap = true, AutoHeight = false,
                Local = new Rectangle(pad, y, textW, headH) });
            y += headH + 12;
            var scroll = card.Add(new UiScroll { Padding = 0, Spacing = 0 });
            scroll.Local = new Rectangle(pad, y, textW, bodyShown);
            scroll.Add(new UiLabel(_current.Text, 17f, ink, false) { Wrap = true, AutoHeight = true,
                Local = new Rectangle(0, 0, textW - 10, bodyH) });
            y += bodyShown + 20;

            var b = _current.Buttons[0];
            Action act = b.Value;
            UiButton primary = card.Add<UiButton>(UiButton.Primary(b.Key, delegate { Close(act); }));
            primary.Size = 15f;
            // A centred button 220 px wide; its action runs after Close.
            primary.Local = new Rectangle(pad + (textW - 220) / 2, y, 220, 44);
        }

        public void Update(UiContext c, int winW, int winH) {
            // A new dialog is taken only when none is open and Hold is off. The flags reset so
            // that it is built and voiced afresh.
            if (_current == null && _queue.Count > 0 && !Hold) {
                _current = _queue.Dequeue();
                _built = false;
                _voiceDone = false;
            }
            // Hides the layer whenever nothing is current, for example while Hold keeps queued
            // dialogs back.
            Visible = _current != null;
            if (_current == null) return;
            Local = new Rectangle(0, 0, winW, winH);
            // Rebuild on a size change (rotate/resize), not every frame.
            if (!_built || _builtW != winW || _builtH != winH) Build(c, winW, winH);
            // Keeps the confirm button disabled while the trimmed text is empty, matching the
            // check in AcceptInput.
            if (_current.Input && _inputOk != null && _inputBox != null)
                _inputOk.Enabled = _inputBox.Text.Trim().Length > 0;   // the name may not be empty
            // Speech: read the scene aloud once, when it first appears.
            if (!_voiceDone) {
                // The flag is set before the call, so a voice backend that throws is not called
                // again on every frame.
                _voiceDone = true;
                if (_current.Voice != null && VoiceStart != null)
                    try { VoiceStart(_current.Voice); } catch { /* no voice backend here */ }
            }
            // Newspaper: hold the card back until the page lands (or a fallback timeout fires).
            if (PaperActive && _paperCard != null && !_paperShown) {
                float elapsed = c.Time - _paperStart;
                // The card appears when the shell reports the landing, once more than 4.5 has
                // elapsed on c.Time as a fallback, or after more than 0.6 when there is no
                // backdrop to wait for.
                if (PaperLanded || elapsed > 4.5f || (PaperBackdrop == null && elapsed > 0.6f)) {
                    _paperShown = true; _paperCard.Visible = true;
                }
            }
            // Runs after any rebuild, so the freshly built widgets are the ones updated this
            // frame.
            base.Update(c);
        }

        private void Close(Action after) {
            // State is cleared first, so Active is already false when the action runs. The static
            // UiTextBox.Focused is cleared because the text box is about to be removed.
            _current = null; _built = false; UiTextBox.Focused = null;
            _inputBox = null; _inputOk = null;
            if (VoiceStop != null) try { VoiceStop(); } catch { }
            Clear();
            Visible = false;
            // A dialog queued by the action goes behind any that are already waiting and opens on
            // a later Update.
            if (after != null) after();   // runs after the close, so it may queue a new dialog
        }

        private void Build(UiContext c, int winW, int winH) {
            Clear();
            // Old widgets are removed and the size recorded before branching, so every layout
            // starts from an empty layer.
            _built = true; _builtW = winW; _builtH = winH;
            if (_current.Masthead != null) { BuildPaper(c, winW, winH); return; }
            if (_current.Input) { BuildInput(c, winW, winH); return; }
            if (_current.Speaker >= 0) { BuildSpeech(c, winW, winH); return; }

            const int pad = 28;
            // From here on, the plain message card, up to 700 px wide.
            int w = Math.Min(700, winW - 40), textW = w - pad * 2;
            var lines = new List<string>();
            UiLabel.WrapLines(c, UiFonts.Clean(_current.Text), 16f, false, textW - 10, true, lines);
            int textH = (int)Math.Ceiling(lines.Count * 16f * 1.3f) + 8;
            const int btnH = 44, gap = 8;
            int btnCount = _current.Buttons.Count;
            int btnsH = btnCount == 1 ? btnH : btnCount * btnH + (btnCount - 1) * gap;
            int logoSize = ReferenceEquals(_current.Logo, null) ? 0 : 84;
            // Title row height is 40 for a title alone, 90 (an 84 px logo plus 6) whenever a logo
            // is shown, and 0 with neither. A logo without a title still reserves its row.
            int titleH = string.IsNullOrEmpty(_current.Title) ? (logoSize > 0 ? logoSize + 6 : 0) : Math.Max(40, logoSize > 0 ? logoSize + 6 : 0);
            // Fixed rows around the text. A titled message with no logo and one button gives 28 +
            // 40 + 14 + 18 + 44 + 26 = 170, so a 720 px window allows max(60, 720 - 60 - 170) =
            // 490 px of text before it scrolls.
            int contentH = 28 + titleH + 14 + 18 + btnsH + 26;
            int maxTextH = Math.Max(60, winH - 60 - contentH);
            int shownText = Math.Min(textH, maxTextH);
            int h = contentH + shownText;

            UiPanel card = Add(new UiPanel {
                Fill = UiColor.BgCard, BorderColor = UiColor.Border, BorderWidth = 1,
                StripeColor = UiColor.Accent, StripeWidth = 4, BlockInput = true
            });
            card.Local = new Rectangle((winW - w) / 2, Math.Max(10, (winH - h) / 2), w, h);

            // Optional logo + title row.
            int y = 28;
            if (titleH > 0) {
                if (logoSize > 0)
                    card.Add(new UiImage { Texture = _current.Logo, Local = new Rectangle(w - 28 - logoSize, y - 8, logoSize, logoSize) });
                // The title narrows by 96 px when the logo sits at the card's top right.
                card.Add(new UiLabel(_current.Title, 20f, UiColor.Accent, true)).Local = new Rectangle(pad, y - 4, textW - (logoSize > 0 ? logoSize + 12 : 0), 34);
                y += titleH;
            }
            var scroll = card.Add(new UiScroll { Padding = 0, Spacing = 0 });
            scroll.Local = new Rectangle(pad, y, textW, shownText);
            scroll.Add(new UiLabel(_current.Text, 16f, UiColor.TextPrimary) { Wrap = true, AutoHeight = true })
                  .Local = new Rectangle(0, 0, textW - 10, textH);
            y += shownText + 18;

            int n = _current.Buttons.Count;
            for (int i = 0; i < n; i++) {
                var b = _current.Buttons[i];
                Action act = b.Value;
                // A lone button is the centred 220 px primary. With several buttons, every one
                // gets the secondary style and its own full-width row.
                UiButton btn = n == 1
                    ? card.Add<UiButton>(UiButton.Primary(b.Key, delegate { Close(act); }))
                    : card.Add(new UiButton(b.Key, delegate { Close(act); }) { Normal = UiColor.BgCardAlt, HoverColor = UiColor.NavBtnHover, BorderColor = UiColor.Border });
                btn.Size = 15f;
                if (n == 1) btn.Local = new Rectangle(pad + (textW - 220) / 2, y, 220, btnH);
                else { btn.Local = new Rectangle(pad, y, textW, btnH); y += btnH + gap; }
            }
        }
    }
}
