/*
 * A fixed dialog with no control box that sets the defaults for a shutdown collection. It binds
 * the shutdown pipe and restoration duration fields of the model's quick-add editor model, and it
 * loads a start date and time control. OK commits and closes the dialog. The isolate button
 * commits and then runs the first extra edit command of the shutdown elements collection field.
 * When that candidate form closes, its chosen start date and time are copied back into the
 * control. Every close ends the form model.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.UserControls.SCADA;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Forms.SCADA
{
	public partial class QuickAddShutdownCollectionDefaultsForm : SyrofenForm
    {
		#region Constructors

		public QuickAddShutdownCollectionDefaultsForm( SyrofenFormModel aformModel )
					:base( aformModel )
		{
			InitializeComponent();
		}

		#endregion

		#region Overriden Form Interface Methods

		protected override void InitializeBindings()
		{
			// Fields are found by name, and the `as` cast leaves the control unbound if a field is
			// not an IBindingFieldDefinition.
			fieldDefinitionControlShutdownPipe.FieldDefinition = QuickAddShutdownCollectionDefaultsFormModel.QuickAddEditorModel.
																	FieldDefinitionNamed( "ShutdownCollection_ShutdownPipeID2" ) as IBindingFieldDefinition;
			fieldDefinitionControlIsolationDuration.FieldDefinition = QuickAddShutdownCollectionDefaultsFormModel.QuickAddEditorModel.
																	FieldDefinitionNamed( "ShutdownCollection_RestorationDuration" ) as IBindingFieldDefinition;
			// Only the duration control is refreshed once its definition is set. Format changes
			// later repeat this refresh through RefreshBoundControls.
			fieldDefinitionControlIsolationDuration.RefreshControls();

            this.quickAddStartDateTimeUserControlIsolateBreak.LoadUserControl( this.QuickAddShutdownCollectionDefaultsFormModel.NewIsolateQuickAddStartDateTimeUserControlModel() );
            this.RefreshIsolateBreakUI( false );
		}

		protected override void InitializeEvents()
		{
			// Attached here and detached in DisposeEvents, so format changes reach the form only
			// while it is set up.
			QuickAddShutdownCollectionDefaultsFormModel.QuickAddEditorModel.FormatChanged += QuickAddEditorModel_FormatChanged;
		}

		protected override void DisposeEvents()
		{
			QuickAddShutdownCollectionDefaultsFormModel.QuickAddEditorModel.FormatChanged -= QuickAddEditorModel_FormatChanged;
		}

        protected override void InitializeText()
		{
			Text = FormModel.Label;

			buttonOK.Text = Syrofen.Support.Support.TextManager.Current[ buttonOK.Name ];
            this.buttonIsolateShutdown.Text = Syrofen.Support.Support.TextManager.Current[this.buttonIsolateShutdown.Name];
		}

        protected override void InitializeVisually()
        {
            var buttonImageList = new ImageList();
            // The list holds one icon, which is why the button uses index 0.
            buttonImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["isolate"]);

            this.buttonIsolateShutdown.ImageList = buttonImageList;
            this.buttonIsolateShutdown.ImageIndex = 0;
        }

		protected override void LockDownForm( bool aenabled )
		{
			if ( aenabled )
			{
				Show();
			}
			else
			{
				Hide();
			}
		}

		/// <summary>
		/// The order matters. Focus moves first, the start date and time reach the form model next,
		/// and the editor model commits last.
		/// </summary>
		void Commit()
		{
			// Hack: Move focus such that validation gets performed before the commit occurs
			SelectNextControl(this, true, true, true, true);

            // The date and time from the user control are passed to the form model before the
            // editor model commits.
            QuickAddShutdownCollectionDefaultsFormModel.SetIsolateStartDateTime( this.quickAddStartDateTimeUserControlIsolateBreak.SelectedStartDate , this.quickAddStartDateTimeUserControlIsolateBreak.SelectedStartTime );

			QuickAddShutdownCollectionDefaultsFormModel.QuickAddEditorModel.Commit();
            
		}

		#endregion

		#region Properties

		/// <summary>
		/// This is null when FormModel is not a QuickAddShutdownCollectionDefaultsFormModel.
		/// </summary>
		QuickAddShutdownCollectionDefaultsFormModel QuickAddShutdownCollectionDefaultsFormModel => FormModel as QuickAddShutdownCollectionDefaultsFormModel;

		#endregion

        #region UserControl Event Handlers

        /// <summary>
        /// Only the duration control is refreshed; the pipe control is left as it is.
        /// </summary>
        protected override void RefreshBoundControls( Object aoSender, EventArgs aea )
		{
			fieldDefinitionControlIsolationDuration.RefreshControls();
		}

		#endregion

		#region Windows Form Event Handlers

		void QuickAddEditorModel_FormatChanged( object aobject, FormatChangeEventArgs afea )
		{
			RefreshBoundControls( this, EventArgs.Empty );
		}

        /// <summary>
        /// The isChecked argument is not read. Each call enables the date and time control and the
        /// isolate button, and makes the duration field writable.
        /// </summary>
        private void RefreshIsolateBreakUI(bool isChecked)
        {
            this.quickAddStartDateTimeUserControlIsolateBreak.Enabled = true;
            ( (FieldDefinitionBase)this.fieldDefinitionControlIsolationDuration.FieldDefinition ).ReadOnly = false;
            this.buttonIsolateShutdown.Enabled = true;
        }

        private void checkBoxIsolateBreak_CheckedChanged(object sender, EventArgs e)
        {
            this.RefreshIsolateBreakUI(true);
            this.RefreshBoundControls(this, EventArgs.Empty);
        }

		/// <summary>
		/// The dialog closes only after Commit returns.
		/// </summary>
		private void buttonOK_Click( object sender, EventArgs e )
		{
			Commit();

			Close();
		}

		protected override void SyrofenForm_Load( object sender, EventArgs e )
		{
			base.SyrofenForm_Load( sender, e );
		}

		protected override void SyrofenForm_Closing( object sender, CancelEventArgs e )
		{
			// End runs on every close, before the base closing logic.
			QuickAddShutdownCollectionDefaultsFormModel.End();

			base.SyrofenForm_Closing( sender, e );
		}

        private void buttonIsolateBreak_Click(object sender, EventArgs e)
        {
            // The defaults are committed before the candidate elements form opens.
            this.Commit();

            ShutdownCollectionTableModel shutdownElementsEditorModel = (this.QuickAddShutdownCollectionDefaultsFormModel.QuickAddEditorModel as ShutdownCollectionTableModel);
            // If the editor model is not a ShutdownCollectionTableModel, the click only commits.
            if (shutdownElementsEditorModel != null)
            {
                // When the candidate form closes, its selected start date and time are copied back
                // into the date and time control. The sender is cast directly, so it must be a
                // CandidateElementsToCloseForm.
                shutdownElementsEditorModel.CandidateElementFormClosed += ( sender2 , args ) => this.quickAddStartDateTimeUserControlIsolateBreak.SetSelectedDateTime( ( (CandidateElementsToCloseForm)sender2 ).SelectedStartDate , ( (CandidateElementsToCloseForm)sender2 ).SelectedStartTime );

                IFieldDefinition collectionFieldDefinition =
                    shutdownElementsEditorModel.FieldDefinitionNamed("ShutdownElementsCollection");
                // Runs the first extra edit command of the collection field, which opens the
                // candidate elements form.
                collectionFieldDefinition.ExtraEditCommands[0].Execute();
            }
        }
        #endregion
    }
}
