/*
 * Builds and filters the field definitions for a storm sewer calculation options editor, where
 * which fields are shown depends on the chosen numerical engine and on other option values.
 * InitializeFilteredFieldDefinitions sorts the supplied fields into excluded, controlling and
 * uncontrolled sets and creates a definition for each one. It then adds the engine picker and the
 * ID, Label and Notes definitions. Each standard definition gets read-only delegates that re-run
 * the enumerated-member and custom filters for the current element on every query, so fields
 * appear or go away as controlling values change. Changing an enumerated or Boolean value, or the
 * active engine, commits at once, and a shared flag stops those commits from nesting.
 */
using System; using Syrofen.Framework.Dialogs;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.LicensingFacade;
using Syrofen.Domain.StormSewer;

using SyrofenProduct = Syrofen.Support.Support.HmiProductBeta;
using ApplicationModel = Syrofen.Framework.Application.IApplicationModel;

using Syrofen.StormSewerProduct.Adapting.Scenarios.CalculationOptions;
using Syrofen.StormSewer.Library;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.StormSewerProduct.EditorModel.Scenarios.CalculationOptions
{
	public class GenericStormSewerCalcOptionsEditorModelBase : DomainElementEditorModelBase
	{

		#region CTor

		/// <summary>
		/// Passes every argument to the base editor model unchanged. Definitions are not built
		/// here; they are built later through InitializeFilteredFieldDefinitions.
		/// </summary>
		public GenericStormSewerCalcOptionsEditorModelBase(string numericalEngineTypeName, int engineTypeID, ICalculationOptionsManager calcOptionsManager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject project) 
			: base(numericalEngineTypeName, engineTypeID, calcOptionsManager, anpm, achannel, aundomanager, project)
		{
		}
		#endregion

		#region Properties

		#region FieldContainer Implementation

		/// <summary>
		/// Calculation option sets can't be created or removed from this editor. Edits follow the
		/// project's own AllowEdit setting.
		/// </summary>
		public override bool AllowNew { get { return false; } }

		public override bool AllowEdit { get { return base.Project.AllowEdit; } }

		public override bool AllowRemove { get { return false; } }

		#endregion FieldContainer Implementation

		#endregion

		/*Once ControllingFields have been been filtered out, the EnumeratedTypeMemberFields display information based on
         whether the value corresponding to the IEditField of a ControllingField matches the enum value of one of the IEditFields of
         the EnumeratedTypeMemberFields*/
		#region Methods

		/**Calling this method once the controllingFields array has been filled- presumably after the InitializeFieldDefinitions */
		protected void FilterControllingFields(int elementId)
		{
			// This list is never filled. Only FieldNameToEnumValueMap is updated.
			IList<IField> removableFields = new List<IField>();
			foreach(IField controllingfield in ControllingFields)
			{
				// Only fields of a standard field type are recorded. Excluded names are skipped,
				// so the map holds live integer values only for controlling fields that can be
				// shown.
				if(((IDomainField)controllingfield).FieldType.IsStandardType)
				{
					if(!ExcludedFields.ContainsKey(controllingfield.Name))
					{
						// Updates the entry in place when the name is already there, so calling
						// this again for another element overwrites values rather than throwing on
						// a duplicate key.
						if(!FieldNameToEnumValueMap.ContainsKey(controllingfield.Name))
							FieldNameToEnumValueMap.Add(controllingfield.Name, this.GetIntFieldValue(controllingfield, elementId));
						else
							FieldNameToEnumValueMap[controllingfield.Name] = this.GetIntFieldValue(controllingfield, elementId);
					}
				}
			}
		}

        /// <summary>
        /// NOTE: This method should not be used most of the time.  Since
        /// the field definitions are based on the active solver, when the 
        /// solver is changed, a new scenario  option editor needs to be
        /// created.
        /// </summary>
        protected override void InitializeFieldDefinitions() 
        { 
        }

		#region InitializeFieldDefinitions helper methods

        /// <summary>
        /// The order matters. The standard pass clears and refills the shared maps first and skips
        /// HmiActiveSubNumericalEngine, Label, Notes and ElementID. That leaves those names free
        /// for the dedicated definitions added below, so their FieldDefinitionMap.Add calls can't
        /// collide.
        /// </summary>
        protected virtual void InitializeFilteredFieldDefinitions(
            FieldCollection fields, string activeSolver)
        {
            // Create Filtered Field Definitions.
            this.InitializeStandardFieldDefinitions(fields, activeSolver);

            // The engine field gets its own choice definition. Its options come from
            // HandleActiveSolvers and it is limited to those values, because the standard pass
            // left it out.
            IField activeEngineField = CalculationOptionsField("HmiActiveSubNumericalEngine");
            // The lines that follow set up the definition just added by indexing the last entry of
            // FieldDefinitions, so nothing may be added between this Add and those lines.
            this.FieldDefinitions.Add(new ActiveEngineTypeFieldDefinition(
                this, activeEngineField, this.Project, 
                (SyrofenProduct)base.Project.ProjectManager.ApplicationModel.Description.HmiProduct));
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(this.HandleActiveSolvers);
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += this.ActiveSolver_ValueSet;

            // These three go after the engine picker, so they come last in FieldDefinitions.
            this.InitializeIDField();
            this.InitializeLabelField();
            this.InitializeNotesField();
        }

		/// <summary>
		/// Decides whether a field that belongs to one or more members of an enumeration should be
		/// visible. The field counts as visible only when its controlling field's current value is
		/// one of those members' values. Excluded fields keep the isFieldVisible value they were
		/// given.
		/// </summary>
		protected bool FilterEnumeratedField(Boolean isFieldVisible, IDomainField domainField, int elementID, int enumValue) 
		{
			IList<int> enumMemberValues = null;
			IFieldType parentEnumeratedFieldType = null;
			
			// A shared member field belongs to several enumeration members of one parent type. The
			// parent type is taken from the first member, so the member array must not be empty.
			if(domainField.FieldType.IsSharedEnumeratedMemberField)
			{
				IEnumeratedTypeMember[] enumMembers = domainField.FieldType.GetSharedEnumeratedMembers();
				enumMemberValues = new List<int>(enumMembers.Length);
				parentEnumeratedFieldType = enumMembers[0].ParentFieldType;
				foreach(IEnumeratedTypeMember enumMember in enumMembers)
					enumMemberValues.Add(enumMember.EnumerationValue);
			}
			else
			{
				// A plain member field has exactly one parent member, so the list holds one value.
				enumMemberValues = new List<int>(1);
				IEnumeratedTypeMember enumMember = domainField.FieldType.ParentEnumeratedTypeMember;
				enumMemberValues.Add(enumMember.EnumerationValue);
				parentEnumeratedFieldType = enumMember.ParentFieldType;
			}

            if (!ExcludedFields.ContainsKey(domainField.Name))
            {
                // -1 serves as the "no value" marker. A field becomes visible with it only if one
                // of its member values is also -1.
                int controllingFieldValue = -1;
                // The cached value from FilterControllingFields is used only when the caller
                // passes -1 and the parent field's name was cached. Otherwise the controlling
                // field is read live for the element.
                if (enumValue == -1 &&
                    FieldNameToEnumValueMap.ContainsKey(parentEnumeratedFieldType.Name))
                    controllingFieldValue = FieldNameToEnumValueMap[parentEnumeratedFieldType.Name];
                else
                {
                    IDomainElementField elementField = domainField as IDomainElementField;
                    if (elementField != null)
                    {
                        // The controlling field is found by the parent enumerated type's name, so
                        // that type's name must match a calculation options field name.
                        IField controllingField = CalculationOptionsField(parentEnumeratedFieldType.Name);
                        controllingFieldValue = Convert.ToInt32(controllingField.GetValue(elementID));
                    }
                    else
                    {
                        controllingFieldValue = -1;
                    }
                }

                // Example: if the parent value is 3 and the members are {1, 3}, IndexOf returns 1
                // and the field is visible. With members {2} the field is hidden.
                isFieldVisible = enumMemberValues.IndexOf(controllingFieldValue) > -1;
            }
            
			return isFieldVisible;
		}
		/// <summary>
		/// Convenience overload. It takes the domain field from the definition's attribute and then
		/// runs the same filter.
		/// </summary>
		protected Boolean FilterEnumeratedField(Boolean isFieldVisible, DomainFieldDefinition fieldDefinition, int elementID, int enumValue)
		{
			IDomainField field = fieldDefinition.GetAttribute() as IDomainField;
			
			return this.FilterEnumeratedField(isFieldVisible, field, elementID, enumValue);
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Starts with an empty ID collection rather than loading element IDs.
		/// </summary>
		protected override void InitializeElementIds() {
			base.ElementIds = new HmIDCollection();
		}
		#endregion

		#region Private helper methods

		/// <summary>
		/// Field-specific visibility rules based on the active engine, TimeAnalysisType and related
		/// options. It returns true to show the field. The direct casts of GetValue results need
		/// the stored values to be boxed as exactly int or the named enum types.
		/// </summary>
		protected bool ApplyCustomFilter(IField field, int elementID)
		{
			// Count fields are never shown on these editors, whatever their name prefix.
			if(field.Name.EndsWith("Count"))
				return false;

			IField controllingField = null;
			switch(field.Name)
			{
				case "EngineType":
                    return false;
				case "SteadyStateHydrographEquivalent":
				case "SteadyStateType_UseSimpleControls":
					controllingField = CalculationOptionsField("TimeAnalysisType");
					// Steady-state-only options are shown just when the time analysis type is
					// steady state.
					if((EpaNetEngine_TimeAnalysisTypeEnum)controllingField.GetValue(elementID) == EpaNetEngine_TimeAnalysisTypeEnum.SteadyStateType)
						return true;
					else
						return false;
				// Duration rules depend on the engine. Under the SWMM engine it shows only when
				// DurationType is 0. Under the GVF pressure engine it shows only for an extended
				// period analysis. Any other engine shows it.
				case "EpsType_Duration":
                    controllingField = CalculationOptionsField("HmiActiveSubNumericalEngine");
                    if ((int)controllingField.GetValue(elementID) == SWMMEngine)
                    {
                        IField engineType2 = CalculationOptionsField("DurationType");
                        if ((int)engineType2.GetValue(elementID) == 0)
                            return true;
                        else
                            return false;
                    }
                    else if ((int)controllingField.GetValue(elementID) == GVFPressureEngine)
                    {
                        controllingField = CalculationOptionsField("TimeAnalysisType");
                        if ((EpaNetEngine_TimeAnalysisTypeEnum)controllingField.GetValue(elementID) == EpaNetEngine_TimeAnalysisTypeEnum.EpsType)
                            return true;
                        else
                            return false;
                    }
                    else
                        return true;
				case "AnalysisStartTime":
				case "BaseDate":
                    case "PondPackNumericalEngine_MiniumumTc":
                    // These fields are hidden only when the engine is the GVF pressure engine and
                    // the analysis is not an extended period type. Every other engine shows them.
                    controllingField = CalculationOptionsField("HmiActiveSubNumericalEngine");
                    if ((int)controllingField.GetValue(elementID) != GVFPressureEngine)
                        return true;
                    controllingField = CalculationOptionsField("TimeAnalysisType");
                    if ((EpaNetEngine_TimeAnalysisTypeEnum)controllingField.GetValue(elementID) == EpaNetEngine_TimeAnalysisTypeEnum.EpsType)
                        return true;
                    else
                        return false;
                case "EpsType_HydraulicTimeStep":
				case "EpsType_HydrologicTimeStep":
				case "OverrideReportingTimeStep":
					controllingField = CalculationOptionsField("TimeAnalysisType");
					if((EpaNetEngine_TimeAnalysisTypeEnum)controllingField.GetValue(elementID) == EpaNetEngine_TimeAnalysisTypeEnum.EpsType)
						return true;
					else
						return false;
				// Shown only when both conditions hold: an extended period analysis, and
				// OverrideReportingTimeStep set to All. Example: EpsType with a different override
				// value hides it.
				case "EpsType_ReportingTimeStep":
					controllingField = CalculationOptionsField("TimeAnalysisType");
					if((EpaNetEngine_TimeAnalysisTypeEnum)controllingField.GetValue(elementID) == EpaNetEngine_TimeAnalysisTypeEnum.EpsType)
					{
						controllingField = CalculationOptionsField("OverrideReportingTimeStep");
						if((EpaNetEngine_OverrideReportingTimeStepEnum)controllingField.GetValue(elementID) == EpaNetEngine_OverrideReportingTimeStepEnum.All)
							return true;
						else
							return false;
					}
					else
						return false;
				// Always shown under the GVF engine. Under the GVF pressure engine it is shown
				// only for steady state. Any other engine breaks out of the switch and reaches the
				// final return true.
				case "GvfCalculationType":
					controllingField = CalculationOptionsField("HmiActiveSubNumericalEngine");
                    if ((int)controllingField.GetValue(elementID) == GVFEngine)
                        return true;
                    else if ((int)controllingField.GetValue(elementID) == GVFPressureEngine)
					{
						controllingField = CalculationOptionsField("TimeAnalysisType");
                        if ((EpaNetEngine_TimeAnalysisTypeEnum)controllingField.GetValue(elementID) == EpaNetEngine_TimeAnalysisTypeEnum.SteadyStateType)
							return true;
						else
							return false;
					}
                    break;
                // Only the GVF pressure engine can show this field, and then only for an extended
                // period analysis.
                case "GVFPressureEngine_ReportHydrologicTimeStep":
                    controllingField = CalculationOptionsField("HmiActiveSubNumericalEngine");
                    if ((int)controllingField.GetValue(elementID) == GVFEngine)
                        return false;
                    else if ((int)controllingField.GetValue(elementID) == GVFPressureEngine)
                    {
                        controllingField = CalculationOptionsField("TimeAnalysisType");
                        if ((EpaNetEngine_TimeAnalysisTypeEnum)controllingField.GetValue(elementID) == EpaNetEngine_TimeAnalysisTypeEnum.EpsType)
                            return true;
                        else
                            return false;
                    }
                    else
                        return false;
                // Fields without their own rule are always shown, except under the SWMM engine,
                // where the solver compatibility filter decides.
                default:
					controllingField = CalculationOptionsField("HmiActiveSubNumericalEngine");
					if((int)controllingField.GetValue(elementID) == SWMMEngine)
						return this.ApplySwmmEngineFilter(field, elementID);
					else
						return true;
			}

			// Reached only from the GvfCalculationType case when the engine is neither GVF
			// variant.
			return true;
		}

		/// <summary>
		/// With SWMM_5_1 compatibility selected, the listed fields are hidden. Any other
		/// compatibility value shows every field.
		/// </summary>
		private bool ApplySwmmEngineFilter(IField field, int elementID)
		{
			IField solverCompatibilityField = this.CalculationOptionsField("SwmmCalcOptionsType_SolverCompatibility");
			SwmmCompatibilityEnum solverCompatibility = (SwmmCompatibilityEnum)solverCompatibilityField.GetValue(elementID);
			if(solverCompatibility == SwmmCompatibilityEnum.SWMM_5_1)
			{
				switch(field.Name)
				{
					case "RunH2SAnalysis":
					case "GVFEngine_FlatSubmergedCoefficient":
					case "GVFEngine_FlatUnsubmergedCoefficient":
					case "GVFEngine_DepressedSubmergedCoefficient":
					case "GVFEngine_DepressedUnsubmergedCoefficient":
					case "GVFEngine_HalfBenchSubmergedCoefficient":
					case "GVFEngine_HalfBenchUnsubmergedCoefficient":
					case "GVFEngine_FullBenchSubmergedCoefficient":
					case "GVFEngine_FullBenchUnsubmergedCoefficient":
					case "GVFEngine_NonPipePlungingFlow":
					case "GVFEngine_ElevationEqualWithin":
					case "GVFEngine_ImprovedSubmergedCoefficient":
					case "GVFEngine_ImprovedUnsubmergedCoefficient":
					case "GVFPressureEngine_GlobalMinimumTractiveStress":
					case "GratingParametersUK":
						return false;
				}
			}
			
			return true;
		}
		/// <summary>
		/// The cast goes through object, so it is checked at run time. If the manager isn't an
		/// ICalculationOptionsManager, it throws InvalidCastException instead of returning null.
		/// </summary>
		protected IField CalculationOptionsField(string name)
		{
			return ((ICalculationOptionsManager)(object)base.Manager).CalculationOptionsField(name);
		}

		/// <summary>
		/// Returns the visibility it receives without changing it. The name is not looked at.
		/// </summary>
		protected Boolean IsFieldCustomized(string name, bool isVisible)
		{
            return isVisible;
		}
		/// <summary>
		/// Rebuilds the excluded, controlling, uncontrolled and definition maps from the supplied
		/// fields. A custom definition takes priority, then a standard one. Fields that get no
		/// definition are still sorted into the filter lists.
		/// </summary>
		private void InitializeStandardFieldDefinitions(FieldCollection fields, string activeSolver) 
		{
			//reInitialize the members
			ExcludedFields.Clear();
			// These collections are cleared but FieldDefinitions is not, so it must not already
			// hold definitions for these names. Otherwise FieldDefinitionMap would be out of step
			// with it.
			ControllingFields.Clear();
			UncontrolledFields.Clear();
			FieldDefinitionMap.Clear();
			for(int ctr = 0; ctr < fields.Count; ctr ++)
			{
				IFieldDefinition fieldDefinition = null;
				IField field = fields[ctr];
				
				switch(field.Name)
				{
					// These fields are kept out of the generic pass. ID, Label, Notes and the
					// engine picker are added separately afterwards, and the GIS ID fields get no
					// definition here. A repeated name in fields would make ExcludedFields.Add
					// throw.
					case "ElementID":
					case "Label":
					case "Notes":
					case "HMIModelingElementGISIDs":
					case "HMIModelingElementGISIDsCount":
					case "HmiActiveSubNumericalEngine":
						ExcludedFields.Add(field.Name, field);
						break;
				}
			
				if(!ExcludedFields.ContainsKey(field.Name))
				{
					//first check for custom field definitions
					fieldDefinition = NewCustomFieldDefinition((IDomainField)field);
					if(fieldDefinition == null)
					{	
						//we don't have a custom field definition check for standard field definitions
						if (field is IEditField)
						{
							// Edit fields use the IDomainField overload, which can attach
							// reference or action commands. Non-edit fields fall through to the
							// plain IField overload.
							fieldDefinition = NewFieldDefinition((IDomainField)field, activeSolver);
							if(field.FieldDataType == FieldDataType.DateTime)
							{
								if (fieldDefinition is DomainDateTimeFieldDefinition)
								{
									// The date-time format comes from the name suffix. For
									// example, "AnalysisStartTime" ends in Time and shows only a
									// time. "BaseDate" ends in Date and shows only a date. Other
									// names keep the default format.
									if (((DomainDateTimeFieldDefinition)fieldDefinition).Name.EndsWith("Time"))
										((DomainDateTimeFieldDefinition)fieldDefinition).Format = DateTimeFormat.Time;
									else if(((DomainDateTimeFieldDefinition)fieldDefinition).Name.EndsWith("Date"))
										((DomainDateTimeFieldDefinition)fieldDefinition).Format = DateTimeFormat.Date;
								}

							}
						}
						else
							fieldDefinition = NewFieldDefinition(field, activeSolver);
					}
					
					//if we have a field definition then we need to assign it and apply state
					if(fieldDefinition != null)
					{
						// The definition is registered before the Count check. A count field is
						// kept in both collections and is only excluded from display.
						FieldDefinitions.Add(fieldDefinition);
						FieldDefinitionMap.Add(fieldDefinition.Name, fieldDefinition);
						//if we are handling a count check to see if we should exclude it
						if(fieldDefinition.Name.EndsWith("Count"))
						{
							//all count fields done show up on calc option editors
							ExcludedFields.Add(fieldDefinition.Name, field);
						}
						else
						{
							//apply state
							ApplyCustomFieldDefinitionState(field, fieldDefinition);
						}
					}
					else
					{
						// A field with no definition is still passed to AddFieldToMap below, so it
						// can act as a controlling field for others.
						TraceLibrary.WriteLine(HmTraceLevel.Error, this, "FieldDefinition " + field.Name + " not found.");
					}
					//we need to add the field to the correct section for filtering later.
					AddFieldToMap(field);
				}
			}//end for loop
		}
		/// <summary>
		/// Only the three output selection set fields get a custom definition. Every other name
		/// returns null, which tells the caller to build a standard one.
		/// </summary>
		private IFieldDefinition NewCustomFieldDefinition(IDomainField field)
		{
			IFieldDefinition fieldDefinition = null;
			switch(field.Name)
			{
				case "SwmmCalcOptionsType_NodesOutputSelectionSet":
				case "SwmmCalcOptionsType_LinksOutputSelectionSet":
				case "SwmmCalcOptionsType_CatchmentsOutputSelectionSet":
					ReferenceField refField = new ReferenceField(field as IEditField);
					// The choice value is the selection set ID, with 0 meaning the "all elements"
					// entry supplied to the wrapper.
					fieldDefinition = new ChoiceDomainFieldDefinition(this, refField, refField.Name, refField.DefaultValue);
					((ChoiceDomainFieldDefinition)fieldDefinition).ChoiceDisplayMember = "Key";
					((ChoiceDomainFieldDefinition)fieldDefinition).ChoiceValueMember = "Value";
					((ChoiceDomainFieldDefinition)fieldDefinition).PickOnly = true;
					((ChoiceDomainFieldDefinition)fieldDefinition).OrderIndex = field.FieldType.OrderIndex;
					((ChoiceDomainFieldDefinition)fieldDefinition).ChoicesDelegate = delegate(IFieldDefinition fd, int id)
					{
						// The choice list is rebuilt on each call, so selection sets added or
						// removed after the editor opens are reflected.
						IModelingElementManager sets = base.Project.DomainDataSet.SelectionSetManager;
						ModelingElementManagerWrapper sets2 = new ModelingElementManagerWrapper(sets, true, new DictionaryEntryEx(TextManager.Current["SelectionSet_AllElements"], 0), Project.Options.ElementIdentifierFormat);

						return sets2.AvailableChoices(fd, id);
					};
				break;
				default:
					fieldDefinition = null;
				break;
			}
			return fieldDefinition;
		}
		/// <summary>
		/// Convert.ToInt32 accepts enums, Booleans and numeric values. A Boolean controlling field
		/// is stored as 0 or 1.
		/// </summary>
		private int GetIntFieldValue(IField field, int elementId) 
		{
			return Convert.ToInt32(field.GetValue(elementId));
		}
		/// <summary>
		/// A value that isn't a Boolean is replaced by writing the edit field's default back to the
		/// element. That default is then returned. A non-edit field with a non-Boolean value gives
		/// false.
		/// </summary>
		private bool GetBoolFieldValue(IField field, int elementId) 
		{
			object value = field.GetValue(elementId);
			if(value is bool) 
			{
				return (bool)value;
			}
			else if(field is IEditField)
			{
				((IEditField)field).SetValue(elementId, ((IEditField)field).DefaultValue);
				return Convert.ToBoolean(((IEditField)field).DefaultValue);
			}
			else 
			{
				return false;
			}
		}
		/// <summary>
		/// Used for non-edit fields. No extra commands are attached.
		/// </summary>
		private IFieldDefinition NewFieldDefinition(IField field, String activeSolver) 
		{
            return GenericFieldDefinitionFactory.NewDomainFieldDefinition(this, this.NumericPresentationManager, this.Project, field, activeSolver);
		}
		private IFieldDefinition NewFieldDefinition(IDomainField field, String activeSolver) 
		{
			CommandItemCollection commands = new CommandItemCollection();

			// Reference commands are added only for element ID fields that reference a support
			// element type. Otherwise the associated action parameters are checked instead.
			if(field.FieldDataType == FieldDataType.ElementID)
			{
				IReferenceField referenceField = field as IReferenceField;
				if(referenceField != null)
				{
					IElementType refElementType = field.FieldType.GetReferenceElementType();
					if(refElementType is ISupportElementType)
					{
						commands = GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(
							field, 
							this.ApplicationModel, 
							delegate() { return ElementId; }, 
							this
							);
					}
				}
			}
			else
			{
				String actionDefinition;
				String actionTrigger;
				IDictionary<String, String> parameters;
				field.FieldType.GetAssociatedAction(out actionDefinition, out actionTrigger, out parameters);
				// HasActionDefined must parse as a Boolean. Example: "True" adds commands, while
				// "yes" throws FormatException, which is swallowed, leaving the flag false and the
				// command list empty.
				if(parameters != null && parameters.ContainsKey("HasActionDefined"))
				{
					bool hasActionDefined = false;
					try
					{
						hasActionDefined = Boolean.Parse(parameters["HasActionDefined"]);
					}
					catch {}
				
					if(hasActionDefined)
					{
						commands = GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(
							field, 
							this.ApplicationModel, 
							delegate() { return ElementId; }, 
							this
							);
					}
				}
			}

			// Each branch that doesn't attach commands passes on the empty collection created at
			// the start, never null.
			return GenericFieldDefinitionFactory.NewDomainFieldDefinition(this, this.NumericPresentationManager, this.Project, field, commands, activeSolver);
		}

		/// <summary>
		/// Sorts standard-type domain fields. Enumerated and Boolean fields become controlling
		/// fields whatever their exclusion. Other fields become uncontrolled only when not
		/// excluded. Non-domain and non-standard fields go in neither list.
		/// </summary>
		private void AddFieldToMap(IField field) 
		{
			if(field is IDomainField)
			{
				IDomainField domainField = (IDomainField)field;
				if(domainField.FieldType.IsStandardType)
				{
					if(field.FieldDataType == FieldDataType.Enumerated || field.FieldDataType == FieldDataType.Boolean)			
						ControllingFields.Add(field);
					else
					{
                        if (!ExcludedFields.ContainsKey(field.Name))
						    UncontrolledFields.Add(field);
					}
				}
			}
		}
		
	    /// <summary>
	    /// Attaches the dynamic visibility rules and the auto-commit handler to one definition.
	    /// Property grid editor models skip the delegates, but they still get the ValueSet handler.
	    /// </summary>
	    private void ApplyCustomFieldDefinitionState(IField field, IFieldDefinition fieldDefinition)
		{
            string name = field.Name;
			//Apply states
			if(!(this is IPropertyGridEditorModel))
			{
				if(fieldDefinition is DomainFieldDefinition)
				{
                    // Custom commands do not currently work with display of the filtered fields.
                    if (fieldDefinition.FieldDataType != FieldDataType.Custom)
                    {
                        ((DomainFieldDefinition)fieldDefinition).ReadOnlyDelegate = delegate(IFieldDefinition fd, int id)
                        {
                            // The cache is cleared first, so the filter below always reads
                            // controlling values live for this element and never uses values
                            // stored by FilterControllingFields.
                            FieldNameToEnumValueMap.Clear();

                            IField attribute = ((DomainFieldDefinition)fd).GetAttribute();

                            // Non-edit attributes are always read-only.
                            if (!(attribute is IEditField))
                                return true;

                            Boolean isVisible = !ExcludedFields.ContainsKey(fd.Name);
                            IDomainField domainField = attribute as IDomainField;
                            if (domainField != null)
                            {
                                // Member fields must pass both the enumerated-member check and the
                                // custom rule. Example: a steady-state member field whose parent
                                // value matches stays hidden anyway if ApplyCustomFilter returns
                                // false.
                                if (domainField.FieldType.IsEnumeratedMemberField || domainField.FieldType.IsSharedEnumeratedMemberField)
                                    isVisible = FilterEnumeratedField(isVisible, domainField, id, -1) && ApplyCustomFilter(domainField, id);
                                else if (isVisible)
                                    isVisible = ApplyCustomFilter(field, id);
                            }
                            else if (isVisible)
                                isVisible = ApplyCustomFilter(attribute, id);

                            // Visibility is shown through read-only state: a field that fails the
                            // filters becomes read-only.
                            return !isVisible;
                        };

                        (fieldDefinition as DomainFieldDefinition).ReturnNullValueWhenReadOnlyDelegate = delegate(IFieldDefinition fd, int id)
                        {
                            // Same test as the read-only delegate. A field that is read-only
                            // because it is filtered out therefore also displays a null value
                            // instead of stale data.
                            FieldNameToEnumValueMap.Clear();

                            IField attribute = ((DomainFieldDefinition)fd).GetAttribute();

                            if (!(attribute is IEditField))
                                return true;

                            Boolean isVisible = !ExcludedFields.ContainsKey(fd.Name);
                            IDomainField domainField = attribute as IDomainField;
                            if (domainField != null)
                            {
                                if (domainField.FieldType.IsEnumeratedMemberField || domainField.FieldType.IsSharedEnumeratedMemberField)
                                    isVisible = FilterEnumeratedField(isVisible, domainField, id, -1) && ApplyCustomFilter(domainField, id);
                                else if (isVisible)
                                    isVisible = ApplyCustomFilter(field, id);
                            }
                            else if (isVisible)
                                isVisible = ApplyCustomFilter(attribute, id);

                            return !isVisible;
                        };
                    }
				}
			}

			// Changing any enumerated or Boolean option commits straight away, so the delegates of
			// dependent fields read the new value on their next evaluation.
			if(fieldDefinition.FieldDataType == FieldDataType.Enumerated || fieldDefinition.FieldDataType == FieldDataType.Boolean)
				((FieldDefinitionBase)fieldDefinition).ValueSet += new EventHandler(ControllingField_ValueSet);
		}

		private void InitializeIDField()
		{
			// Definitions are mapped by reading the last entry of FieldDefinitions, so each Add
			// must be followed directly by its map entry.
			this.FieldDefinitions.Add(FieldDefinitionFactory.NewIdFieldDefinition(this, base.Manager));
			this.FieldDefinitionMap.Add(((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).Name, 
				(IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]);
		}

		private void InitializeLabelField()
		{
			// The cast throws if the modeling element's Label field isn't editable.
			IEditField labelField = (IEditField)base.Manager.ModelingElementField("Label");
			this.FieldDefinitions.Add(new DomainFieldDefinition(this, labelField, labelField.Name, labelField.DefaultValue));
			this.FieldDefinitionMap.Add(((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).Name, 
				(IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]);
		}

		private void InitializeNotesField()
		{
			IEditField notesField = (IEditField)base.Manager.ModelingElementField("Notes");
			this.FieldDefinitions.Add(new DomainFieldDefinition(this, notesField, notesField.Name, notesField.DefaultValue));
			this.FieldDefinitionMap.Add(((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).Name, 
				(IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]);

			// Looked up by name after registration, so the Edit Notes command is added only if the
			// Notes definition is found.
			IFieldDefinition notesFieldDef = this.FieldDefinitionNamed("Notes");
			if(notesFieldDef != null)
			{
				notesFieldDef.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditNotes"], new SimpleCommand(this.EditNotes)));
			}
		}
		
		#endregion

		/// <summary>
		/// This is a list of all the controlling field definitions.  Controlling 
		/// field definitions control sub fields.  Any field that is controlled 
		/// by another field must have a master control field definition.
		/// </summary>
		protected IList<IField> ControllingFields
		{
			// This collection and the others below are created lazily on first access and shared
			// between initialization and the filtering delegates.
			get
			{
				if(m_listControllingFields == null)
					m_listControllingFields = new List<IField>();

				return m_listControllingFields;
			}
		}
		/// <summary>
		/// Holds Enumerated and Boolean standard fields whose values drive other fields'
		/// visibility.
		/// </summary>
		private IList<IField> m_listControllingFields;

		protected IDictionary<string, IField> FilteredFieldMap
		{
			get
			{
				if(m_mapFilteredFields == null)
					m_mapFilteredFields = new Dictionary<string, IField>();

				return m_mapFilteredFields;
			}
		}
		private IDictionary<string, IField> m_mapFilteredFields;

		/// <summary>
		/// This is a list of all the uncontrolled field definitions.
		/// </summary>
		protected IList<IField> UncontrolledFields
		{
			get
			{
				if(m_listUncontrolledFields == null)
					m_listUncontrolledFields = new List<IField>();

				return m_listUncontrolledFields;
			}
		}
		private IList<IField> m_listUncontrolledFields;

		/// <summary>
		/// This is a list of all the excluded field definitions.
		/// </summary>
		protected IDictionary<string, IField> ExcludedFields 
		{
			get
			{
                if (m_mapExclusions == null)
                {
                    m_mapExclusions = new Dictionary<string, IField>();
                }

				return m_mapExclusions;
			}
		}
		private IDictionary<string, IField> m_mapExclusions;
		
		/// <summary>
		/// This is a list of all the excluded field definitions.
		/// </summary>
		protected IDictionary<string, IField> CustomizationExclusions 
		{
			get
			{
				if(m_mapCustomizationExclusions == null)
					m_mapCustomizationExclusions = new Dictionary<string, IField>();

				return m_mapCustomizationExclusions;
			}
		}
		private IDictionary<string, IField> m_mapCustomizationExclusions;

		/// <summary>
		/// This is a list of all the field definitions.
		/// </summary>
		protected IDictionary<string, IFieldDefinition> FieldDefinitionMap
		{
			get
			{
				if(m_fieldDefinitionMap == null)
					m_fieldDefinitionMap = new Dictionary<string, IFieldDefinition>();

				return m_fieldDefinitionMap;
			}
		}
		private IDictionary<string, IFieldDefinition> m_fieldDefinitionMap;

		/// <summary>
		/// Maps a controlling field's name to its integer value, filled by FilterControllingFields
		/// and cleared by the read-only delegates.
		/// </summary>
		protected IDictionary<string, int> FieldNameToEnumValueMap
		{
			get
			{
				if(m_fieldNameToEnumValueMap == null)
					m_fieldNameToEnumValueMap = new Dictionary<string, int>();

				return m_fieldNameToEnumValueMap;
			}
		}
		private IDictionary<string, int> m_fieldNameToEnumValueMap;

		protected ApplicationModel ApplicationModel
		{
			get
			{
				return this.Project.ProjectManager.ApplicationModel;
			}
		}
		/// <summary>
		/// Fixed engine identifiers. They are offered as choice values by HandleActiveSolvers and
		/// compared with the value of HmiActiveSubNumericalEngine in ApplyCustomFilter.
		/// </summary>
		protected int CSDEngine
		{
			get
			{
				return -719657520;
			}
		}
		protected int GVFPressureEngine
		{
			get
			{
				return 984385593;
			}
		}
		protected int GVFEngine
		{
			get
			{
				return 98226972;
			}
		}
		protected int SWMMEngine
		{
			get
			{
				return 903456527;
			}
		}
        protected IDictionary<int, FieldCollection> FieldMapBySolver
        {
            get
            {
                if (m_fieldMapBySolver == null)
                {
                    m_fieldMapBySolver = new Dictionary<int, FieldCollection>();
                }

                return m_fieldMapBySolver;
            }
        }
        private IDictionary<int, FieldCollection> m_fieldMapBySolver;
		
		/// <summary>
		/// The shared m_boolIsCommitting flag means a ValueSet raised while a commit is already
		/// running doesn't start a second commit. The finally block resets the flag even if Commit
		/// throws.
		/// </summary>
		private void ControllingField_ValueSet(object sender, EventArgs e)
		{
			if(!(this is IPropertyGridEditorModel) && !m_boolIsCommitting)
			{
				m_boolIsCommitting = true;

				try
				{
					this.Commit();
				}
				finally
				{
					m_boolIsCommitting = false;
				}
			}
		}

		private void EditNotes()
		{
			var editNotesForm = new NotesFieldEditorFormModel(this.ApplicationModel, this);
			var view = new NotesFieldEditorForm(editNotesForm);
			FormLibrary.ShowDialog(view, this.ApplicationModel.UserInterface.OwnerWindow, true);
		}

		private bool m_boolIsCommitting = false;

		/// <summary>
		/// Shares the commit guard with ControllingField_ValueSet. The active engine name is read
		/// before and after the commit so a real engine change can be detected.
		/// </summary>
		private void ActiveSolver_ValueSet(object sender, EventArgs e)
		{			
			if(!m_boolIsCommitting)
			{
				m_boolIsCommitting = true;

				try
				{
					int scenarioID = this.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID;
					IScenario scenario = (IScenario)this.Manager.DomainDataSet.ScenarioManager.Element(scenarioID);
					
					// The as-cast gives null when that engine isn't composite, so this handler
					// requires a composite engine to be registered under that name.
					ICompositeNumericalEngine compositeEngine = this.Manager.DomainDataSet.NumericalEngine("IxsalioProductEngine") as ICompositeNumericalEngine;
					string previousActiveEngineName = compositeEngine.GetActiveNumericalEngine(scenarioID).NumericalEngineTypeName;

					this.Commit();

					string newActiveEngineName = compositeEngine.GetActiveNumericalEngine(scenarioID).NumericalEngineTypeName;
					// Selecting the same engine again just commits. Only an actual change triggers
					// the reset below.
					if (previousActiveEngineName != newActiveEngineName)
					{
						int activeCalcOptionsID = scenario.CalculationOptionsID("IxsalioProductEngine");
						// The time step is reset and scenario listeners are notified only when
						// this editor holds the scenario's active calculation options. Editing an
						// inactive option set changes nothing for the scenario.
						if (activeCalcOptionsID == this.ElementId)
						{
							scenario.ActiveTimeStep = 0;
							((IDomainApplicationModel)this.ApplicationModel).ScenarioEventChannel.NotifyTimeStepChanged(this, scenarioID, 0);
							((IDomainApplicationModel)this.ApplicationModel).ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.CalculationOptionsChanged, scenarioID); 
						}
					}
				}
				finally
				{
					m_boolIsCommitting = false;
				}
			}
		}
		
	    /// <summary>
	    /// Builds the engine choices allowed for the current product, each labeled with localized
	    /// text and valued with the engine identifier. A product that matches no case gets an empty
	    /// list.
	    /// </summary>
	    private IList HandleActiveSolvers(IFieldDefinition fd, int id)
        {
            DictionaryEntryEx option1 = new DictionaryEntryEx(TextManager.Current["hmiactivesubnumericalengine_civilstormdynamicengine"], CSDEngine);
            DictionaryEntryEx option2 = new DictionaryEntryEx(TextManager.Current["hmiactivesubnumericalengine_gvfpressureengine"], GVFPressureEngine);
            DictionaryEntryEx option3 = new DictionaryEntryEx(TextManager.Current["hmiactivesubnumericalengine_gvfengine"], GVFEngine);
            DictionaryEntryEx option4 = new DictionaryEntryEx(TextManager.Current["hmiactivesubnumericalengine_swmmengine"], SWMMEngine);
            IList options = new ArrayList();
            SyrofenProduct product = (SyrofenProduct)base.Project.ProjectManager.ApplicationModel.Description.HmiProduct;
            switch (product)
            {
                case SyrofenProduct.StormCadAndGeoPac:
                    options.Add(option1);
                    options.Add(option2);
                    options.Add(option3);
                    options.Add(option4); 
                    break;
                case SyrofenProduct.PondPack:
                    options.Add(option1);
                    options.Add(option3);
                    options.Add(option4); 
                    break;
                case SyrofenProduct.SewerCad:
                    options.Add(option2);
                    break;
                case SyrofenProduct.AutoCad:
                case SyrofenProduct.MicroStation:
                    options.Add(option3);
                    break;
                case SyrofenProduct.CivilSite:
                // For the licensed CivilSite case the license product ID decides the choices.
                // Flags are combined with the non-short-circuit operator, and each option is added
                // at most once. Example: the InRoads ID sets the flag in all three checks, so all
                // four engines are added. The PondPack ID adds the GVF, civil storm dynamic and
                // SWMM entries.
                License license = ApplicationModel.LicensedFeatureSet.GetActiveLicense();
                if (license.Product.IsSUDA)
                {
                    bool isSudaStormCad = license.Product.ID == 1246 | license.Product.ID == 2515 | license.Product.ID == 2641 | license.Product.ID == 2697 | license.Product.ID == 2758;
                    bool isSudaSewerCad = license.Product.ID == 1243;
                    bool isSudaPondPack = license.Product.ID == 1207;
                    bool isSudaInRoads = license.Product.ID == 1244;
                    if (isSudaStormCad | isSudaPondPack | isSudaInRoads)
                        options.Add(option3); //GvfEngine
                    if (isSudaPondPack | isSudaInRoads)
                    {
                        options.Add(option1); //Civil Storm Dynamic Engine
                        options.Add(option4);
                    }
                    if (isSudaSewerCad | isSudaInRoads)
                        options.Add(option2);
                }
                else
                {
                    options.Add(option1);
                    options.Add(option2);
                    options.Add(option3);
                    options.Add(option4); 
                }
                break;
            }
            ((ArrayList)options).Sort(new StringKeyDictionaryEntryExComparer());
            return options;    
        }
		#endregion
	}
}
