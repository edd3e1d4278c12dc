/*
 * Computes a composite rational-method runoff coefficient and a total area for one element from
 * its subarea collection, then writes both back into the element's editor model. ExecuteImpl reads
 * each subarea's runoff coefficient and percent of total area and scales the percent by the
 * element's derived polygon area in acres. It feeds each coefficient and area pair into a
 * CAreaDataCollection. After Compute, the collection's CompositeC and TotalArea go to the
 * Hydrologic_Area and RationalMethodType_RationalCCoefficient fields, and the editor model is
 * committed. The editor model and collection field given to the constructor are held until
 * execution.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Actions.Collections
{
	public class CalculateCompositeRationalCAction : ActionBase<bool, IQueryApplicationState>
	{
		#region Constructors

		/// <summary>
		/// The editor model supplies the element id and receives the results, and the domain field
		/// must return the subarea collection for that id.
		/// </summary>
		public CalculateCompositeRationalCAction(IQueryApplicationState queryApplicationState, IDomainElementEditorModel editorModel, IDomainField domainField)
			:

			base("CalculateCompositeRationalCAction", queryApplicationState)
		{
			DomainEditorModel = editorModel;
			DomainField = domainField;
		}

		#endregion

		#region Protected Overrides

		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			//Build a rational CAreaDataList collection and calcualte the composite C value
			//Get a list of Runoff Coefficient (index 252) and Area (index 251) values to populate CAreaDataCollection.
			//Gets the subareaCollection which contains a list of subarea data. 
			ICollectionFieldListManager subareaCollection = (ICollectionFieldListManager)DomainField.GetValue(DomainEditorModel.ElementId);

			IUnitizedField runoffCoefficientList = (IUnitizedField)subareaCollection.Field("SubareaCollection_RunoffCoefficient");
			IUnitizedField percentOfTotalAreaList = (IUnitizedField)subareaCollection.Field("SubareaCollection_PercentOfTotalArea");


			// Both columns are read as raw numbers with no working unit applied.
			runoffCoefficientList.WorkingUnitIndex = UnitConversionManager.UnitIndex.None;
			percentOfTotalAreaList.WorkingUnitIndex = UnitConversionManager.UnitIndex.None;

			IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
			IDomainDataSet domainDataSet = project.DomainDataSet;

			// The element's area comes from derived polygon results and is read in acres, so each
			// subarea area and the total written later are in acres.
			IResultNonTimeVariantField area = domainDataSet.FieldManager.ResultField("GravityDerivedPolygonResults_UnifiedArea", "GravityDerivedEngine", "GravityDerivedPolygonResults") as IResultNonTimeVariantField;
			((IUnitizedField)area).WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;

			// The value is read for the active scenario, so a different active scenario can give a
			// different area.
			double subcatchArea = (double)area.GetValue(DomainEditorModel.ElementId, domainDataSet.ScenarioManager.ActiveScenarioID);

			// The collection is sized to the subarea count, and an empty collection receives no
			// pairs before Compute.
			ICAreaDataCollection cAreaDataCollection = new CAreaDataCollection(subareaCollection.Count);

			for (int i = 0; i < subareaCollection.Count; i++)
			{
				// Row i of both columns describes the same subarea.
				double percentOfTotalArea = percentOfTotalAreaList.GetDoubleValue(i);
				double runoffCoefficient = runoffCoefficientList.GetDoubleValue(i);
				// For example, a percent value of 0.25 on a 10-acre element gives 2.5 acres for
				// that subarea.
				double area1 = percentOfTotalArea * subcatchArea;
				cAreaDataCollection.Add(runoffCoefficient, area1);
			}

			// Compute must run before CompositeC and TotalArea are read.
			cAreaDataCollection.Compute();
			double compositeCValue = cAreaDataCollection.CompositeC;
			double totalArea = cAreaDataCollection.TotalArea;

			IBindingFieldDefinition areaField = (IBindingFieldDefinition)DomainEditorModel.FieldDefinitionNamed("Hydrologic_Area");
			IBindingFieldDefinition compositeRationalCField = (IBindingFieldDefinition)DomainEditorModel.FieldDefinitionNamed("RationalMethodType_RationalCCoefficient");

			// The area written is the collection's TotalArea, not the polygon area read earlier.
			areaField.Value = totalArea;
			compositeRationalCField.Value = compositeCValue;

			// Commit is called after both field values are set, so the two results are committed
			// together.
			DomainEditorModel.Commit();

			return true;
		}

		#endregion

		#region Fields

		private IDomainElementEditorModel DomainEditorModel { get; set; }

		#endregion

		private IDomainField DomainField { get; set; }
	}
}
