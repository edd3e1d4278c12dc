/*
 * Edits two unit settings of one storm event support element, the duration unit and the intensity
 * unit, as pick-only lists. Each list is produced on demand by a choices delegate that turns the
 * units available for a dimension into label/index entries. The user sees the unit label while the
 * field stores an integer unit index.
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
    public class IDFCurveEquationEditorModel : DomainElementEditorModelBase
    {
        public IDFCurveEquationEditorModel(int stormEventGroupID, IModelingElementManager amanager,
                                              NumericPresentationManager npm, Framework.Support.DomainElementEventChannel channel,
                                              Framework.Support.UndoManager undoManager, 
												Syrofen.Framework.Application.IDomainProject  project)
			: base("IDFCurveEquationEditorModel", 105, amanager, npm, channel, undoManager, project)
		{
			// The group ID becomes the only edited element, and InitializePosition then positions
			// on it.
			ElementIds.Add(stormEventGroupID);
            InitializePosition();
        }
        
        /// <summary>
        /// Clears the list before adding, so at most one element is edited. A zero or negative id
        /// leaves the list empty; the position is reset in either case.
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
        /// Existing values may be changed, but elements cannot be added or removed through this
        /// model.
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
        /// Both choice definitions start from the support element field's default value. Right
        /// after each Add, FieldDefinitions[Count - 1] is the definition just added, which is how
        /// the display member, value member, delegate and pick-only flag are attached to it.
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
        /// Converts the dimension's sorted units into entries keyed by unit label and valued by the
        /// unit index cast to int, keeping the sorted order. Example: a dimension with three
        /// available units yields three entries, the first holding the first sorted unit's label
        /// and index.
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
        /// Ignores both arguments and always offers the time units.
        /// </summary>
        private IList HandleDurationUnitList(
            IFieldDefinition fd,
            int id)
        {
            return GetUnitListFor(Dimension.Time);
        }

        /// <summary>
        /// Ignores both arguments and always offers the rainfall intensity units.
        /// </summary>
        private IList HandleIntensityUnitList(
            IFieldDefinition fd,
            int id)
        {
            return GetUnitListFor(Dimension.RainfallIntensity);
        }
    }
}
