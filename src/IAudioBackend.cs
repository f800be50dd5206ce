/*
 * Sound backend contract: one-shot effects from WAV bytes, plus one music track that can be
 * started, paused, resumed, stopped and re-volumed.
 */
namespace ZalveTix
{
    internal interface IAudioBackend
    {
        void PlayEffect(byte[] wavData, float volume);
        bool StartMusic(byte[] fileData, string extension);
        void PauseMusic();
        void ResumeMusic();
        void StopMusic();
        void SetMusicVolume(float volume01);
        bool MusicActive { get; }
    }
}
