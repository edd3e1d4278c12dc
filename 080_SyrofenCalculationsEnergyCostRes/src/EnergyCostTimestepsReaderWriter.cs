/*
 * Stores the whole list of timestep times as one record under the fixed id -420: a count followed
 * by that many doubles. GetTimesteps points the key at -420, clears the array and asks the storage
 * manager to read, returning whatever Read built.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
	using System;
	using Syrofen.Support.Storage;

	public class EnergyCostTimestepsReaderWriter : EnergyCostRecordReaderWriterBase
	{
		#region Fields
		private double[] m_timeSteps;
		private static readonly int TIMESTEPS_RECORD_ID = -420;
		#endregion

		#region Constructors

		public EnergyCostTimestepsReaderWriter() : base(TIMESTEPS_RECORD_ID)
		{
		}

		public EnergyCostTimestepsReaderWriter(double[] timesteps) : this()
		{
			m_timeSteps = timesteps;
		} //EnergyCostTimestepsReaderWriter()

		/// <summary>
		/// Used to instantiate the object when calling 
		/// StorageManager.Read()
		/// </summary>
		public EnergyCostTimestepsReaderWriter(IStorageManager storageManager)
			: base(storageManager)
		{ }

		#endregion

		#region Properties
		public double[] GetTimesteps()
		{
			m_intId = GetStorageElementId(TIMESTEPS_RECORD_ID);
			m_timeSteps = null;

			StorageManager.Read(this);

			return m_timeSteps;
		}
		#endregion

		#region Methods
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageBinaryReadStream input = (IStorageBinaryReadStream)astream;

			// Stays 0 for version 0, so Read then yields an empty array, not null.
			int readInt = 0;

			if (aiVersion > 0)
			{
				readInt = input.ReadInt();
			}

			m_timeSteps = new double[readInt];

			for (int i = 0; i < readInt; i++)
			{
				m_timeSteps[i] = input.ReadDouble();
			}
		}

		public override void Write(IStorageWriteStream astream)
		{
			IStorageBinaryWriteStream output = (IStorageBinaryWriteStream)astream;

			// m_timeSteps must be set before Write; an empty array writes only the count 0.
			int numTimesteps = m_timeSteps.Length;

			// The count goes first so Read knows how many doubles follow; three timesteps take one
			// int and three doubles.
			output.Write(numTimesteps);

			for (int i = 0; i < numTimesteps; i++)
			{
				output.Write(m_timeSteps[i]);
			}
		} //Write
		#endregion

		#region IStorageElement Members
		public override int Version { get { return 1; } }
		#endregion

		#region EnergyCostRecordReaderWriterBase Members

		protected override EnergyCostStorageElementType StorageElementType { get { return EnergyCostStorageElementType.TimestepsRecord; } }
		#endregion
	}
}
