namespace ZalveTix
{
    internal class DesktopAudio : IAudioBackend
    {
        public void PlayEffect(byte[] wavData, float volume) { }
        public bool StartMusic(byte[] fileData, string extension) => false;
        public void PauseMusic() { }
        public void ResumeMusic() { }
        public void StopMusic() { }
        public void SetMusicVolume(float volume01) { }
        public bool MusicActive => false;
        public void Pump() { }
        public void StopVoice() { }
    }
}
