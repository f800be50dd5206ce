/*
 * Data records for player decisions and news: inbox items and interview questions each carry a
 * list of choices whose deltas change budget, reputation and the three awareness levels, next to
 * newspaper articles and monthly random events.
 */
using System;
using System.Collections.Generic;

namespace ZalveTix
{
    internal class InboxChoice {
        public string Label;
        public int BudgetDelta, ReputationDelta;
        public int LocalAwarenessDelta, NationalAwarenessDelta, InternationalAwarenessDelta;
        public string ResultText;
    }

    internal class InboxItem {
        public string Title, Description;
        public List<InboxChoice> Choices;
    }

    internal class NewspaperArticle {
        public string Headline, Body, LogoFileName;
    }

    internal class MonthlyRandomEventOption {
        public string Key, Message, LogoFileName;
        /// <summary>
        /// A delegate, so a random event option carries its consequence as code that runs when
        /// invoked, not as numbers.
        /// </summary>
        public Action Effect;
    }

    internal class InterviewChoice {
        public string Label;
        public int LocalAwarenessDelta, NationalAwarenessDelta, InternationalAwarenessDelta;
        public int ReputationDelta;
        public string ResultText;
    }

    internal class InterviewQuestion {
        public string QuestionText;
        public List<InterviewChoice> Choices;
    }
}
