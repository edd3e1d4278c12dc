/*
 * Builds a pond storage volume from an elevation-volume table for the hydraulic solver. The flow
 * matches the elevation-area loader. The table is read from the pond's physical alternative,
 * checked for rows and for elevation order, and copied row by row in feet and cubic feet. Void
 * space and infiltration are then added through VolumeDataLoaderBase. While copying, it also
 * tracks the smallest volume and reports an error unless that volume is zero. ValidateImpl repeats
 * the whole read, so validation produces the same notifications as loading.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Volumes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Volumes
{
    public class ElevationVolumeVolumeDataLoader : VolumeDataLoaderBase
    {
        public ElevationVolumeVolumeDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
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
        /// The volume is returned even after errors have been added, so callers get a populated
        /// object together with the notifications that describe its problems.
        /// </summary>
        protected override IHHElement ReadDataImpl(params object[] args)
        {

            IVolumeElevationVolume volume = new ElevationVolumeVolume(OwnerID, ID);

            var elevationVolumeTable = (ICollectionFieldListManager)GetDomainElementValue(ModelTypes.Pond, AlternativeTypes.Physical,
                "ElevationVolumeListItem", ID);


            var elevationItemElev = elevationVolumeTable.Field("ElevationVolumeListItem_PondElevation") as IUnitizedField;
            // Both columns must be unitized fields. The "as" casts give null for any other field
            // type, and later lines use them directly.
            var elevationItemVolume = elevationVolumeTable.Field("ElevationVolumeListItem_PondVolume") as IUnitizedField;


            if (elevationVolumeTable.Count == 0)
            {
                AddUserNotification(ElementType.Pond,
                    NotificationLevel.Error,
                    "TableNoItems",
                    "PreCalculationSource",
                    ID,
                    EngineInput.ActiveScenario,
                    new object[] {
                                        3,
                                        Syrofen.Support.Support.TextManager.Current["ElevationVolumeListItem"].ToLower()

                                        },
                    new Unit[] {
                                            Unit.None,
                                            Unit.None
                                            },
                    new string[2]);
            }

            // An unsorted table gets an error, but its rows are still loaded in table order.
            if (!CollectionValidationLibrary.ValidateSortedFieldCounterFieldCollectionOrder(elevationVolumeTable, elevationItemElev, null))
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

            // Working units are set before the loop, so every value read comes back in feet and
            // cubic feet.
            elevationItemElev.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            elevationItemVolume.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;

            // Starting at double.MaxValue makes the first row always lower the minimum. With no
            // rows it stays at MaxValue, so an empty table also gets the starting-volume error
            // below, in addition to TableNoItems.
            double minVolume = double.MaxValue;

            for (int item = 0; item < elevationVolumeTable.Count; item++)
            {
                double currElev = elevationItemElev.GetDoubleValue(item);
                double currVolume = elevationItemVolume.GetDoubleValue(item);

                // The minimum is taken over all rows, not only the first. Volumes 0, 50 and 120
                // give 0 and pass; volumes 10, 50 and 120 give 10 and fail.
                minVolume = System.Math.Min(currVolume, minVolume);
                volume.ElevationVolume.Add(currElev, currVolume);
            }

            // The smallest volume, from any row, must be zero to six decimal places; for example,
            // 0.0000004 cubic feet passes but 0.001 does not.
            if (!MathLibrary.EqualsWithinPrecision(minVolume, 0, 6))
            {
                // The message carries the required value 0 in cubic feet with the "volumeunit"
                // label, and it takes its scenario from the scenario manager's active scenario ID.
                AddUserNotification(ElementType.Pond,
                NotificationLevel.Error,
                "PondElevationVolumeStartingVolumeInvalid",
                "PreCalculationSource",
                ID,
                DomainDataSet.ScenarioManager.ActiveScenarioID,
                new object[] { 
                                        0d
                                        },
                new Unit[] {
                                            Unit.CubicFeet
                                            },
                new string[] {
                                        "volumeunit"
                                        },
                    -1);
            }


            // The void-space flag and its percentage are read exactly as in the elevation-area
            // loader and stored without further checks.
            bool useVoidSpace = (bool)GetDomainElementValue(ModelTypes.Pond, AlternativeTypes.Physical, "Physical_UseVoidSpace", ID);
            double voidSpace = GetDomainElementDoubleValue(ModelTypes.Pond, AlternativeTypes.Physical, "Physical_VoidSpace", ID
                ,UnitConversionManager.UnitIndex.PercentPercent);

            volume.UseVoidSpace = useVoidSpace;
            volume.VoidSpace = voidSpace;

            // Infiltration settings come from the shared base and depend on which infiltration
            // fields the data set defines.
            LoadInfiltration(ID, volume);

            return volume;
        }

        protected override void ValidateImpl(bool isComputing)
        {
            // Validation reads the full table again; only the notifications raised during that
            // read are kept.
            ReadData();
        }
    }
}
