/*
 * Edits the table equation of one storm event group. The fields are coefficients A and B,
 * exponents M and N, and the duration and intensity units. The model holds exactly one element id:
 * the id list starts empty and the constructor adds the group id before setting the position.
 * Existing rows can be edited, but the model offers no add or remove. The two unit fields are
 * pick-only dropdowns built from the units available for time and for rainfall intensity.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
    public class TableEquationEditorModel : DomainElementEditorModelBase
    {
        /// <summary>
        /// Passes SupportElementType.StormEventGroup as the element type, so the fields below are
        /// looked up on the storm event group manager.
        /// </summary>
        public TableEquationEditorModel(int stormEventGroupID, IModelingElementManager amanager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undoManager, IDomainProject project)
            : base("TableEquationEditorModel", (int)SupportElementType.StormEventGroup, amanager, npm, channel, undoManager, project)
        {
            // The id is added only after InitializeElementIds has produced an empty collection, so
            // this group is the only element. InitializePosition then runs on that one-item list.
            ElementIds.Add(stormEventGroupID);
            InitializePosition();
        }


        #region overrides

        #region Properties

        public override bool AllowNew
        {
            get { return false; }
        }

        public override bool AllowEdit
        {
            get { return true; }
        }

        public override bool AllowRemove
        {
            get { return false; }
        }


        #endregion


        protected override void InitializeElementIds()
        {
            // Starts with an empty collection instead of loading ids from the manager. That keeps
            // the model limited to the single group given to the constructor.
            ElementIds = new HmIDCollection();
        }

        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            // Each numeric field uses its declared default value and the numeric formatter named
            // by its field type, so values are shown in the project's units.
            field = ((ISupportElementManager)Manager).SupportElementField("TableEquationType_CoeffA");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = ((ISupportElementManager)Manager).SupportElementField("TableEquationType_CoeffB");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = ((ISupportElementManager)Manager).SupportElementField("TableEquationType_ExponM");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = ((ISupportElementManager)Manager).SupportElementField("TableEquationType_ExponN");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = ((ISupportElementManager)Manager).SupportElementField("TableEquationType_DurationUnit");
            // The definition-level settings below apply to the choice field just added, which is
            // always at FieldDefinitions.Count - 1.
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandleDurationUnitList);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            field = ((ISupportElementManager)Manager).SupportElementField("TableEquationType_IntensityUnit");
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandleIntensityUnitList);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
        }



        #endregion

        #region helpers

        /// <summary>
        /// Builds one choice per available unit, in the dimension's sorted order. Each choice shows
        /// the unit's label and stores the unit index converted to an int, so the field keeps the
        /// index and not the label.
        /// </summary>
        IList GetUnitListFor(Dimension dimension)
        {
            IList unitList = dimension.AvailableUnitsSorted;
            IList options = new ArrayList(unitList.Count);
            for (int i = 0; i < unitList.Count; ++i)
            {
                options.Add(new DictionaryEntryEx(((Unit)unitList[i]).Label, Convert.ToInt32(UnitConversionManager.Current.UnitIndexFor((Unit)unitList[i])), DictionaryEntryExStringType.DisplayString));
            }
            return options;
        }

        /// <summary>
        /// Offers the time units for the duration unit dropdown.
        /// </summary>
        IList HandleDurationUnitList(IFieldDefinition fd, int id)
        {
            return GetUnitListFor(Dimension.Time);
        }

        /// <summary>
        /// Offers the rainfall intensity units for the intensity unit dropdown.
        /// </summary>
        IList HandleIntensityUnitList(IFieldDefinition fd, int id)
        {
            return GetUnitListFor(Dimension.RainfallIntensity);
        }
        #endregion
    }
}
