/*
 * Plain definition records for yearly goals, achievements, perk choices, research upgrades and
 * year modifiers; each holds only public fields, with no behavior, and is filled in by other code.
 */
namespace ZalveTix
{
    internal class YearGoalDef {
        public string Key, Title, Desc; public int RepBonus, Tier;
    }

    internal class AchievementDef {
        public string Key, Icon, Title, Description, Hint;
    }

    internal class PerkOption {
        public string Key, Icon, Title, Description;
    }

    internal class ResearchUpgradeTemplate {
        public string Key, Icon, Title, Description;
        public int Cost;
        public string Prerequisite;
    }

    internal class YearModifierDef {
        public string Key, Icon, Title, Description;
    }
}
