/*
 * Restores a saved game from the current save slot by reading one value per line, in a fixed
 * order, straight into the shared _gameData object. The first twenty-one values are required.
 * Every later field or block is read only while the reader has lines left, so a shorter save still
 * loads: later fields either keep their previous value or take the defaults assigned just before
 * their block. Several blocks depend on lists read earlier, such as star ratings, chronicle text,
 * goal results and market positions, which are matched to those lists by index. Any exception
 * while reading aborts the load, shows an error message and makes LoadGame return false.
 */
using System;
using System.Collections.Generic;

namespace ZalveTix;

public partial class GameCore
{
	/// <summary>
	/// Returns true when every read succeeds. Fields are assigned as they are parsed, so a failure
	/// partway leaves _gameData holding the values read before the bad line. The clean-up and UI
	/// refresh after the using block run only on success.
	/// </summary>
	internal bool LoadGame()
		{
			bool result = true;
			try
			{
				// The using block disposes the reader before the post-load steps below run.
				using (ISaveLineReader saveReader = OpenSaveSlotReader(_currentSaveSlot))
				{
					// The first twenty-one values are mandatory. A save shorter than this makes
					// ReadLine return null, the parse throws, and loading fails.
					_gameData.CurrentYear = int.Parse(saveReader.ReadLine());
					// int.Parse and decimal.Parse here use the current culture, so decimal
					// separators in the save must match the running system's locale.
					_gameData.CurrentMonth = int.Parse(saveReader.ReadLine());
					_gameData.Budget = int.Parse(saveReader.ReadLine());
					_gameData.MarketingLevel = int.Parse(saveReader.ReadLine());
					_gameData.BandUpgrades = int.Parse(saveReader.ReadLine());
					_gameData.CateringLevel = int.Parse(saveReader.ReadLine());
					_gameData.SecurityLevel = int.Parse(saveReader.ReadLine());
					_gameData.TicketPrice = decimal.Parse(saveReader.ReadLine());
					_gameData.BeerPrice = decimal.Parse(saveReader.ReadLine());
					_gameData.MeadPrice = decimal.Parse(saveReader.ReadLine());
					_gameData.ColaPrice = decimal.Parse(saveReader.ReadLine());
					_gameData.WaterPrice = decimal.Parse(saveReader.ReadLine());
					// The clamp runs after all five prices are parsed. A saved ticket price of
					// 120000 loads as 99999, while lower values, including negative ones, pass
					// through unchanged.
					if (_gameData.TicketPrice > 99999m)
					{
						_gameData.TicketPrice = 99999m;
					}
					_gameData.SelectedHallSize = int.Parse(saveReader.ReadLine());
					// bool.Parse accepts True or False in any letter case, with surrounding
					// whitespace. Any other text throws and fails the load.
					_gameData.HasBookedHallThisYear = bool.Parse(saveReader.ReadLine());
					_gameData.HasAdditionalBar = bool.Parse(saveReader.ReadLine());
					_gameData.SponsorLohnGehaltClaimedThisYear = bool.Parse(saveReader.ReadLine());
					_gameData.SponsorWollhallaClaimedThisYear = bool.Parse(saveReader.ReadLine());
					_gameData.SponsorBrauereiClaimedThisYear = bool.Parse(saveReader.ReadLine());
					_gameData.SponsorTourismusClaimedThisYear = bool.Parse(saveReader.ReadLine());
					_gameData.SponsorMetzgereiClaimedThisYear = bool.Parse(saveReader.ReadLine());
					_gameData.FestivalCancelledThisYear = bool.Parse(saveReader.ReadLine());

					// From here on each field is optional. When the reader is at its end, the
					// field keeps whatever value _gameData already held. Position is the whole
					// format, so inserting, removing or reordering a read shifts every later value
					// onto the wrong field.
					if (!saveReader.EndOfStream) _gameData.TotalSpentMarketing = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.TotalSpentBands = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.TotalSpentInfrastruktur = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MaxVisitorsEver = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MaxRevenueEver = decimal.Parse(saveReader.ReadLine());

					if (!saveReader.EndOfStream) _gameData.Reputation = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.LocalAwareness = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.NationalAwareness = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.InternationalAwareness = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.BookingAgentLevel = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.SoundTechLevel = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.PRManagerLevel = int.Parse(saveReader.ReadLine());

					// Count-prefixed block: a count line, then one name line and one value line
					// per entry. Entries are set by name, so a duplicate name keeps its last
					// value. The loop stops early if the stream ends between lines, keeping the
					// pairs already read.
					if (!saveReader.EndOfStream)
					{
						int count = int.Parse(saveReader.ReadLine());
						for (int i = 0; i < count; i++)
						{
							if (saveReader.EndOfStream) break;
							string bandName = saveReader.ReadLine();
							if (saveReader.EndOfStream) break;
							int relVal = int.Parse(saveReader.ReadLine());
							_gameData.BandRelationships[bandName] = relVal;
						}
					}

					if (!saveReader.EndOfStream) _gameData.PresaleTicketsSold = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.PresaleRevenueCollected = decimal.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.LoanMonthsRemaining = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.LoanMonthlyPayment = decimal.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.InvestorSharePercent = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.InvestorOriginalAmount = decimal.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MerchHasShirts = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MerchHasPatches = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MerchHasPosters = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.VIPPackagesSold = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.VIPRevenueCollected = decimal.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.VIPActionDoneThisYear = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.WeekendPassPrice = decimal.Parse(saveReader.ReadLine());
					// This clamp runs whether or not the price line was present, so it also caps a
					// value left in _gameData from before the load.
					if (_gameData.WeekendPassPrice > 99999m) _gameData.WeekendPassPrice = 99999m;
					if (!saveReader.EndOfStream) _gameData.VolunteerCount = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.EcoCups = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.EcoGreenEnergy = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.EcoTravelSupport = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.Difficulty = int.Parse(saveReader.ReadLine());

					if (!saveReader.EndOfStream) _gameData.CampsiteSize = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.CampingPrice = decimal.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.CampsiteToiletTrailers = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.CampsiteDixiCount = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.CampsiteShowerTents = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.CampsiteShowerTrailers = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.TotalCampingRevenueEver = decimal.Parse(saveReader.ReadLine());

					if (!saveReader.EndOfStream) _gameData.PresaleViaEventSystem = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.PresaleActionDoneThisYear = bool.Parse(saveReader.ReadLine());
					// Taken as the raw line with no parsing, so any text, including an empty line,
					// is accepted.
					if (!saveReader.EndOfStream) _gameData.PresaleActionUsedThisYear = saveReader.ReadLine();

					// The list is cleared only when this block exists in the save. If the count is
					// 3 but only two lines remain, two names are added and the loop breaks.
					if (!saveReader.EndOfStream)
					{
						_gameData.BookedBandsList.Clear();
						int bandListCount = int.Parse(saveReader.ReadLine());
						for (int i = 0; i < bandListCount; i++)
						{
							if (saveReader.EndOfStream) break;
							_gameData.BookedBandsList.Add(saveReader.ReadLine());
						}
					}

					if (!saveReader.EndOfStream) _gameData.TotalBandPopularity = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.TotalBandCosts = int.Parse(saveReader.ReadLine());
					// double.Parse here uses the current culture, unlike the invariant-culture
					// float and double reads further down.
					if (!saveReader.EndOfStream) _gameData.EventVisitorMultiplier = double.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.EventGastroBonus = decimal.Parse(saveReader.ReadLine());

					// Each history entry takes seven lines. The end of the stream is checked only
					// before an entry starts, so an entry cut off partway hits a null line,
					// throws, and fails the whole load.
					if (!saveReader.EndOfStream)
					{
						_gameData.FestivalHistory.Clear();
						int histCount = int.Parse(saveReader.ReadLine());
						for (int i = 0; i < histCount; i++)
						{
							if (saveReader.EndOfStream) break;
							FestivalHistoryEntry entry = new FestivalHistoryEntry();
							entry.Year = int.Parse(saveReader.ReadLine());
							entry.BandCount = int.Parse(saveReader.ReadLine());
							entry.Visitors = int.Parse(saveReader.ReadLine());
							entry.Revenue = decimal.Parse(saveReader.ReadLine());
							entry.ReputationAtEnd = int.Parse(saveReader.ReadLine());
							entry.CampersCount = int.Parse(saveReader.ReadLine());
							entry.CampingRevenue = decimal.Parse(saveReader.ReadLine());
							_gameData.FestivalHistory.Add(entry);
						}
					}

					// Same name/value pair layout as the relationship block, but the dictionary is
					// cleared first. A save that stops before this block leaves the existing
					// cooldowns in place.
					if (!saveReader.EndOfStream)
					{
						_gameData.BandNegotiationCooldownUntil.Clear();
						int cooldownCount = int.Parse(saveReader.ReadLine());
						for (int i = 0; i < cooldownCount; i++)
						{
							if (saveReader.EndOfStream) break;
							string bandName = saveReader.ReadLine();
							if (saveReader.EndOfStream) break;
							int cooldownVal = int.Parse(saveReader.ReadLine());
							_gameData.BandNegotiationCooldownUntil[bandName] = cooldownVal;
						}
					}

					// Markups are doubles parsed with the current culture, stored per band name. A
					// repeated name keeps its last value.
					if (!saveReader.EndOfStream)
					{
						_gameData.BandPriceMarkup.Clear();
						int markupCount = int.Parse(saveReader.ReadLine());
						for (int i = 0; i < markupCount; i++)
						{
							if (saveReader.EndOfStream) break;
							string bandName = saveReader.ReadLine();
							if (saveReader.EndOfStream) break;
							double markupVal = double.Parse(saveReader.ReadLine());
							_gameData.BandPriceMarkup[bandName] = markupVal;
						}
					}

					if (!saveReader.EndOfStream) _gameData.HasRockerFourStarFestival = bool.Parse(saveReader.ReadLine());

					// Perk names are stored as raw lines. The list is replaced only when the block
					// is present.
					if (!saveReader.EndOfStream)
					{
						_gameData.ChosenPerks.Clear();
						int perkCount = int.Parse(saveReader.ReadLine());
						for (int i = 0; i < perkCount; i++)
						{
							if (saveReader.EndOfStream) break;
							_gameData.ChosenPerks.Add(saveReader.ReadLine());
						}
					}

					// Milestones are stored as one integer per line. A non-numeric line throws and
					// fails the load.
					if (!saveReader.EndOfStream)
					{
						_gameData.PerkMilestonesResolved.Clear();
						int milestoneCount = int.Parse(saveReader.ReadLine());
						for (int i = 0; i < milestoneCount; i++)
						{
							if (saveReader.EndOfStream) break;
							_gameData.PerkMilestonesResolved.Add(int.Parse(saveReader.ReadLine()));
						}
					}

					// Stored as the raw line, with no parsing.
					if (!saveReader.EndOfStream) _gameData.ActiveYearModifierKey = saveReader.ReadLine();

					if (!saveReader.EndOfStream)
					{
						_gameData.RealBandsEverBooked.Clear();
						int realCount = int.Parse(saveReader.ReadLine());
						for (int i = 0; i < realCount; i++)
						{
							if (saveReader.EndOfStream) break;
							_gameData.RealBandsEverBooked.Add(saveReader.ReadLine());
						}
					}

					if (!saveReader.EndOfStream) _gameData.NeighborSatisfaction = int.Parse(saveReader.ReadLine());

					// Ratings are assigned by position to FestivalHistory, which must already be
					// loaded, so this block has to stay after it. With three history entries and
					// five ratings, ratings four and five are still read, keeping the stream
					// aligned, but then dropped.
					if (!saveReader.EndOfStream)
					{
						int ratingCount = int.Parse(saveReader.ReadLine());
						for (int i = 0; i < ratingCount; i++)
						{
							if (saveReader.EndOfStream) break;
							int val = int.Parse(saveReader.ReadLine());
							if (i < _gameData.FestivalHistory.Count) _gameData.FestivalHistory[i].Stars = val;
						}
					}

					if (!saveReader.EndOfStream) _gameData.CharityDonatedThisYear = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.ParkingLotSize = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.ParkingHasTrafficMarshals = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.LastFestivalParkingOverflow = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.ParkingNoOverflowStreak = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MarketAreaSize = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.TotalMarketRevenueEver = decimal.Parse(saveReader.ReadLine());
					// Each stall takes seven lines, and the end of the stream is checked before
					// every field. A stall cut short is never added, because the break skips the
					// Add.
					if (!saveReader.EndOfStream)
					{
						_gameData.BookedMarketStalls.Clear();
						int stallCount = int.Parse(saveReader.ReadLine());
						for (int i = 0; i < stallCount; i++)
						{
							if (saveReader.EndOfStream) break;
							MarketStall stall = new MarketStall();
							stall.Name = saveReader.ReadLine();
							if (saveReader.EndOfStream) break;
							stall.IsGastro = bool.Parse(saveReader.ReadLine());
							if (saveReader.EndOfStream) break;
							stall.IsDemonstration = bool.Parse(saveReader.ReadLine());
							if (saveReader.EndOfStream) break;
							stall.Size = int.Parse(saveReader.ReadLine());
							if (saveReader.EndOfStream) break;
							stall.DemonstrationCost = decimal.Parse(saveReader.ReadLine());
							if (saveReader.EndOfStream) break;
							stall.MoodBonus = int.Parse(saveReader.ReadLine());
							if (saveReader.EndOfStream) break;
							stall.ReputationBonus = int.Parse(saveReader.ReadLine());
							_gameData.BookedMarketStalls.Add(stall);
						}
					}
					// Each decoration takes three lines: name, size and mood bonus. An incomplete
					// trailing decoration is discarded.
					if (!saveReader.EndOfStream)
					{
						_gameData.PlacedMarketDecorations.Clear();
						int decoCount = int.Parse(saveReader.ReadLine());
						for (int i = 0; i < decoCount; i++)
						{
							if (saveReader.EndOfStream) break;
							MarketDecoration dec = new MarketDecoration();
							dec.Name = saveReader.ReadLine();
							if (saveReader.EndOfStream) break;
							dec.Size = int.Parse(saveReader.ReadLine());
							if (saveReader.EndOfStream) break;
							dec.MoodBonus = int.Parse(saveReader.ReadLine());
							_gameData.PlacedMarketDecorations.Add(dec);
						}
					}
					// Cleared before filling, like the band cooldowns, and parsed with the same
					// pair layout.
					if (!saveReader.EndOfStream)
					{
						_gameData.MarketStallCooldownUntil.Clear();
						int cdCount = int.Parse(saveReader.ReadLine());
						for (int i = 0; i < cdCount; i++)
						{
							if (saveReader.EndOfStream) break;
							// The layout matches the band cooldown block above.
							string stallName = saveReader.ReadLine();
							if (saveReader.EndOfStream) break;
							int cooldownVal = int.Parse(saveReader.ReadLine());
							_gameData.MarketStallCooldownUntil[stallName] = cooldownVal;
						}
					}
					if (!saveReader.EndOfStream) _gameData.TotalCharityDonations = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.ResearchPoints = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.ResearchOrderDoneThisMonth = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MarketingActionTakenThisMonth = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MarketOfferRequestedThisMonth = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.SponsorActionTakenThisMonth = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.CrewTrainingActionTakenThisMonth = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MarketResearchDoneThisYear = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MarketResearchWeatherTendency = saveReader.ReadLine();
					// Unlocked upgrade keys are stored as raw lines. The list is cleared only when
					// this block is present.
					if (!saveReader.EndOfStream)
					{
						_gameData.UnlockedResearchUpgrades.Clear();
						int unlockedCount = int.Parse(saveReader.ReadLine());
						for (int i = 0; i < unlockedCount; i++)
						{
							if (saveReader.EndOfStream) break;
							_gameData.UnlockedResearchUpgrades.Add(saveReader.ReadLine());
						}
					}
					if (!saveReader.EndOfStream) _gameData.CrewMorale = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.LocalMarketingDoneThisMonth = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.NationalMarketingDoneThisMonth = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.InternationalMarketingDoneThisMonth = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.HasFireDepartmentBooking = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.TotalSpentGEMA = decimal.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.CurrentWeekInMonth = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.TimeHoursUsedThisWeek = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.FireDepartmentBookedStreak = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.HasEventInsurance = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.InsurancePremiumPaidThisYear = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.TotalInsurancePremiums = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.TotalInsuranceReimbursed = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.OpenTaxLiability = decimal.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.TaxLossCarryForward = decimal.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.TotalTaxPaid = decimal.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MerchStockShirts = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MerchStockPatches = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MerchStockPosters = int.Parse(saveReader.ReadLine());
					// Units sold is read as a long, so the value may exceed the int range used by
					// the neighbouring stock counts.
					if (!saveReader.EndOfStream) _gameData.MerchUnitsSoldTotal = long.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MerchOldStockShirts = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MerchOldStockPatches = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MerchOldStockPosters = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MerchPriceShirts = decimal.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MerchPricePatches = decimal.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.MerchPricePosters = decimal.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.ApplePrice = decimal.Parse(saveReader.ReadLine());

					// ClearSchedulePlan is called unconditionally, even when the save ends before
					// the schedule block below.
					ClearSchedulePlan();
					{
						// The three maps are read in this array order, each as a count followed by
						// key and value lines. Changing the array order changes which map receives
						// which block. If the stream ends, the remaining maps are skipped.
						Dictionary<string, int>[] maps = new Dictionary<string, int>[3] { _gameData.BandPlayOverride, _gameData.BandChangeOverride, _gameData.BandDayAssign };
						foreach (Dictionary<string, int> map in maps)
						{
							if (saveReader.EndOfStream) break;
							int count = int.Parse(saveReader.ReadLine());
							for (int i = 0; i < count && !saveReader.EndOfStream; i++)
							{
								string key = saveReader.ReadLine();
								int val = int.Parse(saveReader.ReadLine());
								map[key] = val;
							}
						}
					}
					// Positions follow as one four-line group per stall, in the order of
					// BookedMarketStalls loaded above. This section must therefore follow that
					// block and match its length. Coordinates use the invariant culture, so a dot
					// is expected as the decimal separator whatever the system locale is.
					foreach (MarketStall ms in _gameData.BookedMarketStalls)
					{
						if (saveReader.EndOfStream) break;
						ms.HasPos = bool.Parse(saveReader.ReadLine());
						ms.PosX = float.Parse(saveReader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
						ms.PosZ = float.Parse(saveReader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
						ms.Rot = float.Parse(saveReader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
					}
					// Same four-line layout as the stall positions, applied in the order of
					// PlacedMarketDecorations. It is read only after all stall groups.
					foreach (MarketDecoration pdc in _gameData.PlacedMarketDecorations)
					{
						if (saveReader.EndOfStream) break;
						pdc.HasPos = bool.Parse(saveReader.ReadLine());
						pdc.PosX = float.Parse(saveReader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
						pdc.PosZ = float.Parse(saveReader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
						pdc.Rot = float.Parse(saveReader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
					}
					// Day times are set by key without clearing first, so keys absent from the
					// save keep their earlier values.
					if (!saveReader.EndOfStream)
					{
						int count = int.Parse(saveReader.ReadLine());
						for (int i = 0; i < count && !saveReader.EndOfStream; i++)
						{
							string key = saveReader.ReadLine();
							int tm = int.Parse(saveReader.ReadLine());
							_gameData.DayTimes[key] = tm;
						}
					}

					// The press fields are reset before the optional block. A save without it
					// therefore loads with level 0, roll month 0 and no press entries, instead of
					// values from an earlier game.
					_gameData.PressRoomLevel = 0;
					_gameData.PressRollMonth = 0;
					_gameData.PressStatus.Clear();
					if (!saveReader.EndOfStream)
					{
						// The level is clamped to 0..3. For example, a saved 5 becomes 3 and a
						// saved -1 becomes 0.
						_gameData.PressRoomLevel = Math.Max(0, Math.Min(3, int.Parse(saveReader.ReadLine())));
						if (!saveReader.EndOfStream) _gameData.PressRollMonth = int.Parse(saveReader.ReadLine());
						int n = saveReader.EndOfStream ? 0 : int.Parse(saveReader.ReadLine());
						for (int i = 0; i < n && !saveReader.EndOfStream; i++)
						{
							string nm = saveReader.ReadLine();
							int st = int.Parse(saveReader.ReadLine());
							_gameData.PressStatus[nm] = st;
						}
					}
					// The social defaults are set first, as with the press block, so older saves
					// start at 25 followers with empty lists.
					_gameData.SocialFollowers = 25;
					_gameData.SocialMonth = 0;
					_gameData.SocialPostsThisMonth = 0;
					_gameData.SocialPostMask = 0;
					_gameData.SocialComments.Clear();
					_gameData.SocialPosted.Clear();
					_gameData.SocialOffers.Clear();
					if (!saveReader.EndOfStream)
					{
						// The follower count is kept at 1 or more, so a saved 0 or negative value
						// loads as 1.
						_gameData.SocialFollowers = Math.Max(1, int.Parse(saveReader.ReadLine()));
						if (!saveReader.EndOfStream) _gameData.SocialMonth = int.Parse(saveReader.ReadLine());
						if (!saveReader.EndOfStream) _gameData.SocialPostsThisMonth = int.Parse(saveReader.ReadLine());
						if (!saveReader.EndOfStream) _gameData.SocialPostMask = int.Parse(saveReader.ReadLine());
						{
							// Three count-prefixed string lists follow in a fixed order: comments,
							// posted, offers. A count is taken as 0 when the stream ends before
							// it.
							int n = saveReader.EndOfStream ? 0 : int.Parse(saveReader.ReadLine());
							for (int i = 0; i < n && !saveReader.EndOfStream; i++) _gameData.SocialComments.Add(saveReader.ReadLine());
						}
						{
							int n = saveReader.EndOfStream ? 0 : int.Parse(saveReader.ReadLine());
							for (int i = 0; i < n && !saveReader.EndOfStream; i++) _gameData.SocialPosted.Add(saveReader.ReadLine());
						}
						{
							int n = saveReader.EndOfStream ? 0 : int.Parse(saveReader.ReadLine());
							for (int i = 0; i < n && !saveReader.EndOfStream; i++) _gameData.SocialOffers.Add(saveReader.ReadLine());
						}
					}
					// The crew and neighbour fields are reset before the block so that saves
					// without it load with these defaults.
					_gameData.StammcrewMonth = 0;
					_gameData.Stammcrew.Clear();
					_gameData.NeighborMeetingYear = 0;
					_gameData.NeighborMeetingMask = 0;
					_gameData.NeighborCurfew = 0;
					_gameData.SeasonDone.Clear();
					if (!saveReader.EndOfStream)
					{
						_gameData.StammcrewMonth = int.Parse(saveReader.ReadLine());
						int n = saveReader.EndOfStream ? 0 : int.Parse(saveReader.ReadLine());
						for (int i = 0; i < n && !saveReader.EndOfStream; i++)
						{
							// Each crew member is one pipe-separated line of at least eight
							// fields; shorter lines are skipped silently. For example,
							// "a|b|c|3|9|2|1|0" gives Loyalty 3, Skill clamped to 5, Months 2,
							// Member true and Talked false. Only the exact text "1" counts as
							// true.
							string[] sp = saveReader.ReadLine().Split('|');
							if (sp.Length >= 8) _gameData.Stammcrew.Add(new CrewPerson { Name = sp[0], Role = sp[1], Trait = sp[2], Loyalty = int.Parse(sp[3]), Skill = Math.Max(1, Math.Min(5, int.Parse(sp[4]))), Months = int.Parse(sp[5]), Member = sp[6] == "1", Talked = sp[7] == "1" });
						}
						if (!saveReader.EndOfStream) _gameData.NeighborMeetingYear = int.Parse(saveReader.ReadLine());
						if (!saveReader.EndOfStream) _gameData.NeighborMeetingMask = int.Parse(saveReader.ReadLine());
						if (!saveReader.EndOfStream) _gameData.NeighborCurfew = int.Parse(saveReader.ReadLine());
						{
							int m = saveReader.EndOfStream ? 0 : int.Parse(saveReader.ReadLine());
							for (int i = 0; i < m && !saveReader.EndOfStream; i++) _gameData.SeasonDone.Add(saveReader.ReadLine());
						}
						{
							// The chronicle stores four lines per festival, applied by index to
							// FestivalHistory. Lines missing at the end become empty strings.
							// Entries beyond the history length are read and dropped.
							int chronicleCount = saveReader.EndOfStream ? 0 : int.Parse(saveReader.ReadLine());
							for (int i = 0; i < chronicleCount && !saveReader.EndOfStream; i++)
							{
								string best = saveReader.EndOfStream ? "" : saveReader.ReadLine();
								string worst = saveReader.EndOfStream ? "" : saveReader.ReadLine();
								string topBand = saveReader.EndOfStream ? "" : saveReader.ReadLine();
								string quote = saveReader.EndOfStream ? "" : saveReader.ReadLine();
								if (i < _gameData.FestivalHistory.Count)
								{
									FestivalHistoryEntry entry = _gameData.FestivalHistory[i];
									entry.Best = best;
									entry.Worst = worst;
									entry.TopBand = topBand;
									entry.Quote = quote;
								}
							}
						}
					}
					// The goal fields and MerchDesign are reset first, so saves without this block
					// load with year 0, empty strings and design 0.
					_gameData.GoalYear = 0;
					_gameData.GoalKeys = ""; _gameData.GoalResult = ""; _gameData.MerchDesign = 0;
					if (!saveReader.EndOfStream)
					{
						_gameData.GoalYear = int.Parse(saveReader.ReadLine());
						if (!saveReader.EndOfStream) _gameData.GoalKeys = saveReader.ReadLine();
						if (!saveReader.EndOfStream) _gameData.GoalResult = saveReader.ReadLine();
						// MerchDesign is clamped to 0..2, so a saved 4 loads as 2.
						if (!saveReader.EndOfStream) _gameData.MerchDesign = Math.Max(0, Math.Min(2, int.Parse(saveReader.ReadLine())));
						{
							// Goal results are triples of done count, total count and note,
							// matched by index to FestivalHistory like the ratings and chronicle.
							// A missing total becomes 0 and a missing note becomes an empty
							// string.
							int goalCount = saveReader.EndOfStream ? 0 : int.Parse(saveReader.ReadLine());
							for (int i = 0; i < goalCount && !saveReader.EndOfStream; i++)
							{
								int goalsDone = int.Parse(saveReader.ReadLine());
								int goalsTotal = saveReader.EndOfStream ? 0 : int.Parse(saveReader.ReadLine());
								string gnote = saveReader.EndOfStream ? "" : saveReader.ReadLine();
								if (i < _gameData.FestivalHistory.Count) { FestivalHistoryEntry entry = _gameData.FestivalHistory[i]; entry.GoalsDone = goalsDone; entry.GoalsTotal = goalsTotal; entry.GoalNote = gnote; }
							}
						}
					}
					if (!saveReader.EndOfStream) _gameData.StandbyPaid = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.LastGuestSatisfaction = int.Parse(saveReader.ReadLine());
					// Unlike the earlier double reads, this one uses the invariant culture, so the
					// bonus is expected with a dot as the decimal separator.
					if (!saveReader.EndOfStream) _gameData.ReturningBonus = double.Parse(saveReader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
					// BandFees is cleared unconditionally, so a save without fee data loads with
					// an empty fee table. A fee line missing at the very end becomes 0.
					_gameData.BandFees.Clear();
					int feeCount = saveReader.EndOfStream ? 0 : int.Parse(saveReader.ReadLine());
					for (int i = 0; i < feeCount && !saveReader.EndOfStream; i++)
					{
						string feeBand = saveReader.ReadLine();
						int fee = saveReader.EndOfStream ? 0 : int.Parse(saveReader.ReadLine());
						_gameData.BandFees[feeBand] = fee;
					}
					if (!saveReader.EndOfStream) _gameData.TutorialOff = bool.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.TutorialAck = int.Parse(saveReader.ReadLine());
					if (!saveReader.EndOfStream) _gameData.TutorialSeen = int.Parse(saveReader.ReadLine());
					// Only a line starting with the exact prefix "PLAYER:" sets the name. The name
					// is the text after those seven characters, trimmed, so "PLAYER:  x " gives
					// "x". Any other final line is ignored.
					if (!saveReader.EndOfStream)
					{
						string playerLine = saveReader.ReadLine() ?? "";
						if (playerLine.StartsWith("PLAYER:")) _gameData.PlayerName = playerLine.Substring(7).Trim();
					}
				}
				// These steps run only after the whole save was read without an exception. They
				// work on the freshly loaded booking lists and drop any pending market offer from
				// before the load.
				RemoveMissingBookedBands();
				_pendingMarketOffer = null;
				Ui.SetStatus(" Spielstand geladen!");
				Ui.RefreshMain();
			}
			catch (Exception ex)
			{
				// The exception's message is appended to the error text. The method then returns
				// false, and none of the post-load steps run.
				Ui.Message("Fehler beim Laden: " + ex.Message);
				result = false;
			}
			return result;
		}
}
