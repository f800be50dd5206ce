/*
 * Opens a native image-file dialog in a background task and hands the chosen path or an error text
 * to polling code. On Windows a PowerShell script shows the dialog, on macOS an AppleScript run
 * through osascript, and on Linux zenity with kdialog as the fallback. The callers use Start, then
 * poll TryTake until it returns true; Reset discards any pending result. All state is static and
 * guarded by one lock, and a ticket counter makes sure only the newest request can deliver a
 * result.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace ZalveTix.DesktopUi
{
    /// <summary>
    /// Nativer Dateidialog - ohne System.Windows.Forms:
    /// Windows: Windows-Bildauswahldialog über PowerShell, unter Linux zenity (bzw. kdialog),
    /// unter macOS der native Prompter von System Events. Ist kein passendes Werkzeug da,
    /// wird die Lage GESAGT, statt still ein leeres Ergebnis zu liefern.
    /// </summary>
    internal static class FilePicker
    {
        /// <summary>
        /// True from Start until the matching task finishes or Reset runs.
        /// </summary>
        public static bool Busy { get { lock (Gate) return _busy; } }

        /// <summary>Alten Ausgang entwerten, wenn eine neue Auswahl beginnt.</summary>
        public static void Reset()
        {
            // Incrementing the ticket makes any task that is still running drop its result; busy
            // is cleared, so a new Start may begin even while an old dialog is still open.
            lock (Gate)
            {
                _ticket++;
                _busy = false;
                _ready = false;
                _path = null;
                _error = null;
            }
        }

        /// <summary>Öffnet den Dialog im Hintergrund; das Ergebnis holt der Ablauf per TryTake ab.</summary>
        public static bool Start(string title)
        {
            int ticket;
            lock (Gate)
            {
                // Only one dialog at a time: a second Start while busy returns false and launches
                // nothing.
                if (_busy) return false;
                _busy = true;
                _ready = false;
                _path = null;
                _error = null;
                // The ticket is captured under the lock, so the task can later check whether it
                // still belongs to the current request.
                ticket = ++_ticket;
            }
            Task.Run(() =>
            {
                string path = null, err = null;
                // Any exception from starting the tools becomes an error text, so TryTake always
                // delivers either a path or an error, or neither when the dialog was cancelled.
                try { path = Run(title, out err); }
                catch (Exception ex) { err = "Der Dateidialog konnte nicht geöffnet werden (" + ex.Message + ")."; }
                lock (Gate)
                {
                    if (ticket != _ticket) return;   // nicht mehr die aktuelle Bitte
                    _busy = false;
                    _ready = true;
                    _path = path;
                    _error = err;
                }
            });
            return true;
        }

        /// <summary>
        /// Hands out a finished result exactly once: it returns false while nothing is ready, and
        /// after a successful take it clears the result, so the next call returns false again.
        /// </summary>
        public static bool TryTake(out string path, out string error)
        {
            lock (Gate)
            {
                path = null;
                error = null;
                if (!_ready) return false;
                path = _path;
                error = _error;
                _ready = false;
                _path = null;
                _error = null;
                return true;
            }
        }

        private static string Run(string title, out string error)
        {
            error = null;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RunWindows(title, out error);
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RunMac(title, out error);
            return RunLinux(title, out error);
        }

        private static string RunWindows(string title, out string error)
        {
            // The title sits inside a single-quoted PowerShell string, so each single quote is
            // doubled.
            string esc = title.Replace("'", "''");
            string script =
                "[Console]::OutputEncoding = [System.Text.Encoding]::UTF8; " +
                "Add-Type -AssemblyName System.Windows.Forms; " +
                "$owner = New-Object System.Windows.Forms.Form; $owner.TopMost = $true; " +
                "$d = New-Object System.Windows.Forms.OpenFileDialog; $d.Title = '" + esc + "'; " +
                "$d.Filter = 'Bilder (*.png;*.jpg;*.jpeg)|*.png;*.jpg;*.jpeg'; $d.CheckFileExists = $true; " +
                "if ($d.ShowDialog($owner) -eq [System.Windows.Forms.DialogResult]::OK) { Write-Output $d.FileName }";
            // -EncodedCommand: keine Anführungszeichen-Falle für den Datei-Parser.
            string encoded = Convert.ToBase64String(Encoding.Unicode.GetBytes(script));
            // -STA is needed because Windows Forms dialogs require a single-threaded apartment.
            string[] args = { "-NoProfile", "-NonInteractive", "-STA", "-EncodedCommand", encoded };
            int code; string stdout, stderr;
            // Process.Start throws Win32Exception when the executable is missing; pwsh is then
            // tried with the same arguments.
            try { Exec("powershell.exe", args, out code, out stdout, out stderr); }
            catch (System.ComponentModel.Win32Exception) { Exec("pwsh", args, out code, out stdout, out stderr); }

            string path = LastLine(stdout);
            // A non-empty last output line is taken as the path whatever the exit code; otherwise
            // an error is reported only for a nonzero exit code together with non-blank stderr,
            // and a cancel gives neither path nor error.
            if (path.Length > 0) { error = null; return path; }
            error = code == 0 || string.IsNullOrWhiteSpace(stderr)
                ? null : "Der Dateidialog meldet einen Fehler: " + FirstLine(stderr);
            return null;
        }

        private static string RunMac(string title, out string error)
        {
            // Der native Prompter löst sich mit Escape nach -128 selbst auf - das ist eine Abbrechung.
            string t = title.Replace("\\", "").Replace("\"", "");
            string[] args =
            {
                "-e", "tell application \"System Events\"", "-e", "activate",
                "-e", "set f to choose file with prompt \"" + t + "\" of type {\"png\", \"jpg\", \"jpeg\"}",
                "-e", "return POSIX path of f", "-e", "end tell"
            };
            int code; string stdout, stderr;
            Exec("osascript", args, out code, out stdout, out stderr);
            string path = LastLine(stdout);
            if (path.Length > 0 && code == 0) { error = null; return path; }
            // Error -128 or any "cancel" text in stderr counts as the user cancelling and produces
            // no error message.
            bool canceled = stderr != null &&
                (stderr.IndexOf("-128", StringComparison.Ordinal) >= 0 ||
                 stderr.IndexOf("cancel", StringComparison.OrdinalIgnoreCase) >= 0);
            error = canceled || string.IsNullOrWhiteSpace(stderr)
                ? null : "Der Dateidialog meldet einen Fehler: " + FirstLine(stderr);
            return null;
        }

        private static string RunLinux(string title, out string error)
        {
            // zenity (GTK, verbreitet) - fehlt es, kdialog unter ALLEN Desktops (
            // unter KDE ist zenity i. d. R. nicht vorhanden).
            int code; string stdout, stderr;
            try
            {
                Exec("zenity", new[]
                {
                    "--file-selection", "--title=" + title,
                    "--file-filter=Bilder | *.png *.jpg *.jpeg *.PNG *.JPG *.JPEG"
                }, out code, out stdout, out stderr);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                try
                {
                    // kdialog opens in the user's home directory, or in / when none is known.
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    Exec("kdialog", new[]
                    {
                        "--title", title,
                        "--getopenfilename", string.IsNullOrEmpty(home) ? "/" : home,
                        "*.png *.jpg *.jpeg *.PNG *.JPG *.JPEG|Bilder"
                    }, out code, out stdout, out stderr);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // Both tools missing is the one case reported as a setup error instead of as a
                    // dialog failure.
                    error = "Es wurde kein Dateidialog gefunden. Unter Linux braucht das Spiel dafür zenity " +
                            "oder kdialog (zum Beispiel: sudo apt install zenity).";
                    return null;
                }
            }
            string path = LastLine(stdout);
            if (path.Length > 0 && code == 0) { error = null; return path; }
            // Exit-Code 1 = vom Spieler abgebrochen (zenity und kdialog).
            error = code == 1 || string.IsNullOrWhiteSpace(stderr)
                ? null : "Der Dateidialog meldet einen Fehler: " + FirstLine(stderr);
            return null;
        }

        /// <summary>
        /// Runs a tool with its arguments added one by one through ArgumentList, which avoids
        /// quoting problems. Stderr is read asynchronously while stdout is read to the end, so a
        /// full error pipe cannot block the child while the parent waits on stdout.
        /// </summary>
        private static void Exec(string file, string[] args, out int code, out string stdout, out string stderr)
        {
            var psi = new ProcessStartInfo(file)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                StandardErrorEncoding = Encoding.UTF8
            };
            for (int i = 0; i < args.Length; i++) psi.ArgumentList.Add(args[i]);
            using (Process p = Process.Start(psi))
            {
                Task<string> err = p.StandardError.ReadToEndAsync();
                stdout = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                stderr = err.Result;
                code = p.ExitCode;
            }
        }

        /// <summary>
        /// Returns the last non-blank line with carriage returns, whitespace and byte-order marks
        /// removed, or "" for null or empty input; tool output may end with newlines or start with
        /// a byte-order mark.
        /// </summary>
        private static string LastLine(string s)
        {
            if (string.IsNullOrEmpty(s)) return "";
            string[] lines = s.Replace("\r", "").Split('\n');
            for (int i = lines.Length - 1; i >= 0; i--)
            {
                string l = lines[i].Trim().Trim('\uFEFF').Trim();
                if (l.Length > 0) return l;
            }
            return "";
        }

        private static string FirstLine(string s)
        {
            // Takes only the first line of the error output, cleaned the same way and cut to at
            // most 160 characters, so dialog messages stay short.
            string l = LastLine(s.Replace("\r", "").Split('\n')[0]);
            return l.Length <= 160 ? l : l.Substring(0, 160);
        }

        /// <summary>
        /// Lock object for all the fields below; every read and write of them happens under it.
        /// </summary>
        private static readonly object Gate = new object();
        private static int _ticket;
        private static bool _busy;
        private static bool _ready;
        private static string _path;
        private static string _error;
    }
}
