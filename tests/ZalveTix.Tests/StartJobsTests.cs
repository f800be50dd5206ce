/*
 * Round-trips save slots, options and custom bands through files under GameCore.DataDir, checking
 * what a fresh core or shell reads back. NewCore deletes every file starting with the slot's save
 * prefix first, so a leftover from an earlier run cannot make a load succeed. The tests cover a
 * plain save and load, a start screen that must pick up a save made after it was first shown, a
 * save with one damaged byte that must be refused, options that must survive a new shell, and a
 * custom band store that is committed, reloaded and emptied again.
 */
using System.IO;
using Xunit;
using ZalveTix;
using ZalveTix.DesktopUi;

public class StartJobsTests
{
    static GameCore NewCore(int slot)
    {
        var core = new GameCore { _gameData = new GameData(), _currentSaveSlot = slot };
        foreach (var f in Directory.GetFiles(GameCore.DataDir, "dorlavo_save_slot" + slot + "*")) File.Delete(f);
        return core;
    }

    [Fact]
    public void SavedGameLoadsBackIntoItsSlot()
    {
        var core = NewCore(2);
        core._gameData.Budget = 4321;
        core._gameData.CurrentMonth = 7;
        core._gameData.PlayerName = "Dorlavo";
        core.SaveGame();

        // A second core with a new GameData proves the values come from the file, not from memory.
        var loaded = new GameCore { _gameData = new GameData(), _currentSaveSlot = 2 };
        Assert.True(loaded.LoadGame());
        Assert.Equal(4321, loaded._gameData.Budget);
        Assert.Equal(7, loaded._gameData.CurrentMonth);
        Assert.Equal("Dorlavo", loaded._gameData.PlayerName);
        // The preview starts with the player name and the zero-padded month, here "07/".
        Assert.StartsWith("Dorlavo · 07/", loaded.GetSaveSlotPreview(2));
    }

    [Fact]
    public void StartScreenShowsASlotSavedSinceItWasLastShown()
    {
        var core = NewCore(2);
        core._gameData.PlayerName = "Dorlavo";
        var sh = new DesktopShell(core);
        sh.Start = new StartScreen(sh);
        // The screen is shown before the save and again after it, and the second Show must reflect
        // the new file.
        sh.Show(sh.Start);
        core.SaveGame();
        sh.Show(sh.Start);

        var slot2 = sh.Start.Children.OfType<UiButton>().Single(b => b.Text.StartsWith("Slot 2"));
        // Month 01 comes from the value CurrentMonth has in a new GameData.
        Assert.Contains("Dorlavo · 01/", slot2.Text);
        Assert.True(slot2.Enabled);
    }

    [Fact]
    public void DamagedSaveIsRefusedAndNotLoaded()
    {
        var core = NewCore(3);
        core._gameData.Budget = 999;
        core.SaveGame();
        string path = core.GetSaveSlotFilePath(3);
        byte[] bytes = File.ReadAllBytes(path);
        // XOR with 0x5A changes the middle byte while leaving the file's length unchanged.
        bytes[bytes.Length / 2] ^= 0x5A;
        File.WriteAllBytes(path, bytes);

        var other = new GameCore { _gameData = new GameData(), _currentSaveSlot = 3 };
        int budgetBefore = other._gameData.Budget;
        Assert.False(other.LoadGame());
        // A refused load must leave the current GameData untouched.
        Assert.Equal(budgetBefore, other._gameData.Budget);
        Assert.Equal("Beschädigt oder nicht lesbar", other.GetSaveSlotPreview(3));

        var sh = new DesktopShell(new GameCore { _gameData = new GameData(), _currentSaveSlot = 1 });
        sh.LoadSlot(3);
        // Loading the damaged slot through the shell must not switch the core away from slot 1.
        Assert.Equal(1, sh.Core._currentSaveSlot);
    }

    [Fact]
    public void OptionsComeBackAfterARestart()
    {
        var sh = new DesktopShell(new GameCore()) { StreamerMode = true, SfxEnabled = false, ShowIntro = false };
        sh.Core._defaultDifficulty = 3;
        Render3DSettings.Quality = 3;
        Render3DSettings.FilmGrain = true;
        DesktopSettings.Save(sh);
        // Render3DSettings are static, so resetting them after Save shows that Load restores them
        // from the file rather than from leftover values.
        Render3DSettings.Quality = 0;
        Render3DSettings.FilmGrain = false;

        var again = new DesktopShell(new GameCore());
        DesktopSettings.Load(again);
        Assert.True(again.StreamerMode);
        Assert.False(again.SfxEnabled);
        Assert.False(again.ShowIntro);
        Assert.Equal(3, again.Core._defaultDifficulty);
        Assert.Equal(3, Render3DSettings.Quality);
        Assert.True(Render3DSettings.FilmGrain);
        // Deleting the settings file keeps these options out of later tests and runs.
        File.Delete(Path.Combine(GameCore.DataDir, "dorlavo_settings.txt"));
    }

    [Fact]
    public void CustomBandIsStoredAppliedAndReadBack()
    {
        CustomBandStore.Items.Clear();
        // A built-in band's name counts as taken even while the custom store is empty.
        Assert.True(CustomBandStore.NameTaken("Hinterhof Thrasher", null));
        CustomBandStore.Items.Add(new CustomBand { Name = "Frankenwald Feuer", Tag = 3, Level = 1 });
        Assert.True(CustomBandStore.Commit());
        // Commit puts the custom band into SmallBands, and Tag 3 shows up there as genre Folk.
        Assert.Contains(GameCore.SmallBands, b => b.IsCustom && b.Name == "Frankenwald Feuer" && b.Genre == "Folk");

        CustomBandStore.Load();
        CustomBandStore.Apply();
        Assert.Single(CustomBandStore.Items);
        // The name check ignores case: the lower-case spelling still counts as taken.
        Assert.True(CustomBandStore.NameTaken("frankenwald feuer", null));
        // Level 1 gives the custom band 35 minutes of play time.
        Assert.Equal(35, GameCore.BandPlayMinutes["Frankenwald Feuer"]);

        CustomBandStore.Items.Clear();
        CustomBandStore.Commit();
        // Committing an empty store removes every custom band from SmallBands again.
        Assert.DoesNotContain(GameCore.SmallBands, b => b.IsCustom);
    }
}
