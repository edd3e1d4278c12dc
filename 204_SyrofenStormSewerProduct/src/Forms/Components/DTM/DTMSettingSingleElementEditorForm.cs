/*
 * Lets the user edit one DTM setting element through a modal dialog whose controls are each bound
 * by name to a field definition of the form model's editor model. Browsing for a file, an extra
 * edit on the file field, a format change and value changes to the minor interval or
 * lines-per-major fields all funnel into RefreshBoundControls, which redraws every bound control
 * from its field. The OK button runs a chain of checks and an optional terrain load, and any
 * failure shows a warning and keeps the dialog open. On close, the DialogResult decides whether
 * the form model's Ok or Cancel runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Application.Components.DTM;
using Syrofen.FenleLix.Support;
using Syrofen.Framework.Support;
using Syrofen.TerrainExtractor.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.TerrainExtractor.Data.Store;

namespace Syrofen.StormSewerProduct.Forms.Components.DTM
{
    public partial class DTMSettingSingleElementEditorForm : SyrofenForm
    {
        #region Constructors

        public DTMSettingSingleElementEditorForm()
        {
            // Starting at Cancel means a close that never passes through a successful OK click is
            // handled as a cancellation by SyrofenForm_Closed.
            DialogResult = DialogResult.Cancel;
            InitializeComponent();
        }

        /// <summary>
        /// The cast requires a DTMSettingSingleElementEditorFormModel, and a model of any other
        /// type throws here. IsNew is stored before Begin and later decides in buttonClose_Click
        /// whether the terrain model must be loaded.
        /// </summary>
        public DTMSettingSingleElementEditorForm( SyrofenFormModel formModel, bool isNew )
            : base( formModel )
        {
            (( DTMSettingSingleElementEditorFormModel )formModel).IsNew = isNew;
            formModel.Begin();

            InitializeComponent();
        }

        #endregion Constructors

        #region Bindings
        protected override void InitializeBindings()
        {
            // Each lookup is by string name, so these names must match the field definitions the
            // editor model exposes.
            fieldDefinitionControlDataSourceType.FieldDefinition = DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed( "DTMType" );
            fieldDefinitionControlDTMSourceFileName.FieldDefinition = DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed( "DTMFilePath" );
            // The file field's extra edit button is enabled explicitly here, and
            // RefreshBoundControls enables it again after every refresh.
            fieldDefinitionControlDTMSourceFileName.ExtraEditButton.Enabled = true;
            fieldDefinitionControlElevationField.FieldDefinition = DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("ElevationField");
            fieldDefinitionControlDTMSourceUnit.FieldDefinition = DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("SourceUnit");
            colorPickerControlBoundaryLineColor.FieldDefinition = DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("BoundaryLineColor");
            fieldDefinitionControlBoundaryLineWidth.FieldDefinition = DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("BoundaryLineWidth");
            fieldDefinitionControlShowContour.FieldDefinition = DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("ShowContour");
            colorPickerControlMajorLineColor.FieldDefinition = DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("MajorLineColor");
            colorPickerControlMinorLineColor.FieldDefinition = DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("MinorLineColor");
            fieldDefinitionControlMajorInverval.FieldDefinition = DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("MajorLineInterval");
            fieldDefinitionControlMinorInverval.FieldDefinition = DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("MinorLineInterval");
            ((FieldDefinitionBase)fieldDefinitionControlMinorInverval.FieldDefinition).ValueSet += new EventHandler(this.MinorInterval_ValueSet); 
            // Like the minor interval field, this field gets a ValueSet handler that refreshes
            // every control, so any value the model adjusts in response shows at once.
            fieldDefinitionControlLinesPerMajorInterval.FieldDefinition = DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("MajorLineIntervalNumOfMinorLines");
            ((FieldDefinitionBase)fieldDefinitionControlLinesPerMajorInterval.FieldDefinition).ValueSet += new EventHandler(this.LinesPerMajorInterval_ValueSet); 
            fieldDefinitionControlShowTriangles.FieldDefinition = DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("ShowTriangles");
            colorPickerControlTriangleColor.FieldDefinition = DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("TriangleColor");
       
            // The base binding runs only after every control has its field definition, and the
            // extra edit handler is attached after that.
            base.InitializeBindings();
            fieldDefinitionControlDTMSourceFileName.ExtraEditCommandExecuted += RefreshBoundControls;

            // The triangle group is switched on unconditionally, whatever the ShowTriangles value
            // is.
            groupBoxTriangleSetting.Enabled =  true; 
            // The help topic id is passed as it stands.
            InitializeHelpEx( buttonHelp, "80025" );
        }


        /// <summary>
        /// Shared handler for extra edits, AfterBrowseFile, FormatChanged and the two ValueSet
        /// events. It redraws every bound control from its current field value.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            fieldDefinitionControlDataSourceType.RefreshControls();
            fieldDefinitionControlDTMSourceFileName.RefreshControls();
            // Enabled again after the refresh, matching the setting made in InitializeBindings.
            fieldDefinitionControlDTMSourceFileName.ExtraEditButton.Enabled = true;
            fieldDefinitionControlElevationField.RefreshControls();
            fieldDefinitionControlDTMSourceUnit.RefreshControls();
            colorPickerControlBoundaryLineColor.RefreshControls();
            fieldDefinitionControlBoundaryLineWidth.RefreshControls();
            fieldDefinitionControlShowContour.RefreshControls();
            ((CheckBox)fieldDefinitionControlShowContour.ActiveInputControl).AutoSize = true;
            colorPickerControlMajorLineColor.RefreshControls();
            colorPickerControlMinorLineColor.RefreshControls();
            fieldDefinitionControlMajorInverval.RefreshControls();
            fieldDefinitionControlMinorInverval.RefreshControls();
            fieldDefinitionControlLinesPerMajorInterval.RefreshControls();
            fieldDefinitionControlShowTriangles.RefreshControls();
            colorPickerControlTriangleColor.RefreshControls();

        }
        #endregion   
    
        #region Public Methods
        protected override void InitializeText()
        {
            // The title text is built from the "DTMTitle" entry with the current element's label
            // as its argument.
            Text = TextManager.Current["DTMTitle", DTMSettingSingleElementEditorFormModel.CurrentElement.Label];
            buttonClose.Text =                    TextManager.Current["OK"];
            buttonCancel.Text =                   TextManager.Current["Cancel"];
            buttonHelp.Text =                     TextManager.Current["Help"];

            groupBoxSourceSetting.Text =          TextManager.Current["SourceSetting"];
            groupBoxBoundarySetting.Text =        TextManager.Current["BoundarySetting"];
            groupBoxContourSetting.Text=          TextManager.Current["ContourSetting"];
            groupBoxTriangleSetting.Text =        TextManager.Current["TriangleSetting"];
            base.InitializeText();
        }

        protected override void InitializeVisually()
        {
            // The cast throws if the "dtm" resource is not an Icon.
            Icon = (Icon) GraphicResourceManager.Current["dtm"];
        }

        protected override void InitializeEvents()
        {
            // These subscriptions are the same ones DisposeEvents removes, so the two methods must
            // stay in step.
            DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.AfterBrowseFile += RefreshBoundControls;
            DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.FormatChanged += new FormatChangeHandler( HandleFormatChanged );
            base.InitializeEvents();

        }

        protected override void DisposeEvents()
        {
            DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.AfterBrowseFile -= RefreshBoundControls;
            // Removing a newly created delegate works because delegate equality compares the
            // target and the method, not the instance.
            DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.FormatChanged -= new FormatChangeHandler( HandleFormatChanged );
            base.DisposeEvents();

        }


        #endregion //Public Methods.

        #region Private Methods

        /// <summary>
        /// Any DialogResult other than Cancel commits the edit through the model's Ok. An OK result
        /// is set only at the end of buttonClose_Click.
        /// </summary>
        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            if ( DialogResult == DialogResult.Cancel )
                CancelDTMEdit();
            else
                DTMSettingSingleElementEditorFormModel.Ok();
        }

        protected override void SyrofenForm_Closing( object sender, CancelEventArgs e )
        {
            // Adds nothing to the base closing behaviour.
            base.SyrofenForm_Closing( sender, e );
        }

        private void DTMSingleElementEditorForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs after the form has closed, on both the OK and the Cancel path, and enables
            // again the owner window that the model holds.
            FormLibrary.EnableOwnerWindow(DTMSettingSingleElementEditorFormModel.OwnerWindow);
        }

        private DTMSettingSingleElementEditorFormModel DTMSettingSingleElementEditorFormModel
        {
            // The form model is cast again on each access, with no cached copy.
            get { return ( DTMSettingSingleElementEditorFormModel )FormModel; }
        }
        #endregion //Private Methods

        #region Event Handlers

        /// <summary>
        /// Checks run in a fixed order, and each failure shows a warning and returns without
        /// closing: file path, setting validity, elevation field, the terrain load when it is
        /// needed, then the contour intervals. Only when all of them pass is the result set to OK.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            string sDTMPath = ( string )fieldDefinitionControlDTMSourceFileName.FieldDefinition.Value;
            DemTypes pnDemType = ( DemTypes )fieldDefinitionControlDataSourceType.FieldDefinition.Value;

            #region Check whether the TerrainModel Path exists
            // For example, BentleyDGN with an empty path passes this check, but any other type
            // with a path of "   " fails, because Trim leaves a length of 0.
            if ( pnDemType != DemTypes.BentleyDGN
                 &&
                 sDTMPath.Trim().Length == 0 )
            {
                MessageBoxLibrary.ShowWarning( this, TextManager.Current["NoTerrainModelFileSelected"], DTMSettingSingleElementEditorFormModel.ApplicationDescription.Label );
                return;
            }
            #endregion

            #region IsTerrainModelSettingValid
            string validityMessage;
            if ( !DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.DTMSettingElement.IsTerrainModelSettingValid(out validityMessage) )
            {
                // Here validityMessage is used as a text key and looked up through TextManager.
                MessageBoxLibrary.ShowWarning( this, TextManager.Current[validityMessage], DTMSettingSingleElementEditorFormModel.ApplicationDescription.Label  );
                return;
            }
            #endregion

            #region NeedToSetElevationField
            if ( DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.DTMSettingElement.NeedToSetElevationField() )
            {
                // The elevation field is rejected if it is empty or missing from the model's list
                // of available fields, but only when the element says one is needed.
                if ( DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.DTMSettingElement.ElevationField.Equals( String.Empty ) ||
                    !DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.IsElevationFieldInAvailableList() )
                {
                    MessageBoxLibrary.ShowWarning( this, TextManager.Current["ht.SelectElevationField"], DTMSettingSingleElementEditorFormModel.ApplicationDescription.Label );
                    return ;
                }
            }
            #endregion

            // The label is set before the load and interval checks, so it stays set even if one of
            // them returns afterwards.
            DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.DTMSettingElement.SetTerrainModelLabel();

            //Since the StormSewer Model is new or the DTM type is gonna to be changed, we need to load the TerrinModel to set up the new data source.
            if ( DTMSettingSingleElementEditorFormModel.IsNew ||DTMSettingSingleElementEditorFormModel.IsTerrainModelTypePathChanged() )
            {
                // The flag is set before the load is attempted and is not reset if the load fails.
                DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.DTMSettingElement.IsSourceUpdated = true; //Only Set this flag to true when the TerrianModel is updated or Newly added.  
                bool isTerrainDataSourceLoaded = false;
                try
                {
                    // The finally block puts the default cursor back even if the load throws,
                    // while the exception still propagates.
                    this.Cursor = Cursors.WaitCursor;
                    isTerrainDataSourceLoaded = DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.DTMSettingElement.LoadTerrainModel();
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }

                if ( !isTerrainDataSourceLoaded )
                {
                    string errorMessage = DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.DTMSettingElement.ErrorMessage;
                    // An empty error message from the element falls back to the generic
                    // "CanNotLoadTerrainModel" text.
                    if ( errorMessage.Equals(string.Empty) )
                    {
                        errorMessage = TextManager.Current["CanNotLoadTerrainModel"];
                    }

                    MessageBoxLibrary.ShowWarning( this, errorMessage, DTMSettingSingleElementEditorFormModel.ApplicationDescription.Label );

                    return;
                }
            }

            //Check contour major interval and minor interval.    

            if ( !DTMSettingSingleElementEditorFormModel.SingleElementEditorModel.DTMSettingElement.ValidateTerrainModelContourIntervals(out validityMessage ) )
            {
                // Unlike the earlier validity warning, this message is shown as returned and is
                // not looked up as a text key.
                MessageBoxLibrary.ShowWarning( this, validityMessage, DTMSettingSingleElementEditorFormModel.ApplicationDescription.Label  );
                return;
            }

            // The result is set before Close so that SyrofenForm_Closed takes the Ok branch.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Explicitly Cancel, so SyrofenForm_Closed calls the model's Cancel.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            OpenFileWrapper o = new OpenFileWrapper();
            // The filter is in the standard "description|patterns" form, with the patterns
            // separated by semicolons.
            string filter = "Bentley DTM Files (*.dtm, *.tin, *.fil)|*.dtm;*.tin;*.fil";

            o.Filter = filter;
            DialogResult result = o.ShowPrompt(this, false);
            // Only an OK from the prompt writes the chosen local file name into the field, but the
            // full refresh below runs either way.
            if (result == DialogResult.OK)
            {
                fieldDefinitionControlDTMSourceFileName.FieldDefinition.Value = o.FileProxy.LocalFileName;
                fieldDefinitionControlDTMSourceFileName.RefreshControls();
            }
            RefreshBoundControls(this, EventArgs.Empty);

        }

        private void fieldDefinitionControlDataSourceType_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            
            // Choosing BentleyDGN only produces a warning when the check fails, and the selection
            // itself is left as committed.
            if ( ( DemTypes ) e.Value == DemTypes.BentleyDGN )
            {
                TRexCoreClient tRexCoreClient = new TRexCoreClient();
                // The client needs the application model before its version property is read.
                tRexCoreClient.ApplicationModel = DTMSettingSingleElementEditorFormModel.IApplicationModel;

                if ( !tRexCoreClient.IsAtLeastMicrostationSS3 )
                {
                    MessageBoxLibrary.ShowWarning( this, TextManager.Current["NotSupportDGNDTM"], FormModel.ApplicationDescription.Label );
                }
            }
            

        }

        private void HandleFormatChanged(object aobject,FormatChangeEventArgs afea )
        {
            // A format change redraws every control, so displayed values follow the new format.
            RefreshBoundControls(aobject, EventArgs.Empty);
        }

        private void CancelDTMEdit()
        {
           // Discards the edit through the form model and is reached only from the Cancel branch
           // of SyrofenForm_Closed.
           DTMSettingSingleElementEditorFormModel.Cancel();
        }
      
        private void LinesPerMajorInterval_ValueSet( object sender, EventArgs e )
        {
            // Redraws all controls after the lines-per-major value is set.
            RefreshBoundControls(this, EventArgs.Empty);
        }     

        private void MinorInterval_ValueSet(object sender, EventArgs e)
        {
            // Redraws all controls after the minor interval value is set.
            RefreshBoundControls(this, EventArgs.Empty);
        }     
        #endregion //Event Handlers.

    }
}
