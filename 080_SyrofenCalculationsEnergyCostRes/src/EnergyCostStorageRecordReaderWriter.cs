/*
 * Serialises one tank's EnergyCostStorageRecord to and from a binary storage stream, keyed by the
 * tank id plus -100000. GetStorageRecordById moves the instance's id to that shifted key and
 * clears the held record. It then asks the storage manager to read and returns whatever Read has
 * stored by then. Write always emits the newest layout of twelve doubles; Read accepts older
 * layouts according to the version it is given.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
	using System;
	using Syrofen.Support.Storage;

	public class EnergyCostStorageRecordReaderWriter : EnergyCostRecordReaderWriterBase
	{
		#region Fields
		private IEnergyCostStorageRecord m_energyCostStorageRecord;
		/// <summary>
		/// Tank ids 0 to 99999 map to keys -100000 to -1; GetStorageElementId adds the offset and
		/// Read subtracts it.
		/// </summary>
		private const int STORAGE_RECORD_OFFSET = -100000;
		#endregion

		#region Constructors

		/// <summary>
		/// aintId becomes the key unchanged, so a writer must be given tankId - 100000 for
		/// GetStorageRecordById(tankId) to find what it wrote.
		/// </summary>
		public EnergyCostStorageRecordReaderWriter(int aintId) : base(aintId)
		{
		}

		public EnergyCostStorageRecordReaderWriter(int aintId, IEnergyCostStorageRecord energyCostStorageRecord) : this(aintId)
		{
			m_energyCostStorageRecord = energyCostStorageRecord;
		} //EnergyCostStorageRecordReaderWriter()

		/// <summary>
		/// Used to instantiate the object when calling 
		/// StorageManager.Read()
		/// </summary>
		public EnergyCostStorageRecordReaderWriter(IStorageManager storageManager)
			: base(storageManager)
		{ }

		#endregion

		#region Properties
		public IEnergyCostStorageRecord GetStorageRecordById(int elementId)
		{
			// Also changes this instance's key for any later Write. StorageManager must already be
			// set, through the IStorageManager constructor or the interface setter, or the Read
			// call throws.
			m_intId = GetStorageElementId(elementId);
			// Cleared so that null comes back, rather than an earlier record, if Read is not
			// called.
			m_energyCostStorageRecord = null;

			StorageManager.Read(this);

			return m_energyCostStorageRecord;
		}
		#endregion

		#region Methods
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			// m_intId holds the offset id here, so the offset is taken off again. For example, tank
			// 42 arrives here as -99958 and the record gets 42.
			this.m_energyCostStorageRecord = new EnergyCostStorageRecord(m_intId - STORAGE_RECORD_OFFSET);

			IStorageBinaryReadStream input = (IStorageBinaryReadStream)astream;

			// These zeros are what version 0 yields; the four later fields need no reset because
			// the record is new.
			this.m_energyCostStorageRecord.BeginningRENDATIA = 0;
			this.m_energyCostStorageRecord.BeginningVolume = 0;
			this.m_energyCostStorageRecord.Cost = 0;
			this.m_energyCostStorageRecord.CostPerUnitVolume = 0;
			this.m_energyCostStorageRecord.DailyCost = 0;
			this.m_energyCostStorageRecord.EndRENDATIA = 0;
			this.m_energyCostStorageRecord.EndVolume = 0;
			this.m_energyCostStorageRecord.VolumeChange = 0;

			if (aiVersion > 0)
			{
				// Order must match Write; a version-1 record holds only these eight doubles,
				// leaving the energy and carbon fields at 0.
				this.m_energyCostStorageRecord.BeginningRENDATIA = input.ReadDouble();
				this.m_energyCostStorageRecord.BeginningVolume = input.ReadDouble();
				this.m_energyCostStorageRecord.Cost = input.ReadDouble();
				this.m_energyCostStorageRecord.CostPerUnitVolume = input.ReadDouble();
				this.m_energyCostStorageRecord.DailyCost = input.ReadDouble();
				this.m_energyCostStorageRecord.EndRENDATIA = input.ReadDouble();
				this.m_energyCostStorageRecord.EndVolume = input.ReadDouble();
				this.m_energyCostStorageRecord.VolumeChange = input.ReadDouble();
			}

			if (aiVersion >= 2)
			{
				this.m_energyCostStorageRecord.EnergyStoredPerUnitVolume = input.ReadDouble();
				this.m_energyCostStorageRecord.EnergyStored = input.ReadDouble();
				this.m_energyCostStorageRecord.EnergyStoredDaily = input.ReadDouble();
				this.m_energyCostStorageRecord.CarbonEmission = input.ReadDouble();
			}
		}

		public override void Write(IStorageWriteStream astream)
		{
			IStorageBinaryWriteStream output = (IStorageBinaryWriteStream)astream;

			// Always writes all twelve doubles of Version 2; a change of order or count needs the
			// same change in Read and a higher Version.
			output.Write(this.m_energyCostStorageRecord.BeginningRENDATIA);
			output.Write(this.m_energyCostStorageRecord.BeginningVolume);
			output.Write(this.m_energyCostStorageRecord.Cost);
			output.Write(this.m_energyCostStorageRecord.CostPerUnitVolume);
			output.Write(this.m_energyCostStorageRecord.DailyCost);
			output.Write(this.m_energyCostStorageRecord.EndRENDATIA);
			output.Write(this.m_energyCostStorageRecord.EndVolume);
			output.Write(this.m_energyCostStorageRecord.VolumeChange);
			output.Write(this.m_energyCostStorageRecord.EnergyStoredPerUnitVolume);
			output.Write(this.m_energyCostStorageRecord.EnergyStored);
			output.Write(this.m_energyCostStorageRecord.EnergyStoredDaily);
			output.Write(this.m_energyCostStorageRecord.CarbonEmission);
		} //Write
		#endregion

		#region IStorageElement members
		public override int Version { get { return 2; } }
		#endregion

		#region EnergyCostRecordReaderWriterBase members
		protected override int GetStorageElementId(int elementId)
		{
			return elementId + STORAGE_RECORD_OFFSET;
		}

		protected override EnergyCostStorageElementType StorageElementType { get { return EnergyCostStorageElementType.StorageRecord; } }
		#endregion
	}
}
