/*
 * Backs the pattern editor form. It lazily builds and caches several models: the tree-view control
 * model for the supported pattern types, the daily and monthly multiplier graph models, and a
 * pattern curve graph model chosen by the selected node's category. It also composes chart titles
 * and validates pattern rows. Most members reach the current project's pattern support element
 * manager through DomainApplicationModel, and read the edited pattern through
 * PatternTreeViewUserControlModel.PatternEditorModel. The tree-view model is therefore created on
 * first use by whichever member asks first. ValidatePattern runs its checks in a fixed order and
 * returns the first non-empty message; an empty string means the rows passed.
 */
using System.Collections;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.Patterns;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Water.Forms.Application.Components.Patterns;

namespace Syrofen.Water.Forms.Application.Components.Patterns
{
	/// <summary>
	/// Cached child models live until ResetGraph clears the graph models or Dispose releases the
	/// tree-view model.
	/// </summary>
	public class PatternEditorFormModel : SyrofenFormModel
	{
		#region Fields
		PatternTreeViewUserControlModel m_controlModelPatterns;
		IField m_fieldPatternCurveCount;
		/// <summary>
		/// Absolute tolerance for the multiplier, relative closure and zero-time checks. For
		/// example, 1.0 and 1.000000005 differ by 5e-09 and count as equal.
		/// </summary>
		const double DOUBLE_COMPARISON_TOLERANCE = 1e-08;
		ISupportElementManager m_managerPattern;
		DailyMultiplierGraphModel m_modelGraphDaily;
		MonthlyMultiplierGraphModel m_modelGraphMonthly;
		/// <summary>
		/// Passed unchanged to the factory that builds the tree-view model and not read anywhere
		/// else here.
		/// </summary>
		IDictionary m_supportedPatternTypes;
		#endregion

		#region Constructors
		public PatternEditorFormModel(IApplicationModel aapplicationModel, IDictionary supportedPatternTypes) :
			base("PatternEditorFormModel", aapplicationModel) 
		{
			m_supportedPatternTypes = supportedPatternTypes;
		}
		#endregion

		#region Properties
		public int InitiallyHighlightedPatternId
		{
			set
			{
				// Setting this forces the tree-view model to be built if it does not exist yet,
				// then stores the id there. There is no getter.
				PatternTreeViewUserControlModel.InitiallyHighlightedPatternId = value;
			}

		}
		public IField PatternCurveCount
		{
			get
			{
				// Looked up once from the pattern element manager on first read and then reused.
				if(m_fieldPatternCurveCount == null)
				{
					ISupportElementManager manager = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
					m_fieldPatternCurveCount = manager.SupportElementField("PatternCurveCount");
				}

				return m_fieldPatternCurveCount;
			}
		}

		/// <summary>
		/// Builds a new graph model on every call; unlike the daily and monthly graphs, the result
		/// is not cached.
		/// </summary>
		public PatternCurveGraphModel GetNewPatternCurveGraphModel(ICollectionFieldListManager currentPatternPoints)
		{
			return NewPatternCurveGraphModel(currentPatternPoints);
		}

		public DailyMultiplierGraphModel DailyGraphModel
		{
			get
			{
				// Built on first read from the daily table editor model and kept until ResetGraph
				// sets it back to null.
				if (m_modelGraphDaily == null) 
				{
					m_modelGraphDaily = NewDailyGraphModel();
				}
				return m_modelGraphDaily;
			}
		}
		public MonthlyMultiplierGraphModel MonthlyMultiplierGraphModel
		{
			get
			{
				if (m_modelGraphMonthly == null) 
				{
					m_modelGraphMonthly = NewMonthlyGraphModel();
				}
				return m_modelGraphMonthly;
			}
		}

		public PatternTreeViewUserControlModel PatternTreeViewUserControlModel
		{
			get
			{
				if (m_controlModelPatterns == null)
				{
					// Created through the application's editor form model factory, with this form
					// model as owner. The casts require the application model to be a
					// GraphicalApplicationModel whose factory is a WaterEditorFormModelFactory.
					m_controlModelPatterns = ((WaterEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory).NewPatternTreeViewUserControlModel(this, SupportedPatternTypes);
				}
				return m_controlModelPatterns;
			}
		}

		public override string HelpId
		{
			get
			{
				return "9010";
			}
		}

		IDictionary SupportedPatternTypes
		{
			get
			{
				return m_supportedPatternTypes;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Binds the graph to the element manager of the monthly table editor, using the project's
		/// numeric presentation manager for display.
		/// </summary>
		MonthlyMultiplierGraphModel NewMonthlyGraphModel()
		{
			MonthlyMultiplierElementManager monthlyMultiplierElementManager = PatternTreeViewUserControlModel.PatternEditorModel.MonthlyMultiplierTableEditorModel.MonthlyMultiplierElementManager;
			return new MonthlyMultiplierGraphModel(DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, monthlyMultiplierElementManager);
		}
		DailyMultiplierGraphModel NewDailyGraphModel()
		{
			DailyMultiplierElementManager dailyMultiplierElementManager = PatternTreeViewUserControlModel.PatternEditorModel.DailyMultiplierTableEditorModel.DailyMultiplierElementManager;
			return new DailyMultiplierGraphModel (DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, dailyMultiplierElementManager);
		}
		/// <summary>
		/// Chooses the graph model subclass from the category stored as the selected tree node's
		/// Type. All variants take the same four arguments.
		/// </summary>
		PatternCurveGraphModel NewPatternCurveGraphModel(ICollectionFieldListManager currentPatternPoints)
		{
			ITreeNodeModel currentNodeModel = PatternTreeViewUserControlModel.PatternTreeViewEditorModel.SelectedNodeModel;
			ISupportElementManager manager = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);

			PatternCategoryEnum patternCategory;
			if( currentNodeModel != null )
			{
				patternCategory = (PatternCategoryEnum) currentNodeModel.Type;
			}
			else
			{
				// With no selected node there is no category, so an IndexOutOfRangeException is
				// thrown instead of returning a graph.
				throw new System.IndexOutOfRangeException();
			}
			// Only these four categories get a specialised graph model. Hydraulic, Pump and every
			// other category fall through to the plain PatternCurveGraphModel.
			if( patternCategory == PatternCategoryEnum.OperationalValve )
			{
				return new OperationalValvePatternGraphModel(
					DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
					manager,
					PatternTreeViewUserControlModel.PatternEditorModel.ElementId,
					currentPatternPoints);
			}
			if( patternCategory == PatternCategoryEnum.OperationalPump )
			{
				return new OperationalPumpPatternGraphModel(
					DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
					manager,
					PatternTreeViewUserControlModel.PatternEditorModel.ElementId,
					currentPatternPoints);
			}
			if( patternCategory == PatternCategoryEnum.OperationalTurbine )
			{
				return new OperationalTurbinePatternGraphModel(
					DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
					manager,
					PatternTreeViewUserControlModel.PatternEditorModel.ElementId,
					currentPatternPoints);
			}
			if (patternCategory == PatternCategoryEnum.ValveRelativeClosure)
			{
				return new ValveRelativeClosurePatternGraphModel(
					DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
					manager,
					PatternTreeViewUserControlModel.PatternEditorModel.ElementId,
					currentPatternPoints);
			}
			return new PatternCurveGraphModel(
				DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
				manager,
				PatternTreeViewUserControlModel.PatternEditorModel.ElementId,
				currentPatternPoints);
		}

		/// <summary>
		/// Builds the title from three pieces: the time frequency picked by selectedIndex, the
		/// localized category text, and the pattern's Label. These are formatted through the
		/// "PatternGraphTitle" text entry.
		/// </summary>
		public string GetChartTitle( int selectedIndex )
		{
			// A Position of -1 means the editor has no current pattern row, so there is nothing to
			// title.
			if(PatternTreeViewUserControlModel.PatternEditorModel.Position == -1)
			{
				return string.Empty;
			}

			IBindingFieldDefinition patternCategoryField = PatternTreeViewUserControlModel.PatternEditorModel.BindingFieldDefinitionNamed( "PatternCategory" );

			string chartPatternTypeText = string.Empty;
			bool showTimeFrequency = true;

			// A category not listed here leaves the type text empty, and the title is still built.
			switch( (PatternCategoryEnum)patternCategoryField.Value)
			{
				case PatternCategoryEnum.Constituent:
					chartPatternTypeText = TextManager.Current[ "patterncategory_constituenttype" ];
					break;
				case PatternCategoryEnum.Hydraulic:
					chartPatternTypeText = TextManager.Current[ "patterncategory_hydraulictype" ];
					break;
				case PatternCategoryEnum.Pump:
					chartPatternTypeText = TextManager.Current[ "patterncategory_pumptype" ];
					break;
				case PatternCategoryEnum.Reservoir:
					chartPatternTypeText = TextManager.Current[ "patterncategory_reservoirtype" ];
					break;
				case PatternCategoryEnum.OperationalValve:
					chartPatternTypeText = TextManager.Current[ "patterncategory_operationalvalvetype" ];
					// Operational valve, turbine and pump patterns are titled without a time
					// frequency, whatever tab is selected.
					showTimeFrequency = false;
					break;
				case PatternCategoryEnum.OperationalTurbine:
					chartPatternTypeText = TextManager.Current[ "patterncategory_operationalturbinetype" ];
					showTimeFrequency = false;
					break;
				case PatternCategoryEnum.OperationalPump:
					chartPatternTypeText = TextManager.Current[ "patterncategory_operationalpumptype" ];
					showTimeFrequency = false;
					break;
				case PatternCategoryEnum.Valve:
					chartPatternTypeText = TextManager.Current[ "patterncategory_valvetype" ];
					break;
				case PatternCategoryEnum.ValveRelativeClosure:
					chartPatternTypeText = TextManager.Current[ "patterncategory_valverelativeclosuretype" ];
					break;
				case PatternCategoryEnum.EnergyUse:
					chartPatternTypeText = TextManager.Current[ "patterncategory_energyusetype" ];
					break;
				case PatternCategoryEnum.PressureSetting:
					chartPatternTypeText = TextManager.Current[ "patterncategory_pressuresettingtype" ];
					break;
			}

			IBindingFieldDefinition nameField = PatternTreeViewUserControlModel.PatternEditorModel.BindingFieldDefinitionNamed( "Label" );
			string patternId = (string)nameField.Value;

			string chartTimeFrequency = string.Empty;

			// 0 maps to hourly, 1 to daily and 2 to monthly; any other index leaves the frequency
			// empty.
			switch( selectedIndex )
			{
				case 0:
					chartTimeFrequency = TextManager.Current[ "pattern_hourly" ];
					break;
				case 1:
					chartTimeFrequency = TextManager.Current[ "pattern_daily" ];
					break;
				case 2:
					chartTimeFrequency = TextManager.Current[ "pattern_monthly" ];
					break;

			}

			if (!showTimeFrequency)
			{
				chartTimeFrequency = string.Empty;
			}

			return TextManager.Current[ "PatternGraphTitle", chartTimeFrequency, chartPatternTypeText, patternId ];			
		}

		/// <summary>
		/// Runs the checks in this order: ascending times, then a first time of zero, then (only
		/// when checkY is set) the last multiplier against the starting multiplier. Each stops at
		/// the first failure and returns its message.
		/// </summary>
		public string ValidatePattern(ICollectionFieldListManager acollectionFieldListManager, 
                                       bool checkY,
                                       string countFieldName, 
		                               string timeFieldName)
		{
			string validationMessage = string.Empty;
			// Without a current pattern element (ElementId -1) no check runs and an empty string
			// is returned.
			if(PatternTreeViewUserControlModel.PatternEditorModel.ElementId != -1)
			{
				validationMessage = CheckAscendingOrderOfTimes(acollectionFieldListManager, countFieldName, timeFieldName);
				if (validationMessage !=string.Empty ) 
				{
					return  validationMessage;
				}
				validationMessage = CheckFirstTimeFromStart(acollectionFieldListManager, countFieldName, timeFieldName);
				if (validationMessage !=string.Empty ) 
				{
					return  validationMessage;
				}
				if (checkY)
				{
				validationMessage = CheckFirstAndLastMultipliers(acollectionFieldListManager);
				}
			}
			return validationMessage;
		}
		          

		/// <summary>
		/// Runs the shared checks with the multiplier check turned off, then compares the last
		/// relative closure row with the pattern's starting relative closure.
		/// </summary>
		public string ValidateValveRelativeClosurePattern(ICollectionFieldListManager acollectionFieldListManager,
                                                           string countFieldName, 
		                                                   string timeFieldName)
        {			
			string validationMessage = ValidatePattern( acollectionFieldListManager, false, countFieldName, timeFieldName);
			// Null or empty both mean the shared checks passed.
			if (validationMessage == null || validationMessage.Length <= 0)
			{
				if(PatternTreeViewUserControlModel.PatternEditorModel.ElementId != -1)
				{
					validationMessage = CheckFirstAndLastValveRelativeClosures(acollectionFieldListManager);
				}
			}
			return validationMessage;
		}

		/// <summary>
		/// Only the daily and monthly graph models are dropped; the tree-view model and the cached
		/// fields stay.
		/// </summary>
		public void ResetGraph()
		{
			m_modelGraphDaily = null;
			m_modelGraphMonthly = null;
		}
		public override void Dispose()
		{
			if (m_controlModelPatterns != null)
			{
				// Disposes the tree-view model only if it was built, then clears it so a later
				// access would build a new one.
				PatternTreeViewUserControlModel.Dispose();
			}
			m_controlModelPatterns = null;
			base.Dispose();
		}
		/// <summary>
		/// Reads the named field from the given editor model. It returns -1 when the value is null
		/// and otherwise unboxes it as an int.
		/// </summary>
		public int GetEditPatternId(IElementEditorModel editorModel, string fdefname)
		{

			IBindingFieldDefinition patternNameField = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed( fdefname );
			int patternId = -1;
			if( patternNameField.Value != null )
			{
				patternId = (int)patternNameField.Value;
			}

			return patternId;
		}

		/// <summary>
		/// Cached pattern manager used by the first/last row checks. The other checks fetch the
		/// manager again on each call.
		/// </summary>
		ISupportElementManager PatternElementManager
		{
			get
			{
				if (m_managerPattern == null)
				{
					m_managerPattern = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
				}
				return m_managerPattern;
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Compares the pattern's stored starting multiplier with the multiplier in the last row of
		/// the list, within DOUBLE_COMPARISON_TOLERANCE.
		/// </summary>
		string CheckFirstAndLastMultipliers(ICollectionFieldListManager acollectionFieldListManager)
		{
			string validationMessage = string.Empty;
			int totalRows = acollectionFieldListManager.Count;
			// An empty row list passes without reading any field.
			if (totalRows == 0)
			{
				return validationMessage;
			}

			if (acollectionFieldListManager.Count > 0)
			{	
				IUnitizedField unitizedPatternMultiplier = (IUnitizedField)PatternElementManager.SupportElementField("IdahoPattern_PatternStartingMultiplier");
				double startingMultiplier = unitizedPatternMultiplier.GetDoubleValue(PatternTreeViewUserControlModel.PatternEditorModel.ElementId);
				IUnitizedField unitizedMultiplier = (IUnitizedField)acollectionFieldListManager.Field("PatternCurve_Multiplier");
				// Count-1 is the last row. For example, with 24 rows, index 23 is compared with
				// the starting multiplier.
				double currentMultiplier = (double)unitizedMultiplier.GetValue(acollectionFieldListManager.Count-1);
				if(!MathLibrary.EqualsWithinAbsoluteTolerance(startingMultiplier, currentMultiplier, DOUBLE_COMPARISON_TOLERANCE))
				{
					validationMessage = TextManager.Current["FirstAndLastMultiplierValidationMessage"];
				}
			}
			return validationMessage;
		}
		/// <summary>
		/// Same comparison as the multiplier check, but for the relative closure fields. An empty
		/// list also returns an empty message here.
		/// </summary>
		string CheckFirstAndLastValveRelativeClosures(ICollectionFieldListManager acollectionFieldListManager)
		{
			string validationMessage = string.Empty;
			if (acollectionFieldListManager.Count > 0)
			{	
				IUnitizedField unitizedPatternMultiplier = (IUnitizedField)PatternElementManager.SupportElementField("IdahoPattern_PatternStartingRelativeClosure");
				double startingMultiplier = unitizedPatternMultiplier.GetDoubleValue(PatternTreeViewUserControlModel.PatternEditorModel.ElementId);
				IUnitizedField unitizedMultiplier = (IUnitizedField)acollectionFieldListManager.Field("ValveRelativeClosureCurve_RelativeClosure");
				double currentMultiplier = (double)unitizedMultiplier.GetValue(acollectionFieldListManager.Count-1);
				if(!MathLibrary.EqualsWithinAbsoluteTolerance(startingMultiplier, currentMultiplier, DOUBLE_COMPARISON_TOLERANCE))
				{
					validationMessage = TextManager.Current["FirstAndLastRelativeClosureValidationMessage"];
				}
			}
			return validationMessage;
		}

		/// <summary>
		/// Skips the check when the pattern's stored record count is zero. The count comes from the
		/// element manager field named by countFieldName, not from the row list.
		/// </summary>
		string CheckFirstTimeFromStart(ICollectionFieldListManager acollectionFieldListManager,
			string countFieldName, 
		    string timeFieldName)
		{
			string validationMessage = string.Empty;

			ISupportElementManager patternManager = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
			
			IField field = patternManager.SupportElementField(countFieldName);
			int numberOfRecords= (int)field.GetValue(PatternTreeViewUserControlModel.PatternEditorModel.ElementId);

			if(numberOfRecords == 0)
			{
				return validationMessage;
			}
			if (acollectionFieldListManager.Count > 0)
			{
				IEditField timefield = (IEditField)acollectionFieldListManager.Field(timeFieldName);
				double firstTimeFromStart = (double)timefield.GetValue(0);
				// The message is produced when the first row's time equals zero within the
				// tolerance.
				if(MathLibrary.EqualsWithinAbsoluteTolerance(firstTimeFromStart, 0.0, DOUBLE_COMPARISON_TOLERANCE))
				{				
					validationMessage = TextManager.Current["TimeFromStartValidationMessage"];
				}
			}
			
			return validationMessage;
		}
		/// <summary>
		/// The stored record count decides whether to check at all: with one record or none, order
		/// cannot be violated. The loop itself walks the rows in the list.
		/// </summary>
		string CheckAscendingOrderOfTimes(ICollectionFieldListManager acollectionFieldListManager,
                                          string countFieldName, 
		                                  string timeFieldName)
		{
			string validationMessage = string.Empty;

			ISupportElementManager patternManager = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
			IField field = patternManager.SupportElementField(countFieldName);
			int numberOfRecords= (int)field.GetValue(PatternTreeViewUserControlModel.PatternEditorModel.ElementId);

			if(numberOfRecords       <= 1)
			{
				return validationMessage;
			}

			IUnitizedField timefield = (IUnitizedField)acollectionFieldListManager.Field(timeFieldName);
			for(int i = 0; i< acollectionFieldListManager.Count - 1; i++)
			{
				double nextTime = timefield.GetDoubleValue(i+1);
				double currentTime = timefield.GetDoubleValue(i);
				// Equal neighbours fail, as does NaN, because every comparison with NaN is false.
				// For example, times 0, 1, 1 fail at i = 1, and the loop stops at the first
				// failing pair.
				if(!(nextTime > currentTime))
				{				
					validationMessage = TextManager.Current["AscendingOrderValidationMessage"];
					break;
				}
			}
			return validationMessage;
		}
		#endregion
	}
}
