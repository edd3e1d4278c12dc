/*
 * Backs a pattern tree view by lazily building a pattern editor model and a pattern tree editor
 * model through the water editor model factory. ShowReport turns the current pattern into a
 * report, adding a chart section from the host-supplied graph delegates. Graph_GraphRefreshed
 * restyles that chart whenever the report refreshes it. The engineering library methods show
 * selection dialogs and pass their results to the tree editor model, together with the currently
 * selected tree node. The batch import reads the checked items that SelectEngineeringReference
 * records when its dialog closes with OK.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application.EngineeringLibraries;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;
using Syrofen.Water.Forms.UserControls.Components.Patterns;

#endregion

namespace Syrofen.Water.Forms.Application.Components.Patterns
{
	public class PatternTreeViewUserControlModel : SyrofenUserControlModel, ISynchronizableTreeViewUserControlModel, ISynchronizableUserControlModel,
	                                                ISynchronizableTreeViewUserControlModelEx
	{
		#region Fields

		/// <summary>
		/// Returns the chart control that ShowReport graphs, and whose header text
		/// Graph_GraphRefreshed copies.
		/// </summary>
		GraphImageDelegate m_delegateGraphImage;

		/// <summary>
		/// Supplies the graph model that Graph_GraphRefreshed assigns to a line chart.
		/// </summary>
		GraphImageDelegate m_delegateGraphModel;

		/// <summary>
		/// Created on first use of PatternTreeViewEditorModel and disposed in Dispose.
		/// </summary>
		PatternTreeViewEditorModel m_treeViewEditorModelPatterns;

		/// <summary>
		/// Created on first use of PatternEditorModel and disposed in Dispose. The tree editor
		/// model is built on top of it.
		/// </summary>
		PatternEditorModel m_editorModelPatterns;

		MeasureStringDelegate m_measureStringDelegate;

        /// <summary>
        /// Used by Graph_GraphRefreshed to read the curve count of the current pattern.
        /// </summary>
        PatternEditorFormModel m_patternEditorFormModel;

        System.Collections.IDictionary m_supportedPatternTypes;

        /// <summary>
        /// Stays null until SelectEngineeringReference closes with OK. Each such OK replaces it.
        /// </summary>
        IDictionary<object, ICheckedEngineeringLibraryItem> m_checkedEngineeringLibraryItems = null;

        bool m_boolSupportsBatchLibraryImport = false;

        /// <summary>
        /// Starts at -1. This class only stores it.
        /// </summary>
        int m_initiallyHighlightedPatternId = -1;

		#endregion

		#region Constructors and destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="PatternTreeViewUserControlModel" /> class.
		/// </summary>
		public PatternTreeViewUserControlModel(IApplicationModel aapplicationModel, PatternEditorFormModel patternEditorFormModel,
			IDictionary supportedPatternTypes)
			: base("PatternTreeViewUserControlModel", aapplicationModel)
		{
            m_patternEditorFormModel = patternEditorFormModel;
		    m_supportedPatternTypes = supportedPatternTypes; }

		#endregion

		#region Public methods

        /// <summary>
        /// Shows a report for this control model.
        /// </summary>
        /// <param name="aobjectParent">A parent.</param>
        public void ShowReport(Object aobjectParent)
        {
            // Stays null when no graph image delegate is set, and then the report has no graph
            // section.
            object chartControl = null;

            if (GraphImageDelegate != null)
            {
                chartControl = GraphImageDelegate();
            }

            // Builds the report for the pattern currently loaded in PatternEditorModel.
            // PatternEditorModel must implement IReportEditorModelEx, or the cast throws.
            IReportGenerator reportGenerator = ((IReportEditorModelEx)PatternEditorModel).NewReportGenerator(PatternEditorModel.ElementId);
            IGraphReportSection graphReportSection = null;

            // No graph section is added while a test unit run is active.
            if (chartControl != null && !TestUnitPermission.IsTestUnitRunning())
            {
                // Only a LineChartControl that is not a DailyMonthlyPatternChartControl takes the
                // graph-model path. Every other chart control goes to the else branch, which needs
                // it to be a DailyMonthlyPatternChartControl.
                if (!(chartControl is DailyMonthlyPatternChartControl) && chartControl is LineChartControl)
                {
                    graphReportSection = new XtraReportGraphSection("Graph", (chartControl as ChartControl).Chart.Header.Text,
                                                                    reportGenerator, ChartType.Line, (chartControl as LineChartControl).GraphModel, false);
                }
                else
                {
                    graphReportSection = new XtraReportGraphSection("Graph", (chartControl as ChartControl).Chart.Header.Text,
                                                                    reportGenerator, ChartType.Line, (DailyMonthlyPatternChartControl)chartControl);
                }

                // The refresh handler is detached in the finally block under the same condition,
                // so the section and handler exist whenever that block runs.
                graphReportSection.GraphRefreshed += new GraphRefreshedEventHandler(Graph_GraphRefreshed);

                // With CustomSize on, the graph is laid out at a fixed 640 by 480.
                graphReportSection.CustomSize = true;
                graphReportSection.GraphWidth = 640;
                graphReportSection.GraphHeight = 480;
                reportGenerator.ReportSections.Add(graphReportSection);

            }

            ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
            reportGeneratorCollection.Add(reportGenerator);

            XtraGenericReportModel xtraReportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection);

            try
            {
                xtraReportModel.MeasureStringDelegate = MeasureStringDelegate;

                // If RunReport returns false, no report is opened or previewed.
                if (xtraReportModel.RunReport())
                {
                    if (!TestUnitPermission.IsTestUnitRunning())
                    {
                        xtraReportModel.OpenReport();
                    }
                    else
                    {
                        // During test runs the preview is shown and closed at once, so no window
                        // is left open.
                        xtraReportModel.XtraReport.ShowPreview();
                        xtraReportModel.XtraReport.PrintingSystem.PreviewFormEx.Close();
                    }
                }
            }
            finally
            {
                if (chartControl != null && !TestUnitPermission.IsTestUnitRunning())
                {
                    // Removing through a new delegate works because delegate equality compares the
                    // target and the method.
                    graphReportSection.GraphRefreshed -= new GraphRefreshedEventHandler(Graph_GraphRefreshed);
                }

                // Runs on every path, including when RunReport or OpenReport throws.
                xtraReportModel.Dispose();
            }
        }
		


		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public override void Dispose()
		{
			// Each owned model is disposed and then cleared, so a later property read would build
			// a fresh one.
			if (m_treeViewEditorModelPatterns != null)
			{
				m_treeViewEditorModelPatterns.Dispose();
			}
			m_treeViewEditorModelPatterns = null;

			if (m_editorModelPatterns != null)
			{
				m_editorModelPatterns.Dispose();
			}
			m_editorModelPatterns = null;

			base.Dispose();
		} //Dispose()

		#region Engineering Library methods

		/// <summary>
		/// Shows a dialog box for engineering library selection.
		/// </summary>
		/// <param name="astringEngineeringLibraryTypes">An array of engineering library types to support.</param>
		/// <returns>An engineering reference.</returns>
		public IEngineeringReference SelectEngineeringReference(String[] astringEngineeringLibraryTypes)
		{
			// The dialog offers only Engineering nodes of the given library types.
			WaterEngineeringLibraryEditorFormModel formModelSelectLibrary =
				new WaterEngineeringLibraryEditorFormModel(DomainApplicationModel, true, astringEngineeringLibraryTypes, 
				                                           new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Engineering }, 
				                                           true);
			EngineeringLibrariesForm engineeringLibrariesForm = new EngineeringLibrariesForm(formModelSelectLibrary);
			engineeringLibrariesForm.StartPosition = FormStartPosition.CenterParent;

			FormLibrary.ShowDialog(engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false);

			IEngineeringReference engineeringReference = null;
			// The result stays null on cancel, or when the selection is not an
			// IEngineeringReference.
			if (engineeringLibrariesForm.DialogResult == DialogResult.OK)
			{
				if (engineeringLibrariesForm.SelectedEngineeringElement is IEngineeringReference)
				{
					engineeringReference = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;
				}
                // To support batch import from engineering library, save check state of all items
                m_checkedEngineeringLibraryItems = engineeringLibrariesForm.CheckedEngineeringLibraryItems;
			}
			engineeringLibrariesForm.Dispose();

			return engineeringReference;
		}

        /// <summary>
        /// Shows a dialog box on the current engineering library and category for engineering library selection.
        /// Used in context menu "New from library as template"
        /// </summary>
        /// <returns>An engineering reference.</returns>
        public IEngineeringReference SelectEngineeringReferenceFromCurrentAsTemplate()
        {
            // The label of the node selected in the pattern tree is passed to the dialog.
            string strCurrentLibrary = TreeEditorModel.GetLabel(TreeEditorModel.SelectedNodeModel);
            // Unlike SelectEngineeringReference, this dialog is built directly from the
            // application model, and it leaves the recorded checked items untouched.
            EngineeringLibrariesForm engineeringLibrariesForm = new EngineeringLibrariesForm(DomainApplicationModel,
                                                                                             true,
                                                                                             StandardEngineeringLibraryTypes,
                                                                                             new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Engineering },
                                                                                             strCurrentLibrary);
            engineeringLibrariesForm.StartPosition = FormStartPosition.CenterParent;

            FormLibrary.ShowDialog(engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false);

            IEngineeringReference engineeringReference = null;
            if (engineeringLibrariesForm.DialogResult == DialogResult.OK)
            {
                if (engineeringLibrariesForm.SelectedEngineeringElement is IEngineeringReference)
                {
                    engineeringReference = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;
                }
            }
            engineeringLibrariesForm.Dispose();

            return engineeringReference;
        }


		/// <summary>
		/// Shows a dialog box for engineering library selection.
		/// </summary>
		/// <returns>An engineering reference.</returns>
		public IEngineeringReference SelectEngineeringReference()
		{
			// Defaults to the types in StandardEngineeringLibraryTypes.
			return SelectEngineeringReference(StandardEngineeringLibraryTypes);
		} //SelectEngineeringReference()

		/// <summary>
		/// Gets an image list to be used for synchronization state images.
		/// </summary>
		/// <returns>An image list.</returns>
		public System.Windows.Forms.ImageList GetSynchronizationImageList(IContainer components)
		{
			// This model supplies no synchronization image list.
			return null;
		}

		/// <summary>
		/// Shows a dialogo box for engineering library selection.
		/// </summary>
		/// <returns>An array containing an engineering library and a tree folder.</returns>
		public Object[] SelectEngineeringLibrary()
		{
			// This dialog lets the user pick a Library or a Folder node instead of an engineering
			// element.
			WaterEngineeringLibraryEditorFormModel formModelSelectLibrary =
				new WaterEngineeringLibraryEditorFormModel(DomainApplicationModel, true, StandardEngineeringLibraryTypes, 
				                                           new EngineeringLibraryExplorerTreeNodeType[]
				                                           	{
				                                           		EngineeringLibraryExplorerTreeNodeType.Library,
				                                           		EngineeringLibraryExplorerTreeNodeType.Folder
				                                           	}, false);
			EngineeringLibrariesForm engineeringLibrariesForm = new EngineeringLibrariesForm(formModelSelectLibrary);
			try
			{
				// On OK it returns three items: the library, the selected element when it is an
				// ITreeElement (otherwise null), and the label of the node selected in the pattern
				// tree. Any other result gives an empty array, so callers must check the length.
				if (FormLibrary.ShowDialog(engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
				{
					return new Object[]
					       	{
					       		engineeringLibrariesForm.SelectedEngineeringLibrary,
					       		(engineeringLibrariesForm.SelectedEngineeringElement is ITreeElement)
					       			? engineeringLibrariesForm.SelectedEngineeringElement
					       			: null,
					       		TreeEditorModel.GetLabel(TreeEditorModel.SelectedNodeModel)
					       	};
				}
			}
			finally
			{
				// The form model is disposed on both the return path and the empty-array path.
				formModelSelectLibrary.Dispose();
			}

			return new Object[] {};
		} //SelectEngineeringLibrary()

		/// <summary>
		/// Exports the supported element to the engineering library.
		/// </summary>
		/// <param name="aengineeringlibrary">An engineering library.</param>
		/// <param name="folder">A folder.</param>
		/// <param name="astringEngineeringReferenceName">Name of an astring engineering reference.</param>
		public void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, String astringEngineeringReferenceName)
		{
			// This method and the synchronize and connect methods below all act on the selected
			// tree node. The node must be an ISynchronizableTreeNodeModel, or the cast throws
			// InvalidCastException.
			TreeEditorModel.ExportToLibrary((ISynchronizableTreeNodeModel)TreeEditorModel.SelectedNodeModel, aengineeringlibrary, folder, astringEngineeringReferenceName);
		}

		/// <summary>
		/// Connects the supported element to the engineering library.
		/// </summary>
		/// <param name="aengineeringreference">An engineering reference.</param>
		public void ConnectToLibrary(IEngineeringReference aengineeringreference)
		{
			TreeEditorModel.ConnectToLibrary((ISynchronizableTreeNodeModel)TreeEditorModel.SelectedNodeModel, aengineeringreference);
		}

		/// <summary>
		/// Synchronizes the supported element from the engineering library.
		/// </summary>
		public void SynchronizeFromLibrary()
		{
			TreeEditorModel.SynchronizeFromLibrary((ISynchronizableTreeNodeModel)TreeEditorModel.SelectedNodeModel);
		}

		/// <summary>
		/// Synchronizes the engineering library from the supported element.
		/// </summary>
		public void SynchronizeToLibrary()
		{
			TreeEditorModel.SynchronizeToLibrary((ISynchronizableTreeNodeModel)TreeEditorModel.SelectedNodeModel);
		}

		/// <summary>
		/// Imports the element from the engineering library.
		/// </summary>
		/// <param name="alibraryreference">A library reference.</param>
		public void ImportFromLibrary(IEngineeringReference alibraryreference)
		{
			// This overload handles one reference. The batch overload below calls it for each item
			// it accepts.
			TreeEditorModel.ImportFromLibrary(alibraryreference);
		}

        /// <summary>
        /// Opens a library browser limited to Library nodes. Nothing from the dialog is read back.
        /// </summary>
        public void BrowseEngineeringLibrary()
        {
			WaterEngineeringLibraryEditorFormModel formModelSelectLibrary = new WaterEngineeringLibraryEditorFormModel(
				DomainApplicationModel, false, StandardEngineeringLibraryTypes,
				new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Library }, false);
			EngineeringLibrariesForm engineeringLibrariesForm = new EngineeringLibrariesForm(formModelSelectLibrary);
			FormLibrary.ShowDialog(engineeringLibrariesForm, DomainApplicationModel.UserInterface.OwnerWindow, true);
        }

        /// <summary>
        /// Imports every checked engineering item, usually the dictionary in
        /// CheckedEngineeringRefrenceItems. A null dictionary returns before any progress form is
        /// shown.
        /// </summary>
        public void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems )
        {
            if (checkedEngineeringReferenceItems == null) return;
            // Shown non-modally, so the loop below keeps running while it is visible.
            GenericProcessInProgress m_progressCalcs = new GenericProcessInProgress("BatchImport", "Importing...", false);
            EyeCandyProgressForm proForm = new EyeCandyProgressForm(m_progressCalcs, ApplicationModel.UserInterface.OwnerWindow);
            FormLibrary.Show(proForm, ApplicationModel.UserInterface.OwnerWindow);
            try
            {
                // Every entry is counted, folders included. With 4 entries, the description reads
                // "1 of 4" through "4 of 4", even when fewer are actually imported.
                int nItem = 0;
                // iterate the dictionary to import the items that were checked. ignore folder check state.
                foreach ( KeyValuePair<object, ICheckedEngineeringLibraryItem> pair in checkedEngineeringReferenceItems)
                {
                    nItem++;
                    m_progressCalcs.ProgressValue = MathLibrary.ComputePercentage( nItem, checkedEngineeringReferenceItems.Count );
                    m_progressCalcs.ProgressDescription = nItem.ToString(System.Globalization.CultureInfo.InvariantCulture) + " of " + checkedEngineeringReferenceItems.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);

                    // The cast to the concrete type throws if an entry has a different
                    // ICheckedEngineeringLibraryItem implementation.
                    CheckedEngineeringLibraryItem checkedItem = (CheckedEngineeringLibraryItem)pair.Value;
                    if ( checkedItem.NodeType == EngineeringLibraryExplorerTreeNodeType.Engineering )
                    {
                        // Finds the library by LibraryGuid for the current product, then finds the
                        // element inside it by ReferenceGuid.
                        IEngineeringLibrary engLibrary = Syrofen.Domain.LibraryObjects.EngineeringLibraryService.EngineeringLibrary(checkedItem.LibraryGuid, (HmiProductBeta)ApplicationModel.Description.HmiProduct);
                        IEngineeringReference engRef = engLibrary.GetEngineeringObject(checkedItem.ReferenceGuid);
                        // The first unsupported category shows a warning and ends the whole batch.
                        // Items imported before it stay imported, and the finally block still
                        // closes the forms.
                        if (PatternTreeViewEditorModel.IsCategorySupported(engRef))
                        {
                            ImportFromLibrary( engRef );
                        }
                        else
                        {
                            MessageBoxLibrary.ShowWarning(TextManager.Current["EngLibImport_UnsupportedPatternType"], ApplicationModel.Description.Label);
                            return;
                        }
                    }
                }
            }
            finally 
            {
                // Closes the forms held by the form manager, the progress form among them, on
                // normal, early-return and exception exits.
                FormManager.Current.CloseAll();
            }
        }

		#endregion

        #endregion

        /// <summary>
        /// Held for consumers of this model, with -1 as the initial value.
        /// </summary>
        public int InitiallyHighlightedPatternId
        {
            get { return m_initiallyHighlightedPatternId; }
            set { m_initiallyHighlightedPatternId = value; }
        }

        /// <summary>
        /// Must be set before a report refresh, because Graph_GraphRefreshed calls it without a
        /// null check.
        /// </summary>
        public GraphImageDelegate GraphImageDelegate
        {
            get
            {
                return m_delegateGraphImage;
            }
            set
            {
                m_delegateGraphImage = value;
            }
        }

        /// <summary>
        /// Likewise called without a null check, but only for line charts.
        /// </summary>
        public GraphImageDelegate GraphModelDelegate
        {
            get
            {
                return m_delegateGraphModel;
            }
            set
            {
                m_delegateGraphModel = value;
            }
        }

        #region Properties

		/// <summary>
		/// Requires the application model to be a GraphicalApplicationModel whose factory is a
		/// WaterEditorModelFactory. Reading it also creates PatternEditorModel if that does not
		/// exist yet.
		/// </summary>
		public PatternTreeViewEditorModel PatternTreeViewEditorModel
		{
			get
			{
				if (m_treeViewEditorModelPatterns == null)
				{
					m_treeViewEditorModelPatterns = (GraphicalApplicationModel.EditorModelFactory as WaterEditorModelFactory).NewPatternTreeViewEditorModel(PatternEditorModel, SupportedPatternTypes);
				}

				return m_treeViewEditorModelPatterns;
			}
		}

		public PatternEditorModel PatternEditorModel
		{
			get
			{
				if (m_editorModelPatterns == null)
				{
					m_editorModelPatterns = (GraphicalApplicationModel.EditorModelFactory as WaterEditorModelFactory).NewPatternEditorModel();
				}

				return m_editorModelPatterns;
			}
		}

		/// <summary>
		/// The same lazily created instance, exposed through the synchronizable tree interface that
		/// the library methods use.
		/// </summary>
		public ISynchronizableTreeEditorModel TreeEditorModel
		{
			get { return PatternTreeViewEditorModel; }
		}

		/// <summary>
		/// Returns a new one-element array on each read.
		/// </summary>
		public string[] StandardEngineeringLibraryTypes
		{
			get { return new string[] { "PatternLibrary" }; }
		}

		/// <summary>
		/// Gets a value indicating whether this supported element is not not connected to the engineering library.
		/// </summary>
		/// <value><c>true</c> if this supported element is not not connected; otherwise, <c>false</c>.</value>
		public bool IsSupportElementConnected
		{
			// Asks the tree editor model about the selected node, with the same cast rule as the
			// library methods.
			get { return TreeEditorModel.IsSupportElementConnected((ISynchronizableTreeNodeModel)TreeEditorModel.SelectedNodeModel); }
		}

		public ISynchronizableElementEditorModel SynchronizableElementEditorModel
		{
			// Always throws. Synchronization for this model goes through TreeEditorModel.
			get { throw new NotSupportedException("Use ISynchronizableTreeEditorModel"); }
		}

		/// <summary>
		/// Gets or sets the measure string delegate.
		/// </summary>
		/// <value>The measure string delegate.</value>
		public MeasureStringDelegate MeasureStringDelegate
		{
			get { return m_measureStringDelegate; }
			set { m_measureStringDelegate = value; }
		}

		
		/// <summary>
		/// Gets or sets a value indicating whether to support batch import of all the operations chosen from library
		/// </summary>
		/// <value><c>true</c> if batch import is supported; otherwise, <c>false</c>.</value>
		public bool SupportsBatchLibraryImport
		{
			get { return m_boolSupportsBatchLibraryImport; }
			set { m_boolSupportsBatchLibraryImport = value; }
		}

        /// <summary>
        /// Gets the check states of the items chosen from the engineering library.
        /// </summary>
        /// <value>The checked engineering library items.</value>
        public IDictionary<object, ICheckedEngineeringLibraryItem> CheckedEngineeringRefrenceItems
        {
            // Null until SelectEngineeringReference has closed with OK.
            get { return m_checkedEngineeringLibraryItems; }
        }

        PatternEditorFormModel PatternEditorFormModel
	    {
	        get { return m_patternEditorFormModel; }
	    }

        GraphicalApplicationModel GraphicalApplicationModel
        {
            // Null when the application model is not a GraphicalApplicationModel.
            get { return DomainApplicationModel as GraphicalApplicationModel; }
        }

        IDictionary SupportedPatternTypes
	    {
	        get { return m_supportedPatternTypes; }
	    }

		#endregion


        /// <summary>
        /// Raised by the report's graph section with its chart control. Only line charts that are
        /// not daily or monthly charts are restyled; any other chart is left as it is.
        /// </summary>
        void Graph_GraphRefreshed(object chartControl)
        {
            // Fetched once so that its header text can be copied onto the refreshed chart at the
            // end.
            Object graph = GraphImageDelegate();

            if (!(chartControl is DailyMonthlyPatternChartControl) && chartControl is LineChartControl)
            {
                LineChartControl lineChartControl = (LineChartControl)chartControl;
                lineChartControl.Visible = true;
                lineChartControl.GraphModel = (IGraphModel)GraphModelDelegate();

                IBindingFieldDefinition field = PatternEditorModel.BindingFieldDefinitionNamed("PatternFormat");
                lineChartControl.OverrideUserSettings = true;
                // The chart draws steps only when the pattern format is Stepwise.
                lineChartControl.IsStepWiseFormat = (PatternFormatEnum)field.Value == PatternFormatEnum.Stepwise;
                // Hides the legend and paints the panel white for the report image.
                lineChartControl.Chart.Legend.Visible = false;
                lineChartControl.Chart.Panel.Color = Color.White;           

                // The axis tweaks below come after the refresh and read the axis maximums it
                // produces.
                lineChartControl.Refresh();

                // The curve count must be a boxed int. With exactly one curve, the left axis is
                // pinned to a minimum of 0 and its automatic maximum is switched off.
                if ((int)PatternEditorFormModel.PatternCurveCount.GetValue(PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.ElementId) == 1)
                {
                    lineChartControl.Chart.Axes.Left.AutomaticMaximum = false;
                    lineChartControl.Chart.Axes.Left.Minimum = 0;
                }
                else
                {
                    // The initial 1.0 is always replaced before use. Each axis whose maximum is at
                    // most 1 gets one tenth of the four-step increment. For example, if
                    // CalcXYIncrement(4) returns 0.2, the Increment becomes 0.02.
                    Double maximum = lineChartControl.Chart.Axes.Left.Maximum;
                    Double increment = 1.0;
                    if (maximum <= 1)
                    {
                        increment = lineChartControl.Chart.Axes.Left.CalcXYIncrement(4);
                        lineChartControl.Chart.Axes.Left.Increment = increment / 10;
                    }

                    maximum = lineChartControl.Chart.Axes.Bottom.Maximum;
                    if (maximum <= 1)
                    {
                        increment = lineChartControl.Chart.Axes.Bottom.CalcXYIncrement(4);
                        lineChartControl.Chart.Axes.Bottom.Increment = increment / 10;
                    }
                }

                // Copies the header of the chart from GraphImageDelegate, so the graph keeps its
                // original title.
                lineChartControl.Chart.Header.Text = (((ChartControl)graph).Chart.Header.Text);
            
            }

        }
    }
}
