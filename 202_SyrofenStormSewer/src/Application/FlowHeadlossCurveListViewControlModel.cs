/*
 * Drives the flow-headloss curve list view. It builds its list view editor model from the storm
 * sewer editor model factory for the element id given at construction, and ties the current row to
 * engineering libraries and reports. Library work runs through modal
 * StormSewerEngineeringLibrariesForm dialogs, and what the user picks is returned to the caller.
 * Export, import and synchronization go to SynchronizableElementEditorModel with the element id of
 * the list view editor model. Export and synchronize-to-library commit pending list edits first,
 * and synchronize-from-library marks the current project dirty afterwards. Reports take their
 * graph from GraphImageDelegate, which the caller assigns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Network;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.Application.EngineeringLibrary;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;


namespace Syrofen.StormSewer.Application
	{
	/// <summary>
	/// Casts used throughout (GraphicalApplicationModel, StormSewerEditorModelFactory, ProjectBase)
	/// must match the run-time types of the application model and project, or InvalidCastException
	/// is thrown.
	/// </summary>
	public class FlowHeadlossCurveListViewControlModel : GraphicalSupportElementListViewControlModelBase
		{
		#region Fields (1) 

        /// <summary>
        /// Produces the graph object used in reports; null until a caller assigns
        /// GraphImageDelegate.
        /// </summary>
        private GraphImageDelegate m_delegateGraphImage = null;

		#endregion Fields 

		#region Constructors (1) 

		public FlowHeadlossCurveListViewControlModel(IApplicationModel applicationModel, int elementID)
			: base("FlowHeadlossCurveListViewControlModel", applicationModel)
			{
			// Kept for GetListViewEditorModel, which asks the factory for an editor model bound to
			// this element.
			SelectedElementId = elementID;
			}

		#endregion Constructors 

		#region Properties (4) 

        public GraphImageDelegate GraphImageDelegate
        {
            get
            {
                return (m_delegateGraphImage);
            }
            set
            {
                m_delegateGraphImage = value;
            }
        }

        public override string[] StandardEngineeringLibraryTypes
            {
            get
                {
                // A new one-element array is built on each read, so a caller changing it cannot
                // affect later reads; it limits library dialogs to "FlowHeadlossCurveLibrary".
                return ( new string[] {"FlowHeadlossCurveLibrary"});
                }
            }

        public FlowHeadlossCurveListViewEditorModel FlowHeadlossCurveListViewEditorModel
            {
            // Typed view of the base ListViewEditorModel; the cast throws InvalidCastException if
            // that model is of any other type.
            get { return ((FlowHeadlossCurveListViewEditorModel)ListViewEditorModel); }
            }

        public int SelectedElementId
            {
            get;
            // Set only by the constructor.
            private set;
            }

        #endregion Properties 

		#region Methods (14) 

		  // Public Methods (8) 

        public override void BrowseEngineeringLibrary()
            {
            // Uses the same dialog setup as SelectEngineeringLibrary, but with false as the first
            // argument and only Library nodes shown; the dialog result is not read.
            EngineeringLibraryEditorFormModel libraryForm = new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel,
                                                                                                            false,
                                                                                                            StandardEngineeringLibraryTypes,
                                                                                                            new EngineeringLibraryExplorerTreeNodeType[] {EngineeringLibraryExplorerTreeNodeType.Library},
                                                                                                            false);
            StormSewerEngineeringLibrariesForm form = new StormSewerEngineeringLibrariesForm(libraryForm);
            FormLibrary.ShowDialog(form, DomainApplicationModel.UserInterface.OwnerWindow, true);
            }

        public override ImageList GetSynchronizationImageList(IContainer components)
            {
            ImageList synchronizationImageList = new ImageList();
            // The list holds a single icon looked up by the resource key "gpvcurve"; the cast
            // throws if that resource is not an Icon.
            Icon icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["gpvcurve"];
            synchronizationImageList.Images.Add(icon);
            return (synchronizationImageList);
            }

        public override void ShowDetailedReport(int aintPosition)
            {
            // The graph comes from GraphImageDelegate, which must be assigned before this method
            // runs.
            IGraphModel ilgmLatestHwRatioReport = (IGraphModel)GraphImageDelegate();
            ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection();

            // aintPosition is a row index in the list view; ElementIdAt maps it to the element id
            // that the report generator is built for.
            IReportGenerator rg = FlowHeadlossCurveListViewEditorModel.NewReportGenerator(FlowHeadlossCurveListViewEditorModel.ElementIdAt(aintPosition));

            // A line chart section, named and labelled after this control model, sized 500 by 375
            // and scaled; it is attached to the generator before the generator joins the
            // collection.
            IGraphReportSection graphSection = new XtraReportGraphSection(Name, Label, rg, ChartType.Line, ilgmLatestHwRatioReport, false);
            graphSection.GraphWidth = 500;
            graphSection.GraphHeight = 375;
            graphSection.Scale = true;
            rg.ReportSections.Add(graphSection);
            reportGenerators.Add(rg);

            // The report model is built for the current project from the collection holding this
            // single generator.
            XtraGenericReportModel reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenerators);
            reportModel.MeasureStringDelegate = MeasureStringDelegate;

            try
                {
                // The report opens only when RunReport returns true; the finally disposes the
                // report model whether it ran, opened or threw.
                if (reportModel.RunReport())
                    {
                    reportModel.OpenReport();
                    }
                }
            finally
                {
                reportModel.Dispose();
                }
            }

        public override object[] SelectEngineeringLibrary()
            {
            // Library and Folder nodes are shown; a chosen folder comes back as the second element
            // of the result.
            EngineeringLibraryEditorFormModel libraryForm = new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel,
                                                                                                            true,
                                                                                                            StandardEngineeringLibraryTypes,
                                                                                                            new EngineeringLibraryExplorerTreeNodeType[] {EngineeringLibraryExplorerTreeNodeType.Library, EngineeringLibraryExplorerTreeNodeType.Folder},
                                                                                                            false);
            StormSewerEngineeringLibrariesForm form = new StormSewerEngineeringLibrariesForm(libraryForm);
            try
                {
                // On OK the method returns [selected library, selected element if it is an
                // ITreeElement or else null, label of the list view's current row]; any other
                // dialog result falls through to an empty array.
                if (FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
                    {
                    return (new object[] {form.SelectedEngineeringLibrary,
                        (form.SelectedEngineeringElement is ITreeElement ? form.SelectedEngineeringElement : null),
                        (ListViewEditorModel.GetRowLabelAt(ListViewEditorModel.Position))});
                    }
                }
            finally
                {
                // The form model is disposed in finally, so it is released on the early return as
                // well.
                libraryForm.Dispose();
                }

            return (new object[] {});
            }

        public override IEngineeringReference SelectEngineeringReference()
            {
            // Limits the picker to StandardEngineeringLibraryTypes.
            return SelectEngineeringReference(StandardEngineeringLibraryTypes);
            }

        public override IEngineeringReference SelectEngineeringReference(string[] astringEngineeringLibraryTypes)
            {
            // Only EngineeringReference nodes are shown, drawn from the library types passed in.
            StormSewerEngineeringLibrariesForm form = new StormSewerEngineeringLibrariesForm(DomainApplicationModel,
                                                                                             true,
                                                                                             astringEngineeringLibraryTypes,
                                                                                             new EngineeringLibraryExplorerTreeNodeType[] {EngineeringLibraryExplorerTreeNodeType.EngineeringReference},
                                                                                             false);
            form.StartPosition = FormStartPosition.CenterParent;

            // The Disposed handler only writes a trace line when the form is disposed below.
            form.Disposed += new EventHandler(libraryForm_Disposed);
            FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, false);

            IEngineeringReference engineeringReference = null;
            // The result stays null unless the dialog returned OK and the selection is an
            // IEngineeringReference; for example, a folder selected with OK still yields null.
            if (form.DialogResult == DialogResult.OK)
                {
                if (form.SelectedEngineeringElement is IEngineeringReference)
                    {
                    engineeringReference = (IEngineeringReference)form.SelectedEngineeringElement;
                    }
                }

            // Dispose comes after DialogResult and SelectedEngineeringElement have been read.
            form.Dispose();

            return (engineeringReference);
            }

        public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
            {
            // Commit writes pending list edits to the element first, so the exported reference
            // matches what is shown.
            ListViewEditorModel.Commit();
            SynchronizableElementEditorModel.ExportToLibrary(((IDomainElementEditorModel)ListViewEditorModel).ElementId, aengineeringlibrary, folder, astringEngineeringReferenceName);
            }

        public override void ImportFromLibrary(IEngineeringReference alibraryreference)
            {
            // Passed straight to SynchronizableElementEditorModel; no commit and no dirty marking
            // happen here.
            SynchronizableElementEditorModel.ImportFromLibrary(alibraryreference);
            }

        public override bool IsSupportElementConnected
            {
            // Asks about the element that the list view editor model currently points to.
            get { return SynchronizableElementEditorModel.IsSupportElementConnected(((IDomainElementEditorModel)ListViewEditorModel).ElementId); }
            }

		public override void ShowGraph(int aintPosition, object[] aobjectData)
			{
			}

		public override void SynchronizeFromLibrary()
			{
			// After library values are pulled into the element, the project is marked dirty so the
			// change counts as unsaved; the cast requires the current project to derive from
			// ProjectBase.
			SynchronizableElementEditorModel.SynchronizeFromLibrary(((IDomainElementEditorModel)ListViewEditorModel).ElementId);

            ((Syrofen.Framework.Application.ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
			}

		public override void SynchronizeToLibrary()
			{
            // Commit first, so the library receives the latest list edits.
            ListViewEditorModel.Commit();
            SynchronizableElementEditorModel.SynchronizeToLibrary(((IDomainElementEditorModel)ListViewEditorModel).ElementId);
			}

		  // Protected Methods (3) 

		protected override IListViewEditorModel GetListViewEditorModel()
			{
			// Requires the application model to be a GraphicalApplicationModel whose
			// EditorModelFactory is a StormSewerEditorModelFactory; the editor model is built for
			// SelectedElementId.
			return (((StormSewerEditorModelFactory)((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)DomainApplicationModel).EditorModelFactory).NewFlowHeadlossCurveListViewEditorModel(SelectedElementId));
			}

        protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain)
            {
            return (null);
            }

        protected override SyrofenFormModel NewReportFormModel()
            {
            object graph = null;

            // Unlike ShowDetailedReport, a missing delegate is allowed here and leaves graph null.
            if (GraphImageDelegate != null)
                {
                graph = GraphImageDelegate();
                }

            // Builds the detailed report model for the editor model's current element, and hands
            // the graph object (possibly null) to the factory.
            IReportModel reportModel = ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.GenericDetailedReportFor(104,
                                                                                                               FlowHeadlossCurveListViewEditorModel.ElementId,
                                                                                                               FlowHeadlossCurveListViewEditorModel,
                                                                                                               true,
                                                                                                               MeasureStringDelegate,
                                                                                                               graph);

            // The report model is wrapped in a generic report form model named
            // "FlowHeadlossCurveReport", titled with localized text formatted with the element's
            // label.
            return (((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.NewGenericReportFormModel(reportModel, "FlowHeadlossCurveReport", TextManager.Current["FlowHeadlossCurveEditorReportTitle", FlowHeadlossCurveListViewEditorModel.ElementLabel]));
            }

        #endregion Methods 

        protected override SyrofenFormModel NewReportFormModel(int aintElementId)
        {
            return null;
        }

        private void libraryForm_Disposed(object sender, EventArgs e)
            {
            // Writes an informational trace entry tagged with the form type; it is attached as the
            // Disposed handler in SelectEngineeringReference.
            TraceLibrary.WriteLine(HmTraceLevel.Informational, typeof(StormSewerEngineeringLibrariesForm), "Disposed");
            }

        } //lend class
	} //lend namespace
