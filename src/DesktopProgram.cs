using System;

namespace ZalveTix
{
    public static class DesktopProgram {
        /// <summary>
        /// Single-threaded apartment, as required by Windows UI and COM components.
        /// </summary>
        [STAThread]
        public static void Main() {
            using (DesktopApp app = new DesktopApp()) {
                app.Run();
            }
        }
    }
}
