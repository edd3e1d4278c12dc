/*
 * Loads and checks a box culvert outlet structure. ReadDataImpl reads the box height and width, in
 * feet, from this ID's row of the composite outlet structure's list, and the culvert base loader
 * then finishes the read. ValidateStructure runs the culvert base checks and then reports a
 * pre-calculation error for each non-positive dimension. Each error is tagged with the owner ID
 * and the active scenario. NewOutletStructure creates the BoxCulvertStructure type that both other
 * methods cast to.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Domain.StormSewer;

using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;


namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures
{
    public class BoxCulvertStructureDataLoader : CulvertStructureDataLoaderBase
    {
        public BoxCulvertStructureDataLoader(int ownerId, int id, int tag, IDataLoaderFactory dataReader,
            IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
            ICompositeOutletStructure cos, IDataLoaderCache dataLoaderCache) 
            : base(ownerId, id, tag, dataReader, domainDataSet, engineInput, cos, dataLoaderCache) { }

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            // Only a single Boolean argument changes the validating flag.
            if (args != null && args.Length == 1 && args[0] is bool)
                this.IsValidating = (bool)args[0];

            // If OutletStructure is not a BoxCulvertStructure, the cast gives null and the
            // assignments below throw.
            BoxCulvertStructure structure = this.OutletStructure as BoxCulvertStructure;

            // The list belongs to the composite structure (OwnerID), and this.ID picks the row for
            // this culvert.
            ICollectionFieldListManager outletStructureList = this.EngineInput.GetSupportElementValue("CompositeOutletStructure", "OutletStructureList", this.OwnerID) as ICollectionFieldListManager;

            structure.Height = this.GetFieldValue(outletStructureList, "BoxType_Height", this.ID, UnitIndex.Feet);
            structure.Width = this.GetFieldValue(outletStructureList, "BoxType_Width", this.ID, UnitIndex.Feet);
            

            // The base loader is called without the incoming arguments; the validating flag is
            // already set on this instance by then.
            return base.ReadDataImpl();
        }

        protected override void ValidateStructure(IOutletStructure outletStructure)
        {
            base.ValidateStructure(outletStructure);

            // This casts to the concrete class rather than to an interface, so any other
            // IOutletStructure implementation gives null here.
            BoxCulvertStructure structure = outletStructure as BoxCulvertStructure;

            // Height and width are checked separately, so both errors can be raised together, and
            // zero is rejected. Notifications are raised against OwnerID, the composite structure,
            // not against this.ID.
            if (structure.Height <= 0)
            {
                this.AddUserNotification(SectionID.PreCalculation, NotificationLevel.Error,
                     "OutletStructureCulvertHeightInvalid",
                    "PreCalculationSource",
                    this.OwnerID,
                    this.DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { structure.Height, 0.0 },
                    new Unit[] { Unit.Feet, Unit.Feet },
                    new string[] { "length", "length" },
                    -1);
            }
            if (structure.Width <= 0)
            {
                this.AddUserNotification(SectionID.PreCalculation, NotificationLevel.Error,
                     "OutletStructureCulvertWidthInvalid",
                    "PreCalculationSource",
                    this.OwnerID,
                    this.DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { structure.Width, 0.0 },
                    new Unit[] { Unit.Feet, Unit.Feet },
                    new string[] { "length", "length" },
                    -1);
            }
        }

        protected override IOutletStructure NewOutletStructure()
        {
            return new BoxCulvertStructure(this.OwnerID, this.ID, this.Tag);
        }
    }
}
