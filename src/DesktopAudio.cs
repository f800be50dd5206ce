using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using NLayer;

namespace ZalveTix
{
    /// <summary>
    /// MonoGame/OpenAL backend. Effects are SoundEffects, loaded once per WAV array. Music is a
    /// WAV instance or an MP3 that NLayer decodes and Pump() streams into a
    /// DynamicSoundEffectInstance.
    /// </summary>
    internal sealed class DesktopAudio : IAudioBackend
    {
        readonly Dictionary<byte[], SoundEffect> _effects = new Dictionary<byte[], SoundEffect>();
        /// <summary>
        /// The running track, either a WAV instance or the MP3 stream; null when none is loaded.
        /// </summary>
        SoundEffectInstance _music;
        SoundEffect _musicWav;
        /// <summary>
        /// MP3 decoder; null for WAV and once the file is fully decoded.
        /// </summary>
        MpegFile _mp3;
        float[] _samples;
        byte[] _pcm;
        float _volume = 1f;

        public bool MusicActive { get { return _music != null; } }

        public DesktopAudio()
        {
            // Opens the OpenAL device right away, so a machine without sound fails here, where
            // DesktopApp catches it, and not later in the frame loop.
            new DynamicSoundEffectInstance(22050, AudioChannels.Mono).Dispose();
        }

        public void PlayEffect(byte[] wavData, float volume)
        {
            if (!_effects.TryGetValue(wavData, out SoundEffect effect))
            {
                effect = SoundEffect.FromStream(new MemoryStream(wavData));
                _effects[wavData] = effect;
            }
            effect.Play(volume, 0f, 0f);
        }

        public bool StartMusic(byte[] fileData, string extension)
        {
            StopMusic();
            try
            {
                if (extension == ".mp3")
                {
                    _mp3 = new MpegFile(new MemoryStream(fileData));
                    // Ein Puffer = etwa eine Zehntelsekunde, interleaved über alle Kanäle.
                    _samples = new float[_mp3.SampleRate / 10 * _mp3.Channels];
                    _pcm = new byte[_samples.Length * 2];
                    _music = new DynamicSoundEffectInstance(_mp3.SampleRate,
                        _mp3.Channels == 2 ? AudioChannels.Stereo : AudioChannels.Mono);
                    Pump();
                }
                else
                {
                    _musicWav = SoundEffect.FromStream(new MemoryStream(fileData));
                    _music = _musicWav.CreateInstance();
                }
                _music.Volume = _volume;
                _music.Play();
                return true;
            }
            // Unreadable or unsupported data: MusicDirector tries the next track.
            catch { StopMusic(); return false; }
        }

        /// <summary>
        /// Called every frame: keeps three MP3 buffers queued and unloads a track that has ended,
        /// so MusicActive turns false.
        /// </summary>
        public void Pump()
        {
            if (!(_music is DynamicSoundEffectInstance stream))
            {
                // WAV: Paused bleibt Paused, Stopped heißt zu Ende gespielt.
                if (_music != null && _music.State == SoundState.Stopped) StopMusic();
                return;
            }
            while (_mp3 != null && stream.PendingBufferCount < 3)
            {
                int n = _mp3.ReadSamples(_samples, 0, _samples.Length);
                if (n <= 0) { _mp3.Dispose(); _mp3 = null; break; }
                for (int i = 0; i < n; i++)
                {
                    short s = (short)(Math.Clamp(_samples[i], -1f, 1f) * short.MaxValue);
                    _pcm[2 * i] = (byte)s;
                    _pcm[2 * i + 1] = (byte)(s >> 8);
                }
                stream.SubmitBuffer(_pcm, 0, n * 2);
            }
            if (_mp3 == null && stream.PendingBufferCount == 0) StopMusic();
        }

        public void PauseMusic() { if (_music != null) _music.Pause(); }

        public void ResumeMusic() { if (_music != null) _music.Resume(); }

        public void StopMusic()
        {
            if (_music != null) { _music.Stop(); _music.Dispose(); _music = null; }
            if (_musicWav != null) { _musicWav.Dispose(); _musicWav = null; }
            if (_mp3 != null) { _mp3.Dispose(); _mp3 = null; }
        }

        public void SetMusicVolume(float volume01)
        {
            _volume = volume01;
            if (_music != null) _music.Volume = volume01;
        }

        /// <summary>
        /// Voices are not implemented yet (DesktopShell.PlayVoice returns early), so there is
        /// nothing to stop.
        /// </summary>
        public void StopVoice() { }
    }
}
