/*
 * The tests drive the example host as a child dotnet process, passing the test's words as its
 * arguments, and check its console output. That output holds the plug-in's log lines and, per
 * word, one status line for each butler. Run gathers that output as a list of lines. One test runs
 * a copy of the build without the bundle file to reach the error path. The others pick status
 * lines by their word prefix and check their fields.
 */
using System.Diagnostics;
using Xunit;

// Each test runs the built example in a process of its own, since the plug-in keeps its state in statics.
public class JobTests
{
    private static List<string> Run(string[] words, string dir = null)
    {
        // The working directory picks which copy of example.dll runs, and so where the plug-in
        // looks for trumpbundle, as the missing-bundle test relies on.
        var run = Process.Start(new ProcessStartInfo("dotnet", ["example.dll", .. words]) { WorkingDirectory = dir ?? AppContext.BaseDirectory, RedirectStandardOutput = true });
        // Output ending in a newline leaves a final empty entry, so lines[^2] is the last printed
        // line, the spawn frame's status line.
        var lines = run.StandardOutput.ReadToEnd().Split('\n').ToList();
        // Reading to the end before waiting keeps the child from blocking on a full output pipe.
        run.WaitForExit();
        return lines;
    }

    [Fact]
    public void LoadSpawnAndReskin()
    {
        var lines = Run(["spawn"]);
        Assert.Contains("[Info: RalriTra.TrumpButler] Trump Assets Loaded", lines);
        Assert.Contains("[Info: RalriTra.TrumpButler] Trump Instantiated", lines);
        Assert.Contains("[Info: RalriTra.TrumpButler] Audio Replaced", lines);
        Assert.StartsWith("spawn: butler model False, trump model True, ambience GodBless.ogg 20, murder music MURICA.ogg,", lines[^2]);
    }

    [Fact]
    public void MissingBundleIsLoggedAndButlerLeftAsIs()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        // Every file except the bundle is copied, so the example runs exactly as built but without
        // its assets.
        foreach (var file in Directory.GetFiles(AppContext.BaseDirectory).Where(f => Path.GetFileName(f) != "trumpbundle"))
            File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
        var lines = Run(["spawn"], dir);
        Assert.Contains($"[Error: RalriTra.TrumpButler] AssetBundle failed to load -- Could not find file '{dir}/trumpbundle'.", lines);
        Assert.DoesNotContain("[Info: RalriTra.TrumpButler] Trump Instantiated", lines);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void AnimatorFollowsTheButler()
    {
        var lines = Run(["spawn", "walk", "wait", "angry", "walk", "calm", "stab", "wait"]).Where(l => l.Contains("isWalking")).ToList();
        string[] expected = ["False False False", "True False False", "False False False", "False True False",
            "False True False", "False False False", "False False True", "False False False"];
        // Words such as "False," keep their comma and are skipped, so the three taken are the
        // isWalking, isAngry and isStabbing values. For example, "...playing False, isWalking True
        // isAngry False isStabbing False isDead False" gives "True False False".
        Assert.Equal(expected, lines.Select(l => string.Join(' ', l.Split(' ').Where(w => w is "True" or "False").Take(3))));
    }

    [Fact]
    public void SilencingSweepCutOffAndDeath()
    {
        var lines = Run(["spawn", "angry", .. Enumerable.Repeat("sweep", 12), "die", "wait"]);
        var sweeps = lines.Where(l => l.StartsWith("sweep:")).ToList();
        Assert.All(sweeps.Take(10), l => Assert.Contains("playing False", l));
        Assert.Contains("creatureSFX FakeNews.ogg playing True", sweeps[10]);
        Assert.Contains("creatureSFX WinMore.ogg playing True", sweeps[11]);
        // The death is logged once, even though isEnemyDead stays true through the following wait
        // frame.
        Assert.Single(lines, "[Info: RalriTra.TrumpButler] Trump Died");
        Assert.Contains("playing False, isWalking False isAngry False isStabbing False isDead True", lines.Single(l => l.StartsWith("die:")));
        Assert.Contains("isAngry True isStabbing False isDead True", lines.Single(l => l.StartsWith("wait:")));
    }
}
