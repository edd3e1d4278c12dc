/*
 * Builds a pond storage volume from an elevation-area table so the hydraulic solver can use it.
 * ReadDataImpl reads the table from the pond's physical alternative. It adds an error if the table
 * is empty and another if it is unsorted. It then copies every row into the volume in feet and
 * square feet, and finishes with the void-space settings and the infiltration settings that
 * VolumeDataLoaderBase supplies. ValidateImpl runs the same read, so validation raises the same
 * notifications that loading does.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Volumes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Volumes
{
    public class ElevationAreaVolumeDataLoader : VolumeDataLoaderBase
    {
        public ElevationAreaVolumeDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
            IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache) { }

        public override CalculationType GetCalculationType()
        {
            return CalculationType.Volume;
        }

        public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
        {
            configuration.IncrementCountFor(CalculationType.Volume);
        }

        /// <summary>
        /// Notifications never stop the load. An empty or unsorted table still produces an
        /// ElevationAreaVolume, and an empty table gives one with no elevation-area pairs.
        /// </summary>
        protected override IHHElement ReadDataImpl(params object[] args)
        {

            IVolumeElevationArea volume = new ElevationAreaVolume(OwnerID, ID);

            var elevationAreatable = (ICollectionFieldListManager)GetDomainElementValue(ModelTypes.Pond, AlternativeTypes.Physical, "ElevationAreaListItem", ID);


            // Both columns must be unitized fields. The "as" casts give null for any other field
            // type, and the lines below use these references directly.
            var elevationItemElev = elevationAreatable.Field("ElevationAreaListItem_PondElevation") as IUnitizedField;
            var elevationItemArea = elevationAreatable.Field("ElevationAreaListItem_PondArea") as IUnitizedField;


            if (elevationAreatable.Count == 0)
            {
                AddUserNotification(ElementType.Pond,
                    NotificationLevel.Error,
                    "TableNoItems",
                    "PreCalculationSource",
                    ID,
                    EngineInput.ActiveScenario,
                    new object[] {
                                        3,
                                        Syrofen.Support.Support.TextManager.Current["ElevationAreaListItem"].ToLower()

                                        },
                    new Unit[] {
                                            Unit.None,
                                            Unit.None
                                            },
                    new string[2]);
            }

            // The rows must be in elevation order. If they are not, an error is added but the rows
            // are still copied below in the order they appear in the table.
            if (!CollectionValidationLibrary.ValidateSortedFieldCounterFieldCollectionOrder(elevationAreatable, elevationItemElev, null))
            {
                AddUserNotification(ElementType.Pond,
                    NotificationLevel.Error,
                    "TableNotSorted",
                    "PreCalculationSource",
                    ID,
                    EngineInput.ActiveScenario,
                    new object[] {
                                        elevationItemElev.Label.ToLower()
                                        },
                    new Unit[] {
                                            Unit.None
                                            },
                    new string[1]);
            }

            // These working units are set before the loop, so GetDoubleValue returns feet and
            // square feet whatever units the table is shown in.
            elevationItemElev.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            elevationItemArea.WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;




            for (int item = 0; item < elevationAreatable.Count; item++)
            {
                double currElev = elevationItemElev.GetDoubleValue(item);
                double currArea = elevationItemArea.GetDoubleValue(item);
                // Each row adds one pair. For example, rows (100 ft, 500 sq ft) and (102 ft, 800
                // sq ft) give two pairs, in that order.
                volume.ElevationArea.Add(currElev, currArea);
            }



            bool useVoidSpace = (bool)GetDomainElementValue(ModelTypes.Pond, AlternativeTypes.Physical, "Physical_UseVoidSpace", ID);
            // The void space is read in the PercentPercent working unit, alongside the flag that
            // switches it on.
            double voidSpace = GetDomainElementDoubleValue(ModelTypes.Pond, AlternativeTypes.Physical, "Physical_VoidSpace", ID
                ,UnitConversionManager.UnitIndex.PercentPercent);

            volume.UseVoidSpace = useVoidSpace;
            volume.VoidSpace = voidSpace;

            LoadInfiltration(ID, volume);

            return volume;
        }

        /// <summary>
        /// Validation is a full read. The volume that ReadData returns is not kept here; only the
        /// notifications raised during the read remain.
        /// </summary>
        protected override void ValidateImpl(bool isComputing)
        {
            ReadData();
        }
    }
}
