/*
 * Implements the worksheet form for a rectangular weir. It binds fourteen field-definition
 * controls, plus the notes and messages controls, to fields of the same names on the weir element
 * editor model, which it reaches by casting the inherited FormModel. It then refreshes those
 * controls on request and can copy their labelled values to the clipboard as text. It also opens
 * modal rating-table and rating-curve setup dialogs, each working on a freshly created editor
 * model. InitializeComponent must run before anything touches a control, and each dialog opens
 * only after HandleSolveWorksheet returns true.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Weirs;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;

using Syrofen.FlowMaster.Application.Weirs;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Forms.Drawing;

namespace Syrofen.FlowMaster.Forms
{
   /// <summary>
   /// Extends WorksheetForm, which supplies the status bar, the help provider, NewLine,
   /// m_formModel, FormModel, HandleSolveWorksheet and the overridable hooks used below.
   /// </summary>
   public class RectangularWeirWorksheetForm : WorksheetForm
   {
      /// <summary>
      /// Thirteen of the controls declared here, plus fdcSolveFor, start with a null
      /// FieldDefinition from InitializeComponent. InitializeBindings gives each its field, so
      /// reading FieldDefinition before then finds null.
      /// </summary>
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocity;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcWettedPerimeter;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowArea;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTopWidth;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTailwaterHeightAboveCrest;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHeadwaterHeightAboveCrest;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcWeirCoefficient;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTailwaterElevation;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCrestElevation;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCrestLength;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHeadwaterElevation;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcNumberOfContractions;
      /// <summary>
      /// panel1 holds the six controls at x = 320 whose TabStop is false, so tabbing skips them;
      /// panel2 holds the seven controls whose HighReadOnlyColor is true.
      /// </summary>
      private System.Windows.Forms.Panel panel1;
      private System.Windows.Forms.Panel panel2;
      /// <summary>
      /// Reassigned on every call to OpenRatingCurveSetupForm, so it refers to the most recently
      /// opened curve setup dialog.
      /// </summary>
      private RatingCurveSetupForm ratingCurveSetupForm;
      /// <summary>
      /// Holds the same object the constructor received, cast once; the properties near the end of
      /// the class re-cast FormModel instead of reading this field.
      /// </summary>
      private Syrofen.FlowMaster.Application.Weirs.RectangularWeirWorksheetEditorFormModel m_RectangularWeirWorksheetFormModel;
      /// <summary>
      /// Tab index 0 is the Calculations page and index 1 is the Messages page; the
      /// SelectedIndexChanged handler relies on that order.
      /// </summary>
      private System.Windows.Forms.TabControl tabControlExtWorksheet;
      private System.Windows.Forms.TabPage tabPageExtCalculations;
      private System.Windows.Forms.TabPage tabPageExtMessages;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSolveFor;
      private Components.SolveButtonControl solveButtonControl;
      private Components.WorksheetMessagesControl worksheetMessagesControl;

      /// <summary> 
      /// Required designer variable.
      /// </summary>
      [SuppressMessage( "Microsoft.Reliability", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Designer Container" )]
      private System.ComponentModel.Container components = null;


      /// <summary>
      ///  Creates RectangularWeirWorksheetForm
      /// </summary>
      /// <param name="amodel">ModelView</param>
      /// <param name="aIdentifier">Element ID</param>
      public RectangularWeirWorksheetForm( SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel )
         : base( amodel, aIdentifier, nodeModel )
      {
         // Must come first, because InitializeIcons below dereferences tabControlExtWorksheet and
         // tabPageExtMessages, which only exist after this call.
         InitializeComponent();

         // Throws InvalidCastException if the caller passes any other kind of SyrofenFormModel.
         m_RectangularWeirWorksheetFormModel = (RectangularWeirWorksheetEditorFormModel)amodel;
         // Reads ElementId through the RectangularWeirElementEditorModel property, which casts the
         // inherited FormModel on the spot.
         m_ElementID = RectangularWeirElementEditorModel.ElementId;

         InitializeIcons();
         FeatureType = WorksheetForm.OtherCompanyNameFeatureType.WeirsAndOrifices;
      }

      //----------------------------------------------------------------------------

      public override void CopyWorksheetData()
      {
         // Each entry is built as label, space, value, space, display unit; for example a label
         // "Crest Length", a value 10 and a unit "ft" give "Crest Length 10 ft". Messages and
         // Notes carry no unit. Every control must already be bound, because a null
         // FieldDefinition or Value here throws NullReferenceException.
         string Discharge = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcDischarge.FieldDefinition ),
                HeadwaterElevation = fdcHeadwaterElevation.FieldDefinition.FormLabel + " " + fdcHeadwaterElevation.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcHeadwaterElevation.FieldDefinition ),
                CrestElevation = fdcCrestElevation.FieldDefinition.FormLabel + " " + fdcCrestElevation.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcCrestElevation.FieldDefinition ),
                TailwaterElevation = fdcTailwaterElevation.FieldDefinition.FormLabel + " " + fdcTailwaterElevation.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcTailwaterElevation.FieldDefinition ),
                WeirCoefficient = fdcWeirCoefficient.FieldDefinition.FormLabel + " " + fdcWeirCoefficient.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcWeirCoefficient.FieldDefinition ),
                CrestLength = fdcCrestLength.FieldDefinition.FormLabel + " " + fdcCrestLength.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcCrestLength.FieldDefinition ),
                NumberOfContractions = fdcNumberOfContractions.FieldDefinition.FormLabel + " " + fdcNumberOfContractions.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcNumberOfContractions.FieldDefinition ),
                HeadwaterHeightAboveCrest = fdcHeadwaterHeightAboveCrest.FieldDefinition.FormLabel + " " + fdcHeadwaterHeightAboveCrest.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcHeadwaterHeightAboveCrest.FieldDefinition ),
                TailwaterHeightAboveCrest = fdcTailwaterHeightAboveCrest.FieldDefinition.FormLabel + " " + fdcTailwaterHeightAboveCrest.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcTailwaterHeightAboveCrest.FieldDefinition ),
                FlowArea = fdcFlowArea.FieldDefinition.FormLabel + " " + fdcFlowArea.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcFlowArea.FieldDefinition ),
                Velocity = fdcVelocity.FieldDefinition.FormLabel + " " + fdcVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcVelocity.FieldDefinition ),
                WettedPerimeter = fdcWettedPerimeter.FieldDefinition.FormLabel + " " + fdcWettedPerimeter.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcWettedPerimeter.FieldDefinition ),
                TopWidth = fdcTopWidth.FieldDefinition.FormLabel + " " + fdcTopWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcTopWidth.FieldDefinition ),
                Messages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString(),
                Notes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

         // Single NewLines separate lines, and doubled NewLines leave a blank line between three
         // groups: the seven panel2 fields, the six panel1 fields, and then messages and notes.
         // This one-argument SetDataObject overload does not keep the text on the clipboard after
         // the application exits.
         Clipboard.SetDataObject( Discharge + NewLine + HeadwaterElevation + NewLine + CrestElevation + NewLine + TailwaterElevation + NewLine +
                                          WeirCoefficient + NewLine + CrestLength + NewLine + NumberOfContractions + NewLine + NewLine +
                                          HeadwaterHeightAboveCrest + NewLine + TailwaterHeightAboveCrest + NewLine + FlowArea + NewLine +
                                          Velocity + NewLine + WettedPerimeter + NewLine + TopWidth + NewLine + NewLine +
                                          Messages + NewLine + Notes );
      }

      //----------------------------------------------------------------------------

      /// <summary>
      /// Opens the rating table setup form for this worksheet.
      /// </summary>
      public override void OpenRatingTableSetupForm()
      {
         // The dialog opens only if the inherited solve step reports success; on false the method
         // does nothing further.
         if( HandleSolveWorksheet() )
         {
            // Holds the values of the current element's seven input properties, which the dialog
            // receives as the fields the user may vary.
            ArrayList ratingElementSelectableFieldIDs = new ArrayList();

            ratingElementSelectableFieldIDs.Add( RectangularWeirElementEditorModel.CurrentElement.Discharge );
            ratingElementSelectableFieldIDs.Add( RectangularWeirElementEditorModel.CurrentElement.HeadwaterElevation );
            ratingElementSelectableFieldIDs.Add( RectangularWeirElementEditorModel.CurrentElement.CrestElevation );
            ratingElementSelectableFieldIDs.Add( RectangularWeirElementEditorModel.CurrentElement.TailwaterElevation );
            ratingElementSelectableFieldIDs.Add( RectangularWeirElementEditorModel.CurrentElement.WeirCoefficient );
            ratingElementSelectableFieldIDs.Add( RectangularWeirElementEditorModel.CurrentElement.CrestLength );
            ratingElementSelectableFieldIDs.Add( RectangularWeirElementEditorModel.CurrentElement.NumberOfContractions );

            // Works on a new editor model created from the worksheet's editor, so the dialog edits
            // that copy's rating table model rather than the worksheet's own editor state.
            RectangularWeirElementEditorModel RectangularWeirRatingTableElementEditor = (RectangularWeirElementEditorModel)RectangularWeirElementEditorModel.NewElementEditorModel();
            // Arguments are the selectable field IDs from the worksheet's editor, a name string,
            // 0, the current solve-for value and the new editor as owner.
            RectangularWeirRatingTableElementEditor.RatingTableElementEditorModel = new RectangularWeirRatingTableElementEditorModel( RectangularWeirElementEditorModel.GetRatingElementSelectableFieldIDs(),
                                                                                                                                      "RectangularWeirRatingTableElementEditorModel",
                                                                                                                                      0,
                                                                                                                                      RectangularWeirElementEditorModel.CurrentElement.WorksheetSolveFor,
                                                                                                                                      RectangularWeirRatingTableElementEditor );
            // The copy takes the worksheet editor's Position before its setup elements are
            // assigned.
            RectangularWeirRatingTableElementEditor.Position = RectangularWeirElementEditorModel.Position;
            // Seeds the dialog's setup model with the current element's saved
            // RatingTableSetupCollection, so the dialog opens on the existing table setup.
            RectangularWeirRatingTableElementEditor.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements( RectangularWeirElementEditorModel.CurrentElement.RatingTableSetupCollection );

            // The dialog gets its own new form model from m_formModel, plus this form's MDI parent
            // and project explorer node model.
            RatingTableSetupForm ratingTableSetupForm = new RatingTableSetupForm( m_formModel.NewFlowMasterFormModel(),
                                                                                  RectangularWeirRatingTableElementEditor,
                                                                                  ratingElementSelectableFieldIDs,
                                                                                  this.MdiParent,
                                                                                  ProjectExplorerTreeNodeModel );
            // Modal with this form as owner, so the method returns only after the dialog closes.
            ratingTableSetupForm.ShowDialog( this );
         }
      }

      //----------------------------------------------------------------------------

      public override void OpenRatingCurveSetupForm()
      {
         // Same gate as the rating table path: no dialog opens unless HandleSolveWorksheet returns
         // true.
         if( HandleSolveWorksheet() )
         {
            // The first entry is the current solve-for value cast to int; the second entry is a
            // fixed constant.
            ArrayList UnknownVarFieldIDs = new ArrayList();
            UnknownVarFieldIDs.Add( (int)RectangularWeirElementEditorModel.CurrentElement.WorksheetSolveFor );
            UnknownVarFieldIDs.Add( 61 );

            // The same seven input fields offered by the rating table dialog.
            ArrayList selectableRatingElementFieldIDs = new ArrayList();
            selectableRatingElementFieldIDs.Add( RectangularWeirElementEditorModel.CurrentElement.Discharge );
            selectableRatingElementFieldIDs.Add( RectangularWeirElementEditorModel.CurrentElement.HeadwaterElevation );
            selectableRatingElementFieldIDs.Add( RectangularWeirElementEditorModel.CurrentElement.CrestElevation );
            selectableRatingElementFieldIDs.Add( RectangularWeirElementEditorModel.CurrentElement.TailwaterElevation );
            selectableRatingElementFieldIDs.Add( RectangularWeirElementEditorModel.CurrentElement.WeirCoefficient );
            selectableRatingElementFieldIDs.Add( RectangularWeirElementEditorModel.CurrentElement.CrestLength );
            selectableRatingElementFieldIDs.Add( RectangularWeirElementEditorModel.CurrentElement.NumberOfContractions );

            RectangularWeirElementEditorModel RectangularWeirRatingCurveEditor = (RectangularWeirElementEditorModel)RectangularWeirElementEditorModel.NewElementEditorModel();
            // Assigned before the editor model below is built, because that constructor is handed
            // this property's value; setting it afterwards would pass whatever the property held
            // before.
            RectangularWeirRatingCurveEditor.RectangularWeirRatingCurveElementManager = new RatingCurveElementManager();

            // Everything the curve editor needs comes from the new editor copy: its manager, its
            // numeric presentation manager, its event channel and its undo manager. Only the
            // solve-for value and friction method come from the worksheet's current element.
            RectangularWeirRatingCurveEditor.RatingCurveEditorModel = new RectangularWeirRatingCurveElementEditorModel( RectangularWeirRatingCurveEditor,
                                                                                                                        UnknownVarFieldIDs,
                                                                                                                        RectangularWeirRatingCurveEditor.GetRatingElementSelectableFieldIDs(),
                                                                                                                        "VNotchWeirRatingCurveElementEditorModel",
                                                                                                                        0,
                                                                                                                        RectangularWeirRatingCurveEditor.RectangularWeirRatingCurveElementManager,
                                                                                                                        RectangularWeirRatingCurveEditor.NumericPresentationManager,
                                                                                                                        RectangularWeirRatingCurveEditor.EventChannel,
                                                                                                                        RectangularWeirRatingCurveEditor.UndoManager,
                                                                                                                        RectangularWeirElementEditorModel.CurrentElement.WorksheetSolveFor,
                                                                                                                        RectangularWeirElementEditorModel.CurrentElement.SelectedFrictionMethod );

            // As in the table path, the copy takes Position first and then the saved
            // RatingCurveSetupCollection, so the dialog starts from the existing curve setup.
            RectangularWeirRatingCurveEditor.Position = RectangularWeirElementEditorModel.Position;
            RectangularWeirRatingCurveEditor.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements( RectangularWeirElementEditorModel.CurrentElement.RatingCurveSetupCollection );

            // Kept in a field rather than a local, so the reference outlives this method.
            ratingCurveSetupForm = new RatingCurveSetupForm( m_formModel.NewFlowMasterFormModel(),
                                                             RectangularWeirRatingCurveEditor,
                                                             selectableRatingElementFieldIDs,
                                                             this.MdiParent,
                                                             ProjectExplorerTreeNodeModel );
            // Modal with this form as owner; control returns here when the dialog closes.
            ratingCurveSetupForm.ShowDialog( this );
         }
      }

      //----------------------------------------------------------------------------

      /// <summary>
      /// Gets the RatingTableSetupElementEditorModel for this form.
      /// </summary>
      public RatingTableSetupElementEditorModel RatingTableSetupElementEditorModel
      {
         // Reads the rating table model attached to the worksheet's own editor, not the copy built
         // in OpenRatingTableSetupForm. The cast throws if another rating table editor type is
         // attached, and a null model throws NullReferenceException.
         get { return( (RectangularWeirRatingTableElementEditorModel)( RectangularWeirElementEditorModel.RatingTableElementEditorModel ) ).RatingTableSetupElementEditorModel; }
      }
      //----------------------------------------------------------------------------

      protected override Type DetailedReportEditorModelType
      {
         get
         {
            // Hands the inherited report code the concrete report editor model type for a
            // rectangular weir, as a Type rather than an instance.
            return typeof( RectangularWeirDetailedReportEditorModel );
         }
      }

      //----------------------------------------------------------------------------

      protected override Type CrossSectionType
      {
         get
         {
            // Hands the inherited code the cross-section drawing type for this worksheet.
            return typeof( RectangularWeirCrossSection );
         }
      }
      //----------------------------------------------------------------------------

      #region Generated/Bolerplate Code
      #region Initialize & Bind Document & Form

      protected override void InitializeVisually()
      {
         // The solve button's visuals are set up before the base class runs its own visual
         // initialization.
         this.solveButtonControl.LazyInitializeVisually();

         base.InitializeVisually();
      }

      //----------------------------------------------------------------------------

      protected override void InitializeBindings()
      {
         // Pumps pending window messages so the form paints before the binding work starts and the
         // wait cursor appears.
         System.Windows.Forms.Application.DoEvents();
         // The wait cursor covers the fourteen main bindings and is reset before the notes and
         // messages bindings.
         Cursor.Current = Cursors.WaitCursor;

         // Every lookup is by field name string, so each name must match a field on the editor
         // model. A field that does not implement IBindingFieldDefinition makes the cast throw.
         this.fdcSolveFor.FieldDefinition = (IBindingFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "WorksheetSolveFor" );

         this.fdcDischarge.FieldDefinition = (IBindingFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "Discharge" );
         this.fdcHeadwaterElevation.FieldDefinition = (IBindingFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "HeadwaterElevation" );
         this.fdcCrestElevation.FieldDefinition = (IBindingFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "CrestElevation" );
         this.fdcTailwaterElevation.FieldDefinition = (IBindingFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "TailwaterElevation" );
         this.fdcWeirCoefficient.FieldDefinition = (IBindingFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "WeirCoefficient" );
         this.fdcCrestLength.FieldDefinition = (IBindingFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "CrestLength" );
         this.fdcNumberOfContractions.FieldDefinition = (IBindingFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "NumberOfContractions" );
         this.fdcHeadwaterHeightAboveCrest.FieldDefinition = (IBindingFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "HeadwaterHeightAboveCrest" );
         this.fdcTailwaterHeightAboveCrest.FieldDefinition = (IBindingFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "TailwaterHeightAboveCrest" );
         this.fdcFlowArea.FieldDefinition = (IBindingFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "FlowArea" );
         this.fdcVelocity.FieldDefinition = (IBindingFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "Velocity" );
         this.fdcWettedPerimeter.FieldDefinition = (IBindingFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "WettedPerimeter" );
         this.fdcTopWidth.FieldDefinition = (IBindingFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "TopWidth" );

         // Restores the normal cursor after the fourteen main bindings and before the two notes
         // and messages bindings.
         Cursor.Current = Cursors.Default;

         // Binds the two controls hosted inside the messages control on the Messages tab, using
         // the same name lookup.
         this.worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = (IBindingFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "Notes" );
         this.worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = (IBindingFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "Messages" );

         ((ComboBox)( fdcSolveFor.ActiveInputControl )).Width = 175;
      }

      //----------------------------------------------------------------------------

      protected override void RefreshBoundControls( object aoSender, EventArgs aea )
      {
         // Any exception from refreshing the solve-for control is swallowed, so the remaining
         // controls still refresh.
         try
         {
            fdcSolveFor.RefreshControls();
         }
         catch
         {
            //nothing
         }

         // These refreshes are unguarded, so an exception in any of them ends the method and later
         // controls keep their old display.
         fdcDischarge.RefreshControls();
         fdcHeadwaterElevation.RefreshControls();
         fdcCrestElevation.RefreshControls();
         fdcTailwaterElevation.RefreshControls();
         fdcWeirCoefficient.RefreshControls();
         fdcCrestLength.RefreshControls();

         try
         {
            // Guarded the same way as the solve-for refresh, so a failure here does not stop the
            // refreshes that follow.
            fdcNumberOfContractions.RefreshControls();
         }
         catch
         {
            //nothing
         }

         fdcHeadwaterHeightAboveCrest.RefreshControls();
         fdcTailwaterHeightAboveCrest.RefreshControls();
         fdcFlowArea.RefreshControls();
         fdcVelocity.RefreshControls();
         fdcWettedPerimeter.RefreshControls();
         fdcTopWidth.RefreshControls();
         // The notes and messages controls refresh even when the Messages tab is not visible.
         worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
         worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
      }

      //----------------------------------------------------------------------------
      #endregion Initialize & Bind Document & Form
      //----------------------------------------------------------------------------

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         // The designer container is disposed only on explicit disposal; base.Dispose runs in both
         // cases.
         if( disposing )
         {
            if( components != null )
               components.Dispose();
         }
         base.Dispose( disposing );
      }

      //----------------------------------------------------------------------------

      private void InitializeIcons()
      {
         // Looks the icon up by key in the shared graphic resource manager; a resource of another
         // type makes the Icon cast throw.
         this.Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "worksheetweir" ];
         // The tab control shares the toolbar image list, so the index set on the Messages tab
         // selects an image by its position in that list.
         tabControlExtWorksheet.ImageList = Images.ToolbarMenuImages.Images;
         tabPageExtMessages.ImageIndex = 36;
      }

      //----------------------------------------------------------------------------
      private void tabControlExtWorksheet_SelectedIndexChanged( object sender, EventArgs e )
      {
         // Any selection other than the Messages tab, index 1, triggers a solve, and the result is
         // ignored; switching to Messages does not solve.
         if( tabControlExtWorksheet.SelectedIndex != 1 )
            HandleSolveWorksheet();
      }

      //----------------------------------------------------------------------------
      /// <summary>
      /// Gets the SyrofenFormModel cast as a RectangularWeirWorksheetEditorFormModel.
      /// </summary>
      private RectangularWeirWorksheetEditorFormModel RectangularWeirWorksheetFormModel
      {
         // Casts the inherited FormModel on every access, so a form model of another type fails
         // here with InvalidCastException.
         get { return (RectangularWeirWorksheetEditorFormModel)FormModel; }
      }

      //----------------------------------------------------------------------------

      /// <summary>
      /// Gets the RectangularWeirElementEditorModel for this form.
      /// </summary>
      private RectangularWeirElementEditorModel RectangularWeirElementEditorModel
      {
         // All editor model access in this class goes through this property, which resolves
         // through FormModel afresh on each call rather than caching.
         get { return RectangularWeirWorksheetFormModel.RectangularWeirElementEditorModel; }
      }

      //----------------------------------------------------------------------------
      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.panel1 = new System.Windows.Forms.Panel();
         this.fdcVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcWettedPerimeter = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcFlowArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcTopWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcTailwaterHeightAboveCrest = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcHeadwaterHeightAboveCrest = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.panel2 = new System.Windows.Forms.Panel();
         this.fdcNumberOfContractions = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcWeirCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcTailwaterElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcCrestElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcCrestLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcHeadwaterElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
         this.tabPageExtCalculations = new System.Windows.Forms.TabPage();
         this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.tabPageExtMessages = new System.Windows.Forms.TabPage();
         this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
         this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
         this.statusBarAdvWorksheet.SuspendLayout();
         this.panel1.SuspendLayout();
         this.panel2.SuspendLayout();
         this.tabControlExtWorksheet.SuspendLayout();
         this.tabPageExtCalculations.SuspendLayout();
         this.tabPageExtMessages.SuspendLayout();
         this.SuspendLayout();
         // 
         // statusBarAdvWorksheet
         // 
         this.statusBarAdvWorksheet.DockPadding.All = 3;
         this.statusBarAdvWorksheet.Location = new System.Drawing.Point( 0, 266 );
         this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
         this.helpProviderSyrofenForm.SetShowHelp( this.statusBarAdvWorksheet, false );
         this.statusBarAdvWorksheet.Size = new System.Drawing.Size( 698, 22 );
         this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
         // 
         // panel1
         // 
         this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.panel1.Controls.Add( this.fdcVelocity );
         this.panel1.Controls.Add( this.fdcWettedPerimeter );
         this.panel1.Controls.Add( this.fdcFlowArea );
         this.panel1.Controls.Add( this.fdcTopWidth );
         this.panel1.Controls.Add( this.fdcTailwaterHeightAboveCrest );
         this.panel1.Controls.Add( this.fdcHeadwaterHeightAboveCrest );
         this.panel1.Font = new System.Drawing.Font( "Arial", 8.25F );
         this.panel1.Location = new System.Drawing.Point( 320, 45 );
         this.panel1.Name = "panel1";
         this.helpProviderSyrofenForm.SetShowHelp( this.panel1, false );
         this.panel1.Size = new System.Drawing.Size( 368, 184 );
         this.panel1.TabIndex = 3;
         // 
         // fdcVelocity
         // 
         this.fdcVelocity.FieldDefinition = null;
         this.fdcVelocity.FieldDefinitionName = null;
         this.fdcVelocity.Font = new System.Drawing.Font( "Arial", 8.25F );
         this.fdcVelocity.HighReadOnlyColor = false;
         this.fdcVelocity.InputBackColor = System.Drawing.Color.Empty;
         this.fdcVelocity.Location = new System.Drawing.Point( 8, 80 );
         this.fdcVelocity.Name = "fdcVelocity";
         this.helpProviderSyrofenForm.SetShowHelp( this.fdcVelocity, false );
         this.fdcVelocity.Size = new System.Drawing.Size( 384, 22 );
         this.fdcVelocity.StandardCheckBox = false;
         this.fdcVelocity.TabIndex = 3;
         this.fdcVelocity.TabStop = false;
         this.fdcVelocity.UnitsContextMenu = true;
         // 
         // fdcWettedPerimeter
         // 
         this.fdcWettedPerimeter.FieldDefinition = null;
         this.fdcWettedPerimeter.FieldDefinitionName = null;
         this.fdcWettedPerimeter.Font = new System.Drawing.Font( "Arial", 8.25F );
         this.fdcWettedPerimeter.HighReadOnlyColor = false;
         this.fdcWettedPerimeter.InputBackColor = System.Drawing.Color.Empty;
         this.fdcWettedPerimeter.Location = new System.Drawing.Point( 8, 104 );
         this.fdcWettedPerimeter.Name = "fdcWettedPerimeter";
         this.helpProviderSyrofenForm.SetShowHelp( this.fdcWettedPerimeter, false );
         this.fdcWettedPerimeter.Size = new System.Drawing.Size( 384, 22 );
         this.fdcWettedPerimeter.StandardCheckBox = false;
         this.fdcWettedPerimeter.TabIndex = 4;
         this.fdcWettedPerimeter.TabStop = false;
         this.fdcWettedPerimeter.UnitsContextMenu = true;
         // 
         // fdcFlowArea
         // 
         this.fdcFlowArea.FieldDefinition = null;
         this.fdcFlowArea.FieldDefinitionName = null;
         this.fdcFlowArea.Font = new System.Drawing.Font( "Arial", 8.25F );
         this.fdcFlowArea.HighReadOnlyColor = false;
         this.fdcFlowArea.InputBackColor = System.Drawing.Color.Empty;
         this.fdcFlowArea.Location = new System.Drawing.Point( 8, 56 );
         this.fdcFlowArea.Name = "fdcFlowArea";
         this.helpProviderSyrofenForm.SetShowHelp( this.fdcFlowArea, false );
         this.fdcFlowArea.Size = new System.Drawing.Size( 384, 22 );
         this.fdcFlowArea.StandardCheckBox = false;
         this.fdcFlowArea.TabIndex = 2;
         this.fdcFlowArea.TabStop = false;
         this.fdcFlowArea.UnitsContextMenu = true;
         // 
         // fdcTopWidth
         // 
         this.fdcTopWidth.FieldDefinition = null;
         this.fdcTopWidth.FieldDefinitionName = null;
         this.fdcTopWidth.Font = new System.Drawing.Font( "Arial", 8.25F );
         this.fdcTopWidth.HighReadOnlyColor = false;
         this.fdcTopWidth.InputBackColor = System.Drawing.Color.Empty;
         this.fdcTopWidth.Location = new System.Drawing.Point( 8, 128 );
         this.fdcTopWidth.Name = "fdcTopWidth";
         this.helpProviderSyrofenForm.SetShowHelp( this.fdcTopWidth, false );
         this.fdcTopWidth.Size = new System.Drawing.Size( 384, 22 );
         this.fdcTopWidth.StandardCheckBox = false;
         this.fdcTopWidth.TabIndex = 5;
         this.fdcTopWidth.TabStop = false;
         this.fdcTopWidth.UnitsContextMenu = true;
         // 
         // fdcTailwaterHeightAboveCrest
         // 
         this.fdcTailwaterHeightAboveCrest.FieldDefinition = null;
         this.fdcTailwaterHeightAboveCrest.FieldDefinitionName = null;
         this.fdcTailwaterHeightAboveCrest.Font = new System.Drawing.Font( "Arial", 8.25F );
         this.fdcTailwaterHeightAboveCrest.HighReadOnlyColor = false;
         this.fdcTailwaterHeightAboveCrest.InputBackColor = System.Drawing.Color.Empty;
         this.fdcTailwaterHeightAboveCrest.Location = new System.Drawing.Point( 8, 32 );
         this.fdcTailwaterHeightAboveCrest.Name = "fdcTailwaterHeightAboveCrest";
         this.helpProviderSyrofenForm.SetShowHelp( this.fdcTailwaterHeightAboveCrest, false );
         this.fdcTailwaterHeightAboveCrest.Size = new System.Drawing.Size( 384, 22 );
         this.fdcTailwaterHeightAboveCrest.StandardCheckBox = false;
         this.fdcTailwaterHeightAboveCrest.TabIndex = 1;
         this.fdcTailwaterHeightAboveCrest.TabStop = false;
         this.fdcTailwaterHeightAboveCrest.UnitsContextMenu = true;
         // 
         // fdcHeadwaterHeightAboveCrest
         // 
         this.fdcHeadwaterHeightAboveCrest.FieldDefinition = null;
         this.fdcHeadwaterHeightAboveCrest.FieldDefinitionName = null;
         this.fdcHeadwaterHeightAboveCrest.Font = new System.Drawing.Font( "Arial", 8.25F );
         this.fdcHeadwaterHeightAboveCrest.ForeColor = System.Drawing.SystemColors.ControlText;
         this.fdcHeadwaterHeightAboveCrest.HighReadOnlyColor = false;
         this.fdcHeadwaterHeightAboveCrest.InputBackColor = System.Drawing.Color.Empty;
         this.fdcHeadwaterHeightAboveCrest.Location = new System.Drawing.Point( 8, 8 );
         this.fdcHeadwaterHeightAboveCrest.Name = "fdcHeadwaterHeightAboveCrest";
         this.helpProviderSyrofenForm.SetShowHelp( this.fdcHeadwaterHeightAboveCrest, false );
         this.fdcHeadwaterHeightAboveCrest.Size = new System.Drawing.Size( 384, 22 );
         this.fdcHeadwaterHeightAboveCrest.StandardCheckBox = false;
         this.fdcHeadwaterHeightAboveCrest.TabIndex = 0;
         this.fdcHeadwaterHeightAboveCrest.TabStop = false;
         this.fdcHeadwaterHeightAboveCrest.UnitsContextMenu = true;
         // 
         // panel2
         // 
         this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.panel2.Controls.Add( this.fdcNumberOfContractions );
         this.panel2.Controls.Add( this.fdcWeirCoefficient );
         this.panel2.Controls.Add( this.fdcDischarge );
         this.panel2.Controls.Add( this.fdcTailwaterElevation );
         this.panel2.Controls.Add( this.fdcCrestElevation );
         this.panel2.Controls.Add( this.fdcCrestLength );
         this.panel2.Controls.Add( this.fdcHeadwaterElevation );
         this.panel2.Font = new System.Drawing.Font( "Arial", 8.25F );
         this.panel2.Location = new System.Drawing.Point( 0, 45 );
         this.panel2.Name = "panel2";
         this.helpProviderSyrofenForm.SetShowHelp( this.panel2, false );
         this.panel2.Size = new System.Drawing.Size( 320, 184 );
         this.panel2.TabIndex = 2;
         // 
         // fdcNumberOfContractions
         // 
         this.fdcNumberOfContractions.FieldDefinition = null;
         this.fdcNumberOfContractions.FieldDefinitionName = null;
         this.fdcNumberOfContractions.Font = new System.Drawing.Font( "Arial", 8.25F );
         this.fdcNumberOfContractions.HighReadOnlyColor = true;
         this.fdcNumberOfContractions.InputBackColor = System.Drawing.Color.Empty;
         this.fdcNumberOfContractions.Location = new System.Drawing.Point( 8, 152 );
         this.fdcNumberOfContractions.Name = "fdcNumberOfContractions";
         this.helpProviderSyrofenForm.SetShowHelp( this.fdcNumberOfContractions, false );
         this.fdcNumberOfContractions.Size = new System.Drawing.Size( 344, 22 );
         this.fdcNumberOfContractions.StandardCheckBox = false;
         this.fdcNumberOfContractions.TabIndex = 6;
         this.fdcNumberOfContractions.UnitsContextMenu = true;
         // 
         // fdcWeirCoefficient
         // 
         this.fdcWeirCoefficient.FieldDefinition = null;
         this.fdcWeirCoefficient.FieldDefinitionName = null;
         this.fdcWeirCoefficient.Font = new System.Drawing.Font( "Arial", 8.25F );
         this.fdcWeirCoefficient.HighReadOnlyColor = true;
         this.fdcWeirCoefficient.InputBackColor = System.Drawing.Color.Empty;
         this.fdcWeirCoefficient.Location = new System.Drawing.Point( 8, 104 );
         this.fdcWeirCoefficient.Name = "fdcWeirCoefficient";
         this.helpProviderSyrofenForm.SetShowHelp( this.fdcWeirCoefficient, false );
         this.fdcWeirCoefficient.Size = new System.Drawing.Size( 344, 22 );
         this.fdcWeirCoefficient.StandardCheckBox = false;
         this.fdcWeirCoefficient.TabIndex = 4;
         this.fdcWeirCoefficient.UnitsContextMenu = true;
         // 
         // fdcDischarge
         // 
         this.fdcDischarge.FieldDefinition = null;
         this.fdcDischarge.FieldDefinitionName = null;
         this.fdcDischarge.Font = new System.Drawing.Font( "Arial", 8.25F );
         this.fdcDischarge.HighReadOnlyColor = true;
         this.fdcDischarge.InputBackColor = System.Drawing.Color.Empty;
         this.fdcDischarge.Location = new System.Drawing.Point( 8, 8 );
         this.fdcDischarge.Name = "fdcDischarge";
         this.helpProviderSyrofenForm.SetShowHelp( this.fdcDischarge, false );
         this.fdcDischarge.Size = new System.Drawing.Size( 344, 22 );
         this.fdcDischarge.StandardCheckBox = false;
         this.fdcDischarge.TabIndex = 0;
         this.fdcDischarge.UnitsContextMenu = true;
         // 
         // fdcTailwaterElevation
         // 
         this.fdcTailwaterElevation.FieldDefinition = null;
         this.fdcTailwaterElevation.FieldDefinitionName = null;
         this.fdcTailwaterElevation.Font = new System.Drawing.Font( "Arial", 8.25F );
         this.fdcTailwaterElevation.HighReadOnlyColor = true;
         this.fdcTailwaterElevation.InputBackColor = System.Drawing.Color.Empty;
         this.fdcTailwaterElevation.Location = new System.Drawing.Point( 8, 80 );
         this.fdcTailwaterElevation.Name = "fdcTailwaterElevation";
         this.helpProviderSyrofenForm.SetShowHelp( this.fdcTailwaterElevation, false );
         this.fdcTailwaterElevation.Size = new System.Drawing.Size( 344, 22 );
         this.fdcTailwaterElevation.StandardCheckBox = false;
         this.fdcTailwaterElevation.TabIndex = 3;
         this.fdcTailwaterElevation.UnitsContextMenu = true;
         // 
         // fdcCrestElevation
         // 
         this.fdcCrestElevation.FieldDefinition = null;
         this.fdcCrestElevation.FieldDefinitionName = null;
         this.fdcCrestElevation.Font = new System.Drawing.Font( "Arial", 8.25F );
         this.fdcCrestElevation.HighReadOnlyColor = true;
         this.fdcCrestElevation.InputBackColor = System.Drawing.Color.Empty;
         this.fdcCrestElevation.Location = new System.Drawing.Point( 8, 56 );
         this.fdcCrestElevation.Name = "fdcCrestElevation";
         this.helpProviderSyrofenForm.SetShowHelp( this.fdcCrestElevation, false );
         this.fdcCrestElevation.Size = new System.Drawing.Size( 344, 22 );
         this.fdcCrestElevation.StandardCheckBox = false;
         this.fdcCrestElevation.TabIndex = 2;
         this.fdcCrestElevation.UnitsContextMenu = true;
         // 
         // fdcCrestLength
         // 
         this.fdcCrestLength.FieldDefinition = null;
         this.fdcCrestLength.FieldDefinitionName = null;
         this.fdcCrestLength.Font = new System.Drawing.Font( "Arial", 8.25F );
         this.fdcCrestLength.HighReadOnlyColor = true;
         this.fdcCrestLength.InputBackColor = System.Drawing.Color.Empty;
         this.fdcCrestLength.Location = new System.Drawing.Point( 8, 128 );
         this.fdcCrestLength.Name = "fdcCrestLength";
         this.helpProviderSyrofenForm.SetShowHelp( this.fdcCrestLength, false );
         this.fdcCrestLength.Size = new System.Drawing.Size( 344, 22 );
         this.fdcCrestLength.StandardCheckBox = false;
         this.fdcCrestLength.TabIndex = 5;
         this.fdcCrestLength.UnitsContextMenu = true;
         // 
         // fdcHeadwaterElevation
         // 
         this.fdcHeadwaterElevation.FieldDefinition = null;
         this.fdcHeadwaterElevation.FieldDefinitionName = null;
         this.fdcHeadwaterElevation.Font = new System.Drawing.Font( "Arial", 8.25F );
         this.fdcHeadwaterElevation.HighReadOnlyColor = true;
         this.fdcHeadwaterElevation.InputBackColor = System.Drawing.Color.Empty;
         this.fdcHeadwaterElevation.Location = new System.Drawing.Point( 8, 32 );
         this.fdcHeadwaterElevation.Name = "fdcHeadwaterElevation";
         this.helpProviderSyrofenForm.SetShowHelp( this.fdcHeadwaterElevation, false );
         this.fdcHeadwaterElevation.Size = new System.Drawing.Size( 344, 22 );
         this.fdcHeadwaterElevation.StandardCheckBox = false;
         this.fdcHeadwaterElevation.TabIndex = 1;
         this.fdcHeadwaterElevation.UnitsContextMenu = true;
         // 
         // tabControlExtWorksheet
         // 
         this.tabControlExtWorksheet.Controls.Add( this.tabPageExtCalculations );
         this.tabControlExtWorksheet.Controls.Add( this.tabPageExtMessages );
         this.tabControlExtWorksheet.HotTrack = true;
         this.tabControlExtWorksheet.Location = new System.Drawing.Point( 0, 8 );
         this.tabControlExtWorksheet.Name = "tabControlExtWorksheet";
         this.tabControlExtWorksheet.SelectedIndex = 0;
         this.helpProviderSyrofenForm.SetShowHelp( this.tabControlExtWorksheet, false );
         this.tabControlExtWorksheet.Size = new System.Drawing.Size( 696, 256 );
         this.tabControlExtWorksheet.TabIndex = 4;
         this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler( this.tabControlExtWorksheet_SelectedIndexChanged );
         // 
         // tabPageExtCalculations
         // 
         this.tabPageExtCalculations.Controls.Add( this.solveButtonControl );
         this.tabPageExtCalculations.Controls.Add( this.fdcSolveFor );
         this.tabPageExtCalculations.Controls.Add( this.panel1 );
         this.tabPageExtCalculations.Controls.Add( this.panel2 );
         this.tabPageExtCalculations.Location = new System.Drawing.Point( 4, 23 );
         this.tabPageExtCalculations.Name = "tabPageExtCalculations";
         this.helpProviderSyrofenForm.SetShowHelp( this.tabPageExtCalculations, false );
         this.tabPageExtCalculations.Size = new System.Drawing.Size( 688, 229 );
         this.tabPageExtCalculations.TabIndex = 0;
         this.tabPageExtCalculations.Text = "Calculations";
         // 
         // fdcSolveFor
         // 
         this.fdcSolveFor.FieldDefinition = null;
         this.fdcSolveFor.FieldDefinitionName = null;
         this.fdcSolveFor.Font = new System.Drawing.Font( "Arial", 8.25F );
         this.fdcSolveFor.HighReadOnlyColor = true;
         this.fdcSolveFor.InputBackColor = System.Drawing.Color.Empty;
         this.fdcSolveFor.Location = new System.Drawing.Point( 8, 12 );
         this.fdcSolveFor.Name = "fdcSolveFor";
         this.helpProviderSyrofenForm.SetShowHelp( this.fdcSolveFor, false );
         this.fdcSolveFor.Size = new System.Drawing.Size( 272, 22 );
         this.fdcSolveFor.StandardCheckBox = false;
         this.fdcSolveFor.TabIndex = 1;
         this.fdcSolveFor.UnitsContextMenu = true;
         // 
         // tabPageExtMessages
         // 
         this.tabPageExtMessages.Controls.Add( this.worksheetMessagesControl );
         this.tabPageExtMessages.Location = new System.Drawing.Point( 4, 23 );
         this.tabPageExtMessages.Name = "tabPageExtMessages";
         this.helpProviderSyrofenForm.SetShowHelp( this.tabPageExtMessages, false );
         this.tabPageExtMessages.Size = new System.Drawing.Size( 688, 229 );
         this.tabPageExtMessages.TabIndex = 1;
         this.tabPageExtMessages.Text = "Messages";
         // 
         // worksheetMessagesControl
         // 
         this.worksheetMessagesControl.Location = new System.Drawing.Point( 8, 8 );
         this.worksheetMessagesControl.Name = "worksheetMessagesControl";
         this.helpProviderSyrofenForm.SetShowHelp( this.worksheetMessagesControl, false );
         this.worksheetMessagesControl.Size = new System.Drawing.Size( 680, 208 );
         this.worksheetMessagesControl.TabIndex = 0;
         // 
         // solveButtonControl
         // 
         this.solveButtonControl.Location = new System.Drawing.Point( 256, 10 );
         this.solveButtonControl.Name = "solveButtonControl";
         this.solveButtonControl.Size = new System.Drawing.Size( 24, 24 );
         this.solveButtonControl.TabIndex = 4;
         // 
         // RectangularWeirWorksheetForm
         // 
         this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
         this.ClientSize = new System.Drawing.Size( 698, 288 );
         this.Controls.Add( this.tabControlExtWorksheet );
         this.Font = new System.Drawing.Font( "Arial", 8.25F );
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
         this.MaximizeBox = false;
         this.Name = "RectangularWeirWorksheetForm";
         this.helpProviderSyrofenForm.SetShowHelp( this, false );
         this.Text = "RectangularWeirWorksheetForm";
         this.Controls.SetChildIndex( this.tabControlExtWorksheet, 0 );
         this.Controls.SetChildIndex( this.statusBarAdvWorksheet, 0 );
         this.statusBarAdvWorksheet.ResumeLayout( false );
         this.panel1.ResumeLayout( false );
         this.panel2.ResumeLayout( false );
         this.tabControlExtWorksheet.ResumeLayout( false );
         this.tabPageExtCalculations.ResumeLayout( false );
         this.tabPageExtMessages.ResumeLayout( false );
         this.ResumeLayout( false );

      }
      #endregion
      #endregion
      //----------------------------------------------------------------------------
   }
}
