/*
 * Holds one crew person's name, role, trait and counters; a new person starts with loyalty 50 and
 * skill 1.
 */
using System.Drawing.Drawing2D;

namespace ZalveTix
{
    public class CrewPerson {
        public string Name="",Role="",Trait="";
        public int Loyalty=50,Skill=1;
        public int Months;
        public bool Member;
        public bool Talked;
    }
}
