/*
 * Edits the overbank roughness of an irregular channel section: channel, left bank and right bank
 * values for whichever of four friction methods the channel editor model reports for the selected
 * solver, plus the left and right bank stations. Only that method's three controls are visible,
 * and the other trios stay unbound until their method is first selected. InitializeBindings binds
 * the current trio and the bank stations; InitializeEvents then hooks ValueSet on that trio and
 * sets mvEventsInitialized, after which AttachValueSet hooks each trio bound later.
 * RefreshUserControl rebinds, resets visibility and refreshes, and edits and model changes are
 * passed on through ValueChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Application.Editors;

namespace Syrofen.StormSewer.Components.Editors
{
   public class IrregularSectionOverbankControl : SyrofenUserControl
   {
      private GroupBox groupBoxOverbankRoughnessDefinition;
      private FieldDefinitionControl fdcLeftBankStation;
      private FieldDefinitionControl fdcLeftBankStationN;
      private FieldDefinitionControl fdcRightBankStation;
      private FieldDefinitionControl fdcRightBankStationN;
      private FieldDefinitionControl fdcChannelN;
      private FieldDefinitionControl fdcLeftBankStationKutters;
      private FieldDefinitionControl fdcRightBankStationKutters;
      private FieldDefinitionControl fdcChannelKutters;
      private FieldDefinitionControl fdcLeftBankStationHazen;
      private FieldDefinitionControl fdcRightBankStationHazen;
      private FieldDefinitionControl fdcChannelHazen;
      private FieldDefinitionControl fdcLeftBankStationDarcy;
      private FieldDefinitionControl fdcRightBankStationDarcy;
      private FieldDefinitionControl fdcChannelDarcy;
      /// <summary>
      /// Used only as a focus target, so that HandleLeave and InitializeBindings can pull focus
      /// away from the field controls.
      /// </summary>
      private Button buttonDummy;
      private Container components;
      /// <summary>
      /// False until InitializeEvents has hooked the first trio; AttachValueSet reads it so that a
      /// trio bound before then is not subscribed a second time.
      /// </summary>
      private bool mvEventsInitialized;

      /// <summary>
      /// Raised after a committed bank station selection, after ValueSet on a hooked roughness
      /// field and after the domain model reports changed items; the event arguments are always
      /// null.
      /// </summary>
      public event EventHandler ValueChanged;

      private void OnValueChanged()
      {
         if(ValueChanged != null)
         {
            ValueChanged(this, null );
         }
      }

      /// <summary>
      /// Casts the base class's UserControlModel on every access, so a model of another type throws
      /// InvalidCastException here.
      /// </summary>
      private IrregularSectionOverbankControlModel IrregularSectionOverbankControlModel
      {
         get
         {
            return (IrregularSectionOverbankControlModel)UserControlModel;
         }
      }

      private IDomainElementEditorModel DomainEditorModel
      {
         get
         {
            return IrregularSectionOverbankControlModel.DomainEditorModel;
         }
      }

      #region event handlers

      #region Model

      /// <summary>
      /// A format change only redraws the bound controls and does not raise ValueChanged.
      /// </summary>
      private void DomainEditorModel_FormatChanged( object aobject, FormatChangeEventArgs afea )
      {
         RefreshBoundControls( null, EventArgs.Empty );
      }

      /// <summary>
      /// ValueChanged is raised before the refresh here, the reverse of the order used for
      /// ValueSet.
      /// </summary>
      private void DomainEditorModel_ItemsChanged( object aobject, ItemsChangedEventArgs e )
      {
         OnValueChanged();

         RefreshBoundControls( null, EventArgs.Empty );
      }

      /// <summary>
      /// Shared by both bank station controls, as InitializeEvents attaches it to the left and the
      /// right one.
      /// </summary>
      private void fdcLeftBankStation_ComboSelectionCommitted( object sender, ComboSelectionCommittedEventArgs e )
      {
         OnValueChanged();
      }
      #endregion Model

      /// <summary>
      /// Runs when a hooked roughness field definition has a value set; the refresh comes first, so
      /// subscribers to ValueChanged run after the controls are redrawn.
      /// </summary>
      private void IrregularSectionOverbankControl_ValueSet( object sender, EventArgs e )
      {
         RefreshBoundControls( this, EventArgs.Empty );
         OnValueChanged();
      }

      /// <summary>
      /// Binds the current method's trio to its named field definitions only the first time that
      /// method is met, since a non-null channel definition means the trio was bound and hooked
      /// earlier. For example, starting on Manning and switching to Kutter binds the three Kutter
      /// controls here and hooks them through AttachValueSet; switching back to Manning finds
      /// fdcChannelN bound and does nothing. A value outside the four cases binds nothing.
      /// </summary>
      private void InitializeBankChannelBindings()
      {
         switch( (FrictionMethodTypeEnum)IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.GetFrictionMethodValueForSelectedSolver() )
         {
            case FrictionMethodTypeEnum.Manning:

               // The three controls are always bound together, so the channel control stands for
               // the whole trio.
               if( fdcChannelN.FieldDefinition == null )
               {
                  fdcChannelN.FieldDefinition      = (IBindingFieldDefinition)DomainEditorModel.FieldDefinitionNamed( IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.ChannelManningNFieldName );
                  fdcLeftBankStationN.FieldDefinition  = (IBindingFieldDefinition)DomainEditorModel.FieldDefinitionNamed( IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.LeftManningNFieldName );
                  fdcRightBankStationN.FieldDefinition = (IBindingFieldDefinition)DomainEditorModel.FieldDefinitionNamed( IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.RightManningNFieldName );
                  AttachValueSet( fdcChannelN, fdcLeftBankStationN, fdcRightBankStationN );
               }
               break;

            case FrictionMethodTypeEnum.HazenWilliams:

               if( fdcChannelHazen.FieldDefinition == null )
               {
                  fdcChannelHazen.FieldDefinition      = (IBindingFieldDefinition)DomainEditorModel.FieldDefinitionNamed( IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.ChannelHazenWilliamsCFieldName );
                  fdcLeftBankStationHazen.FieldDefinition  = (IBindingFieldDefinition)DomainEditorModel.FieldDefinitionNamed( IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.LeftHazenWilliamsCFieldName );
                  fdcRightBankStationHazen.FieldDefinition = (IBindingFieldDefinition)DomainEditorModel.FieldDefinitionNamed( IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.RightHazenWilliamsCFieldName );
                  AttachValueSet( fdcChannelHazen, fdcLeftBankStationHazen, fdcRightBankStationHazen );
               }
               break;

            case FrictionMethodTypeEnum.DarcyWeisbach:

               if( fdcChannelDarcy.FieldDefinition == null )
               {
                  fdcChannelDarcy.FieldDefinition      = (IBindingFieldDefinition)DomainEditorModel.FieldDefinitionNamed( IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.ChannelDarcyWeisbachEFieldName );
                  fdcLeftBankStationDarcy.FieldDefinition  = (IBindingFieldDefinition)DomainEditorModel.FieldDefinitionNamed( IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.LeftDarcyWeisbachEFieldName );
                  fdcRightBankStationDarcy.FieldDefinition = (IBindingFieldDefinition)DomainEditorModel.FieldDefinitionNamed( IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.RightDarcyWeisbachEFieldName );
                  AttachValueSet( fdcChannelDarcy, fdcLeftBankStationDarcy, fdcRightBankStationDarcy );
               }
               break;

            case FrictionMethodTypeEnum.Kutter:

               if( fdcChannelKutters.FieldDefinition == null )
               {
                  fdcChannelKutters.FieldDefinition      = (IBindingFieldDefinition)DomainEditorModel.FieldDefinitionNamed( IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.ChannelKuttersNFieldName );
                  fdcLeftBankStationKutters.FieldDefinition  = (IBindingFieldDefinition)DomainEditorModel.FieldDefinitionNamed( IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.LeftKuttersNFieldName );
                  fdcRightBankStationKutters.FieldDefinition = (IBindingFieldDefinition)DomainEditorModel.FieldDefinitionNamed( IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.RightKuttersNFieldName );
                  AttachValueSet( fdcChannelKutters, fdcLeftBankStationKutters, fdcRightBankStationKutters );
               }
               break;
         }

      }
      #endregion Event Handlers

      #region constructor/dispose

      public IrregularSectionOverbankControl() : base()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Selecting buttonDummy moves input focus off whichever field control holds it.
      /// </summary>
      public void HandleLeave()
      {
         buttonDummy.Select();
      }

      /// <summary>
      /// Binding comes first so a newly chosen method has definitions, and visibility is set before
      /// the refresh because RefreshControl skips hidden controls; refreshing first would leave a
      /// newly shown trio unrefreshed.
      /// </summary>
      public override void RefreshUserControl()
      {
         InitializeBankChannelBindings();
         InitializeVisually();
         RefreshBoundControls(null, null);
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if( disposing )
         {
            if( components != null )
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }
      #endregion constructor/dispose

      /// <summary>
      /// InitializeEvents casts the current trio's FieldDefinition, so that trio must already be
      /// bound here or the subscription there dereferences null. While mvEventsInitialized is
      /// false, the AttachValueSet call reached from here does nothing.
      /// </summary>
      protected override void InitializeBindings()
      {
         InitializeBankChannelBindings();

         //bank bindings
         fdcLeftBankStation.FieldDefinition  = (IBindingFieldDefinition)DomainEditorModel.FieldDefinitionNamed( IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.ChannelTypeLeftBankStationFieldName);
         fdcRightBankStation.FieldDefinition = (IBindingFieldDefinition)DomainEditorModel.FieldDefinitionNamed( IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.ChannelTypeRightBankStationFieldName);
         buttonDummy.Select();
                                                                    
      }

      /// <summary>
      /// Each visibility is the comparison of the current method with that trio's method, so one
      /// pass hides the old three and shows the new three; the bank station controls are not
      /// touched. For a value outside the four cases all twelve roughness controls are hidden.
      /// </summary>
      protected override void InitializeVisually()
      {
         FrictionMethodTypeEnum lvFMT = (FrictionMethodTypeEnum)IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.GetFrictionMethodValueForSelectedSolver();

         fdcChannelN.Visible         = lvFMT == FrictionMethodTypeEnum.Manning;
         fdcLeftBankStationN.Visible  = lvFMT == FrictionMethodTypeEnum.Manning;
         fdcRightBankStationN.Visible = lvFMT == FrictionMethodTypeEnum.Manning;

         fdcChannelHazen.Visible          = lvFMT == FrictionMethodTypeEnum.HazenWilliams;
         fdcLeftBankStationHazen.Visible  = lvFMT == FrictionMethodTypeEnum.HazenWilliams;
         fdcRightBankStationHazen.Visible = lvFMT == FrictionMethodTypeEnum.HazenWilliams;

         fdcChannelDarcy.Visible = lvFMT == FrictionMethodTypeEnum.DarcyWeisbach;
         fdcLeftBankStationDarcy.Visible  = lvFMT == FrictionMethodTypeEnum.DarcyWeisbach;
         fdcRightBankStationDarcy.Visible = lvFMT == FrictionMethodTypeEnum.DarcyWeisbach;

         fdcChannelKutters.Visible = lvFMT == FrictionMethodTypeEnum.Kutter;
         fdcLeftBankStationKutters.Visible  = lvFMT == FrictionMethodTypeEnum.Kutter;
         fdcRightBankStationKutters.Visible = lvFMT == FrictionMethodTypeEnum.Kutter;

         base.InitializeVisually();
      }

      /// <summary>
      /// Redraws the visible roughness trio and the two bank station controls from their field
      /// definitions; the sender and arguments are ignored.
      /// </summary>
      protected void RefreshBoundControls( object aoSender, EventArgs aea )
      {
         // Returns early unless the channel editor model reports a roughness type value of 4; for
         // any other value even the bank station controls are not refreshed.
         if( IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.GetCurrentRoughtnessTypeValue() != 4 ) return;

         switch( (FrictionMethodTypeEnum)IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.GetFrictionMethodValueForSelectedSolver() )
         {
            case FrictionMethodTypeEnum.Manning:
            {
               RefreshControl( fdcChannelN );
               RefreshControl( fdcLeftBankStationN );
               RefreshControl( fdcRightBankStationN );
               break;
            }
            case FrictionMethodTypeEnum.HazenWilliams:
            {
               RefreshControl( fdcChannelHazen );
               RefreshControl( fdcLeftBankStationHazen );
               RefreshControl( fdcRightBankStationHazen );
               break;
            }
            case FrictionMethodTypeEnum.DarcyWeisbach:
            {
               RefreshControl( fdcChannelDarcy );
               RefreshControl( fdcLeftBankStationDarcy );
               RefreshControl( fdcRightBankStationDarcy );
               break;
            }
            case FrictionMethodTypeEnum.Kutter:
            {
               RefreshControl( fdcChannelKutters );
               RefreshControl( fdcLeftBankStationKutters );
               RefreshControl( fdcRightBankStationKutters );
               break;
            }
         }

         RefreshControl(fdcLeftBankStation );
         RefreshControl(fdcRightBankStation );
      }

      /// <summary>
      /// Hooks this control's ValueSet handler on all three definitions of a trio just bound by
      /// InitializeBankChannelBindings; each definition must be a non-null FieldDefinitionBase or
      /// the cast and subscription fail.
      /// </summary>
      private void AttachValueSet( FieldDefinitionControl afdc1, FieldDefinitionControl afdc2, FieldDefinitionControl afdc3 )
      {
         // Before InitializeEvents has run, it attaches the handlers itself.
         if( !mvEventsInitialized ) return;
         ((FieldDefinitionBase)afdc1.FieldDefinition).ValueSet += IrregularSectionOverbankControl_ValueSet;
         ((FieldDefinitionBase)afdc2.FieldDefinition).ValueSet += IrregularSectionOverbankControl_ValueSet;
         ((FieldDefinitionBase)afdc3.FieldDefinition).ValueSet += IrregularSectionOverbankControl_ValueSet;
      }

      /// <summary>
      /// Hidden controls are skipped, so trios of other methods, which may have no field definition
      /// at all, are never refreshed.
      /// </summary>
      private void RefreshControl(FieldDefinitionControl fieldDefinitionControl)
      {
          if (fieldDefinitionControl.Visible)
          {
              fieldDefinitionControl.RefreshControls();
          }
      }

      /// <summary>
      /// Hooks the domain model's format and item events, ValueSet on the current trio and
      /// ComboSelectionCommitted on both bank station controls. mvEventsInitialized is set only
      /// after the switch, and from then on AttachValueSet hooks each newly bound trio.
      /// </summary>
      protected override void InitializeEvents()
      {
         DomainEditorModel.FormatChanged += DomainEditorModel_FormatChanged;
         DomainEditorModel.ItemsChanged  += DomainEditorModel_ItemsChanged;

         // Only the three fields of the friction method in effect at this moment get ValueSet
         // handlers here. If the method changes afterwards, the newly shown fields get their
         // handlers when they are first bound in InitializeBankChannelBindings.
         switch ( (FrictionMethodTypeEnum)IrregularSectionOverbankControlModel.IrregularChannelEditorUserControlModel.GetFrictionMethodValueForSelectedSolver() )
         {

            case FrictionMethodTypeEnum.Manning:
               ((FieldDefinitionBase)fdcChannelN.FieldDefinition).ValueSet          += IrregularSectionOverbankControl_ValueSet;
               ((FieldDefinitionBase)fdcLeftBankStationN.FieldDefinition).ValueSet  += IrregularSectionOverbankControl_ValueSet;
               ((FieldDefinitionBase)fdcRightBankStationN.FieldDefinition).ValueSet += IrregularSectionOverbankControl_ValueSet;

               break;

            case FrictionMethodTypeEnum.HazenWilliams:

               ((FieldDefinitionBase)fdcChannelHazen.FieldDefinition).ValueSet          += IrregularSectionOverbankControl_ValueSet;
               ((FieldDefinitionBase)fdcLeftBankStationHazen.FieldDefinition).ValueSet  += IrregularSectionOverbankControl_ValueSet;
               ((FieldDefinitionBase)fdcRightBankStationHazen.FieldDefinition).ValueSet += IrregularSectionOverbankControl_ValueSet;

               break;

            case FrictionMethodTypeEnum.DarcyWeisbach:

               ((FieldDefinitionBase)fdcChannelDarcy.FieldDefinition).ValueSet          += IrregularSectionOverbankControl_ValueSet;
               ((FieldDefinitionBase)fdcLeftBankStationDarcy.FieldDefinition).ValueSet  += IrregularSectionOverbankControl_ValueSet;
               ((FieldDefinitionBase)fdcRightBankStationDarcy.FieldDefinition).ValueSet += IrregularSectionOverbankControl_ValueSet;

               break;

            case FrictionMethodTypeEnum.Kutter:

               ((FieldDefinitionBase)fdcChannelKutters.FieldDefinition).ValueSet          += IrregularSectionOverbankControl_ValueSet;
               ((FieldDefinitionBase)fdcLeftBankStationKutters.FieldDefinition).ValueSet  += IrregularSectionOverbankControl_ValueSet;
               ((FieldDefinitionBase)fdcRightBankStationKutters.FieldDefinition).ValueSet += IrregularSectionOverbankControl_ValueSet;
               
               break;
         }

         mvEventsInitialized = true;

         // Both bank station controls report through the same handler, which only raises
         // ValueChanged.
         fdcLeftBankStation.ComboSelectionCommitted  += fdcLeftBankStation_ComboSelectionCommitted;
         fdcRightBankStation.ComboSelectionCommitted += fdcLeftBankStation_ComboSelectionCommitted;

      }

      protected override void DisposeEvents()
      {
         DomainEditorModel.FormatChanged -= DomainEditorModel_FormatChanged;
         DomainEditorModel.ItemsChanged  -= DomainEditorModel_ItemsChanged;
      }

      /// <summary>
      /// Sets the group box caption from TextManager.Current, looked up by the key shown.
      /// </summary>
      protected override void InitializeText()
      {
         groupBoxOverbankRoughnessDefinition.Text = TextManager.Current[ "groupBoxOverbankRoughnessDefinition.Text" ];
      }    

      #region Component Designer generated code

      /// <summary>
      /// Every field control starts with a null FieldDefinition, which the null check in
      /// InitializeBankChannelBindings relies on to tell an unbound trio. All fourteen field
      /// controls go into the group box, while buttonDummy sits directly on this control.
      /// </summary>
      private void InitializeComponent()
      {
         ComponentResourceManager resources = new ComponentResourceManager( typeof( IrregularSectionOverbankControl ) );
         this.fdcLeftBankStation = new FieldDefinitionControl();
         this.groupBoxOverbankRoughnessDefinition = new GroupBox();
         this.fdcChannelDarcy = new FieldDefinitionControl();
         this.fdcRightBankStationDarcy = new FieldDefinitionControl();
         this.fdcLeftBankStationDarcy = new FieldDefinitionControl();
         this.fdcChannelHazen = new FieldDefinitionControl();
         this.fdcRightBankStationHazen = new FieldDefinitionControl();
         this.fdcLeftBankStationHazen = new FieldDefinitionControl();
         this.fdcChannelKutters = new FieldDefinitionControl();
         this.fdcRightBankStationKutters = new FieldDefinitionControl();
         this.fdcLeftBankStationKutters = new FieldDefinitionControl();
         this.fdcChannelN = new FieldDefinitionControl();
         this.fdcRightBankStationN = new FieldDefinitionControl();
         this.fdcRightBankStation = new FieldDefinitionControl();
         this.fdcLeftBankStationN = new FieldDefinitionControl();
         this.buttonDummy = new Button();
         this.groupBoxOverbankRoughnessDefinition.SuspendLayout();
         this.SuspendLayout();
         // 
         // fdcLeftBankStation
         // 
         this.fdcLeftBankStation.ControlWidthPercent = 40;
         this.fdcLeftBankStation.ExpandInputControlOverUnitLabel = true;
         this.fdcLeftBankStation.FieldDefinition = null;
         this.fdcLeftBankStation.FieldDefinitionName = null;
         this.fdcLeftBankStation.InputBackColor = Color.Empty;
         this.fdcLeftBankStation.LabelWidthPercent = 60;
         resources.ApplyResources( this.fdcLeftBankStation, "fdcLeftBankStation" );
         this.fdcLeftBankStation.ManualSizing = true;
         this.fdcLeftBankStation.Name = "fdcLeftBankStation";
         this.fdcLeftBankStation.ReadOnlyDelegate = null;
         this.fdcLeftBankStation.SupportsTooltips = false;
         this.fdcLeftBankStation.TooltipAutoPopDelay = 0;
         this.fdcLeftBankStation.UseDropdownButton = false;
         this.fdcLeftBankStation.UseExtraEditButton2 = false;
         // 
         // groupBoxOverbankRoughnessDefinition
         // 
         resources.ApplyResources( this.groupBoxOverbankRoughnessDefinition, "groupBoxOverbankRoughnessDefinition" );
         this.groupBoxOverbankRoughnessDefinition.Controls.Add( this.fdcChannelDarcy );
         this.groupBoxOverbankRoughnessDefinition.Controls.Add( this.fdcRightBankStationDarcy );
         this.groupBoxOverbankRoughnessDefinition.Controls.Add( this.fdcLeftBankStationDarcy );
         this.groupBoxOverbankRoughnessDefinition.Controls.Add( this.fdcChannelHazen );
         this.groupBoxOverbankRoughnessDefinition.Controls.Add( this.fdcRightBankStationHazen );
         this.groupBoxOverbankRoughnessDefinition.Controls.Add( this.fdcLeftBankStationHazen );
         this.groupBoxOverbankRoughnessDefinition.Controls.Add( this.fdcChannelKutters );
         this.groupBoxOverbankRoughnessDefinition.Controls.Add( this.fdcRightBankStationKutters );
         this.groupBoxOverbankRoughnessDefinition.Controls.Add( this.fdcLeftBankStationKutters );
         this.groupBoxOverbankRoughnessDefinition.Controls.Add( this.fdcChannelN );
         this.groupBoxOverbankRoughnessDefinition.Controls.Add( this.fdcRightBankStationN );
         this.groupBoxOverbankRoughnessDefinition.Controls.Add( this.fdcRightBankStation );
         this.groupBoxOverbankRoughnessDefinition.Controls.Add( this.fdcLeftBankStationN );
         this.groupBoxOverbankRoughnessDefinition.Controls.Add( this.fdcLeftBankStation );
         this.groupBoxOverbankRoughnessDefinition.Name = "groupBoxOverbankRoughnessDefinition";
         this.groupBoxOverbankRoughnessDefinition.TabStop = false;
         // 
         // fdcChannelDarcy
         // 
         this.fdcChannelDarcy.ControlWidthPercent = 40;
         this.fdcChannelDarcy.ExpandInputControlOverUnitLabel = true;
         this.fdcChannelDarcy.FieldDefinition = null;
         this.fdcChannelDarcy.FieldDefinitionName = null;
         this.fdcChannelDarcy.InputBackColor = Color.Empty;
         this.fdcChannelDarcy.LabelWidthPercent = 60;
         resources.ApplyResources( this.fdcChannelDarcy, "fdcChannelDarcy" );
         this.fdcChannelDarcy.ManualSizing = true;
         this.fdcChannelDarcy.Name = "fdcChannelDarcy";
         this.fdcChannelDarcy.ReadOnlyDelegate = null;
         this.fdcChannelDarcy.SupportsTooltips = false;
         this.fdcChannelDarcy.TooltipAutoPopDelay = 0;
         this.fdcChannelDarcy.UseDropdownButton = false;
         this.fdcChannelDarcy.UseExtraEditButton2 = false;
         // 
         // fdcRightBankStationDarcy
         // 
         this.fdcRightBankStationDarcy.ControlWidthPercent = 40;
         this.fdcRightBankStationDarcy.ExpandInputControlOverUnitLabel = true;
         this.fdcRightBankStationDarcy.FieldDefinition = null;
         this.fdcRightBankStationDarcy.FieldDefinitionName = null;
         this.fdcRightBankStationDarcy.InputBackColor = Color.Empty;
         this.fdcRightBankStationDarcy.LabelWidthPercent = 60;
         resources.ApplyResources( this.fdcRightBankStationDarcy, "fdcRightBankStationDarcy" );
         this.fdcRightBankStationDarcy.ManualSizing = true;
         this.fdcRightBankStationDarcy.Name = "fdcRightBankStationDarcy";
         this.fdcRightBankStationDarcy.ReadOnlyDelegate = null;
         this.fdcRightBankStationDarcy.SupportsTooltips = false;
         this.fdcRightBankStationDarcy.TooltipAutoPopDelay = 0;
         this.fdcRightBankStationDarcy.UseDropdownButton = false;
         this.fdcRightBankStationDarcy.UseExtraEditButton2 = false;
         // 
         // fdcLeftBankStationDarcy
         // 
         this.fdcLeftBankStationDarcy.ControlWidthPercent = 40;
         this.fdcLeftBankStationDarcy.ExpandInputControlOverUnitLabel = true;
         this.fdcLeftBankStationDarcy.FieldDefinition = null;
         this.fdcLeftBankStationDarcy.FieldDefinitionName = null;
         this.fdcLeftBankStationDarcy.InputBackColor = Color.Empty;
         this.fdcLeftBankStationDarcy.LabelWidthPercent = 60;
         resources.ApplyResources( this.fdcLeftBankStationDarcy, "fdcLeftBankStationDarcy" );
         this.fdcLeftBankStationDarcy.ManualSizing = true;
         this.fdcLeftBankStationDarcy.Name = "fdcLeftBankStationDarcy";
         this.fdcLeftBankStationDarcy.ReadOnlyDelegate = null;
         this.fdcLeftBankStationDarcy.SupportsTooltips = false;
         this.fdcLeftBankStationDarcy.TooltipAutoPopDelay = 0;
         this.fdcLeftBankStationDarcy.UseDropdownButton = false;
         this.fdcLeftBankStationDarcy.UseExtraEditButton2 = false;
         // 
         // fdcChannelHazen
         // 
         this.fdcChannelHazen.ControlWidthPercent = 40;
         this.fdcChannelHazen.ExpandInputControlOverUnitLabel = true;
         this.fdcChannelHazen.FieldDefinition = null;
         this.fdcChannelHazen.FieldDefinitionName = null;
         this.fdcChannelHazen.InputBackColor = Color.Empty;
         this.fdcChannelHazen.LabelWidthPercent = 60;
         resources.ApplyResources( this.fdcChannelHazen, "fdcChannelHazen" );
         this.fdcChannelHazen.ManualSizing = true;
         this.fdcChannelHazen.Name = "fdcChannelHazen";
         this.fdcChannelHazen.ReadOnlyDelegate = null;
         this.fdcChannelHazen.SupportsTooltips = false;
         this.fdcChannelHazen.TooltipAutoPopDelay = 0;
         this.fdcChannelHazen.UseDropdownButton = false;
         this.fdcChannelHazen.UseExtraEditButton2 = false;
         // 
         // fdcRightBankStationHazen
         // 
         this.fdcRightBankStationHazen.ControlWidthPercent = 40;
         this.fdcRightBankStationHazen.ExpandInputControlOverUnitLabel = true;
         this.fdcRightBankStationHazen.FieldDefinition = null;
         this.fdcRightBankStationHazen.FieldDefinitionName = null;
         this.fdcRightBankStationHazen.InputBackColor = Color.Empty;
         this.fdcRightBankStationHazen.LabelWidthPercent = 60;
         resources.ApplyResources( this.fdcRightBankStationHazen, "fdcRightBankStationHazen" );
         this.fdcRightBankStationHazen.ManualSizing = true;
         this.fdcRightBankStationHazen.Name = "fdcRightBankStationHazen";
         this.fdcRightBankStationHazen.ReadOnlyDelegate = null;
         this.fdcRightBankStationHazen.SupportsTooltips = false;
         this.fdcRightBankStationHazen.TooltipAutoPopDelay = 0;
         this.fdcRightBankStationHazen.UseDropdownButton = false;
         this.fdcRightBankStationHazen.UseExtraEditButton2 = false;
         // 
         // fdcLeftBankStationHazen
         // 
         this.fdcLeftBankStationHazen.ControlWidthPercent = 40;
         this.fdcLeftBankStationHazen.ExpandInputControlOverUnitLabel = true;
         this.fdcLeftBankStationHazen.FieldDefinition = null;
         this.fdcLeftBankStationHazen.FieldDefinitionName = null;
         this.fdcLeftBankStationHazen.InputBackColor = Color.Empty;
         this.fdcLeftBankStationHazen.LabelWidthPercent = 60;
         resources.ApplyResources( this.fdcLeftBankStationHazen, "fdcLeftBankStationHazen" );
         this.fdcLeftBankStationHazen.ManualSizing = true;
         this.fdcLeftBankStationHazen.Name = "fdcLeftBankStationHazen";
         this.fdcLeftBankStationHazen.ReadOnlyDelegate = null;
         this.fdcLeftBankStationHazen.SupportsTooltips = false;
         this.fdcLeftBankStationHazen.TooltipAutoPopDelay = 0;
         this.fdcLeftBankStationHazen.UseDropdownButton = false;
         this.fdcLeftBankStationHazen.UseExtraEditButton2 = false;
         // 
         // fdcChannelKutters
         // 
         this.fdcChannelKutters.ControlWidthPercent = 40;
         this.fdcChannelKutters.ExpandInputControlOverUnitLabel = true;
         this.fdcChannelKutters.FieldDefinition = null;
         this.fdcChannelKutters.FieldDefinitionName = null;
         this.fdcChannelKutters.InputBackColor = Color.Empty;
         this.fdcChannelKutters.LabelWidthPercent = 60;
         resources.ApplyResources( this.fdcChannelKutters, "fdcChannelKutters" );
         this.fdcChannelKutters.ManualSizing = true;
         this.fdcChannelKutters.Name = "fdcChannelKutters";
         this.fdcChannelKutters.ReadOnlyDelegate = null;
         this.fdcChannelKutters.SupportsTooltips = false;
         this.fdcChannelKutters.TooltipAutoPopDelay = 0;
         this.fdcChannelKutters.UseDropdownButton = false;
         this.fdcChannelKutters.UseExtraEditButton2 = false;
         // 
         // fdcRightBankStationKutters
         // 
         this.fdcRightBankStationKutters.ControlWidthPercent = 40;
         this.fdcRightBankStationKutters.ExpandInputControlOverUnitLabel = true;
         this.fdcRightBankStationKutters.FieldDefinition = null;
         this.fdcRightBankStationKutters.FieldDefinitionName = null;
         this.fdcRightBankStationKutters.InputBackColor = Color.Empty;
         this.fdcRightBankStationKutters.LabelWidthPercent = 60;
         resources.ApplyResources( this.fdcRightBankStationKutters, "fdcRightBankStationKutters" );
         this.fdcRightBankStationKutters.ManualSizing = true;
         this.fdcRightBankStationKutters.Name = "fdcRightBankStationKutters";
         this.fdcRightBankStationKutters.ReadOnlyDelegate = null;
         this.fdcRightBankStationKutters.SupportsTooltips = false;
         this.fdcRightBankStationKutters.TooltipAutoPopDelay = 0;
         this.fdcRightBankStationKutters.UseDropdownButton = false;
         this.fdcRightBankStationKutters.UseExtraEditButton2 = false;
         // 
         // fdcLeftBankStationKutters
         // 
         this.fdcLeftBankStationKutters.ControlWidthPercent = 40;
         this.fdcLeftBankStationKutters.ExpandInputControlOverUnitLabel = true;
         this.fdcLeftBankStationKutters.FieldDefinition = null;
         this.fdcLeftBankStationKutters.FieldDefinitionName = null;
         this.fdcLeftBankStationKutters.InputBackColor = Color.Empty;
         this.fdcLeftBankStationKutters.LabelWidthPercent = 60;
         resources.ApplyResources( this.fdcLeftBankStationKutters, "fdcLeftBankStationKutters" );
         this.fdcLeftBankStationKutters.ManualSizing = true;
         this.fdcLeftBankStationKutters.Name = "fdcLeftBankStationKutters";
         this.fdcLeftBankStationKutters.ReadOnlyDelegate = null;
         this.fdcLeftBankStationKutters.SupportsTooltips = false;
         this.fdcLeftBankStationKutters.TooltipAutoPopDelay = 0;
         this.fdcLeftBankStationKutters.UseDropdownButton = false;
         this.fdcLeftBankStationKutters.UseExtraEditButton2 = false;
         // 
         // fdcChannelN
         // 
         this.fdcChannelN.ControlWidthPercent = 40;
         this.fdcChannelN.ExpandInputControlOverUnitLabel = true;
         this.fdcChannelN.FieldDefinition = null;
         this.fdcChannelN.FieldDefinitionName = null;
         this.fdcChannelN.InputBackColor = Color.Empty;
         this.fdcChannelN.LabelWidthPercent = 60;
         resources.ApplyResources( this.fdcChannelN, "fdcChannelN" );
         this.fdcChannelN.ManualSizing = true;
         this.fdcChannelN.Name = "fdcChannelN";
         this.fdcChannelN.ReadOnlyDelegate = null;
         this.fdcChannelN.SupportsTooltips = false;
         this.fdcChannelN.TooltipAutoPopDelay = 0;
         this.fdcChannelN.UseDropdownButton = false;
         this.fdcChannelN.UseExtraEditButton2 = false;
         // 
         // fdcRightBankStationN
         // 
         this.fdcRightBankStationN.ControlWidthPercent = 40;
         this.fdcRightBankStationN.ExpandInputControlOverUnitLabel = true;
         this.fdcRightBankStationN.FieldDefinition = null;
         this.fdcRightBankStationN.FieldDefinitionName = null;
         this.fdcRightBankStationN.InputBackColor = Color.Empty;
         this.fdcRightBankStationN.LabelWidthPercent = 60;
         resources.ApplyResources( this.fdcRightBankStationN, "fdcRightBankStationN" );
         this.fdcRightBankStationN.ManualSizing = true;
         this.fdcRightBankStationN.Name = "fdcRightBankStationN";
         this.fdcRightBankStationN.ReadOnlyDelegate = null;
         this.fdcRightBankStationN.SupportsTooltips = false;
         this.fdcRightBankStationN.TooltipAutoPopDelay = 0;
         this.fdcRightBankStationN.UseDropdownButton = false;
         this.fdcRightBankStationN.UseExtraEditButton2 = false;
         // 
         // fdcRightBankStation
         // 
         this.fdcRightBankStation.ControlWidthPercent = 40;
         this.fdcRightBankStation.ExpandInputControlOverUnitLabel = true;
         this.fdcRightBankStation.FieldDefinition = null;
         this.fdcRightBankStation.FieldDefinitionName = null;
         this.fdcRightBankStation.InputBackColor = Color.Empty;
         this.fdcRightBankStation.LabelWidthPercent = 60;
         resources.ApplyResources( this.fdcRightBankStation, "fdcRightBankStation" );
         this.fdcRightBankStation.ManualSizing = true;
         this.fdcRightBankStation.Name = "fdcRightBankStation";
         this.fdcRightBankStation.ReadOnlyDelegate = null;
         this.fdcRightBankStation.SupportsTooltips = false;
         this.fdcRightBankStation.TooltipAutoPopDelay = 0;
         this.fdcRightBankStation.UseDropdownButton = false;
         this.fdcRightBankStation.UseExtraEditButton2 = false;
         // 
         // fdcLeftBankStationN
         // 
         this.fdcLeftBankStationN.ControlWidthPercent = 40;
         this.fdcLeftBankStationN.ExpandInputControlOverUnitLabel = true;
         this.fdcLeftBankStationN.FieldDefinition = null;
         this.fdcLeftBankStationN.FieldDefinitionName = null;
         this.fdcLeftBankStationN.InputBackColor = Color.Empty;
         this.fdcLeftBankStationN.LabelWidthPercent = 60;
         resources.ApplyResources( this.fdcLeftBankStationN, "fdcLeftBankStationN" );
         this.fdcLeftBankStationN.ManualSizing = true;
         this.fdcLeftBankStationN.Name = "fdcLeftBankStationN";
         this.fdcLeftBankStationN.ReadOnlyDelegate = null;
         this.fdcLeftBankStationN.SupportsTooltips = false;
         this.fdcLeftBankStationN.TooltipAutoPopDelay = 0;
         this.fdcLeftBankStationN.UseDropdownButton = false;
         this.fdcLeftBankStationN.UseExtraEditButton2 = false;
         // 
         // buttonDummy
         // 
         resources.ApplyResources( this.buttonDummy, "buttonDummy" );
         this.buttonDummy.Name = "buttonDummy";
         this.buttonDummy.UseVisualStyleBackColor = true;
         // 
         // IrregularSectionOverbankControl
         // 
         this.Controls.Add( this.groupBoxOverbankRoughnessDefinition );
         this.Controls.Add( this.buttonDummy );
         this.Name = "IrregularSectionOverbankControl";
         resources.ApplyResources( this, "$this" );
         this.groupBoxOverbankRoughnessDefinition.ResumeLayout( false );
         this.ResumeLayout( false );
      }

      #endregion Component Designer generated code
   }
}
