/*
 * Plays one in-game year week by week through GameCore.AdvanceWeek, then checks the festival
 * report and the year change. ShellUi hands night steps and choices back to the core, and
 * RecordingNight answers each screen so the night keeps advancing. RecordingNight also keeps the
 * final report. The setup books a hall and four bands, so the year reaches its festival without
 * any player input.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZalveTix;

public class YearTests
{
    // Hands steps and choices back to the core as DesktopShell does.
    class ShellUi : NullGameUi, IGameUi
    {
        public GameCore Core;
        /// <summary>
        /// Without these two forwards, a step shown or a choice resolved would go nowhere and the
        /// night would stall.
        /// </summary>
        void IGameUi.ShowNightStep(FestivalNightStep step) => Core.NightRenderStep(step);
        void IGameUi.ResolveNightChoice(NightChoice choice) => Core.NightApplyResolved(choice);
    }

    // Records what the night screen is shown and answers like a player: the first choice, then "Weiter".
    class RecordingNight : INightView
    {
        public GameCore Core;
        public List<string> Steps = new List<string>();
        public int Problems, Results;
        public NightFinalReport Report;
        public void BeginStep(FestivalNightStep step) => Steps.Add(step.Kind);
        public void Header(string text) { }
        public void MoodChanged() { }
        /// <summary>
        /// Calm steps need no input, so the night moves on at once.
        /// </summary>
        public void Calm(string flavor, string logoFile) => Core.AdvanceFestivalNight();
        /// <summary>
        /// Always takes the first choice; counting problems lets the test compare them with results
        /// later.
        /// </summary>
        public void Problem(NightProblem problem) { Problems++; Core.ApplyNightChoice(problem.Choices[0]); }
        public void Result(NightChoice choice, string effectSummary, int scaledMood) { Results++; Core.AdvanceFestivalNight(); }
        public void Final(NightFinalReport report) => Report = report;
    }

    [Fact]
    public void AYearPlaysFromJanuaryToTheFinalReportAndTheYearChange()
    {
        // Seeded: a cheap band may drop out in August and call the festival off, as the game allows.
        var core = new GameCore { _gameData = new GameData(), _random = new System.Random(1) };
        var ui = new ShellUi { Core = core };
        var night = new RecordingNight { Core = core };
        core.Ui = ui;
        core.NightView = night;
        GameData d = core._gameData;
        int year = d.CurrentYear;

        // Takes 600 from the budget and marks hall size 0 as booked this year, so the year does
        // not wait for a hall booking.
        d.Budget -= 600; d.SelectedHallSize = 0; d.HasBookedHallThisYear = true;
        foreach (BandInfo band in GameCore.GarageBands.Take(4))
            core.FinalizeBandBooking(band, null, band.Cost, 10, "");
        Assert.Equal(4, d.BookedBandsList.Count);

        while (night.Report == null && d.CurrentYear == year) core.AdvanceWeek();

        // The loop before this stops when a report arrives or the year ends, so a missing report
        // fails here rather than hanging the test.
        NightFinalReport r = night.Report;
        Assert.NotNull(r);
        Assert.Equal(11, d.CurrentMonth);
        Assert.Contains("Auftritt", night.Steps);
        // Every problem must have led to exactly one result screen.
        Assert.Equal(night.Problems, night.Results);
        Assert.InRange(r.Visitors, 0, core.GetHallCapacity());
        Assert.InRange(r.Stars, 1, 5);
        Assert.NotEmpty(r.Moments);
        Assert.Single(d.FestivalHistory);
        // Closing the festival adds one history entry and clears the bookings.
        Assert.Empty(d.BookedBandsList);

        while (d.CurrentYear == year) core.AdvanceWeek();
        // After the year change the game is back in January, with no hall selected and no open tax
        // liability.
        Assert.Equal(1, d.CurrentMonth);
        Assert.Equal(-1, d.SelectedHallSize);
        Assert.Equal(0m, d.OpenTaxLiability);
    }
}
