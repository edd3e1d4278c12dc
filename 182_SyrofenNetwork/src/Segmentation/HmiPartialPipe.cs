using System;

namespace Syrofen.Network.Segmentation
{
	/// <summary>
	/// PartilaPipe is an object that will contain the pipe, and the 
	/// start and stop skip of the partian pipe.
	/// </summary>
	public partial class HmiPartialPipe
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public HmiPartialPipe()
		{
		}

		/// <summary>
		/// Declared apart from its property; all three ids default to zero until set.
		/// </summary>
		private int startNodeOrValveId;
		/// <summary>
		/// This is the id of the pipe that holds the partial pipe.
		/// </summary>
		public int PipeId
		{
			get{ return pipeId; }
			set{ pipeId = value; }
		}
		private int pipeId;

		/// <summary>
		/// This is the id of the node or valve that starts the partial pipe.
		/// </summary>
		public int StartNodeOrValveId
		{
			get{ return startNodeOrValveId; }
			set{ startNodeOrValveId = value; }
		}

		private int stopNodeOrValveId;
		/// <summary>
		/// This is the id of the node or valve that stops the partial pipe.
		/// </summary>
		public int StopNodeOrValveId
		{
			get{ return stopNodeOrValveId; }
			set{ stopNodeOrValveId = value; }
		}

		/// <summary>
		/// Release the partial pipe and suppress its finalization.
		/// </summary>
		public void ReleaseNativePartialPipe()
		{
			GC.SuppressFinalize(this);
			RunFinalizer();
		}
	}
}
