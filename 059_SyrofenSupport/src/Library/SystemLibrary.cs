using System;
using System.Diagnostics;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Static library of facts about the machine the program runs on.
	/// </summary>
	public sealed class SystemLibrary
	{
		private SystemLibrary()
		{
		}

		/// <summary>
		/// Reads the processor counts: affinityCount gets the number of processors this process may
		/// run on, processorCount the number of logical processors of the machine. Returns false,
		/// with both set to 0, when they cannot be read.
		/// </summary>
		public static bool GetProcessorCount( out uint affinityCount, out uint processorCount )
		{
			affinityCount = 0;
			processorCount = 0;
			try
			{
				long mask = Process.GetCurrentProcess().ProcessorAffinity.ToInt64();
				for( ; mask != 0; mask &= mask - 1 )
				{
					affinityCount++;
				}
				processorCount = (uint)Environment.ProcessorCount;
			}
			catch( Exception )
			{
				affinityCount = 0;
				processorCount = 0;
				return false;
			}
			return processorCount > 0;
		}
	}
}
