/*
 * Runs the village-task tutorial: an opening story told as a chain of dialogs, followed by a
 * checklist of tasks whose completion is tracked in bit masks on the current game data.
 * TutorialGuide owns the task list and the flag logic, and TutorialPage only reads it to render
 * one title, hint and optional open button per task. MarkSeen is called with a menu key to set
 * seen bits, and Check is called to find newly finished tasks, report each one once through a
 * speech or plain dialog, and then show either the next hint or a final message. All state lives
 * in the TutorialOff, TutorialAck and TutorialSeen fields of the game data, so the guide itself
 * holds nothing but the static task definitions.
 */
using System.Collections.Generic;

namespace ZalveTix.DesktopUi
{
    /// <summary>
    /// Story-Tutorial: die Dorfbewohner erzählen eine Geschichte und geben nach und nach
    /// Aufgaben, die der Spieler abhaken muss. Jede erledigte Aufgabe löst eine Rückmeldung
    /// des jeweiligen Dorfbewohners aus.
    /// </summary>
    internal sealed class TutorialGuide
    {
        /// <summary>
        /// Shell reference used for everything outside the task list: game data, the dialog layer
        /// and the status bar.
        /// </summary>
        private readonly DesktopShell _sh;

        /// <summary>Die Aufgabenliste in spielbarer Reihenfolge.</summary>
        public readonly List<TutorialTask> Tasks = new List<TutorialTask>();

        /// <summary>
        /// List order decides display and which task NextIndex offers next, while Bit decides the
        /// flag position in TutorialSeen and TutorialAck; bits 8, 9 and 10 sit between 4 and 5 in
        /// the list, so reordering entries only changes presentation, whereas changing a Bit moves
        /// where that task's flag is stored.
        /// </summary>
        public TutorialGuide(DesktopShell sh)
        {
            _sh = sh;
            // Reihenfolge = Reihenfolge, in der man sie im Spiel auch anpacken sollte.
            Tasks.Add(new TutorialTask
            {
                Bit = 0, Title = "Die Nordwaldhalle mieten", Menu = "Logistics",
                Hint = "Öffne \"Nordwaldhalle mieten\" und wähle eine Raumkonfiguration. Ohne Halle gibt es kein Festival. Frist: Juni.",
                Who = "Bürgermeister Konrad Ammon",
                Story = "Die Schlüssel zur Halle liegen jetzt bei dir, {Name}. Der alte Hausmeister hat geweint, ich schwöre. Eine kleine Halle reicht für den Anfang, wachsen könnt ihr später. Wichtig: Die Miete gilt nur für ein Jahr und muss jedes Jahr neu erledigt werden.",
                Done = (d) => d.HasBookedHallThisYear
            });
            // Tasks with SeenMenu and no Done delegate are finished purely by opening the matching
            // menu, which MarkSeen records as a seen bit.
            Tasks.Add(new TutorialTask
            {
                Bit = 1, Title = "Preise ansehen", Menu = "Economy", SeenMenu = "Economy",
                Hint = "Öffne \"Preise & Wirtschaft\". Dort legst du Ticketpreis und Getränkepreise fest. Der Einkaufspreis steht bei jedem Getränk.",
                Who = "Wirtin Gerlinde Hoffmann",
                Story = "Merk dir eins aus dem Gasthof, {Name}: Das Bier kommt nicht vom Himmel. Jedes Glas kostet beim Lieferanten Geld. Wer zu billig verkauft, schenkt den Gästen den Abend, wer zu teuer verkauft, vertreibt sie. Der faire Ticketpreis ist dein Kompass."
            });
            Tasks.Add(new TutorialTask
            {
                Bit = 2, Title = "Vier Bands buchen", Menu = "BandBooking",
                Hint = "Öffne \"Band Booking\" und buche mindestens 4 Bands. Frist: Ende August, sonst fällt das Festival aus. Große Namen brauchen Bekanntheit und Ruf.",
                Who = "Bühnenbauer Hubert Schaller",
                Story = "Vier Bands, das steht, {Name}! Ich hab die Bühne schon im Kopf. Aber Vorsicht: Bands sind Menschen. Wer sie gut behandelt, den lieben sie nächstes Jahr wieder. Und ein Ersatz-Slot ist eine kluge Versicherung, falls eine Band kurzfristig absagt.",
                Done = (d) => d.BookedBandsList.Count >= 4
            });
            Tasks.Add(new TutorialTask
            {
                Bit = 3, Title = "Den Bühnenplan öffnen", Menu = "Schedule", SeenMenu = "Schedule",
                Hint = "Öffne den \"Bühnenplan\". Reihenfolge und Zeiten entscheiden über Stimmung und Pannen. Der größte Name gehört ans Ende des Abends.",
                Who = "Bühnenbauer Hubert Schaller",
                Story = "Merk dir die Faustregel, {Name}: Anheizen, steigern, Höhepunkt. Wer den Headliner zuerst spielen lässt, hat um halb elf eine halbleere Halle. Und der Probelauf zeigt dir vorher, wo es knirscht."
            });
            Tasks.Add(new TutorialTask
            {
                Bit = 4, Title = "Werbung machen", Menu = "Marketing", SeenMenu = "Marketing",
                Hint = "Öffne \"Marketing\". Ohne Werbung weiß niemand, dass die Dorlavo wiederkommt. Der Vorverkauf bringt früh Geld in die Kasse.",
                Who = "Lena Brückner, Studentin",
                Story = "Ich hab schon ein paar Freunde angeschrieben, {Name}. Aber im Ernst: Werbung wirkt über Monate. Wer im Herbst anfängt, ist zu spät. Und das Rudelnetz bringt Reichweite, kann aber auch mal einen Shitstorm abbekommen."
            });
            // Campsite and parking have no SeenMenu, so IsDone decides them through the size check
            // in Done and opening the menu alone does not finish them.
            Tasks.Add(new TutorialTask
            {
                Bit = 8, Title = "Den Campingplatz einrichten", Menu = "Campsite",
                Hint = "Öffne \"Campingplatz\" und wähle eine Größe. Auch er muss jedes Jahr neu eingerichtet werden. Mehr Komfort hebt die Stimmung und hilft bei schlechtem Wetter.",
                Who = "Lena Brückner, Studentin",
                Story = "Wer von weit her kommt, braucht einen Schlafplatz, {Name}. Ein gemütlicher Platz mit Komfort ist bei Regen Gold wert. Wenn der Campingplatz nass und trist ist, schreiben meine Freunde das ins Netz, und zwar nicht nett.",
                Done = (d) => d.CampsiteSize >= 0
            });
            Tasks.Add(new TutorialTask
            {
                Bit = 9, Title = "Den Parkplatz einrichten", Menu = "Parking",
                Hint = "Öffne \"Parkplatz\" und wähle eine Größe. Reicht er nicht, parken die Gäste wild und die Anwohner ärgern sich. Einweiser erhöhen die Kapazität.",
                Who = "Bürgermeister Konrad Ammon",
                Story = "Parken ist im Dorf jedes Jahr dasselbe Thema, {Name}. Stehen die Autos in den Vorgärten, bekomme ich am nächsten Morgen die Anrufe, und die Presse schreibt es dir ins Zeugnis. Plane lieber ein paar Plätze zu viel als zu wenig.",
                Done = (d) => d.ParkingLotSize >= 0
            });
            Tasks.Add(new TutorialTask
            {
                Bit = 5, Title = "Die Crew kennenlernen", Menu = "Crew", SeenMenu = "Crew",
                Hint = "Öffne \"Crew & Personal\". Freiwillige helfen bei Aufbau und Betrieb, aber auch sie werden müde.",
                Who = "Bürgermeister Konrad Ammon",
                Story = "Die Feuerwehr, der Sportverein, der Posaunenchor: Alle wollen mithelfen. Aber überfordere sie nicht. Eine müde Crew macht Fehler, und ein langer Tag mit zu wenig Pausen rächt sich am Abend."
            });
            Tasks.Add(new TutorialTask
            {
                Bit = 10, Title = "Die Forschung ansehen", Menu = "Research", SeenMenu = "Research",
                Hint = "Öffne \"Forschung\". Dort schaltest du dauerhaft neue Möglichkeiten frei, zum Beispiel weitere Festivaltage, VIP-Pakete oder Verbesserungen für Camping und Technik.",
                Who = "Bühnenbauer Hubert Schaller",
                Story = "Das ist der Teil, den man leicht unterschätzt, {Name}: Was du erforscht hast, bleibt dir für alle kommenden Jahre. Wer früh in die richtigen Dinge investiert, hat später einen großen Vorsprung. Gute Technik zahlt sich aus, glaub mir."
            });
            Tasks.Add(new TutorialTask
            {
                Bit = 6, Title = "Jahresziele und Jahrbuch", Menu = "Goals", SeenMenu = "Goals",
                Hint = "Öffne \"Jahresziele & Jahrbuch\". Jedes Jahr gibt es drei Ziele mit Prämie. Das Jahrbuch hält jedes Festival fest.",
                Who = "Wirtin Gerlinde Hoffmann",
                Story = "Im Gasthof hängt bald eine Tafel mit euren Zielen, {Name}. Jedes erreichte Ziel gibt Ruf und eine Prämie. Und wenn ihr alles schafft, spendier ich eine Runde."
            });
            // Has no Menu, so the page shows no open button for it; it counts as done as soon as
            // any festival history entry has more than zero visitors.
            Tasks.Add(new TutorialTask
            {
                Bit = 7, Title = "Das erste Festival feiern",
                Hint = "Schalte Woche für Woche weiter bis zum November. Dann beginnt die Dorlavo. Speichere vorher.",
                Who = "Bürgermeister Konrad Ammon",
                Story = "Hast du das gehört, {Name}? Das war das ganze Tal. Egal wie der Abend gelaufen ist: Die Dorlavo lebt wieder. Ab jetzt bist du auf dich gestellt, das Dorf steht hinter dir. Zeig ihnen, wie groß das werden kann!",
                Done = (d) => { foreach (var e in d.FestivalHistory) if (e.Visitors > 0) return true; return false; }
            });
        }

        /// <summary>
        /// Read afresh on each access; it is null while no game is loaded, and every public method
        /// then returns early or reports the task as not done.
        /// </summary>
        private GameData D => _sh.Core._gameData;

        /// <summary>Zusammenhängende Geschichte, ein Dorfbewohner nach dem anderen.</summary>
        public void StartStory()
        {
            if (D == null) return;
            // Clears every acknowledgement and seen bit, so a task already met through its Done
            // check (for example an existing hall booking) is reported again on the next Check.
            D.TutorialOff = false; D.TutorialAck = 0; D.TutorialSeen = 0;
            ShowStory(0);
        }

        private void ShowStory(int i)
        {
            // One past the last entry the story is over and only the status bar is updated with
            // the next open task.
            if (i >= Story.Length) { _sh.SetStatus(" Dorf-Aufgaben: " + NextHint()); return; }
            var b = Story[i];
            // The first element is the speaker index as text; -1 selects the narrator, any other
            // value is passed to ShowSpeech as the portrait index.
            int cast = int.Parse(b[0]);
            // Each entry's continue button calls ShowStory with the next index, so the story
            // advances only by clicks; the last entry gets a different button label.
            var goNext = DialogLayer.B(i == Story.Length - 1 ? "Los geht's" : "Weiter", () => ShowStory(i + 1));
            // Skipping sets TutorialOff, which stops the chain and makes MarkSeen and Check ignore
            // everything until the page toggle turns it back on.
            var skip = DialogLayer.B("Überspringen", () => { if (D != null) D.TutorialOff = true; });
            // Narrator entries use a plain dialog with b[1] as the title; speaker entries use
            // ShowSpeech with the key "vs" plus the entry index.
            if (cast < 0)
                _sh.Root.Dialogs.Show(b[1], b[2], goNext, skip);
            else
                _sh.Root.Dialogs.ShowSpeech(cast, b[1], null, b[2], "vs" + i, goNext, skip);
        }

        public bool IsDone(int i)
        {
            var d = D;
            if (d == null) return false;
            var t = Tasks[i];
            // A task with SeenMenu is judged only by its seen bit; otherwise it needs a Done
            // delegate, and a task with neither would never count as done.
            if (t.SeenMenu != null) return (d.TutorialSeen & (1 << t.Bit)) != 0;
            return t.Done != null && t.Done(d);
        }

        public int NextIndex()
        {
            // Returns the first unfinished task in list order, not bit order; later tasks may
            // already be done, and -1 means every task is finished.
            for (int i = 0; i < Tasks.Count; i++) if (!IsDone(i)) return i;
            return -1;
        }

        public string NextHint()
        {
            int i = NextIndex();
            return i < 0 ? "Alle Aufgaben erledigt." : "Nächste Aufgabe: " + Tasks[i].Title + ". " + Tasks[i].Hint;
        }

        /// <summary>Markiert die Aufgaben als gesehen, die zum geöffneten Menü gehören.</summary>
        public void MarkSeen(string menuKey)
        {
            var d = D;
            // While the tutorial is off, opening menus sets no seen bits, so those tasks stay open
            // until the menu is visited again with the tutorial on.
            if (d == null || d.TutorialOff) return;
            // One menu key may mark several tasks, and a key with no matching task changes
            // nothing.
            for (int i = 0; i < Tasks.Count; i++)
                if (Tasks[i].SeenMenu == menuKey) d.TutorialSeen |= 1 << Tasks[i].Bit;
        }

        /// <summary>Prüft, ob Aufgaben neu erledigt sind, und meldet jede davon einmal.</summary>
        public void Check()
        {
            var d = D;
            if (d == null || d.TutorialOff) return;
            bool changed = false;
            for (int i = 0; i < Tasks.Count; i++)
            {
                int mask = 1 << Tasks[i].Bit;
                // An acknowledged bit means the task was already reported, so each task produces
                // its dialog at most once per tutorial run.
                if ((d.TutorialAck & mask) != 0) continue;
                if (!IsDone(i)) continue;
                // The bit is set before the dialog is shown, so a further Check call while the
                // dialog is still open does not report the same task twice.
                d.TutorialAck |= mask;
                changed = true;

                var t = Tasks[i];
                // A negative index means the speaker has no portrait; the fallback dialog then
                // puts the speaker's name in front of the story text instead.
                int cast = SpeechCast.Find(t.Who);
                if (cast >= 0)
                    _sh.Root.Dialogs.ShowSpeech(cast, t.Who, "Aufgabe erledigt: " + t.Title, t.Story, "vt" + t.Bit);
                else
                    _sh.Root.Dialogs.Show("Aufgabe erledigt: " + t.Title, t.Who + ":\n\n" + t.Story);
            }
            // The summary runs only if something was newly acknowledged, so repeated quiet Check
            // calls stay silent; if hall and bands finish in the same call, both dialogs appear
            // and then the status bar names the next open task, or the final message appears when
            // none is left.
            if (changed)
            {
                if (NextIndex() < 0)
                    _sh.Root.Dialogs.Show("Das Dorf feiert", "Alle Aufgaben sind erledigt, {Name}. Von nun an bist du der Veranstalter der Dorlavo. Alles Weitere erfährst du in der Anleitung unter Info.");
                else
                    _sh.SetStatus(" Dorf-Aufgaben: " + NextHint());
            }
        }
        // Erster Eintrag: -1 = Erzähler, sonst Dorfbewohner.
        private static readonly string[][] Story = new[]
        {
            new[] { "-1", "Ein Dorf in Not",
              "Januar im Frankenwald. Schnee auf den Dächern, Rauch aus den Schornsteinen, und die Nordwaldhalle steht leer. Früher war sie der Mittelpunkt einer Nacht, von der das ganze Tal noch heute erzählt: der Dorlavo. Seit dem letzten Veranstalter ist es still geworden.\n\nIm Gasthof Zum Wolfsbau sitzt das halbe Dorf zusammen. Und alle schauen auf dich, {Name}." },
            new[] { "0", "Bürgermeister Konrad Ammon",
              "Wir haben die Halle, wir haben 1.000 € aus der Dorfkasse und wir haben dich, {Name}. Bring die Dorlavo zurück! Im November soll die Halle wieder beben." },
            new[] { "1", "Wirtin Gerlinde Hoffmann",
              "Das erste Bier geht aufs Haus, {Name}. Auf Kredit, versteht sich. Aber im Ernst: Die Leute brauchen wieder etwas, worauf sie sich freuen können." },
            new[] { "2", "Bühnenbauer Hubert Schaller",
              "Die Bühne bau ich dir, {Name}, sobald du sagst, wie viele Bands kommen. Aber rechne mit mir, nicht mit Wundern. Gute Planung spart mir die Überstunden." },
            new[] { "3", "Lena Brückner, Studentin",
              "Hey {Name}, ich kümmere mich um die Reichweite! Ein paar Freunde haben schon Interesse. Je früher ihr Werbung macht, desto voller wird die Halle." },
            new[] { "0", "Bürgermeister Konrad Ammon",
              "So läuft die Planung: Jeden Monat hat das Dorf vier Wochen. Pro Woche hast du 40 Stunden Planungszeit, die jede Aktion kostet. Mit NÄCHSTE WOCHE schaltest du weiter.\n\nWichtige Fristen:\n• Halle mieten bis Juni\n• Mindestens 4 Bands bis August\n• Das Festival steigt im November" },
            new[] { "0", "Bürgermeister Konrad Ammon",
              "Wir haben dir die wichtigsten Aufgaben aufgeschrieben. Du findest sie in der Seitenleiste unter Dorf-Aufgaben. Wenn du eine erledigt hast, melden wir uns. Fang am besten mit der Halle an. Viel Erfolg, {Name}!" }
        };
    }

    /// <summary>Die Übersicht der Dorf-Aufgaben.</summary>
    internal sealed class TutorialPage : MenuPage
    {
        private UiLabel _intro;
        private UiButton _toggle;
        /// <summary>
        /// Parallel to guide.Tasks: index i in both lists belongs to task i, and Refresh indexes
        /// them directly, so the task count must not change between OnBuild and Refresh.
        /// </summary>
        private readonly List<UiLabel> _titles = new List<UiLabel>();
        private readonly List<UiLabel> _hints = new List<UiLabel>();

        public TutorialPage(DesktopShell sh) : base(sh) { }
        public override string Key { get { return "Tutorial"; } }
        public override string Title { get { return "Dorf-Aufgaben"; } }

        protected override void OnBuild()
        {
            // Cleared so that a rebuild replaces the labels instead of appending to the old ones.
            _titles.Clear(); _hints.Clear();
            // Created empty and filled by Refresh, because its text depends on whether the
            // tutorial is switched on.
            _intro = Hint("");
            var guide = Sh.Game.Guide;
            for (int i = 0; i < guide.Tasks.Count; i++)
            {
                var t = guide.Tasks[i];
                string menu = t.Menu;
                var title = Line(UiColor.TextPrimary, 16f, true);
                var hint = Line(UiColor.TextSecondary, 14f, false);
                _titles.Add(title); _hints.Add(hint);
                // Only tasks with a Menu key get an open button; the key is copied into a local so
                // each button opens its own task's menu.
                if (menu != null)
                    Btn("Öffnen: " + t.Title, () => Sh.Game.OpenMenu(menu), false, 36, null).Size = 13f;
            }
            _toggle = Btn("", () =>
            {
                D.TutorialOff = !D.TutorialOff;
                // Switching back on calls Check immediately, so tasks completed while the tutorial
                // was off are reported right away rather than on the next routine check.
                if (!D.TutorialOff) Sh.Game.Guide.Check();
                Refresh();
            }, false, 40, null);
        }

        public override void Refresh()
        {
            // Refresh can run before OnBuild or without a loaded game; the null checks skip it
            // until labels and data exist.
            if (S == null || _toggle == null || D == null) return;
            var guide = Sh.Game.Guide;
            _intro.Text = D.TutorialOff
                ? "Das Tutorial ist ausgeschaltet. Die Aufgaben bleiben als Gedächtnisstütze sichtbar."
                : "Das Dorf zählt auf dich. Erledige die Aufgaben der Reihe nach, die Dorfbewohner melden sich bei jeder erledigten Aufgabe.";
            int next = guide.NextIndex();
            for (int i = 0; i < guide.Tasks.Count; i++)
            {
                bool done = guide.IsDone(i);
                // Finished tasks get a check mark, the single task returned by NextIndex gets an
                // arrow and gold text, and all others a hollow circle, so done tasks further down
                // the list still show as done.
                _titles[i].Text = (done ? "✔ " : (i == next ? "➤ " : "○ ")) + guide.Tasks[i].Title;
                _titles[i].Color = done ? UiColor.Success : (i == next ? UiColor.Gold : UiColor.TextPrimary);
                _hints[i].Text = done ? "Erledigt." : guide.Tasks[i].Hint;
            }
            _toggle.Text = D.TutorialOff ? "Tutorial wieder einschalten" : "Tutorial ausschalten";
        }
    }
}
