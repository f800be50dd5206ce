/*
 * Applies the player's actions for the campsite, logistics upgrades, eco initiatives, crew,
 * volunteers, weather research and the medieval market to _gameData. Most methods follow the same
 * pattern. Checks that can refuse the action show a Ui.Message and return, and TrySpendTime is the
 * last gate. Only after it passes do budget, counters and flags change; the one exception is a
 * short size probe in SetMarketAreaSize that is undone at once. After a change, most methods set
 * the status line, refresh the main view and their own menu, and show purchase feedback. The
 * campsite and market size changes end in CheckTripleInfrastructure, which may unlock an
 * achievement.
 */
using System;
using System.Collections.Generic;

namespace ZalveTix
{
    public partial class GameCore
    {
        /// <summary>
        /// Sets a new campsite size and charges its full setup cost. The budget check and the
        /// deduction use the same rounded cost, so a budget of at least that cost cannot fall below
        /// zero on this path.
        /// </summary>
        internal void SetCampsiteSize(int size)
        {
            // Wie beim Parkplatz: dieselbe Größe wird abgelehnt, ein Wechsel kostet die volle Einrichtung erneut.
            if (size == _gameData.CampsiteSize)
            {
                Ui.Message("Diese Campingplatzgröße ist bereits aktiv!", null);
                return;
            }
            // The setup cost is scaled by the year modifier and rounded to whole euros with
            // Math.Round, which rounds exact halves to the even neighbour: 1250.5 becomes 1250 and
            // 1251.5 becomes 1252.
            int setupCost = (int)Math.Round(GetCampsiteSetupCost(size) * GetYearModifierCampsiteCostMultiplier());
            if (_gameData.Budget < setupCost)
            {
                Ui.Message("Zu wenig Budget für diese Campingplatzgröße!", null);
                return;
            }
            // The time check comes after the budget check, so a refusal for money never reaches
            // it. If it returns false, the method leaves before budget or size change.
            if (!TrySpendTime(5))
            {
                return;
            }

            // Budget, size and the infrastructure total change together, so
            // TotalSpentInfrastruktur grows by exactly the cost that was deducted.
            _gameData.Budget -= setupCost;
            _gameData.CampsiteSize = size;
            _gameData.TotalSpentInfrastruktur += setupCost;
            // Runs after the new size is stored, so switching the campsite to 2 here can complete
            // the triple.
            CheckTripleInfrastructure();
            Ui.SetStatus(" Campingplatz eingerichtet! Kosten: " + setupCost.ToString() + " € abgezogen.");
            Ui.RefreshMain();
            Ui.RefreshMenu("Campsite");
            // The feedback finds its button by name, while the comfort and upgrade purchases
            // receive the clicked button object from the caller.
            Ui.PurchaseFeedback("btnSetCampsiteSize", "✔ Eingerichtet", Theme.Success);
        }

        /// <summary>
        /// Buys one comfort item; a CampsiteSize below zero means no size has been chosen yet. The
        /// item string picks the counter: 'toilet', 'dixi' and 'showertent' map to their own
        /// counters, and any other value increments CampsiteShowerTrailers.
        /// </summary>
        internal void BuyCampsiteComfort(string item, int cost, object sourceButton)
        {
            if (_gameData.CampsiteSize < 0)
            {
                Ui.Message("Legt zuerst eine Platzgröße fest, bevor ihr Komfort-Ausstattung kauft!", null);
                return;
            }
            if (_gameData.Budget < cost)
            {
                Ui.Message("Zu wenig Budget für diese Ausstattung!", null);
                return;
            }
            if (!TrySpendTime(1))
            {
                return;
            }

            // The comfort score is read before and after the counter changes, so the feedback
            // shows this purchase's gain: a score going from 62 to 70 shows '+8 Komfort'.
            int scoreBefore = GetCampsiteComfortScore();
            _gameData.Budget -= cost;
            if (item == "toilet") _gameData.CampsiteToiletTrailers++;
            else if (item == "dixi") _gameData.CampsiteDixiCount++;
            else if (item == "showertent") _gameData.CampsiteShowerTents++;
            else _gameData.CampsiteShowerTrailers++;
            _gameData.TotalSpentInfrastruktur += cost;
            int score = GetCampsiteComfortScore();
            // Ab 80 Punkten heißt der Platz "Luxus-Camp".
            if (score >= 80)
            {
                // This is reached on every purchase that leaves the score at 80 or more, not only
                // on the one that crosses the threshold.
                UnlockAchievement("campsite_deluxe");
            }
            Ui.SetStatus(" Komfort-Ausstattung für den Campingplatz gekauft!");
            Ui.RefreshMain();
            Ui.RefreshMenu("Campsite");
            Ui.PurchaseFeedback(sourceButton, "+" + (score - scoreBefore).ToString() + " Komfort", Theme.Success);
        }

        /// <summary>
        /// A shared paid upgrade. The caller passes the level field and its matching spending total
        /// by reference, so one method serves several logistics upgrades. Both are changed in the
        /// caller's storage, while the cost always comes out of _gameData.Budget. No maximum level
        /// is checked here.
        /// </summary>
        internal void BuyUpgrade(ref int level, int cost, string message, ref int totalSpent, object sourceButton)
        {
            if (_gameData.Budget < cost)
            {
                Ui.Message("Zu wenig Budget für dieses Upgrade!", null);
                return;
            }
            if (!TrySpendTime(5))
            {
                return;
            }

            _gameData.Budget -= cost;
            level++;
            totalSpent += cost;
            Ui.SetStatus(" " + message);
            Ui.RefreshMain();
            Ui.RefreshMenu("Logistics");
            // The feedback shows the level after the increment, so an upgrade from level 2 shows
            // 'Stufe 3'.
            Ui.PurchaseFeedback(sourceButton, "Stufe " + level.ToString(), Theme.Success);
        }

        /// <summary>
        /// The key maps to one flag: 'cups' to EcoCups, 'green' to EcoGreenEnergy, and any other
        /// key to EcoTravelSupport. The flag tested for 'already active' is therefore the same one
        /// that is set later.
        /// </summary>
        internal void BuyEcoInitiative(string key, int cost, object sourceButton)
        {
            bool active = key == "cups" ? _gameData.EcoCups : key == "green" ? _gameData.EcoGreenEnergy : _gameData.EcoTravelSupport;
            if (active)
            {
                Ui.Message("Diese Initiative ist für dieses Jahr bereits aktiv!", null);
                return;
            }
            if (_gameData.Budget < cost)
            {
                Ui.Message("Zu wenig Budget für diese Initiative!", null);
                return;
            }
            if (!TrySpendTime(3))
            {
                return;
            }

            // Der Ruf-Bonus wird erst am Festivalabend gutgeschrieben, nicht beim Kauf.
            _gameData.Budget -= cost;
            if (key == "cups") _gameData.EcoCups = true;
            else if (key == "green") _gameData.EcoGreenEnergy = true;
            else _gameData.EcoTravelSupport = true;
            _gameData.TotalSpentInfrastruktur += cost;
            // Checked after the new flag is set, so buying the last missing initiative unlocks the
            // achievement in the same call.
            if (_gameData.EcoCups && _gameData.EcoGreenEnergy && _gameData.EcoTravelSupport)
            {
                UnlockAchievement("eco_friendly");
            }
            Ui.SetStatus(" Nachhaltigkeits-Initiative gestartet!");
            Ui.RefreshMain();
            Ui.RefreshMenu("Logistics");
            Ui.PurchaseFeedback(sourceButton, "Aktiv", Theme.Success);
        }

        /// <summary>
        /// Raises one crew role by a single level, up to 3, and only once per month through
        /// CrewTrainingActionTakenThisMonth. 'agent' maps to BookingAgentLevel, 'sound' to
        /// SoundTechLevel, and any other role to PRManagerLevel.
        /// </summary>
        internal void UpgradeCrew(string role)
        {
            // The level is read once, before the increment, and cost and texts refer to it. At
            // level 1 the cost is GetCrewUpgradeCost(1) and both the status and the feedback say
            // 'Stufe 2'.
            int level = GetCrewLevelForRole(role);
            if (level >= 3)
            {
                Ui.Message("Diese Stelle ist bereits auf der Höchststufe!", null);
                return;
            }
            // The monthly limit is tested after the level cap, so a role that is already maxed
            // reports the cap even when this month's training is used up.
            if (_gameData.CrewTrainingActionTakenThisMonth)
            {
                Ui.Message("Diesen Monat wurde bereits ein Crew-Training durchgeführt - pro Monat ist nur eines möglich!", null);
                return;
            }
            int cost = GetCrewUpgradeCost(level);
            if (_gameData.Budget < cost)
            {
                Ui.Message("Zu wenig Budget für dieses Crew-Training!", null);
                return;
            }
            if (!TrySpendTime(5))
            {
                return;
            }

            _gameData.Budget -= cost;
            if (role == "agent") _gameData.BookingAgentLevel++;
            else if (role == "sound") _gameData.SoundTechLevel++;
            else _gameData.PRManagerLevel++;
            // The monthly flag is set only after a successful training, so refused attempts leave
            // the month's training available.
            _gameData.CrewTrainingActionTakenThisMonth = true;
            if (_gameData.BookingAgentLevel == 3 && _gameData.SoundTechLevel == 3 && _gameData.PRManagerLevel == 3)
            {
                UnlockAchievement("crew_maxed");
            }
            Ui.SetStatus(" Crew aufgewertet: jetzt Stufe " + (level + 1).ToString() + "!");
            Ui.RefreshMain();
            Ui.RefreshMenu("Crew");
            // Die Aufwerten-Buttons sind nicht registriert - die Rückmeldung erscheint in der Bildmitte.
            Ui.PurchaseFeedback(null, "Stufe " + (level + 1).ToString(), Theme.Success);
        }

        /// <summary>
        /// Recruiting costs no budget, only two time units. The limit comes from GetMaxVolunteers,
        /// and a limit of 0 gets the reputation hint instead of the general message.
        /// </summary>
        internal void RecruitVolunteer()
        {
            int max = GetMaxVolunteers();
            // The test is >= rather than ==, so a count already above the current maximum is
            // refused as well, for example 5 volunteers against a maximum of 3.
            if (_gameData.VolunteerCount >= max)
            {
                Ui.Message(max == 0 ? "Euer Ruf ist noch zu niedrig - Freiwillige melden sich erst ab 20 Ruf!" : "Mehr Freiwillige finden sich bei eurem Ruf derzeit nicht!", null);
                return;
            }
            if (!TrySpendTime(2))
            {
                return;
            }

            _gameData.VolunteerCount++;
            Ui.SetStatus(" Ein neuer freiwilliger Helfer ist dabei!");
            Ui.RefreshMain();
            Ui.RefreshMenu("Crew");
            Ui.PurchaseFeedback("btnRecruitVolunteer", "+1", Theme.Success);
        }

        /// <summary>
        /// Spends 8 research points on a weather tendency, at most once per year. The research
        /// 'marktforschung1' is required, and 'marktforschung2' adds a visitor forecast to the
        /// result.
        /// </summary>
        internal void RunMarketTrendAnalysis()
        {
            if (!HasResearchUpgrade("marktforschung1"))
            {
                Ui.Message("Die Wetteranalyse benötigt zuerst die Forschung 'Wetterbeobachtung'!", null);
                return;
            }
            if (_gameData.MarketResearchDoneThisYear)
            {
                Ui.Message("Die Wetteranalyse wurde für dieses Jahr bereits durchgeführt!", null);
                return;
            }
            if (_gameData.ResearchPoints < 8)
            {
                Ui.Message("Nicht genug Forschungspunkte!", null);
                return;
            }
            if (!TrySpendTime(3))
            {
                return;
            }

            // Points and the yearly flag change only after the time check has passed, so a refusal
            // at any gate costs nothing.
            _gameData.ResearchPoints -= 8;
            _gameData.MarketResearchDoneThisYear = true;
            // Die Tendenz verschiebt später den Wetterwurf (RollDayWeather) leicht in ihre Richtung.
            int roll = _random.Next(3);
            // _random.Next(3) returns 0, 1 or 2 with equal chance, mapped to 'gut', 'normal' and
            // 'schlecht'. The stored word and the displayed text come from the same roll.
            _gameData.MarketResearchWeatherTendency = roll == 0 ? "gut" : roll == 1 ? "normal" : "schlecht";
            string text = roll == 0 ? "Tendenz: gutes Festivalwetter - Sonnenschein wird wahrscheinlicher."
                : roll == 1 ? "Tendenz: durchschnittliches Festivalwetter - keine klare Richtung erkennbar."
                : "Tendenz: schlechtes Festivalwetter - Regen und Sturm werden wahrscheinlicher.";
            if (HasResearchUpgrade("marktforschung2"))
            {
                // N0 formats the forecast with the current culture's thousands separator and no
                // decimals.
                text += "\nBesucherprognose: ca. " + CalculateExpectedVisitors().ToString("N0") + " Gäste.";
            }
            // The result text is kept only in this label, while the tendency word is what stays in
            // _gameData.
            Ui.SetText("lblResearchTrendResult", text);
            Ui.SetStatus(" Wetteranalyse abgeschlossen!");
            Ui.RefreshMain();
            Ui.RefreshMenu("Research");
            Ui.PurchaseFeedback("btnMarketTrendAnalysis", "✔ Analysiert", Theme.Success);
        }

        /// <summary>
        /// Changes the market area size but refuses any size whose capacity is below the space
        /// already taken by stalls and decorations.
        /// </summary>
        internal void SetMarketAreaSize(int size)
        {
            if (size == _gameData.MarketAreaSize)
            {
                Ui.Message("Diese Marktflächengröße ist bereits aktiv!", null);
                return;
            }
            // Die Kapazität der neuen Größe wird probeweise abgefragt: Verkleinern darf gebuchte Stände nicht verdrängen.
            int oldSize = _gameData.MarketAreaSize;
            // GetMarketAreaCapacity reads the size from _gameData. The new size is therefore set,
            // its capacity read, and the old size restored before any refusal can return, so a
            // refused change leaves MarketAreaSize untouched. With 7 units in use and a new
            // capacity of 6, the change is refused.
            _gameData.MarketAreaSize = size;
            int newCapacity = GetMarketAreaCapacity();
            _gameData.MarketAreaSize = oldSize;
            if (GetUsedMarketSpace() > newCapacity)
            {
                Ui.Message("Stände und Dekoration belegen mehr Fläche, als diese Marktfläche bietet! Entfernt zuerst einige Einträge.", null);
                return;
            }
            // Unlike the campsite cost, this setup cost is not scaled by a year modifier.
            int setupCost = GetMarketAreaSetupCost(size);
            if (_gameData.Budget < setupCost)
            {
                Ui.Message("Zu wenig Budget für diese Marktflächengröße!", null);
                return;
            }
            if (!TrySpendTime(5))
            {
                return;
            }

            _gameData.Budget -= setupCost;
            _gameData.MarketAreaSize = size;
            _gameData.TotalSpentInfrastruktur += setupCost;
            CheckTripleInfrastructure();
            Ui.SetStatus(" Marktfläche eingerichtet! Kosten: " + setupCost.ToString() + " € abgezogen.");
            Ui.RefreshMain();
            Ui.RefreshMenu("Market");
            Ui.PurchaseFeedback("btnSetMarketAreaSize", "✔ Eingerichtet", Theme.Success);
        }

        /// <summary>
        /// Asks for one trader offer per month, and only one offer can wait at a time in
        /// _pendingMarketOffer.
        /// </summary>
        internal void RequestNewMarketOffer()
        {
            if (_pendingMarketOffer != null)
            {
                Ui.Message("Es liegt noch eine offene Anfrage vor - nehmt sie an oder lehnt sie ab!", null);
                return;
            }
            if (_gameData.MarketOfferRequestedThisMonth)
            {
                Ui.Message("Diesen Monat wurde bereits eine Händler-Anfrage eingeholt - nächsten Monat wieder möglich!", null);
                return;
            }
            if (_gameData.MarketAreaSize < 0)
            {
                Ui.Message("Legt zuerst eine Marktflächengröße fest, bevor ihr Händler anfragt!", null);
                return;
            }
            if (!TrySpendTime(3))
            {
                return;
            }

            // Nur Stände, für die der Ruf reicht, die noch nicht gebucht sind und deren Sperre nach einem schlechten Abend abgelaufen ist.
            int month = GetAbsoluteMonth();
            // A template must pass three tests: its MinReputation is reached, no booked stall has
            // the same name, and any cooldown has run out. Only lockedUntil > month blocks, so a
            // stall locked until month 14 can be offered again in month 14.
            List<MarketStallTemplate> candidates = new List<MarketStallTemplate>();
            foreach (MarketStallTemplate template in GetMarketStallTemplatePool())
            {
                int lockedUntil;
                if (template.MinReputation <= _gameData.Reputation
                    && !_gameData.BookedMarketStalls.Exists(stall => stall.Name == template.Name)
                    && !(_gameData.MarketStallCooldownUntil.TryGetValue(template.Name, out lockedUntil) && lockedUntil > month))
                {
                    candidates.Add(template);
                }
            }
            // The monthly flag is set even when no candidate is found, so an empty search also
            // uses up this month's request.
            _gameData.MarketOfferRequestedThisMonth = true;
            if (candidates.Count == 0)
            {
                Ui.Message("Diesen Monat hat sich kein weiterer Händler gemeldet - versucht es nächsten Monat wieder.", null);
            }
            else
            {
                // Every candidate has the same chance; the offer is only stored as pending here
                // and is not yet booked.
                _pendingMarketOffer = candidates[_random.Next(candidates.Count)];
                Ui.SetStatus(" Neue Händler-Anfrage: " + _pendingMarketOffer.Name + "!");
            }
            // Budget and counters do not change here, so only the market menu is refreshed and no
            // purchase feedback is shown.
            Ui.RefreshMenu("Market");
        }

        /// <summary>
        /// Places a decoration chosen by its index in GetMarketDecorationTemplatePool, so the index
        /// must be valid for that list. The new item's size counts against capacity: 5 used plus a
        /// size of 2 is refused at capacity 6 and fits at capacity 7.
        /// </summary>
        internal void PlaceMarketDecoration(int templateIndex)
        {
            MarketDecorationTemplate decoration = GetMarketDecorationTemplatePool()[templateIndex];
            if (GetUsedMarketSpace() + decoration.Size > GetMarketAreaCapacity())
            {
                Ui.Message("Nicht genug freie Fläche für diese Dekoration! Entfernt einen anderen Eintrag oder erweitert die Marktfläche.", null);
                return;
            }
            if (_gameData.Budget < decoration.Cost)
            {
                Ui.Message("Zu wenig Budget für diese Dekoration!", null);
                return;
            }
            if (!TrySpendTime(2))
            {
                return;
            }

            // Ohne gespeicherte Position ordnet der 3D-Markt die Dekoration selbst an.
            _gameData.Budget -= decoration.Cost;
            // The placed entry gets its own copies of name, size and mood bonus from the template,
            // and no position is stored with it.
            _gameData.PlacedMarketDecorations.Add(new MarketDecoration { Name = decoration.Name, Size = decoration.Size, MoodBonus = decoration.MoodBonus });
            _gameData.TotalSpentInfrastruktur += decoration.Cost;
            Ui.SetStatus(" " + decoration.Name + " auf dem Mittelaltermarkt aufgestellt!");
            Ui.RefreshMain();
            Ui.RefreshMenu("Market");
            Ui.PurchaseFeedback("btnPlaceMarketDecoration", "✔ Aufgestellt", Theme.Success);
        }

        // Rundum-Ausbau: Campingplatz, Parkplatz und Markt zugleich auf der größten Stufe.
        private void CheckTripleInfrastructure()
        {
            // Called after the campsite and market size changes in this file, and the test runs
            // again on every such call.
            if (_gameData.CampsiteSize == 2 && _gameData.ParkingLotSize == 2 && _gameData.MarketAreaSize == 2)
            {
                UnlockAchievement("triple_infrastructure");
            }
        }
    }
}
