/*
 * Shows the pond dimensions editor model in a property grid beside a graph, and opens a dialog
 * that generates dimensions. The grid's ElementEditorModel is the shared state:
 * UpdatePondPropertyGrid sets it, and the graph, the button's enabled state and graph model
 * requests all read from it. InitializeBindings and each PositionChanged event run the same steps:
 * reassign the grid, rebind the graph to the same object, then redraw. The splitter position is
 * saved and restored under a fixed key.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.StormSewer.Forms.PondMaker;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Components.PondMaker
{
	/// <pubternal>
	/// </pubternal>
	public partial class PondMakerPondDimensionsUserControl : Framework.Windows.Forms.Components.SyrofenUserControl
	{
		#region Fields (2)

		/// <summary>
		/// Key for the splitter distance in the form settings; saving and loading must use the same
		/// key or the layout is not restored.
		/// </summary>
		private const string WORKSHEET_STEP_POND_DIMENSIONS_NAME = "WorksheetStepPondDimensions";
		private bool m_IsLoaded = false;

		#endregion Fields 

		#region Constructors (1)

		/// <summary>
		/// Initializes a new instance of the <see cref="PondMakerPondDimensionsUserControl"/> class.
		/// </summary>
		/// <pubternal>
		/// </pubternal>
		public PondMakerPondDimensionsUserControl()
		{
			InitializeComponent();
			// The designer leaves AllowModelChange on, so it is switched off here; only
			// UpdatePondPropertyGrid reopens it, for the moment it assigns the model.
			propertyGridControl.AllowModelChange = false;
		}

		#endregion Constructors

		#region Properties (5)

		/// <summary>
		/// Saves the layout settings.
		/// </summary>
		/// <param name="formSettings">The form settings.</param>
		/// <pubternal>
		/// </pubternal>
		public void SaveLayoutSettingsOn(FormSettingsStorageElement formSettings)
		{
			formSettings.AddSplitContainerControl(WORKSHEET_STEP_POND_DIMENSIONS_NAME, splitContainer1.SplitterDistance);
		}

		/// <summary>
		/// Loads the layout settings.
		/// </summary>
		/// <param name="formSettings">The form settings.</param>
		/// <pubternal>
		/// </pubternal>
		public void LoadLayoutSettings(FormSettingsStorageElement formSettings)
		{
			SplitContainerControlSettingsElement scElement =
				formSettings.GetSplitContainerControl(WORKSHEET_STEP_POND_DIMENSIONS_NAME);

			// With no saved entry, the splitter keeps the distance applied from the designer
			// resources.
			if (scElement != null)
			{
				splitContainer1.SplitterDistance = scElement.SplitterDistance;
			}
		}
		
		/// <summary>
		/// Loads the user control.
		/// </summary>
		/// <param name="amodelUserControl">The Model User Control.</param>
		/// <pubternal>
		/// </pubternal>
		public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
		{
			base.LoadUserControl(amodelUserControl);
			// Set only after the base load has finished.
			IsLoaded = true;
		}

		/// <summary>
		/// Refreshes the user control.
		/// </summary>
		/// <pubternal>
		/// </pubternal>
		public override void RefreshUserControl()
		{
			graphUserControl.RefreshGraph();
			RefreshBoundControls();
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is loaded.
		/// </summary>
		/// <value><c>true</c> if this instance is loaded; otherwise, <c>false</c>.</value>
		/// <privatesection>
		/// </privatesection>
		public bool IsLoaded
		{
			get { return m_IsLoaded; }
			private set { m_IsLoaded = value; }
		}

		#endregion Properties 

		#region Methods (6)

		/// <summary>
		/// Refreshes the bound controls.
		/// </summary>
		/// <pubternal>
		/// </pubternal>
		protected override void RefreshBoundControls()
		{
			base.RefreshBoundControls();

			// A refresh only fills an empty grid and does not replace a model already shown;
			// switching to another element goes through PositionChanged.
			if (propertyGridControl.ElementEditorModel == null)
			{
				UpdatePondPropertyGrid();
			}

			propertyGridControl.RefreshControls();
		}

		/// <summary>
		/// Initializes the bindings.
		/// </summary>
		/// <pubternal>
		/// </pubternal>
		protected override void InitializeBindings()
		{
			UpdatePondPropertyGrid();
			// The cast requires the editor model to implement IGraphableComponent; a null model
			// gives the graph a null component.
			graphUserControl.GraphableComponent = (IGraphableComponent)propertyGridControl.ElementEditorModel;
			graphUserControl.RefreshGraph();
		}

		/// <summary>
		/// Initializes the text.
		/// </summary>
		/// <pubternal>
		/// </pubternal>
		protected override void InitializeText()
		{
			buttonGenerateDimensions.Text = TextManager.Current["buttonGenerateDimensions"];
		}

		/// <pubternal>
		/// </pubternal>
		protected override void InitializeEvents()
		{
			// DisposeEvents removes this handler; the removal works with a new delegate because
			// delegates with the same target and method compare equal.
			PondMakerPondDimensionsUserControlModel.PondMakerPondDimensionsEditorModel.PositionChanged += new PositionChangeHandler(PondMakerPondDimensionsEditorModel_PositionChanged);
		}

		/// <pubternal>
		/// </pubternal>
		protected override void DisposeEvents()
		{
			PondMakerPondDimensionsUserControlModel.PondMakerPondDimensionsEditorModel.PositionChanged -= new PositionChangeHandler(PondMakerPondDimensionsEditorModel_PositionChanged);
		}

		private void UpdatePondPropertyGrid()
		{
			// The finally block closes AllowModelChange again even if the assignment throws, so
			// the grid does not stay open to model changes.
			propertyGridControl.AllowModelChange = true;
			try
			{
				propertyGridControl.ElementEditorModel =
					PondMakerPondDimensionsUserControlModel.PondMakerPondDimensionsEditorModel;
			}
			finally
			{
				propertyGridControl.AllowModelChange = false;
			}

			// The generate button is disabled when the grid has no model.
			bool isPropertyGridVisible = propertyGridControl.ElementEditorModel != null;
			buttonGenerateDimensions.Enabled = isPropertyGridVisible;
		}

		#endregion Methods 

		private PondMakerPondDimensionsUserControlModel PondMakerPondDimensionsUserControlModel
		{
			// Throws InvalidCastException if the base model is of any other type.
			get { return ((PondMakerPondDimensionsUserControlModel)base.UserControlModel); }
		}

		private void buttonGenerateDimensions_Click(object sender, EventArgs e)
		{
			PondMakerGeneratePondDimensionFormModel formModel =
				PondMakerPondDimensionsUserControlModel.NewPondMakerGeneratePondDimensionFormModel();

			PondMakerGeneratePondDimensionForm form = new PondMakerGeneratePondDimensionForm(formModel);
			DialogResult result = FormLibrary.ShowDialog(form, Parent, true);

			if (result == DialogResult.OK)
			{
				// The grid already holds a model, so this only calls RefreshControls and shows the
				// values the dialog generated; any other result leaves the grid unchanged.
				RefreshBoundControls();
			}
		}

		private void graphUserControl_GraphModelRequested(object sender, GraphModelRequestedEventArgs e)
		{
			// With no model, e.GraphModel keeps whatever value it already had.
			if (propertyGridControl.ElementEditorModel != null)
			{
				IGraphableComponent graphableComponent = (IGraphableComponent)propertyGridControl.ElementEditorModel;
				// The pond id is set as the override id before GraphModelFor runs, so the graph
				// model is built for that id.
				graphableComponent.OverrideID = true;
				graphableComponent.OverrideElementID = (
					PondMakerPondDimensionsUserControlModel.PondMakerPondDimensionsEditorModel.GetPondId());


				e.GraphModel = (
					((IGraphableComponent)propertyGridControl.ElementEditorModel).GraphModelFor(e.GraphIndex));

			}
		}

		private void PondMakerPondDimensionsEditorModel_PositionChanged(object sender, PositionEventArgs args)
		{
			// The editor model now points at another element, so the grid is reassigned and the
			// graph is rebound and redrawn, as in InitializeBindings.
			UpdatePondPropertyGrid();
			graphUserControl.GraphableComponent = (IGraphableComponent)propertyGridControl.ElementEditorModel;
			graphUserControl.RefreshGraph();
		}
	}
}
