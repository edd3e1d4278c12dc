/*
 * Loads one inlet box riser inside a composite outlet structure. ReadDataImpl reads the weir
 * length in feet and the orifice area for row ID from the owner's outlet-structures collection,
 * stores both on the structure, and passes the same args to the riser base loader.
 * ValidateStructure adds positive-value checks for these two fields after the base checks.
 * ReadDataImpl needs OutletStructure to be an InletBoxRiserStructure, which is the type
 * NewOutletStructure builds.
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
/// DataLoader for an inlet box riser OutletStructure in a CompositeOutletStructure.
/// </summary>
public class InletBoxRiserStructureDataLoader : RiserStructureDataLoaderBase
	{
		#region Constructors
		public InletBoxRiserStructureDataLoader(int ownerId, int id, int tag, IDataLoaderFactory dataReader,
	                                          IDomainDataSet domainDataSet,
	                                          INumericalEngineInput engineInput,
	                                          ICompositeOutletStructure cos,
	                                          IDataLoaderCache dataLoaderCache)
			: base(ownerId, id, tag, dataReader, domainDataSet, engineInput, cos, dataLoaderCache) {
		}
		#endregion
		#region Overrides
		protected override IHHElement ReadDataImpl(params object[] args) {
			// Only a single bool argument changes IsValidating; other args keep the earlier value,
			// and the full args array is still forwarded to the base.
			if (args != null && args.Length == 1 && args[0] is bool) {
				IsValidating = ((bool) args[0]);
			}
			var structure = OutletStructure as InletBoxRiserStructure; //HHSolver
			var supportElement = EngineInput.GetSupportElementValue(SupportGroupType.CompositeOutletStructure,
			                                                      CompositeOutletStructureInput.OutletStructuresField,
			                                                      OwnerID) as ICollectionFieldListManager;
			structure.WeirLength = GetFieldValue(supportElement, "InletBoxType_WeirLength", ID,
			                                   UnitConversionManager.UnitIndex.Feet);
			structure.OrificeArea = GetFieldValue(supportElement, "InletBoxType_OrificeArea", ID,
			                                   (UnitConversionManager.UnitIndex)236);
			return base.ReadDataImpl(args);
		}
		
		protected override IOutletStructure NewOutletStructure(){
			return  new InletBoxRiserStructure(OwnerID, ID, Tag);
		}
		
		/// <summary>
		/// Base riser checks run first, so their messages come before these. The two field checks
		/// are independent and can each fire; zero fails as well as negatives, so a weir length of
		/// 0 reports {0, 0}.
		/// </summary>
		protected override void ValidateStructure(IOutletStructure outletStructure) {
			base.ValidateStructure(outletStructure);
			IStructureRiserInletBox boxRiserStructure = outletStructure as IStructureRiserInletBox;  //Calculations
			// The weir length error carries the length and its bound of 0 in feet, while the
			// orifice area check below reports in square feet.
			if (boxRiserStructure.WeirLength <=0.0 ) {
				AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error, SignalName.OutletStructureWeirLengthInvalid.ToString(), PreCalculationSource, OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{boxRiserStructure.WeirLength, 0d}, new[]{Unit.Feet, Unit.Feet}, new[]{EvaluateActionNames.Length, EvaluateActionNames.Length}, -1);
			}
			if (boxRiserStructure.OrificeArea <= 0.0 ) {
				AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error, SignalName.OutletStructureOrificeAreaInvalid.ToString(), PreCalculationSource, OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{boxRiserStructure.OrificeArea, 0d}, new[]{Unit.SquareFeet, Unit.SquareFeet}, new[]{EvaluateActionNames.Area, EvaluateActionNames.Area}, -1);
			}			
		}
		#endregion
	}
}
