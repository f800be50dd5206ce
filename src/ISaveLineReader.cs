/*
 * Disposable line-by-line reader for save data, with an end-of-stream flag.
 */
using System;

namespace ZalveTix
{
    internal interface ISaveLineReader : IDisposable
    {
        bool EndOfStream { get; }
        string ReadLine();
    }
}
