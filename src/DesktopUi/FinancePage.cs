/*
 * Drives the finance screen: presale actions with their sales channel, three loan tiers, an
 * investor deal, event insurance and tax payment, each as buttons calling GameCore actions plus a
 * status line. OnBuild creates the controls; Refresh reads D and GameCore again to rewrite every
 * status text, enable or disable each button and fill a four-cell summary row. The enable rules in
 * Refresh repeat conditions passed to the actions in OnBuild, such as the loan budget floors, so
 * both places have to change together.
 */
using System;

namespace ZalveTix.DesktopUi;

/// <summary>
/// Geld & Verträge - Vorverkauf, Kredit, Investor, Steuern und Veranstaltungsversicherung.
/// Kredite und Investor leben in den Spieldaten (LoanMonthsRemaining, InvestorSharePercent).
/// </summary>
internal sealed class FinancePage : MenuPage
{
    private UiButton _modeOwn, _modeEvent;
    private UiButton _pSmall, _pMed, _pLarge;
    private UiButton _lSmall, _lMed, _lLarge;
    private UiButton _invAccept, _invBuyout;
    private UiButton _insBuy;
    private UiButton _taxPay;
    private UiLabel _presaleStatus, _loanStatus, _invStatus, _insStatus, _taxStatus;
    private UiStatRow _sum;

    public FinancePage(DesktopShell sh) : base(sh) { }

    public override string Key => "Finance";
    public override string Title => "Finanzen";

    protected override void OnBuild()
    {
        _sum = Stats();

        Hint("Vorverkauf bringt sofort Bargeld, verpflichtet euch aber zu garantierten Plätzen. In Eigenregie "
           + "verkauft ihr ohne Gebühr, über ein Event-Ticket-System behält der Anbieter 10% pro Ticket ein. "
           + "Kredite und ein Investor helfen bei Engpässen - beide haben ihren Preis.");

        // Vorverkauf
        Head("Vorverkauf (bis September)");
        Hint("Vertriebsweg für den Vorverkauf:");
        // The two channel buttons only switch the mode; Refresh marks the active one as selected.
        _modeOwn = Btn("Eigenregie\nKeine Gebühr - ihr verkauft die Tickets komplett selbst",
            () => Core.SetPresaleMode(false), false, 56);
        _modeEvent = Btn("Event-Ticket-System\n10% Gebühr pro Ticket - das System behält seinen Anteil ein",
            () => Core.SetPresaleMode(true), false, 56);
        _presaleStatus = Line(UiColor.Info, 14, true);
        // The presale lambdas read the button fields at click time, so each action receives its
        // own button; their empty texts are filled by PresaleState on every Refresh.
        _pSmall = _pMed = _pLarge = null;
        _pSmall = Btn("", () => Core.SellPresaleBatch(50, 0.15m, "small", _pSmall), false, 100);
        _pMed = Btn("", () => Core.SellPresaleBatch(150, 0.20m, "medium", _pMed), false, 100);
        _pLarge = Btn("", () => Core.SellPresaleBatch(400, 0.25m, "large", _pLarge), false, 100);

        Head("Kredit aufnehmen");
        _loanStatus = Line(UiColor.Info, 14, true);
        // Each loan passes amount, monthly rate, number of rates, minimum reputation, lowest
        // allowed budget and whether a finished festival is required; the small one repays 6 x 95
        // = 570 € for 500 €.
        _lSmall = Btn("Kleiner Kredit\n500 € · 6 x 95 € (570 € gesamt)\nVoraussetzung: Ruf ≥ 15\n4 Std.",
            () => Core.TakeLoan(500, 95m, 6, GameCore.LoanSmallMinReputation, -800m, false, _lSmall),
            false, 96);
        _lMed = Btn("Mittlerer Kredit\n1000 € · 8 x 145 € (1160 € gesamt)\nVoraussetzung: Ruf ≥ 35\n4 Std.",
            () => Core.TakeLoan(1000, 145m, 8, GameCore.LoanMediumMinReputation, -400m, false, _lMed),
            false, 96);
        _lLarge = Btn("Großer Kredit\n2000 € · 10 x 250 € (2500 € gesamt)\nVoraussetzung: Ruf ≥ 55, 1. Festival absolviert\n4 Std.",
            () => Core.TakeLoan(2000, 250m, 10, GameCore.LoanLargeMinReputation, -100m, true, _lLarge),
            false, 96);

        Head("Investor");
        _invStatus = Line(UiColor.Info, 14, true);
        _invAccept = Btn("Investor an Bord holen\n2000 € sofort, 20% aller künftigen Gewinne · 6 Std.",
            () => Core.AcceptInvestor(), false, 58, "btnAcceptInvestor");
        _invBuyout = Btn("Investor auszahlen · 4 Std.",
            () => Core.BuyOutInvestor(), false, 46, "btnBuyOutInvestor");

        Head("Veranstaltungsversicherung");
        _insStatus = Line(UiColor.Info, 14, true);
        _insBuy = Btn("Versicherung abschließen\n3 Std.",
            () => Core.BuyEventInsurance(), false, 58, "btnBuyInsurance");

        Head("Steuern");
        _taxStatus = Line(UiColor.Info, 14, true);
        _taxPay = Btn("Offene Steuern jetzt begleichen\n2 Std.",
            () => Core.PayOpenTaxes(), false, 58, "btnPayTaxes");
    }

    /// <summary>
    /// Checks run in order: not researched, this batch already used this year, another batch used
    /// this year, otherwise enabled with its details. Because any recorded presale action blocks
    /// all three buttons, only one presale action per year is possible across the batches.
    /// </summary>
    private void PresaleState(UiButton btn, string key, string label, string details)
    {
        bool researched = Core.IsPresaleBatchResearched(key);
        bool yearUsed = D.PresaleActionDoneThisYear;
        bool thisOne = yearUsed && D.PresaleActionUsedThisYear == key;
        if (!researched) { btn.Enabled = false; btn.Text = label + "\nNoch nicht erforscht (Forschungsbaum)"; return; }
        if (thisOne) { btn.Enabled = false; btn.Text = label + "\nBereits genutzt in diesem Jahr"; return; }
        if (yearUsed) { btn.Enabled = false; btn.Text = label + "\nAndere Aktion bereits genutzt (" + Core.GetPresaleBatchLabel(D.PresaleActionUsedThisYear) + ")"; return; }
        btn.Enabled = true;
        btn.Text = label + "\n" + details + "\nEinmal pro Jahr (insgesamt) · bis September\n4 Std.";
    }

    public override void Refresh()
    {
        if (S == null || _presaleStatus == null) return;

        string mode = D.PresaleViaEventSystem ? "Event-Ticket-System (10% Gebühr/Ticket)" : "Eigenregie (keine Gebühr)";
        _presaleStatus.Text = $"Vertriebsweg: {mode}\nBisher verkauft: {D.PresaleTicketsSold} Tickets  ·  Eingenommen: {(int)D.PresaleRevenueCollected} €";
        _modeOwn.Selected = !D.PresaleViaEventSystem;
        _modeEvent.Selected = D.PresaleViaEventSystem;
        PresaleState(_pSmall, "small", "Kleine Aktion", "50 Tickets · 15% Rabatt");
        PresaleState(_pMed, "medium", "Mittlere Aktion", "150 Tickets · 20% Rabatt");
        PresaleState(_pLarge, "large", "Große Aktion", "400 Tickets · 25% Rabatt");

        // A running loan blocks every new loan until no monthly rates remain.
        if (D.LoanMonthsRemaining > 0)
        {
            _loanStatus.Text = $"Laufender Kredit: noch {D.LoanMonthsRemaining} Monatsraten à {D.LoanMonthlyPayment} €.";
            _lSmall.Enabled = _lMed.Enabled = _lLarge.Enabled = false;
        }
        else
        {
            // Each tier needs its reputation constant and a budget at or above its floor (-800,
            // -400, -100 €), and the large tier also needs one entry in FestivalHistory; a budget
            // of -500 € disables the medium and large tiers whatever the reputation.
            bool hasFestival = D.FestivalHistory.Count > 0;
            _lSmall.Enabled = D.Reputation >= GameCore.LoanSmallMinReputation && D.Budget >= -800m;
            _lMed.Enabled = D.Reputation >= GameCore.LoanMediumMinReputation && D.Budget >= -400m;
            _lLarge.Enabled = D.Reputation >= GameCore.LoanLargeMinReputation && D.Budget >= -100m && hasFestival;
            _loanStatus.Text = $"Kein laufender Kredit. Aktuell: {D.Reputation} Reputation, {D.Budget} € Budget"
                             + (hasFestival ? "" : " · noch kein Festival durchgeführt") + ".";
        }

        // A share above zero means an investor is active: accepting is disabled, buyout enabled
        // and priced at three times the original amount, e.g. 6000 € for 2000 €.
        if (D.InvestorSharePercent > 0)
        {
            _invStatus.Text = $"Aktiver Investor: {D.InvestorSharePercent}% aller künftigen Gewinne.\n"
                            + $"Rückkauf kostet {(int)(D.InvestorOriginalAmount * 3m)} €.";
            _invAccept.Enabled = false;
            _invBuyout.Enabled = true;
        }
        else
        {
            _invStatus.Text = "Kein Investor an Bord.";
            _invAccept.Enabled = true;
            _invBuyout.Enabled = false;
        }

        // Converted to a whole percent by rounding, so a rate of 0.75 shows as 75.
        int coveragePct = (int)Math.Round(GameCore.InsuranceCoverageRate * 100);
        if (D.HasEventInsurance)
        {
            _insStatus.Text = $"Aktiv für dieses Jahr (Prämie gezahlt: {D.InsurancePremiumPaidThisYear} €). "
                + $"Erstattet {coveragePct}% von Schäden bei Monatsereignissen und Zwischenfall-Kosten am Festivalabend. "
                + "Nicht versichert: Bußgelder und Gebühren.\n"
                + $"Bisher erstattet: {D.TotalInsuranceReimbursed} € (Prämien insgesamt: {D.TotalInsurancePremiums} €).";
            _insBuy.Enabled = false;
            _insBuy.Text = "Versicherung aktiv";
        }
        else
        {
            // A negative SelectedHallSize means no hall, so no premium can be shown; buying also
            // needs month 10 or earlier and a festival not cancelled this year.
            bool hasHall = D.SelectedHallSize >= 0;
            string premiumStr = hasHall ? $"{Core.GetInsurancePremium()} € Prämie" : "Prämie hängt von der Hallengröße ab - zuerst Halle mieten";
            _insStatus.Text = $"Keine Versicherung für dieses Jahr ({premiumStr}). "
                + $"Sie erstattet {coveragePct}% von Schäden und Zwischenfall-Kosten. Muss jedes Jahr neu (bis Oktober) abgeschlossen werden und ist steuerlich absetzbar.\n"
                + $"Bisher erstattet: {D.TotalInsuranceReimbursed} € (Prämien insgesamt: {D.TotalInsurancePremiums} €).";
            _insBuy.Enabled = hasHall && D.CurrentMonth <= 10 && !D.FestivalCancelledThisYear;
            _insBuy.Text = "Versicherung abschließen" + (hasHall ? $" ({Core.GetInsurancePremium()} €)" : "") + "\n3 Std.";
        }

        // Rounded up to whole euros, so 120.01 € shows as 121 € and enables the pay button; any
        // amount above zero counts as due.
        int taxDue = (int)Math.Ceiling(D.OpenTaxLiability);
        _taxStatus.Text = "Steuersatz: 19% auf den Jahresgewinn (nach Abzug aller "
                        + "Festivalkosten, Investor-Anteil und Versicherungsprämie). Fällig zum Jahreswechsel.\n"
                        + $"Offene Steuerschuld: {taxDue} €  ·  Verlustvortrag: {(int)D.TaxLossCarryForward} €  ·  "
                        + $"Bisher gezahlt: {(int)D.TotalTaxPaid} €";
        _taxPay.Enabled = taxDue > 0;

        _sum.Set(0, "Budget", $"{D.Budget} €", D.Budget >= 0 ? UiColor.Success : UiColor.Accent);
        // Reputation divided by 100 gives the share that picks the tone, e.g. 60 gives 0.6.
        _sum.Set(1, "Reputation", $"{D.Reputation} / 100", UiTone.ByShare(D.Reputation / 100f));
        // Shows remaining rates times the monthly payment without decimals, gold while a loan
        // runs.
        _sum.Set(2, "Kredit", D.LoanMonthsRemaining > 0 ? $"{D.LoanMonthsRemaining} x {D.LoanMonthlyPayment:0} €" : "keiner",
            D.LoanMonthsRemaining > 0 ? UiColor.Gold : UiColor.Success);
        _sum.Set(3, "Offene Steuern", $"{taxDue} €", taxDue > 0 ? UiColor.Accent : UiColor.Success);
    }
}
