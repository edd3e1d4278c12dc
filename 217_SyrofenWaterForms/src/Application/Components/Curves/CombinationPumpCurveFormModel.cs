/*
 * Backs the editor form for a pump station's combination pump curve. The station's pump
 * combinations are loaded lazily once and feed a table editor whose "IsActive" column records
 * which combinations are checked. The constructor copies the checked combinations saved on the
 * element into that column, so the parameters and table exist from construction on.
 * NewCombinationPumpCurveGraphModel reads the column back, saves it to the element, computes the
 * station curve, fills in maximum flow and the representative pump, and can add a system head
 * curve. It returns the graph model, or null with an error message when a computation fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.EditorModel.Components.Curves;
using Syrofen.Framework.Support.Actions;
using Syrofen.LicensingFacade;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions;
using Syrofen.Mapping.Support;
using Syrofen.Domain;
using Syrofen.Water.Forms.Support.Components.Curves;
namespace Syrofen.Water.Forms.Application.Components.Curves
{
	public class CombinationPumpCurveFormModel : GeneralCurveSingleElementEditorFormModelBase
	{
		private IDictionary<int, IList<CombinationPumpParameters>> m_combinationPumpParameters;
		private PumpCombinationsTableEditorModel m_pumpCombinationsTableEditorModel;
		private CombinationPumpCurveEditorModel m_combinationPumpCurveEditorModel;
		private CombinationPumpStationCurve m_combinationPumpCurve;
		private bool m_boolHasConstantPowerCurve;
		public CombinationPumpCurveFormModel(IApplicationModel amodel, CombinationPumpCurveElement currentElement, IFeatureManager featureManager)
			: base("CombinationPumpCurveFormModel", amodel, currentElement, featureManager)
		{
			// Loading the parameters here also sets the constant-power flag, so
			// HasConstantPowerCurve is valid once construction finishes.
			InitializePersistedSettings();
		}
		public override GeneralCurveSingleElementEditorModelBase SingleElementEditorModel
		{
			get
			{
				if (m_combinationPumpCurveEditorModel == null)
				{
					m_combinationPumpCurveEditorModel = new CombinationPumpCurveEditorModel(DomainProject.NumericPresentationManager, CombinationPumpCurveElement, DomainDataSet, DomainProject);
				}
				return m_combinationPumpCurveEditorModel;
			}
		}
		public PumpCombinationsTableEditorModel PumpCombinationsTableEditorModel
		{
			get
			{
				if (m_pumpCombinationsTableEditorModel == null)
				{
					m_pumpCombinationsTableEditorModel = new PumpCombinationsTableEditorModel(new PumpCombinationsManager(CombinationPumpParameters, PumpDefinitionManager.ModelingElementField("Label")),DomainProject.NumericPresentationManager);
				}
				return m_pumpCombinationsTableEditorModel;
			}
		}
		public CombinationPumpCurveElement CombinationPumpCurveElement
		{
			get
			{
				return (CombinationPumpCurveElement) CurrentElement;
			}
		}
		public override string SelectInDrawingLabel
		{
			get
			{
				return TextManager.Current["SelectPumpStation"];
			}
		}
		public bool HasConstantPowerCurve
		{
			get
			{
				return m_boolHasConstantPowerCurve;
			}
		}
		public void OpenBeSearch()
		{
			base.ApplicationModel.GetActionFactory<ActionFactory>().GetOpenBeHelpTopicAction(BeHelpTopicType.PumpIndex).Execute();
		}
		public GraphModelBase NewCombinationPumpCurveGraphModel(int[] selectedTimeIndices, out string errorMessage)
		{
			// The new dictionary copies the entries, but each list is the same object as in the
			// cached parameters, so the curve below reads the same combination lists the table
			// shows.
			IDictionary<int, IList<CombinationPumpParameters>> combinationPumpParameters = new Dictionary<int, IList<CombinationPumpParameters>>(CombinationPumpParameters);
			List<int> checkedCombinations = new List<int>(CombinationPumpParameters.Count);
			errorMessage = null;
			// Row i of the table is read as combination i, so the table rows must follow the order
			// of the loaded parameters.
			for (int i = 0; i < CombinationPumpParameters.Count; i++)
			{
				bool isActive = (bool)((FieldDefinition)PumpCombinationsTableEditorModel.FieldDefinitionNamed("IsActive")).GetValueAt(i);
				if (isActive)
				{
					checkedCombinations.Add(i);
				}
			}
			// The checked set is stored on the element before computing, so it is kept even when
			// the computation below fails.
			CombinationPumpCurveElement.CheckedCombinations = checkedCombinations.ToArray();
			m_combinationPumpCurve = new CombinationPumpStationCurve(combinationPumpParameters);
			m_combinationPumpCurve.SelectedCombinations = CombinationPumpCurveElement.CheckedCombinations;
			bool computed = m_combinationPumpCurve.Compute(false, out errorMessage);
			if (!computed)
			{
				return null;
			}
			// A maximum flow the user has edited is kept; only an unedited editor takes the
			// computed value, which then feeds Flow for the system head curve.
			if (!SingleElementEditorModel.IsDirty)
			{
				CombinationPumpCurveElement.MaximumFlow = m_combinationPumpCurve.MaximumFlowInGPM;
			}
			// PumpStationPumpIds excludes the representative pump; if that leaves no pumps and no
			// representative is set yet, the representative stays unset.
			int[] pumpIds = PumpStationPumpIds().ToArray();
			// Zero means no representative pump is set yet; the first active station pump is
			// chosen, e.g. ids [12, 15] gives 12.
			if (CombinationPumpCurveElement.RepresentativePumpID == 0 && pumpIds.Length > 0)
			{
				CombinationPumpCurveElement.RepresentativePumpID = pumpIds[0];
			}
			if (CombinationPumpCurveElement.ShowSystemHeadCurve)
			{
				m_combinationPumpCurve.SystemHeadCurveGraphModel = NewSystemHeadCurveGraphModel();
				CombinationPumpCurveElement.SelectedTimeSteps = GetTimeSteps(selectedTimeIndices);
				computed = m_combinationPumpCurve.SystemHeadCurveGraphModel.Compute(CombinationPumpCurveElement.RepresentativePumpID, Flow, CurrentElement.NumberOfIntervals, CombinationPumpCurveElement.SelectedTimeSteps,pumpIds, out errorMessage);
				// A failure with no message of its own is reported as a feature-usage denial, and
				// a generic warning text is returned in its place.
				if (!computed && errorMessage == null)
				{
					DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.FeatureUsageNotAllowed);
					errorMessage = TextManager.Current["warning.reviewusernotifications"];
				}
			}
			// The station curve already returned on failure, so this only catches a failed system
			// head curve computation.
			if (!computed)
			{
				return null;
			}
			return new CombinationPumpCurveGraphModel(m_combinationPumpCurve, DomainProject.NumericPresentationManager, CombinationPumpCurveElement);
		}
		/// <summary>
		/// Clearing both caches makes the next property access reload the combinations from the
		/// data set and rebuild the table around them.
		/// </summary>
		public PumpCombinationsTableEditorModel NewPumpCombinationsTableEditorModel()
		{
			m_combinationPumpParameters = null;
			m_pumpCombinationsTableEditorModel = null;
			return PumpCombinationsTableEditorModel;
		}
		/// <summary>
		/// Pair with UnlockAppOnClose, which re-enables the owner window and ends the modal
		/// notification in the reverse order.
		/// </summary>
		public void LockAppOnOpen()
		{
			base.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ModalOperationStarted);
			FormLibrary.DisableOwnerWindow(OwnerWindow);
		}
		public void UnlockAppOnClose()
		{
			FormLibrary.EnableOwnerWindow(OwnerWindow);
			base.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ModalOperationEnded);
		}
		protected override int[] ElementTypeIds
		{
			get
			{
				return new int[]
				{
					700
				};
			}
		}
		protected override double Flow
		{
			get
			{
				return CombinationPumpCurveElement.MaximumFlow;
			}
		}
        protected override GeneralCurveGraphModelBase NewGeneralCurveGraphModel()
        {
            throw new Exception("The method or operation is not implemented.");
        }
		/// <summary>
		/// On first access the combinations are read from the current element's station collection,
		/// and the constant-power flag is captured from the same collection.
		/// </summary>
		private IDictionary<int, IList<CombinationPumpParameters>> CombinationPumpParameters
		{
			get
			{
				if (m_combinationPumpParameters == null)
				{
					CombinationPumpStationCollection combinationPumpStationCollection = new CombinationPumpStationCollection(DomainDataSet, CombinationPumpCurveElement.ElementId);
					m_combinationPumpParameters = combinationPumpStationCollection.GetPumpCombinations();
					m_boolHasConstantPowerCurve = combinationPumpStationCollection.HasConstantPowerPump;
				}
				return m_combinationPumpParameters;
			}
		}
		private ISupportElementManager PumpDefinitionManager
		{
			get
			{
				return DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);
			}
		}
		private IDomainProject DomainProject
		{
			get
			{
				return (IDomainProject)base.DomainApplicationModel.ProjectManager.CurrentProject;
			}
		}
		private IDomainDataSet DomainDataSet
		{
			get
			{
				return DomainProject.DomainDataSet;
			}
		}
		/// <summary>
		/// Builds a system head curve keyed by the representative pump, using the element's maximum
		/// flow and interval count. The EpaNetEngine is used when the data set type has one,
		/// otherwise the GVFPressureEngine, and compute is licensed through the active license.
		/// </summary>
		private CombinationPumpSystemHeadCurveGraphModel NewSystemHeadCurveGraphModel()
		{
			SystemHeadCurveElement systemHeadCurveElement = new SystemHeadCurveElement();
			systemHeadCurveElement.ElementId = CombinationPumpCurveElement.RepresentativePumpID;
			systemHeadCurveElement.MaximumFlow = Flow;
			systemHeadCurveElement.NumberOfIntervals = CurrentElement.NumberOfIntervals;
			INumericalEngine numericalEngine = null;
			if (DomainDataSet.DomainDataSetType().NumericalEngineTypeExists("EpaNetEngine"))
			{
				numericalEngine = DomainDataSet.NumericalEngine("EpaNetEngine");
			}
			else
			{
				numericalEngine = DomainDataSet.NumericalEngine("GVFPressureEngine");
			}
			ILicenseProvider licenseProvider = new PressureEngineLicenseProvider(base.LicensedFeatureSet.GetActiveLicense(), FeatureTrackingGUIDs.AnalysisCompute, FeatureTrackingGUIDs.AnalysisComputeSCADA);
			return new CombinationPumpSystemHeadCurveGraphModel(DomainProject, systemHeadCurveElement, numericalEngine, licenseProvider);
		}
		/// <summary>
		/// When no checked combinations were saved, every row keeps the table's default. Otherwise
		/// only rows missing from the saved array are unchecked; e.g. three rows with a saved [0,
		/// 2] unchecks row 1 and leaves rows 0 and 2 as they are.
		/// </summary>
		private void InitializePersistedSettings()
		{
			int count = CombinationPumpParameters.Count;
			if (CombinationPumpCurveElement.CheckedCombinations != null)
			{
				for (int i = 0; i < count; i++)
				{
					if (Array.IndexOf<int>(CombinationPumpCurveElement.CheckedCombinations, i) < 0)
					{
						((FieldDefinition)PumpCombinationsTableEditorModel.FieldDefinitionNamed("IsActive")).SetValueAt(i, false);
					}
				}
			}
		}
		/// <summary>
		/// Gathers active pumps whose station field equals this element's id, skipping pumps with
		/// no station. It then removes the representative pump, which changes nothing if that id is
		/// 0 or not in the list.
		/// </summary>
		private List<int> PumpStationPumpIds()
		{
			List<int> list = new List<int>();
			IDomainElementManager domainElementManager = DomainDataSet.DomainElementManager((int)DomainElementType.BasePump);
			HmIDCollection hmIDCollection = domainElementManager.ElementIDs();
			IField pumpStationField = domainElementManager.DomainElementField("Physical_PumpStation", "Physical");
			IField isActiveField = domainElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			foreach (int pumpId in hmIDCollection)
			{
				if ((bool)isActiveField.GetValue(pumpId))
				{
					object value = pumpStationField.GetValue(pumpId);
					if (value != null && (int)value == CurrentElement.ElementId)
					{
						list.Add(pumpId);
					}
				}
			}
			list.Remove(CombinationPumpCurveElement.RepresentativePumpID);
			return list;
		}
	}
}
