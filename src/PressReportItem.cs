/*
 * One press report line: the outlet, its text, a verdict value and the reputation change it
 * brings.
 */
namespace ZalveTix
{
    internal class PressReportItem {
        public int Verdict, RepDelta; public bool Real;
        public string Outlet = "", Text = "";
    }

}
