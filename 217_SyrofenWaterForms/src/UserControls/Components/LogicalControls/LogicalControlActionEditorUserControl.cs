/*
 * Edits the action attached to a logical control: a field-definition input at the top picks an
 * action by ID, and an embedded action editor below shows and edits that action. The model's
 * action field value drives the editor model's element ID and position. RefreshUserControl syncs
 * them, then RefreshBoundControls redraws both child controls. Changes also flow the other way: a
 * combo selection, a new simple or composite action, or a pick from the find dialog writes the ID
 * into the field, commits both models, refreshes and raises SummaryRefreshed. The flags
 * m_boolRefreshing and m_boolItemsModifiedOnly keep model events raised during these steps from
 * refreshing again.
 */
using System;
using System.ComponentModel;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Library;
using System.Drawing;

namespace Syrofen.Water.Forms.UserControls.Components.LogicalControls
{
   public class LogicalControlActionEditorUserControl : SyrofenUserControl
   {
      #region Constructor

      public LogicalControlActionEditorUserControl()
      {
         InitializeComponent();
      }

      #endregion

      #region Public Methods

      /// <summary>
      /// Commits only the embedded editor. Callers that changed the action field also commit
      /// ControlListViewEditorModel themselves.
      /// </summary>
      public void Commit()
      {
         controlActionEditorUserControl.Commit();
      }

      /// <summary>
      /// Syncs the editor model to the field. An int ID is reloaded through UpdateElementID when it
      /// differs from ElementId or when the model has no position (-1). Any null or non-int value
      /// clears the position to -1. Example: value 7 with ElementId 7 and Position 2 leaves the
      /// model as is. A null value sets Position -1, so the extra edit buttons are disabled,
      /// because they are enabled only for Position &gt; -1.
      /// </summary>
      public override void RefreshUserControl()
      {
         object value = fieldDefinitionControlAction.FieldDefinition.Value;

         if (value != null && value is int)
         {
            if ((((LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel)).ElementId != (int)value) || (LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.Position == -1))
            {
               LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.UpdateElementID((int)value);
            }
         }
         else
         {
            LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.Position = -1;
         }

         SetExtraEditEnableStatus(LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.Position > -1);

         RefreshBoundControls();
      }

      public void SetExtraEditEnableStatus(bool enabled)
      {
         controlActionEditorUserControl.SetExtraEditEnableStatus(enabled);
      }

      #endregion

      #region Control Proprties

      /// <summary>
      /// In the designer, or before the child exists, reads return false and writes are dropped, so
      /// design-time property handling never reaches the embedded editor.
      /// </summary>
      public bool RefreshCollection
      {
         get
         {
            if (DesignMode || controlActionEditorUserControl == null) return false;
            return controlActionEditorUserControl.RefreshCollection;
         }
         set
         {
            if (!DesignMode && controlActionEditorUserControl != null)
               controlActionEditorUserControl.RefreshCollection = value;
         }
      }

      #endregion

      #region Event Handling

      #region Public

      /// <summary>
      /// Raised after this control commits a changed action, and when the embedded editor reports a
      /// refreshed summary or changed items.
      /// </summary>
      public event EventHandler SummaryRefreshed;

      #endregion

      #region Protected

      /// <summary>
      /// The read-only delegate is set before the field definition is bound, so the field can ask
      /// it as soon as it has a definition.
      /// </summary>
      protected override void InitializeBindings()
      {
         fieldDefinitionControlAction.ReadOnlyDelegate = ControlActionReadOnly;

         fieldDefinitionControlAction.FieldDefinition = LogicalControlActionEditorUserControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed(LogicalControlActionEditorUserControlModel.ActionFieldName);

         // Both buttons share one 12x12 list. Index 0 is the find icon and index 1 is
         // select-by-element. Each Icon is rescaled to 12x12 to match the list's ImageSize.
         ImageList lstMenu = new ImageList();
         lstMenu.ImageSize = new Size(12, 12);
         lstMenu.Images.Add(new Icon((Icon)GraphicResourceManager.Current["find12"], new Size(12, 12)));
         lstMenu.Images.Add(new Icon((Icon)GraphicResourceManager.Current["selectbyelement12"], new Size(12, 12)));

         fieldDefinitionControlAction.ExtraEditButton.Text = string.Empty;
         fieldDefinitionControlAction.ExtraEditButton.FlatStyle = FlatStyle.Standard;
         fieldDefinitionControlAction.ExtraEditButton.ImageList = lstMenu;
         fieldDefinitionControlAction.ExtraEditButton.ImageIndex = 1;
         fieldDefinitionControlAction.ExtraEditButton.ImageAlign = ContentAlignment.MiddleCenter;

         fieldDefinitionControlAction.ExtraEditButton2.Text = string.Empty;
         fieldDefinitionControlAction.ExtraEditButton2.FlatStyle = FlatStyle.Standard;
         fieldDefinitionControlAction.ExtraEditButton2.ImageList = lstMenu;
         fieldDefinitionControlAction.ExtraEditButton2.ImageIndex = 0;
         fieldDefinitionControlAction.ExtraEditButton2.ImageAlign = ContentAlignment.MiddleCenter;

         // Must follow the binding above, since the tooltips read labels from FieldDefinition.
         SetToolTip(fieldDefinitionControlAction);

         controlActionEditorUserControl.LoadUserControl(LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel);

         // Hands over the field's width and the positions of its input, extra button and dropdown
         // button, so the embedded editor can line its own inputs up under them. This happens
         // after LoadUserControl has given it its model.
         controlActionEditorUserControl.AdjustInputControls(fieldDefinitionControlAction.Width, 
            fieldDefinitionControlAction.ActiveInputControl.Left, 
            fieldDefinitionControlAction.ActiveInputControl.Width,
            fieldDefinitionControlAction.ExtraEditButton.Left,
            fieldDefinitionControlAction.DropdownButton.Left);
      }

      /// <summary>
      /// DisposeEvents removes these same two handlers.
      /// </summary>
      protected override void InitializeEvents()
      {
         LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.ItemsChanged += new ItemsChangedEventHandler(ControlActionEditorModel_ItemsChanged);
         LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.PositionChanged += new PositionChangeHandler(ControlActionEditorModel_PositionChanged);
      }

      protected override void DisposeEvents()
      {
         // Handlers are unhooked only while the model is not disposed, since the event sources are
         // reached through its nested models.
         if (!LogicalControlActionEditorUserControlModel.IsDisposed)
         {
            LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.ItemsChanged -= new ItemsChangedEventHandler(ControlActionEditorModel_ItemsChanged);
            LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.PositionChanged -= new PositionChangeHandler(ControlActionEditorModel_PositionChanged);
         }
      }

      protected override void InitializeText()
      {
         base.InitializeText();
      }

      protected override void InitializeVisually()
      {
         base.InitializeVisually();
      }

      /// <summary>
      /// Order matters: the field redraws first, then the editor updates for the current position,
      /// then it refreshes itself.
      /// </summary>
      protected override void RefreshBoundControls()
      {
         fieldDefinitionControlAction.RefreshControls();
         controlActionEditorUserControl.UpdateUI(new PositionEventArgs(LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.Position));
         controlActionEditorUserControl.RefreshUserControl();
      }

      #endregion

      #region private

      /// <summary>
      /// The input, field label and unit label all show the field's label. The second button gets
      /// the third command's label, which is the same find command the drop-down menu lists last.
      /// </summary>
      private void SetToolTip(FieldDefinitionControl control)
      {
         toolTipAction.SetToolTip(control.ActiveInputControl, control.FieldDefinition.Label);
         toolTipAction.SetToolTip(control.FieldLabel, control.FieldDefinition.Label);
         toolTipAction.SetToolTip(control.UnitLabel, control.FieldDefinition.Label);

         if (control.FieldDefinition.ExtraEditCommands.Count > 0)
         {
            toolTipAction.SetToolTip(control.ExtraEditButton, control.FieldDefinition.ExtraEditCommands[0].Label);
            toolTipAction.SetToolTip(control.ExtraEditButton2, control.FieldDefinition.ExtraEditCommands[2].Label);
         }
      }

      private void OnSummaryRefreshed()
      {
         OnSummaryRefreshed(true);
      }

      private void OnSummaryRefreshed(bool commit)
      {
         if (SummaryRefreshed != null)
            SummaryRefreshed(this, EventArgs.Empty);
      }


      /// <summary>
      /// Typed view of the base UserControlModel; it is null when the model is of another type.
      /// </summary>
      private LogicalControlActionEditorUserControlModel LogicalControlActionEditorUserControlModel
      {
         get { return UserControlModel as LogicalControlActionEditorUserControlModel; }
      }

      private bool m_boolRefreshing = false;
      /// <summary>
      /// While m_boolItemsModifiedOnly is set by an add or find step, every change except a reset
      /// is ignored, because that step refreshes on its own afterwards. m_boolRefreshing and the
      /// child's IsRefreshing stop reentry when a refresh raises more item events. Added items
      /// first re-sync the model from the field; resets and removals only redraw.
      /// </summary>
      private void ControlActionEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         if ((e.ItemChangeType != ItemChangeType.ItemsReset) && (m_boolItemsModifiedOnly)) return;

         if (!m_boolRefreshing && !controlActionEditorUserControl.IsRefreshing)
         {
            m_boolRefreshing = true;
            try
            {
               if ((e.ItemChangeType == ItemChangeType.ItemsAdded) || ((e.ItemChangeType == ItemChangeType.ItemsModified) && (!m_boolItemsModifiedOnly)))
               {
                  RefreshUserControl();
                  controlActionEditorUserControl.UpdateUI(new PositionEventArgs(LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.Position));
               }

               RefreshBoundControls();
            }
            finally { m_boolRefreshing = false; }
         }
      }

      /// <summary>
      /// Keeps the embedded editor and its extra buttons enabled exactly when this control is.
      /// </summary>
      private void LogicalControlActionEditorUserControl_EnabledChanged(object sender, EventArgs e)
      {
         controlActionEditorUserControl.Enabled = this.Enabled;
         controlActionEditorUserControl.SetExtraEditEnableStatus(this.Enabled);
      }

      private void controlActionEditorUserControl_SummaryRefreshed(object sender, EventArgs e)
      {
         fieldDefinitionControlAction.RefreshControls();
         OnSummaryRefreshed();
      }

      /// <summary>
      /// Both models are committed first so the newly selected ID is stored. RefreshCollection is
      /// true only around RefreshUserControl, so the embedded editor reloads its collection for
      /// this one refresh.
      /// </summary>
      private void fieldDefinitionControlAction_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
      {
         controlActionEditorUserControl.Commit();
         LogicalControlActionEditorUserControlModel.ControlListViewEditorModel.Commit();

         RefreshCollection = true;
         RefreshUserControl();
         RefreshCollection = false;

         OnSummaryRefreshed();
      }

      private void controlActionEditorUserControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         RefreshBoundControls();
         OnSummaryRefreshed();
      }

      /// <summary>
      /// AddSimpleAction returns the new action's ID, which becomes the field value. The flag keeps
      /// the ItemsChanged handler from refreshing mid-step, and the finally block clears it even if
      /// the add throws. The field model is committed before the editor.
      /// </summary>
      private void fieldDefinitionControlAction_ExtraEditCommandExecuted(object sender, EventArgs e)
      {
         m_boolItemsModifiedOnly = true;

         try
         {
            fieldDefinitionControlAction.FieldDefinition.Value = controlActionEditorUserControl.AddSimpleAction();
            LogicalControlActionEditorUserControlModel.ControlListViewEditorModel.Commit();
            controlActionEditorUserControl.Commit();
            RefreshBoundControls();
            OnSummaryRefreshed();
         }
         finally
         {
            m_boolItemsModifiedOnly = false;
         }
      }

      /// <summary>
      /// Same steps as the simple-action handler, but it adds a composite action. It is reached
      /// from the drop-down menu.
      /// </summary>
      private void ExtraEditButton2_Click(object sender, EventArgs e)
      {
         m_boolItemsModifiedOnly = true;

         try
         {
            fieldDefinitionControlAction.FieldDefinition.Value = controlActionEditorUserControl.AddCompositeAction();
            LogicalControlActionEditorUserControlModel.ControlListViewEditorModel.Commit();
            controlActionEditorUserControl.Commit();
            RefreshBoundControls();
            OnSummaryRefreshed();
         }
         finally
         {
            m_boolItemsModifiedOnly = false;
         }
      }

      private bool m_boolRefreshingElseAction = false;
      /// <summary>
      /// The guard is set only for else actions. ControlActionReadOnly may then set Position to -1,
      /// and any PositionChanged raised while the flag is set returns at once.
      /// </summary>
      private void ControlActionEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
      {
         if (m_boolRefreshingElseAction) return;

         m_boolRefreshingElseAction = LogicalControlActionEditorUserControlModel.IsElseAction;

         try
         {
            // A full re-sync happens only when this position change arrives during an item-change
            // refresh.
            if (m_boolRefreshing)
               RefreshUserControl();

            // Null and 0 are passed only to fit the delegate shape used by the field control.
            Enabled = !ControlActionReadOnly(null, 0);
            controlActionEditorUserControl.SetExtraEditEnableStatus(Enabled);
         }
         finally
         {
            m_boolRefreshingElseAction = false;
         }
      }

      /// <summary>
      /// Only an else action can be read-only, and only when the logical type's LogicalType_HasElse
      /// field is false. In that case it also clears the editor position to -1 as a side effect, so
      /// asking the question changes the model.
      /// </summary>
      private bool ControlActionReadOnly(IFieldDefinition fd, int id)
      {
         if (LogicalControlActionEditorUserControlModel.IsElseAction)
         {
            IBindingFieldDefinition ifd = LogicalControlActionEditorUserControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed("LogicalType_HasElse");

            if ((bool)ifd.Value)
            {
               return false;
            }
            else
            {
               LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.Position = -1;
               return true;
            }
         }

         return false;
      }

      /// <summary>
      /// Set by the add and find steps so that ItemsChanged ignores non-reset changes until they
      /// finish.
      /// </summary>
      bool m_boolItemsModifiedOnly = false;
      /// <summary>
      /// Builds the menu with simple add, composite add, a separator, then find. It reads commands
      /// 0, 1 and 2, so the field definition needs at least three ExtraEditCommands. The first
      /// item's tag is the command; the later ones are tagged with the field definition.
      /// </summary>
      private void fieldDefinitionControlAction_DropDownMenuRequested(object aobject, ListViewControlMenuEventArgs e)
      {
         IFieldDefinition fd = (IFieldDefinition)aobject;

         TaggedMenuItem tmi = new TaggedMenuItem(fd.ExtraEditCommands[0].Label, new EventHandler(this.fieldDefinitionControlAction_ExtraEditCommandExecuted));
         tmi.Tag = fd.ExtraEditCommands[0];
         e.ContextMenu.MenuItems.Add(tmi);

         tmi = new TaggedMenuItem(fd.ExtraEditCommands[1].Label, new EventHandler(this.ExtraEditButton2_Click));
         tmi.Tag = fd;
         e.ContextMenu.MenuItems.Add(tmi);

         tmi = new TaggedMenuItem("-");
         e.ContextMenu.MenuItems.Add(tmi);

         tmi = new TaggedMenuItem(fd.ExtraEditCommands[2].Label, new EventHandler(this.HandleFindAction));
         tmi.Tag = fd;
         e.ContextMenu.MenuItems.Add(tmi);
      }

      /// <summary>
      /// Opens the find dialog modally. Only on OK does it commit pending edits, store the selected
      /// action ID, commit both models, redraw and raise SummaryRefreshed. The dialog is disposed
      /// in the finally block whether it was cancelled or an error was thrown.
      /// </summary>
      private void HandleFindAction(object aobject, EventArgs e)
      {
         FindControlActionFormModel fcafm = LogicalControlActionEditorUserControlModel.NewFindControlActionFormModel();

         Water.Forms.Forms.Components.LogicalControls.FindControlActionForm fcaf = new Water.Forms.Forms.Components.LogicalControls.FindControlActionForm(fcafm);

         try
         {
            if (FormLibrary.ShowDialog(fcaf, this, false) == DialogResult.OK)
            {
               Commit();
               fieldDefinitionControlAction.FieldDefinition.Value = fcafm.SelectedActionID;
               LogicalControlActionEditorUserControlModel.ControlListViewEditorModel.Commit();
               controlActionEditorUserControl.Commit();
               RefreshBoundControls();
               OnSummaryRefreshed();
            }
         }
         finally
         {
            fcaf.Dispose();
         }
      }

      #endregion

      #endregion

      #region Component Designer generated code

      private IContainer components;
      private FieldDefinitionControl fieldDefinitionControlAction;
      private ControlActionEditorUserControl controlActionEditorUserControl;
      private ToolTip toolTipAction;

      /// <summary>
      /// Disposing the components container also disposes the tooltip created with it.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Gives the field an 18/82 label-to-input split and places the editor just below it. The
      /// child events are wired here to the handlers above.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new Container();
         this.fieldDefinitionControlAction = new FieldDefinitionControl();
         this.controlActionEditorUserControl = new ControlActionEditorUserControl();
         this.toolTipAction = new ToolTip(this.components);
         this.SuspendLayout();
         // 
         // fieldDefinitionControlAction
         // 
         this.fieldDefinitionControlAction.ControlWidthPercent = 82;
         this.fieldDefinitionControlAction.FieldDefinition = null;
         this.fieldDefinitionControlAction.FieldDefinitionName = null;
         this.fieldDefinitionControlAction.InputBackColor = Color.Empty;
         this.fieldDefinitionControlAction.LabelWidthPercent = 18;
         this.fieldDefinitionControlAction.Location = new Point(6, 0);
         this.fieldDefinitionControlAction.ManualSizing = true;
         this.fieldDefinitionControlAction.Name = "fieldDefinitionControlAction";
         this.fieldDefinitionControlAction.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlAction, false);
         this.fieldDefinitionControlAction.Size = new Size(255, 22);
         this.fieldDefinitionControlAction.StandardCheckBox = false;
         this.fieldDefinitionControlAction.SupportsTooltips = false;
         this.fieldDefinitionControlAction.TabIndex = 2;
         this.fieldDefinitionControlAction.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlAction.UnitWidth = 0;
         this.fieldDefinitionControlAction.UseDropdownButton = true;
         this.fieldDefinitionControlAction.UseExtraEditButton2 = true;
         this.fieldDefinitionControlAction.ComboSelectionCommitted += new ComboSelectionCommittedHandler(this.fieldDefinitionControlAction_ComboSelectionCommitted);
         this.fieldDefinitionControlAction.ExtraEditCommandExecuted += new EventHandler(this.fieldDefinitionControlAction_ExtraEditCommandExecuted);
         this.fieldDefinitionControlAction.ExtraEdit2CommandExecuted += new EventHandler(this.HandleFindAction);
         this.fieldDefinitionControlAction.DropDownMenuRequested += new ListViewControlMenuRequestedHandler(this.fieldDefinitionControlAction_DropDownMenuRequested);
         // 
         // controlActionEditorUserControl
         // 
         this.controlActionEditorUserControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
         this.controlActionEditorUserControl.SyrofenContainerControlModel = null;
         this.controlActionEditorUserControl.Location = new Point(0, 21);
         this.controlActionEditorUserControl.Name = "controlActionEditorUserControl";
         this.controlActionEditorUserControl.Size = new Size(422, 109);
         this.controlActionEditorUserControl.TabIndex = 3;
         this.controlActionEditorUserControl.SummaryRefreshed += new EventHandler(this.controlActionEditorUserControl_SummaryRefreshed);
         this.controlActionEditorUserControl.ItemsChanged += new ItemsChangedEventHandler(this.controlActionEditorUserControl_ItemsChanged);
         // 
         // toolTipAction
         // 
         this.toolTipAction.AutoPopDelay = 8000;
         this.toolTipAction.InitialDelay = 100;
         this.toolTipAction.IsBalloon = true;
         this.toolTipAction.ReshowDelay = 100;
         this.toolTipAction.ShowAlways = true;
         this.toolTipAction.StripAmpersands = true;
         this.toolTipAction.UseAnimation = false;
         this.toolTipAction.UseFading = false;
         // 
         // LogicalControlActionEditorUserControl
         // 
         this.AutoScaleDimensions = new SizeF(6F, 13F);
         this.AutoScaleMode = AutoScaleMode.Font;
         this.Controls.Add(this.fieldDefinitionControlAction);
         this.Controls.Add(this.controlActionEditorUserControl);
         this.Name = "LogicalControlActionEditorUserControl";
         this.Size = new Size(425, 135);
         this.EnabledChanged += new EventHandler(this.LogicalControlActionEditorUserControl_EnabledChanged);
         this.ResumeLayout(false);
      }

      #endregion
   }
}
