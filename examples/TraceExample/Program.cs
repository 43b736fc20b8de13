using System;
using System.Diagnostics;

using DebugTracing;
using LocalTracer;

/// <summary>
/// Example host of LocalTracer and DebugTracing: traces each command-line argument through a
/// TraceSource holding the LocalTracer listeners and prints what their Log events carry, then
/// calls each DebugHelpers method with a console listener attached.
/// </summary>
internal static class Program
{
    private static void Main(string[] args)
    {
        var output = new OutputWindowTraceListener("OutputWindow");
        var compile = new CompileWinCCTraceListener("CompileWinCC");
        // This one prints nothing: its filter refuses every event.
        var silenced = new OutputWindowTraceListener("Silenced") { Filter = new DisableLogFilter() };
        output.Log += Print;
        compile.Log += Print;
        silenced.Log += Print;
        var source = new TraceSource("Example", SourceLevels.All);
        source.Listeners.Clear();
        source.Listeners.AddRange(new TraceListener[] { output, compile, silenced });
        foreach (var line in args)
        {
            source.TraceEvent(TraceEventType.Information, 0, line);
        }

        Trace.Listeners.Add(new ConsoleTraceListener());
        DebugHelpers.Trace();
        DebugHelpers.TraceText("text");
        DebugHelpers.TraceTextWithCode("text", 42);
        DebugHelpers.Checkpoint();
        DebugHelpers.Dump();
        DebugHelpers.DumpText("text");
    }

    private static void Print(object sender, LogEventArgs e)
    {
        Console.WriteLine("{0} {1}: {2}", ((TraceListener)sender).Name, e.eventType, e.logMessage);
    }
}
