/*
 * Plain data record for one tutorial step, including a completion check over GameData.
 */
using ZalveTix;

namespace ZalveTix.DesktopUi
{
    internal sealed class TutorialTask
    {
        public string Title, Hint, Who, Story, Menu;
        public int Bit;
        public string SeenMenu;
        public System.Func<GameData, bool> Done;
    }
}
