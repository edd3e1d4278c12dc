/*
 * Form model for the IDF storm events editor. It owns a tree view model, one user-control model
 * per storm event input kind (IDF table, regional IDF methods, equation types, depth, intensity
 * and rain file), a storm event group editor model and a default form model. Each is created on
 * the first read of its property and reused after that. The user-control models receive the domain
 * application model and message handler, and all but the tree view also receive this form model.
 * Dispose releases whichever were created. Ok commits the group editor and marks the project dirty
 * when the tree view's editor model is dirty.
 */
using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormDerivedEngine;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewer.EditorModel.StormEvents;

namespace Syrofen.StormSewer.Application.StormEvents
{
	public class IDFStormEventsEditorFormModel: SyrofenFormModel
	{
		#region Member Variables
		private IDFStormEventsTreeViewControlModel m_controlModelIDFStormEvents;
		private IDFHydro35UserControlModel m_controlModelHydro35;
		private MelrevikUKStandardIDFUserControlModel m_controlModelUKStandard;
		private AustraliaRainfallIDFUserControlModel m_controlModelAustralia;
		private FloodEstimationHandbookUKUserControlModel m_controlModelFloodEstimation;
		private IDFTableUserControlModel m_controlModelIDFTable;
		private TableEquationUserControlModel m_controlModelTableEquation;
		private IDFLogPolynomialEquationUserControlModel m_controlModelLogPolyEquation;
		/// <summary>
		/// Null until SetMessageHandler runs. Child properties pass the current value to their
		/// constructors, so it has to be set before a child is first created for that child to
		/// receive it.
		/// </summary>
		private IMessageHandler m_messageHandler;
		private IDFCurveEquationUserControlModel m_controlModelIDFCurveEquation;
		private StormEventGroupEditorModel m_editorModelStormEventGroup;
		private StormEventEditorModel m_editorModelStormEvent;
		private SyrofenFormModel m_formModelDefault;
		private DepthStormEventUserControlModel m_depthStormEventUserControlModel;
		private IntensityStormEventUserControlModel m_intensityStormEventUserControlModel;
		private RainFileUserControlModel m_rainfileControlModel;

		#endregion

		public IDFStormEventsEditorFormModel(IApplicationModel aapplicationModel, int elementID)
			: base("IDFStormEventsEditorFormModel", aapplicationModel) 
		{
			// Set only here; the tree view model is built from it, and the private setter keeps it
			// fixed afterwards.
			SelectedElementId = elementID;
		}

		/// <summary>
		/// Each child is disposed only if it was created, then nulled so a later property read
		/// builds a fresh one. The message handler is not disposed, since this model does not
		/// create it.
		/// </summary>
		public override void Dispose()
		{
			if (m_controlModelIDFStormEvents != null)
			{
				m_controlModelIDFStormEvents.Dispose();
			}
			m_controlModelIDFStormEvents = null;
			if (m_controlModelIDFTable != null)
			{
				m_controlModelIDFTable.Dispose();
			}
			m_controlModelIDFTable = null;
			if (m_controlModelHydro35 != null)
			{
				m_controlModelHydro35.Dispose();
			}
			m_controlModelHydro35 = null;
			if (m_controlModelUKStandard != null)
			{
				m_controlModelUKStandard.Dispose();
			}
			m_controlModelUKStandard = null;
			if (m_controlModelAustralia != null)
			{
				m_controlModelAustralia.Dispose();
			}
			m_controlModelAustralia = null;
			if (m_controlModelFloodEstimation != null)
			{
				m_controlModelFloodEstimation.Dispose();
			}
			m_controlModelFloodEstimation = null;
			if (m_controlModelTableEquation != null)
			{
				m_controlModelTableEquation.Dispose();
			}
			m_controlModelTableEquation = null;
			if (m_controlModelIDFCurveEquation != null)
			{
				m_controlModelIDFCurveEquation.Dispose();
			}
			m_controlModelIDFCurveEquation = null;
			if (m_controlModelLogPolyEquation != null)
			{
				m_controlModelLogPolyEquation.Dispose();
			}
			m_controlModelLogPolyEquation = null;
			if (m_depthStormEventUserControlModel != null)
			{
				m_depthStormEventUserControlModel.Dispose();
			}
			m_depthStormEventUserControlModel = null;
			if (m_intensityStormEventUserControlModel != null)
			{
				m_intensityStormEventUserControlModel.Dispose();
			}
			m_intensityStormEventUserControlModel = null;
			if (m_editorModelStormEventGroup != null)
			{
				m_editorModelStormEventGroup.Dispose();
			}
			m_editorModelStormEventGroup = null;
			if (m_editorModelStormEvent != null)
			{
				m_editorModelStormEvent.Dispose();
			}
			m_editorModelStormEvent = null;
			if (m_formModelDefault != null)
			{
				m_formModelDefault.Dispose();
			}
			m_formModelDefault = null;
			if (m_rainfileControlModel != null)
			{
				m_rainfileControlModel.Dispose();
			}
			m_rainfileControlModel = null;

			base.Dispose();
		}

		public void SetMessageHandler(IMessageHandler messageHandler)
		{
			m_messageHandler = messageHandler;
		}

		#region ReportModel Factory methods
		/// <summary>
		/// Builds an IDF graph over the given collection using the project's numeric presentation
		/// settings. The caller supplies the duration and intensity unit indexes, such as those
		/// exposed by the log-polynomial control model.
		/// </summary>
		public IGraphModel NewGraphModel(ITreeNodeModel treeNodeModel, IIDFCollectionFieldListManager idfCollection, UnitConversionManager.UnitIndex durationUnitIndex, UnitConversionManager.UnitIndex intensityUnitIndex)
		{
			return new IDFGraphModel(idfCollection,
				DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, durationUnitIndex, intensityUnitIndex);
		}
		#endregion



		/// <summary>
		/// Reading IDFStormEventsTreeViewControlModel here creates the tree view model if the form
		/// has not already created it.
		/// </summary>
		public override void Ok()
		{
			base.Ok();
			StormEventGroupEditorModel.Commit();

			// The tree view editor's dirty flag decides whether the project is marked dirty in
			// this method.
			if (IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.IsDirty)
			{
				((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
			}
		}

		public SyrofenFormModel NewReportFormModel(IReportModel reportModel)
		{
			// Casts to the concrete DomainApplicationModel to reach its report form factory. The
			// window title comes from TextManager under StormEventGroupReportFormTitle.
			return ((Syrofen.Framework.Application.DomainApplicationModel)DomainApplicationModel).ReportFormModelFactory.NewGenericReportFormModel(reportModel, reportModel.ReportName, TextManager.Current["StormEventGroupReportFormTitle"]);
		}

		public void RefreshStormEventGroup(int stormEventGroupID)
		{
			// Moves the shared group editor model to another group without recreating it.
			this.StormEventGroupEditorModel.UpdateElementID(stormEventGroupID);
		}
		public void RefreshStormEvent(int stormEventID)
		{
			this.StormEventGroupEditorModel.UpdateElementID(stormEventID);
		}
		
		public IDomainApplicationModel AppModel
		{
			// Throws InvalidCastException if the application model does not implement
			// IDomainApplicationModel.
			get { return (IDomainApplicationModel) ApplicationModel; }
		}

		/// <summary>
		/// The current project must derive from ProjectBase, or the cast throws.
		/// </summary>
		public void MakeDirty()
		{
			((ProjectBase)AppModel.ProjectManager.CurrentProject).MakeDirty();
		}

		#region Controls (e.g. ControlModel)

		/// <summary>
		/// Unlike the other children, it is bound to SelectedElementId instead of to this form
		/// model.
		/// </summary>
		public IDFStormEventsTreeViewControlModel IDFStormEventsTreeViewControlModel
		{
			get
			{
				if (m_controlModelIDFStormEvents == null)
				{
					m_controlModelIDFStormEvents = new IDFStormEventsTreeViewControlModel(DomainApplicationModel,
						MessageHandler, SelectedElementId);
				}
				return m_controlModelIDFStormEvents;
			}
		}

		/// <summary>
		/// The child properties from here on share one pattern: each is built once on first read
		/// with this form as owner, then reused until Dispose.
		/// </summary>
		public IDFTableUserControlModel IDFTableUserControlModel
		{
			get
			{
				if (m_controlModelIDFTable == null)
				{
					m_controlModelIDFTable = new IDFTableUserControlModel(DomainApplicationModel, MessageHandler, this);
				}
				return m_controlModelIDFTable;
			}
		}
		public IDFHydro35UserControlModel IDFHydro35UserControlModel
		{
			get
			{
				if (m_controlModelHydro35 == null)
				{
					m_controlModelHydro35 = new IDFHydro35UserControlModel(DomainApplicationModel, MessageHandler, this);
				}
				return m_controlModelHydro35;
			}
		}
		public MelrevikUKStandardIDFUserControlModel UKStandardUserControlModel
		{
			get
			{
				if (m_controlModelUKStandard == null)
				{
					m_controlModelUKStandard = new MelrevikUKStandardIDFUserControlModel(DomainApplicationModel, MessageHandler, this);
				}
				return m_controlModelUKStandard;
			}
		}
		public AustraliaRainfallIDFUserControlModel AustraliaRainfallIDFUserControlModel
		{
			get
			{
				if (m_controlModelAustralia == null)
				{
					m_controlModelAustralia = new AustraliaRainfallIDFUserControlModel(DomainApplicationModel, MessageHandler, this);
				}
				return m_controlModelAustralia;
			}
		}
		public FloodEstimationHandbookUKUserControlModel FloodEstimationUKControlModel
		{
			get
			{
				if (m_controlModelFloodEstimation == null)
				{
					m_controlModelFloodEstimation = new FloodEstimationHandbookUKUserControlModel(DomainApplicationModel, MessageHandler, this);
				}
				return m_controlModelFloodEstimation;
			}
		}
		public TableEquationUserControlModel TableEquationUserControlModel
		{
			get
			{
				if (m_controlModelTableEquation == null)
				{
					m_controlModelTableEquation = new TableEquationUserControlModel(DomainApplicationModel, MessageHandler, this);
				}
				return m_controlModelTableEquation;
			}
		}
		public IDFCurveEquationUserControlModel IDFCurveEquationUserControlModel
		{
			get
			{
				if (m_controlModelIDFCurveEquation == null)
				{
					m_controlModelIDFCurveEquation = new IDFCurveEquationUserControlModel(DomainApplicationModel, MessageHandler, this);
				}
				return m_controlModelIDFCurveEquation;
			}
		}
		/// <summary>
		/// The log-polynomial control model reads StormEventGroupEditorModel back through this form
		/// to get synchronization details for its report.
		/// </summary>
		public IDFLogPolynomialEquationUserControlModel IDFLogPolynomialEquationUserControlModel
		{
			get
			{
				if (m_controlModelLogPolyEquation == null)
				{
					m_controlModelLogPolyEquation = new IDFLogPolynomialEquationUserControlModel(DomainApplicationModel, MessageHandler, this);
				}
				return m_controlModelLogPolyEquation;
			}
		}
		public DepthStormEventUserControlModel DepthStormEventUserControlModel
		{
			get
			{
				if (m_depthStormEventUserControlModel == null)
				{
					m_depthStormEventUserControlModel = new DepthStormEventUserControlModel(DomainApplicationModel, MessageHandler, this);
				}
				return m_depthStormEventUserControlModel;
			}
		}
		public IntensityStormEventUserControlModel IntensityStormEventUserControlModel
		{
			get
			{
				if (m_intensityStormEventUserControlModel == null)
				{
					m_intensityStormEventUserControlModel = new IntensityStormEventUserControlModel(DomainApplicationModel, MessageHandler, this);
				}
				return m_intensityStormEventUserControlModel;
			}
		}
		public RainFileUserControlModel RainFileUserControlModel
		{
			get
			{
				if (m_rainfileControlModel == null)
				{
					// The only child whose constructor is given an explicit name, "RainFile", as
					// its first argument.
					m_rainfileControlModel = new RainFileUserControlModel("RainFile", DomainApplicationModel, MessageHandler, this);
				}
				return m_rainfileControlModel;
			}
		}
		#endregion



		/// <summary>
		/// Shared by Ok, RefreshStormEventGroup and child report code. Its constructor takes no
		/// element ID; RefreshStormEventGroup sets one through UpdateElementID.
		/// </summary>
		public StormEventGroupEditorModel StormEventGroupEditorModel
		{
			get
			{
				if (m_editorModelStormEventGroup == null)
				{
					m_editorModelStormEventGroup = new StormEventGroupEditorModel("StormEventGroupEditorModel",
						(int)SupportElementType.StormEventGroup,
						StormEventGroupManager, 
						DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, 
						DomainApplicationModel.SupportElementEventChannel, 
						DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
						DomainApplicationModel);

				}
				return m_editorModelStormEventGroup;
			}
		}

		public SyrofenFormModel DefaultFormModel
		{
			get
			{
				if (m_formModelDefault == null)
				{
					// A plain form model that reuses this form's Name and application model.
					m_formModelDefault = new SyrofenFormModel(Name, ApplicationModel);
				}
				return m_formModelDefault;
			}
		}


		public int SelectedElementId
		{
			get;
			private set;
		}

		protected IMessageHandler MessageHandler
		{
			get
			{
				return m_messageHandler;
			}
		}

		/// <summary>
		/// Read from the current project on every access rather than cached, so it follows whatever
		/// project is current.
		/// </summary>
		IDomainDataSet DomainDataSet
		{
			get
			{
				return ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
			}
		}

		/// <summary>
		/// Looks up the storm event group support element manager from the current data set on each
		/// call.
		/// </summary>
		ISupportElementManager StormEventGroupManager
		{
			get
			{
				return DomainDataSet.SupportElementManager((int)
					SupportElementType.StormEventGroup);
			}
		}
	}
}
