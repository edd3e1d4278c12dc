/*
 * Hosts a storm-event editor that binds six named parameter fields to an editor model and shows
 * the resulting intensity table in a nested IDF table control. InitializeBindings refreshes the
 * model to the stored event ID, binds each field by name, subscribes to field value changes, runs
 * a full refresh and loads the table. Field edits and model item edits queue RefreshBoundControls
 * through BeginInvoke. That method redraws every field control and then calls Compute, which
 * recomputes through the model, reloads the table and raises a graph refresh. A Refreshing flag
 * stops nested refreshes, and DisposeEvents removes the same handlers that InitializeBindings and
 * InitializeEvents add.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Components.StormEvents
{
    /// <summary>
    /// The model this control works through is the base class's UserControlModel cast to
    /// FloodEstimationHandbookUKUserControlModel, so the base must be given that model type or
    /// every model access throws InvalidCastException.
    /// </summary>
    public class FloodEstimationUKUserControl : IDFStormEventUserControlBase
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the six parameter fields, and the binding, unbinding and refresh loops all walk
        /// its Controls collection. A field control added outside this box or the user control's
        /// own Controls is never subscribed or refreshed.
        /// </summary>
        private GroupBox groupBoxFloodEstimation;
        private FieldDefinitionControl fieldDefinitionControld3;
        private FieldDefinitionControl fieldDefinitionControld1;
        private FieldDefinitionControl fieldDefinitionControlC;
        private FieldDefinitionControl fieldDefinitionControld2;
        private FieldDefinitionControl fieldDefinitionControlf;
        private FieldDefinitionControl fieldDefinitionControle;
        /// <summary>
        /// Supplies ActiveIDFCollection and the table editor models. Its UIRefreshed,
        /// ReturnEventAdded and ReturnEventRemoved events are wired in InitializeComponent.
        /// </summary>
        private IDFTableUserControl idfTableUserControl;

        public FloodEstimationUKUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Performs all calculations in the entire StormEvents child-Interface (Computes Storm Intensity data).
        /// In plain language, this function is called whenever a calculation needs to occur, after which the 
        /// appropriate control on this user control gets refreshed
        /// </summary>
        public override void Compute()
        {
            // Before the control is loaded nothing is computed, so calls made during construction
            // or before bindings exist are ignored.
            if (IsLoaded)
            {
                // The model recomputes from the current parameters and returns the collection that
                // is handed to the graph below.
                IIDFCollectionFieldListManager igaugeReturnEvents = FloodEstimationUKControlModel.Compute();

                // The table is reloaded only after Compute so that it shows the freshly computed
                // values.
                idfTableUserControl.ReLoadUserControl(FloodEstimationUKControlModel.IDFTableReadOnlyUserControlModel);

                // The unit indices tell graph listeners that durations are in hours and
                // intensities in millimetres per hour.
                OnGraphRefreshed(igaugeReturnEvents, 
                    UnitConversionManager.UnitIndex.Hours,
                    UnitConversionManager.UnitIndex.MilliMetersPerHour);
            }
        }

        /// <summary>
        /// Sets the model to the StormEvent determined by the current selection on the storm event 
        /// list and refreshes all value controls and other user controls that are contained in or
        /// derived from this user control.
        /// </summary>
        /// <param name="id">The ID of the storm events to b current on the model. This value
        /// comes from the storm event list element, and should only be retrieved from it.
        /// </param>
        public override void Refresh(int id)
        {
            // ForceFullRefresh selects FullRefresh, which also receives CommitData, while a normal
            // call uses the lighter Refresh. When the control is not loaded neither runs.
            if (ForceFullRefresh && IsLoaded)
            {
                FloodEstimationUKControlModel.FullRefresh(id, CommitData);
            }
            else if (IsLoaded)
            {
                FloodEstimationUKControlModel.Refresh(id);
            }
            // The ID is stored even when the control is not loaded, so InitializeBindings later
            // refreshes the model to it. RefreshBoundControls returns at once in that case.
            StormEventGroupID = id;
            RefreshBoundControls();
        }

        /// <summary>
        /// If the Commit Data property is set to false, there is no effort to commit data that
        /// could have been changed as a result of user action. If it is is set to true,
        /// data is comitted through the control model
        /// </summary>
        public override void Commit()
        {
            // With CommitData false, user edits are left uncommitted in the model.
            if (CommitData)
            {
                FloodEstimationUKControlModel.Commit();
            }
        }

        /// <summary>
        /// Gets the active collection of Intensity Duration Frequency (IDF) Curve data
        /// </summary>
        public override IIDFCollectionFieldListManager ActiveIDFCollection
        {
            get { return idfTableUserControl.ActiveIDFCollection; }
        }

        /// <summary>
        /// Gets the editor model for the table in this user control
        /// </summary>
        public override ITableEditorModel ActiveTableEditorModel
        {
            get { return idfTableUserControl.ActiveTableEditorModel; }
        }

        /// <summary>
        /// Gets a table editor model that represents the editable UI elements
        /// in this control. For this particular class, returns the same as
        /// ActiveTableEditorModel
        /// </summary>
        public override ITableEditorModel ActiveInputTableModel
        {
            // The editable input table and the active table are the same model here.
            get { return ActiveTableEditorModel; }
        }

        /// <summary>
        /// Takes all of the controls on this interface and sets their 
        /// datasource models based on what the FloodEstimationHandbok
        /// Editor Model can supply. 
        /// </summary>
        protected override void InitializeBindings()
        {
            // The model is refreshed to the stored event first, so FEHEditorModel holds that
            // event's values before field definitions are taken from it.
            FloodEstimationUKControlModel.Refresh(StormEventGroupID);

            // The subscription loops below dereference FieldDefinition on every
            // FieldDefinitionControl in the group box, so each of the six controls must be bound
            // here before they run.
            fieldDefinitionControlC.FieldDefinition = FloodEstimationUKControlModel.FEHEditorModel.BindingFieldDefinitionNamed("FloodEstimationHandbookUKType_C");
            fieldDefinitionControld1.FieldDefinition = FloodEstimationUKControlModel.FEHEditorModel.BindingFieldDefinitionNamed("FloodEstimationHandbookUKType_d1");
            fieldDefinitionControld2.FieldDefinition = FloodEstimationUKControlModel.FEHEditorModel.BindingFieldDefinitionNamed("FloodEstimationHandbookUKType_d2");
            fieldDefinitionControld3.FieldDefinition = FloodEstimationUKControlModel.FEHEditorModel.BindingFieldDefinitionNamed("FloodEstimationHandbookUKType_d3");
            fieldDefinitionControle.FieldDefinition = FloodEstimationUKControlModel.FEHEditorModel.BindingFieldDefinitionNamed("FloodEstimationHandbookUKType_e");
            fieldDefinitionControlf.FieldDefinition = FloodEstimationUKControlModel.FEHEditorModel.BindingFieldDefinitionNamed("FloodEstimationHandbookUKType_f");

            // Each field's ValueSet event is routed to FEHUserControl_ValueSet, which queues a
            // refresh. The second loop covers field controls placed directly on the user control.
            for (int i = 0; i < groupBoxFloodEstimation.Controls.Count; i++)
            {
                if (groupBoxFloodEstimation.Controls[i] is FieldDefinitionControl)
                {
                    ((FieldDefinitionControl)groupBoxFloodEstimation.Controls[i]).FieldDefinition.ValueSet +=
                        new EventHandler(FEHUserControl_ValueSet);
                }
            }

            for (int i = 0; i < Controls.Count; i++)
            {
                if (Controls[i] is FieldDefinitionControl)
                {
                    ((FieldDefinitionControl)Controls[i]).FieldDefinition.ValueSet +=
                        new EventHandler(FEHUserControl_ValueSet);
                }
            }

            // The full refresh runs after the fields are bound and subscribed, and the table is
            // loaded last with the model's read-only table model.
            FloodEstimationUKControlModel.FullRefresh(StormEventGroupID, CommitData);
            idfTableUserControl.LoadUserControl(FloodEstimationUKControlModel.IDFTableReadOnlyUserControlModel);
        }

        /// <summary>
        /// Initializes events in the user control. For this class, only initializes events
        /// on the FloodEstimationHandbookUKEditorModel. Other elements of the UI may 
        /// subscribe to their own events.
        /// </summary>
        protected override void InitializeEvents()
        {
            // These subscriptions are removed in DisposeEvents. Removing with a new delegate works
            // because delegates compare equal by target and method.
            FloodEstimationUKControlModel.FEHEditorModel.ItemsChanged +=
                new ItemsChangedEventHandler(FEHEditorModel_ItemsChanged);

            FloodEstimationUKControlModel.FEHEditorModel.FormatChanged +=
                new FormatChangeHandler(FEHnEditorModel_FormatChanged);
        }

        protected override void InitializeText()
        {
            // The caption is looked up by the group box's Name, which replaces the bracketed
            // designer placeholder text.
            groupBoxFloodEstimation.Text = TextManager.Current[groupBoxFloodEstimation.Name];
        }

        /// <summary>
        /// Disposes events for this user control. In this class, disposes events for the 
        /// FloodEstimationHandboodUKEditorModel and unbinds field value event handlers
        /// </summary>
        protected override void DisposeEvents()
        {
            // This mirrors the subscription loops in InitializeBindings and must run while each
            // control's FieldDefinition is still assigned.
            for (int i = 0; i < groupBoxFloodEstimation.Controls.Count; i++)
            {
                if (groupBoxFloodEstimation.Controls[i] is FieldDefinitionControl)
                {
                    ((FieldDefinitionControl)groupBoxFloodEstimation.Controls[i]).FieldDefinition.ValueSet -=
                        new EventHandler(FEHUserControl_ValueSet);
                }
            }

            for (int i = 0; i < Controls.Count; i++)
            {
                if (Controls[i] is FieldDefinitionControl)
                {
                    ((FieldDefinitionControl)Controls[i]).FieldDefinition.ValueSet -=
                        new EventHandler(FEHUserControl_ValueSet);
                }
            }

            FloodEstimationUKControlModel.FEHEditorModel.ItemsChanged -=
                new ItemsChangedEventHandler(FEHEditorModel_ItemsChanged);

            FloodEstimationUKControlModel.FEHEditorModel.FormatChanged -=
                new FormatChangeHandler(FEHnEditorModel_FormatChanged);
        }

        /// <summary>
        /// Refreshes all of the bounds controls. Each Field Definition control in the 
        /// groupBoxFloodEstimation and the user control itself calls its own method
        /// to update with new data from the Flood Estimation Handbook Editor Model
        /// </summary>
        protected override void RefreshBoundControls()
        {
            // Field controls are not bound before loading, so refreshing them then is skipped.
            if (!IsLoaded)
            {
                return;
            }

            // Refreshing blocks re-entry. FormatChanged calls this method synchronously, so a
            // nested call made while a refresh is running returns at once. The finally block
            // clears the flag even if Compute throws.
            if (!Refreshing)
            {
                Refreshing = true;
                try
                {
                    for (int i = 0; i < groupBoxFloodEstimation.Controls.Count; i++)
                    {
                        if (groupBoxFloodEstimation.Controls[i] is FieldDefinitionControl)
                        {
                            // A failure in one field control is traced at Informational level and
                            // does not stop the others from refreshing.
                            try
                            {
                                ((FieldDefinitionControl)groupBoxFloodEstimation.Controls[i]).RefreshControls();
                            }
                            catch (Exception e)
                            {
                                TraceLibrary.WriteLine(HmTraceLevel.Informational, this, "RefreshBoundControls", e);
                            }
                        }
                    }

                    for (int i = 0; i < Controls.Count; i++)
                    {
                        if (Controls[i] is FieldDefinitionControl)
                        {
                            try
                            {
                                ((FieldDefinitionControl)Controls[i]).RefreshControls();
                            }
                            catch (Exception e)
                            {
                                TraceLibrary.WriteLine(HmTraceLevel.Informational, this, "RefreshBoundControls", e);
                            }
                        }
                    }

                    // Compute runs after all fields are redrawn, so the table and graph follow the
                    // values just displayed.
                    Compute();
                }
                finally
                {
                    Refreshing = false;
                }
            }
        }  

        #region Properties

        private FloodEstimationHandbookUKUserControlModel FloodEstimationUKControlModel
        {
            get{return (FloodEstimationHandbookUKUserControlModel)UserControlModel;}
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Refreshes controls that are bound to editor models after ValueSet
        /// has been changed on a field definition
        /// </summary>
        /// <param name="sender">Field Definition whose ValueSet changed</param>
        /// <param name="e"></param>
        private void FEHUserControl_ValueSet(object sender, EventArgs e)
        {
            // BeginInvoke queues the refresh on the UI thread, so it runs after the value-set
            // handler chain returns rather than inside it.
            BeginInvoke(new MethodInvoker(RefreshBoundControls));
        }

        /// <summary>
        /// When the FloodEstimationUKEditorModel triggers an item changed event
        /// the appropriate controls update their data. Recomputation is only performed if
        /// that datahas been modified, not on mere selection.
        /// </summary>
        /// <param name="aobject">Object whose item attribute was modified</param>
        /// <param name="e"></param>
        private void FEHEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            // Only ItemsModified triggers work, so other change types such as a selection leave
            // the model clean and skip recomputation. MakeDirty runs immediately, while the
            // refresh itself is queued.
            if (e.ItemChangeType == ItemChangeType.ItemsModified)
            {
                BeginInvoke(new MethodInvoker(RefreshBoundControls));
                FloodEstimationUKControlModel.MakeDirty();
            }
        }

        /// <summary>
        /// When the FEHEditorModel triggers a change in format, all of the bound
        /// controls redisplay themselves using their own internal fomrat information. 
        /// </summary>
        /// <param name="aobject">Not Used</param>
        /// <param name="afea"></param>
        private void FEHnEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            //Whenever the format changes, all of the controls should update
            //themselves to match the new format 
            RefreshBoundControls();
        }

        #endregion

        /// <summary>
        /// Recomputes values when an IDF row is changed
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e"></param>
        private void idfTableUserControl_UIRefreshed(object sender, EventArgs e)
        {
            // An edit in the IDF table recomputes everything, including reloading the table
            // itself.
            Compute();
        }

        /// <summary>
        /// The new return event's name is passed to the base class, and the Guid it returns is
        /// handed back to the table.
        /// </summary>
        private Guid idfTableUserControl_ReturnEventAdded(string returnEvent)
        {
            return OnReturnEventAdded(returnEvent);
        }

        /// <summary>
        /// Removal carries no data and is only forwarded to the base class.
        /// </summary>
        void idfTableUserControl_ReturnEventRemoved(object sender, EventArgs e)
        {
            OnReturnEventRemoved();
        }

        #region VS-generated code

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only when disposing and only when it was
            // assigned.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Places the parameter group at the top as two columns of three fields (x 6 and 237, y 18,
        /// 48 and 78), with the table below anchored on all sides so that it stretches. The table
        /// allows adding and removing return periods but not durations, and its three events are
        /// wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxFloodEstimation = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlf = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControle = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControld3 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControld1 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlC = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControld2 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.idfTableUserControl = new Syrofen.StormSewer.Components.StormEvents.IDFTableUserControl();
            this.groupBoxFloodEstimation.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxFloodEstimation
            // 
            this.groupBoxFloodEstimation.Controls.Add(this.fieldDefinitionControlf);
            this.groupBoxFloodEstimation.Controls.Add(this.fieldDefinitionControle);
            this.groupBoxFloodEstimation.Controls.Add(this.fieldDefinitionControld3);
            this.groupBoxFloodEstimation.Controls.Add(this.fieldDefinitionControld1);
            this.groupBoxFloodEstimation.Controls.Add(this.fieldDefinitionControlC);
            this.groupBoxFloodEstimation.Controls.Add(this.fieldDefinitionControld2);
            this.groupBoxFloodEstimation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxFloodEstimation.Location = new System.Drawing.Point(3, 3);
            this.groupBoxFloodEstimation.Name = "groupBoxFloodEstimation";
            this.groupBoxFloodEstimation.Size = new System.Drawing.Size(468, 112);
            this.groupBoxFloodEstimation.TabIndex = 0;
            this.groupBoxFloodEstimation.TabStop = false;
            this.groupBoxFloodEstimation.Text = "[Flood Estimation Handbook (UK)]";
            // 
            // fieldDefinitionControlf
            // 
            this.fieldDefinitionControlf.ControlWidthPercent = 60;
            this.fieldDefinitionControlf.FieldDefinition = null;
            this.fieldDefinitionControlf.FieldDefinitionName = null;
            this.fieldDefinitionControlf.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlf.LabelWidthPercent = 40;
            this.fieldDefinitionControlf.Location = new System.Drawing.Point(237, 78);
            this.fieldDefinitionControlf.ManualSizing = true;
            this.fieldDefinitionControlf.Name = "fieldDefinitionControlf";
            this.fieldDefinitionControlf.ReadOnlyDelegate = null;
            this.fieldDefinitionControlf.Size = new System.Drawing.Size(225, 24);
            this.fieldDefinitionControlf.SupportsTooltips = false;
            this.fieldDefinitionControlf.TabIndex = 5;
            this.fieldDefinitionControlf.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlf.UnitWidth = 30;
            this.fieldDefinitionControlf.UseDropdownButton = false;
            this.fieldDefinitionControlf.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControle
            // 
            this.fieldDefinitionControle.ControlWidthPercent = 60;
            this.fieldDefinitionControle.FieldDefinition = null;
            this.fieldDefinitionControle.FieldDefinitionName = null;
            this.fieldDefinitionControle.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControle.LabelWidthPercent = 40;
            this.fieldDefinitionControle.Location = new System.Drawing.Point(6, 78);
            this.fieldDefinitionControle.ManualSizing = true;
            this.fieldDefinitionControle.Name = "fieldDefinitionControle";
            this.fieldDefinitionControle.ReadOnlyDelegate = null;
            this.fieldDefinitionControle.Size = new System.Drawing.Size(225, 24);
            this.fieldDefinitionControle.SupportsTooltips = false;
            this.fieldDefinitionControle.TabIndex = 4;
            this.fieldDefinitionControle.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControle.UnitWidth = 30;
            this.fieldDefinitionControle.UseDropdownButton = false;
            this.fieldDefinitionControle.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControld3
            // 
            this.fieldDefinitionControld3.ControlWidthPercent = 60;
            this.fieldDefinitionControld3.FieldDefinition = null;
            this.fieldDefinitionControld3.FieldDefinitionName = null;
            this.fieldDefinitionControld3.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControld3.LabelWidthPercent = 40;
            this.fieldDefinitionControld3.Location = new System.Drawing.Point(237, 48);
            this.fieldDefinitionControld3.ManualSizing = true;
            this.fieldDefinitionControld3.Name = "fieldDefinitionControld3";
            this.fieldDefinitionControld3.ReadOnlyDelegate = null;
            this.fieldDefinitionControld3.Size = new System.Drawing.Size(225, 24);
            this.fieldDefinitionControld3.SupportsTooltips = false;
            this.fieldDefinitionControld3.TabIndex = 3;
            this.fieldDefinitionControld3.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControld3.UnitWidth = 30;
            this.fieldDefinitionControld3.UseDropdownButton = false;
            this.fieldDefinitionControld3.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControld1
            // 
            this.fieldDefinitionControld1.ControlWidthPercent = 60;
            this.fieldDefinitionControld1.FieldDefinition = null;
            this.fieldDefinitionControld1.FieldDefinitionName = null;
            this.fieldDefinitionControld1.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControld1.LabelWidthPercent = 40;
            this.fieldDefinitionControld1.Location = new System.Drawing.Point(237, 18);
            this.fieldDefinitionControld1.ManualSizing = true;
            this.fieldDefinitionControld1.Name = "fieldDefinitionControld1";
            this.fieldDefinitionControld1.ReadOnlyDelegate = null;
            this.fieldDefinitionControld1.Size = new System.Drawing.Size(225, 24);
            this.fieldDefinitionControld1.SupportsTooltips = false;
            this.fieldDefinitionControld1.TabIndex = 1;
            this.fieldDefinitionControld1.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControld1.UnitWidth = 30;
            this.fieldDefinitionControld1.UseDropdownButton = false;
            this.fieldDefinitionControld1.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlC
            // 
            this.fieldDefinitionControlC.ControlWidthPercent = 60;
            this.fieldDefinitionControlC.FieldDefinition = null;
            this.fieldDefinitionControlC.FieldDefinitionName = null;
            this.fieldDefinitionControlC.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlC.LabelWidthPercent = 40;
            this.fieldDefinitionControlC.Location = new System.Drawing.Point(6, 18);
            this.fieldDefinitionControlC.ManualSizing = true;
            this.fieldDefinitionControlC.Name = "fieldDefinitionControlC";
            this.fieldDefinitionControlC.ReadOnlyDelegate = null;
            this.fieldDefinitionControlC.Size = new System.Drawing.Size(225, 24);
            this.fieldDefinitionControlC.SupportsTooltips = false;
            this.fieldDefinitionControlC.TabIndex = 0;
            this.fieldDefinitionControlC.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlC.UnitWidth = 30;
            this.fieldDefinitionControlC.UseDropdownButton = false;
            this.fieldDefinitionControlC.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControld2
            // 
            this.fieldDefinitionControld2.ControlWidthPercent = 60;
            this.fieldDefinitionControld2.FieldDefinition = null;
            this.fieldDefinitionControld2.FieldDefinitionName = null;
            this.fieldDefinitionControld2.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControld2.LabelWidthPercent = 40;
            this.fieldDefinitionControld2.Location = new System.Drawing.Point(6, 48);
            this.fieldDefinitionControld2.ManualSizing = true;
            this.fieldDefinitionControld2.Name = "fieldDefinitionControld2";
            this.fieldDefinitionControld2.ReadOnlyDelegate = null;
            this.fieldDefinitionControld2.Size = new System.Drawing.Size(225, 24);
            this.fieldDefinitionControld2.SupportsTooltips = false;
            this.fieldDefinitionControld2.TabIndex = 2;
            this.fieldDefinitionControld2.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControld2.UnitWidth = 30;
            this.fieldDefinitionControld2.UseDropdownButton = false;
            this.fieldDefinitionControld2.UseExtraEditButton2 = false;
            // 
            // idfTableUserControl
            // 
            this.idfTableUserControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.idfTableUserControl.CommitData = true;
            this.idfTableUserControl.ForceFullRefresh = false;
            this.idfTableUserControl.SyrofenContainerControlModel = null;
            this.idfTableUserControl.Location = new System.Drawing.Point(3, 121);
            this.idfTableUserControl.Name = "idfTableUserControl";
            this.idfTableUserControl.RefreshNode = false;
            this.idfTableUserControl.ShowToolbar = true;
            this.idfTableUserControl.Size = new System.Drawing.Size(468, 186);
            this.idfTableUserControl.SupportsAddRemoveDurations = false;
            this.idfTableUserControl.SupportsAddRemoveReturnPeriods = true;
            this.idfTableUserControl.SupportsRemoveReturnPeriods = true;
            this.idfTableUserControl.TabIndex = 1;
            this.idfTableUserControl.UIRefreshed += new System.EventHandler(this.idfTableUserControl_UIRefreshed);
            this.idfTableUserControl.ReturnEventAdded += new Syrofen.StormSewer.Components.StormEvents.ReturnEventAddedDelegate(this.idfTableUserControl_ReturnEventAdded);
            this.idfTableUserControl.ReturnEventRemoved += new System.EventHandler(this.idfTableUserControl_ReturnEventRemoved);
            // 
            // FloodEstimationUKUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.idfTableUserControl);
            this.Controls.Add(this.groupBoxFloodEstimation);
            this.Name = "FloodEstimationUKUserControl";
            this.Size = new System.Drawing.Size(474, 310);
            this.groupBoxFloodEstimation.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #endregion
    }
}
