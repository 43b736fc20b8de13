/*
 * Checks both LocalTracer listeners through their Log events. OutputWindowTraceListener formats
 * traced events and passes Write and WriteLine text through raw; CompileWinCCTraceListener reports
 * only traced events. Test parallelization is off because tests here share static trace and
 * settings state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using LocalTracer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TraceListenerTests
{
    /// <summary>
    /// A bracketed date and time, then "+", five digits and "мс", ending in a tab.
    /// </summary>
    const string Stamp = @"\[\d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d\] \+\d{5} мс\t";

    // Traces "hello" through a TraceSource that holds only the listener, then writes raw text.
    static List<string> Run(TraceListener listener, string source)
    {
        var lines = new List<string>();
        EventHandler<LogEventArgs> log = (s, e) => lines.Add(e.logMessage);
        // The two listener types each declare Log separately, so each is subscribed through its
        // own type.
        if (listener is OutputWindowTraceListener output)
            output.Log += log;
        else
            ((CompileWinCCTraceListener)listener).Log += log;
        var traceSource = new TraceSource(source, SourceLevels.All);
        // Clearing drops the default listener so only the listener under test receives the event.
        traceSource.Listeners.Clear();
        traceSource.Listeners.Add(listener);
        traceSource.TraceEvent(TraceEventType.Information, 1, "hello");
        listener.Write("raw");
        listener.WriteLine("line");
        return lines;
    }

    [Fact]
    public void OutputWindowListenerFormatsEventsAndPassesRawWrites()
    {
        var lines = Run(new OutputWindowTraceListener(), "nb");
        // The short source "nb" is followed by two tabs, while "S7200simulator" gets one.
        Assert.Matches("^nb\t\t" + Stamp + "hello$", lines[0]);
        // WriteLine adds "\n" to the text it passes on.
        Assert.Equal(new[] { "raw", "line\n" }, lines.GetRange(1, 2));
        Assert.Equal(3, lines.Count);
        Assert.Matches("^S7200simulator\t" + Stamp + "hello$", Run(new OutputWindowTraceListener(), "S7200simulator")[0]);
    }

    [Fact]
    public void DisableLogFilterSilencesTracedEvents()
    {
        var listener = new OutputWindowTraceListener { Filter = new DisableLogFilter() };
        // The filter drops the traced event but not the raw writes.
        Assert.Equal(new[] { "raw", "line\n" }, Run(listener, "nb"));
    }

    [Fact]
    public void CompileWinCCListenerFormatsEventsAndDropsWrites()
    {
        var lines = Run(new CompileWinCCTraceListener(), "nb");
        // Only the traced event arrives; Write and WriteLine raise nothing.
        Assert.Matches("^nb\t\t" + Stamp + "hello$", Assert.Single(lines));
    }
}
