/*
 * Builds a pond's elevation–volume storage table and its infiltration settings from the pond's
 * Pond/Physical fields. ReadDataImpl always reads the user table, copying it row by row, then
 * applies the same infiltration mapping as the elevation–area loader. An empty or unsorted table
 * is reported as a user notification but does not stop the load, so the returned table can be
 * empty or left in its stored order.
 */
#region Using Statements

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Volumes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Volumes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Hydraulics.VolumeElements;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using System;

#endregion

namespace Syrofen.Calculations.HandH.Loading.PondRoute.Hydraulics.Volumes
{
    /// <summary>
    /// Data loader for pond route elevation volume.
    /// </summary>
    /// <remarks>
    /// The logic for reading elevation area volume data has been isolated from the elevation volume 
    /// data loader to differentiate the main methods used for reading, creating, and loading links from 
    /// the helper methods. When necessary, all relevant logic for a specific link type can be located in one place.
    /// </remarks>
    public class PondRouteElevationVolumeVolumeDataLoader : ElevationVolumeVolumeDataLoader
    {
        #region Constants

        /// <summary>
        /// Minimum number of rows of elevation area data required.
        /// </summary>
        protected const int MINROWS = 3;

        /// <summary>
        /// No rows.
        /// </summary>
        protected const int NOROWS = 0;

        #endregion

        #region Constructors

        public PondRouteElevationVolumeVolumeDataLoader(int ownerId,
                                                 int id,
                                                 IDomainDataSet domainDataSet,
                                                 INumericalEngineInput engineInput,
                                                 IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
        { }

        #endregion
        #region Data Accessor Members

        /// <summary>
        /// No volume type is consulted: the table always comes from the ElevationVolumeListItem
        /// rows, and infiltration is set afterwards on the same element.
        /// </summary>
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            ElevationVolumeVolume elevationVolume = new ElevationVolumeVolume(this.OwnerID, this.ID);
            LoadElevationVolume(elevationVolume);

            LoadInfiltration(this.ID, elevationVolume);

            return elevationVolume;
        }
        #endregion


        /// <summary>
        /// Constant and AverageLinearFunction map to Constant and Average; No and any other stored
        /// value map to None. Both the constant flow (cubic feet per second) and the average value
        /// are stored regardless of the chosen method.
        /// </summary>
        protected override void LoadInfiltration(int id, IPondInfiltration infiltration)
        {
            InfiltrationMethodEnum method = InfiltrationMethodEnum.None;
            switch ((int)GetDomainElementValue("Pond", "Physical", "PondInfiltrationMethod", this.ID))
            {
                case (int)PondInfiltrationMethod.Constant:
                    method = InfiltrationMethodEnum.Constant;
                    break;

                case (int)PondInfiltrationMethod.AverageLinearFunction:
                    method = InfiltrationMethodEnum.Average;
                    break;

                case (int)PondInfiltrationMethod.No:
                default:
                    method = InfiltrationMethodEnum.None;
                    break;
            }

            infiltration.InfiltrationMethod = method;
            infiltration.ConstantInfiltration = GetDomainElementDoubleValue("Pond", "Physical", "ConstantFlowType_Flow", this.ID, UnitConversionManager.UnitIndex.CubicFeetPerSecond);
            infiltration.AverageInfiltration = GetDomainElementDoubleValue("Pond", "Physical", "AverageInfiltrationType_AverageInfiltration", this.ID, UnitConversionManager.UnitIndex.UnitlessUnit);
        }

        /// <summary>
        /// Copies rows in feet, cubic feet and the void-space working unit. The working units are
        /// set before the loop so that each GetDoubleValue returns converted values.
        /// </summary>
        private void LoadElevationVolume(ElevationVolumeVolume elevationVolume)
        {
            ICollectionFieldListManager collection = GetDomainElementValue("Pond", "Physical", "ElevationVolumeListItem", this.ID) as ICollectionFieldListManager;
            IUnitizedField elevationField = collection.Field("ElevationVolumeListItem_PondElevation") as IUnitizedField;
            elevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            IUnitizedField volumeField = collection.Field("ElevationVolumeListItem_PondVolume") as IUnitizedField;
            volumeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;
            IUnitizedField voidSpaceField = collection.Field("ElevationVolumeListItem_VoidSpace") as IUnitizedField;
            voidSpaceField.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;

            // Only an empty table triggers this error; MINROWS only fills the message text.
            if (collection.Count == 0)
            {
                AddUserNotification((int)DomainElementType.PondElementManager, NotificationLevel.Error, "TableNoItems", PreCalculationSource,
                                    this.ID, base.EngineInput.ActiveScenario,
                                       new object[] { MINROWS, TextManager.Current["ElevationVolumeListItem"].ToLowerInvariant() },
                                       new Unit[] { Unit.None, Unit.None },
                                       new string[2]);
            }

            // An unsorted elevation column is reported, but the rows are still added in index
            // order below.
            if (!CollectionValidationLibrary.ValidateSortedFieldCounterFieldCollectionOrder(collection, elevationField, null))
            {
                AddUserNotification((int)DomainElementType.PondElementManager, NotificationLevel.Error, "TableNotSorted", PreCalculationSource,
                                    this.ID, base.EngineInput.ActiveScenario,
                                       new object[] { elevationField.Label.ToLowerInvariant() },
                                       new Unit[] { Unit.None },
                                       new string[1]);
            }

            // Becomes true at the first row with void space below 1.0 and stays true. For example,
            // 1.0, 0.5, 1.0 sets it at the second row; an empty table leaves it false.
            bool useVoidSpace = false;
            for (int index = 0; index < collection.Count; index++)
            {
                double elevation = elevationField.GetDoubleValue(index);
                double volume = volumeField.GetDoubleValue(index);
                double voidSpace = voidSpaceField.GetDoubleValue(index);

                elevationVolume.ElevationVolume.Add(elevation, volume, voidSpace);

                if (!useVoidSpace && voidSpace < 1.0)
                {
                    useVoidSpace = true;
                }
            }

            // Both properties follow the same flag, so one row below 1.0 marks the whole table as
            // using variable void space.
            elevationVolume.UseVoidSpace = useVoidSpace;
            elevationVolume.IsVariableVoidSpace = useVoidSpace;
        }


    }
}
