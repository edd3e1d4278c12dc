/*
 * Gives a property grid a single pattern-library element to edit, and decides which of its fields
 * the grid lists and in what order. The constructor passes its services to the base editor model,
 * records the element's id and then positions the model. FilteredFieldDefinitions builds the field
 * list. Label, notes, category and start time come first. Fields that depend on the current
 * pattern category follow. Weekday and month multipliers close the list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.EditorModel.EngineeringLibraries
{
    /// <summary>
    /// The component model reads this attribute to pick the converter used when the grid presents
    /// an instance of this type.
    /// </summary>
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class PatternLibraryPropertyGridEditorModel : PatternLibraryEditorModel, IPropertyGridEditorModel
    {
        #region Constructors

        public PatternLibraryPropertyGridEditorModel(
            IModelingElementManager manager,
            NumericPresentationManager npm,
            SupportElementEventChannel eventChannel,
            UndoManager undoManager,
            IDomainProject domainProject,
            IApplicationModel aapplicationModel,
            bool isPropertiesReadOnly,
            int id)
            : base(manager, npm, eventChannel, undoManager, domainProject, aapplicationModel, isPropertiesReadOnly)
        {
            // The id is added only after the base constructor has run, so once construction ends
            // ElementIds holds this element's id.
            ElementIds.Add(id);
            InitializePosition();
        }

        #endregion //Constructors

        #region Methods

        /// <summary>
        /// The list is rebuilt on every call from the current category value, so changing the
        /// category changes the next result. Its length is 4 fixed fields, plus 3 category fields,
        /// plus 19 multipliers. For Hydraulic that gives 4 + 3 + 19 = 26 entries. A category the
        /// switch does not name gets no category fields, so it yields 23 entries.
        /// </summary>
        public IList FilteredFieldDefinitions()
        {
            // FieldDefinitions.Count only sets the starting capacity. The list holds just the
            // definitions added below.
            IList returnValue = new ArrayList(FieldDefinitions.Count);
            returnValue.Add(FieldDefinitionNamed("Label"));
            returnValue.Add(FieldDefinitionNamed("Notes"));

            // This definition is looked up as a binding definition because its Value is read
            // further down to choose the category-specific fields.
            IBindingFieldDefinition patternTypeBindingFieldDefinition = BindingFieldDefinitionNamed("PatternCategory");

            returnValue.Add(patternTypeBindingFieldDefinition);

            returnValue.Add(FieldDefinitionNamed("IdahoPattern_PatternStartTime"));

            // The cast unboxes Value to the enum. A null Value throws NullReferenceException, and
            // a boxed value of another type throws InvalidCastException.
            PatternCategoryEnum patternType = (PatternCategoryEnum)patternTypeBindingFieldDefinition.Value;

            switch (patternType)
            {
                // These seven categories share one layout: a starting multiplier, the pattern type
                // and the general pattern curve.
                case PatternCategoryEnum.Hydraulic:
                case PatternCategoryEnum.EnergyUse:
                case PatternCategoryEnum.ExtendedPeriodSimulation:
                case PatternCategoryEnum.Reservoir:
                case PatternCategoryEnum.Constituent:
                case PatternCategoryEnum.Pump:
                case PatternCategoryEnum.Operator:

                    returnValue.Add(FieldDefinitionNamed("IdahoPattern_PatternStartingMultiplier"));
                    returnValue.Add(FieldDefinitionNamed("PatternType"));
                    returnValue.Add(FieldDefinitionNamed("PatternCurve"));
                    break;
                // Operational valves pair the relative closure start with the transient valve
                // curve, as the shown code adds them.
                case PatternCategoryEnum.OperationalValve:
                    returnValue.Add(FieldDefinitionNamed("IdahoPattern_PatternStartingRelativeClosure"));
                    returnValue.Add(FieldDefinitionNamed("PatternType"));
                    returnValue.Add(FieldDefinitionNamed("TransientValveCurve"));
                    break;
                // Operational pumps reuse the starting-multiplier field but show the transient
                // pump curve in place of the general curve.
                case PatternCategoryEnum.OperationalPump:
                    returnValue.Add(FieldDefinitionNamed("IdahoPattern_PatternStartingMultiplier"));
                    returnValue.Add(FieldDefinitionNamed("PatternType"));
                    returnValue.Add(FieldDefinitionNamed("TransientPumpCurve"));
                    break;
                // Turbines alone start from a gate opening, paired with the transient turbine
                // curve.
                case PatternCategoryEnum.OperationalTurbine:
                    returnValue.Add(FieldDefinitionNamed("IdahoPattern_PatternStartingGateOpening"));
                    returnValue.Add(FieldDefinitionNamed("PatternType"));
                    returnValue.Add(FieldDefinitionNamed("TransientTurbineCurve"));
                    break;
                // This case uses the same relative-closure start field as OperationalValve but
                // pairs it with a different curve field.
                case PatternCategoryEnum.ValveRelativeClosure:
                    returnValue.Add(FieldDefinitionNamed("IdahoPattern_PatternStartingRelativeClosure"));
                    returnValue.Add(FieldDefinitionNamed("PatternType"));
                    returnValue.Add(FieldDefinitionNamed("ValveRelativeClosureCurve"));
                    break;
            }


            // From here on, the seven weekday and twelve month multipliers are added whatever the
            // category, in week order and then calendar order.
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_MondayMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_TuesdayMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_WednesdayMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_ThursdayMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_FridayMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_SaturdayMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_SundayMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_JanuaryMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_FeburaryMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_MarchMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_AprilMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_MayMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_JuneMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_JulyMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_AugustMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_SeptemberMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_OctoberMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_NovemberMultiplier"));
            returnValue.Add(FieldDefinitionNamed("IdahoPattern_DecemberMultiplier"));

            return returnValue;
        }

        /// <summary>
        /// The element id collection is replaced with a new empty HmIDCollection, and the
        /// constructor later adds the single element id to it.
        /// </summary>
        protected override void InitializeElementIds()
        {
            ElementIds = new HmIDCollection();
        }

        #endregion Methods
    }
}
