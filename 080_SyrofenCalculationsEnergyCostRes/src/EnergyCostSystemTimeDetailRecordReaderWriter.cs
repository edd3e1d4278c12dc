/*
 * Serialises one timestep's EnergyCostSystemTimeDetailRecord to a binary storage stream, keyed by
 * the timestep index plus 1000000. GetSystemTimeDetailRecord shifts the index into m_intId, clears
 * the held record and asks the storage manager to read. Read then creates the record with the
 * index unshifted and fills it according to the version it receives. Write always emits the
 * version-2 layout: ten pump and cost doubles followed by eight turbine doubles.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
	using System;
	using Syrofen.Support.Storage;

	public class EnergyCostSystemTimeDetailRecordReaderWriter : EnergyCostRecordReaderWriterBase
	{
		#region Fields
		private IEnergyCostSystemTimeDetailRecord m_energyCostSystemTimeDetailRecord;
		/// <summary>
		/// Timestep 0 maps to key 1000000; GetStorageElementId adds this offset and Read removes
		/// it.
		/// </summary>
		private const int SYSTEM_TIME_DETAIL_STORAGE_OFFSET = 1000000;
		#endregion

		#region Constructors

		/// <summary>
		/// aintId becomes the key unchanged, so a writer for timestep 7 must be given 1000007 for
		/// GetSystemTimeDetailRecord(7) to find it.
		/// </summary>
		public EnergyCostSystemTimeDetailRecordReaderWriter(int aintId) : base(aintId)
		{
		}

		public EnergyCostSystemTimeDetailRecordReaderWriter(int aintId, IEnergyCostSystemTimeDetailRecord energyCostSystemTimeDetailRecord) : this(aintId)
		{
			m_energyCostSystemTimeDetailRecord = energyCostSystemTimeDetailRecord;
		} //EnergyCostSystemTimeDetailRecordReaderWriter()

		/// <summary>
		/// Used to instantiate the object when calling 
		/// StorageManager.Read()
		/// </summary>
		public EnergyCostSystemTimeDetailRecordReaderWriter(IStorageManager storageManager)
			: base(storageManager)
		{ }

		#endregion

		#region Properties
		public IEnergyCostSystemTimeDetailRecord GetSystemTimeDetailRecord(int timeStepIndex)
		{
			// Replaces the instance's key; StorageManager must already be set, through the
			// IStorageManager constructor or the interface setter, or the Read call throws.
			m_intId = GetStorageElementId(timeStepIndex);
			// Cleared so that null comes back if Read is not called.
			m_energyCostSystemTimeDetailRecord = null;

			StorageManager.Read(this);

			return m_energyCostSystemTimeDetailRecord;
		}
		#endregion

		#region Methods
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			// m_intId is the offset id at this point. For example, timestep 3 arrives as 1000003
			// and yields TimeStepIndex 3.
			this.m_energyCostSystemTimeDetailRecord = new EnergyCostSystemTimeDetailRecord(m_intId - SYSTEM_TIME_DETAIL_STORAGE_OFFSET);

			IStorageBinaryReadStream input = (IStorageBinaryReadStream)astream;

			// Only the version-1 fields are reset; these cover version 0, and the turbine fields
			// are already 0 on the new record.
			this.m_energyCostSystemTimeDetailRecord.CumulativeEnergyCost = 0;
			this.m_energyCostSystemTimeDetailRecord.CumulativeEnergyUsed = 0;
			this.m_energyCostSystemTimeDetailRecord.CumulativeVolumePumped = 0;
			this.m_energyCostSystemTimeDetailRecord.Discharge = 0;
			this.m_energyCostSystemTimeDetailRecord.IncrementalEnergyCost = 0;
			this.m_energyCostSystemTimeDetailRecord.IncrementalEnergyUsed = 0;
			this.m_energyCostSystemTimeDetailRecord.IncrementalVolumePumped = 0;
			this.m_energyCostSystemTimeDetailRecord.TimeDelta = 0;
			this.m_energyCostSystemTimeDetailRecord.TimeInSeconds = 0;
			this.m_energyCostSystemTimeDetailRecord.WirePower = 0;

			// Stream order puts cumulative cost, energy and volume first, then discharge, the
			// increments, the times and wire power. This is not the property order, so it must be
			// kept in step with Write.
			if (aiVersion > 0)
			{
				this.m_energyCostSystemTimeDetailRecord.CumulativeEnergyCost = input.ReadDouble();
				this.m_energyCostSystemTimeDetailRecord.CumulativeEnergyUsed = input.ReadDouble();
				this.m_energyCostSystemTimeDetailRecord.CumulativeVolumePumped = input.ReadDouble();
				this.m_energyCostSystemTimeDetailRecord.Discharge = input.ReadDouble();
				this.m_energyCostSystemTimeDetailRecord.IncrementalEnergyCost = input.ReadDouble();
				this.m_energyCostSystemTimeDetailRecord.IncrementalEnergyUsed = input.ReadDouble();
				this.m_energyCostSystemTimeDetailRecord.IncrementalVolumePumped = input.ReadDouble();
				this.m_energyCostSystemTimeDetailRecord.TimeDelta = input.ReadDouble();
				this.m_energyCostSystemTimeDetailRecord.TimeInSeconds =input.ReadDouble();
				this.m_energyCostSystemTimeDetailRecord.WirePower =input.ReadDouble();
			}

			// Version-1 records stop after ten doubles and leave these eight at 0; in a version-2
			// record TurbineWirePower is the eighteenth and last double.
			if (aiVersion > 1)
			{
				this.m_energyCostSystemTimeDetailRecord.TurbinesFlow =input.ReadDouble();
				this.m_energyCostSystemTimeDetailRecord.IncrementalVolumePassed =input.ReadDouble();
				this.m_energyCostSystemTimeDetailRecord.IncrementalEnergyGenerated =input.ReadDouble();
				this.m_energyCostSystemTimeDetailRecord.IncrementalEnergyBenefit =input.ReadDouble();
				this.m_energyCostSystemTimeDetailRecord.CumulativeVolumePassed =input.ReadDouble();
				this.m_energyCostSystemTimeDetailRecord.CumulativeEnergyGenerated =input.ReadDouble();
				this.m_energyCostSystemTimeDetailRecord.CumulativeEnergyBenefit =input.ReadDouble();
				this.m_energyCostSystemTimeDetailRecord.TurbineWirePower =input.ReadDouble();
			}
		}

		public override void Write(IStorageWriteStream astream)
		{
			IStorageBinaryWriteStream output = (IStorageBinaryWriteStream)astream;

			output.Write(this.m_energyCostSystemTimeDetailRecord.CumulativeEnergyCost);
			output.Write(this.m_energyCostSystemTimeDetailRecord.CumulativeEnergyUsed);
			output.Write(this.m_energyCostSystemTimeDetailRecord.CumulativeVolumePumped);
			output.Write(this.m_energyCostSystemTimeDetailRecord.Discharge);
			output.Write(this.m_energyCostSystemTimeDetailRecord.IncrementalEnergyCost);
			output.Write(this.m_energyCostSystemTimeDetailRecord.IncrementalEnergyUsed);
			output.Write(this.m_energyCostSystemTimeDetailRecord.IncrementalVolumePumped);
			output.Write(this.m_energyCostSystemTimeDetailRecord.TimeDelta);
			output.Write(this.m_energyCostSystemTimeDetailRecord.TimeInSeconds);
			output.Write(this.m_energyCostSystemTimeDetailRecord.WirePower);
			
			// The turbine block follows the first ten doubles in the order Read uses; new fields
			// must be appended, Version raised and the new reads guarded by a version check.
			output.Write(this.m_energyCostSystemTimeDetailRecord.TurbinesFlow);
			output.Write(this.m_energyCostSystemTimeDetailRecord.IncrementalVolumePassed); 
			output.Write(this.m_energyCostSystemTimeDetailRecord.IncrementalEnergyGenerated); 
			output.Write(this.m_energyCostSystemTimeDetailRecord.IncrementalEnergyBenefit); 
			output.Write(this.m_energyCostSystemTimeDetailRecord.CumulativeVolumePassed); 
			output.Write(this.m_energyCostSystemTimeDetailRecord.CumulativeEnergyGenerated);
			output.Write(this.m_energyCostSystemTimeDetailRecord.CumulativeEnergyBenefit); 
			output.Write(this.m_energyCostSystemTimeDetailRecord.TurbineWirePower);
		} //Write
		#endregion

		#region IStorageElement Members
		/// <summary>
		/// Layout version of what Write emits; Read treats any value above 1 as carrying the
		/// turbine block.
		/// </summary>
		public override int Version { get { return 2; } }
		#endregion

		#region EnergyCostRecordReaderWriterBase Member

		protected override EnergyCostStorageElementType StorageElementType { get { return EnergyCostStorageElementType.SystemTimeDetailRecord; } }

		protected override int GetStorageElementId(int elementId)
		{
			return elementId + SYSTEM_TIME_DETAIL_STORAGE_OFFSET;
		}
		#endregion
	}
}
