using System.Collections.Generic;

namespace ZalveTix
{
    public partial class GameCore
    {
        internal List<InterviewQuestion> GetInterviewQuestionPool() => new List<InterviewQuestion>();
        internal List<NightProblem> GetProblemPool(string stepKind, string bandName) => new List<NightProblem>();
    }
}
