/*
 * Builds the random decision events shown during a festival night, along with the pricing,
 * capacity, weather and scene-level helpers the game reads from the shared game data. The three
 * event builders are GetPressTourProblem, GetBackstageProblem and GetLiveNightProblem. Each one
 * returns null unless the night step's Kind fits it and its per-night limit is not used up. Each
 * picked choice carries deltas plus an optional Extra delegate that captures the values computed
 * when the event was built. ResetLiveNightState clears the per-night counters and press bonuses,
 * so it belongs at the start of each night. The perk, research and year-modifier lookups return
 * neutral factors (1.0 or 0) unless their key is active, so callers can multiply them in
 * unconditionally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FontStashSharp;

namespace ZalveTix
{
    public partial class GameCore
    {
        /// <summary>
        /// Returns one random backstage dilemma for a changeover ("Umbau") step, at most two per
        /// night through _backstageShown. If the step has no band name, a booked band is drawn at
        /// random. With no booked bands at all it returns null without touching the counter. All
        /// money values are worked out once, before the list is built. The follower gain is rolled
        /// once here: Next(0, 5) yields 0 to 4, so the gain is 3 to 7. The Extra delegates capture
        /// band, the losses and followerGain, so applying a choice later uses exactly the values
        /// shown in its label.
        /// </summary>
        internal NightProblem GetBackstageProblem(FestivalNightStep step)
        {
            if (step == null || step.Kind != "Umbau" || _backstageShown >= 2)
            {
                return null;
            }

            string bandName = step.BandName;
            if (string.IsNullOrEmpty(bandName))
            {
                if (_gameData.BookedBandsList.Count == 0)
                {
                    return null;
                }

                bandName = _gameData.BookedBandsList[_random.Next(_gameData.BookedBandsList.Count)];
            }

            // Copy of the resolved name that every Extra delegate below captures, so relationship
            // changes go to the band named in the title.
            string band = bandName;
            decimal ticketPrice = _gameData.TicketPrice;
            // Guest-list seats are costed as lost ticket sales at the current price. Math.Round on
            // a decimal rounds half to even: at a price of 12.25, two seats are 24.5 and give 24.
            int sixSeatsLoss = (int)Math.Round(ticketPrice * new decimal(6));
            int twoSeatsLoss = (int)Math.Round(ticketPrice * new decimal(2));
            // Rolled before any choice exists, so the Meet & Greet label text and the follower
            // change always agree.
            int followerGain = 3 + _random.Next(0, 5);
            List<NightProblem> problems = new List<NightProblem>();
            problems.Add(new NightProblem
            {
                Title = band + ": Rider-Zusatzwunsch",
                TitleIcon = "🍽\uFE0F",
                Description = "Kurz vor dem Auftritt kommt " + band + " mit einem Wunsch: eine zusätzliche Runde warmes Essen und Getränke für die ganze Crew.",
                Choices = new List<NightChoice>
                {
                    new NightChoice
                    {
                        Label = "Erfüllen (60 €)",
                        BudgetDelta = -60,
                        MoodDelta = 2,
                        ResultText = "Die Band ist gerührt und geht bestens gelaunt auf die Bühne.",
                        Extra = delegate
                        {
                            AdjustBandRelationship(band, 5);
                        }
                    },
                    new NightChoice
                    {
                        Label = "Kompromiss: nur Getränke (20 €)",
                        BudgetDelta = -20,
                        ResultText = "Fair gelöst. Die Band nickt und baut weiter auf.",
                        Extra = delegate
                        {
                            AdjustBandRelationship(band, 1);
                        }
                    },
                    new NightChoice
                    {
                        Label = "Ablehnen",
                        MoodDelta = -2,
                        ResultText = "Das Gespräch wird kühl. Auf der Bühne reißen sie sich trotzdem zusammen.",
                        Extra = delegate
                        {
                            AdjustBandRelationship(band, -6);
                        }
                    }
                }
            });
            problems.Add(new NightProblem
            {
                Title = band + ": Zeitplan-Diskussion",
                TitleIcon = "⏱\uFE0F",
                Description = band + " würde gerne zehn Minuten länger spielen. Der Zeitplan ist dann hinten raus enger.",
                Choices = new List<NightChoice>
                {
                    new NightChoice
                    {
                        Label = "Zehn Minuten mehr erlauben",
                        MoodDelta = 3,
                        FatigueDelta = 4,
                        ResultText = "Das Publikum freut sich. Die Crew schaut ein wenig genervt auf die Uhr.",
                        Extra = delegate
                        {
                            AdjustBandRelationship(band, 4);
                        }
                    },
                    new NightChoice
                    {
                        Label = "Auf fünf Minuten einigen",
                        MoodDelta = 1,
                        ResultText = "Ein guter Kompromiss, alle sind halbwegs zufrieden.",
                        Extra = delegate
                        {
                            AdjustBandRelationship(band, 1);
                        }
                    },
                    new NightChoice
                    {
                        Label = "Beim Plan bleiben",
                        MoodDelta = -1,
                        ResultText = "Der Plan hält. Ein bisschen Unmut bleibt bei der Band hängen.",
                        Extra = delegate
                        {
                            AdjustBandRelationship(band, -4);
                        }
                    }
                }
            });
            problems.Add(new NightProblem
            {
                Title = band + ": Monitor-Problem",
                TitleIcon = "🎚\uFE0F",
                Description = "Beim Soundcheck sagt " + band + ", dass man sich auf der Bühne kaum hört. So wird der Auftritt wackelig.",
                Choices = new List<NightChoice>
                {
                    new NightChoice
                    {
                        Label = "Zusätzlichen Monitor besorgen (70 €)",
                        BudgetDelta = -70,
                        MoodDelta = 4,
                        ResultText = "Der Monitor steht in Minuten. Die Band spielt sichtbar entspannter.",
                        Extra = delegate
                        {
                            AdjustBandRelationship(band, 3);
                        }
                    },
                    new NightChoice
                    {
                        Label = "Crew justiert den Sound nach",
                        FatigueDelta = 3,
                        MoodDelta = 2,
                        ResultText = "Mit etwas Fummelei klappt es. Die Crew ist danach geschafft."
                    },
                    new NightChoice
                    {
                        Label = "So lassen",
                        MoodDelta = -4,
                        ResultText = "Die ersten Songs sind wacklig. Das Publikum merkt es.",
                        Extra = delegate
                        {
                            AdjustBandRelationship(band, -3);
                        }
                    }
                }
            });
            problems.Add(new NightProblem
            {
                Title = band + ": Show-Einlage",
                TitleIcon = "💨",
                Description = band + " möchte für den ersten Song Nebel und ein paar Funken einsetzen und fragt, ob das geht.",
                Choices = new List<NightChoice>
                {
                    new NightChoice
                    {
                        Label = "Nebel und Funken freigeben (80 €)",
                        BudgetDelta = -80,
                        MoodDelta = 6,
                        ResultText = "Der Auftakt sitzt: Nebelschwaden, Funkenregen, die Halle explodiert.",
                        Extra = delegate
                        {
                            AdjustBandRelationship(band, 3);
                        }
                    },
                    new NightChoice
                    {
                        Label = "Nur Nebel (30 €)",
                        BudgetDelta = -30,
                        MoodDelta = 3,
                        ResultText = "Der Nebel sieht gut aus, die Band ist zufrieden."
                    },
                    new NightChoice
                    {
                        Label = "Nein, zu riskant",
                        MoodDelta = -1,
                        ResultText = "Sicherheit geht vor. Die Band zuckt mit den Schultern.",
                        Extra = delegate
                        {
                            AdjustBandRelationship(band, -2);
                        }
                    }
                }
            });
            // The guest-list event only enters the pool when tickets cost something, because at
            // price 0 both seat options would cost nothing. The pool therefore holds six or seven
            // events.
            if (ticketPrice > decimal.Zero)
            {
                problems.Add(new NightProblem
                {
                    Title = band + ": Gästeliste",
                    TitleIcon = "🎟\uFE0F",
                    Description = band + " bittet um zusätzliche Plätze auf der Gästeliste für Freunde und Familie.",
                    Choices = new List<NightChoice>
                    {
                        new NightChoice
                        {
                            // The label shows the same rounded amount that BudgetDelta subtracts.
                            Label = "Sechs Plätze (entgangene Einnahmen: " + sixSeatsLoss + " €)",
                            BudgetDelta = -sixSeatsLoss,
                            MoodDelta = 1,
                            ResultText = "Die Gäste feiern kräftig mit. Die Band bedankt sich herzlich.",
                            Extra = delegate
                            {
                                AdjustBandRelationship(band, 4);
                            }
                        },
                        new NightChoice
                        {
                            Label = "Zwei Plätze (" + twoSeatsLoss + " €)",
                            BudgetDelta = -twoSeatsLoss,
                            ResultText = "Passt. Die Band nimmt es gelassen.",
                            Extra = delegate
                            {
                                AdjustBandRelationship(band, 1);
                            }
                        },
                        new NightChoice
                        {
                            Label = "Keine Extras",
                            ResultText = "Alle zahlen, wie sonst auch. Die Band ist ein wenig enttäuscht.",
                            Extra = delegate
                            {
                                AdjustBandRelationship(band, -3);
                            }
                        }
                    }
                });
            }

            problems.Add(new NightProblem
            {
                Title = band + ": Eigener Merch-Tisch",
                TitleIcon = "👕",
                Description = band + " hat Shirts und CDs dabei und fragt, ob sie sie am Rand der Halle verkaufen dürfen.",
                Choices = new List<NightChoice>
                {
                    new NightChoice
                    {
                        Label = "Platz kostenlos geben",
                        MoodDelta = 2,
                        ResultText = "Die Fans kaufen eifrig. Die Band bedankt sich mit einem breiten Grinsen.",
                        Extra = delegate
                        {
                            AdjustBandRelationship(band, 5);
                        }
                    },
                    new NightChoice
                    {
                        Label = "Gegen 20 % Provision",
                        BudgetDelta = 40,
                        ResultText = "Ein fairer Deal. Am Ende fließen ein paar Euro in die Kasse.",
                        Extra = delegate
                        {
                            AdjustBandRelationship(band, 1);
                        }
                    },
                    new NightChoice
                    {
                        Label = "Ablehnen",
                        ResultText = "Kein Platz für Fremdware. Die Band packt mürrisch wieder ein.",
                        Extra = delegate
                        {
                            AdjustBandRelationship(band, -3);
                        }
                    }
                }
            });
            problems.Add(new NightProblem
            {
                Title = band + ": Fans am Backstage-Eingang",
                TitleIcon = "📸",
                Description = "Vor dem Backstage-Bereich warten ein paar Fans auf ein Foto mit " + band + ".",
                Choices = new List<NightChoice>
                {
                    new NightChoice
                    {
                        Label = "Kleines Meet & Greet organisieren",
                        FatigueDelta = 2,
                        MoodDelta = 4,
                        ReputationDelta = 1,
                        ResultText = "Strahlende Gesichter, Selfies und ein Beitrag im Rudelnetz.",
                        Extra = delegate
                        {
                            // This delegate stacks three effects on top of the mood, fatigue and
                            // reputation deltas: the band relationship, the follower count and a
                            // social log line. The log text uses the same captured gain.
                            AdjustBandRelationship(band, 2);
                            ChangeFollowers(followerGain);
                            SocialLogAdd("Meet & Greet am Backstage-Eingang: +" + followerGain + " Follower.");
                        }
                    },
                    new NightChoice
                    {
                        Label = "Nur ein kurzes Gruppenfoto",
                        MoodDelta = 1,
                        ResultText = "Schnell gemacht, alle sind glücklich."
                    },
                    new NightChoice
                    {
                        Label = "Fans zurückhalten",
                        MoodDelta = -2,
                        ResultText = "Die Fans murren, die Band ist neutral.",
                        Extra = delegate
                        {
                            AdjustBandRelationship(band, -1);
                        }
                    }
                }
            });
            // The counter only counts events that are actually handed out. The early returns above
            // leave it unchanged.
            _backstageShown++;
            return problems[_random.Next(problems.Count)];
        }

        /// <summary>
        /// Maps how much of the weekly time budget is used onto a scene clock from 8.0 to 18.5
        /// hours. The used hours are clamped to the range 0 to WeeklyTimeBudgetHours first, so
        /// overtime never pushes past 18.5. Example: half the budget used gives 8 + 10.5 × 0.5 =
        /// 13.25.
        /// </summary>
        internal float GetSceneTimeOfDay()
        {
            double hoursUsed = Math.Max(0, Math.Min(WeeklyTimeBudgetHours, _gameData.TimeHoursUsedThisWeek));
            return (float)(8.0 + 10.5 * hoursUsed / WeeklyTimeBudgetHours);
        }

        /// <summary>
        /// VIP batch sizes unlock through research keys formed as "vip_" plus the size key.
        /// </summary>
        internal bool IsVipBatchResearched(string sizeKey)
        {
            return HasResearchUpgrade("vip_" + sizeKey);
        }

        /// <summary>
        /// The package price is the ticket price times the multiplier, rounded to whole euros with
        /// half-to-even rounding, so 12.5 becomes 12.
        /// </summary>
        internal decimal VipPackagePrice(decimal priceMultiplier)
        {
            return Math.Round(_gameData.TicketPrice * priceMultiplier, 0);
        }

        /// <summary>
        /// Same rounding as VipPackagePrice, but based on the computed fair ticket price (a double
        /// converted to decimal) instead of the price the player set.
        /// </summary>
        internal decimal VipFairPackagePrice(decimal priceMultiplier)
        {
            return Math.Round((decimal)CalculateFairTicketPrice() * priceMultiplier, 0);
        }

        /// <summary>
        /// Clamps the ticket price factor into the range 0 to 1 so VIP demand never goes negative
        /// or above full.
        /// </summary>
        internal double VipDemandFactor()
        {
            double priceFactor = CalculateTicketPriceFactor();
            return Math.Max(0.0, Math.Min(1.0, priceFactor));
        }

        /// <summary>
        /// Returns the reason the VIP action is blocked, or an empty string when it may run. The
        /// checks run in a fixed order: research, once-per-year use, at least one booked band, then
        /// demand. Only the first failing reason is reported.
        /// </summary>
        internal string VipBlockReason(string sizeKey)
        {
            if (!IsVipBatchResearched(sizeKey))
            {
                return "Noch nicht erforscht (Forschungsbaum)";
            }

            if (_gameData.VIPActionDoneThisYear)
            {
                return "Für dieses Jahr bereits genutzt";
            }

            if (_gameData.BookedBandsList.Count < 1)
            {
                return "Erst mindestens eine Band ins Line-up buchen";
            }

            // A demand factor below 0.25 means the current ticket price is too high for VIP
            // packages, and the message tells the player to lower it.
            if (VipDemandFactor() < 0.25)
            {
                return "Preis nicht gerechtfertigt - Ticketpreis senken";
            }

            return "";
        }

        internal bool IsPresaleBatchResearched(string sizeKey)
        {
            return HasResearchUpgrade("presale_" + sizeKey);
        }

        /// <summary>
        /// Any key other than "small" or "medium", including an unknown one, gets the
        /// large-campaign label.
        /// </summary>
        internal string GetPresaleBatchLabel(string sizeKey)
        {
            if (sizeKey == "small")
            {
                return "Kleine Aktion";
            }

            if (sizeKey == "medium")
            {
                return "Mittlere Aktion";
            }

            return "Große Aktion";
        }

        /// <summary>
        /// The premium scales with hall size in steps of 400 capacity. The tier is clamped to at
        /// least 1. The three hall sizes give 400 → 300, 800 → 450 and 1200 → 600.
        /// </summary>
        internal int GetInsurancePremium()
        {
            int tier = Math.Max(1, GetHallCapacity() / 400);
            return 300 + (tier - 1) * 150;
        }

        /// <summary>
        /// Credits the insured share of a loss straight to the budget and to the lifetime
        /// reimbursement total, then returns the credited amount. It returns 0 and changes nothing
        /// when there is no insurance, when the loss is zero or negative, or when the rounded share
        /// comes out at zero or less. The double result of loss × InsuranceCoverageRate is rounded
        /// half to even.
        /// </summary>
        internal int ApplyInsuranceReimbursement(int loss)
        {
            if (!_gameData.HasEventInsurance || loss <= 0)
            {
                return 0;
            }
            int reimbursement = (int)Math.Round(loss * InsuranceCoverageRate);
            if (reimbursement <= 0)
            {
                return 0;
            }
            _gameData.Budget += reimbursement;
            _gameData.TotalInsuranceReimbursed += reimbursement;
            return reimbursement;
        }

        /// <summary>
        /// Pays back all presale revenue and costs 15 reputation (floored at 0). It returns a
        /// message that starts with two line breaks so it can be appended to another text. The
        /// refund is the collected revenue cast to int, which drops any cents: 1234.50 refunds
        /// 1234. The budget is not clamped here. Because the counters are zeroed afterwards, a
        /// second call returns an empty string and charges nothing.
        /// </summary>
        internal string RefundPresaleTickets()
        {
            if (_gameData.PresaleTicketsSold <= 0)
            {
                return "";
            }
            int refund = (int)_gameData.PresaleRevenueCollected;
            _gameData.Budget -= refund;
            _gameData.Reputation = Math.Max(0, _gameData.Reputation - 15);
            // Formatted before the counters are reset, because it reports the ticket count that is
            // about to be cleared.
            string result = string.Format("\n\n💸 VORVERKAUF-RÜCKERSTATTUNG: {0} bereits verkaufte Tickets müssen erstattet werden ({1} €). Zusätzlicher Rufschaden: -15 Reputation.", _gameData.PresaleTicketsSold, refund);
            _gameData.PresaleTicketsSold = 0;
            _gameData.PresaleRevenueCollected = default(decimal);
            return result;
        }

        /// <summary>
        /// Clears the per-night limits: live events, the single press tour, the accumulated press
        /// bonuses and backstage events. Without this call, the caps from the previous night would
        /// keep the event builders returning null.
        /// </summary>
        internal void ResetLiveNightState()
        {
            _liveEventsShown = 0;
            _pressTourDone = false;
            _pressTourBonus.Clear();
            _backstageShown = 0;
        }

        /// <summary>
        /// Picks a live event for a performance ("Auftritt") step, at most three per night. The
        /// pool depends on festival mood. At 70 or above it holds the encore and the pit photo.
        /// From 55 to 69 it holds only the pit photo. At 50 or below it holds only the emptying
        /// hall. From 51 to 54 it is empty, so the method returns null and the counter stays
        /// unchanged.
        /// </summary>
        internal NightProblem GetLiveNightProblem(FestivalNightStep step)
        {
            if (step == null || step.Kind != "Auftritt" || _liveEventsShown >= 3)
            {
                return null;
            }
            List<NightProblem> problems = new List<NightProblem>();
            string bandLabel = (string.IsNullOrEmpty(step.BandName) ? "die Band" : step.BandName);
            if (_festivalMood >= 70)
            {
                problems.Add(new NightProblem
                {
                    Title = "Zugabe-Rufe für " + bandLabel,
                    TitleIcon = "🔥",
                    Description = "Die Halle tobt und fordert lautstark eine Zugabe. Der Zeitplan ist eigentlich schon eng.",
                    Choices = new List<NightChoice> { new NightChoice
                    {
                        Label = "Zugabe erlauben (Zeitplan wird eng)",
                        MoodDelta = 7,
                        ReputationDelta = 1,
                        FatigueDelta = 4,
                        ResultText = "Die Zugabe wird zum Gänsehautmoment. Hinten murrt die Crew, vorne jubelt die Halle.",
                        Extra = delegate { _nightPlanNeighborDelta -= 2; }
                    }, new NightChoice
                    {
                        Label = "Pünktlich bleiben",
                        MoodDelta = -2,
                        ResultText = "Die Band winkt ab, das Licht geht an. Ein paar enttäuschte Rufe, aber der Zeitplan hält."
                    } }
                });
            }
            if (_festivalMood <= 50)
            {
                problems.Add(new NightProblem
                {
                    Title = "Die Halle leert sich",
                    TitleIcon = "📉",
                    Description = "Vor der Bühne wird es dünn, viele Besucher gehen zum Bierstand oder nach draußen.",
                    Choices = new List<NightChoice>
                    {
                        new NightChoice
                        {
                            Label = "Freibier-Runde ausgeben (90 €)",
                            BudgetDelta = -90,
                            MoodDelta = 9,
                            ResultText = "Die Runde macht schnell die Runde. Die Leute strömen zurück vor die Bühne."
                        },
                        new NightChoice
                        {
                            Label = "Umbaupause verkürzen, nächste Band früher starten",
                            MoodDelta = 4,
                            FatigueDelta = 6,
                            ResultText = "Der Schwung bleibt erhalten, aber die Crew rennt."
                        },
                        new NightChoice
                        {
                            Label = "Abwarten",
                            MoodDelta = -4,
                            ResultText = "Die Stimmung bleibt zäh. Zum Glück fängt sich die Band."
                        }
                    }
                });
            }
            if (_festivalMood >= 55)
            {
                // The follower gain is fixed when the event is built, with a floor of 2 whatever
                // Pct returns. The label-free Extra and the log line then use that same number.
                int followerGain = Math.Max(2, Pct(4.0));
                problems.Add(new NightProblem
                {
                    Title = "Der Pit tobt: Foto posten?",
                    TitleIcon = "📱",
                    Description = "Bei " + bandLabel + " bricht gerade der Pit los. Ein Foto davon wäre perfekte Werbung im Rudelnetz.",
                    Choices = new List<NightChoice>
                    {
                        new NightChoice
                        {
                            Label = "Foto im Rudelnetz posten",
                            NationalAwarenessDelta = 2,
                            ResultText = "Das Foto geht sofort durch die Decke. Neue Follower strömen ins Rudelnetz.",
                            Extra = delegate
                            {
                                ChangeFollowers(followerGain);
                                SocialLogAdd("Live-Foto vom Festival: +" + followerGain + " Follower.");
                            }
                        },
                        new NightChoice
                        {
                            Label = "Den Moment ohne Handy genießen",
                            MoodDelta = 3,
                            ResultText = "Ihr schaut einfach zu. Manchmal reicht das."
                        }
                    }
                });
            }
            // This case only happens for mood values from 51 to 54, where no condition above
            // matches.
            if (problems.Count == 0)
            {
                return null;
            }
            _liveEventsShown++;
            return problems[_random.Next(problems.Count)];
        }

        /// <summary>
        /// Builds the single press visit for a preparation ("Vorbereitung") step, featuring a
        /// random outlet whose status is Eingeladen. _pressTourDone is only set once such an outlet
        /// exists. With no invited outlet the method returns null and a later step can still
        /// trigger the tour. Each choice adds a bonus for that outlet through AddPressBonus, and
        /// the bonuses accumulate in _pressTourBonus until the night is reset.
        /// </summary>
        internal NightProblem GetPressTourProblem(FestivalNightStep step)
        {
            if (step == null || step.Kind != "Vorbereitung" || _pressTourDone)
            {
                return null;
            }
            List<PressOutlet> invited = new List<PressOutlet>();
            foreach (PressOutlet pressOutlet in PressOutlets)
            {
                PressOutletState state = (PressOutletState)PressStatusOf(pressOutlet.Key);
                if (state == PressOutletState.Eingeladen)
                {
                    invited.Add(pressOutlet);
                }
            }
            if (invited.Count == 0)
            {
                return null;
            }
            _pressTourDone = true;
            PressOutlet outlet = invited[_random.Next(invited.Count)];
            string outletKey = outlet.Key;
            // A size of 0 or more counts as built, and a negative size counts as absent. The same
            // convention appears in BuildLogisticsExtras.
            bool hasCamp = _gameData.CampsiteSize >= 0;
            bool hasMarket = _gameData.MarketAreaSize >= 0;
            // The stage bonus grows with sound tech level: level 2 gives 0.06 + 2 × 0.03 = 0.12.
            double stageBonus = 0.06 + _gameData.SoundTechLevel * 0.03;
            // Showing the campsite or market is a gamble. It adds 0.08 if either exists and
            // subtracts 0.04 if neither does.
            double campBonus = ((hasCamp || hasMarket) ? 0.08 : -0.04);
            bool hasBand = _gameData.BookedBandsList.Count > 0;
            return new NightProblem
            {
                Title = "Pressetag: " + outlet.Name,
                TitleIcon = "📰",
                Description = outlet.Name + " schaut vor dem Einlass vorbei und möchte das Gelände sehen. Was zeigt ihr zuerst?",
                Choices = new List<NightChoice>
                {
                    new NightChoice
                    {
                        Label = "Bühne und Technik zeigen",
                        FatigueDelta = 2,
                        ResultText = "Die Redaktion ist beeindruckt vom Aufbau. Das dürfte sich im Bericht niederschlagen.",
                        Extra = delegate { AddPressBonus(outletKey, stageBonus); }
                    },
                    new NightChoice
                    {
                        Label = "Campingplatz und Mittelaltermarkt zeigen",
                        FatigueDelta = 2,
                        ResultText = (hasCamp || hasMarket) ? "Das Drumherum gefällt: Gaukler, Zelte, Lagerfeuerstimmung." : "Ihr habt kaum etwas zu zeigen. Die Redaktion wirkt etwas ratlos.",
                        Extra = delegate { AddPressBonus(outletKey, campBonus); }
                    },
                    new NightChoice
                    {
                        Label = "Backstage-Gespräch mit einer Band vermitteln",
                        FatigueDelta = 3,
                        ResultText = hasBand ? "Ein offenes Gespräch mit der Band gibt dem Bericht Würze." : "Ihr habt noch keine Band da, die man sprechen könnte.",
                        Extra = delegate { AddPressBonus(outletKey, hasBand ? 0.07 : 0.0); }
                    }
                }
            };
        }

        /// <summary>
        /// Adds v to the outlet's running bonus. TryGetValue leaves value at 0 for a missing key,
        /// so the first bonus simply becomes the stored value.
        /// </summary>
        private void AddPressBonus(string key, double v)
        {
            double value;
            _pressTourBonus.TryGetValue(key, out value);
            _pressTourBonus[key] = value + v;
        }

        /// <summary>
        /// Costs 600 per unlocked festival day: three days cost 1800.
        /// </summary>
        internal int GetFireDepartmentBookingCost()
        {
            return 600 * GetUnlockedFestivalDayNumbers().Count;
        }

        /// <summary>
        /// Hall size 1 maps to 800 and 2 to 1200. Every other value, including 0 and the negative
        /// "no hall" value, falls back to 400.
        /// </summary>
        internal int GetHallCapacity()
        {
            if (_gameData.SelectedHallSize == 1)
            {
                return 800;
            }

            if (_gameData.SelectedHallSize == 2)
            {
                return 1200;
            }

            return 400;
        }

        /// <summary>
        /// Picks the scene weather from a Random seeded with year, month and week. The same week
        /// therefore shows the same weather on every call instead of flickering between frames. The
        /// roll is bucketed by season. December to February give snow 50 %, cloudy 25 %, fog 15 %
        /// and rain 10 %. March to May give sunny 35 %, cloudy 35 %, rain 20 % and fog 10 %. June
        /// to August give sunny 60 %, cloudy 25 %, rain 10 % and storm 5 %. September to November
        /// use the final block.
        /// </summary>
        internal SceneWeather GetSeasonalSceneWeather()
        {
            int currentMonth = _gameData.CurrentMonth;
            Random r = new Random(_gameData.CurrentYear * 37 + currentMonth * 11 + _gameData.CurrentWeekInMonth * 5);
            double weatherRoll = r.NextDouble();
            if (currentMonth == 12 || currentMonth <= 2)
            {
                if (weatherRoll < 0.5)
                {
                    return SceneWeather.Snow;
                }

                if (weatherRoll < 0.75)
                {
                    return SceneWeather.Cloudy;
                }

                if (weatherRoll < 0.9)
                {
                    return SceneWeather.Fog;
                }

                return SceneWeather.Rain;
            }

            // December has already returned above, so from here the month ranges are checked in
            // ascending order and each branch only sees months above the previous one.
            if (currentMonth <= 5)
            {
                if (weatherRoll < 0.35)
                {
                    return SceneWeather.Sunny;
                }

                if (weatherRoll < 0.7)
                {
                    return SceneWeather.Cloudy;
                }

                if (weatherRoll < 0.9)
                {
                    return SceneWeather.Rain;
                }

                return SceneWeather.Fog;
            }

            if (currentMonth <= 8)
            {
                if (weatherRoll < 0.6)
                {
                    return SceneWeather.Sunny;
                }

                if (weatherRoll < 0.85)
                {
                    return SceneWeather.Cloudy;
                }

                if (weatherRoll < 0.95)
                {
                    return SceneWeather.Rain;
                }

                return SceneWeather.Storm;
            }

            if (weatherRoll < 0.25)
            {
                return SceneWeather.Sunny;
            }

            if (weatherRoll < 0.5)
            {
                return SceneWeather.Cloudy;
            }

            if (weatherRoll < 0.75)
            {
                return SceneWeather.Rain;
            }

            if (weatherRoll < 0.9)
            {
                return SceneWeather.Fog;
            }

            // In autumn the top 10 % of rolls becomes snow in November and storm in September or
            // October.
            if (currentMonth == 11)
            {
                return SceneWeather.Snow;
            }

            return SceneWeather.Storm;
        }

        /// <summary>
        /// Expected visitors as a share of hall capacity, clamped to the range 0.15 to 1, so even
        /// an empty festival shows a little crowd. Capacity is floored at 1 to avoid dividing by
        /// zero. Example: 600 expected in an 800 hall gives 0.75.
        /// </summary>
        internal float GetSceneVisitorLevel()
        {
            double expectedVisitors = CalculateExpectedVisitors();
            double capacity = Math.Max(1, GetHallCapacity());
            return (float)Math.Max(0.15, Math.Min(1.0, expectedVisitors / capacity));
        }

        /// <summary>
        /// Litter is shown only in December, and only after this year's festival recorded visitors.
        /// If several entries match, the loop keeps the last one in list order. The level scales
        /// from 0.25 to 1.0 with this year's visitors relative to the all-time maximum: 500 of a
        /// best-ever 1000 gives 0.25 + 0.75 × 0.5 = 0.625. When no maximum is recorded, the ratio
        /// counts as 1.
        /// </summary>
        internal float GetCleanupLevel()
        {
            if (_gameData == null || _gameData.CurrentMonth != 12)
            {
                return 0f;
            }
            FestivalHistoryEntry festivalHistoryEntry = null;
            foreach (FestivalHistoryEntry entry in _gameData.FestivalHistory)
            {
                if (entry.Year == _gameData.CurrentYear && entry.Visitors > 0)
                {
                    festivalHistoryEntry = entry;
                }
            }
            if (festivalHistoryEntry == null)
            {
                return 0f;
            }
            float visitorRatio = ((_gameData.MaxVisitorsEver > 0) ? ((float)festivalHistoryEntry.Visitors / _gameData.MaxVisitorsEver) : 1f);
            return 0.25f + 0.75f * Math.Max(0f, Math.Min(1f, visitorRatio));
        }

        /// <summary>
        /// Copies the logistics state into a LogisticsExtras snapshot for the scene, adding
        /// ready-made info texts. Hall, camp and parking texts are only set when that facility's
        /// size is 0 or more. The other info texts are always filled, whether or not the feature is
        /// active, so the reader has to check the matching flag. Merch stock counts include the old
        /// stock.
        /// </summary>
        internal LogisticsExtras BuildLogisticsExtras()
        {
            string[] sizes = new string[3] { "klein", "mittel", "gro\u00df" };
            LogisticsExtras logisticsInfo = new LogisticsExtras();
            logisticsInfo.Dixis = _gameData.CampsiteDixiCount;
            logisticsInfo.ToiletTrailers = _gameData.CampsiteToiletTrailers;
            logisticsInfo.ShowerTents = _gameData.CampsiteShowerTents;
            logisticsInfo.ShowerTrailers = _gameData.CampsiteShowerTrailers;
            // Negative security levels are shown as 0 in the numeric field, while SecurityInfo
            // below prints the raw level.
            logisticsInfo.Security = Math.Max(0, _gameData.SecurityLevel);
            logisticsInfo.FireBrigade = _gameData.HasFireDepartmentBooking;
            logisticsInfo.GreenPower = _gameData.EcoGreenEnergy;
            logisticsInfo.TravelSupport = _gameData.EcoTravelSupport;
            logisticsInfo.Marshals = _gameData.ParkingHasTrafficMarshals;
            // The VIP area counts as present once any package was sold or the VIP action ran this
            // year.
            logisticsInfo.VipArea = _gameData.VIPPackagesSold > 0 || _gameData.VIPActionDoneThisYear;
            int stockSum = _gameData.MerchStockShirts + _gameData.MerchStockPatches + _gameData.MerchStockPosters;
            int oldStockSum = _gameData.MerchOldStockShirts + _gameData.MerchOldStockPatches + _gameData.MerchOldStockPosters;
            logisticsInfo.MerchStock = stockSum + oldStockSum;
            logisticsInfo.HasMerch = _gameData.MerchHasShirts || _gameData.MerchHasPatches || _gameData.MerchHasPosters || logisticsInfo.MerchStock > 0 || _gameData.MerchUnitsSoldTotal > 0;
            logisticsInfo.VisitorLevel = GetSceneVisitorLevel();
            logisticsInfo.LitterLevel = GetCleanupLevel();
            logisticsInfo.Reputation = _gameData.Reputation;
            int campingComfort = GetCampsiteComfortScore();
            if (_gameData.SelectedHallSize >= 0)
            {
                // The size index is clamped to the range 0 to 2, so an out-of-range size still
                // picks a label instead of throwing.
                logisticsInfo.HallInfo = "Festivalhalle (" + sizes[Math.Max(0, Math.Min(2, _gameData.SelectedHallSize))] + ")\nKapazität: " + GetHallCapacity().ToString("N0") + " Gäste";
            }
            if (_gameData.CampsiteSize >= 0)
            {
                logisticsInfo.CampInfo = "Campingplatz (" + sizes[Math.Max(0, Math.Min(2, _gameData.CampsiteSize))] + ")\nKomfort: " + campingComfort + " / 100 - " + GetCampsiteComfortLabel(campingComfort);
            }
            if (_gameData.ParkingLotSize >= 0)
            {
                logisticsInfo.ParkingInfo = "Parkplatz (" + sizes[Math.Max(0, Math.Min(2, _gameData.ParkingLotSize))] + ")\n" + (_gameData.LastFestivalParkingOverflow ? "Beim letzten Festival übergelaufen!" : "Beim letzten Festival ohne Überlauf") + (_gameData.ParkingHasTrafficMarshals ? "\nMit Parkplatz-Einweisern" : "");
            }
            logisticsInfo.ToiletInfo = "Sanitär am Camp\n" + _gameData.CampsiteDixiCount + " Dixis, " + _gameData.CampsiteToiletTrailers + " Toilettenwagen\n" + _gameData.CampsiteShowerTents + " Duschzelte, " + _gameData.CampsiteShowerTrailers + " Duschwagen\nKomfort: " + campingComfort + " / 100";
            logisticsInfo.SecurityInfo = "Security-Personal\nStufe " + _gameData.SecurityLevel;
            logisticsInfo.FireInfo = "Feuerwehr-Kooperation gebucht\nErlaubt Pyro-Shows auf der Bühne";
            logisticsInfo.PowerInfo = "Ökostrom aktiv\nWindrad und Solarpanels versorgen das Festival";
            logisticsInfo.MerchInfo = "Merch-Stand\nLager: " + (_gameData.MerchStockShirts + _gameData.MerchOldStockShirts).ToString("N0") + " Shirts, " + (_gameData.MerchStockPatches + _gameData.MerchOldStockPatches).ToString("N0") + " Patches, " + (_gameData.MerchStockPosters + _gameData.MerchOldStockPosters).ToString("N0") + " Poster" + ((oldStockSum > 0) ? "\n(davon Altbestand: " + oldStockSum.ToString("N0") + " Stück)" : "");
            logisticsInfo.VipInfo = "VIP-Bereich\nBisher verkaufte VIP-Pakete: " + _gameData.VIPPackagesSold;
            logisticsInfo.ShuttleInfo = "Shuttle-Bus\nAnreise-Förderung (ÖPNV/Shuttle)";
            return logisticsInfo;
        }

        /// <summary>
        /// Perks are stored as keys in ChosenPerks. Each Perk method below returns a neutral value
        /// (1.0 multiplier or 0 bonus) unless its key is present.
        /// </summary>
        internal bool HasPerk(string key)
        {
            return _gameData.ChosenPerks.Contains(key);
        }

        internal double PerkMarketingEffectMultiplier()
        {
            if (!HasPerk("marketing_guru"))
            {
                return 1.0;
            }

            // marketing_guru raises marketing effect by 15 %.
            return 1.15;
        }

        internal double PerkCrewSalaryMultiplier()
        {
            if (!HasPerk("sparfuchs"))
            {
                return 1.0;
            }

            // sparfuchs cuts crew salaries by 10 %.
            return 0.9;
        }

        internal double PerkNegotiationBonus()
        {
            if (!HasPerk("verhandlungsprofi"))
            {
                return 0.0;
            }

            // verhandlungsprofi adds a flat 0.1 negotiation bonus, which ResearchNegotiationBonus
            // can add to separately.
            return 0.1;
        }

        internal int PerkStartMoodBonus()
        {
            if (!HasPerk("publikumsliebling"))
            {
                return 0;
            }

            return 5;
        }

        internal double PerkRiskMultiplier()
        {
            if (!HasPerk("krisenfest"))
            {
                return 1.0;
            }

            // krisenfest scales risk down to 85 %.
            return 0.85;
        }

        internal double PerkSponsorMultiplier()
        {
            if (!HasPerk("sponsoren_magnet"))
            {
                return 1.0;
            }

            return 1.1;
        }

        /// <summary>
        /// Research upgrades are stored as keys in UnlockedResearchUpgrades, and the VIP and
        /// presale checks above build their keys from a prefix plus a size.
        /// </summary>
        internal bool HasResearchUpgrade(string key)
        {
            return _gameData.UnlockedResearchUpgrades.Contains(key);
        }

        /// <summary>
        /// Without wetterfest2 there is no weather mitigation. With it, the mitigation is 0.08.
        /// </summary>
        internal double ResearchCampingWeatherMitigation()
        {
            if (!HasResearchUpgrade("wetterfest2"))
            {
                return 0.0;
            }

            return 0.08;
        }

        /// <summary>
        /// logistik1 raises gastro results by 8 %.
        /// </summary>
        internal double ResearchGastroMultiplier()
        {
            if (!HasResearchUpgrade("logistik1"))
            {
                return 1.0;
            }

            return 1.08;
        }

        internal double ResearchNegotiationBonus()
        {
            if (!HasResearchUpgrade("verhandlungsdaten"))
            {
                return 0.0;
            }

            return 0.05;
        }

        /// <summary>
        /// Because ActiveYearModifierKey holds a single key, at most one of the year-modifier
        /// methods below returns a non-neutral value at a time. This one makes hall costs 20 %
        /// higher under strict_authority.
        /// </summary>
        internal double GetYearModifierHallCostMultiplier()
        {
            if (!(_gameData.ActiveYearModifierKey == "strict_authority"))
            {
                return 1.0;
            }

            return 1.2;
        }

        internal double GetYearModifierSponsorMultiplier()
        {
            if (!(_gameData.ActiveYearModifierKey == "sponsor_friendly"))
            {
                return 1.0;
            }

            return 1.15;
        }

        /// <summary>
        /// marketing_discount lowers marketing cost to 80 %. It is separate from label_interest,
        /// which raises marketing effect.
        /// </summary>
        internal double GetYearModifierMarketingCostMultiplier()
        {
            if (!(_gameData.ActiveYearModifierKey == "marketing_discount"))
            {
                return 1.0;
            }

            return 0.8;
        }

        internal double GetYearModifierMarketingEffectMultiplier()
        {
            if (!(_gameData.ActiveYearModifierKey == "label_interest"))
            {
                return 1.0;
            }

            return 1.15;
        }

        /// <summary>
        /// generous_city lowers campsite cost to 85 %.
        /// </summary>
        internal double GetYearModifierCampsiteCostMultiplier()
        {
            if (!(_gameData.ActiveYearModifierKey == "generous_city"))
            {
                return 1.0;
            }

            return 0.85;
        }

        /// <summary>
        /// hard_negotiators makes band prices 10 % higher.
        /// </summary>
        internal double GetYearModifierBandPriceMultiplier()
        {
            if (!(_gameData.ActiveYearModifierKey == "hard_negotiators"))
            {
                return 1.0;
            }

            return 1.1;
        }

        /// <summary>
        /// calm_year scales risk to 85 %, matching the krisenfest perk factor, and the two can be
        /// combined by the caller.
        /// </summary>
        internal double GetYearModifierRiskMultiplier()
        {
            if (!(_gameData.ActiveYearModifierKey == "calm_year"))
            {
                return 1.0;
            }

            return 0.85;
        }

        /// <summary>
        /// Linearly blends two colours per channel, with t clamped to the range 0 to 1. Each
        /// channel is rounded half to even: halfway between 0 and 255 is 127.5, which gives 128.
        /// The result is built with FromArgb(r, g, b), so it is fully opaque whatever the inputs'
        /// alpha.
        /// </summary>
        internal Color LerpColor(Color a, Color b, double t)
        {
            if (t < 0.0)
            {
                t = 0.0;
            }

            if (t > 1.0)
            {
                t = 1.0;
            }

            int red = (int)Math.Round(a.R + (b.R - a.R) * t);
            int green = (int)Math.Round(a.G + (b.G - a.G) * t);
            int blue = (int)Math.Round(a.B + (b.B - a.B) * t);
            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// Unit purchase cost per merch item, built from an integer with scale 2: shirts 15.00,
        /// patches 3.00, and 6.00 for any other product name.
        /// </summary>
        internal static decimal MerchUnitCost(string product)
        {
            if (!(product == "shirts"))
            {
                if (!(product == "patches"))
                {
                    return new decimal(600, 0, 0, isNegative: false, 2);
                }

                return new decimal(300, 0, 0, isNegative: false, 2);
            }

            return new decimal(1500, 0, 0, isNegative: false, 2);
        }

        /// <summary>
        /// Reference sale price against which MerchPriceFactor measures the player's price: shirts
        /// 40.00, patches 8.00, anything else 15.00. All three values are non-zero, so the ratio
        /// there never divides by zero.
        /// </summary>
        internal static decimal MerchReferencePrice(string product)
        {
            if (!(product == "shirts"))
            {
                if (!(product == "patches"))
                {
                    return new decimal(1500, 0, 0, isNegative: false, 2);
                }

                return new decimal(800, 0, 0, isNegative: false, 2);
            }

            return new decimal(4000, 0, 0, isNegative: false, 2);
        }

        /// <summary>
        /// Base sell rate per product as a decimal fraction: shirts 0.12, patches 0.20, anything
        /// else 0.10.
        /// </summary>
        internal static decimal MerchSellRate(string product)
        {
            if (!(product == "shirts"))
            {
                if (!(product == "patches"))
                {
                    return new decimal(10, 0, 0, isNegative: false, 2);
                }

                return new decimal(20, 0, 0, isNegative: false, 2);
            }

            return new decimal(12, 0, 0, isNegative: false, 2);
        }

        /// <summary>
        /// Like the other merch lookups, any name other than "shirts" or "patches" is treated as
        /// posters.
        /// </summary>
        internal static string MerchProductName(string product)
        {
            if (!(product == "shirts"))
            {
                if (!(product == "patches"))
                {
                    return "Poster";
                }

                return "Patches";
            }

            return "T-Shirts";
        }

        /// <summary>
        /// Share of visitors arriving by car: 55 % normally, 35 % with travel support.
        /// </summary>
        internal double GetParkingCarShare()
        {
            if (!_gameData.EcoTravelSupport)
            {
                return 0.55;
            }

            return 0.35;
        }

        /// <summary>
        /// Stall space per market size: 0 → 12, 1 → 20, 2 → 30. Any other value, such as a negative
        /// "not built" size, gives 0.
        /// </summary>
        internal int GetMarketAreaCapacity()
        {
            if (_gameData.MarketAreaSize == 0)
            {
                return 12;
            }

            if (_gameData.MarketAreaSize == 1)
            {
                return 20;
            }

            if (_gameData.MarketAreaSize == 2)
            {
                return 30;
            }

            return 0;
        }

        /// <summary>
        /// Setup cost by size: 1 → 250, 2 → 420, and every other value, including 0, costs 130.
        /// </summary>
        internal int GetMarketAreaSetupCost(int size)
        {
            if (size == 1)
            {
                return 250;
            }

            if (size == 2)
            {
                return 420;
            }

            return 130;
        }

        /// <summary>
        /// Space already taken by booked stalls plus placed decorations, meant for comparison with
        /// GetMarketAreaCapacity.
        /// </summary>
        internal int GetUsedMarketSpace()
        {
            int usedSpace = 0;
            foreach (MarketStall bookedMarketStall in _gameData.BookedMarketStalls)
            {
                usedSpace += bookedMarketStall.Size;
            }
            foreach (MarketDecoration placedMarketDecoration in _gameData.PlacedMarketDecorations)
            {
                usedSpace += placedMarketDecoration.Size;
            }
            return usedSpace;
        }

        /// <summary>
        /// Estimated takings for one stall. The estimate multiplies visitors by a spend share (0.85
        /// for gastro, 0.45 otherwise), by size / 2, by a random variance between 0.8 and 1.2, and
        /// by the foot-traffic factor, then rounds to whole euros. Example: 1000 visitors, a gastro
        /// stall of size 2, variance 1.0 and factor 1.0 give 850. Each call draws from _random, so
        /// repeated estimates differ.
        /// </summary>
        internal decimal EstimateStallTurnover(MarketStall stall, int finalVisitors, double marketFootTrafficFactor)
        {
            double spendShare = ((!stall.IsGastro) ? 0.45 : 0.85);
            double sizeFactor = stall.Size / 2.0;
            double variance = 0.8 + _random.NextDouble() * 0.4;
            return (decimal)Math.Round(finalVisitors * spendShare * sizeFactor * variance * marketFootTrafficFactor, 0);
        }

        internal decimal GetMerchPrice(string product)
        {
            if (!(product == "shirts"))
            {
                if (!(product == "patches"))
                {
                    return _gameData.MerchPricePosters;
                }

                return _gameData.MerchPricePatches;
            }

            return _gameData.MerchPriceShirts;
        }

        /// <summary>
        /// Turns the player's merch price into a demand factor relative to the reference price. At
        /// or below reference, demand rises half as fast as the discount and is capped at 1.25:
        /// ratio 0.8 gives 1.1, and ratio 0.5 or lower gives 1.25. Above reference it falls
        /// hyperbolically: ratio 1.2 gives 1 / 1.5 ≈ 0.667. Past ratio 1.25 an extra exponential
        /// penalty applies: ratio 1.5 gives 0.444 × e^-0.3 ≈ 0.329.
        /// </summary>
        internal double MerchPriceFactor(string product)
        {
            decimal price = GetMerchPrice(product);
            decimal referencePrice = MerchReferencePrice(product);
            double ratio = (double)price / (double)referencePrice;
            if (ratio <= 1.0)
            {
                return Math.Min(1.25, 1.0 + (1.0 - ratio) * 0.5);
            }

            double factor = 1.0 / (1.0 + (ratio - 1.0) * 2.5);
            if (ratio > 1.25)
            {
                factor *= Math.Exp(-(ratio - 1.25) * 1.2);
            }

            return factor;
        }
    }
}
