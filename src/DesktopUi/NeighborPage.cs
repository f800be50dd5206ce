/*
 * Shows the yearly neighbour meeting as a summary row, three topic cards with three choice buttons
 * each, and a card listing past decisions. OnBuild creates all widgets once and wires each button
 * to Core.ResolveNeighborTopic with its topic and choice index. Refresh then fills text, colours
 * and visibility from D and Core. Refresh calls Core.EnsureNeighborMeeting before it reads any
 * value. The fixed sizes assume GameCore.NeighborTopics, and each topic's Choices, have at least
 * three entries.
 */
using Microsoft.Xna.Framework;

namespace ZalveTix.DesktopUi
{
    /// <summary>
    /// Die Anwohnerversammlung einmal im Jahr: drei Themen mit jeweils drei Loesungswegen,
    /// jede Entscheidung kostet Zeit und beeinflusst die Zufriedenheit der Anwohner. Eine
    /// vereinbarte Endzeit gilt bis zum naechsten Jahr - wer sie in den Tagesplaenen ueberschreitet,
    /// verliert Vertrauen.
    /// </summary>
    internal sealed class NeighborPage : MenuPage
    {
        private UiStatRow _sum;
        private readonly UiCard[] _cards = new UiCard[3];
        /// <summary>
        /// One row of three buttons per topic, filled in OnBuild; Refresh indexes every row, so
        /// OnBuild must run first.
        /// </summary>
        private readonly UiButton[][] _choiceBtns = new UiButton[3][];
        private UiCard _logCard;

        public NeighborPage(DesktopShell sh) : base(sh) { }
        public override string Key { get { return "Neighbors"; } }
        public override string Title { get { return "Anwohnerversammlung"; } }

        protected override void OnBuild()
        {
            Hint("Einmal im Jahr laden die Anwohner zur Versammlung ein. Pro Thema entscheidet ihr " +
                 "(1-2 Std.), wie ihr den Nachbarn entgegenkommt. Eine vereinbarte Endzeit gilt bis zum " +
                 "nächsten Jahr: Haltet ihr sie in euren Tagesplänen nicht ein, kostet das Vertrauen.");
            _sum = Stats();
            Head("Themen des Jahres", null);
            for (int t = 0; t < 3; t++)
            {
                // A for-loop variable is shared by all iterations, so without these copies every
                // lambda would see t == 3 and k == 3 once the loops end.
                int topic = t;
                NeighborTopic d = GameCore.NeighborTopics[t];
                _cards[t] = S.Add(new UiCard());
                _choiceBtns[t] = new UiButton[3];
                for (int k = 0; k < 3; k++)
                {
                    int choice = k;
                    // The lambda reads b only when clicked, after Btn has returned and b is
                    // assigned, so the button can pass itself to Core.ResolveNeighborTopic.
                    UiButton b = null;
                    b = Btn(d.Choices[k], () => Core.ResolveNeighborTopic(topic, choice, b), false);
                    _choiceBtns[t][k] = b;
                }
            }
            Head("Zuletzt", null);
            _logCard = S.Add(new UiCard());
        }

        public override void Refresh()
        {
            // vor dem ersten Aufbau gibt es noch nichts zu aktualisieren
            if (S == null || _sum == null) return;
            // Runs before anything is read, so the display reflects whatever this call sets up.
            Core.EnsureNeighborMeeting();
            _sum.Set(0, "Anwohner-Zufriedenheit", D.NeighborSatisfaction + " / 100", UiTone.ByScore(D.NeighborSatisfaction));
            // Any value above zero gets the info colour; zero or below gets the warning tone.
            _sum.Set(1, "Vereinbarte Endzeit", GameCore.NeighborCurfewText(D.NeighborCurfew), D.NeighborCurfew > 0 ? UiColor.Info : UiTone.Warn);
            int done = 0;
            // Counts finished topics; with two done the row reads "2 / 3" in the warning tone, and
            // only 3 gives the good tone.
            for (int t = 0; t < 3; t++) if (Core.NeighborTopicDone(t)) done++;
            _sum.Set(2, "Themen besprochen", done + " / 3", done == 3 ? UiTone.Good : UiTone.Warn);
            _sum.Set(3, "Jahr", D.CurrentYear.ToString(), UiColor.Info);

            for (int t = 0; t < 3; t++)
            {
                NeighborTopic d = GameCore.NeighborTopics[t];
                bool isDone = Core.NeighborTopicDone(t);
                _cards[t].Title = d.Title;
                _cards[t].Body = d.Desc;
                _cards[t].Stripe = isDone ? UiColor.Border : UiColor.Info;
                _cards[t].Badge = isDone ? "besprochen" : "offen";
                _cards[t].BadgeColor = isDone ? UiColor.TextMuted : UiTone.Warn;
                // Once a topic is done its buttons are hidden, so it cannot be decided again from
                // this page.
                for (int k = 0; k < 3; k++) _choiceBtns[t][k].Visible = !isDone;
            }
            _logCard.Title = "Beschlüsse";
            // The log is shown one entry per line; an empty log shows a placeholder instead.
            _logCard.Body = Core.NeighborLog.Count == 0 ? "Noch nichts beschlossen." : string.Join("\n", Core.NeighborLog.ToArray());
            _logCard.Stripe = UiColor.Border;
        }
    }
}
