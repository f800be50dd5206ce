/*
 * Advances the festival game by one month. On a year change it clears the yearly bookings and
 * flags, settles taxes and rolls a new year modifier. It then charges crew salaries and loan
 * payments, adds research points, lets awareness and negative band relationships drift, and
 * enforces the hall and line-up deadlines, which cancel the year's festival. After that it may
 * draw a random monthly event, with optional insurance cover, and in November starts the festival
 * night instead of the normal status, interview and inbox step. The method reads and writes the
 * shared `_gameData`, `_random` and `_recentMonthlyEventKeys`. Monthly flags must be read before
 * the resets in the middle of the method. The campsite helpers turn the stored size and sanitary
 * counts into capacity, setup cost and a comfort rating. The research catalog lists the upgrades,
 * each naming its prerequisite by key.
 */
using System;
using System.Collections.Generic;

namespace ZalveTix
{
    public partial class GameCore
    {
        // =====================================================================
        // Rundenablauf und Ereignisse
        // =====================================================================
        internal void ProcessNextMonth()
        {
            // Read before the month is increased, so it is true only on the step from December
            // 2025 into January 2026. The sponsor reset below uses it to keep that season's
            // sponsor and charity flags.
            bool startsInDecember = _gameData.CurrentYear == 2025 && _gameData.CurrentMonth == 12;

            // Rolls over past 12: leaving December 2026 gives month 13, which becomes January with
            // the year set to 2027. Every reset inside this block runs exactly once per year
            // change.
            _gameData.CurrentMonth++;
            if (_gameData.CurrentMonth > 12)
            {
                _gameData.CurrentMonth = 1;
                _gameData.CurrentYear++;
                
                // Jahresvertrag-Flags zurücksetzen
                _gameData.HasEventInsurance = false;
                // The insurance contract and its premium counter are cleared before the year-end
                // tax settlement runs, so cover has to be bought again each year.
                _gameData.InsurancePremiumPaidThisYear = 0;
                
                // Steuerabrechnung am Jahresende verarbeiten
                SettleYearEndTaxes();
                
                // -1 marks "nothing selected" for the size fields. GetCampsiteCapacity returns 0
                // and GetCampsiteComfortScore returns 0 for a negative campsite size.
                _gameData.SelectedHallSize = -1;
                _gameData.HasBookedHallThisYear = false;
                _gameData.HasAdditionalBar = false;
                _gameData.HasFireDepartmentBooking = false;
                _gameData.EcoCups = false;
                _gameData.EcoGreenEnergy = false;
                _gameData.EcoTravelSupport = false;
                _gameData.CampsiteSize = -1;
                _gameData.CampsiteToiletTrailers = 0;
                _gameData.CampsiteDixiCount = 0;
                _gameData.CampsiteShowerTents = 0;
                _gameData.CampsiteShowerTrailers = 0;
                _gameData.ParkingLotSize = -1;
                _gameData.ParkingHasTrafficMarshals = false;
                _gameData.MarketAreaSize = -1;
                _gameData.BookedMarketStalls.Clear();
                _gameData.PlacedMarketDecorations.Clear();
                // A market offer that is still open does not carry over into the new year.
                _pendingMarketOffer = null;
                // Clearing the cancellation flag re-arms the deadline checks below for the new
                // year.
                _gameData.FestivalCancelledThisYear = false;

                // Only on the 2025→2026 change are the sponsor and charity flags kept. On every
                // later year change they reset, so each sponsor can be claimed again.
                if (!startsInDecember)
                {
                    // Sponsorenverträge setzen im Januar wieder auf 'false' (werden neu ausgehandelt)
                    _gameData.SponsorLohnGehaltClaimedThisYear = false;
                    _gameData.SponsorWollhallaClaimedThisYear = false;
                    _gameData.SponsorBrauereiClaimedThisYear = false;
                    _gameData.SponsorTourismusClaimedThisYear = false;
                    _gameData.SponsorMetzgereiClaimedThisYear = false;
                    _gameData.CharityDonatedThisYear = false;
                    
                    Ui.Message("Ein neues Kalenderjahr bricht an, {Name}! Die Hallenreservierung für die Nordwaldhalle und der Campingplatz wurden zurückgesetzt. Sponsorenverträge sind wieder offen.", "Jahreswechsel");
                }
                else
                {
                    Ui.Message("Das Jahr 2026 beginnt! Da du im Dezember gestartet bist, bleiben deine Sponsorenverträge für diese Saison wie vereinbart aktiv. Die Hallenreservierung und der Campingplatz wurden genullt.", "Saisonstart 2026");
                }

                // These yearly action flags and their stored choices reset in both branches,
                // whatever the starting month was.
                _gameData.MarketResearchDoneThisYear = false;
                _gameData.MarketResearchWeatherTendency = "";
                _gameData.PresaleActionDoneThisYear = false;
                _gameData.PresaleActionUsedThisYear = "";
                _gameData.VIPActionDoneThisYear = false;
                _gameData.StandbyPaid = false;
                _gameData.BandFees.Clear();

                // Wichtig: UI-Elemente/Menü-Buttons stellen sich wieder frei!
                Ui.RefreshPart("ResetSizeSelectors");
                Ui.RefreshMenu("Campsite");
                Ui.RefreshPart("LogisticsMenuNote");
                Ui.RefreshMenu("Parking");
                Ui.RefreshMenu("Market");
                Ui.RefreshMenu("Research");
                Ui.RefreshPart("EcoButtons");
                Ui.RefreshPart("FireDepartmentButton");

                // Runs after all yearly state has been cleared, once per year change.
                RollYearModifier();
            }

            // Personalkosten am Monatsanfang abziehen
            int monthPersonnelCost = GetCrewSalary(_gameData.BookingAgentLevel) + GetCrewSalary(_gameData.SoundTechLevel) + GetCrewSalary(_gameData.PRManagerLevel);
            if (monthPersonnelCost > 0)
            {
                _gameData.Budget -= monthPersonnelCost;
            }

            // Forschungsbudget auffüllen: Basispunkte pro Monat + Marketing-Chef-Bonus
            _gameData.ResearchPoints += 2 + _gameData.PRManagerLevel;
            _gameData.ResearchOrderDoneThisMonth = false;
            Ui.RefreshMenu("Research");

            // Read before the marketing flags are reset further down, so it reflects the month
            // that just ended.
            if (!_gameData.MarketingActionTakenThisMonth)
            {
                // Bekanntheit verfällt leicht, wenn nicht gezielt gepflegt wird
                int decayLocal = (int)System.Math.Round(_gameData.LocalAwareness * 0.04);
                int decayNational = (int)System.Math.Round(_gameData.NationalAwareness * 0.04);
                int decayInternational = (int)System.Math.Round(_gameData.InternationalAwareness * 0.04);
                int totalDecay = decayLocal + decayNational + decayInternational;
                if (totalDecay > 0)
                {
                    _gameData.LocalAwareness = System.Math.Max(0, _gameData.LocalAwareness - decayLocal);
                    _gameData.NationalAwareness = System.Math.Max(0, _gameData.NationalAwareness - decayNational);
                    _gameData.InternationalAwareness = System.Math.Max(0, _gameData.InternationalAwareness - decayInternational);
                    Ui.SetStatus(" 📉 Ohne Marketing im letzten Monat verblasst die Bekanntheit etwas (-" + totalDecay + " insgesamt).");
                }
            }

            // Regenerationsmechanik: Negative Beziehungsbonusse verblassen langsam mit der Zeit
            List<string> bandKeys = new List<string>(_gameData.BandRelationships.Keys);
            foreach (string bKey in bandKeys)
            {
                if (_gameData.BandRelationships[bKey] < 0)
                {
                    // Only negative values move, by +6 a month, and Min(0, …) stops them at zero.
                    // For example, -20 becomes -14, -8, -2, then 0. Positive relationships are
                    // left unchanged.
                    _gameData.BandRelationships[bKey] = System.Math.Min(0, _gameData.BandRelationships[bKey] + 6); // +6 Punkte Regeneration pro Monat
                }
            }

            // Merken, ob im abgelaufenen Monat eine strategische Aktion durchgeführt wurde
            bool hadActiveMonth = _gameData.MarketingActionTakenThisMonth || _gameData.ResearchOrderDoneThisMonth || _gameData.MarketOfferRequestedThisMonth || _gameData.SponsorActionTakenThisMonth || _gameData.CrewTrainingActionTakenThisMonth;

            // Monatlichen Marketing-Status zurücksetzen
            _gameData.MarketingActionTakenThisMonth = false;
            _gameData.LocalMarketingDoneThisMonth = false;
            _gameData.NationalMarketingDoneThisMonth = false;
            _gameData.InternationalMarketingDoneThisMonth = false;
            Ui.RefreshMenu("Marketing");

            // Marktangebot-Anfragen-Zähler für den Monat zurücksetzen
            _gameData.MarketOfferRequestedThisMonth = false;
            Ui.RefreshMenu("Market");

            // Sponsoren-/Crew-Fortbildung-Status für den Monat zurücksetzen und Buttons/Menü aktualisieren
            _gameData.SponsorActionTakenThisMonth = false;
            _gameData.CrewTrainingActionTakenThisMonth = false;
            Ui.RefreshPart("SponsorButtons");
            Ui.RefreshMenu("Crew");

            // Kredit-Fixkosten am Ende des Monats abziehen
            int loanCost = 0;
            // One payment is due per remaining month. The stored payment is cast to int, which
            // drops any fractional part. The achievement fires in the month the counter reaches
            // zero, because the block needs at least one month left on entry.
            if (_gameData.LoanMonthsRemaining > 0)
            {
                loanCost = (int)_gameData.LoanMonthlyPayment;
                _gameData.Budget -= loanCost;
                _gameData.LoanMonthsRemaining--;

                if (_gameData.LoanMonthsRemaining <= 0)
                {
                    UnlockAchievement("debt_free");
                }
            }

            // Shown in the status line for months other than November, and only when it is above
            // 0.
            int totalFixedExpenses = monthPersonnelCost + loanCost;

            // Erinnerung im Mai (Monat 5), falls noch keine Halle gebucht ist
            if (_gameData.CurrentMonth == 5 && !_gameData.HasBookedHallThisYear && !_gameData.FestivalCancelledThisYear)
            {
                Ui.Message("⚠️ ERINNERUNG, {Name}: Du hast noch keine Nordwaldhalle gebucht!\n\nDie Buchungsfrist läuft Ende Juni ab - danach fällt die Dorlavo in diesem Jahr aus.", "Planungswarnung: Halle");
            }

            // Mögliche Band-Absagen im August verarbeiten
            if (_gameData.CurrentMonth == 8 && !_gameData.FestivalCancelledThisYear)
            {
                ProcessBandCancellations();
            }

            // Buchungserinnerung für die Bands im Juli (Monat 7)
            if (_gameData.CurrentMonth == 7 && _gameData.BookedBandsList.Count < 4 && !_gameData.FestivalCancelledThisYear)
            {
                Ui.Message("⚠️ ERINNERUNG, {Name}: Du hast erst " + _gameData.BookedBandsList.Count + " von 4 Bands im Line-Up!\n\nDie Booking-Frist läuft Ende August ab - danach fällt die Dorlavo in diesem Jahr aus.", "Planungswarnung: Line-Up");
            }

            // Check für Monat 7 (Halle am Monatsende zu spät)
            if (_gameData.CurrentMonth == 7 && !_gameData.HasBookedHallThisYear && !_gameData.FestivalCancelledThisYear)
            {
                _gameData.FestivalCancelledThisYear = true;
                _gameData.Reputation = System.Math.Max(0, _gameData.Reputation - (int)System.Math.Round(20.0 * RiskMultiplier()));
                
                // Both refund helpers return text that is appended to the cancellation message.
                string refundMsg = RefundPresaleTickets();
                string vipRefundMsg = RefundVIPPackages();
                Ui.Message("PLANUNGSDEFAKT, {Name}! Du hast die Frist im Juni verstreichen lassen, ohne eine Raumkonfiguration der Nordwaldhalle zu mieten. Das Festival für " + _gameData.CurrentYear + " ist hiermit offiziell ABGESAGT!\n\nDer Ruf des Festivals sinkt deutlich (-20 Reputation)." + refundMsg + vipRefundMsg, "Organisations-Versagen");
                
                // Records the cancelled year in the history with zero visitors and revenue, using
                // the reputation already reduced above.
                _gameData.FestivalHistory.Add(new FestivalHistoryEntry
                {
                    Year = _gameData.CurrentYear,
                    BandCount = 0,
                    Visitors = 0,
                    Revenue = 0,
                    ReputationAtEnd = _gameData.Reputation
                });

                // The line-up, schedule and band totals are cleared after the history entry is
                // written.
                _gameData.BookedBandsList.Clear();
                ClearSchedulePlan();
                _gameData.TotalBandCosts = 0;
                _gameData.TotalBandPopularity = 0;
            }

            // Check für Monat 9 (Bands am Monatsende zu spät)
            if (_gameData.CurrentMonth == 9 && _gameData.BookedBandsList.Count < 4 && !_gameData.FestivalCancelledThisYear)
            {
                _gameData.FestivalCancelledThisYear = true;
                _gameData.Reputation = System.Math.Max(0, _gameData.Reputation - (int)System.Math.Round(20.0 * RiskMultiplier()));
                
                string refundMsg = RefundPresaleTickets();
                string vipRefundMsg = RefundVIPPackages();
                Ui.Message("BOOKING-DEFAKT, {Name}! Bis Ende August standen nicht mindestens 4 Bands im Line-Up. Das Festival für " + _gameData.CurrentYear + " wird hiermit ABGESAGT!\n\nDer Ruf des Festivals sinkt deutlich (-20 Reputation)." + refundMsg + vipRefundMsg, "Organisations-Versagen");
                
                // Unlike the hall case, BandCount stores how many bands were booked. It is read
                // before the list is cleared.
                _gameData.FestivalHistory.Add(new FestivalHistoryEntry
                {
                    Year = _gameData.CurrentYear,
                    BandCount = _gameData.BookedBandsList.Count,
                    Visitors = 0,
                    Revenue = 0,
                    ReputationAtEnd = _gameData.Reputation
                });

                _gameData.BookedBandsList.Clear();
                ClearSchedulePlan();
                _gameData.TotalBandCosts = 0;
                _gameData.TotalBandPopularity = 0;
            }

            // Zeitung am Monatsanfang generieren!
            Ui.ShowNewspaperArticle();

            // Ereignis-Effekte für den kommenden Monat zurücksetzen
            _gameData.EventVisitorMultiplier = 1.0;
            _gameData.EventGastroBonus = 0.1m;

            // Zufallsereignisse ziehen (Wahrscheinlichkeit: 32% wenn schon Aktion durchgeführt wurde, sonst 15%)
            int eventChance = hadActiveMonth ? 32 : 15;
            string eventMessage = "";
            string chosenEventLogo = null;
            if (_random.Next(0, 100) < eventChance)
            {
                // Kürzlich gezogene Ereignisse ausfiltern
                List<MonthlyRandomEventOption> allEventOptions = BuildMonthlyRandomEventPool();

                List<MonthlyRandomEventOption> filteredEvents = new List<MonthlyRandomEventOption>();
                foreach (MonthlyRandomEventOption evt in allEventOptions)
                {
                    // Events whose keys are in the recent window are skipped. If every event is
                    // recent, the full pool is used so a draw still happens.
                    if (!_recentMonthlyEventKeys.Contains(evt.Key))
                    {
                        filteredEvents.Add(evt);
                    }
                }
                if (filteredEvents.Count == 0) filteredEvents = allEventOptions;

                MonthlyRandomEventOption chosenEvent = filteredEvents[_random.Next(filteredEvents.Count)];

                string chosenEventMessage = chosenEvent.Message;
                // The budget before the event is kept so the insurance check can measure the
                // actual loss, whether it came from the branches below or from an Effect callback.
                int budgetBeforeMonthlyEvent = _gameData.Budget;

                // Known keys get a random amount here. Next(min, max) excludes max, and the result
                // is scaled by CostMultiplier and rounded. For example, a base of 200 at
                // multiplier 1.2 gives a 240 € fine. The message from the pool is replaced by one
                // that shows the amount. Any other key runs the event's own Effect and keeps its
                // pool message.
                if (chosenEvent.Key == "behoerde")
                {
                    int fine = (int)Math.Round(_random.Next(100, 250) * CostMultiplier());
                    chosenEventMessage = $"📜 BEHÖRDEN-KONTROLLE: Das Ordnungsamt bemängelt Fluchtwege. Du zahlst ein Bußgeld von {fine} €.";
                    _gameData.Budget -= fine;
                }
                else if (chosenEvent.Key == "stromausfall")
                {
                    int repair = (int)Math.Round(_random.Next(150, 400) * CostMultiplier());
                    chosenEventMessage = $"⚡ STROMAUSFALL: Ein Kurzschluss beschädigt Audio-Equipment. Reparaturkosten: {repair} €.";
                    _gameData.Budget -= repair;
                }
                else if (chosenEvent.Key == "ausruestung_defekt")
                {
                    int repair = (int)Math.Round(_random.Next(80, 220) * CostMultiplier());
                    chosenEventMessage = $"🎤 AUSRÜSTUNGSDEFEKT: Ein Mikrofonständer und zwei Kabel geben den Geist auf. Ersatz kostet {repair} €.";
                    _gameData.Budget -= repair;
                }
                else if (chosenEvent.Key == "genehmigung_verzoegert")
                {
                    int nervFee = (int)Math.Round(_random.Next(60, 180) * CostMultiplier());
                    chosenEventMessage = $"📋 GENEHMIGUNG VERZÖGERT SICH: Ein zusätzliches Formular für die Veranstaltungsgenehmigung kostet Zeit und {nervFee} € Bearbeitungsgebühr.";
                    _gameData.Budget -= nervFee;
                }
                else if (chosenEvent.Key == "wasserschaden")
                {
                    int loss = (int)Math.Round(_random.Next(100, 300) * CostMultiplier());
                    chosenEventMessage = $"💧 WASSERSCHADEN: Starkregen dringt ins Materiallager ein und beschädigt gelagerte Ausrüstung. Reparaturkosten: {loss} €.";
                    _gameData.Budget -= loss;
                }
                else if (chosenEvent.Key == "diebstahl_leicht")
                {
                    int loss = (int)Math.Round(_random.Next(50, 150) * CostMultiplier());
                    chosenEventMessage = $"🕵️ KLEINDIEBSTAHL: Am Merch- und Getränkestand fehlt nach einer Schicht Kasseninhalt. Verlust: {loss} €.";
                    _gameData.Budget -= loss;
                }
                else if (chosenEvent.Key == "sturmschaden")
                {
                    int loss = (int)Math.Round(_random.Next(150, 400) * CostMultiplier());
                    chosenEventMessage = $"🌪️ STURMSCHADEN: Sturmböen reißen an Zelten und Beschilderung. Reparatur- und Ersatzkosten: {loss} €.";
                    _gameData.Budget -= loss;
                }
                else if (chosenEvent.Key == "technikausfall")
                {
                    int loss = (int)Math.Round(_random.Next(100, 250) * CostMultiplier());
                    chosenEventMessage = $"💥 TECHNIKAUSFALL: Ein Teil der Ton- oder Lichttechnik fällt aus und muss kurzfristig ersetzt werden. Kosten: {loss} €.";
                    _gameData.Budget -= loss;
                }
                else if (chosenEvent.Key == "unfall_gelaende")
                {
                    int loss = (int)Math.Round(_random.Next(80, 200) * CostMultiplier());
                    chosenEventMessage = $"🚑 KLEINERER UNFALL AUF DEM GELÄNDE: Die Erste-Hilfe-Ausstattung muss nachgerüstet werden, dazu kommt der Versicherungs-Selbstbehalt. Kosten: {loss} €.";
                    _gameData.Budget -= loss;
                }
                else if (chosenEvent.Key == "spontanreparatur_buehne")
                {
                    int loss = (int)Math.Round(_random.Next(80, 200) * CostMultiplier());
                    chosenEventMessage = $"🔧 SPONTANREPARATUR AN DER BÜHNE: Ein loses Bühnenelement muss kurzfristig gesichert werden. Kosten: {loss} €.";
                    _gameData.Budget -= loss;
                }
                else if (chosenEvent.Key == "eventuelle_nachforderung_ordnungsamt")
                {
                    int fine = (int)Math.Round(_random.Next(100, 300) * CostMultiplier());
                    chosenEventMessage = $"📑 NACHFORDERUNG VOM ORDNUNGSAMT: Eine zusätzliche Auflage macht Nachbesserungen nötig. Kosten: {fine} €.";
                    _gameData.Budget -= fine;
                }
                else if (chosenEvent.Key == "ueberraschungsspende_privat")
                {
                    // Gains are scaled by the same CostMultiplier as losses, so a higher
                    // multiplier also raises this income.
                    int gain = (int)Math.Round(_random.Next(80, 250) * CostMultiplier());
                    chosenEventMessage = $"🎁 ÜBERRASCHUNGSSPENDE: Ein anonymer Fan der ersten Stunde spendet für die Dorlavo. Zuwachs: {gain} €.";
                    _gameData.Budget += gain;
                }
                else if (chosenEvent.Key == "kurzfristige_bandgage")
                {
                    int extra = (int)Math.Round(_random.Next(150, 350) * CostMultiplier());
                    chosenEventMessage = $"🎸 KURZFRISTIGE GAGENANPASSUNG: Eine Band verlangt kurzfristig eine höhere Gage. Mehrkosten: {extra} €.";
                    _gameData.Budget -= extra;
                }
                else if (chosenEvent.Key == "merch_grossauftrag")
                {
                    int gain = (int)Math.Round(_random.Next(100, 300) * CostMultiplier());
                    chosenEventMessage = $"📦 MERCH-GROSSAUFTRAG: Ein Fanclub bestellt eine große Menge Merchandise im Voraus. Einnahme: {gain} €.";
                    _gameData.Budget += gain;
                }
                else if (chosenEvent.Key == "wasserschaden_zeltlager")
                {
                    int loss = (int)Math.Round(_random.Next(120, 300) * CostMultiplier());
                    chosenEventMessage = $"⛺ WASSERSCHADEN IM ZELTLAGER: Nach starkem Regen müssen mehrere Ausrüstungszelte instand gesetzt werden. Kosten: {loss} €.";
                    _gameData.Budget -= loss;
                }
                else if (chosenEvent.Key == "spontansponsoring_getraenke")
                {
                    int gain = (int)Math.Round(_random.Next(60, 200) * CostMultiplier());
                    chosenEventMessage = $"🥤 SPONTANSPONSORING: Ein Getränkehersteller stellt kurzfristig ein kleines Budget für die Dorlavo bereit. Zuwachs: {gain} €.";
                    _gameData.Budget += gain;
                }
                else if (chosenEvent.Key == "technikausfall_ersatzmiete")
                {
                    int loss = (int)Math.Round(_random.Next(100, 280) * CostMultiplier());
                    chosenEventMessage = $"🔌 ERSATZMIETE FÜR TECHNIK: Ein Gerät fällt aus und muss kurzfristig gemietet werden. Kosten: {loss} €.";
                    _gameData.Budget -= loss;
                }
                else
                {
                    // Dynamische Event-Effekte aus Monatsereignis-Pool ausführen
                    chosenEvent.Effect();
                }

                // Cover needs three things: an active policy, a key in InsurableMonthlyEventKeys,
                // and a budget that actually fell. Gains never trigger it. The full loss is passed
                // in, and the helper decides how much comes back. A note is added only when it
                // returns more than 0.
                if (_gameData.HasEventInsurance && InsurableMonthlyEventKeys.Contains(chosenEvent.Key) && _gameData.Budget < budgetBeforeMonthlyEvent)
                {
                    int reimbursement = ApplyInsuranceReimbursement(budgetBeforeMonthlyEvent - _gameData.Budget);
                    if (reimbursement > 0)
                    {
                        chosenEventMessage += "\n\n🛡️ VERSICHERUNG: Die Veranstaltungsversicherung erstattet " + reimbursement + " € des Schadens.";
                    }
                }

                // The leading blank line separates the event text from whatever it is appended to.
                // Callers Trim it when it is shown alone.
                chosenEventLogo = chosenEvent.LogoFileName;
                eventMessage = "\n\n" + chosenEventMessage;
                // Keeps a window of the 8 most recent keys, dropping the oldest first. This feeds
                // the recent-event filter on later draws.
                _recentMonthlyEventKeys.Add(chosenEvent.Key);
                while (_recentMonthlyEventKeys.Count > 8) _recentMonthlyEventKeys.RemoveAt(0);
            }

            // November is festival month. If the festival is still on, the month's event text goes
            // to the festival night. The early return skips the milestone check and main refresh
            // below.
            if (_gameData.CurrentMonth == 11)
            {
                if (_gameData.FestivalCancelledThisYear)
                {
                    Ui.Message("Es ist November. Die Dorlavo fällt dieses Jahr aus, da die Planungsfristen (Halle/Bands) verletzt wurden.", "Stille im Frankenwald");
                }
                else
                {
                    StartFestivalNight(eventMessage.Trim(), chosenEventLogo);
                    return;
                }
            }
            else
            {
                // In other months the event is shown only if one was drawn.
                if (!string.IsNullOrEmpty(eventMessage))
                {
                    Ui.ShowRandomEvent("Ereignis des Monats", eventMessage.Trim(), chosenEventLogo);
                }

                // The status line names the month and adds the fixed costs charged above, but only
                // when they are above 0.
                Ui.SetStatus(" Monat " + _gameData.CurrentMonth + ". Bereite die Dorlavo vor, die im November stattfindet." + (totalFixedExpenses > 0 ? " (Fixkosten: -" + totalFixedExpenses + " €)" : ""));
                
                // 20% Chance auf einen Presse-Interviewtermin
                if (_random.NextDouble() < 0.20)
                {
                    // An interview happens with 20% chance. The inbox roll happens only when there
                    // is no interview, so an inbox message comes overall 0.8 × 0.45 = 36% of the
                    // time, and 44% of months get neither.
                    StartInterview();
                }
                // 45% Chance auf eine Inbox-Nachricht
                else if (_random.NextDouble() < 0.45)
                {
                    // One inbox item is picked uniformly from a freshly built pool.
                    List<InboxItem> inboxPool = GetInboxItemPool();
                    InboxItem randomInboxEvent = inboxPool[_random.Next(inboxPool.Count)];
                    Ui.ShowInbox(randomInboxEvent);
                }
            }

            // Reached in every month except a November where the festival actually starts.
            CheckReputationPerkMilestones();
            Ui.RefreshMain();
        }

        // =====================================================================
        // Logistik & Forschung - Campsite
        // =====================================================================
        internal int GetCampsiteCapacity()
        {
            // Size codes 0, 1 and 2 map to 200, 500 and 1000 places. Any other value, including
            // the -1 set at the year change, gives 0.
            if (_gameData.CampsiteSize == 1) return 500;
            if (_gameData.CampsiteSize == 2) return 1000;
            if (_gameData.CampsiteSize == 0) return 200;
            return 0;
        }

        /// <summary>
        /// Sizes 1 and 2 cost 400 and 700. Every other value, including 0, falls through to 200.
        /// </summary>
        internal int GetCampsiteSetupCost(int size)
        {
            if (size == 1) return 400;
            if (size == 2) return 700;
            return 200;
        }

        /// <summary>Campingkomfort-Score (0-100) aus gebuchten Toiletten-/Duschlösungen.</summary>
        internal int GetCampsiteComfortScore()
        {
            // An unset campsite scores 0 whatever sanitary items are recorded.
            if (_gameData.CampsiteSize < 0) return 0;
            // Weights per unit: toilet trailer 12, dixi 3, shower tent 8, shower trailer 20. For
            // example, 2 trailers, 10 dixis and 1 shower trailer give 24 + 30 + 20 = 74. The
            // result is clamped to 0–100.
            int score = _gameData.CampsiteToiletTrailers * 12 + _gameData.CampsiteDixiCount * 3
                      + _gameData.CampsiteShowerTents * 8 + _gameData.CampsiteShowerTrailers * 20;
            return Math.Max(0, Math.Min(100, score));
        }

        internal string GetCampsiteComfortLabel(int score)
        {
            // The thresholds are tested from the top, and the first match wins. A score of 74
            // gives "Komfortabel", and 9 gives "Katastrophal".
            if (score >= 80) return "🌟 Luxus-Camp";
            if (score >= 55) return "😀 Komfortabel";
            if (score >= 30) return "🙂 Okay";
            if (score >= 10) return "😕 Spartanisch";
            return "😠 Katastrophal";
        }

        // =====================================================================
        // Forschungs- & Entwicklungsbereich - Pool von Verbesserungen
        // =====================================================================
        internal List<ResearchUpgradeTemplate> GetResearchUpgradePool()
        {
            // A new list is built on each call. An empty Prerequisite means the entry has none.
            // Otherwise it names another entry's Key, which forms chains such as presale_small →
            // presale_medium → presale_large. vip_small branches off presale_small and starts its
            // own chain up to vip_large.
            return new List<ResearchUpgradeTemplate>
            {
                new ResearchUpgradeTemplate { Key = "stagetech1", Icon = "🎚️", Title = "Bühnentechnik-Grundlagen", Description = "Technische Probleme bei Umbaupausen und Auftritten treten dauerhaft seltener auf.", Cost = 12, Prerequisite = "" },
                new ResearchUpgradeTemplate { Key = "stagetech2", Icon = "🔧", Title = "Bühnentechnik-Feinschliff", Description = "Baut auf den Grundlagen auf - technische Probleme werden nochmals seltener.", Cost = 20, Prerequisite = "stagetech1" },
                new ResearchUpgradeTemplate { Key = "wetterfest1", Icon = "🌂", Title = "Wetterfeste Standbauten", Description = "Bei Regen, Sturm oder Schnee bleiben spürbar mehr Gäste auf dem Mittelaltermarkt, statt direkt in die Halle zu flüchten.", Cost = 14, Prerequisite = "" },
                new ResearchUpgradeTemplate { Key = "wetterfest2", Icon = "⛺", Title = "Ganzwetter-Infrastruktur", Description = "Baut auf den wetterfesten Standbauten auf - zusätzlich sinkt die Wahrscheinlichkeit von Schlechtwetter-Problemen auf dem Campingplatz.", Cost = 22, Prerequisite = "wetterfest1" },
                new ResearchUpgradeTemplate { Key = "apfelsaft", Icon = "🍎", Title = "Apfelsaft-Sortiment", Description = "Nimmt Apfelsaft als zusätzliches Getränk ins Angebot (Preis unter \"Preise festlegen\", bringt zusätzlichen Getränkeumsatz). Außerdem sagt die Folk-Metal-Band Eldskål nun unabhängig von Ruf und Bekanntheit zu, weil sie auf ein alkoholfreies Angebot Wert legt.", Cost = 8, Prerequisite = "" },
                new ResearchUpgradeTemplate { Key = "logistik1", Icon = "📦", Title = "Effiziente Catering-Logistik", Description = "Bessere Vorratsplanung an den Gastro-Ständen bringt dauerhaft mehr Umsatz pro Besucher.", Cost = 10, Prerequisite = "" },
                new ResearchUpgradeTemplate { Key = "verhandlungsdaten", Icon = "📈", Title = "Verhandlungsdaten-Analyse", Description = "Ausgewertete Vertragsdaten verbessern dauerhaft die Erfolgschance beim Pokern mit Bands.", Cost = 16, Prerequisite = "" },
                new ResearchUpgradeTemplate { Key = "marktforschung1", Icon = "🌤️", Title = "Wetterbeobachtung", Description = "Schaltet die jährliche Wetteranalyse frei - ein vorab abrufbarer Hinweis auf die Wettertendenz beim kommenden Festival.", Cost = 10, Prerequisite = "" },
                new ResearchUpgradeTemplate { Key = "marktforschung2", Icon = "🔭", Title = "Erweiterte Wetteranalyse", Description = "Baut auf der Wetterbeobachtung auf - die Wetteranalyse liefert jetzt eine deutlich genauere Besucherprognose.", Cost = 18, Prerequisite = "marktforschung1" },
                new ResearchUpgradeTemplate { Key = "tag_freitag", Icon = "📅", Title = "Freitag erschließen", Description = "Erweitert die Dorlavo dauerhaft um den Freitag als zusätzlichen Festivaltag - mehr Zeitfenster für Bands, mehr Besucherpotenzial.", Cost = 15, Prerequisite = "" },
                new ResearchUpgradeTemplate { Key = "tag_sonntag", Icon = "📅", Title = "Sonntag erschließen", Description = "Erweitert die Dorlavo dauerhaft um den Sonntag als zusätzlichen Festivaltag - mehr Zeitfenster für Bands, mehr Besucherpotenzial.", Cost = 15, Prerequisite = "" },
                new ResearchUpgradeTemplate { Key = "presale_small", Icon = "🎫", Title = "Vorverkauf: Kleine Aktion", Description = "Schaltet die kleine Vorverkaufs-Aktion frei (50 Tickets · 15% Rabatt, einmal pro Jahr).", Cost = 12, Prerequisite = "" },
                new ResearchUpgradeTemplate { Key = "presale_medium", Icon = "🎫", Title = "Vorverkauf: Mittlere Aktion", Description = "Baut auf der kleinen Aktion auf - schaltet die mittlere Vorverkaufs-Aktion frei (150 Tickets · 20% Rabatt, einmal pro Jahr).", Cost = 18, Prerequisite = "presale_small" },
                new ResearchUpgradeTemplate { Key = "presale_large", Icon = "🎫", Title = "Vorverkauf: Große Aktion", Description = "Baut auf der mittleren Aktion auf - schaltet die große Vorverkaufs-Aktion frei (400 Tickets · 25% Rabatt, einmal pro Jahr).", Cost = 26, Prerequisite = "presale_medium" },
                new ResearchUpgradeTemplate { Key = "vip_small", Icon = "🌟", Title = "VIP-Pakete: Kleines Kontingent", Description = "Schaltet das kleine VIP-Kontingent frei (20 Pakete, 2,5x Ticketpreis, einmal pro Jahr). Setzt voraus, dass Tickets bereits im Vorverkauf laufen. Der VIP-Preis muss zum Festival passen und mindestens eine Band muss gebucht sein.", Cost = 14, Prerequisite = "presale_small" },
                new ResearchUpgradeTemplate { Key = "vip_medium", Icon = "🌟", Title = "VIP-Pakete: Mittleres Kontingent", Description = "Schaltet das mittlere VIP-Kontingent frei (50 Pakete, 2,2x Ticketpreis, einmal pro Jahr).", Cost = 20, Prerequisite = "vip_small" },
                new ResearchUpgradeTemplate { Key = "vip_large", Icon = "🌟", Title = "VIP-Pakete: Großes Kontingent", Description = "Schaltet das große VIP-Kontingent frei (100 Pakete, 2,0x Ticketpreis, einmal pro Jahr).", Cost = 28, Prerequisite = "vip_medium" }
            };
        }
    }
}
