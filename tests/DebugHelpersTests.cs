/*
 * Checks that each DebugHelpers method writes a line naming its calling method, optionally
 * followed by "(code)" and ": text", and that dumped stacks begin at that caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using DebugTracing;
using Xunit;

public class DebugHelpersTests
{
    [Fact]
    public void HelpersWriteTheCallerAndTheStack()
    {
        var writer = new StringWriter();
        var listener = new TextWriterTraceListener(writer);
        Trace.Listeners.Add(listener);
        DebugHelpers.Trace();
        DebugHelpers.TraceText("text");
        DebugHelpers.TraceTextWithCode("coded", 42);
        DebugHelpers.Checkpoint();
        DebugHelpers.Dump();
        DebugHelpers.DumpText("dumped");
        // Removing the listener keeps trace output from other tests out of this writer.
        Trace.Listeners.Remove(listener);

        const string caller = "DebugHelpersTests.HelpersWriteTheCallerAndTheStack";
        var lines = writer.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
        Assert.Equal(caller, lines[0]);
        Assert.Equal(caller + ": text", lines[1]);
        Assert.Equal(caller + "(42): coded", lines[2]);
        // Only the start is fixed; the rest of the checkpoint line varies between runs.
        Assert.StartsWith(caller, lines[3]);
        // The stacks start at the caller, not in the helpers.
        Assert.StartsWith("at " + caller, lines[4].TrimStart());
        var dumped = Array.IndexOf(lines, "dumped");
        Assert.StartsWith("at " + caller, lines[dumped + 1].TrimStart());
    }
}
