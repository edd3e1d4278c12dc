/*
 * Edits the duration unit and intensity unit of one storm event support element through two
 * pick-only choice fields. Each choice list is filled by a delegate that lists the units available
 * for the matching dimension. Each entry shows the unit label and stores the unit index as an int.
 */
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Framework.Application;
namespace Syrofen.StormSewer.EditorModel.StormEvents
{
    public class IDFLogPolynomialEquationEditorModel : DomainElementEditorModelBase
    {
        public IDFLogPolynomialEquationEditorModel(int stormEventGroupID, IModelingElementManager amanager,
                                              NumericPresentationManager npm, Framework.Support.DomainElementEventChannel channel,
                                              Framework.Support.UndoManager undoManager, Syrofen.Framework.Application.IDomainProject  project)
			: base("IDFLogPolynomialEquationEditorModel", 105, amanager, npm, channel, undoManager, project)
		{
			// The collection from InitializeElementIds is empty here, so the group ID is the only
			// element; the position is then set from it.
			ElementIds.Add(stormEventGroupID);
            InitializePosition();
        }
        
        /// <summary>
        /// Clears before adding, so only one element is ever held. An id of zero or below leaves no
        /// element, and the position is recomputed either way.
        /// </summary>
        public override void UpdateElementID(int id)
        {
            ElementIds.Clear();
            if (id > 0)
            {
                ElementIds.Add(id);
            }
            InitializePosition();
        }
        
        public override bool AllowNew
        {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Values may be edited, but elements are neither created nor removed through this model.
        /// </summary>
        public override bool AllowEdit
        {
            get {
                return true; 
            }
        }
        
        public override bool AllowRemove
        {
            get {
                return false;
            }
        }

        protected override void InitializeElementIds()
        {
            ElementIds = new HmIDCollection();
        }

        /// <summary>
        /// Each choice definition is created from the support element field with that field's
        /// default value. FieldDefinitions[Count - 1] then addresses the definition just added, for
        /// setting display member "Key", value member "Value", the list delegate and pick-only.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            field = ((ISupportElementManager)Manager).SupportElementField("TableEquationType_DurationUnit");
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate =
                                                                      new ChoicesDelegate(HandleDurationUnitList);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            field = ((ISupportElementManager)Manager).SupportElementField("TableEquationType_IntensityUnit");
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate =
                                                                      new ChoicesDelegate(HandleIntensityUnitList);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
        }

        /// <summary>
        /// Produces one entry per available unit, in the dimension's sorted order, with the unit
        /// label as key and its unit index cast to int as value. Example: two available units give
        /// two entries, in the same order as AvailableUnitsSorted.
        /// </summary>
        private IList GetUnitListFor(Dimension dimension)
        {
            IList unitsList = dimension.AvailableUnitsSorted;

            IList objectList = new ArrayList(unitsList.Count);

            for (int i = 0; i < unitsList.Count; i++)
            {
                objectList.Add(new DictionaryEntryEx(((Unit)unitsList[i]).Label,
                    (int)UnitConversionManager.Current.UnitIndexFor((Unit)unitsList[i]), DictionaryEntryExStringType.DisplayString));
            }

            return objectList;
        }

        /// <summary>
        /// Both arguments are unused; the list is always the time units.
        /// </summary>
        private IList HandleDurationUnitList(
            IFieldDefinition fd,
            int id)
        {
            return GetUnitListFor(Dimension.Time);
        }

        /// <summary>
        /// Both arguments are unused; the list is always the rainfall intensity units.
        /// </summary>
        private IList HandleIntensityUnitList(
            IFieldDefinition fd,
            int id)
        {
            return GetUnitListFor(Dimension.RainfallIntensity);
        }
    }
}
