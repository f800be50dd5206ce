/*
 * Reads and writes save files as encrypted UTF-8 text split on '\n'. The reader decrypts the whole
 * file in its constructor and then hands out lines by index. The writer only buffers lines in
 * memory; it encrypts them and writes the file in one step when disposed, so it must be used in a
 * using block for anything to reach disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing.Drawing2D;

using System.Runtime.InteropServices;
using System.Security.Cryptography;
using ZalveTix;

namespace ZalveTix
{
    public partial class GameCore
    {
        // --- Encrypted save format ---
        internal class EncryptedSaveReader : ISaveLineReader, IDisposable {
            string[] _lines;
            int _index;
            public EncryptedSaveReader(string path) {
                byte[] plain = DecryptSaveBytes(File.ReadAllBytes(path));
                string text = Encoding.UTF8.GetString(plain);
                // An empty file gives no lines; otherwise the trailing newline leaves an empty
                // last element, which the next step drops, e.g. "a\nb\n" splits into "a", "b", ""
                // and ends as two lines.
                _lines = text.Length == 0 ? new string[0] : text.Split('\n');
                if (_lines.Length > 0 && _lines[_lines.Length - 1].Length == 0)
                    Array.Resize(ref _lines, _lines.Length - 1);
            }
            public bool EndOfStream { get { return _index >= _lines.Length; } }
            public string ReadLine() {
                // Returns null once all lines are consumed, matching StreamReader.ReadLine at end
                // of file, so callers can use either reader the same way.
                return _index < _lines.Length ? _lines[_index++] : null;
            }
            public void Dispose() { }
        }

        internal class EncryptedSaveWriter : IDisposable {
            string _path;
            StringBuilder _sb = new StringBuilder();
            public EncryptedSaveWriter(string path) { _path = path; }
            /// <summary>
            /// Convert.ToString turns a null value into an empty string, so a null still writes one
            /// empty line and keeps the line count intact.
            /// </summary>
            public void WriteLine(object value) { _sb.Append(Convert.ToString(value)); _sb.Append('\n'); }
            public void Dispose() {
                // Leaving the using block because of an exception keeps the previous file as it was.
                if (Marshal.GetExceptionPointers() != IntPtr.Zero) return;
                byte[] plain = Encoding.UTF8.GetBytes(_sb.ToString());
                File.WriteAllBytes(_path, EncryptSaveBytes(plain));
            }
        }

    }
}
