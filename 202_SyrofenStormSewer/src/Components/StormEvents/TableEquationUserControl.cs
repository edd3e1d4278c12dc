using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Library;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

namespace Syrofen.StormSewer.Components.StormEvents
{
    public class TableEquationUserControl : IDFStormEventUserControlBase
    {
        public TableEquationUserControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is always null in the code shown, so this branch never runs
            // unless components get added to it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
			   
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableEquationUserControl));
            this.fieldDefinitionControlCoeffA = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCoeffB = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCoeffM = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCoeffN = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxTableEquation = new System.Windows.Forms.GroupBox();
            this.pictureBoxEquation = new System.Windows.Forms.PictureBox();
            this.fieldDefinitionControlIDFTableDurationUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.idfTableUserControl = new IDFTableUserControl();
            this.fieldDefinitionControlIDFTableIntensityUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxTableEquation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEquation)).BeginInit();
            this.SuspendLayout();
            // 
            // fieldDefinitionControlCoeffA
            // 
            this.fieldDefinitionControlCoeffA.FieldDefinition = null;
            this.fieldDefinitionControlCoeffA.FieldDefinitionName = null;
            this.fieldDefinitionControlCoeffA.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlCoeffA, "fieldDefinitionControlCoeffA");
            this.fieldDefinitionControlCoeffA.Name = "fieldDefinitionControlCoeffA";
            this.fieldDefinitionControlCoeffA.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlCoeffB
            // 
            this.fieldDefinitionControlCoeffB.FieldDefinition = null;
            this.fieldDefinitionControlCoeffB.FieldDefinitionName = null;
            this.fieldDefinitionControlCoeffB.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlCoeffB, "fieldDefinitionControlCoeffB");
            this.fieldDefinitionControlCoeffB.Name = "fieldDefinitionControlCoeffB";
            this.fieldDefinitionControlCoeffB.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlCoeffM
            // 
            this.fieldDefinitionControlCoeffM.FieldDefinition = null;
            this.fieldDefinitionControlCoeffM.FieldDefinitionName = null;
            this.fieldDefinitionControlCoeffM.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlCoeffM, "fieldDefinitionControlCoeffM");
            this.fieldDefinitionControlCoeffM.Name = "fieldDefinitionControlCoeffM";
            this.fieldDefinitionControlCoeffM.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlCoeffN
            // 
            this.fieldDefinitionControlCoeffN.FieldDefinition = null;
            this.fieldDefinitionControlCoeffN.FieldDefinitionName = null;
            this.fieldDefinitionControlCoeffN.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlCoeffN, "fieldDefinitionControlCoeffN");
            this.fieldDefinitionControlCoeffN.Name = "fieldDefinitionControlCoeffN";
            this.fieldDefinitionControlCoeffN.ReadOnlyDelegate = null;
            // 
            // groupBoxTableEquation
            // 
            this.groupBoxTableEquation.Controls.Add(this.fieldDefinitionControlCoeffN);
            this.groupBoxTableEquation.Controls.Add(this.fieldDefinitionControlCoeffB);
            this.groupBoxTableEquation.Controls.Add(this.fieldDefinitionControlCoeffA);
            this.groupBoxTableEquation.Controls.Add(this.fieldDefinitionControlCoeffM);
            this.groupBoxTableEquation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxTableEquation, "groupBoxTableEquation");
            this.groupBoxTableEquation.Name = "groupBoxTableEquation";
            this.groupBoxTableEquation.TabStop = false;
            // 
            // pictureBoxEquation
            // 
            resources.ApplyResources(this.pictureBoxEquation, "pictureBoxEquation");
            this.pictureBoxEquation.Name = "pictureBoxEquation";
            this.pictureBoxEquation.TabStop = false;
            // 
            // fieldDefinitionControlIDFTableDurationUnit
            // 
            this.fieldDefinitionControlIDFTableDurationUnit.FieldDefinition = null;
            this.fieldDefinitionControlIDFTableDurationUnit.FieldDefinitionName = null;
            this.fieldDefinitionControlIDFTableDurationUnit.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlIDFTableDurationUnit, "fieldDefinitionControlIDFTableDurationUnit");
            this.fieldDefinitionControlIDFTableDurationUnit.Name = "fieldDefinitionControlIDFTableDurationUnit";
            this.fieldDefinitionControlIDFTableDurationUnit.ReadOnlyDelegate = null;
            this.fieldDefinitionControlIDFTableDurationUnit.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlDurationUnit_ComboSelectionCommitted);
            // 
            // idfTableUserControl
            // 
            resources.ApplyResources(this.idfTableUserControl, "idfTableUserControl");
            this.idfTableUserControl.CommitData = true;
            this.idfTableUserControl.ForceFullRefresh = false;
            this.idfTableUserControl.SyrofenContainerControlModel = null;
            this.idfTableUserControl.Name = "idfTableUserControl";
            this.idfTableUserControl.RefreshNode = false;
            this.idfTableUserControl.ShowToolbar = false;
            this.idfTableUserControl.SupportsAddRemoveDurations = false;
            this.idfTableUserControl.SupportsAddRemoveReturnPeriods = false;
            // 
            // fieldDefinitionControlIDFTableIntensityUnit
            // 
            this.fieldDefinitionControlIDFTableIntensityUnit.FieldDefinition = null;
            this.fieldDefinitionControlIDFTableIntensityUnit.FieldDefinitionName = null;
            this.fieldDefinitionControlIDFTableIntensityUnit.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlIDFTableIntensityUnit, "fieldDefinitionControlIDFTableIntensityUnit");
            this.fieldDefinitionControlIDFTableIntensityUnit.Name = "fieldDefinitionControlIDFTableIntensityUnit";
            this.fieldDefinitionControlIDFTableIntensityUnit.ReadOnlyDelegate = null;
            this.fieldDefinitionControlIDFTableIntensityUnit.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlIntensityUnit_ComboSelectionCommitted);
            // 
            // TableEquationUserControl
            // 
            this.Controls.Add(this.fieldDefinitionControlIDFTableIntensityUnit);
            this.Controls.Add(this.idfTableUserControl);
            this.Controls.Add(this.fieldDefinitionControlIDFTableDurationUnit);
            this.Controls.Add(this.pictureBoxEquation);
            this.Controls.Add(this.groupBoxTableEquation);
            this.Name = "TableEquationUserControl";
            resources.ApplyResources(this, "$this");
            this.groupBoxTableEquation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEquation)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		/// <summary>
		/// Performs the required data calculations for this instance.
		/// </summary>
		public override void Compute()
		{
            //NOTE: On application load, it is possible this method can be called before the UC is loaded.
			if (IsLoaded)
            {
                // The model is computed first. The table is then reloaded from the updated
                // read-only model, and the graph is redrawn with the current unit indexes.
                IIDFCollectionFieldListManager lIDFColFieldListManager = TableEquationUserControlModel.Compute();

                //Refresh the table //all the dependent fields should be updated.
                idfTableUserControl.ReLoadUserControl(TableEquationUserControlModel.IDFTableReadOnlyUserControlModel);

                OnGraphRefreshed(lIDFColFieldListManager, TableEquationUserControlModel.DurationUnitIndex, TableEquationUserControlModel.IntensityUnitIndex);
			}
		}

		/// <summary>
		/// Sets the data identifier requested by the current instance.
		/// </summary>
		/// <param name="id">The data identifier associated with the storm event being edited.</param>
		/// <requirements>
		/// <para>
		/// <list type="table">
		///	<listheader>	
		/// <term width="11%">Event</term>
		///	<term width="41%">Response</term>
		///	</listheader>						
		///	<item>	
		///	<term>Post-condition</term>
		///	<description>
		/// The value of the <see cref="StormSewer::Syrofen::StormEvents::Components::TableEquationUserControl.StormEventGroupID">StormEventGroupID</see> 
		/// is the value of the supplied argument and the bound controls are refreshed. 
		/// </description>
		/// </item>
		/// </list>
		/// </para>
		/// </requirements>
		public override void Refresh(int id)
		{
			// While not loaded, the model is left untouched and only the id is stored.
			// InitializeBindings later refreshes the model from that id.
			if(ForceFullRefresh && IsLoaded)
			    TableEquationUserControlModel.FullRefresh(id, CommitData);
			else if(IsLoaded)
				TableEquationUserControlModel.Refresh(id);
			
			StormEventGroupID = id;
		    // Returns at once while not loaded. Once loaded, it also recomputes the table and
		    // graph.
		    RefreshBoundControls();
		}

		/// <summary>
		/// Commits the data being entered by this instance, so it can be saved to file.
		/// </summary>
		/// <requirements>
		/// <para>
		/// <para><b>
		/// Post-Condition
		/// </b></para>
		/// <para>
		/// The data managed by the referenced access provider is the data being edited by this instance. 
		/// </para>
		/// <list type="table">
		///	<listheader>	
		/// <term width="11%">Event</term>
		///	<term width="41%">Response</term>
		///	</listheader>	
		///	<item>	
		///	<term>Post-Condition</term>
		///	<description>
		/// The records referenced by the access provider represent the data being edited by this instance. 
		///	</description>
		///	</item>
		/// </list>
		/// </para>
		/// </requirements>
		public override void Commit()
		{
            // When CommitData is false, edits stay in the model and are not written back.
            if(CommitData)
			    TableEquationUserControlModel.Commit();
		}

		/// <summary>
		/// Gets the instance used to manage the columns which correspond to the intensity values.
		/// </summary>
		/// <requirements>
		/// <para>
		/// <list type="table">
		///	<listheader>	
		/// <term width="11%">Event</term>
		///	<term width="41%">Response</term>
		///	</listheader>	
		///	<item>	
		///	<term>Get</term>
		///	<description>
		/// The referenced IIDFCollectionFieldListManager or <see langword="null"/> if no such interface is managed. 
		/// 	</description>
		///	</item>
		/// </list>
		/// </para>
		/// </requirements>
		public override IIDFCollectionFieldListManager ActiveIDFCollection
		{
			// Delegates to the embedded table control, which owns the intensity columns.
			get {return idfTableUserControl.ActiveIDFCollection; }
		}

		/// <summary>
		/// Gets the first <see cref="ITableEditorModel">ITableEditorModel</see> instance managed by the current control.
		/// </summary>
		/// <requirements>
		/// <para>
		/// <list type="table">
		///	<listheader>	
		/// <term width="11%">Event</term>
		///	<term width="41%">Response</term>
		///	</listheader>	
		///	<item>	
		///	<term><b>Pre-Conditions</b></term>	
		///	<description><para>None</para></description>
		///	</item>
		///	<item>	
		///	<term><b>Post-Condition</b></term>	
		///	<description>
		/// Referenced member is returned if it exists, otherwise, <see langword="null"/> is returned.
		/// 	</description>
		///	</item>
		/// </list>
		/// </para>
		/// </requirements>
		public override ITableEditorModel ActiveTableEditorModel
		{
			get {return idfTableUserControl.ActiveTableEditorModel; }
		}
	
		/// <summary>
		/// Gets the first <see cref="ITableEditorModel">ITableEditorModel</see> instance managed by the current control.
		/// </summary>
		/// <requirements>
		/// <para>
		/// <list type="table">
		///	<listheader>	
		/// <term width="11%">Event</term>
		///	<term width="41%">Response</term>
		///	</listheader>	
		///	<item>	
		///	<term><b>Pre-Conditions</b></term>	
		///	<description><para>None</para></description>
		///	</item>
		///	<item>	
		///	<term><b>Post-Condition</b></term>	
		///	<description>
		/// Referenced member is returned if it exists, otherwise, <see langword="null"/> is returned.
		/// 	</description>
		///	</item>
		/// </list>
		/// </para>
		/// </requirements>
		public override ITableEditorModel ActiveInputTableModel
		{
			// The input table is the same table as ActiveTableEditorModel. This control keeps no
			// separate input grid.
			get {return ActiveTableEditorModel; }
		}

		#region Non Public Methods

		#region Initialization
		/// <summary>
		/// Initializes the bindings between the controls in the current instance and manager in the current instance.
		/// </summary>
		/// <requirements>
		/// <para>
		/// <para><b>Event</b><c>   </c><b>   Response</b></para>
		/// <para>
		/// <b>Delegate</b><c>   </c>Called by user code to initialize the bindings.
		/// </para>
		/// </para>
		/// </requirements>
		protected override void InitializeBindings()
		{            
			// Refresh must run before the binding calls below, because they ask the editor model
			// for field definitions by name.
			TableEquationUserControlModel.Refresh(this.StormEventGroupID);
			
			//Bind the single value controls
			this.fieldDefinitionControlCoeffA.FieldDefinition = TableEquationUserControlModel.TableEquationEditorModel.BindingFieldDefinitionNamed("TableEquationType_CoeffA");
			this.fieldDefinitionControlCoeffB.FieldDefinition = TableEquationUserControlModel.TableEquationEditorModel.BindingFieldDefinitionNamed("TableEquationType_CoeffB");
			this.fieldDefinitionControlCoeffM.FieldDefinition = TableEquationUserControlModel.TableEquationEditorModel.BindingFieldDefinitionNamed("TableEquationType_ExponM");
			this.fieldDefinitionControlCoeffN.FieldDefinition = TableEquationUserControlModel.TableEquationEditorModel.BindingFieldDefinitionNamed("TableEquationType_ExponN");
            this.fieldDefinitionControlIDFTableDurationUnit.FieldDefinition = TableEquationUserControlModel.TableEquationEditorModel.BindingFieldDefinitionNamed("TableEquationType_DurationUnit");
            this.fieldDefinitionControlIDFTableIntensityUnit.FieldDefinition = TableEquationUserControlModel.TableEquationEditorModel.BindingFieldDefinitionNamed("TableEquationType_IntensityUnit");

			// The coefficient controls sit inside the group box and the unit controls sit directly
			// on this control, so both collections are walked. Each FieldDefinitionControl found
			// must already have a FieldDefinition of type FieldDefinitionBase, or the cast in the
			// loop throws.
			for (int i = 0; i < groupBoxTableEquation.Controls.Count ; i++)
			{
				Control lControl = groupBoxTableEquation.Controls[i];

                if (lControl is Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl)
				{
					((FieldDefinitionBase)((Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl)lControl).FieldDefinition).ValueSet += new EventHandler(TableEquationUserControl_ValueSet);
				}
			}

			for (int i = 0; i < this.Controls.Count ; i++)
			{
				Control lControl = Controls[i];

				if (lControl is Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl)
				{
					((FieldDefinitionBase)((Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl)lControl).FieldDefinition).ValueSet += new EventHandler(TableEquationUserControl_ValueSet);
				}
			}
				
			// Runs after ValueSet is hooked up, so values written during the full refresh queue
			// refreshes of the bound controls.
			TableEquationUserControlModel.FullRefresh(this.StormEventGroupID, CommitData);

            // The table is loaded only once the model has been fully refreshed, so it shows the
            // computed intensities.
            idfTableUserControl.LoadUserControl(TableEquationUserControlModel.IDFTableReadOnlyUserControlModel);
		}

		/// <summary>
		/// Initializes the events associated with this control.
		/// </summary>
		/// <requirements>
		/// <para>
		/// <para><b>Event</b><c>   </c><b>   Response</b></para>
		/// <para>
		/// <b>Delegate</b><c>   </c>Called by user code to initialize the events.
		/// </para>
		/// </para>
		/// </requirements>
		protected override void InitializeEvents()
		{
			// Unsubscribed in DisposeEvents. The editor model can outlive this control, so it
			// would otherwise keep the control referenced.
			this.TableEquationUserControlModel.TableEquationEditorModel.ItemsChanged +=new ItemsChangedEventHandler(TableEquationEditorModel_ItemsChanged);
			this.TableEquationUserControlModel.TableEquationEditorModel.FormatChanged +=new  FormatChangeHandler(TableEquationEditorModel_FormatChanged);
		}

		/// <summary>
		/// Initializes the text associated with this control.
		/// </summary>
		/// <requirements>
		/// <para>
		/// <para><b>Event</b><c>   </c><b>   Response</b></para>
		/// <para>
		/// <b>Delegate</b><c>   </c>Called by user code to initialize the text.
		/// </para>
		/// </para>
		/// </requirements>
		protected override void InitializeText()
		{
			this.groupBoxTableEquation.Text = Syrofen.Support.Support.TextManager.Current["groupBoxTableEquation"];

		}
		#endregion Initialization

        /// <summary>
        /// Gets the user control model as an instance of <c>TableEquationUserControlModel</c>.
        /// </summary>
        /// <requirements>
        /// <para>
        /// <list type="table">
        ///	<listheader>	
        /// <term width="11%">Event</term>
        ///	<term width="41%">Response</term>
        ///	</listheader>	
        ///	<item>	
        ///	<term>Get</term>	
        ///	<description>
        /// The reference is first returned as as an instance of <c>TableEquationUserControlModel</c>.  
        /// </description>
        /// </item>
        /// </list>
        /// </para>
        /// </requirements>
		private TableEquationUserControlModel TableEquationUserControlModel
		{
			get
			{
				// Throws InvalidCastException if the assigned model is not a
				// TableEquationUserControlModel.
				return (TableEquationUserControlModel)UserControlModel;
			}
		}	

		#endregion Non Public Methods

        #region Events Handlers
		/// <summary>
		/// Handles the ValueSet event of the bound field definitions and refreshes the bound controls.
		/// </summary>
		/// <param name="sender">The field definition whose value was set.<para> </para></param> 
		/// <param name="e">An instance of <see cref="System::EventArgs">EventArgs</see>
		/// <para> </para></param>
		/// <requirements>
		/// <para>
		/// <list type="table">
		///	<listheader>	
		/// <term width="11%">Event</term>
		///	<term width="41%">Response</term>
		///	</listheader>	
		///	<item>	
		///	<term>Post-Condition</term>
		///	<description>
		///	Updates the control.
		///	</description>
		///	</item>
		/// </list>
		/// </para>
		/// </requirements>
		private void TableEquationUserControl_ValueSet(object sender, EventArgs e)
		{			
			// Deferred with BeginInvoke so the refresh runs after the field finishes setting its
			// value, not inside the setter. It runs later on the UI thread, and the control's
			// handle must already exist. Several quick edits can queue several refreshes; the
			// Refreshing flag only drops those that overlap a refresh already running.
			this.BeginInvoke(new MethodInvoker(RefreshBoundControls)); 
		}
		#endregion Event Handlers

        #region ItemChanged +=Event Handlers
        /// <summary>
        /// Handles the <see cref="ElementEditorModelBase.ItemsChanged">ElementEditorModelBase.ItemsChanged</see> event for the
        /// <see cref="ElementEditorModelBase">ElementEditorModelBase</see> instance referenced by the property
        /// <see cref="TableEquationUserControlModel.TableEquationEditorModel">TableEquationUserControlModel.TableEquationEditorModel</see>
        /// </summary>
        /// <requirements>
        /// <para>
        /// <list type="table">
        ///	<listheader>	
        /// <term width="11%">Event</term>
        ///	<term width="41%">Response</term>
        ///	</listheader>	
        ///	<item>	
        ///		<term>Post-Condition</term>		
        ///		<description>
        /// Refreshes the bound controls and marks the model dirty when an item is inserted.
        ///		</description>
        ///	</item>
        /// </list>
        /// </para>
        /// </requirements>
        private void TableEquationEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            //Add Refresh methods to the invoker methods
            if (e.ItemChangeType == ItemChangeType.ItemsAdded)
            {
                // Only an inserted item refreshes the controls and marks the model dirty. Other
                // change types are ignored here.
                this.BeginInvoke(new MethodInvoker(this.RefreshBoundControls));
                TableEquationUserControlModel.MakeDirty();
            }
        }
        #endregion

        private void fieldDefinitionControlDurationUnit_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            // Deferred so the new combo selection is stored in the field before the controls
            // re-read it and recompute.
            this.BeginInvoke(new MethodInvoker(RefreshBoundControls));
        }

        private void fieldDefinitionControlIntensityUnit_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            // Deferred for the same reason as the duration unit: the selection is committed before
            // the refresh reads it.
            this.BeginInvoke(new MethodInvoker(RefreshBoundControls));
        }

		private void TableEquationEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			// Runs synchronously, unlike the other handlers. If the format changes during a
			// refresh, the Refreshing flag turns this call into a no-op.
			RefreshBoundControls();
		}	

        protected override void DisposeEvents()
        {
            // Mirrors InitializeEvents and InitializeBindings. Delegates compare equal by target
            // and method, so a new delegate instance removes the handler that was added. Any
            // FieldDefinitionControl added to either collection must be handled in both places.
            for (int i = 0; i < groupBoxTableEquation.Controls.Count; i++)
            {
                Control lControl = groupBoxTableEquation.Controls[i];

                if (lControl is Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl)
                {
                    ((FieldDefinitionBase)((Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl)lControl).FieldDefinition).ValueSet -= new EventHandler(TableEquationUserControl_ValueSet);
                }
            }

            for (int i = 0; i < this.Controls.Count; i++)
            {
                Control lControl = Controls[i];

                if (lControl is Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl)
                {
                    ((FieldDefinitionBase)((Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl)lControl).FieldDefinition).ValueSet -= new EventHandler(TableEquationUserControl_ValueSet);
                }
            }

            this.TableEquationUserControlModel.TableEquationEditorModel.ItemsChanged -= new ItemsChangedEventHandler(TableEquationEditorModel_ItemsChanged);
            this.TableEquationUserControlModel.TableEquationEditorModel.FormatChanged -= new FormatChangeHandler(TableEquationEditorModel_FormatChanged);         
        }

        protected override void RefreshBoundControls()
        {
            //NOTE: On application load, it is possible for RefreshBoundControls(), to get called before this UC is loaded.
            //      so making either call to Compute() or this method requires the IsLoaded check.
            if (!IsLoaded)
                return;

            // Guards against re-entry. Compute() reloads the table and can raise ValueSet or
            // FormatChanged on the bound definitions. FormatChanged calls this method directly, so
            // without the flag the refresh would recurse. A nested call while a refresh is running
            // is dropped, not queued.
            if (!Refreshing)
            {
                Refreshing = true;
                try
                {
                    for (int i = 0; i < groupBoxTableEquation.Controls.Count; i++)
                    {
                        Control lControl = groupBoxTableEquation.Controls[i];

                        if (lControl is Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl)
                        {
                            // Each control is refreshed in its own try block. One failing field is
                            // only traced, and the other fields and the Compute() call below still
                            // run.
                            try
                            {
                                ((Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl)lControl).RefreshControls();
                            }
                            catch (Exception e)
                            {
                                TraceLibrary.WriteLine(HmTraceLevel.Error, this, "RefreshBoundControls", e);
                            }
                        }
                    }

                    for (int i = 0; i < this.Controls.Count; i++)
                    {
                        Control lControl = Controls[i];
                        if (lControl is Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl)
                        {
                            try
                            {
                                ((Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl)lControl).RefreshControls();
                            }
                            catch (Exception e)
                            {
                                TraceLibrary.WriteLine(HmTraceLevel.Error, this, "RefreshBoundControls", e);
                            }
                        }
                    }

                    // Runs after every field control has pulled its current value, so the
                    // recalculation uses the values the user just entered.
                    Compute();
                }
                finally
                {
                    // Cleared in finally so that an exception from Compute() does not leave the
                    // flag set and block every later refresh.
                    Refreshing = false;
                }

            }

        }

        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCoeffA;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCoeffB;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCoeffM;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCoeffN;
        private GroupBox groupBoxTableEquation;
        private PictureBox pictureBoxEquation;
        private IDFTableUserControl idfTableUserControl;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIDFTableDurationUnit;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIDFTableIntensityUnit;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
	}
}
