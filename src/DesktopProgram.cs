/*
 * Entry point for the desktop build: installs a crash logger that appends a timestamped exception
 * line to a file in the data folder, then runs the app and disposes it.
 */
using System;

namespace ZalveTix
{
    public static class DesktopProgram {
        [STAThread]
        public static void Main() {
            GameCore.CrashLogger = ex => System.IO.File.AppendAllText(System.IO.Path.Combine(GameCore.DataDir, "dorlavo_crash.log"), DateTime.Now + " " + ex + Environment.NewLine);
            using (DesktopApp app = new DesktopApp()) {
                app.Run();
            }
        }
    }
}
