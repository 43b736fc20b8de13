/*
 * Tests PairRegistry against the com0com setup found through Com0comRunner.GetInstallDir, whose
 * state is the "pairs" file in that directory; also checks how RunTool reads tool output and how
 * ComParameters parses text.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using S7200sim;
using Xunit;

public class PairRegistryTests
{
    // A registry as the program makes it, on the com0com stand-in with its state emptied.
    internal static PairRegistry EmptyRegistry()
    {
        // Without the stand-in a failed run would show a message box and wait for a person.
        Assert.NotEqual("", Com0comRunner.GetInstallDir());
        // Deleting the "pairs" file empties the state, so each test starts with no pairs.
        File.Delete(Path.Combine(Com0comRunner.GetInstallDir(), "pairs"));
        return new PairRegistry(new Control());
    }

    [Fact]
    public void InstallsChangesAndRemovesPairs()
    {
        var registry = EmptyRegistry();
        Assert.Equal("3", registry.InstallPair("3", "COM7", "COM8"));
        Assert.Equal("COM7", registry["3"][0]["portname"]);
        Assert.Equal("COM8", registry["3"][1]["portname"]);
        // Name checks ignore case: "com8" clashes with COM8.
        Assert.False(registry.IsNameAvailable("com8"));
        Assert.True(registry.IsNameAvailable("COM9"));
        var any = registry.InstallAnyPair();
        // Keys keep install order: "3", then the number InstallAnyPair chose.
        Assert.Equal(new[] { "3", any }, registry.Keys);
        var change = new ComPortPair();
        change[1]["emubr"] = "yes";
        registry.ChangePair("3", change);
        // The new value is uppercased and the unchanged portname survives.
        Assert.Equal("YES", registry["3"][1]["emubr"]);
        Assert.Equal("COM8", registry["3"][1]["portname"]);
        registry.RemovePair("3");
        // A fresh registry reloading from the tool sees only the remaining pair, so removal
        // persisted.
        var reloaded = new PairRegistry(new Control());
        reloaded.Reload();
        Assert.Equal(new[] { any }, reloaded.Keys);
    }

    [Fact]
    public void RunToolReadsPastAnEmptyLine()
    {
        // The shell prints an empty line first; RunTool reads past it and keeps only the non-empty
        // line.
        var lines = Com0comRunner.RunTool(new Control(), "/bin/sh", "-c \"echo; echo CNCA1 PortName=COM1\"");
        Assert.Equal(new[] { "CNCA1 PortName=COM1" }, lines);
    }

    [Fact]
    public void ComParametersLowerKeysUpperValuesAndSkipOtherPieces()
    {
        // The empty piece, "plain" with no '=' and "a=b=c" are skipped, and the later EmuBR=no
        // overrides yes.
        var parameters = new ComParameters("PortName=com5,EmuBR=yes,,plain,a=b=c,EmuBR=no");
        Assert.Equal(new Dictionary<string, string> { { "portname", "COM5" }, { "emubr", "NO" } }, parameters);
    }
}
