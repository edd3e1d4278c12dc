using System.ComponentModel;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Alternatives
{
    /// <summary>
    /// Editor of one fire flow alternative's system record, shown in a property grid: its global
    /// constraints, which every fire flow node without local constraints takes, and the selection sets
    /// of the fire flow nodes, the pipes and the auxiliary results. Made as
    /// OperationalSystemAlternativeEditorModel edits the operational alternative's.
    /// </summary>
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class FireFlowSystemAlternativeEditorModel : SystemAlternativeRecordEditorModelBase
    {
        public FireFlowSystemAlternativeEditorModel(IModelingElementManager amanagerModeling, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IAlternative aalternative,
                                        IApplicationModel aapplicationmodel, int aintPosition)
            : base("FireFlowSystemAlternativeEditorModel", amanagerModeling, anpm, achannel, aundomanager, aalternative, aapplicationmodel, aintPosition)
        {
            // The one record edited is the alternative itself.
            ElementIds.Clear();
            ElementIds.Add(aalternative.Id);
            Position = 0;
        }

        public override bool AllowNew
        {
            get { return false; }
        }

        public override bool AllowEdit
        {
            get { return Project.AllowEdit; }
        }

        public override bool AllowRemove
        {
            get { return false; }
        }

        /// <summary>
        /// A choice of the project's selection sets for each selection set field (0: every element
        /// the calculation would take, none for the auxiliary results), each value in its display unit.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // The base type calls this once before the alternative is set.
            if (Alternative == null)
            {
                return;
            }
            foreach (IFieldType fieldType in Alternative.AlternativeType().SystemRecordFieldTypes())
            {
                IEditField field = SystemRecordFieldNamed(fieldType.Name);
                if (field.FieldDataType != FieldDataType.Integer)
                {
                    FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, NumericPresentationManager[fieldType.NumericFormatterName]));
                    continue;
                }
                string noSet = field.Name == "FireFlow_AuxiliaryResultsSelectionSet" ? "noneWithBrackets" : "allElements";
                ModelingElementManagerWrapper selectionSets = new ModelingElementManagerWrapper(Manager.DomainDataSet.SelectionSetManager, true,
                    new DictionaryEntryEx(TextManager.Current[noSet], 0, DictionaryEntryExStringType.Key), Project.Options.ElementIdentifierFormat);
                ChoiceDomainFieldDefinition choice = (ChoiceDomainFieldDefinition)ChoiceFieldDefinitionFactory.New(field.Name, this, field, selectionSets.NewChoicesDelegate(), true, 0);
                choice.ChoiceDisplayMember = "Key";
                choice.ChoiceValueMember = "Value";
                FieldDefinitions.Add(choice);
            }
        }
    }
}
