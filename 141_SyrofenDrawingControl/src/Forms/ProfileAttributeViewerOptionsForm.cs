/*
 * Options dialog for profile series, built on the general graph viewer options form. Both
 * constructors run the designer setup, and the one with parameters also hands the form, scenario,
 * element and field tree models to the base form. The visual and text initialization overrides
 * first run the base version and then apply the profile settings: the icon, the title, the
 * show-on-creation checkbox label and a shorter series label format menu.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Application;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Windows.Forms;

namespace Syrofen.Drawing.Control.Forms
{
    public class ProfileAttributeViewerOptionsForm : GraphViewerOptionsForm
    {
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Passes all four models to the base form unchanged, then creates the designer component
        /// container.
        /// </summary>
        public ProfileAttributeViewerOptionsForm(GraphOptionsFormModel aformmodel, GraphOptionsScenarioPickerTreeEditorModel scenarioTreeModel, 
                                                GraphOptionsTreeEditorModelBase elementTreeModel, 
                                                GraphOptionsFieldsPickerTreeEditorModel fieldTreeModel)
            : base(aformmodel, scenarioTreeModel, elementTreeModel, fieldTreeModel)
        {
            InitializeComponent();             
        }
                
        /// <summary>
        /// Uses the base parameterless constructor, so no models are supplied here.
        /// </summary>
        public ProfileAttributeViewerOptionsForm()
        {
            InitializeComponent();
        }

        protected override void InitializeVisually()
        {
            // Runs first so the icon and menu changes below replace what the base form set up.
            base.InitializeVisually();

            Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["profile"];
            // Takes the element entry out of the series label format context menu, so this form
            // does not offer it.
            contextMenuSeriesLabelFormat.MenuItems.Remove(menuItemElement);
        }

        protected override void InitializeText()
        {
            base.InitializeText();
            
            // Both strings are looked up by key in the current text manager after the base texts
            // are set, so these two win.
            Text = Syrofen.Support.Support.TextManager.Current[@"hdcf.ProfileAttributeViewerOptionsForm.FormTitle.ProfileSeriesOptions"];
            checkBoxShowOnCreation.Text = Syrofen.Support.Support.TextManager.Current[@"hdcf.ProfileAttributeViewerOptionsForm.checkBoxShowOnCreation.ShowOnProfileCreation"];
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

        protected override bool ShowSaveAsDefaults
        {
            // Always false for profile series options, replacing the base form's value.
            get { return false; }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Size = new System.Drawing.Size(300, 300);
            Text = @"ProfileAttributeViewerOptionsForm";
        }

        #endregion
    }
}
