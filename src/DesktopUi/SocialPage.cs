/*
 * Runs the social-network page with fixed widget pools: twelve post-offer cards with buttons, and
 * six comment cards, each with a row of three reply buttons. Refresh shows or hides these from the
 * current offers and open comments. Before filling, it calls Core.EnsureSocialComments and
 * Core.RefreshSocialOffers. Posting goes through Core.PublishSocialPost. Replies go through Sh.Run
 * with Core.ReplyToComment, the comment index and the reply index. Offers or comments beyond the
 * pool sizes are not shown.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ZalveTix.DesktopUi
{
    /// <summary>
    /// "Rudelnetz": das soziale Netzwerk der Szene. Eigene Beitraege machen Werbung und liefern
    /// Follower; neue Kommentare kommen jeden Monat und brauchen eine Antwort; die passt darueber,
    /// ob man Follower gewinnt oder verliert. Dazu jeden Monat frische Beitragsideen.
    /// </summary>
    internal sealed class SocialPage : MenuPage
    {
        /// <summary>
        /// Comment rows built once; open comments beyond the sixth get no row.
        /// </summary>
        private const int MaxComments = 6;
        /// <summary>
        /// Offer slots built once; offers past the twelfth are not displayed.
        /// </summary>
        private const int MaxOffers = 12;

        private UiCard _banner;
        private UiStatRow _sum;
        private readonly List<UiCard> _postCards = new List<UiCard>();
        private readonly List<UiButton> _postBtns = new List<UiButton>();
        private readonly List<CommentRow> _comments = new List<CommentRow>();
        private UiLabel _noComments;
        private UiCard _logCard;

        public SocialPage(DesktopShell sh) : base(sh) { }
        public override string Key { get { return "Social"; } }
        public override string Title { get { return "Rudelnetz (Social Media)"; } }

        protected override void OnBuild()
        {
            _postCards.Clear();
            _postBtns.Clear();
            _comments.Clear();

            Hint("Das Rudelnetz ist ein frei erfundenes soziales Netzwerk der Szene. Mit eigenen Beiträgen " +
                 "macht ihr Werbung und gewinnt Follower; je mehr Follower, desto größer die Reichweite. " +
                 "Jeden Monat treffen neue Kommentare ein. Antwortet ihr gut, wachsen Follower und Ruf; " +
                 "unbeantwortete Fragen und Kritik kosten Follower. Jeden Monat gibt es neue Beitragsideen, " +
                 "auch zu einzelnen gebuchten Bands und Marktständen. Pro Monat sind höchstens drei Beiträge möglich.");

            _banner = S.Add(new UiCard());
            _sum = Stats();

            Head("Eigene Beiträge", null);
            for (int s = 0; s < MaxOffers; s++)
            {
                // Per-iteration copy, since the lambda runs long after the loop and the for
                // variable ends at MaxOffers.
                int idx = s;
                _postCards.Add(S.Add(new UiCard()));
                UiButton b = null;
                b = Btn("", () =>
                {
                    // The bound is checked at click time against the current offer list, which may
                    // have become shorter since this page was built.
                    if (idx < Core.D.SocialOffers.Count)
                        Core.PublishSocialPost(Core.D.SocialOffers[idx], b);
                }, false);
                _postBtns.Add(b);
            }

            Head("Neue Kommentare", null);
            // Shown instead of the comment rows when nothing is open.
            _noComments = Line(UiColor.TextSecondary);
            for (int c = 0; c < MaxComments; c++)
            {
                int ci = c;
                CommentRow row = new CommentRow();
                row.Card = S.Add(new UiCard());
                row.Btns = S.Add(new UiRow(44));
                for (int k = 0; k < 3; k++)
                {
                    int ck = k;
                    // Buttons are placed by hand at x = k*156 with width 148, leaving 8 px gaps:
                    // 0–148, 156–304, 312–460, inside a row 44 high.
                    UiButton b = new UiButton("", null) { Size = 13f, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, Local = new Rectangle(k * 156, 0, 148, 40) };
                    // ci and ck are per-iteration copies, so each button sends its own comment
                    // index and reply index.
                    b.Click = () => Sh.Run(() => Core.ReplyToComment(ci, ck));
                    row.B[k] = b;
                    row.Btns.Add(b);
                }
                _comments.Add(row);
            }

            Head("Zuletzt", null);
            _logCard = S.Add(new UiCard());
        }

        public override void Refresh()
        {
            // vor dem ersten Aufbau gibt es noch nichts zu aktualisieren
            if (S == null || _sum == null) return;
            // Called before SocialOpenComments so the count already includes this month's
            // comments.
            Core.EnsureSocialComments();
            _banner.Title = "Rudelnetz";
            _banner.Body = "Das Netzwerk der Dorlavo-Szene: Wo das Rudel heult, hört die Region zu.";
            _banner.Icon = Sh.GetLogo("rudelnetz.png");
            _banner.Stripe = UiColor.Info;
            // Three tiers: 500 or more is good, 100 to 499 is info, below 100 is warning; e.g. 250
            // followers shows in info.
            _sum.Set(0, "Follower", D.SocialFollowers.ToString(), D.SocialFollowers >= 500 ? UiTone.Good : D.SocialFollowers >= 100 ? UiColor.Info : UiTone.Warn);
            _sum.Set(1, "Reichweite", "x" + Core.SocialReachFactor().ToString("0.0"), UiColor.Info);
            _sum.Set(2, "Beiträge diesen Monat", D.SocialPostsThisMonth + " / 3", D.SocialPostsThisMonth >= 3 ? UiTone.Warn : UiTone.Good);
            int open = Core.SocialOpenComments();
            _sum.Set(3, "Offene Kommentare", open.ToString(), open > 0 ? UiTone.Warn : UiTone.Good);

            // monatliche Beitragsideen bereitstellen
            Core.RefreshSocialOffers();
            for (int i = 0; i < MaxOffers; i++)
            {
                SocialPostDef p = i < D.SocialOffers.Count ? Core.ResolveSocialOffer(D.SocialOffers[i]) : null;
                _postCards[i].Visible = p != null;
                _postBtns[i].Visible = p != null;
                if (p == null) continue;
                // At the monthly limit the cards stay visible and only the badge and stripe
                // change; the buttons remain shown.
                bool full = D.SocialPostsThisMonth >= 3;
                UiCard cd = _postCards[i];
                cd.Title = p.Name;
                // The cost part is dropped when Cost is zero or below, e.g. cost 0 and 2 hours
                // gives "Kosten: 2 Std.".
                cd.Body = p.Desc + "\nKosten: " + (p.Cost > 0 ? (p.Cost + " € · ") : "") + p.Hours + " Std.";
                cd.Stripe = full ? UiColor.Border : UiColor.Info;
                cd.Badge = full ? "Limit erreicht" : "bereit";
                cd.BadgeColor = full ? UiColor.TextMuted : UiTone.Good;
                _postBtns[i].Text = "Posten · " + (p.Cost > 0 ? (p.Cost + " € · ") : "") + p.Hours + " Std.";
            }

            // offene Kommentare
            _noComments.Visible = open == 0;
            _noComments.Text = "Im Moment gibt es nichts zu beantworten. Nächsten Monat kommen neue Kommentare.";
            for (int c = 0; c < _comments.Count; c++)
            {
                CommentRow row = _comments[c];
                SocialCommentDef def = null; string author = "";
                // Row c shows entry c of D.SocialComments only for the first open rows, and only
                // if it parses; the reply button later sends the same c.
                bool show = c < open && Core.ParseSocialComment(D.SocialComments[c], out def, out author);
                row.Card.Visible = show;
                row.Btns.Visible = show;
                if (!show) continue;
                row.Card.Title = author + " · " + GameCore.SocialKindNames[def.Kind];
                row.Card.Body = def.Text;
                // Kind 5 gets the bad tone, kinds 2 and 3 the warning tone, kind 0 the good tone,
                // and every other kind the info colour.
                bool bad = def.Kind == 2 || def.Kind == 3 || def.Kind == 5;
                row.Card.Stripe = def.Kind == 5 ? UiTone.Bad : bad ? UiTone.Warn : def.Kind == 0 ? UiTone.Good : UiColor.Info;
                row.Card.Badge = GameCore.SocialKindNames[def.Kind];
                row.Card.BadgeColor = row.Card.Stripe;
                // Each kind's entry must hold at least three texts, one per button.
                string[] ch = GameCore.SocialChoices[def.Kind];
                for (int k = 0; k < 3; k++)
                {
                    row.B[k].Text = ch[k];
                    row.B[k].Visible = true;
                }
            }

            _logCard.Title = "Aktivität";
            _logCard.Body = Core.SocialLog.Count == 0 ? "Noch nichts passiert." : string.Join("\n", Core.SocialLog.ToArray());
            _logCard.Stripe = UiColor.Border;
        }

        /// <summary>
        /// Groups the widgets of one comment slot: the card, the button row and its three buttons.
        /// </summary>
        private sealed class CommentRow
        {
            public UiCard Card;
            public UiRow Btns;
            public UiButton[] B = new UiButton[3];
        }
    }
}
