/*
 * Dialog that edits a graph element's series label format beside a nested options control. The
 * constructor takes the graph element from the scenario tree model and passes every tree model on
 * to the nested control. InitializeBindings copies the element's format into the text box, and the
 * closing handler writes the box's text back before saving form settings. The context menu items
 * insert parameter names at the caret.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Components;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Windows.Forms
{
	public partial class ScatterGraphViewerOptionsForm : SyrofenForm
	{
	    /// <summary>
	    /// Read when bindings are set up and written only when the form closes, so edits reach the
	    /// element on close, not as they are typed.
	    /// </summary>
	    GraphElement m_GraphElement;

		#region MyMethods

		public ScatterGraphViewerOptionsForm(SyrofenFormModel aformmodel, GraphOptionsScenarioPickerTreeEditorModel scenarioTreeModel, GraphOptionsTreeEditorModelBase elementTreeModel, GraphOptionsFieldsPickerTreeEditorModel fieldTreeModel)
            :base(aformmodel)
		{
			// Must run first so the nested control exists before Initialize is called on it.
			InitializeComponent();
		    m_GraphElement = scenarioTreeModel.GraphElement;
            // The cast throws InvalidCastException if the form model is not a
            // GraphOptionsFormModel.
            scatterGraphViewerOptionsControl.Initialize((GraphOptionsFormModel)aformmodel, scenarioTreeModel, elementTreeModel, fieldTreeModel);
		}

		#endregion

		#region Initialization routines

		protected override void InitializeBindings()
		{
			InitializeHelpEx(buttonHelp, FormModel.HelpFile, FormModel.HelpId);

            textBoxSeriesLabelFormat.Text = m_GraphElement.SeriesLabelFormat;
		}

		protected override void InitializeEvents()
		{
            // The field item's Click is hooked in InitializeComponent, so only these two are
            // paired with removal in DisposeEvents.
            menuItemElement.Click += menuItemElement_Click;
            menuItemScenario.Click += menuItemScenario_Click;

			base.InitializeEvents();
		}

		protected override void DisposeEvents()
		{
            menuItemElement.Click -= menuItemElement_Click;
            menuItemScenario.Click -= menuItemScenario_Click;

			base.DisposeEvents();
		}

		protected override void InitializeVisually()
		{
			Icon = (Icon)GraphicResourceManager.Current["graph"];
		}

		protected override void InitializeText()
		{
			base.InitializeText();
			this.Text = TextManager.Current["graphSeriesOptions"];
			buttonClose.Text = TextManager.Current["buttonOK"];
			buttonHelp.Text = TextManager.Current["buttonHelp"];
            labelSeriesLabelFormat.Text = TextManager.Current["labelSeriesLabelFormat.Text"];
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

	    protected override void LockDownForm(bool aenabled)
	    {
	    }

		#endregion

        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // Runs on every close even though the close button's DialogResult is Cancel, so the
            // typed format is always kept.
            m_GraphElement.SeriesLabelFormat = textBoxSeriesLabelFormat.Text;

            SaveFormSettings();
            base.SyrofenForm_Closing(sender, e);
        }

        protected override void SyrofenForm_Load(object sender, System.EventArgs e)
        {
            LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
        }

		private void menuItemField_Click(object sender, System.EventArgs e)
		{
            InsertTextToSeriesLabelFormat(GraphSeriesLabelFormatParameterNames.FieldLabel);
		}

		private void menuItemElement_Click(object sender, System.EventArgs e)
		{
            InsertTextToSeriesLabelFormat(GraphSeriesLabelFormatParameterNames.ElementLabel);
		}

		private void menuItemScenario_Click(object sender, System.EventArgs e)
		{
			InsertTextToSeriesLabelFormat(GraphSeriesLabelFormatParameterNames.ScenarioLabel);
		}

        /// <summary>
        /// Inserts at the caret without removing selected text; e.g. "ab" with SelectionStart 1 and
        /// "X" gives "aXb".
        /// </summary>
        private void InsertTextToSeriesLabelFormat(string stringToInsert)
        {
            int startPosition = textBoxSeriesLabelFormat.SelectionStart;
            string currentSeriesText = textBoxSeriesLabelFormat.Text;
            textBoxSeriesLabelFormat.Text = currentSeriesText.Insert(startPosition, stringToInsert);
            textBoxSeriesLabelFormat.Refresh();
        }		
	}
}
