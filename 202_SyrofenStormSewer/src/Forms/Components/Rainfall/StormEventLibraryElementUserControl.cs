/*
 * Hosts the editor for one storm event library element: a tab page with a return event field, a
 * rainfall grid and a toolbar. InitializeBindings binds the return event control and the grid to
 * field definitions from the element editor model, picking the grid's collection definition by the
 * stored data type. When the Properties button or EditProperties raises
 * StormEventLibrarySettingsEdited and a subscriber marks it handled, InitializeRainfallCurve
 * rereads the start, increment and end times in hours. It then either rebuilds the grid rows
 * through RefreshData or hands an increment change to the table model. While subscribed, format
 * changes from the library editor model refresh the return event control.
 */
namespace Syrofen.StormSewer.Forms.Components.Rainfall
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;
	using Syrofen.Domain;
	using Syrofen.Domain.LibraryObjects;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms.Library;
	using Syrofen.Framework.Windows.Forms.Components;
	using Syrofen.Framework.Windows.Forms.Grid.Components;
	using Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall;
	using Syrofen.StormSewer.Application.Components.EngineeringLibraries.Rainfall;
	using Syrofen.StormSewer.Support.StormEvents;
	using Syrofen.Support.Units;
	using Syrofen.Support.Library;
	using Syrofen.Support.Support;

	/// <summary>
	/// Editor control for a storm event library element.
	/// </summary>
    public class StormEventLibraryElementUserControl : SyrofenUserControl
    {
        #region Fields

        /// <summary>
        /// Chooses which collection field definition InitializeBindings binds to the grid, and is
        /// passed in the settings event args; set by LoadStormEventUserControl.
        /// </summary>
        private StormEventDataType m_typeStormEventData;
  		private bool m_boolIsLoading;
        /// <summary>
        /// Read by InitializeVisually to show or hide the graph button and its separator, so it has
        /// to be set before that runs.
        /// </summary>
        private bool m_boolIsGraphable;
        /// <summary>
        /// Created on demand in InitializeVisually to own the toolbar image list, and disposed in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TabControl tabControlStormEvent;
        private TabPage tabPageData;
        private FieldDefinitionControl fieldDefinitionControlReturnEvent;
        private CollectionFieldDefinitionControl collectionFieldDefinitionControlStormEvent;
        private ToolBar toolBarStormEvent;
        private ToolBarButton toolBarButtonProperties;
        private ToolBarButton toolBarButtonSep1;
        private ToolBarButton toolBarButtonGraph;
        #endregion fields
        #region Events

        /// <summary>
        /// Occurs when user closes the StormEventLibrarySettingsForm.  Returns the new settings
        /// in the EditStormEventLibrarySettingsEventArgs class.
        /// </summary>
        public event EditStormEventLibrarySettingsDelegate StormEventLibrarySettingsEdited;

        #endregion events

		public StormEventLibraryElementUserControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}
		/// <summary>
		/// Stores the data type before the base load so it is in place for InitializeBindings,
		/// which reads it to choose the grid's collection field definition.
		/// </summary>
		public void LoadStormEventUserControl(SyrofenContainerControlModel amodelUserControl, StormEventDataType atypeStormEventData)
		{
			m_typeStormEventData = atypeStormEventData;
			LoadUserControl(amodelUserControl);
		}
		/// <summary>
		/// Rebuilds the grid rows from the element's stored start, increment and end times. The
		/// parameterless InitializeRainfallCurve passes no previous values, so it always takes the
		/// RefreshData path; the grid's leave handling runs afterwards.
		/// </summary>
		public void UpdateTimeColumn()
		{
			IsLoading = true;
			InitializeRainfallCurve();
			IsLoading = false;
			collectionFieldDefinitionControlStormEvent.HandleLeave();
		}
		/// <summary>
		/// Returns false only when a subscriber handled the settings event; with no subscriber or
		/// an unhandled event it returns true. Passing true also rebuilds the rainfall curve after
		/// a handled edit.
		/// </summary>
		public bool EditProperties(bool aboolInitializeCurve)
		{
			return EditPropertiesImp(aboolInitializeCurve);
		}
        /// <summary>
        /// Refresh tool bar buttons
        /// </summary>
        public void RefreshControls(bool aboolEnabled)
        {
            // The graph button has no separate switch here and follows only the toolbar's enabled
            // state.
            toolBarStormEvent.Enabled = aboolEnabled;
            toolBarButtonProperties.Enabled = aboolEnabled;
        }
		//===============
		#region Properties
		//===============

		/// <summary>
		/// Collection control descendent, is used to pass in context menu options for the collection table.
		/// </summary>
		public CollectionFieldDefinitionControl StormEventCollectionFieldDefinitionControl
		{
			// Returns the same grid instance as CollectionFieldDefinitionControl.
			get {return collectionFieldDefinitionControlStormEvent;}
		}
		public bool IsGraphable
		{
			get {return m_boolIsGraphable;}
			set {m_boolIsGraphable = value;}
		}
		
		/// <summary>
		/// Collection control descendent, is used to pass in context menu options for the collection table.
		/// </summary>
		public CollectionFieldDefinitionControl CollectionFieldDefinitionControl
		{
			get {return collectionFieldDefinitionControlStormEvent;}
		}
		private StormEventDataType StormEventDataType
		{
			get {return m_typeStormEventData;}
		}

		#endregion properties
		//==============
		#region Override
		//==============

		/// <summary>
		/// Binds the controls to the model's field definitions.
		/// </summary>
		protected override void InitializeBindings()
		{
			fieldDefinitionControlReturnEvent.FieldDefinition = StormEventElementUserControlModel.ReturnEventFieldDefinition;
			this.collectionFieldDefinitionControlStormEvent.CollectionDomainFieldDefinition = StormEventElementUserControlModel.StormEventCollectionFieldDefinition(StormEventDataType);
		}

		/// <summary>
		/// Subscribes to the model's events.
		/// </summary>
		protected override void InitializeEvents()
		{
            // Paired with DisposeEvents, where removing a new delegate works because delegates
            // compare equal by target and method.
            StormEventElementUserControlModel.LibraryEditorModel.FormatChanged +=
                new FormatChangeHandler(this.LibraryEditorModel_FormatChanged);
		}
				
		/// <summary>
		/// Initializes the control's textual elements for a new locale setting.
		/// </summary>
		protected override void InitializeText()
		{
			this.toolBarButtonProperties.ToolTipText = TextManager.Current["toolBarButtonEdit"];
			this.toolBarButtonGraph.ToolTipText = TextManager.Current["toolBarButtonGraph"];
		}

		/// <summary>
		/// Initializes the toolbar images and button visibility.
		/// </summary>
		protected override void InitializeVisually()
		{
			// Icons are added in this order so edit sits at image index 0 and graph at 1, the
			// indices assigned to the buttons below.
			Icon iconProperties = (Icon) GraphicResourceManager.Current["edit"];
			Icon iconGraph = (Icon) GraphicResourceManager.Current["graph"];

			// Ensures a container exists so the image list is disposed with the control in
			// Dispose.
			if (components == null)
				components = new System.ComponentModel.Container();

			ImageList imagelistUcf = new ImageList(components);
			imagelistUcf.Images.Add(iconProperties);
			imagelistUcf.Images.Add(iconGraph);
			this.toolBarStormEvent.ImageList = imagelistUcf;

			// Properties 
			toolBarButtonProperties.ImageIndex = 0;

			// Graph
			toolBarButtonGraph.ImageIndex = 1;
			
            // If not graphable then need to hide certain buttons on the toolbar
            toolBarButtonSep1.Visible = IsGraphable;
            toolBarButtonGraph.Visible = IsGraphable;
        }

		protected override void DisposeEvents()
		{
            StormEventElementUserControlModel.LibraryEditorModel.FormatChanged -=
                new FormatChangeHandler(this.LibraryEditorModel_FormatChanged);
		}

		protected override void RefreshBoundControls()
		{
            // Only the return event control is refreshed; the grid is left as it is on format
            // changes.
            fieldDefinitionControlReturnEvent.RefreshControls();
		}
		//=================
		#endregion Override
		//=================

		//===============
		#region Privates
		//===============
		private bool EditPropertiesImp(bool aboolInitializeCurve)
		{
			// With no subscribers no settings are edited and the method reports true.
			if (StormEventLibrarySettingsEdited != null)
			{
				EditStormEventLibrarySettingsEventArgs earg = new EditStormEventLibrarySettingsEventArgs(StormEventDataType);
				StormEventLibrarySettingsEdited(this, earg);
				// Handled means the subscriber accepted new settings. The args' StartTime,
				// Increment and EndTime are passed below as the previous values, to be compared
				// with the times now stored on the element.
				if (earg.Handled)
				{
					if (aboolInitializeCurve)
					{
						IsLoading = false;
						InitializeRainfallCurve(earg.StartTime, earg.Increment, earg.EndTime, true);
						IsLoading = false;
						collectionFieldDefinitionControlStormEvent.HandleLeave();
					}
					// Always false here, since Handled was just tested true.
					return (!earg.Handled);
				}
				return true;
			}
			return true;
		}
		private void InitializeRainfallCurve()
		{
			InitializeRainfallCurve(0, 0, 0, false);
		}
		/// <summary>
		/// Reads the element's current start, increment and end times in hours and compares them
		/// with the previous ones. A plain refresh runs when no increment change is requested or
		/// all previous values are zero. A changed increment that still fits between start and end
		/// goes to the table's ChangeIncrement instead. Example: previous 0, 0.5, 6 and current 0,
		/// 0.25, 6 give 0.25 ≠ 0.5 and 0.25 ≤ 6, so the change path runs, while a current increment
		/// of 8 falls through to RefreshData.
		/// </summary>
		private void InitializeRainfallCurve(double adoublePreviousStart, double adoublePreviousStep, double adoublePreviousEnd, bool aboolChangeIncrement)
		{
			// The working unit is set to hours so GetValue below returns hours, matching the
			// Unit.Hours conversions later.
			IField fieldStart = StormEventElementUserControlModel.AttributeNamed("StormEvent_StartTime");
			((IUnitizedField) fieldStart).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
			IField fieldIncrement = StormEventElementUserControlModel.AttributeNamed("StormEvent_Increment");
			((IUnitizedField) fieldIncrement).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
			IField fieldEnd = StormEventElementUserControlModel.AttributeNamed("StormEvent_EndTime");
			((IUnitizedField) fieldEnd).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
			double adoubleStart = (double) fieldStart.GetValue(StormEventElementUserControlModel.LibraryEditorModel.ElementId);
			double adoubleIncrement = (double) fieldIncrement.GetValue(StormEventElementUserControlModel.LibraryEditorModel.ElementId);
			double adoubleEnd = (double) fieldEnd.GetValue(StormEventElementUserControlModel.LibraryEditorModel.ElementId);
			// The toolbar is re-enabled only on the refresh paths; the increment change path
			// leaves it as it is.
			if ((!aboolChangeIncrement) || ((adoublePreviousStart == 0) && (adoublePreviousStep == 0) && (adoublePreviousEnd == 0)))
			{
				RefreshData(adoubleStart, adoubleIncrement, adoubleEnd);
				toolBarStormEvent.Enabled = true;
				return;
			}

			// If the user changes the increment and enters an inverted row count, restore the previous increment and timebased
			// parameters.  Create a dummy rainfall curve outside of the dataset, actually change the properties
			// of the library, refresh the grid and populate the curve, then don't save the previous object.
			if ((aboolChangeIncrement) && (adoubleIncrement != adoublePreviousStep) && (adoubleIncrement <= adoubleEnd - adoubleStart))
			{
				// Restore the previous settings, dummy curve actually saved here
				StormEventElementUserControlModel.StartTimeFieldDefinition.Value = 
					((IUnitizedFieldDefinition) StormEventElementUserControlModel.StartTimeFieldDefinition).DisplayUnit.ConvertFrom(adoublePreviousStart, Unit.Hours);
				StormEventElementUserControlModel.IncrementFieldDefinition.Value = 
					((IUnitizedFieldDefinition) StormEventElementUserControlModel.IncrementFieldDefinition).DisplayUnit.ConvertFrom(adoublePreviousStep, Unit.Hours);
				StormEventElementUserControlModel.EndTimeFieldDefinition.Value = 
					((IUnitizedFieldDefinition) StormEventElementUserControlModel.EndTimeFieldDefinition).DisplayUnit.ConvertFrom(adoublePreviousEnd, Unit.Hours);
				// Commits the restored previous times, then reopens editing so the new times
				// written next are pending in the open edit when ChangeRainfallIncrement runs.
				StormEventElementUserControlModel.LibraryEditorModel.EndEdit();
				StormEventElementUserControlModel.LibraryEditorModel.BeginEdit();

				// Generate a dummy curve re use new layout
				StormEventElementUserControlModel.StartTimeFieldDefinition.Value = 
					((IUnitizedFieldDefinition) StormEventElementUserControlModel.StartTimeFieldDefinition).DisplayUnit.ConvertFrom(adoubleStart, Unit.Hours);
				StormEventElementUserControlModel.IncrementFieldDefinition.Value = 
					((IUnitizedFieldDefinition) StormEventElementUserControlModel.IncrementFieldDefinition).DisplayUnit.ConvertFrom(adoubleIncrement, Unit.Hours);
				StormEventElementUserControlModel.EndTimeFieldDefinition.Value = 
					((IUnitizedFieldDefinition) StormEventElementUserControlModel.EndTimeFieldDefinition).DisplayUnit.ConvertFrom(adoubleEnd, Unit.Hours);
				// The table model gets both the new and the previous times.
				ChangeRainfallIncrement(adoubleStart, adoubleIncrement, adoubleEnd, adoublePreviousStart, adoublePreviousStep, adoublePreviousEnd);
			} 
			else
			{
				RefreshData(adoubleStart, adoubleIncrement, adoubleEnd);
				toolBarStormEvent.Enabled = true;
			}
		}
		/// <summary>
		/// Makes the grid's row count and time column agree with start, increment and end, all in
		/// hours. Existing rows are kept, and rows are appended or trailing rows removed as needed.
		/// </summary>
		private void RefreshData(double adoubleStartTime, double adoubleIncrement, double adoubleEndTime)
		{
			StormEventLibraryCollectionTableEditorModelBase tableRainfall = (StormEventLibraryCollectionTableEditorModelBase) collectionFieldDefinitionControlStormEvent.FlexGridControl.TableModel;
            // Make sure increment is not greater than end time and not zero.  If this occurs clear all rows
            if (adoubleStartTime > adoubleEndTime || adoubleIncrement < 0 || MathLibrary.EqualsWithinAbsoluteTolerance(adoubleIncrement, 0.0, .000001))
            {
				// An inverted range, a negative increment or one within 0.000001 of zero clears
				// every row, indices 0 to Count-1, and leaves the time column untouched.
				if (tableRainfall.Count > 0)
				{
					IList alistRows = new System.Collections.ArrayList(tableRainfall.Count);
					for (int a=tableRainfall.Count, b=0; b<a; b++)
						alistRows.Add(b);
					tableRainfall.RemoveIndices(alistRows);						
				}
				return;
			}
			// Compared with the end time alone, not end minus start. With start 0, increment 3 and
			// end 2 the user is warned, the stored end time becomes 3 hours and the rows are built
			// up to 3 hours.
			if (adoubleIncrement > adoubleEndTime)
			{
				// The warning text uses the display-unit values and labels, not the hour values
				// compared above.
				string astrIncrement = StormEventElementUserControlModel.IncrementFieldDefinition.Value.ToString() + " " + ((IUnitizedFieldDefinition) StormEventElementUserControlModel.IncrementFieldDefinition).DisplayUnit.Label;
				string astrEnd = StormEventElementUserControlModel.EndTimeFieldDefinition.Value.ToString() + " " + ((IUnitizedFieldDefinition) StormEventElementUserControlModel.EndTimeFieldDefinition).DisplayUnit.Label;
				MessageBoxLibrary.ShowWarning(TextManager.Current["incrementLargerThanEndTime", astrIncrement, astrEnd], base.UserControlModel.ApplicationDescription.Label);
				
				IField fieldEndTime = StormEventElementUserControlModel.AttributeNamed("StormEvent_EndTime");
				((IUnitizedField) fieldEndTime).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
				((IEditField) fieldEndTime).SetValue(StormEventElementUserControlModel.LibraryEditorModel.ElementId, adoubleIncrement);
				adoubleEndTime = adoubleIncrement;
			}
			// The row count comes from MathLibrary at the model's time display precision, and the
			// time column is resized to it.
			int aintTotalRows = MathLibrary.GetRowCount(adoubleStartTime, adoubleIncrement, adoubleEndTime, StormEventElementUserControlModel.TimeDisplayPrecision);
			tableRainfall.TimeField.Clear();		// Erase existing data

			tableRainfall.TimeField.Start = adoubleStartTime;
			tableRainfall.TimeField.Step = adoubleIncrement;
			tableRainfall.TimeField.SetValues(SetValuesOperation.ArrayLength, aintTotalRows);
			
			// If row count not equal, populate them
			if ((tableRainfall.Count != aintTotalRows) && (aintTotalRows > tableRainfall.Count))
			{
				tableRainfall.BeginBatchEdit();
				double adoubleTime = adoubleStartTime;
				// Existing rows are kept, so new times continue after them. With start 0,
				// increment 0.5 and two rows, the first new time is 1.0.
				if (tableRainfall.Count > 0)
				{
					// Take the starting point and advance it to the true start point
					adoubleTime = (tableRainfall.Count * adoubleIncrement) + adoubleStartTime;
				}
				IUnitizedFieldDefinition fieldRainfallCurveTime = (IUnitizedFieldDefinition) tableRainfall.FieldDefinitionNamed("RainfallCurveTime");
				// The do-while always adds at least one row. Times are compared after rounding to
				// the display precision so accumulated floating-point error cannot drop the last
				// step. With end 2 and increment 0.5 from 1.0 it adds 1.0, 1.5 and 2.0 and stops
				// at 2.5.
				do
				{
					tableRainfall.BatchAddNew(null, adoubleTime);
					adoubleTime += adoubleIncrement;
				} while (Math.Round(adoubleTime, StormEventElementUserControlModel.TimeDisplayPrecision) <= Math.Round(adoubleEndTime, StormEventElementUserControlModel.TimeDisplayPrecision));
				tableRainfall.EndBatchEdit();
			} 
				// If row count not equal and greater than, remove extra
			else if (tableRainfall.Count > aintTotalRows)
			{
				IList alistRows = new System.Collections.ArrayList(tableRainfall.Count - aintTotalRows);
				int aintRowCountToRemove = tableRainfall.Count - aintTotalRows;
				// This equals aintTotalRows, so the trailing rows from there onward are removed.
				// With 10 rows and a total of 6, indices 6 to 9 go.
				int aintBeginRowIndex = tableRainfall.Count - aintRowCountToRemove;
				for (int a=aintBeginRowIndex; a<tableRainfall.Count; a++)
					alistRows.Add(a);
				tableRainfall.RemoveIndices(alistRows);						
			}
			// If the number of rows are greater than the ones created, we are exceeding the max rows
			// and must start over again
			if (aintTotalRows > tableRainfall.Count)
			{
				aintTotalRows = tableRainfall.Count;
				tableRainfall.TimeField.Clear();		// Erase exiting data
				tableRainfall.TimeField.Start = adoubleStartTime;
				tableRainfall.TimeField.Step = adoubleIncrement;
				tableRainfall.TimeField.SetValues(SetValuesOperation.ArrayLength, aintTotalRows);
			}
		}
		/// <summary>
		/// Applies the new start, increment and end times to the rainfall table, passing along the previous ones.
		/// </summary>
		private void ChangeRainfallIncrement(double adoubleStart, double adoubleIncrement, double adoubleEnd, double adoublePreviousStart, double adoublePreviousIncrement, double adoublePreviousEnd)
		{
			StormEventLibraryCollectionTableEditorModelBase tableRainfall = (StormEventLibraryCollectionTableEditorModelBase) collectionFieldDefinitionControlStormEvent.FlexGridControl.TableModel;
			tableRainfall.ChangeIncrement(adoubleStart, adoubleIncrement, adoubleEnd, adoublePreviousStart, adoublePreviousIncrement, adoublePreviousEnd);
		}
		//===================
		#endregion privates
		//===================

		#region Properties

		private bool IsLoading
		{
			get {return m_boolIsLoading;}
			set {m_boolIsLoading = value;}
		}
        /// <summary>
        /// Casts the base model, so a model of any other type throws InvalidCastException on first
        /// use.
        /// </summary>
        private StormEventLibraryElementEditorFormModel StormEventElementUserControlModel
        {
            get { return (StormEventLibraryElementEditorFormModel)UserControlModel; }
        }
        #endregion Properties

        /// <summary>
        /// Passes the control's Leave on to the grid's HandleLeave.
        /// </summary>
        private void StormEventElementUserControl_Leave(object sender, System.EventArgs e)
		{
			collectionFieldDefinitionControlStormEvent.HandleLeave();
		}



		private void toolBarStormEvent_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Tags are set in InitializeComponent; a button with any other tag, or none, matches
			// no case and does nothing.
			string tag = (string) e.Button.Tag;
			switch (tag)
			{
				case "Properties":
					// The return value is ignored; the curve is rebuilt when the settings event is
					// handled.
					EditPropertiesImp(true);
					break;
				case "Graph":
                    // The graph is drawn from the grid's current table model.
                    StormEventElementUserControlModel.ShowGraph(this.collectionFieldDefinitionControlStormEvent.FlexGridControl.TableModel);
					break;
			}
		}

		private void StormEventElementUserControl_EnabledChanged(object sender, System.EventArgs e)
		{
			// Keeps the toolbar in step with the control's own enabled state.
			toolBarStormEvent.Enabled = Enabled;
		}

		/// <summary>
		/// Runs only while subscribed, between InitializeEvents and DisposeEvents.
		/// </summary>
		private void LibraryEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			RefreshBoundControls();
		}


        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the image list created in InitializeVisually.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out one tab page holding the return event control, the grid and the toolbar. Button
        /// tags drive the ButtonClick switch, and Leave and EnabledChanged are wired to the
        /// handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StormEventLibraryElementUserControl));
            this.tabControlStormEvent = new System.Windows.Forms.TabControl();
            this.tabPageData = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlReturnEvent = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.collectionFieldDefinitionControlStormEvent = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolBarStormEvent = new System.Windows.Forms.ToolBar();
            this.toolBarButtonProperties = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSep1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonGraph = new System.Windows.Forms.ToolBarButton();
            this.tabControlStormEvent.SuspendLayout();
            this.tabPageData.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlStormEvent
            // 
            this.tabControlStormEvent.Controls.Add(this.tabPageData);
            resources.ApplyResources(this.tabControlStormEvent, "tabControlStormEvent");
            this.tabControlStormEvent.Name = "tabControlStormEvent";
            this.tabControlStormEvent.SelectedIndex = 0;
            // 
            // tabPageData
            // 
            this.tabPageData.Controls.Add(this.fieldDefinitionControlReturnEvent);
            this.tabPageData.Controls.Add(this.collectionFieldDefinitionControlStormEvent);
            this.tabPageData.Controls.Add(this.toolBarStormEvent);
            resources.ApplyResources(this.tabPageData, "tabPageData");
            this.tabPageData.Name = "tabPageData";
            // 
            // fieldDefinitionControlReturnEvent
            // 
            this.fieldDefinitionControlReturnEvent.FieldDefinition = null;
            this.fieldDefinitionControlReturnEvent.FieldDefinitionName = null;
            this.fieldDefinitionControlReturnEvent.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlReturnEvent, "fieldDefinitionControlReturnEvent");
            this.fieldDefinitionControlReturnEvent.Name = "fieldDefinitionControlReturnEvent";
            this.fieldDefinitionControlReturnEvent.ReadOnlyDelegate = null;
            this.fieldDefinitionControlReturnEvent.StandardCheckBox = false;
            // 
            // collectionFieldDefinitionControlStormEvent
            // 
            resources.ApplyResources(this.collectionFieldDefinitionControlStormEvent, "collectionFieldDefinitionControlStormEvent");
            this.collectionFieldDefinitionControlStormEvent.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlStormEvent.Name = "collectionFieldDefinitionControlStormEvent";
            this.collectionFieldDefinitionControlStormEvent.NoCollectionDisplayText = "<No Collection>";
            // 
            // toolBarStormEvent
            // 
            resources.ApplyResources(this.toolBarStormEvent, "toolBarStormEvent");
            this.toolBarStormEvent.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonProperties,
            this.toolBarButtonSep1,
            this.toolBarButtonGraph});
            this.toolBarStormEvent.Divider = false;
            this.toolBarStormEvent.Name = "toolBarStormEvent";
            this.toolBarStormEvent.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarStormEvent_ButtonClick);
            // 
            // toolBarButtonProperties
            // 
            this.toolBarButtonProperties.Name = "toolBarButtonProperties";
            this.toolBarButtonProperties.Tag = "Properties";
            // 
            // toolBarButtonSep1
            // 
            this.toolBarButtonSep1.Name = "toolBarButtonSep1";
            this.toolBarButtonSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            resources.ApplyResources(this.toolBarButtonSep1, "toolBarButtonSep1");
            // 
            // toolBarButtonGraph
            // 
            this.toolBarButtonGraph.Name = "toolBarButtonGraph";
            this.toolBarButtonGraph.Tag = "Graph";
            resources.ApplyResources(this.toolBarButtonGraph, "toolBarButtonGraph");
            // 
            // StormEventLibraryElementUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlStormEvent);
            this.Name = "StormEventLibraryElementUserControl";
            this.Leave += new System.EventHandler(this.StormEventElementUserControl_Leave);
            this.EnabledChanged += new System.EventHandler(this.StormEventElementUserControl_EnabledChanged);
            this.tabControlStormEvent.ResumeLayout(false);
            this.tabPageData.ResumeLayout(false);
            this.tabPageData.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
