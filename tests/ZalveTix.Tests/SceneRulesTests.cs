/*
 * Checks CityModel's clip lookup and frame indexing, using five unbuilt GpuMesh objects only as
 * identity markers. Clip "walk" covers frames 1 to 3, and "idle" has no frames.
 */
using System.Runtime.CompilerServices;
using Xunit;
using ZalveTix;

public class SceneRulesTests
{
    // GpuMesh needs a GraphicsDevice; the lookup only hands the frames on, so unbuilt ones do.
    [Fact]
    public void CityModelFindsClipsWrapsFramesAndFallsBackToTheRestPose()
    {
        var f = new GpuMesh[5];
        for (int i = 0; i < f.Length; i++) f[i] = (GpuMesh)RuntimeHelpers.GetUninitializedObject(typeof(GpuMesh));
        var m = new CityModel { Name = "worker", ClipName = new[] { "walk", "idle" }, ClipStart = new[] { 1, 4 }, ClipCount = new[] { 3, 0 }, Frames = f };

        Assert.Equal(0, m.Clip("walk"));
        Assert.Equal(-1, m.Clip("strum"));
        Assert.Equal(3, m.FrameCount(0));
        Assert.Equal(1, m.FrameCount(-1));
        Assert.Equal(1, m.FrameCount(1));
        Assert.Same(f[2], m.Frame(0, 1));
        // Index 3 wraps modulo the clip's 3 frames back to f[1], and index -1 wraps to the last
        // frame, f[3].
        Assert.Same(f[1], m.Frame(0, 3));
        Assert.Same(f[3], m.Frame(0, -1));
        // An unknown clip (-1) and the empty idle clip both give f[0], the rest pose.
        Assert.Same(f[0], m.Frame(-1, 2));
        Assert.Same(f[0], m.Frame(1, 0));
    }
}
