/*
 * Builds a storage-chamber volume for one pond and validates it together with the chamber systems
 * it refers to. ReadDataImpl reads the layout, fill and void-space values, and also the header
 * values when a header is included. The main chamber and the header chamber are each loaded
 * through a child StorageChamberSystemDataLoader, created on first use and kept in a private
 * property. ValidateCriticalData validates those child loaders, copies their messages into this
 * loader's lists, and then checks the fill and layout values. Because the child loaders are
 * created during reading, validation depends on a read having happened first.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Volumes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Hydraulics.Volumes;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections.Generic;
using Syrofen.Support.User;
 
using HH = Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Volumes
{
	public class StorageChamberVolumeDataLoader : VolumeDataLoaderBase
	{
		#region constructors
		public StorageChamberVolumeDataLoader(int ownerID, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
			: base(ownerID, id, domainDataSet, engineInput, dataLoaderCache)
		{
		}

        public override CalculationType GetCalculationType()
		{
			return CalculationType.Volume;
		}

		public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
		{
			configuration.IncrementCountFor(CalculationType.Volume);
		}

		#endregion

		#region properties

        /// <summary>
        /// The child loaders are kept between reads so that the same instances serve both ReadData
        /// and the later validation. The header loader stays null as long as no read has included a
        /// header.
        /// </summary>
        private HH.IHHDataLoader StorageChamberSystemLoader { get; set; }
		private HH.IHHDataLoader StorageChamberHeaderLoader { get; set; }
		#endregion

		#region methods

		protected override IHHElement ReadDataImpl(params object[] args)
		{
			// Only an args array holding exactly one bool changes IsValidating; with no arguments
			// or any other arguments, the current flag is kept. Example: a single true sets the
			// flag, which skips the checks at the end of this method.
			if (args != null && args.Length == 1 && args[0] is bool)
			{
				IsValidating = (bool)args[0];
			}
            
			HH.Hydraulics.Volumes.StorageChamberVolume storageChamberVolume = new HH.Hydraulics.Volumes.StorageChamberVolume(OwnerID, ID);
            
			// Counts are cast straight from the raw domain value. Lengths and depths are read in
			// feet, the side slope as horizontal per vertical, and the fill void space in percent.
			storageChamberVolume.ChambersPerRow = (int)GetDomainElementValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.StorageChamberSystemType_ChambersPerRow, ID);
			storageChamberVolume.ElevationVolumeIncrement = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.Pond_ElevationVolumeIncrement, ID, UnitConversionManager.UnitIndex.Feet);
			storageChamberVolume.EndFill = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.StorageChamberSystemType_EndFill, ID, UnitConversionManager.UnitIndex.Feet);
			storageChamberVolume.FillBaseDepth = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.StorageChamberSystemType_FillBaseDepth, ID, UnitConversionManager.UnitIndex.Feet);
			storageChamberVolume.FillCoverDepth = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.StorageChamberSystemType_FillCoverDepth, ID, UnitConversionManager.UnitIndex.Feet);
			storageChamberVolume.FillSideSlope = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.StorageChamberSystemType_FillSideSlope, ID, UnitConversionManager.UnitIndex.HorizontalPerVertical);
			storageChamberVolume.FillVoidSpace = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.StorageChamberSystemType_FillVoidSpace, ID, UnitConversionManager.UnitIndex.PercentPercent);
			storageChamberVolume.IncludesHeader = (bool)GetDomainElementValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.StorageChamberSystemType_IncludeHeader, ID);
			// Header values are read only when a header is included. Otherwise the header chamber,
			// distance and count keep whatever the new volume holds, and this read creates no
			// header loader.
			if (storageChamberVolume.IncludesHeader)
			{
				// Loads the chamber referenced by the HeaderStorageChamberID field, through
				// StorageChamberHeaderLoader.
				storageChamberVolume.ChamberSystemHeader = GetHeaderStorageChamber();
				storageChamberVolume.HeaderDistance = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.StorageChamberSystemType_HeaderDistance, ID, UnitConversionManager.UnitIndex.Feet);
				storageChamberVolume.ChambersInHeader = (int)GetDomainElementValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.StorageChamberSystemType_ChambersInHeader, ID);
			}

			storageChamberVolume.Elevation = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.StorageChamberSystemType_StorageSystemElevation, ID, UnitConversionManager.UnitIndex.Feet);
			storageChamberVolume.NumberOfRows = (int)GetDomainElementValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.StorageChamberSystemType_NumberOfRows, ID);
			storageChamberVolume.RowSpacing = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.StorageChamberSystemType_RowSpacing, ID, UnitConversionManager.UnitIndex.Feet);
			storageChamberVolume.SideFill = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.StorageChamberSystemType_SideFill, ID, UnitConversionManager.UnitIndex.Feet);


			// Loads the chamber referenced by the StorageChamberID field through
			// StorageChamberSystemLoader. This call ensures that loader exists before
			// ValidateCriticalData uses it.
			storageChamberVolume.StorageChamber = GetStorageChamberHeader();

			storageChamberVolume.UseVoidSpace = (bool)GetDomainElementValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.Physical_UseVoidSpace, ID);
			storageChamberVolume.VoidSpace = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.Physical_VoidSpace, ID, UnitConversionManager.UnitIndex.PercentPercent);

			LoadInfiltration(ID, storageChamberVolume);


			// The checks are skipped while IsValidating is set, leaving ValidateImpl to run them
			// after its own read.
			if (!IsValidating)
			{
				ValidateCriticalData(storageChamberVolume);
			}
			return storageChamberVolume;


		}
		protected override void ValidateImpl(bool isComputing)
		{
			IVolumeStorageChamber volume = ReadData() as IVolumeStorageChamber;
			ValidateCriticalData(volume);
		}
		/// <summary>
		/// Child-loader messages are merged first, and then this volume's own checks add theirs.
		/// Nothing here stops at the first failure.
		/// </summary>
		private void ValidateCriticalData(IVolumeStorageChamber volume)
		{
			// The child is validated with the inverse of IsValidating, and only after that are its
			// fatal errors copied into this loader.
			StorageChamberSystemLoader.Validate(!IsValidating);
			AddUserNotifications(StorageChamberSystemLoader.FatalErrorMessages);

			// A null header loader means no read has included a header, so there is nothing to
			// validate. From the header loader, both fatal errors and warnings are copied.
			if (StorageChamberHeaderLoader != null)
			{
				StorageChamberHeaderLoader.Validate(!IsValidating);
				AddUserNotifications(StorageChamberHeaderLoader.FatalErrorMessages);
				foreach (IUserNotification warning in StorageChamberHeaderLoader.WarningMessages)
				{
					WarningMessages.Add(warning);
				}
			}

			// Fill void space must lie in the range (0, 100] percent. For example, 0 and 100.5 are
			// errors, while 100 passes.
			if (volume.FillVoidSpace > 100 || volume.FillVoidSpace <= 0)
			{
				AddUserNotification((int)CalculationType.Volume, NotificationLevel.Error, Tokens.UserNotification.FillVoidSpaceInvalid, Tokens.ValidationSource, ID, EngineInput.ActiveScenario);
			}

			// The remaining range checks are built by ValidationLibrary and handed to
			// AddUserNotification. FillBaseDepth, NumberOfRows and ChambersPerRow are compared
			// against a bound of 0.0.
			AddUserNotification(ValidationLibrary.CheckIfGreaterThanZero(volume.ElevationVolumeIncrement, Tokens.Pond.Pond_ElevationVolumeIncrement, (int)CalculationType.Volume, ID, EngineInput));

			AddUserNotification(ValidationLibrary.CheckIfNegative(volume.RowSpacing, Tokens.Pond.StorageChamberSystemType_RowSpacing, ID, EngineInput));
			AddUserNotification(ValidationLibrary.CheckIfNegative(volume.SideFill, Tokens.Pond.StorageChamberSystemType_SideFill, ID, EngineInput));
			AddUserNotification(ValidationLibrary.CheckIfNegative(volume.FillCoverDepth, Tokens.Pond.StorageChamberSystemType_FillCoverDepth, ID, EngineInput));
			AddUserNotification(ValidationLibrary.CheckIfNegative(volume.FillSideSlope, Tokens.Pond.StorageChamberSystemType_FillSideSlope, ID, EngineInput));
			AddUserNotification(ValidationLibrary.CheckIfNegative(volume.EndFill, Tokens.Pond.StorageChamberSystemType_EndFill, ID, EngineInput));

			AddUserNotification(ValidationLibrary.CheckIfGreaterThan(volume.FillBaseDepth, Tokens.Pond.StorageChamberSystemType_FillBaseDepth, (int)CalculationType.Volume, ID, 0.0, Unit.Feet, Tokens.UnitCollections.ShortLength, EngineInput));
			AddUserNotification(ValidationLibrary.CheckIfGreaterThan(volume.NumberOfRows, Tokens.Pond.StorageChamberSystemType_NumberOfRows, ID, 0.0, EngineInput));
			AddUserNotification(ValidationLibrary.CheckIfGreaterThan(volume.ChambersPerRow, Tokens.Pond.StorageChamberSystemType_ChambersPerRow, ID, 0.0, EngineInput));

			// Rows of one or two chambers raise Warning-level notices, not errors, and only when
			// the chamber's section length varies.
			if (volume.StorageChamber.SectionLengthVaries)
			{
				if (volume.ChambersPerRow == 1)
				{
					AddUserNotification((int)CalculationType.Volume, NotificationLevel.Warning, Tokens.UserNotification.StorageChamberOneChamber, Tokens.ValidationSource, ID, EngineInput.ActiveScenario);
				}
				if (volume.ChambersPerRow == 2)
				{
					AddUserNotification((int)CalculationType.Volume, NotificationLevel.Warning, Tokens.UserNotification.StorageChamberTwoChambers, Tokens.ValidationSource, ID, EngineInput.ActiveScenario);
				}
			}
		}
		/// <summary>
		/// Appends each message, in order, to this loader's FatalErrorMessages; an empty list adds
		/// nothing.
		/// </summary>
		private void AddUserNotifications(IList<IUserNotification> fatalErrorMessages)
		{
			for (int i = 0;i < fatalErrorMessages.Count;i++)
			{
				FatalErrorMessages.Add(fatalErrorMessages[i]);
			}
		}
		/// <summary>
		/// Resolves the referenced chamber ID from the pond's StorageChamberID field, then reads
		/// that chamber through the cached loader.
		/// </summary>
		private HH.IStorageChamberSystem GetStorageChamberHeader()
		{
			int ownerableID = GetDomainElementReferencedID(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.StorageChamberSystemType_StorageChamberID, ID);
            
			if (EngineInput.IsValidElementID(ModelingElementType.SupportElement, ownerableID))
			{
				string label = (string)LabelField.GetValue(ownerableID);
			}

            IDataHeader chamberDataHeader = new DataHeader(HH.DataType.FRMSTORCHAMBER, (int)ModelingElementType.DomainElement, Tokens.Pond.DataType_StorageChamberSystem_ID, ID, ownerableID);

			// The loader is built only on the first call and reused afterwards, so the data header
			// built above feeds the constructor on that first call only.
			if (StorageChamberSystemLoader == null)
			{
                StorageChamberSystemLoader = new StorageChamberSystemDataLoader(chamberDataHeader.OwnerID, chamberDataHeader.ID, DomainDataSet, EngineInput, DataLoaderCache);
			}

			return (HH.IStorageChamberSystem)StorageChamberSystemLoader.ReadData();

		}
		/// <summary>
		/// Follows the same steps as GetStorageChamberHeader, but takes the ID from the
		/// HeaderStorageChamberID field and uses the separate StorageChamberHeaderLoader, so the
		/// two chambers never share a loader.
		/// </summary>
		private HH.IStorageChamberSystem GetHeaderStorageChamber()
		{
			int ownerableID = GetDomainElementReferencedID(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.StorageChamberSystemType_HeaderStorageChamberID, ID);
            
			if (EngineInput.IsValidElementID(ModelingElementType.SupportElement, ownerableID))
			{
				string label = (string)LabelField.GetValue(ownerableID);
			}
            
            IDataHeader chamberDataHeader = new DataHeader(HH.DataType.FRMSTORCHAMBER, (int)ModelingElementType.DomainElement, Tokens.Pond.DataType_StorageChamberSystem_ID, ID, ownerableID);

			if (StorageChamberHeaderLoader == null)
			{
                StorageChamberHeaderLoader = new StorageChamberSystemDataLoader(chamberDataHeader.OwnerID, chamberDataHeader.ID, DomainDataSet, EngineInput, DataLoaderCache);
			}


            return (HH.IStorageChamberSystem)StorageChamberHeaderLoader.ReadData();
		}
		#endregion

	}
}
