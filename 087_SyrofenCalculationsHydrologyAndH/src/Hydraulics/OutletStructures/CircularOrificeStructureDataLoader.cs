/*
 * Loads one circular orifice inside a composite outlet structure. ReadDataImpl reads the diameter
 * for row ID from the owner's outlet-structures collection, writes it onto the structure, and then
 * passes the same args to the orifice base loader. ValidateStructure runs the base checks first
 * and then adds a diameter check. ReadDataImpl needs OutletStructure to be a
 * CircularOrificeStructure, which is the type NewOutletStructure builds.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library.Hydraulics.OutletStructures;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures {
/// <summary>
/// DataLoader for a single circular orifice OutletStructure in a CompositeOutletStructure.
/// </summary>
public class CircularOrificeStructureDataLoader : OrificeStructureDataLoaderBase {
	#region Constructors
	public CircularOrificeStructureDataLoader(int ownerId, int id, int tag, IDataLoaderFactory dataReader,
	                                          IDomainDataSet domainDataSet,
	                                          INumericalEngineInput engineInput,
	                                          ICompositeOutletStructure cos,
	                                          IDataLoaderCache dataLoaderCache)
		: base(ownerId, id, tag, dataReader, domainDataSet, engineInput, cos, dataLoaderCache) {
	}
	#endregion
	#region Overrides
	protected override IHHElement ReadDataImpl(params object[] args) {
		// IsValidating changes only when exactly one bool is passed; any other args leave the
		// value from an earlier call in place.
		if (args != null && args.Length == 1 && args[0] is bool) {
			IsValidating = ((bool) args[0]);
		}
		var structure = OutletStructure as CircularOrificeStructure; //HHSolver
		var supportElement = EngineInput.GetSupportElementValue(SupportGroupType.CompositeOutletStructure,
			                                                      CompositeOutletStructureInput.OutletStructuresField,
			                                                      OwnerID) as ICollectionFieldListManager;
		// The collection is keyed by the composite (OwnerID) and this row by ID; the diameter is
		// read with feet as the working unit.
		structure.Diameter = GetFieldValue(supportElement, "CircularOrificeType_OrificeDiameter", ID,
		                                   UnitConversionManager.UnitIndex.Feet);
		return base.ReadDataImpl(args);
	}
	
	protected override void ValidateStructure(IOutletStructure outletStructure) {
		base.ValidateStructure(outletStructure);
		IStructureOrificeCircular circularStructure = outletStructure as IStructureOrificeCircular; //Calculations
		// Zero is rejected as well as negatives; for example, a diameter of 0 reports the values
		// {0, 0} in feet.
		if (circularStructure.Diameter <= 0) {
			AddOutletStructureUserNotification(NotificationLevel.Error, SignalName.OutletStructureOrificeCircularDiameterInvalid.ToString(), new object[]{circularStructure.Diameter, 0d}, new[]{Unit.Feet, Unit.Feet}, new[]{EvaluateActionNames.Diameter, EvaluateActionNames.Diameter});
		}
	}
	
	protected override IOutletStructure NewOutletStructure() {
		return new CircularOrificeStructure(OwnerID, ID, Tag);
	}
	#endregion
}
}
