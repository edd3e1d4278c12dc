/*
 * Shows a pressure calculation results summary for one subnetwork of a scenario as a list. Row 0
 * is an "all time steps" row, and each later row is one time step reported by the active numerical
 * engine. Field definitions are built with a time-step field first, then each result field paired
 * with its summary field; four of them are shown as columns. Project and scenario events rebuild
 * the element manager over fresh time steps and raise an ItemsReset notification. Copy turns the
 * visible columns into tab-separated text.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.EditorModel.Scenarios;



namespace Syrofen.Water.Forms.EditorModel.Scenarios
{
	public class PressureCalculationResultsSummaryListViewEditorModel : TimeVariantTableEditorModelBase, IListViewEditorModel
	{

		/// <summary>
		/// Cached by LabelField on first access.
		/// </summary>
		IEditField m_fieldLabel;
		/// <summary>
		/// Set directly on load and scenario change; when null, the ActiveScenario getter looks it
		/// up lazily from the current scenario id.
		/// </summary>
		IScenario m_scenarioActive = null;

		/// <summary>
		/// Built together with m_FieldLabelToFieldMap on the first call to GraphableFieldNames;
		/// FieldLabelToFieldMap returns null until that call has run.
		/// </summary>
		ArrayList m_supportedGraphableFieldNames;
		Hashtable m_FieldLabelToFieldMap;

		private IDomainApplicationModel m_domainapplicationModel;
		/// <summary>
		/// Backs both ActiveScenarioId and ScenarioId, so changing one changes the other.
		/// </summary>
		private int m_intScenarioId;
		/// <summary>
		/// Exposed as ElementId and passed to the result connection when time steps are read.
		/// </summary>
		private int m_intPressureSubnetworkID;

		/// <summary>
		/// Status values over time, filled on the first GetIndexOfImageAt call with results and
		/// then reused for every later row.
		/// </summary>
		object[] m_epaStatus = null;



		#region PressureCalculationResultsSummaryListViewEditorModel

		/// <summary>
		/// The three fields must be set before the definitions are built.
		/// InitializeFieldDefinitions reads TimeSteps, which needs ScenarioId, ElementId and,
		/// through DomainProject, the application model.
		/// </summary>
		public PressureCalculationResultsSummaryListViewEditorModel(int scenarioId,
			IDomainApplicationModel domainapplicationModel, 
			TimeStepElementListManager listManager, string stringName,
			NumericPresentationManager anpm, IScenarioManager scenarioManager,
			int subnetworkID) : base(listManager, stringName, anpm, scenarioManager)
		{
			m_intPressureSubnetworkID = subnetworkID;
			m_intScenarioId = scenarioId;
			m_domainapplicationModel = domainapplicationModel;

			InitializeFieldDefinitions();
			InitializeColumnDefinitions();

		}

		#endregion

		#region Custom Methods


		/// <summary>
		/// Ids below 1 give an empty string; otherwise the scenario's Label field value is
		/// returned.
		/// </summary>
		public string ActiveScenarioLabelFor(int scenarioID)
		{
			if (scenarioID < 1) return string.Empty;

			IField labelField = ScenarioManager.ModelingElementField("Label");
			return (string)labelField.GetValue(scenarioID);
		}


		/// <summary>
		/// Refreshes the results from the Hydraulics engine and reloads them into the 
		/// ElementManager
		/// </summary>
		public void LoadResults()
		{
			LoadResults(true);
		}
		

		/// <summary>
		/// Refreshes the results from the Hydraulics engine and reloads them into the 
		/// ElementManager
		/// </summary>
		public void LoadResults(bool refresh)
		{
			LoadResults(ScenarioManager.ActiveScenarioID, refresh);
		}

		
		/// <summary>
		/// Refreshes the results from the Hydraulics engine and reloads them into the 
		/// ElementManager
		/// </summary>
		public void LoadResults(int scenarioID)
		{
			LoadResults(scenarioID, true);
		}
		

		/// <summary>
		/// Refreshes the results from the Hydraulics engine and reloads them into the 
		/// ElementManager
		/// </summary>
		public void LoadResults(int scenarioID, bool refresh)
		{

			// Ids below 1 are ignored and leave the current contents untouched.
			if(scenarioID < 1) return;

			((Syrofen.Framework.Manager.IObjectListManager)ElementManager).Elements().Clear();

			// Must come before the ActiveScenario lookup, because ActiveScenarioId reads this
			// field.
			m_intScenarioId = scenarioID;
			this.ActiveScenario = (IScenario) ScenarioManager.Element(ActiveScenarioId);

			// The new manager is built over the time steps of the newly selected scenario; the
			// first field definition is then given the same array.
			m_ielementmanager = new TimeStepElementListManager(TimeSteps, ActiveScenarioId, ScenarioManager);

			((PressureCalcSummaryTimeStepFieldDefinition) FieldDefinitions[0]).SetValueAt(0, TimeSteps);

			// With refresh false no reset is raised, but Position is still set to -1 in both
			// cases.
			if (refresh) OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
			this.Position = -1;
		}

		/// <summary>
		/// Produces a header line of column labels, then one line per row including the summary row
		/// 0. Cells end with a tab and lines with CRLF. The progress indicator gets one step per
		/// row between BeginTask and EndTask.
		/// </summary>
		public string Copy(IProgressIndicator progressIndicator)
		{
			string copiedString = string.Empty;
			progressIndicator.IncrementTask();
			progressIndicator.BeginTask(this.Count);

			for (int j=0; j<base.ColumnDefinitions.Count; j++)
				copiedString = copiedString + ((ColumnDefinition) this.ColumnDefinitions[j]).Label + "\t";
			copiedString = copiedString + "\r\n";

			for (int i = 0; i < this.Count; i++)
			{
				for (int j=0; j<base.ColumnDefinitions.Count; j++)
				{
					// The column index picks the formatting, so this depends on the order set in
					// InitializeColumnDefinitions.
					switch (j)
					{
						case 0:
						// Column 0 uses the row label, so row 0 prints the "AllTimeSteps" text
						// rather than a time.
						copiedString = copiedString + GetRowLabelAt(i) + "\t";
							continue;
						case 3:
							// Column 3 is relative flow change: the stored string is parsed to a
							// double and re-formatted with the relative flow change formatter.
							copiedString = copiedString + FormatRelativeFlowChange(System.Convert.ToDouble((string)((ColumnDefinition)this.ColumnDefinitions[j]).GetValueAt(i))) + "\t";
							continue;
						default:
							// Real columns already return formatted strings and are cast; other
							// types go through ToString.
							FieldDataType type = ((ColumnDefinition) ColumnDefinitions[j]).FieldDataType;
							if (type == FieldDataType.Real)
							{
								copiedString = copiedString + (string) ((ColumnDefinition) this.ColumnDefinitions[j]).GetValueAt(i) + "\t";
							}
							else
							{
								copiedString = copiedString + ((ColumnDefinition) this.ColumnDefinitions[j]).GetValueAt(i).ToString() + "\t";
							}
							continue;
					}
				}
				copiedString = copiedString + "\r\n";
				progressIndicator.IncrementStep();
			}
			progressIndicator.EndTask();
			return copiedString;
		}

		#endregion

		#region IDomainProjectUser Members
		public void HandleProjectOpened(ProjectEventArgs apea)
		{
			UpdateEditorModel(apea.Project);
		}


		public void HandleProjectChanged(ProjectEventArgs apea)
		{
			// Only open projects trigger a rebuild; a null or closed project is ignored.
			if (apea.Project != null && apea.Project.IsOpen) UpdateEditorModel(apea.Project);
		}

		/// <summary>
		/// Leaves an empty element manager with no time steps and scenario 0. ScenarioManager
		/// becomes null, so InitializeFieldDefinitions and InitializeColumnDefinitions would add
		/// nothing until a project is opened again.
		/// </summary>
		public void HandleProjectClosed(ProjectEventArgs apea)
		{
			// Clean up when the project is closed
			this.m_ielementmanager = new TimeStepElementListManager(new double[0], 0, null);
			ScenarioManager = null;
			ActiveScenario = null;
			this.SetNumericPresentationManager(null);
			FieldDefinitions.Clear();
			ColumnDefinitions.Clear();

			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		public void HandleScenarioChanged(ScenarioChangedEventArgs e)
		{
			// Only SetCurrent and AlternativesChanged switch scenario and rebuild the element
			// manager. The reset below is raised for every change type.
			switch (e.ScenarioChangeType)
			{
				case (ScenarioChangeType.SetCurrent):
				case (ScenarioChangeType.AlternativesChanged):
					m_intScenarioId = e.ScenarioId;
					ActiveScenario = (IScenario) ScenarioManager.Element(e.ScenarioId);
					m_ielementmanager = new TimeStepElementListManager(TimeSteps, e.ScenarioId, ScenarioManager);

					break;
				default:
					break;
			}
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		/// <summary>
		/// Order matters here: the scenario manager and id are set first so TimeSteps can be read.
		/// The numeric presentation manager is set before the definitions are rebuilt, because
		/// unitized definitions look up their formatters from it.
		/// </summary>
		private void UpdateEditorModel(IProject project)
		{
			ScenarioManager = ((IDomainProject)project).DomainDataSet.ScenarioManager;
			m_intScenarioId = ScenarioManager.ActiveScenarioID;
			ActiveScenario = (IScenario) ScenarioManager.Element(ActiveScenarioId);

			int dummy = ActiveScenarioId;

			this.m_ielementmanager = new TimeStepElementListManager(TimeSteps, dummy, ScenarioManager);
			this.SetNumericPresentationManager(project.NumericPresentationManager);
			
			FieldDefinitions.Clear();
			ColumnDefinitions.Clear();
			
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();

			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));

		}

		#endregion

		#region IGridViewEditorModel Members

		public bool GetCheckedAt(int aposition)
		{
			return false;
		}

		/// <summary>
		/// Maps the status at a row to an image index. Codes 0, 1 and 2 are returned as they are;
		/// any other value, a non-int entry or missing results give 0.
		/// </summary>
		public int GetIndexOfImageAt(int aposition)
		{
			int elementID = ElementIdAt(aposition);
			// Rows 0 and 1 both read status index 0, matching ElementAt; for example row 5 reads
			// index 4.
			int positionModified = aposition<1 ? aposition : aposition-1;

			if (TimeStepStatsField.HasResults(this.ActiveScenarioId))
			{
				if (m_epaStatus == null)
				{
					// Fetched once for the element at the first requested row, then reused for
					// every later row.
					m_epaStatus = (object[]) TimeStepStatsField.GetValuesOverTime(elementID, ActiveScenarioId);
					if (m_epaStatus == null) return 0;
				}
				object obj = m_epaStatus[positionModified];
				if ( obj is int)
				{  // If it's a " good" value, I.E. not a Label
					int retCode = (int) obj;
					switch (retCode)
					{
						case (0):
							return 0;
						case (1):
							return 1;
						case (2):
							return 2;
					} // End Switch
				} // if valid epa code exists for element at current position
				
			} // End If Valid Results

			return 0;

		}

		/// <summary>
		/// Writes through the Label field definition, then re-raises position changed for the
		/// current Position; it always reports success.
		/// </summary>
		public bool SetRowLabelAt(int aposition, string alabel)
		{
			((IPositioningFieldDefinition) (FieldDefinitionNamed("Label"))).SetValueAt(aposition, alabel);
			OnPositionChanged(Position);
			return true;
		}

		public bool SetCheckedAt(int aposition, bool aboolchecked) 
		{
			return false;
		}


		#endregion

		#region IChartedModel Members

		/// <summary>
		/// Only Real fields other than the one named "TimeField" can be graphed. The list and the
		/// label-to-field map are built once and cached; two supported fields with the same label
		/// would make Hashtable.Add throw.
		/// </summary>
		public override object[] GraphableFieldNames()
		{
			if (m_supportedGraphableFieldNames == null)
			{
				FieldCollection supportedFields = ElementManager.SupportedFields();
				m_supportedGraphableFieldNames = new ArrayList(supportedFields.Count);
				m_FieldLabelToFieldMap = new Hashtable(supportedFields.Count);

				for (int i=0; i<supportedFields.Count; i++)
				{
					if (supportedFields[i].FieldDataType==FieldDataType.Real && supportedFields[i].Name!="TimeField")
					{
						m_supportedGraphableFieldNames.Add(supportedFields[i].Label);
						m_FieldLabelToFieldMap.Add(supportedFields[i].Label, supportedFields[i]);
					}
				}
			}
			return m_supportedGraphableFieldNames.ToArray();
		}
		
		/// <summary>
		/// Linear search by field Name, not Label; returns null when no supported field matches.
		/// </summary>
		public override IField FieldNamed(string afieldName)
		{
			FieldCollection supportedFields = ElementManager.SupportedFields();
			for (int i=0; i<supportedFields.Count; i++)
			{
				if (supportedFields[i].Name == afieldName) return supportedFields[i];
			}
			return null;
		}
		#endregion

		#region IReportEditorModel Members

		public override IList ReportFieldDefinitions()
		{
			return FilteredFieldDefinitions();
		}

		#endregion

		#region IListEditorModel Members

		/// <summary>
		/// Row 0 uses the "AllTimeSteps" text with the step count as its argument; for example 24
		/// steps pass "24". Other rows read the time step field definition at the same index.
		/// </summary>
		public override string GetRowLabelAt(int aindex)
		{
			if (aindex == 0) return TextManager.Current["AllTimeSteps", new string[] {TimeSteps.Length.ToString()}];
			return (string)((FieldDefinitionBase)FieldDefinitions[0]).GetValueAt(aindex); // Time Step Field
		}

		#endregion


		#region properties

		/// <summary>
		/// A fixed list of seven result definitions, with status first and the time-step definition
		/// left out; ReportFieldDefinitions returns this list.
		/// </summary>
		public IList FilteredFieldDefinitions()
		{
			IList fieldDefinitions = new ArrayList(this.FieldDefinitions.Count);

			fieldDefinitions.Add(FieldDefinitionNamed("EpaTimeStepStatus"));
			fieldDefinitions.Add(FieldDefinitionNamed("HmiScenarioResultRecord_IsBalanced"));
			fieldDefinitions.Add(FieldDefinitionNamed("HmiScenarioResultRecord_Trials"));
			fieldDefinitions.Add(FieldDefinitionNamed("HmiScenarioResultRecord_RelativeFlowChange"));
			fieldDefinitions.Add(FieldDefinitionNamed("HmiScenarioResultRecord_FlowSupplied"));
			fieldDefinitions.Add(FieldDefinitionNamed("HmiScenarioResultRecord_FlowDemanded"));
			fieldDefinitions.Add(FieldDefinitionNamed("HmiScenarioResultRecord_FlowStored"));

			return fieldDefinitions;
		}


		public override bool SupportsSorting
		{
			get { return false; }
		}

		public int ActiveScenarioId
		{
			get {return m_intScenarioId;} 
		}

		/// <summary>
		/// The getter looks the scenario up lazily through the data set's scenario manager when
		/// nothing is cached.
		/// </summary>
		public IScenario ActiveScenario
		{
			get
			{
				if (m_scenarioActive == null)
				{
					m_scenarioActive = (IScenario) ScenarioManager.DomainDataSet.ScenarioManager.Element(ActiveScenarioId);
				}
				return m_scenarioActive;
			}
			set {m_scenarioActive = value;}
		}


		/// <summary>
		/// With base.Count 24 this gives 25 rows; with 0 it stays 0, so no summary row appears
		/// without time steps.
		/// </summary>
		public override int Count
		{
			// Add 1 to account for the time steps pseudo element
			get {return base.Count>0?base.Count+1:0;}
		}

		
		public override bool AllowEdit
		{
			get {return true;}
		}

		public override bool AllowNew
		{
			get {return true;}
		}

		public override bool AllowRemove
		{
			get {return true;}
		}

		public override int ScenarioId
		{
			get {return m_intScenarioId;}
			set {m_intScenarioId = value;}
		}

		public override Hashtable FieldLabelToFieldMap
		{
			get {return m_FieldLabelToFieldMap;}
		}

		public bool SupportsRowLabelEditing
		{
			get {return false;}
		}

		public bool SupportsCheckBoxes
		{
			get {return false;}
		}

		public override string ElementLabel
		{
			get {return ActiveScenario.Label;}
		}

		/// <summary>
		/// Resolved on each access from the data set's main numerical engine type name.
		/// </summary>
		public INumericalEngine NumericalEngine
		{
			get
			{
				return DomainProject.DomainDataSet.NumericalEngine(DomainProject.DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName()) ;
			}
		}
		public IDomainProject DomainProject
		{
			get
			{
				return (IDomainProject) DomainApplicationModel.ProjectManager.CurrentProject;
			}
		}
		/// <summary>
		/// Returns an empty array when there is no active scenario, when ElementId is negative, or
		/// when the result connection cannot translate time steps.
		/// </summary>
		public double[] TimeSteps
		{
			get
			{
				if(ActiveScenario != null && ElementId > -1)
				{

					INumericalEngine engine = ((ICompositeNumericalEngine)NumericalEngine).GetActiveNumericalEngine(ScenarioId);
					if (!(engine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)) return new double[0];

					// Both translation flags are saved so they can be switched off for this read
					// and restored afterwards.
					bool usingPhysicalHydraulicSteps = ((ITranslatingTimeStepsResultDataConnection)engine.ResultDataConnection).UseReportingHydraulicTimeSteps;
					bool usingHydrologicSteps = ((ITranslatingTimeStepsResultDataConnection)engine.ResultDataConnection).UseHydrologicTimeSteps;

					try
					{
						((ITranslatingTimeStepsResultDataConnection)engine.ResultDataConnection).UseReportingHydraulicTimeSteps = false;
						((ITranslatingTimeStepsResultDataConnection)engine.ResultDataConnection).UseHydrologicTimeSteps = false;
						// Steps are read for this scenario and subnetwork with both flags off. The
						// finally block puts the saved flags back even if the call throws.
						return ((ITranslatingTimeStepsResultDataConnection)engine.ResultDataConnection).GetTimeStepsForSubnetworkID(this.ScenarioId,this.ElementId); 
					}
					finally
					{
						((ITranslatingTimeStepsResultDataConnection)engine.ResultDataConnection).UseReportingHydraulicTimeSteps = usingPhysicalHydraulicSteps;
						((ITranslatingTimeStepsResultDataConnection)engine.ResultDataConnection).UseHydrologicTimeSteps = usingHydrologicSteps;
					}
				}
				return new double[0];
			}
		}
		

		public override int ElementId
		{
			get {return m_intPressureSubnetworkID;}
		}

		protected virtual string NumericalEngineTypeName
		{
			get {return DomainProject.DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();}
		}


		/// <summary>
		/// Does nothing without a scenario manager. Definition 0 must be the time-step field, since
		/// LoadResults, GetRowLabelAt and InitializeColumnDefinitions index it directly. Every
		/// definition after it pairs a time-variant result field with its non-time-variant summary
		/// field.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			if (ScenarioManager != null)
			{

				IUnitizedField fieldTime;
				fieldTime = (IUnitizedField)ElementManager.SupportedFields()[0];

				// Sized from the TimeSteps current at build time; LoadResults later replaces its
				// steps through SetValueAt.
				UnitizedFieldDefinition fieldDef = new PressureCalcSummaryTimeStepFieldDefinition(this, fieldTime, this.TimeSteps.Length); 
				fieldDef.ReadOnly = true;
				FieldDefinitions.Add(fieldDef); 

				IResultNonTimeVariantField summaryField;
				IResultTimeVariantField timeVariantField = null;
				
				summaryField = (IResultNonTimeVariantField) this.ScenarioManager.ResultField("HmiScenarioResultRecord_SummaryIsBalanced", NumericalEngineTypeName);
				timeVariantField = (IResultTimeVariantField) this.ScenarioManager.ResultField("HmiScenarioResultRecord_IsBalanced", NumericalEngineTypeName); 
				FieldDefinitions.Add(new BooleanAnalysisSummaryNonUnitizedResultTimeVariantFieldDefinition(
						 this, timeVariantField, this.ScenarioManager, summaryField));

				summaryField = (IResultNonTimeVariantField) this.ScenarioManager.ResultField("HmiScenarioResultRecord_SummaryTotalIterations", NumericalEngineTypeName);
				timeVariantField = (IResultTimeVariantField) this.ScenarioManager.ResultField("HmiScenarioResultRecord_Trials", NumericalEngineTypeName);

				FieldDefinitions.Add(new AnalysisSummaryNonUnitizedResultTimeVariantFieldDefinition(
						 this, timeVariantField, this.ScenarioManager, summaryField));

				summaryField = (IResultNonTimeVariantField) this.ScenarioManager.ResultField("HmiScenarioResultRecord_MaximumRelativeFlowChange", NumericalEngineTypeName);
				timeVariantField = (IResultTimeVariantField) this.ScenarioManager.ResultField("HmiScenarioResultRecord_RelativeFlowChange", NumericalEngineTypeName); 
			
				// Unitized definitions take the formatter named by the time-variant field's type
				// in its result record.
				FieldDefinitions.Add(new AnalysisSummaryUnitizedResultTimeVariantFieldDefinition(
						 this, timeVariantField, this.ScenarioManager, this.NumericPresentationManager[timeVariantField.ResultRecordType.FieldType(timeVariantField.Name).NumericFormatterName], summaryField));		

				summaryField = (IResultNonTimeVariantField) this.ScenarioManager.ResultField("HmiScenarioResultRecord_SummaryFlowSupplied", NumericalEngineTypeName);
				timeVariantField = (IResultTimeVariantField) this.ScenarioManager.ResultField("HmiScenarioResultRecord_FlowSupplied", NumericalEngineTypeName); 
			
				FieldDefinitions.Add(new AnalysisSummaryUnitizedResultTimeVariantFieldDefinition(
						 this, timeVariantField, this.ScenarioManager, this.NumericPresentationManager[timeVariantField.ResultRecordType.FieldType(timeVariantField.Name).NumericFormatterName], summaryField));					

				summaryField = (IResultNonTimeVariantField) this.ScenarioManager.ResultField("HmiScenarioResultRecord_SummaryFlowDemanded", NumericalEngineTypeName);
				timeVariantField = (IResultTimeVariantField) this.ScenarioManager.ResultField("HmiScenarioResultRecord_FlowDemanded", NumericalEngineTypeName); 
			
				FieldDefinitions.Add(new AnalysisSummaryUnitizedResultTimeVariantFieldDefinition(
						 this, timeVariantField, this.ScenarioManager, this.NumericPresentationManager[timeVariantField.ResultRecordType.FieldType(timeVariantField.Name).NumericFormatterName], summaryField));					

				summaryField = (IResultNonTimeVariantField) this.ScenarioManager.ResultField("HmiScenarioResultRecord_SummaryFlowStored", NumericalEngineTypeName);
				timeVariantField = (IResultTimeVariantField) this.ScenarioManager.ResultField("HmiScenarioResultRecord_FlowStored", NumericalEngineTypeName); 
			
				FieldDefinitions.Add(new AnalysisSummaryUnitizedResultTimeVariantFieldDefinition(
						 this, timeVariantField, this.ScenarioManager, this.NumericPresentationManager[timeVariantField.ResultRecordType.FieldType(timeVariantField.Name).NumericFormatterName], summaryField));	

				summaryField = (IResultNonTimeVariantField) this.ScenarioManager.ResultField("EpaSummaryStatus", NumericalEngineTypeName);
				timeVariantField = (IResultTimeVariantField) this.ScenarioManager.ResultField("EpaTimeStepStatus", NumericalEngineTypeName); 

				// The status pair is added last but is listed first by FilteredFieldDefinitions.
				FieldDefinitions.Add(new AnalysisSummaryNonUnitizedResultTimeVariantFieldDefinition(this, timeVariantField, ScenarioManager, summaryField));

				
			}
		}
			


		/// <summary>
		/// Four columns with widths 13, 10, 10 and 15: time step, balanced, trials and relative
		/// flow change. Copy's column 3 case depends on this order.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			if (ScenarioManager != null)
			{

				ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[0], 13));

				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_IsBalanced"), 10));
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_Trials"), 10));
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_RelativeFlowChange"), 15));

			}
		}


		/// <summary>
		/// Row 0 (the summary row) and row 1 both map to element 0; any later row n maps to element
		/// n-1.
		/// </summary>
		protected override object ElementAt(int aiIndex)
		{
			if (aiIndex >0) return ((Syrofen.Framework.Manager.IObjectListManager)ElementManager).Elements()[aiIndex-1];
			return ((Syrofen.Framework.Manager.IObjectListManager)ElementManager).Elements()[aiIndex];
		}

		#endregion // Properties


		/// <summary>
		/// Looked up once from the scenario manager and cached.
		/// </summary>
		private IEditField LabelField
		{
			get
			{
				if (m_fieldLabel == null)
				{
					m_fieldLabel = (IEditField) ScenarioManager.ModelingElementField("Label");
				}
				return m_fieldLabel;
			}
		}

		private IDomainApplicationModel DomainApplicationModel
		{
			get
			{
				return m_domainapplicationModel;
			}
		}


		#region Formatting

		/// <summary>
		/// Treats the value as unitless and formats it with the relative flow change formatter from
		/// the current numeric presentation manager.
		/// </summary>
		private string FormatRelativeFlowChange(double relativeFlowChange)
		{
			NumericConversionHandler converter = new NumericConversionHandler(Unit.UnitlessUnit, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RelativeFlowChangeFormatter)]);
			return converter.ViewStringFromStorageDouble(relativeFlowChange);
		}
		#endregion


		#region

		/// <summary>
		/// Resolved again from the scenario manager on every access, so it follows the current
		/// engine type.
		/// </summary>
		private IResultTimeVariantField TimeStepStatsField
		{
			get 
			{
				return (IResultTimeVariantField) this.ScenarioManager.ResultField("EpaTimeStepStatus", NumericalEngineTypeName);
			}
		}


		#endregion
	}





}
