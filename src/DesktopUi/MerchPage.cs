/*
 * Handles VIP package sales, the merch design choice, merch stock purchases and merch sale prices
 * on one page. Per-product controls live in dictionaries keyed by "shirts", "patches" and
 * "posters", filled by StockRow and PriceRow in OnBuild and read back by Refresh for the same
 * three keys. Price edits are written into D at once, while purchases, VIP sales and design
 * changes go through GameCore actions. Refresh recomputes button texts, costs, rebates,
 * assessments and gauge zones from D and the current field values.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ZalveTix.DesktopUi;

internal sealed class MerchPage : MenuPage
{
    private UiLabel _vipStatus;
    private UiStatRow _ov;
    private UiButton _vipSmall, _vipMedium, _vipLarge;

    // Merch-Design (Shirts/Poster): feste drei Varianten.
    private readonly UiButton[] _design = new UiButton[3];
    private UiLabel _designInfo;

    private readonly Dictionary<string, UiPriceGauge> _gauge = new();
    private readonly Dictionary<string, UiNumber> _qty = new();
    private readonly Dictionary<string, UiLabel> _cost = new();
    private readonly Dictionary<string, UiLabel> _assess = new();
    private readonly Dictionary<string, UiNumber> _price = new();

    public MerchPage(DesktopShell sh) : base(sh) { }

    public override string Key => "Merch";
    public override string Title => "Merchandising & VIP-Pakete";

    protected override void OnBuild()
    {
        // Emptied so a rebuild keeps only the controls created in this build.
        _qty.Clear(); _cost.Clear(); _assess.Clear(); _price.Clear(); _gauge.Clear();

        Hint("VIP-Pakete bringen zusätzliche, garantierte Gäste, Umsatz und Stimmung. Jedes Merch-Produkt muss "
           + "jedes Jahr neu produziert werden und wirft dafür Umsatz pro Besucher ab - mehrere Produkte lassen sich kombinieren.");

        // VIP
        Head("VIP-Pakete (bis September, 1x pro Jahr)");
        _vipStatus = Line(UiColor.Info, 14, true);
        _vipSmall = Btn("Kleines Kontingent\n20 Pakete · 2,5x Ticketpreis · 4 Std.",
            () => Core.SellVIPBatch(20, 2.5m, "small", _vipSmall), false, 56);
        _vipMedium = Btn("Mittleres Kontingent\n50 Pakete · 2,2x Ticketpreis · 4 Std.",
            () => Core.SellVIPBatch(50, 2.2m, "medium", _vipMedium), false, 56);
        _vipLarge = Btn("Großes Kontingent\n100 Pakete · 2,0x Ticketpreis · 4 Std.",
            () => Core.SellVIPBatch(100, 2.0m, "large", _vipLarge), false, 56);

        Head("Merch-Design (Shirts und Poster)");
        string[] designLabels =
        {
            "Dorlavo-Klassik\nKein Aufschlag · normale Nachfrage",
            "Line-up-Shirt\nEinkauf +15 % · Nachfrage steigt mit dem Line-up",
            "Limited Edition\nEinkauf +40 % · Nachfrage immer +12 %"
        };
        for (int i = 0; i < 3; i++)
        {
            // Copied because lambdas capture the variable itself; capturing i would make every
            // design button see its final value 3 when clicked.
            int idx = i;
            _design[i] = Btn(designLabels[i], () => Core.SetMerchDesign(idx, _design[idx]), false, 52);
            _design[i].Size = 14f; _design[i].Bold = false;
        }
        _designInfo = Line(UiColor.TextSecondary, 14, false);

        // Einkauf
        Head("Merchandise-Wareneinkauf (1 bis 999.999 Stück pro Einkauf)");
        _ov = Stats();
        StockRow("T-Shirts", "shirts");
        StockRow("Patches", "patches");
        StockRow("Poster", "posters");

        // Verkaufspreise
        Head("Verkaufspreise (pro Stück)");
        PriceRow("T-Shirt-Preis", "shirts", D.MerchPriceShirts);
        PriceRow("Patch-Preis", "patches", D.MerchPricePatches);
        PriceRow("Poster-Preis", "posters", D.MerchPricePosters);

        Hint("Verkauft wird nur, was auf Lager ist. Frische Ware (dieses Jahr gekauft) verkauft sich zum "
           + "vollen Preis. Rabatt ab 100 Stk. -10 %, ab 500 -25 %, ab 5.000 -35 %, ab 50.000 -40 %. "
           + "Reste werden im Folgejahr zum Altbestand: weiter abverkaufbar, aber nur mit halber Nachfrage und 60 % des Preises. "
           + "Überzogene Preise lassen den Absatz einbrechen.");
    }

    private void StockRow(string title, string product)
    {
        S.Add(new UiLabel(title, 16f, UiColor.TextPrimary, true) { Local = new Rectangle(0, 0, 100, 24) });
        // Whole numbers from 1 to 999999, default 100; each change calls Refresh so cost and
        // rebate follow.
        var qty = Num(100m, 1m, 999999m, 10m, 0, "Stk.", Refresh);
        _qty[product] = qty;
        _cost[product] = Line(UiColor.TextSecondary, 14, false);
        string prod = product;
        // Reads the quantity when clicked and truncates it to int.
        Btn("Einkaufen · 2 Std.", () => Core.BuyMerchStock(prod, (int)_qty[prod].Value, null), false, 40);
    }

    private void PriceRow(string label, string product, decimal v)
    {
        S.Add(new UiLabel(label, 16f, UiColor.TextPrimary, true) { Local = new Rectangle(0, 0, 100, 24) });
        string prod = product;
        // Each change stores the price in D through SetPrice right away, then refreshes the page.
        var n = Num(v, 0.50m, 9999m, 0.50m, 2, "€", () => { SetPrice(prod, _price[prod].Value); Refresh(); });
        _price[product] = n;
        _gauge[product] = S.Add(new UiPriceGauge(24));
        _assess[product] = Line(UiColor.TextSecondary, 14, false);
    }

    /// <summary>
    /// Any key other than "shirts" or "patches" writes the poster price.
    /// </summary>
    private void SetPrice(string p, decimal v)
    {
        if (p == "shirts") D.MerchPriceShirts = v;
        else if (p == "patches") D.MerchPricePatches = v;
        else D.MerchPricePosters = v;
    }

    private void VipButton(UiButton b, string label, string key, int count, decimal mult)
    {
        // An empty reason means the batch is allowed; otherwise the button is disabled and shows
        // the reason instead of the price.
        string reason = Core.VipBlockReason(key);
        b.Enabled = reason.Length == 0;
        if (reason.Length > 0) { b.Text = label + "\n" + reason; return; }
        int price = (int)Core.VipPackagePrice(mult);
        int fair = (int)Core.VipFairPackagePrice(mult);
        // The demand factor is shown as a rounded percent, e.g. 0.85 gives 85.
        int sold = (int)Math.Round(Core.VipDemandFactor() * 100);
        b.Text = $"{label}\n{count} Pakete · {price} € pro Paket (fair: ca. {fair} €) · Absatz ca. {sold} % · 4 Std.";
    }

    public override void Refresh()
    {
        if (S == null || _vipStatus == null) return;

        _vipStatus.Text = "Bisher verkauft: " + D.VIPPackagesSold + " VIP-Pakete  ·  Eingenommen: "
                        + (int)D.VIPRevenueCollected + " €" + (D.VIPActionDoneThisYear ? "  ·  (für dieses Jahr bereits genutzt)" : "");
        VipButton(_vipSmall, "Kleines Kontingent", "small", 20, 2.5m);
        VipButton(_vipMedium, "Mittleres Kontingent", "medium", 50, 2.2m);
        VipButton(_vipLarge, "Großes Kontingent", "large", 100, 2.0m);

        // Clamped to 0..2 so the stored value can index both the three buttons and
        // MerchDesignNames.
        int designIdx = Math.Max(0, Math.Min(2, D.MerchDesign));
        for (int i = 0; i < 3; i++) _design[i].Selected = i == designIdx;
        // A shirt factor of 1.12 shows +12 % and 0.95 shows -5 %; the plus sign is added only for
        // zero or above, since negative values carry their own sign.
        double bonusPct = (Core.MerchDesignDemandFactor("shirts") - 1.0) * 100.0;
        _designInfo.Text = $"Aktuell: {GameCore.MerchDesignNames[designIdx]}  ·  Nachfrage-Bonus: {(bonusPct >= 0 ? "+" : "")}{bonusPct:0} %  ·  Wechsel kostet 1 Std. {(Core.MerchDesignLocked() ? "(gesperrt: dieses Jahr wurde schon eingekauft)" : "(möglich bis zum ersten Einkauf des Jahres)")}";
        _designInfo.Color = Core.MerchDesignLocked() ? UiColor.Gold : UiColor.TextSecondary;

        // Cast to long before adding so the three stock counts are summed in 64-bit arithmetic.
        long newStock = (long)D.MerchStockShirts + D.MerchStockPatches + D.MerchStockPosters;
        long oldStock = (long)D.MerchOldStockShirts + D.MerchOldStockPatches + D.MerchOldStockPosters;
        _ov.Set(0, "Frische Ware (Stk.)", newStock.ToString("N0"), UiColor.Success);
        _ov.Set(1, "Altbestand (Stk.)", oldStock.ToString("N0"), oldStock > 0 ? UiColor.Gold : UiColor.Info);
        _ov.Set(2, "Verkauft gesamt", $"{D.MerchUnitsSoldTotal:N0}", UiColor.Info);
        _ov.Set(3, "VIP-Pakete", $"{D.VIPPackagesSold:N0}", UiColor.Gold);

        foreach (string key in new[] { "shirts", "patches", "posters" })
        {
            int n = (int)_qty[key].Value;
            long cost = Core.MerchPurchaseCost(key, n);
            // A bulk factor of 0.75 shows as 25 % rebate; the per-piece cost divides by n, which
            // the field keeps at 1 or more, and the cost turns red when it exceeds the budget.
            decimal pct = (1m - GameCore.MerchBulkFactor(n)) * 100m;
            _cost[key].Text = $"Kosten: {cost:N0} €{(pct > 0 ? $" (-{pct:F0} % Rabatt)" : "")}  ({cost / (decimal)n:F2} €/Stk.)";
            _cost[key].Color = cost > D.Budget ? new Color(232, 110, 110) : UiColor.TextSecondary;

            // Each price is judged against the product's reference price with WarnAt 1.0 and BadAt
            // 1.30; Fair is kept at 0.01 or more, and the label takes the gauge's ZoneColor after
            // all values are set.
            _assess[key].Text = Core.BuildPriceAssessmentText((double)_price[key].Value, (double)GameCore.MerchReferencePrice(key), "Nachfrage", "kaum noch jemand kauft diesen Artikel");
            var g = _gauge[key];
            g.Price = (double)_price[key].Value;
            g.Fair = Math.Max(0.01, (double)GameCore.MerchReferencePrice(key));
            g.WarnAt = 1.0; g.BadAt = 1.30;
            _assess[key].Color = g.ZoneColor;
        }
    }
}
