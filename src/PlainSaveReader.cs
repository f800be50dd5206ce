/*
 * Reads an unencrypted save file line by line through a StreamReader behind the same
 * ISaveLineReader calls; disposing it closes the file.
 */
using System;
using System.IO;

namespace ZalveTix
{
    internal class PlainSaveReader : ISaveLineReader, IDisposable {
        StreamReader _sr;
        public PlainSaveReader(string path) { _sr = new StreamReader(path); }
        public bool EndOfStream { get { return _sr.EndOfStream; } }
        public string ReadLine() { return _sr.ReadLine(); }
        public void Dispose() { _sr.Dispose(); }
    }
}
