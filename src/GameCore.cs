/*
 * Carries out the player's management actions for the festival game and moves the calendar on.
 * Most purchases check their limits and budget first, then call TrySpendTime to take hours from
 * the weekly planning budget, and change the shared game data only if that succeeds; afterwards
 * they unlock achievements and ask the UI to refresh. AdvanceWeek resets those hours and calls the
 * monthly step after week four. The class also builds short sine-tone WAV clips, caching one per
 * kind, and reads AES-encrypted entries from a pak archive through an index. It also runs the
 * interview and festival-night sequences, whose state lives in fields that the start methods reset
 * and later calls read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ZalveTix;

public partial class GameCore
{
	// ============================================================
	// Kauf-/Aktions-Methoden (Marketing, VIP, Merch, mittelalterliche Gastro)
	// ============================================================

	internal void BuyMarketingCampaign(int cost, int baseGain, string name, string categoryKey, string categoryLabel, object sourceButton)
	{
		// Pro Monat nur ein Kampagnen-Eintrag aus der jeweiligen Kategorie möglich.
		bool alreadyUsed = categoryKey == "local" ? _gameData.LocalMarketingDoneThisMonth
			: categoryKey == "national" ? _gameData.NationalMarketingDoneThisMonth
			: _gameData.InternationalMarketingDoneThisMonth;
		// Each of the three categories has its own monthly flag. Any key other than local or
		// national falls through to the international flag, awareness value and flag update below.
		if (alreadyUsed)
		{
			Ui.Message("In diesem Monat wurde bereits eine " + categoryLabel + " Kampagne gebucht - versucht es nächsten Monat erneut!", null);
			return;
		}

		// The year modifier scales the listed price before the budget check, so the check and the
		// deduction use the same rounded amount. For example, cost 1000 with a multiplier of 1.2
		// gives 1200.
		int actualCost = (int)Math.Round(cost * GetYearModifierMarketingCostMultiplier());
		if (_gameData.Budget >= actualCost)
		{
			// Time is requested only after the budget check passes, and money is deducted only
			// after time is granted. A refused time request therefore leaves budget and awareness
			// unchanged; TrySpendTime shows its own message.
			if (!TrySpendTime(4))
			{
				return;
			}

			_gameData.Budget -= actualCost;
			int currentAwareness = categoryKey == "local" ? _gameData.LocalAwareness
				: categoryKey == "national" ? _gameData.NationalAwareness
				: _gameData.InternationalAwareness;
			// The effect factor is 0.5, plus reputation as a fraction of 100, plus 0.1 per PR
			// manager level, times the perk and year multipliers. With reputation 50, PR level 2
			// and both multipliers at 1, it is 0.5 + 0.5 + 0.2 = 1.2.
			double reputationFactor = (0.5 + _gameData.Reputation / 100.0 + _gameData.PRManagerLevel * 0.1) * PerkMarketingEffectMultiplier() * GetYearModifierMarketingEffectMultiplier();
			// Diminishing returns: Je mehr Bekanntheit bereits vorhanden ist, desto kleiner fällt jede weitere
			// Steigerung aus.
			double diminishingFactor = 60.0 / (60.0 + currentAwareness);
			// The gain is at least 1, even when the factors push it toward zero. Example: baseGain
			// 10, factor 1.2 and current awareness 60 give a diminishing factor of 60/120 = 0.5,
			// so 10 × 1.2 × 0.5 = 6.
			int gain = Math.Max(1, (int)Math.Round(baseGain * reputationFactor * diminishingFactor));
			if (categoryKey == "local")
			{
				_gameData.LocalAwareness += gain;
			}
			else if (categoryKey == "national")
			{
				_gameData.NationalAwareness += gain;
			}
			else
			{
				_gameData.InternationalAwareness += gain;
			}
			_gameData.TotalSpentMarketing += actualCost;
			// The general monthly marketing flag is set for any category, in addition to the
			// per-category flag that the opening check reads.
			_gameData.MarketingActionTakenThisMonth = true;
			if (categoryKey == "local")
			{
				_gameData.LocalMarketingDoneThisMonth = true;
			}
			else if (categoryKey == "national")
			{
				_gameData.NationalMarketingDoneThisMonth = true;
			}
			else
			{
				_gameData.InternationalMarketingDoneThisMonth = true;
			}
			Ui.SetStatus(" Kampagne \"" + name + "\" gestartet! +" + gain.ToString() + " " + categoryLabel + " Bekanntheit.");
			Ui.RefreshMain();
			Ui.RefreshMenu("Marketing");
			Ui.PurchaseFeedback(sourceButton, "+" + gain.ToString() + " 📈", Theme.Success);
		}
		else
		{
			Ui.Message("Zu wenig Budget!", null);
		}
	}

	internal void SellVIPBatch(int batchSize, decimal priceMultiplier, string sizeKey, object sourceButton)
	{
		// Sales close after month 9. The checks run in a fixed order, so the first failing reason
		// is the one shown, and no time or budget is touched until all of them pass.
		if (_gameData.CurrentMonth > 9)
		{
			Ui.Message("VIP-Pakete können für dieses Jahr nicht mehr verkauft werden!", null);
			return;
		}

		if (_gameData.FestivalCancelledThisYear)
		{
			Ui.Message("Das Festival ist bereits abgesagt - kein VIP-Verkauf möglich!", null);
			return;
		}
		if (_gameData.VIPActionDoneThisYear)
		{
			Ui.Message("Für dieses Jahr wurde bereits ein VIP-Kontingent verkauft - pro Jahr ist nur ein einziges Kontingent verfügbar!", null);
			return;
		}
		if (!IsVipBatchResearched(sizeKey))
		{
			Ui.Message("Dieses VIP-Kontingent ist noch nicht erforscht - schalte es zuerst im Forschungsbaum frei!", null);
			return;
		}
		if (_gameData.BookedBandsList.Count < 1)
		{
			Ui.Message("Ohne gebuchte Band gibt es nichts, was ein VIP-Paket rechtfertigt - bucht zuerst mindestens eine Band ins Line-up.", null);
			return;
		}
		// Below a demand factor of 0.25 the sale is refused. The message shows the current and the
		// fair package price, both truncated to whole euros.
		double demand = VipDemandFactor();
		if (demand < 0.25)
		{
			Ui.Message("Der VIP-Preis ist für euer Festival nicht gerechtfertigt: " + ((int)VipPackagePrice(priceMultiplier)).ToString() + " € pro Paket, passend wären etwa " + ((int)VipFairPackagePrice(priceMultiplier)).ToString() + " €. Senkt den Ticketpreis oder baut Bekanntheit und Line-up aus.", null);
			return;
		}
		if (!TrySpendTime(4))
		{
			return;
		}

		// The fill ratio is random in [0.65, 1.0). Packages sold = batch × fill × demand, rounded
		// and at least 1. For example, batch 40, fill 0.8 and demand 0.5 give 16 packages.
		double fillRatio = 0.65 + _random.NextDouble() * 0.35;
		int packagesSold = Math.Max(1, (int)Math.Round(batchSize * fillRatio * demand));
		// The package price is the ticket price times the batch multiplier. Revenue goes into the
		// budget truncated to int, while the decimal total is added to VIPRevenueCollected.
		decimal packagePrice = _gameData.TicketPrice * priceMultiplier;
		decimal revenue = packagesSold * packagePrice;
		_gameData.Budget += (int)revenue;
		_gameData.VIPPackagesSold += packagesSold;
		_gameData.VIPRevenueCollected += revenue;
		_gameData.VIPActionDoneThisYear = true;
		// VIPPackagesSold accumulates, and it is compared with 50 after this sale has been added.
		if (_gameData.VIPPackagesSold >= 50)
		{
			UnlockAchievement("vip_icon");
		}
		bool partlySold = packagesSold < batchSize;
		string soldDetails = partlySold
			? string.Format(" ({0} von {1} angebotenen Paketen fanden Abnehmer)", packagesSold, batchSize)
			: " (komplett ausverkauft!)";
		Ui.SetStatus(" VIP-Pakete: " + packagesSold.ToString() + " Stück für " + ((int)revenue).ToString() + " € verkauft." + soldDetails);
		Ui.RefreshMain();
		Ui.RefreshMenu("Merch");
		Ui.PurchaseFeedback(sourceButton, "+" + ((int)revenue).ToString() + " €", Theme.Success);
		Ui.CoinRain(sourceButton);
	}

	internal void BuyMerchStock(string product, int qty, object sourceButton)
	{
		// Quantity must be between 1 and 999,999, and stock per product is capped at 99,999,999.
		// The sum is taken as long, so a large stock plus qty cannot overflow int before the
		// comparison.
		if (qty < 1 || qty > 999999)
		{
			Ui.Message("Bitte eine Stückzahl zwischen 1 und 999.999 wählen.", null);
			return;
		}
		if (_gameData.CurrentMonth > 9)
		{
			Ui.Message("Nach dem Festival-Zeitraum lohnt sich kein Wareneinkauf mehr.", null);
			return;
		}
		if ((long)GetMerchStock(product) + qty > 99_999_999L)
		{
			Ui.Message("Das Lager kann nicht mehr als 99.999.999 Stück pro Produkt aufnehmen.", null);
			return;
		}

		// MerchPurchaseCost returns a long, and it is compared with the budget before any time is
		// spent.
		long cost = MerchPurchaseCost(product, qty);
		if (cost > _gameData.Budget)
		{
			Ui.Message($"Zu wenig Budget! Der Einkauf kostet {cost:N0} €.", null);
			return;
		}
		if (!TrySpendTime(2))
		{
			return;
		}
		_gameData.Budget -= (int)cost;
		SetMerchStock(product, GetMerchStock(product) + qty);
		// Any product other than shirts or patches marks posters. The full-range achievement needs
		// all three flags; nothing here clears them.
		if (product == "shirts")
		{
			_gameData.MerchHasShirts = true;
		}
		else if (product == "patches")
		{
			_gameData.MerchHasPatches = true;
		}
		else
		{
			_gameData.MerchHasPosters = true;
		}
		if (_gameData.MerchHasShirts && _gameData.MerchHasPatches && _gameData.MerchHasPosters)
		{
			UnlockAchievement("merch_full_range");
		}
		Ui.SetStatus($" Wareneinkauf: {qty:N0} {MerchProductName(product)} für {cost:N0} € eingelagert.");
		Ui.RefreshMain();
		Ui.RefreshMenu("Merch");
		Ui.PurchaseFeedback(sourceButton, "-" + cost.ToString("N0") + " €", Theme.Gold);
	}

	internal void FinishInterview()
	{
		// The gains collected during the interview are applied now. Awareness is floored at 0 and
		// reputation is clamped to 0..100, so a negative total cannot push them below zero.
		_gameData.LocalAwareness = Math.Max(0, _gameData.LocalAwareness + _interviewLocalGain);
		_gameData.NationalAwareness = Math.Max(0, _gameData.NationalAwareness + _interviewNationalGain);
		_gameData.InternationalAwareness = Math.Max(0, _gameData.InternationalAwareness + _interviewInternationalGain);
		_gameData.Reputation = Math.Max(0, Math.Min(100, _gameData.Reputation + _interviewReputationGain));

		// Gute Interviews mit klarer Positivwirkung zählen als erfolgreicher Pressetermin.
		if (_interviewReputationGain >= 10)
		{
			UnlockAchievement("press_star");
		}

		// The {Name} placeholder goes to Ui.Message unchanged. The summary lists only nonzero
		// gains, with a plus sign on positive ones, such as "+5 lokale Bekanntheit".
		string summary = "Das Interview ist vorbei, {Name}! Gesamteffekt:\n\n";
		if (_interviewLocalGain != 0)
		{
			summary = summary + (_interviewLocalGain > 0 ? "+" : "") + _interviewLocalGain.ToString() + " lokale Bekanntheit\n";
		}
		if (_interviewNationalGain != 0)
		{
			summary = summary + (_interviewNationalGain > 0 ? "+" : "") + _interviewNationalGain.ToString() + " nationale Bekanntheit\n";
		}
		if (_interviewInternationalGain != 0)
		{
			summary = summary + (_interviewInternationalGain > 0 ? "+" : "") + _interviewInternationalGain.ToString() + " internationale Bekanntheit\n";
		}
		if (_interviewReputationGain != 0)
		{
			summary = summary + (_interviewReputationGain > 0 ? "+" : "") + _interviewReputationGain.ToString() + " Reputation\n";
		}
		Ui.Message(summary, "Interview beendet");
		Ui.RefreshMain();
	}

	internal void SetParkingSize(int chosenSize)
	{
		// Choosing the size that is already active is refused before any cost. The full setup cost
		// of the new size is charged, with no credit for the previous size.
		if (chosenSize == _gameData.ParkingLotSize)
		{
			Ui.Message("Diese Parkplatzgröße ist bereits aktiv!", null);
			return;
		}
		int setupCost = GetParkingSetupCost(chosenSize);
		if (_gameData.Budget < setupCost)
		{
			Ui.Message("Zu wenig Budget für diese Parkplatzgröße!", null);
			return;
		}
		if (!TrySpendTime(5))
		{
			return;
		}

		_gameData.Budget -= setupCost;
		_gameData.ParkingLotSize = chosenSize;
		_gameData.TotalSpentInfrastruktur += setupCost;
		// The triple-infrastructure check runs after the new size and its spending are stored.
		CheckTripleInfrastructure();
		Ui.SetStatus(" Parkplatz eingerichtet! Kosten: " + setupCost.ToString() + " € abgezogen.");
		Ui.RefreshMain();
		Ui.RefreshMenu("Parking");
		Ui.PurchaseFeedback("btnSetParkingSize", "✔ Eingerichtet", Theme.Success);
	}

	internal void BuyParkingMarshals()
	{
		// A negative ParkingLotSize means no lot has been set up yet. Marshals cost a fixed 90 and
		// can be booked only while their flag is still false.
		if (_gameData.ParkingLotSize < 0)
		{
			Ui.Message("Legt zuerst eine Parkplatzgröße fest, bevor ihr Einweiser bucht!", null);
			return;
		}
		if (_gameData.ParkingHasTrafficMarshals)
		{
			Ui.Message("Einweiser sind für dieses Jahr bereits gebucht!", null);
			return;
		}
		const int cost = 90;
		if (_gameData.Budget < cost)
		{
			Ui.Message("Zu wenig Budget für Einweiser!", null);
			return;
		}
		if (!TrySpendTime(2))
		{
			return;
		}
		_gameData.Budget -= cost;
		_gameData.ParkingHasTrafficMarshals = true;
		_gameData.TotalSpentInfrastruktur += cost;
		Ui.SetStatus(" Einweiser gebucht - effektive Parkplatz-Kapazität steigt!");
		Ui.RefreshMain();
		Ui.RefreshMenu("Parking");
		Ui.PurchaseFeedback("btnToggleParkingMarshals", "✔ Gebucht", Theme.Success);
	}

	internal void PlaceResearchOrder()
	{
		// One order is allowed per month; it turns 300 budget and 6 hours into 8 research points.
		if (_gameData.ResearchOrderDoneThisMonth)
		{
			Ui.Message("In diesem Monat wurde bereits ein Forschungsauftrag vergeben!", null);
			return;
		}
		const int cost = 300;
		if (_gameData.Budget < cost)
		{
			Ui.Message("Zu wenig Budget für einen Forschungsauftrag!", null);
			return;
		}
		if (!TrySpendTime(6))
		{
			return;
		}

		_gameData.Budget -= cost;
		_gameData.ResearchPoints += 8;
		_gameData.ResearchOrderDoneThisMonth = true;
		Ui.SetStatus(" Forschungsauftrag vergeben: +8 Forschungspunkte!");
		Ui.RefreshMain();
		Ui.RefreshMenu("Research");
		Ui.PurchaseFeedback("btnResearchOrder", "+8 Punkte", Theme.Success);
	}

	internal void BuyResearchUpgrade(ResearchUpgradeTemplate template)
	{
		// A null template is ignored without a message. An empty or null prerequisite means there
		// is none; otherwise that key must already be unlocked.
		if (template == null)
		{
			return;
		}
		if (HasResearchUpgrade(template.Key))
		{
			Ui.Message("Diese Forschung ist bereits abgeschlossen!", null);
			return;
		}
		if (!string.IsNullOrEmpty(template.Prerequisite) && !HasResearchUpgrade(template.Prerequisite))
		{
			Ui.Message("Dafür muss zuerst die vorausgesetzte Forschung abgeschlossen sein!", null);
			return;
		}
		if (_gameData.ResearchPoints < template.Cost)
		{
			Ui.Message("Nicht genug Forschungspunkte!", null);
			return;
		}
		if (!TrySpendTime(6))
		{
			return;
		}

		_gameData.ResearchPoints -= template.Cost;
		_gameData.UnlockedResearchUpgrades.Add(template.Key);

		// Erfolgs-Prüfungen, die an ein bestimmtes Erforschungs-Ereignis gekoppelt sind.
		if (_gameData.UnlockedResearchUpgrades.Count >= GetResearchUpgradePool().Count)
		{
			UnlockAchievement("research_tree_complete");
		}
		// The festival-day count is read after the new key has been added, so an upgrade that
		// completes the third day unlocks the achievement in the same call.
		if (GetUnlockedFestivalDayNumbers().Count >= 3)
		{
			UnlockAchievement("all_days_unlocked");
		}

		Ui.SetStatus(" Forschung abgeschlossen: " + template.Title + "!");
		Ui.RefreshMain();
		Ui.RefreshMenu("Research");
		Ui.RefreshPart("FireDepartmentButton");
		Ui.PurchaseFeedback("btnBuyResearchUpgrade", "✔ Erforscht", Theme.Success);
	}

	internal void UnlockAchievement(string key)
	{
		// Unlocking is idempotent: a known key returns early. A key with no definition in
		// AllAchievements is ignored without being recorded, so only defined keys reach the set
		// and the UI notification.
		if (_unlockedAchievements.Contains(key))
		{
			return;
		}
		AchievementDef definition = null;
		foreach (AchievementDef candidate in AllAchievements)
		{
			if (candidate.Key == key)
			{
				definition = candidate;
				break;
			}
		}
		if (definition == null)
		{
			return;
		}
		_unlockedAchievements.Add(key);
		Ui.AchievementUnlocked(definition.Icon, definition.Title, definition.Description);
	}

	// ============================================================
	// Neue Geldfluss-Aktionen (Charity, fixe Sponsoren, Jahres-Ereignis)
	// ============================================================

	internal void DonateCharity(int cost, int reputationGain, int neighborGain, object btn)
	{
		// A donation is allowed only once per year; the monthly flag below is the same one that
		// FinalizeSponsorClaim sets.
		if (_gameData.CharityDonatedThisYear)
		{
			Ui.Message("Bereits in diesem Jahr gespendet!", null);
			return;
		}
		// Gemeinsame Monatsbeschränkung für Charity und Sponsorenangebote - pro Monat ist nur eine einzige Aktion möglich.
		if (_gameData.SponsorActionTakenThisMonth)
		{
			Ui.Message("Diesen Monat wurde bereits ein Sponsoren-/Charity-Abschluss getätigt - pro Monat ist nur eine einzige Aktion möglich!", null);
			return;
		}
		if (_gameData.Budget < cost)
		{
			Ui.Message("Zu wenig Budget für diese Spende!", null);
			return;
		}
		if (!TrySpendTime(2))
		{
			return;
		}
		_gameData.Budget -= cost;
		_gameData.CharityDonatedThisYear = true;
		_gameData.SponsorActionTakenThisMonth = true;
		// The lifetime donation count unlocks the achievement at 5. Reputation and neighbour
		// satisfaction are only capped at 100 here, not floored.
		_gameData.TotalCharityDonations++;
		if (_gameData.TotalCharityDonations >= 5)
		{
			UnlockAchievement("charity_regular");
		}
		_gameData.Reputation = Math.Min(100, _gameData.Reputation + reputationGain);
		_gameData.NeighborSatisfaction = Math.Min(100, _gameData.NeighborSatisfaction + neighborGain);
		Ui.SetStatus(" Spende ans Jugendzentrum Frankenwald überwiesen!");
		Ui.RefreshMain();
		Ui.RefreshPart("SponsorButtons");
		Ui.PurchaseFeedback(btn, "✔ Gespendet", Theme.Success);
		Ui.Message($"Die Spende ans Jugendzentrum Frankenwald kommt in der Gemeinde sehr gut an.\n\n+{reputationGain} Reputation, +{neighborGain} Anwohner-Zufriedenheit.", "Charity-Aktion");
	}

	internal void SetSponsorClaimed(string key, bool value)
	{
		// Any key not matched above sets the last sponsor flag. The sweep achievement is checked
		// only when a flag is being set to true, never when one is cleared.
		if (key == "lohngehalt")
		{
			_gameData.SponsorLohnGehaltClaimedThisYear = value;
		}
		else if (key == "wollhalla")
		{
			_gameData.SponsorWollhallaClaimedThisYear = value;
		}
		else if (key == "brauerei")
		{
			_gameData.SponsorBrauereiClaimedThisYear = value;
		}
		else if (key == "tourismus")
		{
			_gameData.SponsorTourismusClaimedThisYear = value;
		}
		else
		{
			_gameData.SponsorMetzgereiClaimedThisYear = value;
		}
		// Sind in diesem Jahr alle Sponsoren abgeschlossen, gibt es den Sweep-Erfolg.
		if (value && _gameData.SponsorLohnGehaltClaimedThisYear && _gameData.SponsorWollhallaClaimedThisYear
			&& _gameData.SponsorBrauereiClaimedThisYear && _gameData.SponsorTourismusClaimedThisYear && _gameData.SponsorMetzgereiClaimedThisYear)
		{
			UnlockAchievement("sponsor_sweep");
		}
	}

	internal void FinalizeSponsorClaim(string sponsorKey, int payout, string sponsorName, object btn, string narrative)
	{
		// Marks the sponsor as claimed, which may unlock the sweep, then pays out and sets the
		// shared monthly flag. Unlike the other actions, this method checks neither that flag nor
		// the time budget.
		SetSponsorClaimed(sponsorKey, true);
		_gameData.Budget += payout;
		_gameData.SponsorActionTakenThisMonth = true;
		// The button is disabled before the feedback text and coin animation are shown on it.
		Ui.SetEnabled(btn, false);
		Ui.RefreshMain();
		Ui.PurchaseFeedback(btn, "+" + payout.ToString() + " €", Theme.Success);
		Ui.CoinRain(btn);
		Ui.Message(narrative + "\n\nErhalten: " + payout.ToString() + " €", "Sponsorenzusage - " + sponsorName);
	}


	internal void RollYearModifier()
	{
		// One modifier is drawn uniformly from AllYearModifiers and its key is stored. The list
		// must not be empty, because indexing an empty list after Next(0) throws.
		YearModifierDef modifier = AllYearModifiers[_random.Next(AllYearModifiers.Count)];
		_gameData.ActiveYearModifierKey = modifier.Key;
		string bandNote = "";
		// Szenen-Boom: eine zufällige, noch nicht gebuchte Band erhält einen spürbaren Beziehungsschub.
		if (modifier.Key == "scene_buzz")
		{
			// Candidates are the bands of every tier whose names are not in BookedBandsList. If
			// none remain, no band is boosted and the note stays empty.
			List<List<BandInfo>> all = new List<List<BandInfo>> {GarageBands, SmallBands, MediumBands, LargeBands, HugeBands, RealBands};
			List<BandInfo> candidates = new List<BandInfo>();
			foreach (List<BandInfo> category in all)
			{
				foreach (BandInfo band in category)
				{
					if (!_gameData.BookedBandsList.Contains(band.Name))
					{
						candidates.Add(band);
					}
				}
			}
			if (candidates.Count > 0)
			{
				BandInfo pick = candidates[_random.Next(candidates.Count)];
				AdjustBandRelationship(pick.Name, 20);
				bandNote = "\n\nBetroffene Band: " + pick.Name + " (+20 Beziehung, macht eine Buchung dieses Jahr leichter).";
			}
		}
		Ui.Message(modifier.Icon + " " + modifier.Title + "\n\n" + modifier.Description + bandNote, "Jahres-Ereignis " + _gameData.CurrentYear.ToString());
	}
	// ============================================================
	// Zeit-Management (Woche/Monat) und Menü-Infrastruktur
	// ============================================================

	internal bool TrySpendTime(int hours)
	{
		// The request is all-or-nothing: it fails without booking any hours if it would exceed the
		// weekly budget. For example, with a budget of 40, 38 hours used plus 4 needed fails.
		if (_gameData.TimeHoursUsedThisWeek + hours > WeeklyTimeBudgetHours)
		{
			Ui.Message($"Dafür reicht die Zeit diese Woche nicht mehr ({_gameData.TimeHoursUsedThisWeek}/{WeeklyTimeBudgetHours} Std. bereits verplant, benötigt: {hours} Std.).\nGeht mit \"Nächste Woche\" weiter, um wieder {WeeklyTimeBudgetHours} frische Planungsstunden zu erhalten.", "Keine Zeit mehr diese Woche");
			return false;
		}
		// On success the hours are booked and the main view is refreshed before the caller changes
		// any game data. AdvanceWeek sets the counter back to zero.
		_gameData.TimeHoursUsedThisWeek += hours;
		Ui.RefreshMain();
		return true;
	}

	// ============================================================
	// Soundeffekte (kleine RIFF-WAVE-Sinustöne, gecacht) und Pak-Archiv
	// ============================================================

	internal byte[] BuildMultiToneWav(double[] frequencies, int noteDurationMs, double volume)
	{
		// The output is mono 16-bit PCM at 22,050 Hz, and every note gets the same number of
		// samples, at least one. A 90 ms note gives 22050 × 0.09 = 1984.5, truncated to 1984
		// samples.
		int sampleRate = 22050;
		int samplesPerNote = Math.Max(1, (int)(sampleRate * (noteDurationMs / 1000.0)));
		short[] samples = new short[samplesPerNote * frequencies.Length];
		for (int n = 0; n < frequencies.Length; n++)
		{
			double frequency = frequencies[n];
			for (int i = 0; i < samplesPerNote; i++)
			{
				double t = (double)i / sampleRate;
				// Kurzer Ein-/Ausblenden-Hüllkurvenverlauf gegen hörbare Knackser am Notenanfang/-ende.
				double envelope = Math.Sin(Math.PI * i / samplesPerNote);
				// The sine window rises from 0 to 1 at mid-note and falls back, so every note
				// starts silent. Volume is a fraction of full scale; 0.22 peaks near 0.22 × 32767
				// ≈ 7208.
				double value = Math.Sin(2 * Math.PI * frequency * t) * volume * envelope;
				// The cast to short truncates toward zero. With volume at most 1 the product stays
				// within the short range.
				samples[n * samplesPerNote + i] = (short)(value * short.MaxValue);
			}
		}

		using MemoryStream stream = new MemoryStream();
		using BinaryWriter writer = new BinaryWriter(stream);
		// The byte rate is the sample rate times 2 bytes for one 16-bit channel. The RIFF size is
		// 36 plus the data size: 4 bytes for the WAVE tag, 24 for the fmt chunk and 8 for the data
		// header.
		int byteRate = sampleRate * 2;
		int dataSize = samples.Length * 2;
		writer.Write(Encoding.ASCII.GetBytes("RIFF"));
		writer.Write(36 + dataSize);
		writer.Write(Encoding.ASCII.GetBytes("WAVE"));
		writer.Write(Encoding.ASCII.GetBytes("fmt "));
		// The fmt chunk holds size 16, format 1 (PCM), 1 channel, sample rate, byte rate, block
		// align 2 and 16 bits per sample. BinaryWriter writes little-endian values, as WAV
		// requires.
		writer.Write(16);
		writer.Write((short)1);
		writer.Write((short)1);
		writer.Write(sampleRate);
		writer.Write(byteRate);
		writer.Write((short)2);
		writer.Write((short)16);
		writer.Write(Encoding.ASCII.GetBytes("data"));
		writer.Write(dataSize);
		for (int i = 0; i < samples.Length; i++)
		{
			writer.Write(samples[i]);
		}
		// Flushing before ToArray makes sure every written byte is in the stream; the using
		// declarations dispose the writer and the stream when the method returns.
		writer.Flush();
		return stream.ToArray();
	}



	internal byte[] ReadPakEntry(string relativeName)
	{
		// Returns null if no pak path is set, if the name is not in the index, or if any exception
		// occurs while reading or decrypting; callers must handle null.
		if (_pakFilePath == null)
		{
			return null;
		}
		if (!_pakIndex.TryGetValue(relativeName, out PakIndexEntry entry))
		{
			return null;
		}
		try
		{
			using FileStream stream = new FileStream(_pakFilePath, FileMode.Open, FileAccess.Read);
			stream.Seek(entry.Offset, SeekOrigin.Begin);
			byte[] cipherBlob = new byte[entry.Length];
			int totalRead = 0;
			// Read may return fewer bytes than requested, so the loop keeps reading until the blob
			// is full. At an early end of file it stops and passes on whatever was read.
			while (totalRead < cipherBlob.Length)
			{
				int read = stream.Read(cipherBlob, totalRead, cipherBlob.Length - totalRead);
				if (read <= 0)
				{
					break;
				}
				totalRead += read;
			}
			return DecryptPakBlob(cipherBlob);
		}
		catch
		{
			return null;
		}
	}

	internal byte[] DecryptPakBlob(byte[] raw)
	{
		// Blob layout: the first 16 bytes are the IV, and the rest is AES-CBC ciphertext with
		// PKCS7 padding. A blob shorter than 16 bytes makes Array.Copy throw.
		byte[] iv = new byte[16];
		Array.Copy(raw, 0, iv, 0, 16);
		using Aes aes = Aes.Create();
		aes.Key = PakKeyBytes;
		aes.IV = iv;
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		using ICryptoTransform decryptor = aes.CreateDecryptor();
		using MemoryStream cipherStream = new MemoryStream(raw, 16, raw.Length - 16);
		using CryptoStream crypto = new CryptoStream(cipherStream, decryptor, CryptoStreamMode.Read);
		using MemoryStream output = new MemoryStream();
		// Copying through the CryptoStream decrypts the data and strips the padding. Corrupt data
		// can throw here, and ReadPakEntry turns that into null.
		crypto.CopyTo(output);
		return output.ToArray();
	}

	internal byte[] GetSoundEffectWav(string kind)
	{
		// Each clip is built once per kind and then reused. Unknown kinds get a 440 Hz tone, which
		// is still cached under their own kind string.
		if (_coreSoundCache.TryGetValue(kind, out byte[] cached))
		{
			return cached;
		}
		byte[] audio;
		switch (kind)
		{
			case "click":
				// The arguments are the frequencies in Hz, the length of each note in ms, and the
				// volume as a fraction of full scale.
				audio = BuildMultiToneWav(new double[] { 640.0 }, 55, 0.18);
				break;
			case "success":
				// C-Dur-Akkord aufsteigend - klare positive Rückmeldung.
				audio = BuildMultiToneWav(new double[] { 523.25, 659.25, 783.99 }, 90, 0.22);
				break;
			case "money":
				audio = BuildMultiToneWav(new double[] { 700.0, 940.0 }, 65, 0.20);
				break;
			case "negative":
				audio = BuildMultiToneWav(new double[] { 260.0, 180.0 }, 110, 0.24);
				break;
			case "achievement":
				// Ausführlicher Fanfaren-Jingle für einen freigeschalteten Erfolg.
				audio = BuildMultiToneWav(new double[] { 523.25, 659.25, 783.99, 1046.50 }, 85, 0.26);
				break;
			default:
				audio = BuildMultiToneWav(new double[] { 440.0 }, 60, 0.18);
				break;
		}
		_coreSoundCache[kind] = audio;
		return audio;
	}

	// ============================================================
	// Bandverhandlungs-Buchhaltung (Beziehungs-/Cooldown-/Aufschlags-Hilfsmethoden)
	// ============================================================

	internal int GetBandRelationship(string bandName)
	{
		// A band with no entry counts as relationship 0.
		return _gameData.BandRelationships.ContainsKey(bandName) ? _gameData.BandRelationships[bandName] : 0;
	}

	internal int GetBandNegotiationCooldownMonthsLeft(string bandName)
	{
		if (!_gameData.BandNegotiationCooldownUntil.ContainsKey(bandName))
		{
			return 0;
		}
		// The cooldown is stored as an absolute month number. Remaining months are that number
		// minus the current absolute month, floored at 0, so an expired entry reads as 0.
		int remaining = _gameData.BandNegotiationCooldownUntil[bandName] - GetAbsoluteMonth();
		return Math.Max(0, remaining);
	}

	internal void ApplyFailedNegotiationPenalty(string bandName)
	{
		// Die Band sucht sich ein paar Monate lang anderswo Gesprächspartner und ist bei erneutem Hinsetzen teurer.
		_gameData.BandNegotiationCooldownUntil[bandName] = GetAbsoluteMonth() + 2;
		// The cooldown ends two absolute months from now. The markup grows by 0.08 per failure,
		// capped at 0.25, so failures starting from 0 give 0.08, 0.16, 0.24 and then 0.25.
		double newMarkup = Math.Min(0.25, GetBandPriceMarkup(bandName) + 0.08);
		_gameData.BandPriceMarkup[bandName] = newMarkup;
	}

	internal string AwarenessLabelShort(string awarenessType)
	{
		switch (awarenessType)
		{
			case "local":
				return "Lokal";
			case "national":
				return "National";
			case "international":
				return "International";
			default:
				// Unknown types return an empty string.
				return "";
		}
	}

	// ============================================================
	// Bandverhandlung - Helfer (Suche nach BandInfo)
	// ============================================================

	internal BandInfo FindBandInfoByName(string name)
	{
		// Tiers are searched in a fixed order and the first band with exactly this name is
		// returned, or null if none matches. A null or empty name returns null at once.
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		List<List<BandInfo>> all = new List<List<BandInfo>> { GarageBands, SmallBands, MediumBands, LargeBands, HugeBands, RealBands };
		foreach (List<BandInfo> category in all)
		{
			foreach (BandInfo band in category)
			{
				if (band.Name == name)
				{
					return band;
				}
			}
		}
		return null;
	}

	// ============================================================
	// Mittelaltermarkt - Angebotsabschluss
	// ============================================================

	internal void AcceptMarketOffer()
	{
		if (_pendingMarketOffer == null)
		{
			Ui.Message("Es liegt gerade keine Anfrage vor - holt zuerst eine ein.", null);
			return;
		}
		int used = GetUsedMarketSpace();
		int capacity = GetMarketAreaCapacity();
		// For example, 8 units used plus a stand of size 3 against a capacity of 10 is refused.
		// The pending offer is kept, so it can still be accepted after space is freed.
		if (used + _pendingMarketOffer.Size > capacity)
		{
			Ui.Message("Nicht genug freie Fläche für diesen Stand! Kündigt einen anderen Stand oder erweitert die Marktfläche.", null);
			return;
		}
		// The offer's fields are copied into a new stall. MinReputation is not stored on the
		// stall; it is checked below before the offer is cleared.
		_gameData.BookedMarketStalls.Add(new MarketStall
		{
			Name = _pendingMarketOffer.Name,
			IsGastro = _pendingMarketOffer.IsGastro,
			IsDemonstration = _pendingMarketOffer.IsDemonstration,
			Size = _pendingMarketOffer.Size,
			DemonstrationCost = _pendingMarketOffer.DemonstrationCost,
			MoodBonus = _pendingMarketOffer.MoodBonus,
			ReputationBonus = _pendingMarketOffer.ReputationBonus,
		});

		// Der hochpreisige, exklusive Stand ist eine Erfolgs-relevante Prüfung für mittelalterlichen Markt-Aufbau.
		if (_pendingMarketOffer.MinReputation >= 55)
		{
			UnlockAchievement("market_elite_stall");
		}
		if (_pendingMarketOffer.IsDemonstration)
		{
			UnlockAchievement("market_demonstration");
		}

		Ui.SetStatus(" " + _pendingMarketOffer.Name + " hat einen Stand auf dem Mittelaltermarkt bezogen!");
		// The status text uses the offer's name before the pending offer is cleared, and clearing
		// it prevents the same offer from being accepted twice.
		_pendingMarketOffer = null;
		Ui.RefreshMain();
		Ui.RefreshMenu("Market");
		Ui.PurchaseFeedback("btnAcceptMarketOffer", "✔ Vertrag", Theme.Success);
	}

	internal void DeclineMarketOffer()
	{
		if (_pendingMarketOffer == null)
		{
			return;
		}
		// Declining only drops the pending offer, at no cost.
		_pendingMarketOffer = null;
		Ui.RefreshMenu("Market");
	}


	// ============================================================
	// Interview-Verfahren - drei zufällig gewählte Fragen
	// ============================================================

	internal void StartInterview()
	{
		List<InterviewQuestion> pool = GetInterviewQuestionPool();
		// Kürzlich gebrauchte Fragetexte herausfiltern, damit dieselben Inhalte nicht ständig
		// wiederkehren - falls weniger als drei frische Texte übrig sind, Sperre für diesen Durchlauf aufheben.
		List<InterviewQuestion> freshPool = new List<InterviewQuestion>();
		foreach (InterviewQuestion candidate in pool)
		{
			if (!_recentInterviewQuestionTexts.Contains(candidate.QuestionText))
			{
				freshPool.Add(candidate);
			}
		}
		if (freshPool.Count < 3)
		{
			freshPool = new List<InterviewQuestion>(pool);
		}
		_interviewQueue = new List<InterviewQuestion>();
		// Up to three distinct questions are picked at random, each removed from the pool once
		// chosen; a pool with fewer than three questions yields a shorter queue.
		for (int i = 0; i < 3 && freshPool.Count > 0; i++)
		{
			int pick = _random.Next(freshPool.Count);
			_interviewQueue.Add(freshPool[pick]);
			freshPool.RemoveAt(pick);
		}

		// Gewählte Texte in die Liste der kürzlich gebrauchten aufnehmen und diese auf die letzten sechs einkürzen.
		foreach (InterviewQuestion chosen in _interviewQueue)
		{
			_recentInterviewQuestionTexts.Add(chosen.QuestionText);
		}
		// Only the six newest texts are kept, dropping the oldest first. With three questions per
		// interview, these are normally the texts of the last two interviews.
		while (_recentInterviewQuestionTexts.Count > 6)
		{
			_recentInterviewQuestionTexts.RemoveAt(0);
		}

		// The index and all four gains are reset before the UI shows the first question;
		// FinishInterview later applies the gains that have accumulated.
		_interviewIndex = 0;
		_interviewLocalGain = 0;
		_interviewNationalGain = 0;
		_interviewInternationalGain = 0;
		_interviewReputationGain = 0;
		Ui.ShowInterview();
	}

	// ============================================================
	// Festivalnacht-Ablauf - wird Szene für Szene durchlaufen
	// ============================================================

	internal void StartFestivalNight(string pendingRandomEventText, string pendingRandomEventLogo)
	{
		_festivalNightSteps = BuildFestivalNightSteps();

		// The index starts at -1 because AdvanceFestivalNight increments before it shows a step,
		// so the call at the end shows step 0.
		_festivalNightStepIndex = -1;
		// Start mood is 50 plus half the distance of reputation from 50, clamped to 10..90 before
		// any bonuses. Reputation 80 gives 65, and reputation 0 gives 25.
		_festivalMood = Math.Max(10, Math.Min(90, 50 + (_gameData.Reputation - 50) / 2));
		_festivalMood = Math.Max(0, Math.Min(100, _festivalMood + PerkStartMoodBonus()));
		// Verkaufte VIP-Pakete heben die Grundstimmung - ein Punkt je zehn Pakete, gedeckelt.
		_festivalMood = Math.Max(0, Math.Min(100, _festivalMood + Math.Min(15, _gameData.VIPPackagesSold / 10)));
		// Mehrwegbecher kosten am Wochenende pauschal etwas Stimmung.
		if (_gameData.EcoCups)
		{
			_festivalMood = Math.Max(0, _festivalMood - 3);
		}
		// Der Komfort des Zeltplatzes wirkt sich auf die Startstimmung aus.
		if (_gameData.CampsiteSize >= 0)
		{
			// The comfort score is measured relative to 40, and a quarter of
			// the difference goes into mood. Integer division rounds this toward zero.
			int moodBonus = (GetCampsiteComfortScore() - 40) / 4;
			// Comfort 60 gives +5, and comfort 30 gives −10/4 = −2. The result is clamped to
			// 0..100.
			_festivalMood = Math.Max(0, Math.Min(100, _festivalMood + moodBonus));
		}
		_festivalCrewFatigue = 0;
		_nightPlanNeighborDelta = 0;
		ResetLiveNightState();
		// The neighbour agreement is set up before its delta is read, and the delta starts from
		// zero here, so a new night does not carry over the previous night's value.
		EnsureNeighborMeeting();
		_nightPlanNeighborDelta += NeighborAgreementDelta(out string neighborNote);
		if (!string.IsNullOrEmpty(neighborNote))
		{
			Ui.SetStatus(" " + neighborNote);
		}

		// Weather starts as a fresh array of four empty entries, with the rolled-day counter at 0.
		// Expected visitors and schedule tightness are computed once, at the start of the night.
		_dayWeather = new DayWeather[4];
		_currentRolledDay = 0;

		_festivalNightVisitors = CalculateExpectedVisitors();
		_festivalNightScheduleTight = IsScheduleTight();
		_festivalNightPendingRandomEventText = pendingRandomEventText;
		_festivalNightPendingRandomEventLogo = pendingRandomEventLogo;
		_nightHighlights = new List<NightHighlight>();
		ResetNightExtras();
		_recentNightProblemTitles.Clear();
		// The night screen is shown first, and then the first step is advanced into it.
		Ui.ShowFestivalNightScreen();
		AdvanceFestivalNight();
	}

	internal void AdvanceFestivalNight()
	{
		_festivalNightStepIndex++;
		// Once the index passes the last step, the night ends through the UI instead of showing a
		// step.
		if (_festivalNightStepIndex >= _festivalNightSteps.Count)
		{
			Ui.EndFestivalNight();
			return;
		}
		Ui.ShowNightStep(_festivalNightSteps[_festivalNightStepIndex]);
	}

	internal void ApplyNightChoice(NightChoice choice)
	{
		if (choice.IsCrewIntervention)
		{
			int crewLevel = GetCrewLevelForRole(choice.CrewRole);
			// The crew's chance of success is 0.35 plus 0.15 per level, capped at 0.85: level 2
			// gives 0.65 and level 4 reaches the cap. A miss switches to the failure outcome only
			// if one exists; otherwise the chosen option resolves normally.
			double hitChance = Math.Min(0.85, 0.35 + crewLevel * 0.15);
			if (_random.NextDouble() >= hitChance && choice.FailureOutcome != null)
			{
				Ui.ResolveNightChoice(choice.FailureOutcome);
				return;
			}
		}
		Ui.ResolveNightChoice(choice);
	}

	internal void CheckReputationPerkMilestones()
	{
		foreach (int milestone in PerkMilestones)
		{
			// Each milestone that is reached and not yet resolved is recorded before its choice
			// opens, so it is offered only once. Several milestones passed at the same time each
			// open a choice, in list order.
			if (_gameData.Reputation >= milestone && !_gameData.PerkMilestonesResolved.Contains(milestone))
			{
				_gameData.PerkMilestonesResolved.Add(milestone);
				Ui.OpenPerkChoice(milestone);
			}
		}
	}

	internal void AdvanceWeek()
	{
		// Der Startmonat Dezember 2025 hat keine Wochen - es geht direkt in den nächsten Monat.
		if (_gameData.CurrentYear == 2025 && _gameData.CurrentMonth == 12)
		{
			// The week counter and the hours are reset before the monthly step runs.
			_gameData.CurrentWeekInMonth = 1;
			_gameData.TimeHoursUsedThisWeek = 0;
			ProcessNextMonth();
			Ui.RefreshPart("NextMonthButtonLabel");
			return;
		}
		// Weeks 1 to 3 move on to the next week with fresh hours. Week 4 wraps back to week 1 and
		// runs the monthly step.
		if (_gameData.CurrentWeekInMonth < 4)
		{
			_gameData.CurrentWeekInMonth++;
			_gameData.TimeHoursUsedThisWeek = 0;
			Ui.SetStatus($" Woche {_gameData.CurrentWeekInMonth}/4 - {WeeklyTimeBudgetHours} frische Planungsstunden stehen bereit.");
			Ui.RefreshMain();
		}
		else
		{
			_gameData.CurrentWeekInMonth = 1;
			_gameData.TimeHoursUsedThisWeek = 0;
			ProcessNextMonth();
		}
		Ui.RefreshPart("NextMonthButtonLabel");
	}
}
