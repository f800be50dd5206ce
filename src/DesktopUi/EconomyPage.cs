/*
 * Lets the player edit ticket, weekend-pass and drink prices, and shows for each price an
 * assessment text and a price gauge against a reference price. OnBuild creates one row per price
 * through Row, and every number field calls Refresh when it changes, so texts, gauge zones and the
 * summary row follow the live field values. Edits stay in the fields until the footer button
 * copies all of them into D at once and refreshes the whole game. The apple juice row exists only
 * with the "apfelsaft" research upgrade, so every use of it checks for null.
 */
using System;

namespace ZalveTix.DesktopUi;

internal sealed class EconomyPage : MenuPage
{
    private UiNumber _ticket, _weekend, _beer, _mead, _cola, _water, _apple;
    private UiLabel _aTicket, _aWeekend, _aBeer, _aMead, _aCola, _aWater, _aApple;
    private UiPriceGauge _gTicket, _gWeekend, _gBeer, _gMead, _gCola, _gWater, _gApple;
    private UiStatRow _sum;

    public EconomyPage(DesktopShell sh) : base(sh) { }

    public override string Key => "Economy";
    public override string Title => "Preise festlegen";

    /// <summary>
    /// Adds a heading, a two-decimal euro field that calls Refresh, a gauge and a secondary text
    /// line; it returns the field and hands back the label and gauge through out parameters.
    /// </summary>
    private UiNumber Row(string label, decimal v, decimal min, decimal max, decimal step,
                         out UiLabel assess, out UiPriceGauge gauge)
    {
        Head(label);
        var n = Num(v, min, max, step, 2, "€", Refresh);
        gauge = S.Add(new UiPriceGauge(24));
        assess = Line(UiColor.TextSecondary, 14, false);
        return n;
    }

    protected override void OnBuild()
    {
        _sum = Stats();

        _ticket = Row("Tagesticket-Preis", D.TicketPrice, 5m, 99999m, 1m, out _aTicket, out _gTicket);
        _weekend = Row("Wochenend-Pass-Preis", D.WeekendPassPrice, 5m, 99999m, 1m, out _aWeekend, out _gWeekend);
        _beer = Row("Bierpreis", D.BeerPrice, 1m, 20m, 0.50m, out _aBeer, out _gBeer);
        _mead = Row("Metpreis", D.MeadPrice, 1m, 20m, 0.50m, out _aMead, out _gMead);
        _cola = Row("Colapreis", D.ColaPrice, 1m, 15m, 0.50m, out _aCola, out _gCola);
        _water = Row("Wasserpreis", D.WaterPrice, 1m, 10m, 0.50m, out _aWater, out _gWater);
        // Cleared before the research check so a rebuild without the upgrade keeps no apple
        // controls from an earlier build.
        _apple = null; _aApple = null; _gApple = null;
        if (Core.HasResearchUpgrade("apfelsaft"))
            _apple = Row("Apfelsaftpreis", D.ApplePrice, 1m, 15m, 0.50m, out _aApple, out _gApple);

        Hint("Ein günstigerer Wochenend-Pass (im Vergleich zu N x Tagesticket) lockt mehr Gäste, die über "
           + "alle Festivaltage bleiben - das erhöht Gastro- & Merch-Umsatz zusätzlich. Erst ab 2 "
           + "freigeschalteten Festivaltagen verfügbar (Freitag/Sonntag: siehe Forschung). "
           + "Mit -- und ++ ändert ihr in größeren Schritten; ein Klick ins Feld erlaubt direktes Tippen.");

        // Declared as null first so the lambda can capture the variable and pass the finished
        // footer button to PurchaseFeedback when clicked.
        UiButton save = null;
        save = Sh.Game.SetFooter("Preise speichern", () =>
        {
            D.TicketPrice = _ticket.Value; D.WeekendPassPrice = _weekend.Value; D.BeerPrice = _beer.Value;
            D.MeadPrice = _mead.Value; D.ColaPrice = _cola.Value; D.WaterPrice = _water.Value;
            if (_apple != null) D.ApplePrice = _apple.Value;
            Sh.SetStatus(" Preise aktualisiert!");
            Sh.Game.RefreshAll();
            Sh.PurchaseFeedback(save, "Gespeichert", Theme.Info);
        });
    }

    public override void Refresh()
    {
        // Does nothing while the page or its ticket row is not yet built.
        if (S == null || _aTicket == null) return;
        double fair = Core.CalculateFairTicketPrice();
        _aTicket.Text = Core.BuildPriceAssessmentText((double)_ticket.Value, fair, "Besucherzahl", "es holt sich kaum noch jemand ein Ticket");
        Gauge(_gTicket, _aTicket, (double)_ticket.Value, fair, 1.3);

        int unlockedDays = Core.GetUnlockedFestivalDayNumbers().Count;
        _weekend.Enabled = unlockedDays >= 2;
        _gWeekend.Visible = unlockedDays >= 2;
        if (unlockedDays >= 2)
        {
            // The reference is one day ticket for each unlocked day: at 40 € and 3 unlocked days
            // it is 120 €.
            double refWeekend = (double)_ticket.Value * unlockedDays;
            _aWeekend.Text = Core.BuildPriceAssessmentText((double)_weekend.Value, refWeekend, "Wochenend-Pass-Nachfrage", "es holt sich kaum noch jemand ein Ticket");
            Gauge(_gWeekend, _aWeekend, (double)_weekend.Value, refWeekend, 1.3);
        }
        else
        {
            _aWeekend.Text = "Gesperrt: Erst ab 2 freigeschalteten Festivaltagen verfügbar - Freitag/Sonntag lassen sich in der Forschung freischalten.";
            _aWeekend.Color = UiColor.TextMuted;
        }

        // Drinks use fixed reference prices (beer 4, mead 5, cola and apple 3, water 2) and a
        // BadAt of 1/0.7, about 1.43, instead of the 1.3 used for tickets.
        _aBeer.Text = Core.BuildDrinkAssessmentText((double)_beer.Value, 4.0) + "\n" + MarginText("beer", _beer.Value);
        Gauge(_gBeer, _aBeer, (double)_beer.Value, 4.0, 1.0 / 0.7);
        _aMead.Text = Core.BuildDrinkAssessmentText((double)_mead.Value, 5.0) + "\n" + MarginText("mead", _mead.Value);
        Gauge(_gMead, _aMead, (double)_mead.Value, 5.0, 1.0 / 0.7);
        _aCola.Text = Core.BuildDrinkAssessmentText((double)_cola.Value, 3.0) + "\n" + MarginText("cola", _cola.Value);
        Gauge(_gCola, _aCola, (double)_cola.Value, 3.0, 1.0 / 0.7);
        _aWater.Text = Core.BuildDrinkAssessmentText((double)_water.Value, 2.0) + "\n" + MarginText("water", _water.Value);
        Gauge(_gWater, _aWater, (double)_water.Value, 2.0, 1.0 / 0.7);
        if (_apple != null)
        {
            _aApple.Text = Core.BuildDrinkAssessmentText((double)_apple.Value, 3.0) + "\n" + MarginText("apple", _apple.Value);
            Gauge(_gApple, _aApple, (double)_apple.Value, 3.0, 1.0 / 0.7);
        }

        _sum.Set(0, "Budget", $"{D.Budget} €", D.Budget >= 0 ? UiColor.Success : UiColor.Accent);
        _sum.Set(1, "Erwartete Besucher", Core.CalculateExpectedVisitors().ToString("N0"), UiColor.Info);
        _sum.Set(2, "Fairer Ticketpreis", $"{fair:F2} €", UiColor.Gold);
    }

    /// <summary>
    /// Subtracts the cost per glass from the price: a negative result gives a loss text; otherwise
    /// the profit and its share of the price are shown, e.g. price 4.00 and cost 1.20 give 2.80 €
    /// and 70 %.
    /// </summary>
    private string MarginText(string key, decimal price)
    {
        decimal unitCost = Core.DrinkUnitCost(key);
        decimal margin = price - unitCost;
        if (margin < 0m)
            return $"Einkauf {unitCost:F2} € je Glas - bei diesem Preis {-margin:F2} € Verlust pro Glas!";
        // A price of 0 would divide by zero, so the share then shows as 0 %.
        int pct = price > 0m ? (int)Math.Round(margin / price * 100m) : 0;
        return $"Einkauf {unitCost:F2} € je Glas, Gewinn {margin:F2} € pro Glas ({pct} % Marge).";
    }

    /// <summary>Stellt die Preisanzeige ein und färbt das Bewertungslabel nach der Zone des Preises.</summary>
    private static void Gauge(UiPriceGauge g, UiLabel text, double price, double fair, double badAt)
    {
        // Fair is kept at 0.01 or more so a zero reference still gives a positive value; ZoneColor
        // is read only after all four values are set, so the label matches the gauge.
        g.Price = price; g.Fair = Math.Max(0.01, fair); g.WarnAt = 1.0; g.BadAt = badAt;
        text.Color = g.ZoneColor;
    }
}
