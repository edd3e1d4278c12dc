/*
 * Loads and checks a circular culvert outlet structure. ReadDataImpl reads the diameter in feet
 * from this ID's row of the composite outlet structure's list and then forwards the original
 * arguments to the culvert base loader. ValidateStructure runs the base checks before flagging a
 * non-positive diameter as a pre-calculation error on the owner.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;


namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures
{
    public class CircularCulvertStructureDataLoader : CulvertStructureDataLoaderBase
    {        
        public CircularCulvertStructureDataLoader(int ownerId, int id, int tag, IDataLoaderFactory dataReader,
            IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
            ICompositeOutletStructure cos, IDataLoaderCache dataLoaderCache) 
            : base(ownerId, id, tag, dataReader, domainDataSet, engineInput, cos, dataLoaderCache) { }

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            // Only a single Boolean argument changes the validating flag.
            if (args != null && args.Length == 1 && args[0] is bool)
                this.IsValidating = (bool)args[0];

            // The as-cast gives null for any other structure type, and the diameter assignment
            // would then throw.
            CircularCulvertStructure structure = this.OutletStructure as CircularCulvertStructure;

            ICollectionFieldListManager outletStructureList = this.EngineInput.GetSupportElementValue("CompositeOutletStructure", "OutletStructureList", this.OwnerID) as ICollectionFieldListManager;

            // The diameter is converted to feet, the same unit the validation message reports.
            structure.Diameter = this.GetFieldValue(outletStructureList, "CircularType_Diameter", this.ID, UnitIndex.Feet);
            
            // The original arguments are forwarded to the base loader.
            return base.ReadDataImpl(args);
        }


        protected override void ValidateStructure(IOutletStructure outletStructure)
        {
            base.ValidateStructure(outletStructure);

            // The check goes through the IStructureCulvertCircular interface, so any structure
            // implementing it can be validated here.
            IStructureCulvertCircular structure = outletStructure as IStructureCulvertCircular;

            // A zero diameter is rejected. The message carries the value and the 0.0 bound in
            // feet.
            if (structure.Diameter <= 0)
            {
                this.AddUserNotification(SectionID.PreCalculation, NotificationLevel.Error,
                     "OutletStructureCulvertDiameterInvalid",
                    "PreCalculationSource",
                    this.OwnerID,
                    this.DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { structure.Diameter, 0.0 },
                    new Unit[] { Unit.Feet, Unit.Feet },
                    new string[] { "diameter", "diameter" },
                    -1);
            }
        }

        protected override IOutletStructure NewOutletStructure()
        {
            return new CircularCulvertStructure(this.OwnerID, this.ID, this.Tag);
        }
    }
}
