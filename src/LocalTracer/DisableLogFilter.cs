/*
 * Rejects every event, so a listener given this filter raises no Log event from TraceEvent.
 */
using System.Diagnostics;

namespace LocalTracer
{
	public class DisableLogFilter : TraceFilter
	{
		public override bool ShouldTrace(TraceEventCache cache, string source, TraceEventType eventType, int id, string formatOrMessage, object[] args, object data, object[] dataArray)
		{
			return false;
		}

		public DisableLogFilter()
		{
		}
	}
}
