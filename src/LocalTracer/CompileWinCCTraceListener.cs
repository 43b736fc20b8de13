/*
 * Formats trace messages into tab-aligned lines and hands each line to subscribers of the Log
 * event; the listener writes nowhere itself. Each line holds the source, the wall-clock time and
 * the milliseconds since the previous logged line. Only the message form of TraceEvent produces
 * output, since the other trace overloads and Write have empty bodies, so WriteLine produces
 * nothing either. The stopwatch is the only state carried between calls: it starts in the
 * constructor and restarts after each logged line.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Security.Permissions;

namespace LocalTracer
{
	[HostProtection(SecurityAction.LinkDemand, Synchronization = true)]
	public class CompileWinCCTraceListener : TraceListener
	{
		/// <summary>
		/// Measures the gap since construction or since the last line that passed the filter;
		/// events the filter rejects do not restart it, so their time counts toward the next
		/// reported gap.
		/// </summary>
		Stopwatch stopWatch;
		private readonly object m_eventLock = new object();
		private EventHandler<LogEventArgs> m_Log;

		public event EventHandler<LogEventArgs> Log
		{
			add { lock(m_eventLock) { m_Log += value; } }
			remove { lock(m_eventLock) { m_Log -= value; } }
		}
		/// <summary>
		/// The delegate is copied to a local first, so a handler removed on another thread between
		/// the null check and the call cannot cause a null invocation.
		/// </summary>
		protected void OnLog(LogEventArgs e)
		{
			EventHandler<LogEventArgs> logEvent = m_Log;

			if(logEvent != null)
				logEvent(this, e);
		}
		public CompileWinCCTraceListener()
            : base()
		{
			stopWatch = Stopwatch.StartNew();
		}

		public CompileWinCCTraceListener(string Name): base(Name)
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
				// A gap of 60000 ms or more is shown without a figure, and the extra tab keeps the
				// message in the same column; a gap of 1234 ms is printed as "+01234 мс".
				if(stopWatch.ElapsedMilliseconds < 60000)
					tempToStore.Append("[" + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + "] " + stopWatch.ElapsedMilliseconds.ToString("+00000") + " мс\t");
				else
					tempToStore.Append("[" + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + "]\t\t");
				tempToStore.Append(message);

				stopWatch = Stopwatch.StartNew();

				OnLog(new LogEventArgs(currentEventType, tempToStore.ToString(), source));
			}
		}

		public override void Write(string message)
		{
		}

		public override void WriteLine(string message)
		{
			Write(message + "\n");
		}
	}
}
