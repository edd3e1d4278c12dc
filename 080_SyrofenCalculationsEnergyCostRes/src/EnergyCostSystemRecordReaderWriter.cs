/*
 * Serialises the single system-wide EnergyCostSystemRecord to a binary storage stream under the
 * fixed id -99. GetSystemRecord points the key at that id and clears the held record. It then asks
 * the storage manager to read and returns whatever Read built. Read creates a new record and fills
 * it from as many doubles as the stored version carries. Write always emits the version-6 layout
 * of 21 doubles.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
	using System;
	using Syrofen.Support.Storage;

	public class EnergyCostSystemRecordReaderWriter : EnergyCostRecordReaderWriterBase
	{
		#region Fields
		private IEnergyCostSystemRecord m_energyCostSystemRecord;
		/// <summary>
		/// No offset is applied here; the base GetStorageElementId returns -99 unchanged.
		/// </summary>
		private static readonly int ENERGY_COST_SYSTEM_RECORD_ID = -99;
		#endregion

		#region Constructors

		/// <summary>
		/// Both constructors without a storage manager fix the key at -99, so every instance built
		/// this way writes to the same record.
		/// </summary>
		public EnergyCostSystemRecordReaderWriter() : base(ENERGY_COST_SYSTEM_RECORD_ID)
		{
		}

		public EnergyCostSystemRecordReaderWriter(IEnergyCostSystemRecord asystemRecord) : base(ENERGY_COST_SYSTEM_RECORD_ID)
		{
			m_energyCostSystemRecord = asystemRecord;
		} //EnergyCostSystemRecordReaderWriter()

		/// <summary>
		/// Used to instantiate the object when calling 
		/// StorageManager.Read()
		/// </summary>
		public EnergyCostSystemRecordReaderWriter(IStorageManager storageManager)
			: base(storageManager)
		{ }

		#endregion

		#region Properties
		public IEnergyCostSystemRecord GetSystemRecord()
		{
			// Resets m_intId to -99 even on an instance built through the IStorageManager
			// constructor, whose id starts at 0.
			m_intId = GetStorageElementId(ENERGY_COST_SYSTEM_RECORD_ID);
			// Cleared so that null is returned if the storage manager does not call Read back.
			m_energyCostSystemRecord = null;

			StorageManager.Read(this);

			return m_energyCostSystemRecord;
		}
		#endregion

		#region Methods
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			//Create a system record object.
			this.m_energyCostSystemRecord = new EnergyCostSystemRecord();

			IStorageBinaryReadStream input = (IStorageBinaryReadStream)astream;
			// These are the values for version 0, where nothing is read; TotalCarbonEmission and
			// EnergyUsageDailyCost are not reset but start at 0 on the new record.
			this.m_energyCostSystemRecord.Duration = 0;
			this.m_energyCostSystemRecord.PumpCost = 0;
			this.m_energyCostSystemRecord.PumpEnergyUsed = 0;
			this.m_energyCostSystemRecord.StorageCost = 0;
			this.m_energyCostSystemRecord.UsageCost = 0;
			this.m_energyCostSystemRecord.VolumeUnitPrice = 0;
			this.m_energyCostSystemRecord.VolumePumped = 0;
			this.m_energyCostSystemRecord.VolumeStored = 0;
			this.m_energyCostSystemRecord.DailyUsageCost = 0;
			this.m_energyCostSystemRecord.PeakDemandDailyCost = 0;
			this.m_energyCostSystemRecord.DailyCost = 0;
			this.m_energyCostSystemRecord.EnergyUse = 0;
			this.m_energyCostSystemRecord.UnitCost = 0;
			this.m_energyCostSystemRecord.DailyTurbinesBenefit = 0;
			this.m_energyCostSystemRecord.TotalTurbinesBenefit = 0;
			this.m_energyCostSystemRecord.VolumePassed = 0;
			this.m_energyCostSystemRecord.TurbinesEnergyGenerated = 0;
			this.m_energyCostSystemRecord.UnitEnergyGenerated = 0;
			this.m_energyCostSystemRecord.OverallUnitBenefit = 0;
			this.m_energyCostSystemRecord.TotalCarbonBonus = 0;

			// Each version appends doubles to the previous layout: 11 for version 1, 13 for 2, 14
			// for 3, 18 for 4, 20 for 5 and 21 for 6. For example, a version-3 record reads
			// through TotalCarbonEmission and leaves the turbine, unit-benefit and carbon-bonus
			// fields at 0.
			if (aiVersion > 0)
			{
				this.m_energyCostSystemRecord.Duration = input.ReadDouble();
				this.m_energyCostSystemRecord.PumpCost = input.ReadDouble();
				this.m_energyCostSystemRecord.PumpEnergyUsed = input.ReadDouble();
				this.m_energyCostSystemRecord.StorageCost = input.ReadDouble();
				this.m_energyCostSystemRecord.UsageCost = input.ReadDouble();
				this.m_energyCostSystemRecord.VolumeUnitPrice = input.ReadDouble();
				this.m_energyCostSystemRecord.VolumePumped = input.ReadDouble();
				this.m_energyCostSystemRecord.VolumeStored = input.ReadDouble();
				this.m_energyCostSystemRecord.DailyUsageCost = input.ReadDouble();
				this.m_energyCostSystemRecord.PeakDemandDailyCost = input.ReadDouble();
				this.m_energyCostSystemRecord.DailyCost = input.ReadDouble();
			}
			if (aiVersion > 1)
			{
				this.m_energyCostSystemRecord.EnergyUse = input.ReadDouble();
				this.m_energyCostSystemRecord.UnitCost = input.ReadDouble();
			}

			if (aiVersion >= 3)
			{
				this.m_energyCostSystemRecord.TotalCarbonEmission = input.ReadDouble();
			}

			if (aiVersion > 3)
			{
				this.m_energyCostSystemRecord.VolumePassed = input.ReadDouble();
				this.m_energyCostSystemRecord.TurbinesEnergyGenerated = input.ReadDouble();
				this.m_energyCostSystemRecord.DailyTurbinesBenefit = input.ReadDouble();
				this.m_energyCostSystemRecord.TotalTurbinesBenefit = input.ReadDouble();
			}

			if (aiVersion > 4)
			{
				this.m_energyCostSystemRecord.UnitEnergyGenerated = input.ReadDouble();
				this.m_energyCostSystemRecord.OverallUnitBenefit = input.ReadDouble();
			}

			if (aiVersion > 5)
			{
				this.m_energyCostSystemRecord.TotalCarbonBonus = input.ReadDouble();
			}
		}

		public override void Write(IStorageWriteStream astream)
		{
			IStorageBinaryWriteStream output = (IStorageBinaryWriteStream)astream;

			// This field order is the stream layout that Read depends on; new fields go at the
			// end, with a higher Version and a matching version check in Read.
			output.Write(this.m_energyCostSystemRecord.Duration);
			output.Write(this.m_energyCostSystemRecord.PumpCost);
			output.Write(this.m_energyCostSystemRecord.PumpEnergyUsed);
			output.Write(this.m_energyCostSystemRecord.StorageCost);
			output.Write(this.m_energyCostSystemRecord.UsageCost);
			output.Write(this.m_energyCostSystemRecord.VolumeUnitPrice);
			output.Write(this.m_energyCostSystemRecord.VolumePumped);
			output.Write(this.m_energyCostSystemRecord.VolumeStored);
			output.Write(this.m_energyCostSystemRecord.DailyUsageCost);
			output.Write(this.m_energyCostSystemRecord.PeakDemandDailyCost);
			output.Write(this.m_energyCostSystemRecord.DailyCost);
			output.Write(this.m_energyCostSystemRecord.EnergyUse);
			output.Write(this.m_energyCostSystemRecord.UnitCost);
			output.Write(this.m_energyCostSystemRecord.TotalCarbonEmission);
			output.Write(this.m_energyCostSystemRecord.VolumePassed);
			output.Write(this.m_energyCostSystemRecord.TurbinesEnergyGenerated);
			output.Write(this.m_energyCostSystemRecord.DailyTurbinesBenefit);
			output.Write(this.m_energyCostSystemRecord.TotalTurbinesBenefit);
			output.Write(this.m_energyCostSystemRecord.UnitEnergyGenerated);
			output.Write(this.m_energyCostSystemRecord.OverallUnitBenefit);
			output.Write(this.m_energyCostSystemRecord.TotalCarbonBonus);		
		} //Write
		#endregion

		#region IStorageElement members
		/// <summary>
		/// Layout version of what Write emits; Read treats 6 as the full 21 doubles.
		/// </summary>
		public override int Version { get { return 6; } }
		#endregion

		#region EnergyCostRecordReaderWriterBase members

		protected override EnergyCostStorageElementType StorageElementType { get { return EnergyCostStorageElementType.SystemRecord; } }
		#endregion

	}
}
