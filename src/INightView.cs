/*
 * Callbacks through which a festival night reports its steps, header text, mood changes, calm
 * moments, problems, choice results and final report.
 */
namespace ZalveTix
{
    internal interface INightView
    {
        void BeginStep(FestivalNightStep step);
        void Header(string text);
        void MoodChanged();
        void Calm(string flavor, string logoFile);
        void Problem(NightProblem problem);
        void Result(NightChoice choice, string effectSummary, int scaledMood);
        void Final(NightFinalReport report);
    }
}
