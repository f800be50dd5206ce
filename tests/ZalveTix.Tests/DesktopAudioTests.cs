using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework;
using Xunit;
using ZalveTix;

public class DesktopAudioTests
{
    // Runs the frame loop (dispatcher + Pump) until the track is over; returns the seconds it took.
    static double PlayToEnd(DesktopAudio audio)
    {
        var clock = Stopwatch.StartNew();
        while (audio.MusicActive && clock.Elapsed.TotalSeconds < 5) { FrameworkDispatcher.Update(); audio.Pump(); Thread.Sleep(10); }
        Assert.False(audio.MusicActive);
        return clock.Elapsed.TotalSeconds;
    }

    [Fact]
    public void Mp3MusicPlaysToItsEnd()
    {
        var audio = new DesktopAudio();
        // Data/tone.mp3: 0.4 s sine, mono, 16 kHz, 16 kbit/s.
        Assert.True(audio.StartMusic(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Data", "tone.mp3")), ".mp3"));
        Assert.True(audio.MusicActive);
        Assert.InRange(PlayToEnd(audio), 0.3, 2.0);
        Assert.False(audio.StartMusic(new byte[64], ".mp3"));
    }

    [Fact]
    public void GameWavPlaysAsEffectAndAsPausableMusic()
    {
        var audio = new DesktopAudio();
        byte[] jingle = new GameCore().GetSoundEffectWav("achievement");
        audio.PlayEffect(jingle, 0.6f);
        audio.PlayEffect(jingle, 0.6f);

        Assert.True(audio.StartMusic(jingle, ".wav"));
        audio.PauseMusic();
        // A paused track outlasts its length (0.34 s) and still counts as active, so MusicDirector waits.
        for (int i = 0; i < 50; i++) { FrameworkDispatcher.Update(); audio.Pump(); Thread.Sleep(10); }
        Assert.True(audio.MusicActive);
        audio.ResumeMusic();
        PlayToEnd(audio);
    }
}
