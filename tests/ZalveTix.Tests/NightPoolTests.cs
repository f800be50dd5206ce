/*
 * Tests that the festival-night incident pools from GameCore.GetProblemPool are well formed and
 * change with game state, and that interview answers feed reputation, awareness and an
 * achievement. Each test builds its own core through NewCore and sets fields on the core or its
 * GameData directly. It then reads back either the pool, projected to titles by Titles, or the
 * values FinishInterview writes. A pool is asked for by night step kind plus an optional band
 * name, and the condition tests check that an incident's presence flips when one field changes.
 */
using System.Linq;
using Xunit;

namespace ZalveTix.Tests
{
    public class NightPoolTests
    {
        private static GameCore NewCore()
        {
            // A NullGameUi stands in for the display, and each test gets a new GameData, so hall
            // size, relationships or reputation set in one test are not seen by the next.
            return new GameCore { _gameData = new GameData(), Ui = new NullGameUi() };
        }

        /// <summary>
        /// Projecting to titles lets the condition tests check for an incident with Contains or
        /// DoesNotContain.
        /// </summary>
        private static string[] Titles(GameCore core, string kind, string band)
        {
            return core.GetProblemPool(kind, band).Select(p => p.Title).ToArray();
        }

        [Fact]
        public void EveryNightStepKindOffersDistinctIncidentsWithChoices()
        {
            GameCore core = NewCore();
            foreach (string kind in new[] { "Vorbereitung", "Einlass", "Umbau", "Auftritt" })
            {
                // Only the changeover and performance steps are given a band name; Vorbereitung
                // and Einlass are asked for with null.
                var pool = core.GetProblemPool(kind, kind == "Umbau" || kind == "Auftritt" ? "Hinterhof Thrasher" : null);
                Assert.NotEmpty(pool);
                // If two incidents shared a title, the distinct count would be smaller than the
                // pool count.
                Assert.Equal(pool.Count, pool.Select(p => p.Title).Distinct().Count());
                // Every choice of every incident must carry result text to show after it is
                // picked.
                Assert.All(pool, p => Assert.All(p.Choices, c => Assert.False(string.IsNullOrEmpty(c.ResultText))));
                // Crew-Einsätze sind kostenlos und haben einen Misserfolgs-Ausgang.
                Assert.All(pool.SelectMany(p => p.Choices).Where(c => c.IsCrewIntervention),
                    c => { Assert.Equal(0, c.BudgetDelta); Assert.NotNull(c.FailureOutcome); });
            }
        }

        [Fact]
        public void PyroAndParkingChaosAppearOnlyWhenTheirConditionHolds()
        {
            GameCore core = NewCore();
            core._gameData.SelectedHallSize = 2;
            // Single fails if the pyro incident is absent or listed twice, so this also checks
            // that it appears while no fire department booking is set.
            var pyro = core.GetProblemPool("Auftritt", "Hinterhof Thrasher").Single(p => p.Title == "Unangekündigte Pyro-Show");
            // Bußgeld in jeder Antwort: ca. 3.300 € bei großer Halle, keine Versicherungserstattung.
            Assert.All(pyro.Choices, c => { Assert.Contains("Bußgeld", c.Label); Assert.True(c.BudgetDelta <= -3300); Assert.True(c.GastroBonusDelta < 0); });
            // With the booking set, the pyro incident leaves the pool.
            core._gameData.HasFireDepartmentBooking = true;
            Assert.DoesNotContain("Unangekündigte Pyro-Show", Titles(core, "Auftritt", "Hinterhof Thrasher"));

            // No parking lot and 1000 visitors make parking chaos appear, while a lot of size 2
            // with the same visitor count removes it.
            core._gameData.ParkingLotSize = 0;
            core._festivalNightVisitors = 1000;
            Assert.Contains("Parkplatz-Chaos", Titles(core, "Einlass", null));
            core._gameData.ParkingLotSize = 2;
            Assert.DoesNotContain("Parkplatz-Chaos", Titles(core, "Einlass", null));
        }

        [Fact]
        public void BandRelationshipBringsDramaOrCareerMoment()
        {
            GameCore core = NewCore();
            // Takes the first medium or large band with popularity of at least 40; First throws if
            // no such band exists.
            BandInfo star = GameCore.MediumBands.Concat(GameCore.LargeBands).First(b => b.Popularity >= 40);
            // At -5 the band brings tension during the changeover and no career moment on stage;
            // at 80 both flip.
            core._gameData.BandRelationships[star.Name] = -5;
            Assert.Contains("Spannungen mit " + star.Name, Titles(core, "Umbau", star.Name));
            Assert.DoesNotContain(star.Name + " liefert den Moment des Abends", Titles(core, "Auftritt", star.Name));
            core._gameData.BandRelationships[star.Name] = 80;
            Assert.DoesNotContain("Spannungen mit " + star.Name, Titles(core, "Umbau", star.Name));
            Assert.Contains(star.Name + " liefert den Moment des Abends", Titles(core, "Auftritt", star.Name));
        }

        [Fact]
        public void InterviewAnswersChangeAwarenessAndReputation()
        {
            GameCore core = NewCore();
            // Starting from 20 lets the final check expect exactly 20 plus the summed reputation
            // gains.
            core._gameData.Reputation = 20;
            core.StartInterview();
            var first = core._interviewQueue.Select(q => q.QuestionText).ToList();
            Assert.Equal(3, first.Distinct().Count());
            int rep = 0, awareness = 0;
            // Wie DesktopShell.ShowInterview: jeweils die Antwort mit dem meisten Ansehen.
            foreach (InterviewQuestion q in core._interviewQueue)
            {
                Assert.Equal(3, q.Choices.Count);
                InterviewChoice best = q.Choices.OrderByDescending(c => c.ReputationDelta).First();
                // The test adds each answer's deltas into the core's accumulators itself, and
                // FinishInterview then applies the totals.
                core._interviewLocalGain += best.LocalAwarenessDelta;
                core._interviewNationalGain += best.NationalAwarenessDelta;
                core._interviewInternationalGain += best.InternationalAwarenessDelta;
                core._interviewReputationGain += best.ReputationDelta;
                rep += best.ReputationDelta;
                awareness += best.LocalAwarenessDelta + best.NationalAwarenessDelta + best.InternationalAwarenessDelta;
            }
            core.FinishInterview();
            // Always picking the answer with the most reputation has to earn between 9 and 12
            // points over the three questions.
            Assert.InRange(rep, 9, 12);
            Assert.Equal(20 + rep, core._gameData.Reputation);
            // This holds only if a new GameData's three awareness values sum to zero before the
            // interview.
            Assert.Equal(awareness, core._gameData.LocalAwareness + core._gameData.NationalAwareness + core._gameData.InternationalAwareness);
            // press_star is unlocked exactly when the gained reputation is 10 or more, so 9 must
            // leave it locked.
            Assert.Equal(rep >= 10, core._unlockedAchievements.Contains("press_star"));
            // Das nächste Interview stellt drei andere Fragen.
            core.StartInterview();
            Assert.Empty(core._interviewQueue.Select(q => q.QuestionText).Intersect(first));
        }
    }
}
