/*
 * Edits the Tc inputs of one subarea collection row in a fixed dialog, where the method-type combo
 * decides which of five generic field controls are shown and which fields of the collection table
 * model they bind to. InitializeBindings binds the combo and lays out the inputs for the method
 * already stored; each committed combo selection runs BindAndShowFields again, which hides and
 * unbinds every input before binding the subset for the new method. Format changes on the table
 * model, and commits in the third input's combo, refresh all bound controls. OK closes with
 * DialogResult.OK and keeps the edits; any other close calls CancelEdit then BeginEdit on the
 * table model, discarding the edits and leaving a new edit session open.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewerProduct.Application.Collections.Domain;
using Syrofen.Framework.Support;

#endregion

namespace Syrofen.StormSewerProduct.Forms.Collections.Domain
{
    public partial class SubareaCollectionTcEditorForm : SyrofenForm
    {
        #region Fields


        #endregion

        #region Constructors

        /// <summary>
        /// The form model goes to the base constructor first; InitializeComponent then creates the
        /// six field controls and three buttons that every other member of this form dereferences,
        /// so none of them exist before it returns.
        /// </summary>
        public SubareaCollectionTcEditorForm(SyrofenFormModel formModel) : base(formModel) {
            InitializeComponent();
        }

        #endregion

        #region Overridden SyrofenForm Properties


        #endregion

        #region Base InitializeMethods

        /// <summary>
        /// The combo is bound before BindAndShowFields runs because that call reads the method type
        /// from the combo's own field definition; the input controls get their bindings only inside
        /// BindAndShowFields.
        /// </summary>
        protected override void InitializeBindings() {
            //populate combobox
            fieldDefinitionControlTcMethodType.FieldDefinition = SubareaCollectionTcEditorFormModel.CollectionTableModel.BindingFieldDefinitionNamed("TcMethodType");                
            // Hidden here and again after every RefreshControls call in RefreshBoundControls, so
            // the combo never shows its extra edit button.
            fieldDefinitionControlTcMethodType.ExtraEditButton.Visible = false;

            // The first layout comes from the value already stored in the row, so reopening the
            // dialog shows the inputs for the saved method. Unboxing to TcMethodTypeEnum needs
            // Value to hold that enum or its underlying type; a null Value throws here.
            BindAndShowFields((TcMethodTypeEnum)fieldDefinitionControlTcMethodType.FieldDefinition.Value);

            // The help button and help topic come from the form model's HelpId.
            InitializeHelpEx(buttonHelp, FormModel.HelpId);

        }

        /// <summary>
        /// Layout and appearance are left entirely to the designer code and its resources.
        /// </summary>
        protected override void InitializeVisually() {}

        /// <summary>
        /// Button captions are looked up by control Name, for example the key "buttonOK", so
        /// renaming a button in the designer changes which text entry it gets.
        /// </summary>
        protected override void InitializeText() {
            //buttons
            buttonOK.Text = TextManager.Current[buttonOK.Name];
            // Same Name-keyed lookup as the OK button.
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name];

            //dialog text
            this.Text = FormModel.Label; 
        }

        /// <summary>
        /// Subscribes to format changes so displayed values are redrawn when the table model's
        /// format changes; DisposeEvents removes this exact handler.
        /// </summary>
        protected override void InitializeEvents() {
            SubareaCollectionTcEditorFormModel.CollectionTableModel.FormatChanged += new FormatChangeHandler(CollectionTableModel_FormatChanged);
        }

        /// <summary>
        /// A new delegate for the same target and method compares equal to the one added, so this
        /// removes the subscription made in InitializeEvents. Keep the two methods paired when
        /// adding events.
        /// </summary>
        protected override void DisposeEvents() {
            SubareaCollectionTcEditorFormModel.CollectionTableModel.FormatChanged -= new FormatChangeHandler(CollectionTableModel_FormatChanged);        
        }

        /// <summary>
        /// Rebuilds the input area for one method type in three steps: reset all five controls,
        /// collect the controls and field names the method needs as two parallel lists, then bind
        /// and show them pair by pair. For FAAType, Tc1 binds to FaaType_OverlandQLength, Tc2 to
        /// TcMethodType_Slope and Tc3 to FaaType_RationalMethodC, while Tc4 and Tc5 stay hidden
        /// with no field definition. A value matched by no case leaves all five hidden.
        /// </summary>
        private void BindAndShowFields(TcMethodTypeEnum tcMethodType) {
            //Hide ALL of the input fields
            fieldDefinitionControlTc1.Visible = false;
            fieldDefinitionControlTc2.Visible = false;
            fieldDefinitionControlTc3.Visible = false;
            fieldDefinitionControlTc4.Visible = false;
            fieldDefinitionControlTc5.Visible = false;


            //Unbind all of the input fields
            fieldDefinitionControlTc1.FieldDefinition = null;
            fieldDefinitionControlTc2.FieldDefinition = null;
            fieldDefinitionControlTc3.FieldDefinition = null;
            fieldDefinitionControlTc4.FieldDefinition = null;
            fieldDefinitionControlTc5.FieldDefinition = null;

            // Capacity 5 matches the five input controls; the lists hold, at the same index, a
            // control and the field name it will be bound to.
            IList<FieldDefinitionControl> visibleControlList = new List<FieldDefinitionControl>(5);        
            IList<string> visibleControlFieldNameList = new List<string>(5);   //List of TC_* field names that correspond to each entry in the control list

            // In each case the controls are added as Tc1, Tc2 and so on and the names in the same
            // order, so the order of names sets which row shows which field. For example
            // HecType_Retired1992Overland puts ManningsN in Tc2 and Slope in Tc3, while
            // HecType_Retired1992Rational puts Slope in Tc2 and ManningsN in Tc3.
            switch(tcMethodType) {
                case TcMethodTypeEnum.BibleType_ApwaAl:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlFieldNameList.Add("TcMethodType_HydraulicLength");
                    visibleControlFieldNameList.Add("TcMethodType_Slope");
                    break;
                case TcMethodTypeEnum.BibleType_Rational:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlFieldNameList.Add("TcMethodType_HydraulicLength");
                    visibleControlFieldNameList.Add("TcMethodType_Slope");
                    break;
                case TcMethodTypeEnum.ChowType_KinematicWave:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlList.Add(fieldDefinitionControlTc3);
                    visibleControlList.Add(fieldDefinitionControlTc4);
                    visibleControlFieldNameList.Add("TcMethodType_HydraulicLength");
                    visibleControlFieldNameList.Add("TcMethodType_Slope");
                       visibleControlFieldNameList.Add("TcMethodType_ManningsN");
                       visibleControlFieldNameList.Add("TcMethodType_HydraulicRadius");
                    break;
                case TcMethodTypeEnum.EspeyWinslowType:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlList.Add(fieldDefinitionControlTc3);
                    visibleControlList.Add(fieldDefinitionControlTc4);
                    visibleControlFieldNameList.Add("TcMethodType_HydraulicLength");
                    visibleControlFieldNameList.Add("TcMethodType_Slope");
                       visibleControlFieldNameList.Add("EspeyWinslowType_ChannelFactor");
                       visibleControlFieldNameList.Add("EspeyWinslowType_PercentImpervious");
                    break;
                case TcMethodTypeEnum.FAAType:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlList.Add(fieldDefinitionControlTc3);
                    visibleControlFieldNameList.Add("FaaType_OverlandQLength");
                    visibleControlFieldNameList.Add("TcMethodType_Slope");
                    visibleControlFieldNameList.Add("FaaType_RationalMethodC");
                    break;
                case TcMethodTypeEnum.FoaType:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlList.Add(fieldDefinitionControlTc3);
                    visibleControlFieldNameList.Add("TcMethodType_HydraulicLength");
                    visibleControlFieldNameList.Add("TcMethodType_Slope");
                    visibleControlFieldNameList.Add("FriendsType_HortonsRoughness");
                    break;
                case TcMethodTypeEnum.HecType_1992Erosion:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlList.Add(fieldDefinitionControlTc3);
                    visibleControlFieldNameList.Add("TcMethodType_HydraulicLength");
                    visibleControlFieldNameList.Add("TcMethodType_Slope");
                       visibleControlFieldNameList.Add("Hec22ShallowConcType_InterceptCoefficient");
                    break;
                case TcMethodTypeEnum.HecType_Retired1992Overland:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlList.Add(fieldDefinitionControlTc3);
                    visibleControlFieldNameList.Add("TcMethodType_HydraulicLength");
                    visibleControlFieldNameList.Add("TcMethodType_ManningsN");
                    visibleControlFieldNameList.Add("TcMethodType_Slope");
                    break;
                case TcMethodTypeEnum.HecType_Retired1992Rational:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlList.Add(fieldDefinitionControlTc3);
                    visibleControlFieldNameList.Add("TcMethodType_HydraulicLength");
                    visibleControlFieldNameList.Add("TcMethodType_Slope");
                    visibleControlFieldNameList.Add("TcMethodType_ManningsN");                
                    break;
                case TcMethodTypeEnum.HecType_Retired1992ShallowConcentrated:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlList.Add(fieldDefinitionControlTc3);
                    visibleControlList.Add(fieldDefinitionControlTc4);
                    visibleControlFieldNameList.Add("FaaType_OverlandQLength");
                    visibleControlFieldNameList.Add("TcMethodType_Slope");
                    visibleControlFieldNameList.Add("TcMethodType_ManningsN");
                    visibleControlFieldNameList.Add("TcMethodType_AdditionalTime");
                    break;
                case TcMethodTypeEnum.KirpichTNType:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlList.Add(fieldDefinitionControlTc3);
                    visibleControlFieldNameList.Add("TcMethodType_HydraulicLength");
                    visibleControlFieldNameList.Add("TcMethodType_Slope");
                    visibleControlFieldNameList.Add("TcMethodType_TcMultiplier");
                    break;
                case TcMethodTypeEnum.KirpichType_1940KyFaaAdaptation:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlList.Add(fieldDefinitionControlTc3);
                    visibleControlFieldNameList.Add("TcMethodType_HydraulicLength");
                    visibleControlFieldNameList.Add("TcMethodType_Slope");
                    visibleControlFieldNameList.Add("TcMethodType_TcMultiplier");
                    break;
                case TcMethodTypeEnum.LengthAndVelocityType:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlFieldNameList.Add("TcMethodType_HydraulicLength");
                    visibleControlFieldNameList.Add("LengthAndVelocityType_Velocity");
                    break;
                case TcMethodTypeEnum.ScsLagType:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlList.Add(fieldDefinitionControlTc3);
                    visibleControlFieldNameList.Add("TcMethodType_HydraulicLength");
                    visibleControlFieldNameList.Add("TcMethodType_Slope");
                    visibleControlFieldNameList.Add("ScsLagType_ScsCN");
                    break;
                // Both user-defined types share the five-input layout, the only one that uses Tc5.
                case TcMethodTypeEnum.UserDefinedFlowType:
                case TcMethodTypeEnum.UserDefinedTcType:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlList.Add(fieldDefinitionControlTc3);
                    visibleControlList.Add(fieldDefinitionControlTc4);
                    visibleControlList.Add(fieldDefinitionControlTc5);
                    visibleControlFieldNameList.Add("TcMethodType_HydraulicLength");
                    visibleControlFieldNameList.Add("TcMethodType_Slope");
                    visibleControlFieldNameList.Add("TcMethodType_ManningsN");
                    visibleControlFieldNameList.Add("TcMethodType_FlowArea");
                    visibleControlFieldNameList.Add("TcMethodType_WettedPerimeter");
                    break;
                case TcMethodTypeEnum.SheroffMitchellType:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlList.Add(fieldDefinitionControlTc3);
                    visibleControlList.Add(fieldDefinitionControlTc4);
                    visibleControlFieldNameList.Add("TcMethodType_HydraulicLength");
                    visibleControlFieldNameList.Add("TcMethodType_Slope");
                    // For this method Tc3 is bound to ShallowConcFlowType; commits in Tc3's combo
                    // are handled by fieldDefinitionControlTc3_ComboSelectionCommitted, which
                    // refreshes every bound control.
                    visibleControlFieldNameList.Add("ShallowConcFlowType");
                    visibleControlFieldNameList.Add("OtherType_KCoefficient");
                    break;
                case TcMethodTypeEnum.Tr55Type:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlList.Add(fieldDefinitionControlTc3);
                    visibleControlList.Add(fieldDefinitionControlTc4);
                    visibleControlFieldNameList.Add("TcMethodType_HydraulicLength");
                    visibleControlFieldNameList.Add("TcMethodType_Slope");
                    visibleControlFieldNameList.Add("TcMethodType_ManningsN");
                    visibleControlFieldNameList.Add("Tr55SheetFlowType_TwoYearTwentyFourHourPrecip");
                    break;
                // The Tc value itself is entered directly, so a single input bound to
                // SubareaCollection_TcValue is shown.
                case TcMethodTypeEnum.Type_UserEntered:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlFieldNameList.Add("SubareaCollection_TcValue");
                    break;
                case TcMethodTypeEnum.Uk_ShallowChannelFlow:
                    visibleControlList.Add(fieldDefinitionControlTc1);
                    visibleControlList.Add(fieldDefinitionControlTc2);
                    visibleControlFieldNameList.Add("TcMethodType_HydraulicLength");
                    visibleControlFieldNameList.Add("TcMethodType_Slope");
                    break;
                // No inputs for this method; all five controls stay hidden and unbound after the
                // reset above.
                case TcMethodTypeEnum.ChowType_KinematicWaveOverland:
                    // None
                    break;
            }

            //Show and bind any necessary input fields.
            if(visibleControlList.Count == visibleControlFieldNameList.Count) {
                // This loop runs only when both lists have the same length; a case that added a
                // different number of controls than names would leave every input hidden. The
                // binding is assigned before the control becomes visible.
                for(int i=0; i<visibleControlList.Count; i++) {
                    // The field definition is fetched by name from the collection table model, so
                    // each name must match a field that model exposes.
                    visibleControlList[i].FieldDefinition = SubareaCollectionTcEditorFormModel.CollectionTableModel.BindingFieldDefinitionNamed(visibleControlFieldNameList[i]);                                            
                    visibleControlList[i].Visible = true;
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cast with as, so this is null when FormModel is some other model type, and every member
        /// here that reaches CollectionTableModel through it would then throw.
        /// </summary>
        private SubareaCollectionTcEditorFormModel SubareaCollectionTcEditorFormModel {
            get { return FormModel as SubareaCollectionTcEditorFormModel; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Refreshes the combo and all five inputs, whether shown or hidden, and then hides the
        /// combo's extra edit button again after its refresh.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea) {
            fieldDefinitionControlTcMethodType.RefreshControls();
            fieldDefinitionControlTcMethodType.ExtraEditButton.Visible = false;           
            fieldDefinitionControlTc1.RefreshControls();
            fieldDefinitionControlTc2.RefreshControls();
            fieldDefinitionControlTc3.RefreshControls();
            fieldDefinitionControlTc4.RefreshControls();
            fieldDefinitionControlTc5.RefreshControls();
        }

        #endregion

        #region Private Methods

        #endregion

        #region Event Handlers

        /// <summary>
        /// A format change on the table model redraws every control so displayed values follow the
        /// new format.
        /// </summary>
        private void CollectionTableModel_FormatChanged(object aobject, FormatChangeEventArgs afea) {
            RefreshBoundControls(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Re-lays out the inputs as soon as a method is committed in the combo, using the
        /// committed value; e.Value must unbox to TcMethodTypeEnum.
        /// </summary>
        private void fieldDefinitionControlTcMethodType_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e) {        
            BindAndShowFields((TcMethodTypeEnum)e.Value);
        }

        /// <summary>
        /// DialogResult is set to OK before Close so the Closing handler keeps the edits instead of
        /// rolling them back.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Rolls back the row's edits, then opens a new edit session on the table model before
        /// closing. This button's DialogResult is Cancel, so the Closing handler sees a non-OK
        /// result and runs the same CancelEdit and BeginEdit pair again.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e) {
            SubareaCollectionTcEditorFormModel.CollectionTableModel.CancelEdit();
            SubareaCollectionTcEditorFormModel.CollectionTableModel.BeginEdit();

            Close();
        }

        /// <summary>
        /// Saved size and position are restored before the base load handler runs.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e) {    
            //Load the editor size/postion
            LoadFormSettings();

            base.SyrofenForm_Load(sender,e);
        }

        /// <summary>
        /// Any close that is not through OK, including Cancel, the Escape key through CancelButton,
        /// or the title-bar close, discards the row's edits. CancelEdit comes first so the rollback
        /// happens before BeginEdit opens the next edit session.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e) {
            if(DialogResult != DialogResult.OK) {
                SubareaCollectionTcEditorFormModel.CollectionTableModel.CancelEdit();
                SubareaCollectionTcEditorFormModel.CollectionTableModel.BeginEdit();
            }       
    
            base.SyrofenForm_Closing(sender, e);
        }

        /// <summary>
        /// Size and position are saved once the dialog has closed, before the base closed handler
        /// runs.
        /// </summary>
        protected override void SyrofenForm_Closed(object sender, EventArgs e) {
            //Save the editor size/position
            SaveFormSettings();

            base.SyrofenForm_Closed(sender, e);
        }

        /// <summary>
        /// A commit in the third input's combo refreshes all six controls through
        /// RefreshBoundControls, the same path used on format changes.
        /// </summary>
        private void fieldDefinitionControlTc3_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e) {
            RefreshBoundControls(this, System.EventArgs.Empty);
        }

        #endregion
    }
}
