/*
 * Form model behind the custom report editor. It holds the report definition being edited, builds
 * a tree model over it when first needed, and moves the definition to and from .rptx files through
 * ReportDefinitionReader and ReportDefinitionWriter. Export writes the file, commits the tree and
 * clears undo history; Import reads a file and reopens the tree; CreateNewReport chains the two
 * through an "untitled" temporary file, which End deletes. GenerateReport exports to a scratch
 * file, hands it to XRReportBuilder and then restores the tree's dirty flag. It also creates child
 * form models for the pickers and runs a single-element pick from the drawing, keeping the result
 * in SelectionEndedEventArgs.
 */
using System.Collections;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Reporting.Presentation.XtraReports;
using Syrofen.Reporting.Presentation.Forms.EditorModel;
using Syrofen.Reporting.Presentation.Forms.Manager;
using Syrofen.Reporting.Presentation.Forms.Support;
using Syrofen.Reporting.Presentation.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Support;
using System;
using Syrofen.Mapping.Forms;

namespace Syrofen.Reporting.Presentation.Forms.Application
{

	/// <summary>
	/// Summary description for CustomReportEditorFormModel.
	/// </summary>
	public class CustomReportEditorFormModel : SyrofenFormModel, IMessageHandler
	{
		/// <summary>
		/// Shared with every time-step and transient time-step form model created here, and used by
		/// IsScenarioValid under Hammer; this form disposes it.
		/// </summary>
		private IQueryReportApplicationState m_queryApplicationState;
		/// <summary>
		/// Shared with every property grid editor model this form creates, so their edits land in
		/// one history that Export and Ok reset.
		/// </summary>
		private UndoManager m_undoManager ;
		/// <summary>
		/// Passed to BuildAndOpenReport when a report is generated.
		/// </summary>
		private IReportDefinitionSectionFactory m_factory;
		private IReportSectionFactory m_reportSectionFactory;
		/// <summary>
		/// Element types the drawing pick and its Find are limited to.
		/// </summary>
		private HmIDCollection m_graphableElementTypeIDs;
		private IChoiceListFactory m_choiceListFactory;
		/// <summary>
		/// Null until ReportTreeModel is first read, and null again after Dispose.
		/// </summary>
		private ReportTreeEditorModel m_treeModel;

		/// <summary>
		/// Nothing is built or opened here; the tree is created lazily and opened with the
		/// definition in Begin.
		/// </summary>
		public CustomReportEditorFormModel(IApplicationModel applicationModel, IQueryReportApplicationState queryApplicationState, IReportDefinitionSectionFactory factory, IReportSectionFactory reportSectionFactory, HmIDCollection graphableElementTypeIDs, IReportDefinitionElement reportDefinition, IChoiceListFactory choiceListFactory)
			: base("CustomReportEditorFormModel", applicationModel)
		{
			ReportDefinition = reportDefinition;
			m_queryApplicationState = queryApplicationState;

			m_factory = factory;
			m_reportSectionFactory = reportSectionFactory;
			m_graphableElementTypeIDs = graphableElementTypeIDs;

			m_choiceListFactory = choiceListFactory;
			m_undoManager = new UndoManager(10000);
		}

		/// <summary>
		/// Tells whether a section type may appear in the tree for the current product. For
		/// SyrofenMethods, WastewaterCAD and Hammer, RunEvent is never offered, and section values
		/// 23 to 28 are offered only under Hammer. Every other product never gets Timestep or
		/// TransientTimestep and never gets values 23 to 28.
		/// </summary>
		public bool SupportsSection(SectionType section)
		{
			if(ApplicationDescription.HmiProduct == HmiProduct.SyrofenMethods || ApplicationDescription.HmiProduct == HmiProduct.WastewaterCAD || ApplicationDescription.HmiProduct == HmiProduct.Hammer)
			{
				if(section == SectionType.RunEvent)
				{
					return false;
				}
				// Example: under WastewaterCAD, section value 25 fails both range tests and the
				// Hammer test, so it is hidden; under Hammer it passes.
				return ((int)section < 23 || (int)section > 28 || ApplicationDescription.HmiProduct == HmiProduct.Hammer);
			}
			// Only products outside the three above reach this switch.
			switch(section)
			{
				case SectionType.Timestep:
				case SectionType.TransientTimestep:
				{
					return false;
				}
			}
			if((int)section < 23 || (int)section > 28)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The tree is opened and marked dirty before the base Begin runs, so it starts dirty even
		/// with no edits.
		/// </summary>
		public override void Begin()
		{
			this.ReportTreeModel.Open(ReportDefinition);
			this.ReportTreeModel.MakeDirty();

			base.Begin();
		}

		/// <summary>
		/// Dirty here means the first root node has at least one child; the tree's own IsDirty flag
		/// is not read. GetRootTreeNodeModels must return at least one root, or indexing [0]
		/// throws.
		/// </summary>
		public bool IsDirty()
		{
			return !(this.ReportTreeModel.GetChildTreeNodeModels(this.ReportTreeModel.GetRootTreeNodeModels()[0]).Length == 0);
		}

		public override void End()
		{
            // Same path CreateNewReport writes to; a failed delete is swallowed so closing still
            // reaches base.End.
            string tempFile = System.IO.Path.Combine(ApplicationDescription.LocalUserTemporaryDirectory, TextManager.Current["untitled"] + ".rptx");
			if(System.IO.File.Exists(tempFile))
			{
				try
				{
					System.IO.File.Delete(tempFile);
				}
				catch
				{
				}
			}
			
			base.End();
		}

		/// <summary>
		/// Replaces the definition with an empty one for the current project, then writes it out
		/// and reads it back, so the tree is opened on a definition loaded from disk. If Export
		/// fails, ReportDefinition holds the new empty definition but the tree is not reopened.
		/// </summary>
		public void CreateNewReport()
		{
            string tempFile = System.IO.Path.Combine(ApplicationDescription.LocalUserTemporaryDirectory, TextManager.Current["untitled"] + ".rptx");

			ReportDefinition = new ReportDefinitionElement(DomainProject);
			
			if(Export(tempFile))
			{
				Import(tempFile);
			}
		}

        /// <summary>
        /// A missing or empty filename leaves ReportDefinition as it was, so the result then only
        /// reports whether a definition was already loaded. A file whose content is not an
        /// IReportDefinitionElement sets ReportDefinition to null and returns false without
        /// touching the tree.
        /// </summary>
        public bool Import(string filename)
        {
            if (IsValidFilename(filename))
            {
                ReportDefinitionReader reader = new ReportDefinitionReader(this.DomainProject);
                ReportDefinition = reader.Read(filename) as IReportDefinitionElement;
                if (ReportDefinition != null) 
                {
                    this.ReportTreeModel.Open(ReportDefinition);
                }
            }

            return (ReportDefinition != null);
        }

        /// <summary>
        /// Only a successful write commits the tree and empties the undo history; a failed write
        /// changes nothing.
        /// </summary>
        public bool Export(string filename)
        {
            ReportDefinitionWriter defWriter = new ReportDefinitionWriter();
            if (defWriter.Write(filename, ReportDefinition))
            {
                this.ReportTreeModel.Commit();
                UndoManager.Reset();
                return true;
            }
            return false;
        }

        public void GenerateReport(IWin32Window ownerWindow, MeasureStringDelegate measureStringDelegate)
        {
            // Export commits the tree, so the flag is captured first and reapplied in finally,
            // keeping unsaved edits visible as unsaved after a preview. The undo history that
            // Export resets is not restored.
            bool wasDirty = this.ReportTreeModel.IsDirty;
            XRReportBuilder reportBuilder = new XRReportBuilder(
                            (ApplicationModel as IProjectApplicationModel).ProjectManager.CurrentProject as IDomainProject, 
                            ownerWindow, 
                            measureStringDelegate,
                            this.ReportSectionFactory);
            // A scratch file separate from the "untitled" file; the finally block deletes it even
            // when building throws.
            string tempFile = System.IO.Path.GetTempFileName();
            try
            {
                if (Export(tempFile))
                {
                    bool printPreview = false;
                    reportBuilder.BuildAndOpenReport(tempFile, ReportDefinitionSectionFactory, printPreview);
                }
            }
            finally
            {
                if (System.IO.File.Exists(tempFile))
                {
                    try
                    {
                        System.IO.File.Delete(tempFile);
                    }
                    catch { }
                }
                if (wasDirty)
                    this.ReportTreeModel.MakeDirty();
                if (reportBuilder != null)
                    reportBuilder.Dispose();
            }
        }

        /// <summary>
        /// Null or empty gives false without touching the file system; otherwise the file must
        /// already exist.
        /// </summary>
        public bool IsValidFilename(string filename)
        {
            if (String.IsNullOrEmpty(filename))
            {
                return false;
            }
            else
            {
                return System.IO.File.Exists(filename);
            }
        }

        /// <summary>
        /// Passes only when the name is non-empty and both FileLibrary checks agree; the checks run
        /// left to right and stop at the first failure.
        /// </summary>
        public bool CanSave(string filename)
        {
            return (!String.IsNullOrEmpty(filename)
                && !FileLibrary.IsReadOnlySafely(filename)
                && FileLibrary.IsAuthorizedForWrite(filename));           
        }

		/// <summary>
		/// The shared undo manager is passed in, so edits made in the property grid count toward
		/// UndoManager.CanUndo in Ok.
		/// </summary>
		public IPropertyGridEditorModel NewReportPropertyGridEditorModel(object element)
		{
			return new ReportPropertyGridEditorModel(
				"report",
				this.CurrentNumericPresentationManager, 
				element,
				m_undoManager,
				DomainApplicationModel as Syrofen.Mapping.Support.IMappingApplicationModel,
				m_choiceListFactory);
		}

		public ScenarioTreeViewUserControlModel NewScenarioTreeViewUserControlModel()
		{
			return new ScenarioTreeViewUserControlModel( (DomainApplicationModel.ProjectManager.CurrentProject
				as IDomainProject).DomainDataSet);
		}

		public void ShowWarning(string astringMessage) 
		{
			MessageBoxLibrary.ShowWarning(this.ApplicationModel.UserInterface.OwnerWindow as IWin32Window, astringMessage, this.ApplicationDescription.Label);
		}

		/// <summary>
		/// Any undoable edit forces the tree dirty before Commit. The undo history is then cleared
		/// and the current project is marked dirty, so the change is saved with the project.
		/// </summary>
		public override void Ok()
		{
			if(UndoManager.CanUndo())
			{
				ReportTreeModel.MakeDirty();
			}
			ReportTreeModel.Commit();
			UndoManager.Reset();
			((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
			base.Ok();
		}

		public void MakeDirty()
		{
			ReportTreeModel.MakeDirty();
		}

		/// <summary>
		/// Each owned object is disposed once and its field nulled, so a second call skips it.
		/// </summary>
		public override void Dispose()
		{
			if(m_queryApplicationState != null)
			{
				m_queryApplicationState.Dispose();
			}
			m_queryApplicationState = null;
			if(m_choiceListFactory != null)
			{
				m_choiceListFactory.Dispose();
			}
			m_choiceListFactory = null;
			if(m_reportSectionFactory != null)
			{
				m_reportSectionFactory.Dispose();
			}
			m_reportSectionFactory = null;
			if(m_treeModel != null)
			{
				m_treeModel.Dispose();
			}
			m_treeModel = null;
			base.Dispose();
		}

		/// <summary>
		/// Builds a pick over all element types with IDs limited to the graphable ones, subscribes
		/// SinglePick_SelectionEnded, shows the assistance form and announces StartDrawingSelection
		/// before the pick starts. A stand-alone platform uses
		/// IStandAloneFeatureManager.DoSingleElementPick; every other platform uses DoSinglePick.
		/// The result is read later from SelectionEndedEventArgs.
		/// </summary>
		public void DoSelectionSinglePick(IElementEditorModel editorModel)
		{
			HmIDCollection graphableElementTypeIDs = this.GraphableElementTypeIDs;
			IMappingApplicationModel mappingApplicationModel = DomainApplicationModel as IMappingApplicationModel;
			SinglePick = new SelectionSinglePick(DomainDataSet, editorModel, "ElementID", (int) ModelingElementType.All, graphableElementTypeIDs.ToArray());
			SinglePick.SelectionEnded += new SelectionEndedEventHandler(this.SinglePick_SelectionEnded);
			this.SelectFromDrawingForm = new SelectFromDrawingAssistanceForm(SinglePick, mappingApplicationModel.FeatureManager);
			this.SelectFromDrawingForm.UseFind(graphableElementTypeIDs);
			FormLibrary.Show(this.SelectFromDrawingForm, ApplicationModel.UserInterface.OwnerWindow);
			FormLibrary.BringToFrontAndFocus(this.SelectFromDrawingForm);
			this.DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartDrawingSelection);
			if(mappingApplicationModel.FeatureManager.PlatformType != PlatformType.StandAlone)
			{
				mappingApplicationModel.FeatureManager.DoSinglePick(SinglePick, false, "Select Entity");
			}
			else
			{
				(mappingApplicationModel.FeatureManager as IStandAloneFeatureManager).DoSingleElementPick(SinglePick);
			}
		}

		/// <summary>
		/// Returns null unless the ID is positive, exists and names a domain element; this form is
		/// passed in as the picker's message handler.
		/// </summary>
		public GraphOptionsFieldsPickerFormModel NewGraphOptionsFieldsPickerFormModel(int elementID, string fieldNames)
		{
			if(elementID > 0 && DomainDataSet.Exists(elementID) && DomainDataSet.ModelingElementType(elementID) == ModelingElementType.DomainElement)
			{
				int elementTypeID = DomainDataSet.DomainElementTypeID(elementID);

				return new GraphOptionsFieldsPickerFormModel(DomainApplicationModel, this, elementTypeID, elementID, fieldNames);
			}
			return null;
		}

		/// <summary>
		/// Joins every field name from all entries into one comma-separated string. Separate
		/// dictionary entries are also joined by a comma, so two entries with fields [a,b] and [c]
		/// give "a,b,c".
		/// </summary>
		public string GetCheckedFieldNames(IDictionary checkedFields)
		{
			string fieldNames = string.Empty;
			foreach(DictionaryEntry entry in checkedFields)
			{
				// An entry with no fields adds nothing, including its separating comma: entries
				// [a], [] and [b] give "a" and then ",b", so "a,b".
				FieldCollection fields = entry.Value as FieldCollection;
				if(fieldNames.Length > 0 && fields.Count > 0)
				{
					fieldNames += ",";
				}
				for( int i = 0; i < fields.Count -1; i++)
				{
					fieldNames += fields[i].Name + ",";
				}

				if(fields.Count > 0)
				{
					fieldNames += fields[fields.Count-1].Name;
				}
			}
			return fieldNames;
		}

		/// <summary>
		/// Zero is never valid. Positive IDs must exist in the scenario manager; negative IDs skip
		/// that check. Under Hammer a scenario counts only when it has transient time steps, and
		/// otherwise only when the main numerical engine holds results for it.
		/// </summary>
		public bool IsScenarioValid(int scenarioID)
		{

			if(scenarioID == 0)
			{
				return false;
			}
			if(scenarioID > 0 && !DomainDataSet.ScenarioManager.Exists(scenarioID))
			{
				return false;
			}

			if(this.ApplicationDescription.HmiProduct == HmiProduct.Hammer)
			{
				return m_queryApplicationState.QueryTransientTimeSteps(scenarioID).Length == 0 ? false : true;
			}

			return DomainDataSet.NumericalEngine(DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName()).ResultDataConnection.HasResults(scenarioID);
		}

		public bool IsHammer()
		{
			return ApplicationDescription.HmiProduct == HmiProduct.Hammer; 
		}

		public TimeStepElementManagerFormModel NewTimeStepElementManagerFormModel(int scenarioID, string timeSteps)
		{
			return new TimeStepElementManagerFormModel(DomainApplicationModel, scenarioID, timeSteps, m_queryApplicationState);
		}

		public TransientTimeStepElementManagerFormModel NewTransientTimeStepElementManagerFormModel(int scenarioID, string timeSteps)
		{
			return new TransientTimeStepElementManagerFormModel(DomainApplicationModel, scenarioID, timeSteps, m_queryApplicationState);
		}

		/// <summary>
		/// The ID collection and the chosen ID are passed to the constructor in the reverse order
		/// of this method's parameters.
		/// </summary>
		public TRVScenarioPickerFormModel NewTRVScenarioPickerFormModel(int scenarioID, HmIDCollection scenarioids)
		{
			return new TRVScenarioPickerFormModel(DomainApplicationModel, this.DomainProject, scenarioids, scenarioID);
		}

        public FlexTablePickerFormModel NewCustomReportFlexTableEditGroupFormModel()
        {
            return new FlexTablePickerFormModel(DomainApplicationModel);
        }

		public MapViewPickerFormModel NewMapViewPickerFormModel()
		{
			return new MapViewPickerFormModel(DomainApplicationModel);
		}

		public GraphPickerFormModel NewGraphPickerFormModel()
		{
			return new GraphPickerFormModel(DomainApplicationModel);
		}

		public string GetNamedViewPath(NamedViewElement namedView)
		{
			return CustomReportLibrary.GetPathForNamedView(DomainProject.ProjectNamedViewManager, namedView);
		}

		public string GetGraphPath(GraphElement graph)
		{
			return CustomReportLibrary.GetPathForGraph(((ProjectBase)DomainProject).GraphElementManager, graph);
		}

		public string GetFlexTablePath(FlexTableManagerElement node)
		{
			// The flex table type is resolved through GetFlexTableType and cast back from int to
			// FlexTableType.
			return FlexTableLibrary.GetFlexTablePath(DomainApplicationModel, node, (FlexTableType)GetFlexTableType(node));
		}

		public int GetFlexTableType(FlexTableManagerElement flexTable)
		{
			return (int)FlexTableLibrary.GetFlexTableTypeFor(DomainApplicationModel, flexTable);
		}

		/// <summary>
		/// Linear scan by ID, returning the first match or null.
		/// </summary>
		private IElementListManagerElement GetFlexTableNode(ElementListManagerElementCollection elements, int id)
		{
			for(int i = 0; i < elements.Count; i++)
			{
				if(elements[i].ID == id)
				{
					return elements[i];
				}
			}
			return null;
		}

		#region Properties

		public IReportDefinitionElement ReportDefinition
		{
			get;
			private set;
		}

		/// <summary>
		/// Built once with the definition current at that moment and with the Timestep and
		/// TRVProfile support flags; later definitions reach the tree through Open, not through a
		/// rebuild.
		/// </summary>
		public ReportTreeEditorModel ReportTreeModel
		{
			get 
			{
				if (m_treeModel == null)
				{
					m_treeModel = new ReportTreeEditorModel(
						this, ReportDefinition, this.CurrentNumericPresentationManager,
						SupportsSection(SectionType.Timestep), SupportsSection(SectionType.TRVProfile), DomainProject);
				}
				return m_treeModel; 
			}
		}

		public object OwnerWindow
		{
			get
			{
				return ApplicationModel.UserInterface.OwnerWindow;
			}
		}

		/// <summary>
		/// Written only by SinglePick_SelectionEnded and kept until the next pick ends.
		/// </summary>
		public SelectionEndedEventArgs SelectionEndedEventArgs
		{
			get;
			private set;
		}

		#endregion

		#region Private Properties
		private SelectionSinglePick SinglePick
		{
			get;
			set;
		}

		private SelectFromDrawingAssistanceForm SelectFromDrawingForm
		{
			get;
			set;
		}

		private IQueryReportApplicationState QueryApplicationState
		{
			get
			{
				return m_queryApplicationState;
			}
		}

		private IReportDefinitionSectionFactory ReportDefinitionSectionFactory
		{
			get
			{
				return m_factory;
			}
		}

		private IReportSectionFactory ReportSectionFactory
		{
			get
			{
				return m_reportSectionFactory;
			}
		}

		private UndoManager UndoManager
		{
			get
			{
				return m_undoManager;
			}
		}

		/// <summary>
		/// Read from the current project on each access, so these follow whichever project is
		/// current.
		/// </summary>
		private IDomainProject DomainProject
		{
			get
			{
				return (ApplicationModel as IProjectApplicationModel).ProjectManager.CurrentProject as IDomainProject;
			}
		}

		private IDomainDataSet DomainDataSet
		{
			get
			{
				return ((ApplicationModel as IProjectApplicationModel).ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
			}
		}

		private HmIDCollection GraphableElementTypeIDs
		{
			get
			{
				return m_graphableElementTypeIDs;
			}
		}

		#endregion

		#region Event Delegates

		/// <summary>
		/// Removing a newly created delegate works because delegates compare equal by target and
		/// method. SinglePick is cleared and EndDrawingSelection announced after the arguments are
		/// stored.
		/// </summary>
		private void SinglePick_SelectionEnded(object sender, SelectionEndedEventArgs e)
		{
			SelectionEndedEventArgs = e;
			SinglePick.SelectionEnded -= new Syrofen.Mapping.Support.SelectionEndedEventHandler(this.SinglePick_SelectionEnded);
			SinglePick = null;
			this.DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndDrawingSelection);
		}

		#endregion
		#region IMessageHandler Members
		#endregion
	}
}
