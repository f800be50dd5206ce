/*
 * Carries out the festival's money actions and the last step of booking a band, all by changing
 * the shared _gameData and then telling Ui to update. Each action taken from a button follows one
 * order: guard checks that show a message and return, then TrySpendTime, then the state changes,
 * then status text, refreshes and button feedback. TrySpendTime comes after every other check, so
 * a refused action costs no hours, and nothing changes unless it returns true. Fees, the investor
 * share and taxes only set fields here; NightFinish and ProcessNextMonth settle them later, and
 * SettleYearEndTaxes collects any tax still owed at the year change.
 */
using System;
using System.Linq;

namespace ZalveTix
{
    public partial class GameCore
    {
        // ============================================================
        // Band-Booking (Abschluss einer Verhandlung, Beziehungen)
        // ============================================================

        internal void AdjustBandRelationship(string bandName, int delta)
        {
            // A band never dealt with starts at 10; the value stays within -50..100.
            int current;
            if (!_gameData.BandRelationships.TryGetValue(bandName, out current))
            {
                current = 10;
            }
            // The clamp applies after the delta is added. For example, 95 + 10 = 105 is stored as
            // 100, and -45 - 10 = -55 is stored as -50.
            int value = Math.Max(-50, Math.Min(100, current + delta));
            _gameData.BandRelationships[bandName] = value;
            // The check runs on every call that leaves the value at 100, including a call that
            // pushes a band already at 100 further up, so UnlockAchievement can be called again
            // for the same key.
            if (value >= 100)
            {
                UnlockAchievement("band_bff");
                // The count includes the value just stored, so the third band to reach 100
                // triggers the second achievement.
                if (_gameData.BandRelationships.Values.Count(v => v >= 100) >= 3)
                {
                    UnlockAchievement("multi_band_bff");
                }
            }
        }

        /// <summary>
        /// sourceButton is only passed on to PurchaseFeedback, and message is shown as it is.
        /// </summary>
        internal void FinalizeBandBooking(BandInfo band, object sourceButton, int price, int relationshipDelta, string message)
        {
            // Time and every eligibility check were already spent in the booking page. The fee is
            // not taken from the budget now: NightFinish pays TotalBandCosts with the festival
            // result, and HandleBandCancellation undoes exactly these entries.
            _gameData.BookedBandsList.Add(band.Name);
            // TotalBandCosts and TotalBandPopularity add up across bookings, while BandFees holds
            // one price per band name.
            _gameData.TotalBandCosts += price;
            _gameData.TotalBandPopularity += band.Popularity;
            _gameData.BandFees[band.Name] = price;
            AdjustBandRelationship(band.Name, relationshipDelta);
            UnlockAchievement("first_band");
            // The count includes the band just added, so the fourth booking unlocks the
            // achievement.
            if (_gameData.BookedBandsList.Count >= 4)
            {
                UnlockAchievement("full_lineup");
            }
            if (band.IsReal)
            {
                UnlockAchievement("real_band");
                // The archive counts each real band once, across all years.
                if (_gameData.RealBandsEverBooked.Add(band.Name))
                {
                    // The collected count is read after Add, so the progress shown already
                    // includes this band.
                    Ui.BandCollectionUpdated(band.Name, _gameData.RealBandsEverBooked.Count, RealBands.Count);
                    // Add returns true only for a new name, so the reputation bonus can only come
                    // on a booking that adds a band. Reputation is capped at 100, so 98 becomes
                    // 100 and not 103.
                    if (_gameData.RealBandsEverBooked.Count >= RealBands.Count)
                    {
                        _gameData.Reputation = Math.Min(100, _gameData.Reputation + 5);
                        UnlockAchievement("band_archive_complete");
                    }
                }
            }
            Ui.Message(message, "Band gebucht");
            Ui.SetStatus(" " + band.Name + " gebucht! Gage: " + price.ToString() + " € (fällig mit dem Festival).");
            Ui.RefreshMain();
            Ui.RefreshMenu("BandBooking");
            Ui.PurchaseFeedback(sourceButton, "✔ Gebucht", Theme.Success);
        }

        // ============================================================
        // Finanzen (Vorverkauf, Kredit, Investor, Versicherung, Steuern)
        // ============================================================

        internal void SetPresaleMode(bool viaEventSystem)
        {
            // The fee is taken when a batch is sold, so switching costs neither money nor time.
            _gameData.PresaleViaEventSystem = viaEventSystem;
            // Only the status text changes here. The 10% fee itself is applied when a batch sells,
            // in SellPresaleBatch.
            Ui.SetStatus(viaEventSystem ? " Vorverkauf läuft über das Event-Ticket-System (10% Gebühr pro Ticket)." : " Vorverkauf läuft in Eigenregie (keine Gebühr).");
            Ui.RefreshMenu("Finance");
        }

        /// <summary>
        /// discount is a fraction of the ticket price (0.1m means 10% off). sizeKey is used for the
        /// research check and is also stored as the action used this year.
        /// </summary>
        internal void SellPresaleBatch(int batchSize, decimal discount, string sizeKey, object sourceButton)
        {
            // Same order as the VIP sale and the checks FinancePage makes before it enables the
            // buttons.
            if (_gameData.CurrentMonth > 9)
            {
                // Months 1 to 9 pass this check. The first check that fails shows its message and
                // ends the call.
                Ui.Message("Der Vorverkauf ist für dieses Jahr beendet - Aktionen sind nur bis September möglich!", null);
                return;
            }
            if (_gameData.FestivalCancelledThisYear)
            {
                Ui.Message("Das Festival ist bereits abgesagt - kein Vorverkauf möglich!", null);
                return;
            }
            if (_gameData.PresaleActionDoneThisYear)
            {
                Ui.Message("Für dieses Jahr lief bereits eine Vorverkaufs-Aktion - pro Jahr ist nur eine einzige Aktion möglich!", null);
                return;
            }
            if (!IsPresaleBatchResearched(sizeKey))
            {
                Ui.Message("Diese Vorverkaufs-Aktion ist noch nicht erforscht - schalte sie zuerst im Forschungsbaum frei!", null);
                return;
            }
            if (!TrySpendTime(4))
            {
                return;
            }

            // Demand follows the ticket price as for VIP packages, and the fill ratio is uniform
            // in [0.65, 1.0).
            double demand = Math.Max(0.0, Math.Min(1.0, CalculateTicketPriceFactor()));
            // NextDouble is in [0, 1), so fillRatio is in [0.65, 1.0).
            double fillRatio = 0.65 + _random.NextDouble() * 0.35;
            // Math.Max(1, ...) sells at least one ticket, even when demand is 0. For example, a
            // batch of 200 with fill 0.8 and demand 0.75 gives Round(120) = 120 tickets.
            int ticketsSold = Math.Max(1, (int)Math.Round(batchSize * fillRatio * demand));
            // NightFinish counts presold guests as pass holders, so with two or more festival days
            // they pay the weekend pass; the event system keeps 10% of each ticket.
            decimal ticketPrice = GetUnlockedFestivalDayNumbers().Count >= 2 ? _gameData.WeekendPassPrice : _gameData.TicketPrice;
            // Tracing the example: 120 tickets × 50 € × (1 − 0.1) × 0.9 through the event system
            // gives 4860 €. Selling in-house keeps the factor 1 and gives 5400 €.
            decimal revenue = ticketsSold * ticketPrice * (1m - discount) * (_gameData.PresaleViaEventSystem ? 0.9m : 1m);
            // The budget gets the revenue truncated to whole euros, while PresaleRevenueCollected
            // keeps the exact decimal.
            _gameData.Budget += (int)revenue;
            _gameData.PresaleTicketsSold += ticketsSold;
            _gameData.PresaleRevenueCollected += revenue;
            // This flag is what blocks a second batch in the same year.
            _gameData.PresaleActionDoneThisYear = true;
            _gameData.PresaleActionUsedThisYear = sizeKey;
            Ui.SetStatus(" Vorverkauf: " + ticketsSold.ToString() + " von " + batchSize.ToString() + " Tickets für " + ((int)revenue).ToString() + " € verkauft.");
            Ui.RefreshMain();
            Ui.RefreshMenu("Finance");
            Ui.PurchaseFeedback(sourceButton, "+" + ((int)revenue).ToString() + " €", Theme.Success);
            Ui.CoinRain(sourceButton);
        }

        /// <summary>
        /// minBudget is the lowest budget the bank accepts, so a negative value still allows a loan
        /// while the account is somewhat in the red. The check is strict: a budget exactly equal to
        /// minBudget passes.
        /// </summary>
        internal void TakeLoan(int amount, decimal monthlyPayment, int months, int minReputation, decimal minBudget, bool requiresFestival, object sourceButton)
        {
            // The same conditions FinancePage.Refresh checks before it enables a loan button.
            if (_gameData.LoanMonthsRemaining > 0)
            {
                Ui.Message("Es läuft bereits ein Kredit - erst nach der letzten Rate gibt die Bank einen neuen!", null);
                return;
            }
            if (_gameData.Reputation < minReputation)
            {
                Ui.Message("Die Bank lehnt ab! Der Ruf eures Festivals reicht nicht aus (benötigt: " + minReputation.ToString() + " Reputation, aktuell: " + _gameData.Reputation.ToString() + ").", null);
                return;
            }
            if (_gameData.Budget < minBudget)
            {
                Ui.Message("Die Bank lehnt ab! Euer Konto steht zu tief im Minus (mindestens " + ((int)minBudget).ToString() + " € nötig).", null);
                return;
            }
            if (requiresFestival && _gameData.FestivalHistory.Count == 0)
            {
                Ui.Message("Die Bank lehnt ab! Diesen Kredit gibt es erst nach eurem ersten Festival.", null);
                return;
            }
            if (!TrySpendTime(4))
            {
                return;
            }

            // ProcessNextMonth takes the installments.
            _gameData.Budget += amount;
            // Any remaining months above zero block TakeLoan, so a new loan is only possible once
            // this has counted down to zero.
            _gameData.LoanMonthsRemaining = months;
            _gameData.LoanMonthlyPayment = monthlyPayment;
            Ui.SetStatus(" Kredit aufgenommen: +" + amount.ToString() + " €, " + months.ToString() + " Monatsraten à " + ((int)monthlyPayment).ToString() + " €.");
            Ui.RefreshMain();
            Ui.RefreshMenu("Finance");
            Ui.PurchaseFeedback(sourceButton, "+" + amount.ToString() + " €", Theme.Success);
            Ui.CoinRain(sourceButton);
        }

        internal void AcceptInvestor()
        {
            // Any share above zero counts as an investor being on board, so only one deal can be
            // open at a time.
            if (_gameData.InvestorSharePercent > 0)
            {
                Ui.Message("Es ist bereits ein Investor an Bord!", null);
                return;
            }
            if (!TrySpendTime(6))
            {
                return;
            }

            // NightFinish takes the share from every positive gross profit.
            _gameData.Budget += 2000;
            // The amount and the share are fixed, and the amount is stored so that BuyOutInvestor
            // can price the buyback.
            _gameData.InvestorSharePercent = 20;
            _gameData.InvestorOriginalAmount = 2000m;
            Ui.SetStatus(" Investor an Bord: +2000 € sofort, dafür 20% aller künftigen Gewinne.");
            Ui.RefreshMain();
            Ui.RefreshMenu("Finance");
            Ui.PurchaseFeedback("btnAcceptInvestor", "+2000 €", Theme.Success);
        }

        internal void BuyOutInvestor()
        {
            if (_gameData.InvestorSharePercent <= 0)
            {
                Ui.Message("Es ist kein Investor an Bord, den ihr auszahlen könntet.", null);
                return;
            }
            // The buyout costs three times the original amount, as FinancePage shows it.
            int cost = (int)(_gameData.InvestorOriginalAmount * 3m);
            // With the stored 2000 €, the buyout costs 6000 €. A budget of exactly 6000 is enough
            // because the check is strict.
            if (_gameData.Budget < cost)
            {
                Ui.Message("Zu wenig Budget! Der Rückkauf kostet " + cost.ToString() + " €.", null);
                return;
            }
            if (!TrySpendTime(4))
            {
                return;
            }

            _gameData.Budget -= cost;
            _gameData.InvestorSharePercent = 0;
            // Both fields go back to zero, so AcceptInvestor's check allows a new investor later.
            _gameData.InvestorOriginalAmount = 0m;
            UnlockAchievement("investor_bought_out");
            Ui.SetStatus(" Investor ausgezahlt: " + cost.ToString() + " € - alle künftigen Gewinne gehören wieder euch.");
            Ui.RefreshMain();
            Ui.RefreshMenu("Finance");
            Ui.PurchaseFeedback("btnBuyOutInvestor", "-" + cost.ToString() + " €", Theme.Gold);
        }

        internal void BuyEventInsurance()
        {
            if (_gameData.HasEventInsurance)
            {
                Ui.Message("Das Festival ist für dieses Jahr bereits versichert!", null);
                return;
            }
            // The same conditions FinancePage.Refresh checks before it enables the button.
            if (_gameData.SelectedHallSize < 0)
            {
                Ui.Message("Mietet zuerst eine Halle - die Prämie hängt von der Hallengröße ab!", null);
                return;
            }
            if (_gameData.CurrentMonth > 10)
            {
                Ui.Message("Eine Versicherung kann nur bis Oktober abgeschlossen werden!", null);
                return;
            }
            if (_gameData.FestivalCancelledThisYear)
            {
                Ui.Message("Das Festival ist bereits abgesagt - es gibt nichts mehr zu versichern!", null);
                return;
            }
            // The premium is read once and then used for the budget check, the deduction and both
            // records, so all of them agree.
            int premium = GetInsurancePremium();
            if (_gameData.Budget < premium)
            {
                Ui.Message("Zu wenig Budget für die Versicherungsprämie (" + premium.ToString() + " €)!", null);
                return;
            }
            if (!TrySpendTime(3))
            {
                return;
            }

            // The year change clears the flag and this year's premium; NightFinish deducts the
            // premium from the taxable profit.
            _gameData.Budget -= premium;
            _gameData.HasEventInsurance = true;
            _gameData.InsurancePremiumPaidThisYear = premium;
            // TotalInsurancePremiums keeps adding up across years, while
            // InsurancePremiumPaidThisYear holds only this year's premium.
            _gameData.TotalInsurancePremiums += premium;
            Ui.SetStatus(" Veranstaltungsversicherung abgeschlossen! Prämie: " + premium.ToString() + " € abgezogen.");
            Ui.RefreshMain();
            Ui.RefreshMenu("Finance");
            Ui.PurchaseFeedback("btnBuyInsurance", "✔ Versichert", Theme.Success);
        }

        internal void PayOpenTaxes()
        {
            // Rounded up as FinancePage shows it: any fraction of a euro still owed is paid as 1 €.
            int due = (int)Math.Ceiling(_gameData.OpenTaxLiability);
            // For example, a liability of 123.01 gives 124. A liability of zero or below leaves
            // nothing to pay.
            if (due <= 0)
            {
                Ui.Message("Es sind keine Steuern offen.", null);
                return;
            }
            if (_gameData.Budget < due)
            {
                Ui.Message("Zu wenig Budget! Offene Steuerschuld: " + due.ToString() + " €.", null);
                return;
            }
            if (!TrySpendTime(2))
            {
                return;
            }

            _gameData.Budget -= due;
            _gameData.TotalTaxPaid += due;
            // After rounding up, due is always at least the liability, so the liability is set to
            // zero rather than reduced by due.
            _gameData.OpenTaxLiability = 0m;
            Ui.SetStatus(" Steuern beglichen: " + due.ToString() + " € ans Finanzamt überwiesen.");
            Ui.RefreshMain();
            Ui.RefreshMenu("Finance");
            Ui.PurchaseFeedback("btnPayTaxes", "-" + due.ToString() + " €", Theme.Gold);
        }

        internal void SettleYearEndTaxes()
        {
            // Whatever NightFinish accrued and was not paid in the finance menu is due now; it
            // costs no time and may push the budget below zero.
            int due = (int)Math.Ceiling(_gameData.OpenTaxLiability);
            // Without this guard, a year with no open liability would still show the tax message.
            if (due <= 0)
            {
                return;
            }
            // Unlike PayOpenTaxes, there is no budget check here, so the budget can drop below
            // zero.
            _gameData.Budget -= due;
            _gameData.TotalTaxPaid += due;
            _gameData.OpenTaxLiability = 0m;
            // The percentage shown is truncated: a TaxRate of 0.19 shows 19, and 0.255 would show
            // 25.
            Ui.Message("Zum Jahreswechsel hat das Finanzamt die offene Steuer (" + (int)(TaxRate * 100m) + "% auf den Jahresgewinn) eingezogen: " + due.ToString() + " €.", "Steuern");
        }
    }
}
