/*
 * Supplies the storm sewer product's own pond maker pieces: editor models, the calculator, the
 * engine wrapper, the data copiers and the estimated storage graph. Each piece is built from the
 * application model, parent form model and current project that the base class holds. It also
 * answers two lookups: which links at a pond outlet entrance are active in a scenario, and whether
 * a pond dimension type stores volume incrementally or cumulatively. The calculator and both
 * copiers receive this factory, so they can call back into it for more pieces, and the copier does
 * so to build a calculator.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Application.Components.Hydraulics;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.Support.LandXML;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.Components.Hydraulics;
using Syrofen.StormSewerProduct.EditorModel.Collections.Components.Hydraulics;
using Syrofen.StormSewerProduct.EditorModel.Collections.Components.Calculators;
using Syrofen.StormSewerProduct.EditorModel.PondMaker;
using Syrofen.StormSewerProduct.Application.Components.Calculators;
using ssp = Syrofen.StormSewerProduct.Application.StormSewerProductParentFormModel;


namespace Syrofen.StormSewerProduct.Support.PondMaker
{
	public class StormSewerProductPondMakerFactory : PondMakerFactoryBase
	{
		public StormSewerProductPondMakerFactory(IApplicationModel applicationModel, SyrofenParentFormModel parentFormModel)
			: base(applicationModel, parentFormModel)
		{ }

		/// <summary>
		/// Looks at both outgoing and incoming links of the entrance node in the scenario's
		/// data-set topology, limited to conduits and pond outlet structures. It adds one result
		/// entry for each link whose active-topology flag is true, so the result is empty when
		/// there are no such links or none are active.
		/// </summary>
		public override HmIDCollection FindPondOutletsAttachedToPondOutletEntrance(int pondOutletEntranceId, IDomainDataSet domainDataSet, IScenario scenario)
		{
			IDomainDataSetSearch dataSetSearch = (IDomainDataSetSearch)domainDataSet;
			// Two alternatives are used: the data-set topology decides which links are connected,
			// and the active topology alternative holds the per-link active flag read below.
			int dataSetTopologyId = scenario.AlternativeID("HMIDataSetTopology");
			int activeTopologyId = scenario.AlternativeID("HMIActiveTopology");

			IField isActiveTopology = domainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.BaseLinkElementManager, activeTopologyId);


			HmIDCollection restrictiveTypes = new HmIDCollection();
			restrictiveTypes.Add((int)DomainElementType.ConduitElementManager);
			restrictiveTypes.Add((int)DomainElementType.PondOutletStructureElementManager);

			HmIDCollection outcommingLinkIds = dataSetSearch.GetOutcomingLinkIDsFromNode(pondOutletEntranceId,dataSetTopologyId,restrictiveTypes);
			// Incoming links are appended as well, so a link is found whichever end of it touches
			// the entrance node.
			outcommingLinkIds.AddRange(dataSetSearch.GetIncomingLinkIDsToNode(pondOutletEntranceId , dataSetTopologyId , restrictiveTypes));

			// The capacity is set to the largest possible result, one entry per found link.
			HmIDCollection pondOutletIds = new HmIDCollection(outcommingLinkIds.Count);
			for (int i = 0; i < outcommingLinkIds.Count; i++)
			{
				// The cast assumes the active flag field returns a boolean for every found link
				// ID.
				bool isActive = (bool)isActiveTopology.GetValue(outcommingLinkIds[i]);
				if (isActive)
				{
					pondOutletIds.Add(pondOutletEntranceId);
				}
			}

			return pondOutletIds;
		}

        public override CompositeOutletStructureUserControlModelBase NewCompositeOutletStructureUserControlModel(object ownerWindow, IPondMakerHandler pondmakerHandler)
		{
			// The topology data is built with both flags false, every numeric value zero and the
			// pond outlet structure element type.
			return new StormSewerProductCompositeOutletStructureUserControlModel(ApplicationModel, true, ownerWindow, pondmakerHandler, new OutletStructureTopologyData(false, false, 0, 0, 0, DomainElementType.PondOutletStructureElementManager, 0, 0, 0));
		}

		public override IEngineWrapperForPondMaker NewEngineWrapperForPondMaker(IDomainProject project)
		{
			// The "as" casts give null instead of throwing when the parent form model or
			// application model is not of the product type.
			return new StormSewerProductEngineWrapperForPondMaker(project, ParentFormModel as ssp, ApplicationModel as IDomainApplicationModel);
		}

		/// <summary>
		/// Builds the graph for one estimated storage entry of element id, chosen by index, from
		/// the pond pack engine results. It returns null when the element has no results, when
		/// index matches no single entry, or when the method-specific hydrograph lookup does not
		/// find exactly one row.
		/// </summary>
		public override IGraphModel NewEstimatedStorageGraphModel(int id, int index)
		{
			IDomainDataSet domainDataSet = CurrentProject.DomainDataSet;
			INumericalEngine numericalEngine = domainDataSet.NumericalEngine("PondPackNumericalEngine"); 
			// The result connection must be open before HasResults or any result field is read, so
			// it is opened on demand and is not closed here.
			if (!numericalEngine.ResultDataConnection.IsActive(id))
			{
				numericalEngine.ResultDataConnection.Open(id);
			}
			IList keys = new ArrayList();
			if (numericalEngine.ResultDataConnection.HasResults(id))
			{
				IResultNonTimeVariantField estimatedStorageGraphListfield = domainDataSet.FieldManager.ResultField("EstimatedStorageGraphList", "PondPackNumericalEngine", "PeakFlowEstimatedStorageResults") as IResultNonTimeVariantField;
				ICollectionFieldListManager estimatedStorageCollectionFieldListManager = (ICollectionFieldListManager)estimatedStorageGraphListfield.GetValue(id, id);
				IField labelField = estimatedStorageCollectionFieldListManager.Field("EstimatedStorageGraphList_Label");
				IField idField = estimatedStorageCollectionFieldListManager.Field("EstimatedStorageGraphList_ID");
				IField typeField = estimatedStorageCollectionFieldListManager.Field("EstimateStorageCalculationType");
				IField hydrographLowerBoundaryIdField = estimatedStorageCollectionFieldListManager.Field("HydrographType_LowerBoundaryID");
				IField hydrographLinearOutflowIdField = estimatedStorageCollectionFieldListManager.Field("HydrographType_LinearOutflowID");
				IField hydrographCurvilinearIdField = estimatedStorageCollectionFieldListManager.Field("HydrographType_CurvilinearID");
				IField hydrographUpperBoundaryIdField = estimatedStorageCollectionFieldListManager.Field("HydrographType_UpperBoundaryID");
				FilterContextCollection fCtx = new FilterContextCollection();
				// The first filter picks the entry whose EstimatedStorageGraphList_ID equals
				// index; for example, index 2 selects the row with ID 2.
				fCtx.Add(idField, ComparisonOperator.EqualTo, index); 
				HmIDCollection estimatedStoragIDs = (HmIDCollection)((ISelectableManager)estimatedStorageCollectionFieldListManager).SelectElementIDs(new SortContextCollection(), fCtx);
				if (estimatedStoragIDs.Count == 1)
				{
					IField estimatedStoragCollectionField = null;
					// The filter is reused: it is cleared here, and the switch refills it with the
					// hydrograph ID column that matches the entry's method.
					fCtx.Clear();
					// Each method picks its own storage collection and hydrograph ID column, both
					// keyed on the chosen entry's ID. StagePreload, or any other value, leaves the
					// field null and the filter empty.
					switch ((PondMakerEstimatedStorageMethodEnum)typeField.GetValue(estimatedStoragIDs[0]))
					{
						case PondMakerEstimatedStorageMethodEnum.LowerBoundary:
							estimatedStoragCollectionField = estimatedStorageCollectionFieldListManager.Field("LowerBoundaryCollection");
							fCtx.Add(hydrographLowerBoundaryIdField, ComparisonOperator.EqualTo, (int)idField.GetValue(estimatedStoragIDs[0])); 
							break;
						case PondMakerEstimatedStorageMethodEnum.LinearOutflow:
							estimatedStoragCollectionField = estimatedStorageCollectionFieldListManager.Field("LinearOutflowCollection");
							fCtx.Add(hydrographLinearOutflowIdField, ComparisonOperator.EqualTo, (int)idField.GetValue(estimatedStoragIDs[0]));
							break;
						case PondMakerEstimatedStorageMethodEnum.CurvilinearOutflowEstimate:
							estimatedStoragCollectionField = estimatedStorageCollectionFieldListManager.Field("CurvilinearCollection");
							fCtx.Add(hydrographCurvilinearIdField, ComparisonOperator.EqualTo, (int)idField.GetValue(estimatedStoragIDs[0])); 
							break;
						case PondMakerEstimatedStorageMethodEnum.UpperBoundary:
							estimatedStoragCollectionField = estimatedStorageCollectionFieldListManager.Field("UpperBoundaryCollection");
							fCtx.Add(hydrographUpperBoundaryIdField, ComparisonOperator.EqualTo, (int)idField.GetValue(estimatedStoragIDs[0]));
							break;
					}

					// The method type is read again here; every method except StagePreload pairs
					// its storage collection with the inflow hydrograph of the row found by the
					// method-specific filter.
					if ((PondMakerEstimatedStorageMethodEnum)typeField.GetValue(estimatedStoragIDs[0]) != PondMakerEstimatedStorageMethodEnum.StagePreload)
					{
						IField hydrographCollectionField = estimatedStorageCollectionFieldListManager.Field("InflowHydrographCollection");
						HmIDCollection hydrographIDs = (HmIDCollection)((ISelectableManager)estimatedStorageCollectionFieldListManager).SelectElementIDs(new SortContextCollection(), fCtx);
						if (estimatedStoragIDs.Count == 1 && hydrographIDs.Count == 1)
						{
							ICollectionFieldListManager HydrographCollectionFieldListManager = (ICollectionFieldListManager)hydrographCollectionField.GetValue(hydrographIDs[0]);
							EstimatedStorageHydrographTableEditorModel model = new EstimatedStorageHydrographTableEditorModel(estimatedStoragCollectionField.GetValue(estimatedStoragIDs[0]) as ICollectionFieldListManager,
							  HydrographCollectionFieldListManager,
							  estimatedStoragCollectionField.Name,
							  CurrentProject.NumericPresentationManager,
							  new CollectionEventArgs(ApplicationModel));
							return model.GraphModel();
						}
					}
					else
					{
						// Stage preload has no separate storage collection, so the inflow
						// hydrograph collection is passed as both table inputs, and the row is
						// found by matching ID to index again.
						IField hydrographCollectionField = estimatedStorageCollectionFieldListManager.Field("InflowHydrographCollection");
						fCtx.Add(idField, ComparisonOperator.EqualTo, index); 
						HmIDCollection hydrographIDs = (HmIDCollection)((ISelectableManager)estimatedStorageCollectionFieldListManager).SelectElementIDs(new SortContextCollection(),fCtx);
						ICollectionFieldListManager HydrographCollectionFieldListManager = (ICollectionFieldListManager)hydrographCollectionField.GetValue(hydrographIDs[0]);
						EstimatedStorageHydrographTableEditorModel model = new EstimatedStorageHydrographTableEditorModel(HydrographCollectionFieldListManager,
						  HydrographCollectionFieldListManager,
						  hydrographCollectionField.Name,
						  CurrentProject.NumericPresentationManager,
						  new CollectionEventArgs(ApplicationModel));
						return model.GraphModel();
					}
				}
			}
			// Reached when there are no results or when a lookup above did not yield exactly one
			// row.
			return null;
		}

		public override PondMakerPondDimensionsEditorModel NewPondDimensionsEditorModel(int elementId , UndoManager undoManager)
		{
            // The dimensions editor works against the PondMaker support element manager and gets
            // this factory, the numeric presentation manager, the support element event channel
            // and the caller's undo manager.
            ISupportElementManager supportElementManager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker);

            return new StormSewerProductPondMakerDimensionsEditorModel(elementId, this, supportElementManager, CurrentProject.NumericPresentationManager, ((IDomainApplicationModel)ApplicationModel).SupportElementEventChannel, undoManager,CurrentProject,ApplicationModel);
		}

		public override IPondMakerCalculator NewPondMakerCalculator(IDomainDataSet domainDataSet, int pondMakerWorksheetID, IEngineWrapperForPondMaker engineWrapper)
		{
			// engineWrapper may be null; the copier passes null when it only needs the design
			// alternative IDs.
			return new StormSewerProductPondMakerCalculator(domainDataSet, pondMakerWorksheetID, engineWrapper, this);
		}

        public override IPondMakerToPondDataCopier NewPondMakerToPondDataCopier(IDomainProject project, DomainElementEventChannel domainElementEventChannel)
		{
			// The copier is given the application model's domain element event channel.
			return new StormSewerProductPondMakerToPondDataCopier(project, DomainApplicationModel.DomainElementEventChannel, this);
		}

		public override IPondMakerToPondDataCopier NewPondMakerToPondDataCopier(IDomainDataSet domainDataSet)
		{
			return new StormSewerProductPondMakerToPondDataCopier(domainDataSet , this);
		}

		public override int GetVolumeTypeFor(PondMakerPondDimensionType pondDimensionType)
		{
			// Inline structures and proxy pipes map to incremental volume; any other dimension
			// type maps to cumulative.
			if (pondDimensionType == PondMakerPondDimensionType.InlineStructure || pondDimensionType == PondMakerPondDimensionType.ProxyPipe)
			{
				return (int)Syrofen.Calculations.HHSolver.Domain.Support.Worksheets.PondDimensions.VolumeTypeEnum.Incremental;
			}
			else
			{
				return (int)Syrofen.Calculations.HHSolver.Domain.Support.Worksheets.PondDimensions.VolumeTypeEnum.Cumulative;
			}
		}
	}
}
