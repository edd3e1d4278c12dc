/*
 * A single shared IMessageHandler that writes each warning to System.Diagnostics.Trace.
 */
using System.Diagnostics;

namespace Syrofen.Support.User
{
	public class TraceMessageHandler : IMessageHandler
	{
		/// <summary>
		/// The private constructor leaves Instance as the only way to get this handler.
		/// </summary>
		private TraceMessageHandler()
		{
		}

		private static TraceMessageHandler s_singleton = new TraceMessageHandler();
		
		public static TraceMessageHandler Instance
		{
			get
			{
				return s_singleton;
			}
		}
		

		#region IMessageHandler Members

		public void ShowWarning(string astringMessage)
		{
			Trace.WriteLine(astringMessage);
		}

		#endregion
	}
}
