/*
 * Edits one dimensionless rainfall curve library element as a grid of time rows, with a toolbar
 * holding a Properties button and an optional Graph button. LoadRainfallCurveDictionaryUserControl
 * stores the curve type and then loads the form model, and InitializeBindings binds the grid to
 * the model's collection definition. The Properties button raises
 * DimensionlessCurveLibrarySettingsEdited. When a handler marks it handled,
 * InitializeRainfallCurve reads start, increment and stop from the library attributes, in hours
 * for the Time type and in percent otherwise. It then either rebuilds the time rows through
 * RefreshData or commits the previous range and passes the new step to the table model through
 * ChangeRainfallIncrement.
 */
namespace Syrofen.StormSewer.Forms.Components.Rainfall
{
	public class RainfallCurveDictionaryLibraryElementUserControl : Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl
	{
		#region Private Fields

		/// <summary>
		/// Chooses which attribute set InitializeRainfallCurve reads: the Time type uses the
		/// hour-based StartTime/IncrementTime/StopTime attributes, and any other type uses the
		/// percent-based dimensionless ones.
		/// </summary>
		private Syrofen.Domain.LibraryObjects.DimensionlessRainfallCurveType m_typeTimeType;
		/// <summary>
		/// Set true while UpdateTimeColumn rebuilds the rows and cleared afterwards.
		/// </summary>
		private bool m_boolIsLoading;
		/// <summary>
		/// Read by InitializeVisually to show or hide the Graph button and its separator, so it has
		/// to be set before that method runs.
		/// </summary>
		private bool m_boolIsGraphable;

		#endregion

		#region Constructors                                                                            

		public RainfallCurveDictionaryLibraryElementUserControl()
		{
			InitializeComponent();
		}

		#endregion

		#region Public Methods                                                                          

		/// <summary>
		/// The curve type is stored before the model is loaded, so TimeType is already in place for
		/// anything LoadUserControl runs.
		/// </summary>
		public void LoadRainfallCurveDictionaryUserControl(Syrofen.Framework.Application.SyrofenContainerControlModel amodelUserControl, Syrofen.Domain.LibraryObjects.DimensionlessRainfallCurveType atypeTimeType)
		{
			m_typeTimeType = atypeTimeType;
			LoadUserControl(amodelUserControl);
		}

		/// <summary>
		/// Handlers receive the current TimeType in the args. A handler that sets Handled also
		/// supplies StartTime, Increment and EndTime, and EditPropertiesImp passes these to
		/// InitializeRainfallCurve as the previous range.
		/// </summary>
		public delegate void EditDimensionlessCurveLibrarySettingsDelegate(object sender, Syrofen.StormSewer.Support.StormEvents.EditDimensionlessCurveSettingsEventArgs e);
		public event EditDimensionlessCurveLibrarySettingsDelegate DimensionlessCurveLibrarySettingsEdited;

		/// <summary>
		/// Rebuilds the time rows from the stored attribute values without any step-change
		/// handling, then lets the grid run its leave handling so pending edits are processed.
		/// </summary>
		public void UpdateTimeColumn()
		{
			IsLoading = true;
			InitializeRainfallCurve();
			IsLoading = false;
			DimensionlessRainfallCurveControl.HandleLeave();
		}

		/// <summary>
		/// Returns false only when a subscriber marks the event handled, and true when there is no
		/// subscriber or the event goes unhandled.
		/// </summary>
		public bool EditProperties(bool aboolInitializeCurve)
		{
			return EditPropertiesImp(aboolInitializeCurve);
		}

		/// <summary>
		/// Enables or disables the whole toolbar and the Properties button together.
		/// </summary>
		public void RefreshControls(bool aboolEnabled)
		{
			toolBarStormEvent.Enabled = aboolEnabled;
			toolBarButtonProperties.Enabled = aboolEnabled;
		}

		#endregion

		#region Public Properties                                                                       

		/// <summary>
		/// Returns the same grid as CollectionFieldDefinitionControl.
		/// </summary>
		public Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl DimensionlessRainfallCurveControl
		{
			get 
			{
				return collectionFieldDefinitionControlStormEvent;
			}
		}
		
		public bool IsGraphable
		{
			get { return m_boolIsGraphable; }
			set
			{
				m_boolIsGraphable = value;
			}
		}

		public Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl CollectionFieldDefinitionControl
		{
			get
			{
				return collectionFieldDefinitionControlStormEvent;
			}
		}
		#endregion
		                                                                                                            
		#region Private Properties                                                                      

		Syrofen.Domain.LibraryObjects.DimensionlessRainfallCurveType TimeType
		{
			get{ return m_typeTimeType; }
		}

		private bool IsLoading
		{
			get
			{
				return m_boolIsLoading;
			}

			set
			{
				m_boolIsLoading = value;
			}
		}

		/// <summary>
		/// A direct cast, so a UserControlModel of any other type throws InvalidCastException on
		/// first use.
		/// </summary>
		private Syrofen.StormSewer.Application.Components.EngineeringLibraries.Rainfall.RainfallCurveDictionaryLibraryElementEditorFormModel DimensionlessCurveFormModel
		{
			get
			{
				return ((Syrofen.StormSewer.Application.Components.EngineeringLibraries.Rainfall.RainfallCurveDictionaryLibraryElementEditorFormModel)(UserControlModel));
			}
		}
		#endregion


		#region Protected Methods                                                                       

		/// <summary>
		/// Points the grid at the model's collection definition, which is the table RefreshData and
		/// ChangeRainfallIncrement later work on through FlexGridControl.TableModel.
		/// </summary>
		protected override void InitializeBindings()
		{
			collectionFieldDefinitionControlStormEvent.CollectionDomainFieldDefinition = DimensionlessCurveFormModel.CollectionDomainFieldDefinition;
		}

		protected override void InitializeEvents()
		{
		}

		protected override void InitializeText()
		{
			toolBarButtonProperties.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonEdit"];
			toolBarButtonGraph.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonGraph"];
		}

		/// <summary>
		/// Builds the toolbar image list with the edit icon at index 0 and the graph icon at index
		/// 1. The list is created inside the components container, created here if missing, so
		/// Dispose releases it along with the control.
		/// </summary>
		protected override void InitializeVisually()
		{
			System.Drawing.Icon icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["edit"];
			System.Drawing.Icon graphIcon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["graph"];

			if (this.components == null) this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ImageList imageList1 = new System.Windows.Forms.ImageList(this.components);
			imageList1.Images.Add(icon);
			imageList1.Images.Add(graphIcon);

			toolBarStormEvent.ImageList = imageList1;
			toolBarButtonProperties.ImageIndex = 0;
			toolBarButtonGraph.ImageIndex = 1;

			// The separator is hidden together with the Graph button, so a non-graphable control
			// shows only the Properties button.
			toolBarButtonSep1.Visible = IsGraphable;
			toolBarButtonGraph.Visible = IsGraphable;
		}

		protected override void DisposeEvents()
		{
		}

		protected override void RefreshBoundControls()
		{
		}
		#endregion

		/// <summary>
		/// Raises the settings event and, when it is handled and aboolInitializeCurve is true,
		/// rebuilds the curve using the handler's start, increment and end values as the previous
		/// range. The curve is left unchanged otherwise.
		/// </summary>
		private bool EditPropertiesImp(bool aboolInitializeCurve)
		{
			// With no subscriber nothing is edited and the method reports true.
			if (DimensionlessCurveLibrarySettingsEdited != null)
			{
				Syrofen.StormSewer.Support.StormEvents.EditDimensionlessCurveSettingsEventArgs edsea = new Syrofen.StormSewer.Support.StormEvents.EditDimensionlessCurveSettingsEventArgs(TimeType);
				DimensionlessCurveLibrarySettingsEdited(this, edsea);
				if (edsea.Handled)
				{
					if (aboolInitializeCurve)
					{
						IsLoading = false;

						// Passing true for aboolChangeIncrement lets InitializeRainfallCurve
						// compare the stored increment with the handler's value and convert the
						// existing rows when the step differs.
						InitializeRainfallCurve(edsea.StartTime, edsea.Increment, edsea.EndTime, true);
						IsLoading = false;
						DimensionlessRainfallCurveControl.HandleLeave();
					}

					return !edsea.Handled;
				}
				return true;
			}
			return true;
		}

		/// <summary>
		/// Initalizes the rainfall curv.
		/// </summary>
		private void InitializeRainfallCurve()
		{
			// All-zero previous values together with false always take the plain refresh branch in
			// the overload below.
			InitializeRainfallCurve(0.0, 0.0, 0.0, false);
		}

		/// <summary>
		/// Initalizes the rainfall curv.
		/// </summary>
		private void InitializeRainfallCurve(double adoublePreviousStart, double adoublePreviousStep, double adoublePreviousEnd, bool aboolChangeIncrement)
		{
			// Filled from the element's stored attributes, in hours for the Time type or in
			// percent for the dimensionless type, and used as the new range.
			double adoubleStart = 0, adoubleIncrement = 0, adoubleStop = 0;
			
			Syrofen.Support.Support.IField fieldStart = null;
			Syrofen.Support.Support.IField fieldIncrement = null;
			Syrofen.Support.Support.IField fieldEnd = null;

			// The working unit is set on each field before GetValue, so the value read comes back
			// in hours for the Time type.
			if (TimeType == Syrofen.Domain.LibraryObjects.DimensionlessRainfallCurveType.Time)
			{
				fieldStart = DimensionlessCurveFormModel.EngineeringLibraryAttributeNamed("StartTime");
				((Syrofen.Domain.IUnitizedField)fieldStart).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Hours;

				fieldIncrement = DimensionlessCurveFormModel.EngineeringLibraryAttributeNamed("IncrementTime");
				((Syrofen.Domain.IUnitizedField)fieldIncrement).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Hours;

				fieldEnd = DimensionlessCurveFormModel.EngineeringLibraryAttributeNamed("StopTime");
				((Syrofen.Domain.IUnitizedField)fieldEnd).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Hours;

				adoubleStart = (double)fieldStart.GetValue(DimensionlessCurveFormModel.LibraryEditorModel.ElementId);
				// The increment is rounded to six decimals, for example 0.1234567 becomes
				// 0.123457; start and stop are used unrounded.
				adoubleIncrement = System.Math.Round((double)fieldIncrement.GetValue(DimensionlessCurveFormModel.LibraryEditorModel.ElementId), 6);
				adoubleStop = (double)fieldEnd.GetValue(DimensionlessCurveFormModel.LibraryEditorModel.ElementId);
			}
			else
			{
				// Dimensionless curves read their own attribute set with the working unit set to
				// percent.
				fieldStart = DimensionlessCurveFormModel.EngineeringLibraryAttributeNamed("StartDimTime");
				((Syrofen.Domain.IUnitizedField)fieldStart).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.PercentPercent;

				fieldIncrement = DimensionlessCurveFormModel.EngineeringLibraryAttributeNamed("DimIncrement");
				((Syrofen.Domain.IUnitizedField)fieldIncrement).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.PercentPercent;

				fieldEnd = DimensionlessCurveFormModel.EngineeringLibraryAttributeNamed("StopDimTime");
				((Syrofen.Domain.IUnitizedField)fieldEnd).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.PercentPercent;

				adoubleStart = (double)fieldStart.GetValue(DimensionlessCurveFormModel.LibraryEditorModel.ElementId);
				adoubleIncrement = System.Math.Round((double)fieldIncrement.GetValue(DimensionlessCurveFormModel.LibraryEditorModel.ElementId), 6);
				adoubleStop = (double)fieldEnd.GetValue(DimensionlessCurveFormModel.LibraryEditorModel.ElementId);
			}

			// When no step change was asked for, or every previous value is zero as with the
			// parameterless overload, the rows are simply regenerated from the stored range and
			// the toolbar is re-enabled.
			if (!aboolChangeIncrement || (adoublePreviousStart == 0 && adoublePreviousStep == 0 && adoublePreviousEnd == 0))
			{
				RefreshData(adoubleStart, adoubleIncrement, adoubleStop);
				toolBarStormEvent.Enabled = true;
				return;
			}

			Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall.RainfallDictionaryCollectionTableEditorModelBase dimensionlessCurveTableEditorModel = (Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall.RainfallDictionaryCollectionTableEditorModelBase)DimensionlessRainfallCurveControl.FlexGridControl.TableModel;

			// The conversion path runs only when the step really differs from the previous one and
			// the table already has rows. Otherwise the else branch below regenerates the rows.
			if (aboolChangeIncrement && adoubleIncrement != adoublePreviousStep && dimensionlessCurveTableEditorModel.Count > 0)
			{
				if (TimeType == Syrofen.Domain.LibraryObjects.DimensionlessRainfallCurveType.Time)
				{
					// The previous start, step and end are written back first, converted from
					// hours into each field's display unit, so that EndEdit commits the old range
					// before a new edit receives the new values.
					DimensionlessCurveFormModel.StartTimeFieldDefinition.Value = ((Syrofen.Framework.Adapting.IUnitizedFieldDefinition)DimensionlessCurveFormModel.StartTimeFieldDefinition).DisplayUnit.ConvertFrom(adoublePreviousStart, Syrofen.Support.Units.Unit.Hours);
					DimensionlessCurveFormModel.IncrementFieldDefinition.Value = ((Syrofen.Framework.Adapting.IUnitizedFieldDefinition)DimensionlessCurveFormModel.IncrementFieldDefinition).DisplayUnit.ConvertFrom(adoublePreviousStep, Syrofen.Support.Units.Unit.Hours);
					DimensionlessCurveFormModel.EndTimeFieldDefinition.Value = ((Syrofen.Framework.Adapting.IUnitizedFieldDefinition)DimensionlessCurveFormModel.EndTimeFieldDefinition).DisplayUnit.ConvertFrom(adoublePreviousEnd, Syrofen.Support.Units.Unit.Hours);
					DimensionlessCurveFormModel.LibraryEditorModel.EndEdit();

					//This commits all of the changes. We are going to do this because we really don't have a choice.
					DimensionlessCurveFormModel.LibraryEditorModel.BeginEdit();
					DimensionlessCurveFormModel.StartTimeFieldDefinition.Value = ((Syrofen.Framework.Adapting.IUnitizedFieldDefinition)DimensionlessCurveFormModel.StartTimeFieldDefinition).DisplayUnit.ConvertFrom(adoubleStart, Syrofen.Support.Units.Unit.Hours);
					DimensionlessCurveFormModel.IncrementFieldDefinition.Value = ((Syrofen.Framework.Adapting.IUnitizedFieldDefinition)DimensionlessCurveFormModel.IncrementFieldDefinition).DisplayUnit.ConvertFrom(adoubleIncrement, Syrofen.Support.Units.Unit.Hours);
					DimensionlessCurveFormModel.EndTimeFieldDefinition.Value = ((Syrofen.Framework.Adapting.IUnitizedFieldDefinition)DimensionlessCurveFormModel.EndTimeFieldDefinition).DisplayUnit.ConvertFrom(adoubleStop, Syrofen.Support.Units.Unit.Hours);
				}
				else
				{
					// Same sequence as the Time branch, but on the dimensionless field definitions
					// with unitless percent as the source unit.
					DimensionlessCurveFormModel.DimStartTimeFieldDefinition.Value = ((Syrofen.Framework.Adapting.IUnitizedFieldDefinition)DimensionlessCurveFormModel.DimStartTimeFieldDefinition).DisplayUnit.ConvertFrom(adoublePreviousStart, Syrofen.Support.Units.Unit.UnitlessPercent);
					DimensionlessCurveFormModel.DimIncrementFieldDefinition.Value = ((Syrofen.Framework.Adapting.IUnitizedFieldDefinition)DimensionlessCurveFormModel.DimIncrementFieldDefinition).DisplayUnit.ConvertFrom(adoublePreviousStep, Syrofen.Support.Units.Unit.UnitlessPercent);
					DimensionlessCurveFormModel.DimEndTimeFieldDefinition.Value = ((Syrofen.Framework.Adapting.IUnitizedFieldDefinition)DimensionlessCurveFormModel.DimEndTimeFieldDefinition).DisplayUnit.ConvertFrom(adoublePreviousEnd, Syrofen.Support.Units.Unit.UnitlessPercent);
					DimensionlessCurveFormModel.LibraryEditorModel.EndEdit();

					//This commits all of the changes. We are going to do this because we really don't have a choice.
					DimensionlessCurveFormModel.LibraryEditorModel.BeginEdit();
					DimensionlessCurveFormModel.DimStartTimeFieldDefinition.Value = ((Syrofen.Framework.Adapting.IUnitizedFieldDefinition)DimensionlessCurveFormModel.DimStartTimeFieldDefinition).DisplayUnit.ConvertFrom(adoubleStart, Syrofen.Support.Units.Unit.UnitlessPercent);
					DimensionlessCurveFormModel.DimIncrementFieldDefinition.Value = ((Syrofen.Framework.Adapting.IUnitizedFieldDefinition)DimensionlessCurveFormModel.DimIncrementFieldDefinition).DisplayUnit.ConvertFrom(adoubleIncrement, Syrofen.Support.Units.Unit.UnitlessPercent);
					DimensionlessCurveFormModel.DimEndTimeFieldDefinition.Value = ((Syrofen.Framework.Adapting.IUnitizedFieldDefinition)DimensionlessCurveFormModel.DimEndTimeFieldDefinition).DisplayUnit.ConvertFrom(adoubleStop, Syrofen.Support.Units.Unit.UnitlessPercent);
				}

				// Hands both the new and the previous range to the table model so it can rework
				// the existing rows for the new step.
				ChangeRainfallIncrement(adoubleStart, adoubleIncrement, adoubleStop, adoublePreviousStart, adoublePreviousStep, adoublePreviousEnd);
			}
			else
			{
				RefreshData(adoubleStart, adoubleIncrement, adoubleStop);
				toolBarStormEvent.Enabled = true;
			}
		}
		
		/// <summary>
		/// Changes the rainfall increment.
		/// </summary>
		private void ChangeRainfallIncrement(double adoubleStart, double adoubleIncrement, double adoubleEnd, double adoublePreviousStart, double adoublePreviousIncrement, double adoublePreviousEnd)
		{
			// Delegates to the grid's table model, which must be a
			// RainfallDictionaryCollectionTableEditorModelBase or the cast throws.
			Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall.RainfallDictionaryCollectionTableEditorModelBase dimensionlessCurveTableEditorModel = (Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall.RainfallDictionaryCollectionTableEditorModelBase)DimensionlessRainfallCurveControl.FlexGridControl.TableModel;
			dimensionlessCurveTableEditorModel.ChangeIncrement(adoubleStart, adoubleIncrement, adoubleEnd, adoublePreviousStart, adoublePreviousIncrement, adoublePreviousEnd);
		}
		
		/// <summary>
		/// Refreshes the data.
		/// </summary>
		/// <param name="adoubleStartTime">The ado double start.</param>
		/// <param name="adoubleIncrement">The ado double increment.</param>
		/// <param name="adoubleEndTime">The ado double end.</param>
		private void RefreshData(double adoubleStartTime, double adoubleIncrement, double adoubleEndTime)
		{
			// Brings the table's time column, synthetic time column and row count into line with
			// the range start..end at the given step, adding or trimming rows at the end.
			Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall.RainfallDictionaryCollectionTableEditorModelBase dimensionlessCurveTableEditorModel = (Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall.RainfallDictionaryCollectionTableEditorModelBase)DimensionlessRainfallCurveControl.FlexGridControl.TableModel;

			// An invalid range removes every row and stops. This covers start after end, for
			// example 2 to 1, a negative step, or a step within 1e-06 of zero.
			if (adoubleStartTime > adoubleEndTime || adoubleIncrement < 0 || Syrofen.Support.Library.MathLibrary.EqualsWithinAbsoluteTolerance(adoubleIncrement, 0, 1e-06))
			{
				if (dimensionlessCurveTableEditorModel.Count > 0)
				{
					// Collects every index from 0 to Count-1 so RemoveIndices clears the whole
					// table in one call.
					System.Collections.IList indexList = new System.Collections.ArrayList(dimensionlessCurveTableEditorModel.Count);
					for(int ii = dimensionlessCurveTableEditorModel.Count, jj = 0; jj < ii; jj++)
					{
						indexList.Add(jj);
					}
					dimensionlessCurveTableEditorModel.RemoveIndices(indexList);
				}

				return;
			}

			// The helper's estimate is then adjusted by comparing rowCount × step with the end
			// value. For example, with step 0.25 and end 1.0, an estimate of 3 gives 0.75 < 1.0
			// and becomes 4, while an estimate of 5 gives 1.25 > 1.0 and becomes 4 with the flag
			// set.
			int rowCount = Syrofen.Support.Library.MathLibrary.GetRowCount(adoubleStartTime, adoubleIncrement, adoubleEndTime, DimensionlessCurveFormModel.Time_SyntheticFormatter.DecimalDigits);
			// Records that the count was lowered by one, so the trimming branch below can add that
			// row back before deciding how many rows to delete.
			bool removeOneFromRowCount = false;
			if (rowCount * adoubleIncrement != adoubleEndTime)
			{
				if (rowCount * adoubleIncrement < adoubleEndTime)
				{
					rowCount++;
					removeOneFromRowCount = false;
				}
				else if (rowCount * adoubleIncrement > adoubleEndTime)
				{
					rowCount--;
					removeOneFromRowCount = true;
				}
			}

			// Each generated column is cleared and refilled with rowCount values from the start at
			// the given step.
			dimensionlessCurveTableEditorModel.TimeField.Clear();
			// The time column and the synthetic column below both keep the exact fractional
			// start and step values.
			dimensionlessCurveTableEditorModel.TimeField.Start = adoubleStartTime;
			dimensionlessCurveTableEditorModel.TimeField.Step = adoubleIncrement;
			dimensionlessCurveTableEditorModel.TimeField.SetValues(Syrofen.Support.Support.SetValuesOperation.Add, rowCount);

			dimensionlessCurveTableEditorModel.SyntheticTimeField.Clear();
			dimensionlessCurveTableEditorModel.SyntheticTimeField.Start = adoubleStartTime;
			dimensionlessCurveTableEditorModel.SyntheticTimeField.Step = adoubleIncrement;
			dimensionlessCurveTableEditorModel.SyntheticTimeField.SetValues(Syrofen.Support.Support.SetValuesOperation.Add, rowCount);

			// The first test is implied by the second, so in effect this branch runs whenever the
			// table has fewer rows than rowCount.
			if (dimensionlessCurveTableEditorModel.Count != rowCount && rowCount > dimensionlessCurveTableEditorModel.Count)
			{
				dimensionlessCurveTableEditorModel.BeginBatchEdit();
				double adoubleNextTime = adoubleStartTime;
				if (dimensionlessCurveTableEditorModel.Count > 0)
				{
					// New rows continue from the last existing row. For example, with 2 rows,
					// start 0 and step 0.5, the next time is 1.0.
					adoubleNextTime = dimensionlessCurveTableEditorModel.Count * adoubleIncrement + adoubleStartTime;
				}
				Syrofen.Framework.Adapting.IUnitizedFieldDefinition definition = (Syrofen.Framework.Adapting.IUnitizedFieldDefinition)dimensionlessCurveTableEditorModel.FieldDefinitionNamed("RainfallCurveTime");

				do
				{
					// Each new row has a null first value and the time as its second value.
					dimensionlessCurveTableEditorModel.BatchAddNew(new object[] { null, adoubleNextTime});

					adoubleNextTime += adoubleIncrement;
				} while (System.Math.Round(adoubleNextTime, DimensionlessCurveFormModel.TimeDisplayPrecision) <= System.Math.Round(adoubleEndTime, DimensionlessCurveFormModel.TimeDisplayPrecision));
				dimensionlessCurveTableEditorModel.EndBatchEdit();
			}
			else if (dimensionlessCurveTableEditorModel.Count > rowCount)
			{
				// Restores the row that was subtracted when the estimate overshot, so that row is
				// not deleted.
				if (removeOneFromRowCount)
				{
					rowCount++;
				}
				// Removes only the tail. For example, with 6 rows and rowCount 4, firstIndex is 4
				// and indices 4 and 5 are removed.
				System.Collections.IList removeList = new System.Collections.ArrayList(dimensionlessCurveTableEditorModel.Count - rowCount);
				int rowsToDelete = dimensionlessCurveTableEditorModel.Count - rowCount;
				int firstIndex = dimensionlessCurveTableEditorModel.Count - rowsToDelete;
				for(int ii = firstIndex; ii < dimensionlessCurveTableEditorModel.Count; ii++)
				{
					removeList.Add(ii);
				}
				dimensionlessCurveTableEditorModel.RemoveIndices(removeList);
			}

			// If the table still holds fewer rows than the generated columns, for example because
			// the add loop stopped early, both columns are regenerated to the actual row count.
			if (rowCount > dimensionlessCurveTableEditorModel.Count)
			{
				rowCount = dimensionlessCurveTableEditorModel.Count;
				
				dimensionlessCurveTableEditorModel.TimeField.Clear();
				dimensionlessCurveTableEditorModel.TimeField.Start = adoubleStartTime;
				dimensionlessCurveTableEditorModel.TimeField.Step = adoubleIncrement;
				dimensionlessCurveTableEditorModel.TimeField.SetValues(Syrofen.Support.Support.SetValuesOperation.Add, rowCount);

				dimensionlessCurveTableEditorModel.SyntheticTimeField.Clear();
				dimensionlessCurveTableEditorModel.SyntheticTimeField.Start = adoubleStartTime;
				dimensionlessCurveTableEditorModel.SyntheticTimeField.Step = adoubleIncrement;
				dimensionlessCurveTableEditorModel.SyntheticTimeField.SetValues(Syrofen.Support.Support.SetValuesOperation.Add, rowCount);
			}
		}

		#region Component Designer generated code                                                       
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabControlStormEvent;
		private System.Windows.Forms.TabPage tabPageData;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlStormEvent;
		/// <summary>
		/// Hosts the Properties, separator and Graph buttons, which toolBarStormEvent_ButtonClick
		/// tells apart by their Tag strings.
		/// </summary>
		private System.Windows.Forms.ToolBar toolBarStormEvent;
		private System.Windows.Forms.ToolBarButton toolBarButtonProperties;
		private System.Windows.Forms.ToolBarButton toolBarButtonSep1;
		private System.Windows.Forms.ToolBarButton toolBarButtonGraph;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposing components also releases the image list that InitializeVisually attaches
			// to the toolbar.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Syrofen.StormSewer.Forms.Components.Rainfall.RainfallCurveDictionaryLibraryElementUserControl));
			this.tabControlStormEvent = new System.Windows.Forms.TabControl();
			this.tabPageData = new System.Windows.Forms.TabPage();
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
			resources.ApplyResources(this.tabControlStormEvent, "tabControlStormEvent");
			this.tabControlStormEvent.Controls.Add(this.tabPageData);
			this.tabControlStormEvent.Name = "tabControlStormEvent";
			this.tabControlStormEvent.SelectedIndex = 0;
			// 
			// tabPageData
			// 
			this.tabPageData.Controls.Add(this.collectionFieldDefinitionControlStormEvent);
			this.tabPageData.Controls.Add(this.toolBarStormEvent);
			resources.ApplyResources(this.tabPageData, "tabPageData");
			this.tabPageData.Name = "tabPageData";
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
			// RainfallCurveDictionaryLibraryElementUserControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControlStormEvent);
			this.Name = "RainfallCurveDictionaryLibraryElementUserControl";
			this.Leave += new System.EventHandler(this.RainfallCurveDictionaryLibraryElementUserControl_Leave);
			this.EnabledChanged += new System.EventHandler(this.RainfallCurveDictionaryLibraryElementUserControl_EnabledChanged);
			this.tabControlStormEvent.ResumeLayout(false);
			this.tabPageData.ResumeLayout(false);
			this.tabPageData.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region Control Event Methods                                                                   

		/// <summary>
		/// Dispatches on the Tag strings set in InitializeComponent. The separator has no Tag, so
		/// its null value matches no case and a click on it does nothing.
		/// </summary>
		private void toolBarStormEvent_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch ((string)e.Button.Tag)
			{
				case "Properties":
					// The return value is ignored here because the button click has nothing to
					// report to.
					EditPropertiesImp(true);
					break;
				case "Graph":
					// Graphs the grid's current table model rather than the stored attributes.
					DimensionlessCurveFormModel.ShowGraph(DimensionlessRainfallCurveControl.FlexGridControl.TableModel);
					break;
			}
		}
		#endregion

		private void RainfallCurveDictionaryLibraryElementUserControl_Leave(object sender, System.EventArgs e)
		{
			// Leaving the control hands off to the grid so that any pending cell edit is
			// processed.
			DimensionlessRainfallCurveControl.HandleLeave();
		}

		private void RainfallCurveDictionaryLibraryElementUserControl_EnabledChanged(object sender, System.EventArgs e)
		{
			// Keeps the toolbar's enabled state in step with the control's, which can override a
			// value set earlier by RefreshControls.
			toolBarStormEvent.Enabled = Enabled;
		}
	}
}
