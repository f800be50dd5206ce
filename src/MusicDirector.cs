/*
 * Plays a shuffled background playlist through an audio backend. The constructor takes pak keys
 * starting with "Music/" (ignoring case) or, when there are none, .mp3 and .wav files from the
 * music folder, then shuffles. Next walks the list, reshuffles each time it wraps and skips tracks
 * that cannot be read or started. Update starts the next track whenever the backend reports no
 * music playing, but stops doing so after three calls of Next that found nothing playable.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZalveTix
{
    /// <summary>
    /// Shuffled background playlist. Sources are the pak entries under Music/ or,
    /// if there are none, the audio files in the music folder on disk.
    /// </summary>
    internal sealed class MusicDirector
    {
        readonly IAudioBackend _audio;
        readonly Func<string, byte[]> _readPak;
        readonly Random _random = new Random();

        readonly List<string> _playlist = new List<string>();
        /// <summary>
        /// True when playlist entries are pak keys read through _readPak, false when they are file
        /// paths on disk.
        /// </summary>
        bool _fromPak;
        /// <summary>
        /// Starts at -1 so the first call to Next lands on index 0.
        /// </summary>
        int _index = -1;
        /// <summary>
        /// Counts calls to Next that found no playable track; nothing in this class resets it, so
        /// once it reaches 3 Update stops advancing on its own.
        /// </summary>
        int _failures;

        public bool Muted { get; private set; }
        public bool HasTracks { get { return _playlist.Count > 0; } }
        public string CurrentTrack { get; private set; }
        public int Volume { get; private set; }

        public MusicDirector(IAudioBackend audio, IEnumerable<string> pakKeys,
                             Func<string, byte[]> readPak, string musicFolder) {
            _audio = audio; _readPak = readPak;
            Volume = 80;

            if (pakKeys != null) {
                foreach (string key in pakKeys)
                    if (key.StartsWith("Music/", StringComparison.OrdinalIgnoreCase))
                        _playlist.Add(key);
            }
            if (_playlist.Count > 0) { _fromPak = true; }
            else if (musicFolder != null && Directory.Exists(musicFolder)) {
                foreach (string f in Directory.GetFiles(musicFolder)) {
                    string ext = Path.GetExtension(f).ToLowerInvariant();
                    if (ext == ".mp3" || ext == ".wav") _playlist.Add(f);
                }
            }
            Shuffle();
        }

        void Shuffle() {
            // Fisher–Yates: each position from the end swaps with a random position at or below
            // it, e.g. with 3 tracks index 2 swaps with 0–2, then index 1 with 0–1.
            for (int i = _playlist.Count - 1; i > 0; i--) {
                int j = _random.Next(i + 1);
                string t = _playlist[i]; _playlist[i] = _playlist[j]; _playlist[j] = t;
            }
        }

        public void Start() { Next(); }

        public void Next() {
            if (_playlist.Count == 0) return;
            // At most one attempt per playlist entry, so a list with only broken tracks ends after
            // one pass instead of looping forever.
            for (int attempt = 0; attempt < _playlist.Count; attempt++) {
                _index++;
                if (_index >= _playlist.Count) { Shuffle(); _index = 0; }
                string track = _playlist[_index];
                byte[] bytes = null;
                try { bytes = _fromPak ? _readPak(track) : File.ReadAllBytes(track); }
                catch { }
                // A null result from the pak reader and a swallowed read exception both skip to
                // the next track.
                if (bytes == null) continue;

                // Volume is applied before each start, mapping 0–100 to 0.0–1.0, e.g. 80 becomes
                // 0.8.
                _audio.SetMusicVolume(Volume / 100f);
                if (_audio.StartMusic(bytes, Path.GetExtension(track).ToLowerInvariant())) {
                    CurrentTrack = Path.GetFileName(track);
                    // A track started while muted is paused at once, so CurrentTrack still names
                    // it and unmuting resumes it.
                    if (Muted) _audio.PauseMusic();
                    return;
                }
            }
            // Reached only when every attempt failed.
            CurrentTrack = null;
            _failures++;
        }

        public void Update() {
            if (Muted || _playlist.Count == 0) return;
            if (!_audio.MusicActive && _failures < 3) Next();
        }

        public void SetMuted(bool muted) {
            Muted = muted;
            if (muted) _audio.PauseMusic(); else _audio.ResumeMusic();
        }

        public void SetVolume(int percent) {
            // Clamps to 0–100, e.g. 130 becomes 100 and -5 becomes 0.
            Volume = Math.Max(0, Math.Min(100, percent));
            _audio.SetMusicVolume(Volume / 100f);
        }
    }
}
