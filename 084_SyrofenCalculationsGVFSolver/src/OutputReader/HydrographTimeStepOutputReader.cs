#region Using Directives

using System.IO;

#endregion

namespace Syrofen.Calculations.GVFSolver.OutputReader
{
	/// <summary>
	/// Class used to read output from a specific time step in a PostProcessor Hydrograph binary output file.
	/// </summary>
	public class HydrographTimeStepOutputReader
	{
		/************************************************************************************************
			the reason for *4 anywhere is that each element is zero padded with zeros to be a total of 
			four bytes long, this is done once at the end of every element.
			this also means that multiple entries have to happen on four byte boundaries
			to make file reading easier, so if you have 10 nodes with 6 results each these are floats 
			and you want a time entry to occur after every run, you will have the total size of 10*6*4 bytes 
			however when you store stuff that isnt divisible by four which means that its length is a problem 
			you store a dummy character of "," at the end.after all nodes have been run or entered, 
			you put an "endl" character then 
			errors in the future with reading are less likely if the endl character is only put when 
			a row is completed 5 conduits, 5 results each float would be 5 * 5 * 4 bytes, 10 nodes 
			which have 6 floats each is 10 * 6 * 4 . this is by no means a complete list of 
			what is stored in the data file .hhp 
		 ************************************************************************************************/

		private FileStream m_fileStream = null;
		private HydrographSubnetworkOutputReader m_parentOutputReader = null;

		/// <summary>
		/// Every stored value, float or padded, takes exactly four bytes. All sizes and offsets are
		/// multiples of this.
		/// </summary>
		private int FOURBYTES																= 4;


		/// <summary>
		/// Constructor for Time Step Output Reader.
		/// </summary>
		/// <param name="fileStream"></param>
		/// <param name="subnetworkOutputReader"></param>
		public HydrographTimeStepOutputReader( FileStream fileStream, HydrographSubnetworkOutputReader subnetworkOutputReader )
		{
			m_fileStream										= fileStream;
			m_parentOutputReader								= subnetworkOutputReader;
		}

		public float GravityNodeFloatResultAt( int timeStepIndex, int nodeIndex, int resultFieldIndex )
		{
			// The seek is from the beginning of the file on every call. A read therefore never
			// depends on where an earlier read left the shared stream.
			FileStream.Seek( CalculateGravityNodeOffset( timeStepIndex, nodeIndex, resultFieldIndex ), SeekOrigin.Begin );
			return BinaryReader.ReadSingle();
		}

		public float[] GravityNodeFloatResultsAtTime( int gravityNodeIndex, int timeStepIndex )
		{
			float[] results										= new float[NumberOfNodeResults];
			// Seeking to field 0 and reading in order relies on an element's fields being stored
			// next to each other in field order.
			FileStream.Seek( CalculateGravityNodeOffset( timeStepIndex, gravityNodeIndex, 0 ), SeekOrigin.Begin );
			// These six reads match NumberOfNodeResults. If that count changes, this list must
			// change with it.
			results[0]											= BinaryReader.ReadSingle();
			results[1]											= BinaryReader.ReadSingle();
			results[2]											= BinaryReader.ReadSingle();
			results[3]											= BinaryReader.ReadSingle();
			results[4]											= BinaryReader.ReadSingle();
			results[5]											= BinaryReader.ReadSingle();

			return results;
		}

		public float BoundaryNodeFloatResultAt( int timeStepIndex, int boundaryNodeIndex, int resultFieldIndex )
		{
			FileStream.Seek( CalculateBoundaryNodeOffset( timeStepIndex, boundaryNodeIndex, resultFieldIndex ), SeekOrigin.Begin );
			return BinaryReader.ReadSingle();
		}

		public float[] BoundaryNodeFloatResultsAtTime( int nodeIndex, int timeStepIndex )
		{
			float[] results										= new float[NumberOfOutfallResults];
			FileStream.Seek( CalculateBoundaryNodeOffset( timeStepIndex, nodeIndex, 0 ), SeekOrigin.Begin );
			results[0]											= BinaryReader.ReadSingle();
			results[1]											= BinaryReader.ReadSingle();
			results[2]											= BinaryReader.ReadSingle();
			if ( results.Length > 3 )
			{
				results[3]										= BinaryReader.ReadSingle();
			}

			return results;
		}

		public float ConduitFloatResultAt( int timeStepIndex, int conduitIndex, int resultFieldIndex )
		{
			FileStream.Seek( CalculateConduitOffset( timeStepIndex, conduitIndex, resultFieldIndex ), SeekOrigin.Begin );
			return BinaryReader.ReadSingle();
		}

		public float[] ConduitFloatResultsAtTime( int conduitIndex, int timeStepIndex )
		{
			float[] results										= new float[NumberOfConduitResults];
			FileStream.Seek( CalculateConduitOffset( timeStepIndex, conduitIndex, 0 ), SeekOrigin.Begin );
			results[0]											= BinaryReader.ReadSingle();
			results[1]											= BinaryReader.ReadSingle();
			if ( results.Length > 2 )
			{
				results[2]										= BinaryReader.ReadSingle();
				results[3]										= BinaryReader.ReadSingle();
				results[4]										= BinaryReader.ReadSingle();
			}

			return results;
		}

		public float DiversionLinkFloatResultAt( int timeStepIndex, int diversionLinkIndex, int resultFieldIndex )
		{
			FileStream.Seek( CalculateDiversionLinkOffset( timeStepIndex, diversionLinkIndex, resultFieldIndex ), SeekOrigin.Begin );
			return BinaryReader.ReadSingle();
		}

		private long ResultStartPositionOfTimeStep( int timeStepIndex )
		{
			// Time steps are stored back to back, each as one fixed-size record, so step N starts
			// N records after the header. For example, 10 gravity nodes (10*6*4 = 240), 5 conduits
			// in version 2 or later (5*5*4 = 100), 2 boundary nodes in version 3 or later (2*4*4 =
			// 32) and 1 diversion link (1*1*4 = 4) give 376 bytes per step, so step 3 starts at
			// HeaderSize + 1128.
			long resultStartPosition							= timeStepIndex *
																(
																	GravityNodeResultSizeInOneTimeStep +
																	ConduitResultSizeInOneTimeStep +
																	BoundaryNodeResultSizeInOneTimeStep +
																	DiversionLinkResultSizeInOneTimeStep
																);

			return HeaderSize + resultStartPosition;
		}

		private int NumberOfConduitResults
		{
			get
			{
				// In results file version 1 conduit results gave flow and volume. 
				if (this.OutputReader.Header.VersionNumber > 1)
				{
					return 5;
				}
				else
				{
					return 2;
				}
			}
		}

		private int NumberOfNodeResults
		{
			get
			{
				// Node results are inflow, total flow, depth, head, volume, water surface elevation
				return 6;
			}
		}

		private int NumberOfOutfallResults
		{
			get
			{
				//this number in case of the subnetwork and the complete network
				//is still three because subnetwork does not have a destination node
				// current datafields are inflow, flow, depth 
				// in versions 3 and greater WSEl is added.
				if (this.OutputReader.Header.VersionNumber > 2)
				{
					return 4;
				}
				else
				{
					return 3;
				}
			}
		}

		private int NumberOfDiversionResults
		{
			get
			{
				return 1;
			}
		}

		private long HeaderSize
		{
			get
			{
				// The header is seven 4-byte values followed by one 4-byte entry for each conduit,
				// gravity node, boundary node and diversion link. For example, with 5, 10, 2 and 1
				// of these, the header is 28 + 18*4 = 100 bytes.
				long headerSize									= 
																(
																	FOURBYTES
																	+ FOURBYTES
																	+ FOURBYTES
																	+ 4 * FOURBYTES
																	+ OutputReader.Header.NumberOfConduits * FOURBYTES
																	+ OutputReader.Header.NumberOfGravityNodes * FOURBYTES
																	+ OutputReader.Header.NumberOfBoundaryNodes * FOURBYTES
																	+ OutputReader.Header.NumberOfDiversionLinks * FOURBYTES
																);

				return headerSize;
			}
		}


		private long GravityNodeResultSizeInOneTimeStep
		{
			get
			{
				return OutputReader.Header.NumberOfGravityNodes * NumberOfNodeResults * FOURBYTES;
			}
		}


		private long ConduitResultSizeInOneTimeStep
		{
			get
			{
				return OutputReader.Header.NumberOfConduits * NumberOfConduitResults * FOURBYTES;
			}
		}


		private long BoundaryNodeResultSizeInOneTimeStep
		{
			get
			{
				return OutputReader.Header.NumberOfBoundaryNodes * NumberOfOutfallResults * FOURBYTES;
			}
		}


		private long DiversionLinkResultSizeInOneTimeStep
		{
			get
			{
				return OutputReader.Header.NumberOfDiversionLinks * NumberOfDiversionResults * FOURBYTES;
			}
		}


		private long CalculateGravityNodeOffset(int timeStepIndex, int gravityNodeIndex, int resultFieldIndex)
		{
			// resultFieldIndex is not checked against the element's result count. An index at or
			// past the count lands on the next element's values.
			return 	ResultStartPositionOfTimeStep( timeStepIndex )
					+ gravityNodeIndex * NumberOfNodeResults * FOURBYTES
					+ resultFieldIndex * FOURBYTES;
		}


		private long CalculateConduitOffset(int timeStepIndex, int conduitIndex, int resultFieldIndex)
		{
			// Within a time step the blocks are ordered gravity nodes, conduits, boundary nodes,
			// diversion links. Each offset skips the whole blocks that come before it, so these
			// four methods must keep the same order.
			return 	ResultStartPositionOfTimeStep( timeStepIndex )
					+ GravityNodeResultSizeInOneTimeStep
					+ conduitIndex * NumberOfConduitResults * FOURBYTES
					+ resultFieldIndex * FOURBYTES;
		}


		private long CalculateBoundaryNodeOffset(int timeStepIndex, int boundaryNodeIndex, int resultFieldIndex)
		{
			return 	ResultStartPositionOfTimeStep( timeStepIndex )
					+ GravityNodeResultSizeInOneTimeStep
					+ ConduitResultSizeInOneTimeStep
					+ boundaryNodeIndex * NumberOfOutfallResults * FOURBYTES
					+ resultFieldIndex * FOURBYTES;
		}


		private long CalculateDiversionLinkOffset(int timeStepIndex, int diversionIndex, int resultFieldIndex)
		{
			return 	ResultStartPositionOfTimeStep( timeStepIndex )
					+ GravityNodeResultSizeInOneTimeStep
					+ ConduitResultSizeInOneTimeStep
					+ BoundaryNodeResultSizeInOneTimeStep
					+ diversionIndex * NumberOfDiversionResults * FOURBYTES
					+ resultFieldIndex * FOURBYTES;
		}

		private int NumberOfTimeSteps
		{
			get
			{
				return OutputReader.GetNumberOfTimeSteps();
			}
		}


		private FileStream FileStream
		{
			get
			{
				return m_fileStream;
			}
		}

		private HydrographSubnetworkOutputReader OutputReader
		{
			get
			{
				return m_parentOutputReader;
			}
		}

		private BinaryReader BinaryReader
		{
			get
			{
				// The binary reader belongs to the parent reader, so position changes made here
				// also affect the parent and any other user of it.
				return OutputReader.BinaryReader;
			}
		}
	}
}
