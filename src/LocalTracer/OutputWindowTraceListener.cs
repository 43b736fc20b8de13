/*
 * Builds the same tab-aligned, timestamped lines as CompileWinCCTraceListener from TraceEvent
 * messages and raises them through the Log event for subscribers to display. Unlike that listener,
 * Write and WriteLine also reach subscribers, passing the text through unformatted as Information
 * with an empty source. TraceData and the format overload of TraceEvent discard their input.
 */
using System;
using System.Security.Permissions;
using System.Diagnostics;
using System.Text;

namespace LocalTracer
{
	[HostProtection(SecurityAction.LinkDemand, Synchronization = true)]
	public class OutputWindowTraceListener : TraceListener
	{
		Stopwatch stopWatch;
		private readonly object m_eventLock = new object();
		private EventHandler<LogEventArgs> m_Log;

		public event EventHandler<LogEventArgs> Log
		{
			add { lock(m_eventLock) { m_Log += value; } }
			// Add and remove run under the lock so that two concurrent subscriptions cannot lose
			// an update to the combined delegate.
			remove { lock(m_eventLock) { m_Log -= value; } }
		}
		protected void OnLog(LogEventArgs e)
		{
			EventHandler<LogEventArgs> logEvent = m_Log;

			if(logEvent != null)
				logEvent(this, e);
		}
		public OutputWindowTraceListener(): base()
		{
			stopWatch = Stopwatch.StartNew();
		}

		public OutputWindowTraceListener(string Name): base(Name)
		{
			stopWatch = Stopwatch.StartNew();
		}

		protected override string[] GetSupportedAttributes()
		{
			return new string[] { "SourceInLog", "FailFrequency" };
		}

		public override void TraceData(TraceEventCache eventCache, string source, TraceEventType currentEventType, int id, object data)
		{
		}

		public override void TraceData(TraceEventCache eventCache, string source, TraceEventType currentEventType, int id, params object[] data)
		{
		}

		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType currentEventType, int id, string format, params object[] args)
		{
		}


		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType currentEventType, int id, string message)
		{
			bool traceSource = false;
			if(Filter != null)
			{
				// Null is passed for the format arguments and the data, so the filter sees only
				// the plain message.
				if(Filter.ShouldTrace(eventCache, source, currentEventType, id, message, null, null, null))
					traceSource = true;
			}
			else
				traceSource = true;

			if(traceSource)
			{
				stopWatch.Stop();
				StringBuilder tempToStore = new StringBuilder(source);
				//Пытуемся сделать красиво журнал работы приложения с задержками по выполнению таймера

				if(source.Length > 8)
					tempToStore.Append("\t");
				else
					tempToStore.Append("\t\t");
				if(stopWatch.ElapsedMilliseconds < 60000)
					tempToStore.Append("[" + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + "] " + stopWatch.ElapsedMilliseconds.ToString("+00000") + " мс\t");
				else
					tempToStore.Append("[" + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + "]\t\t");
				tempToStore.Append(message);

				// The stopwatch restarts before OnLog, so the time spent in subscribers' handlers
				// counts toward the delay shown on the next line.
				stopWatch = Stopwatch.StartNew();

				OnLog(new LogEventArgs(currentEventType, tempToStore.ToString(), source));
			}
		}

		public override void Write(string message)
		{
			// No timestamp or delay is added and the stopwatch is not reset, so Write calls do not
			// change the reported gaps.
			OnLog(new LogEventArgs(TraceEventType.Information, message, ""));
		}

		public override void WriteLine(string message)
		{
			// The line ending is "\n" alone, not Environment.NewLine.
			Write(message + "\n");
		}
	}
}
