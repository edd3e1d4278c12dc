/*
 * Builds a planimeter volume for one pond from its table of elevation and area rows, together with
 * a scale, void-space settings and infiltration. ReadDataImpl fetches the table and reports an
 * empty or unsorted table as an error. It then copies each row into the element's Planimeter and
 * reports a non-positive scale. Every check lives inside ReadDataImpl, so ValidateImpl only has to
 * call ReadData. Errors are recorded, but reading always continues and the element is returned.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Volumes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using System;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Volumes
{
    public class PlanimeterVolumeDataLoader : VolumeDataLoaderBase
    {
        public PlanimeterVolumeDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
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

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            IVolumePlanimeter planimeterVolume = new HHSolver.Domain.Hydraulics.Volumes.PlanimeterVolume(OwnerID, ID);
            // The table comes back as a field-list manager, and its two named fields give per-row
            // access to elevation and area.
            ICollectionFieldListManager listItem = (ICollectionFieldListManager)GetDomainElementValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.PlanimeterListItem_CollectionName, ID);
            IUnitizedField elevationField = listItem.Field("PlanimeterListItem_PondElevation") as IUnitizedField;
            IUnitizedField areaField = listItem.Field("PlanimeterListItem_PondArea") as IUnitizedField;

            // An empty table is reported but does not stop the read; the loop below then adds no
            // rows.
            if (listItem.Count == 0)
            {
                AddUserNotification((int)CalculationType.Volume, NotificationLevel.Error, Tokens.UserNotification.TableNoItems,
                            Tokens.ValidationSource, ID, EngineInput.ActiveScenario, new object[] { 3, TextManager.Current[Tokens.Pond.PlanimeterListItem_CollectionName].ToLower() },
                            new Unit[] { Unit.None, Unit.None }, new string[2], -1);
            }

            // Row order is judged on the elevation field alone. An unsorted table is reported and
            // is still copied in its stored order.
            if (!CollectionValidationLibrary.ValidateSortedFieldCounterFieldCollectionOrder(listItem, elevationField, null))
            {
                AddUserNotification((int)CalculationType.Volume, NotificationLevel.Error, Tokens.UserNotification.TableNotSorted,
                            Tokens.ValidationSource, ID, EngineInput.ActiveScenario, new object[] { elevationField.Label.ToLower() },
                            new Unit[] { Unit.None }, new string[1], -1);
            }

            // The working units are set before the loop, so each GetDoubleValue call reads
            // elevation in feet and area in square feet.
            elevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            areaField.WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;

            for (int planimeterCounter = 0; planimeterCounter < listItem.Count; planimeterCounter++)
            {
                double elevation = elevationField.GetDoubleValue(planimeterCounter);
                double area = areaField.GetDoubleValue(planimeterCounter);
                // Rows are added by index, so the Planimeter receives them in the table's stored
                // order, whether sorted or not.
                planimeterVolume.Planimeter.Add(elevation, area);
            }
            double scaleValue = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.PlanimeterType_PlanimeterScale, ID, UnitConversionManager.UnitIndex.UnitlessUnit);
        
            // The scale is stored even when it fails the check below, so the returned element can
            // carry a zero or negative scale alongside the error.
            planimeterVolume.Scale = scaleValue;

            if (scaleValue <= 0)
            {
                AddUserNotification((int)CalculationType.Volume, NotificationLevel.Error, Tokens.UserNotification.InvalidPlanimeterScale,
                            Tokens.ValidationSource, ID, EngineInput.ActiveScenario, new object[] { 0.0 },
                            new Unit[] { Unit.FeetPerInch }, new string[] { "scale" }, -1);
            }

            bool useVoidSpace = (bool)GetDomainElementValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.Physical_UseVoidSpace, ID);
            double voidSpace = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.Physical_VoidSpace, ID, UnitConversionManager.UnitIndex.PercentPercent);

            planimeterVolume.UseVoidSpace = useVoidSpace;
            planimeterVolume.VoidSpace = voidSpace;

            LoadInfiltration(ID, planimeterVolume);

            return planimeterVolume;
        }
        /// <summary>
        /// Validation is just a fresh read, because all the checks run as part of ReadDataImpl.
        /// </summary>
        protected override void ValidateImpl(bool isComputing)
        {
            ReadData();
        }
    }
}
