/*
 * Manages the named crew page with ten fixed slots; members are listed first, then applicants.
 * Each slot has a card and three buttons whose meaning depends on the person. OnBuild creates the
 * slots. Refresh calls Core.EnsureStammcrewMonth and stores the person shown in each slot in its P
 * field. Act reads P when clicked, so a button always refers to the person placed there by the
 * latest Refresh. People beyond the tenth are not displayed.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ZalveTix.DesktopUi
{
    /// <summary>
    /// Die Stammcrew: feste Helferinnen und Helfer mit Namen. Je loyaler und erfahrener sie sind,
    /// desto seltener gibt es Probleme in ihrer Phase der Festivalnacht. Einmal im Monat kann man
    /// jede Person ansprechen (1 Std.): loben, einen Bonus zahlen oder Verantwortung uebertragen.
    /// Wer unzufrieden ist, kuendigt. Bewerbungen kommen jeden Monat neu - man kann auch ablehnen.
    /// </summary>
    internal sealed class StammcrewPage : MenuPage
    {
        /// <summary>
        /// Ten slots are built once; Refresh hides those without a person.
        /// </summary>
        private const int Slots = 10;

        private UiStatRow _sum;
        private readonly List<Slot> _slots = new List<Slot>();
        private UiCard _logCard;

        public StammcrewPage(DesktopShell sh) : base(sh) { }
        public override string Key { get { return "Stammcrew"; } }
        public override string Title { get { return "Stammcrew"; } }

        protected override void OnBuild()
        {
            _slots.Clear();
            Hint("Die Stammcrew sind feste Helferinnen und Helfer mit Namen. Je loyaler und erfahrener " +
                 "sie sind, desto seltener gibt es Probleme in ihrer Phase der Festivalnacht. Einmal " +
                 "pro Monat und Person könnt ihr ein Gespräch führen (1 Std.): loben, einen Bonus zahlen " +
                 "(50 €) oder Verantwortung übertragen. Wer sich übergangen fühlt, kündigt. " +
                 "Bewerbungen kommen jeden Monat neu.");
            _sum = Stats();
            Head("Crew und Bewerbungen", null);
            for (int s = 0; s < Slots; s++)
            {
                Slot sl = new Slot();
                sl.Card = S.Add(new UiCard());
                sl.Btns = S.Add(new UiRow(44));
                for (int k = 0; k < 3; k++)
                {
                    int kk = k;
                    UiButton b = new UiButton("", null) { Size = 13f, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, Local = new Rectangle(k * 156, 0, 148, 40) };
                    // The closure captures this slot and its button. It reads the slot's person
                    // only when clicked.
                    Slot slC = sl; UiButton bC = b;
                    b.Click = () => Sh.Run(() => Act(slC, kk, bC));
                    sl.B[k] = b;
                    sl.Btns.Add(b);
                }
                _slots.Add(sl);
            }
            Head("Zuletzt", null);
            _logCard = S.Add(new UiCard());
        }

        /// <summary>
        /// Applicants: button 0 hires and button 1 declines, while button 2 is hidden and ignored
        /// here. Members: the index 0, 1 or 2 goes to TalkToCrew as the talk option, in the order
        /// of the labels set in Refresh.
        /// </summary>
        private void Act(Slot s, int k, UiButton b)
        {
            CrewPerson p = s.P;
            // An empty slot has no person, so a click does nothing.
            if (p == null) return;
            if (!p.Member)
            {
                if (k == 0) Core.HireCrewPerson(p, b);
                else if (k == 1) Core.DeclineCrewPerson(p);
                return;
            }
            if (k < 3) Core.TalkToCrew(p, k, b);
        }

        public override void Refresh()
        {
            // vor dem ersten Aufbau gibt es noch nichts zu aktualisieren
            if (S == null || _sum == null) return;
            Core.EnsureStammcrewMonth();
            int members = Core.StammcrewMemberCount();
            // Applicants are all entries that are not members, e.g. 7 entries with 4 members gives
            // 3 applications.
            int apps = Core.D.Stammcrew.Count - members;
            _sum.Set(0, "Stammcrew", members + " / " + Core.StammcrewCap(), UiColor.Info);
            _sum.Set(1, "Bewerbungen", apps.ToString(), apps > 0 ? UiTone.Warn : UiColor.Info);
            _sum.Set(2, "Crew-Moral", D.CrewMorale + " / 100", UiTone.ByScore(D.CrewMorale));
            _sum.Set(3, "Ruf", D.Reputation + " / 100", UiTone.ByScore(D.Reputation));

            // erst Mitglieder, dann Bewerbungen
            List<CrewPerson> order = new List<CrewPerson>();
            // Two passes keep the stored order within each group, e.g. [A applicant, B member, C
            // member] becomes B, C, A.
            foreach (CrewPerson p in Core.D.Stammcrew) if (p.Member) order.Add(p);
            foreach (CrewPerson p in Core.D.Stammcrew) if (!p.Member) order.Add(p);

            for (int i = 0; i < Slots; i++)
            {
                Slot s = _slots[i];
                CrewPerson p = i < order.Count ? order[i] : null;
                s.P = p;
                s.Card.Visible = p != null;
                s.Btns.Visible = p != null;
                if (p == null) continue;
                // Skill stars padded with dashes to five, e.g. skill 3 gives "***--". Skill must
                // lie between 0 and 5, because new string throws on a negative count.
                string stars = new string('*', p.Skill) + new string('-', 5 - p.Skill);
                s.Card.Title = p.Name + " · " + p.Role;
                if (p.Member)
                {
                    s.Card.Body = "Eigenart: " + p.Trait + "  ·  Erfahrung " + stars + "  ·  Loyalität " + p.Loyalty + " / 100  ·  " + p.Months + " Monate dabei\n" + GameCore.CrewRoleHint(p.Role) + ".";
                    s.Card.Stripe = UiTone.ByScore(p.Loyalty);
                    // Talked takes priority; otherwise loyalty below 35 shows the red
                    // "unzufrieden" badge, e.g. loyalty 30 not yet talked to.
                    s.Card.Badge = p.Talked ? "gesprochen" : (p.Loyalty < 35 ? "unzufrieden" : "Gespräch frei");
                    s.Card.BadgeColor = p.Talked ? UiColor.TextMuted : (p.Loyalty < 35 ? UiTone.Bad : UiTone.Good);
                    s.B[0].Text = "Loben";
                    s.B[1].Text = "Bonus 50 €";
                    s.B[2].Text = "Aufgaben";
                    // All three are set visible because a slot may have shown an applicant, with
                    // its third button hidden, at the previous Refresh.
                    s.B[0].Visible = s.B[1].Visible = s.B[2].Visible = true;
                }
                else
                {
                    s.Card.Body = "Eigenart: " + p.Trait + "  ·  Erfahrung " + stars + "\nBewirbt sich als Helfer für den Bereich " + p.Role + " (" + GameCore.CrewRoleHint(p.Role) + ").";
                    s.Card.Stripe = UiColor.Info;
                    s.Card.Badge = "Bewerbung";
                    s.Card.BadgeColor = UiTone.Warn;
                    s.B[0].Text = "Einstellen";
                    s.B[1].Text = "Ablehnen";
                    // Applicants have only two actions; the third button is hidden and Act ignores
                    // it.
                    s.B[2].Visible = false;
                    s.B[0].Visible = s.B[1].Visible = true;
                }
            }

            _logCard.Title = "Aktivität";
            _logCard.Body = Core.CrewLog.Count == 0 ? "Noch nichts passiert." : string.Join("\n", Core.CrewLog.ToArray());
            _logCard.Stripe = UiColor.Border;
        }

        private sealed class Slot
        {
            public UiCard Card;
            public UiRow Btns;
            public CrewPerson P;
            public UiButton[] B = new UiButton[3];
        }
    }
}
