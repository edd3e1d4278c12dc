/*
 * Builds the grid columns for the design-constraint fields of gravity structures in one
 * alternative, and links them through read-only rules and a commit-on-change handler.
 * InitializeFieldDefinitionsImpl looks up each column by field name in the shared table editor
 * model, fills this model's FieldDefinitions and ColumnDefinitions, and swaps five local fields
 * for wrapper fields that also reference a system record field. The two read-only handlers read,
 * per row id, a boolean field definition found by name, so those definitions must be registered
 * before the grid asks whether a cell is editable. Changing the local pipe matching constraints
 * value commits at once, guarded by m_boolCommitting.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Support.Alternatives;
using Syrofen.Support.Support;


namespace Syrofen.StormSewer.EditorModel.Alternatives
{
    /// <summary>
    /// Table editor model for one alternative and one domain element type, whose columns come from
    /// the wrapped TableEditorModel.
    /// </summary>
    public class DesignConstraintsGravityStructureAlternativeRecordTableEditorModel : StormSewerAlternativeRecordTableEditorModel
    {
        /// <summary>Flag that indicates that we are committing so we don't double commit</summary>
        bool m_boolCommitting;

        /// <summary>
        /// Passes every argument straight to the base class; column setup happens later, in
        /// InitializeFieldDefinitionsImpl.
        /// </summary>
        public DesignConstraintsGravityStructureAlternativeRecordTableEditorModel(ITableEditorModel tableEditorModel, IAlternative alternative, IDomainElementType domainElementType,
            IModelingElementManager manager, NumericPresentationManager numericPresentationManager,UndoManager undoManager, 
            DomainElementEventChannel domainEventChannel, IDomainProject project)
            : base(tableEditorModel, alternative, domainElementType, manager, numericPresentationManager, undoManager, domainEventChannel, project)
        {}
        protected override void InitializeFieldDefinitionsImpl()
        {
            IField localPipeMatchingField = null;
            LocalDesignConstraintsConduitWrapperField localPipeMatchingDesignConstraintField = null;
            FieldCollection fieldCollection = Alternative.AlternativeFields(this.DomainElementType.Id);

            // The standard alternative columns are added first, so the design constraint columns
            // below follow them in FieldDefinitions and ColumnDefinitions.
            InitializeStandardAlternativeFieldDefinitions();

            // Every name looked up here must match a column in TableEditorModel:
            // ColumnDefinitionNamed returns null otherwise, and the next line would throw a
            // NullReferenceException.
            ColumnDefinition cd = ColumnDefinitionNamed("Design_DesignStructureElevation");
            cd.WidthInCharacters = 15;
            FieldDefinitions.Add(cd.FieldDefinition);
            ColumnDefinitions.Add(cd);

            cd = ColumnDefinitionNamed("Design_DesiredSumpDepth");
            cd.WidthInCharacters = 15;
            ((FieldDefinitionBase)cd.FieldDefinition).ReadOnlyDelegate = new ReadOnlyDelegate(HandleSumpDepthReadOnly);
            FieldDefinitions.Add(cd.FieldDefinition);
            ColumnDefinitions.Add(cd);

            // now do system record
            IField systemPipeMatchingField = Alternative.AlternativeField("Design_LocalPipeMatchingConstraints", DomainElementType.Id);
            // This field is the switch for the five local columns below:
            // HandleLocalPipeMatchingReadOnly reads it for each row.
            cd = ColumnDefinitionNamed("Design_LocalPipeMatchingConstraints");
            cd.WidthInCharacters = 15;
            FieldDefinitions.Add(cd.FieldDefinition);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += PipeMatchingConstraints_ValueSet;

            ColumnDefinitions.Add(cd);

            // now the local pipe matching
            cd = ColumnDefinitionNamed("LocalPipeMatching");
            // The original definition is removed so that only the wrapper definition added below
            // stands for this field in the list.
            FieldDefinitions.Remove(cd.FieldDefinition);
            localPipeMatchingField = Alternative.AlternativeField("LocalPipeMatching", this.DomainElementType.Id);
            // The wrapper combines the per-element local field, the system record field
            // "SystemPipeMatching" and the switch field, together with the alternative type id and
            // alternative id.
            localPipeMatchingDesignConstraintField = new LocalDesignConstraintsConduitWrapperField(systemPipeMatchingField, systemPipeMatchingField,
                Alternative.SystemRecordField("SystemPipeMatching"), localPipeMatchingField, this.AlternativeTypeId, Alternative.Id);
            // Pipe matching gets a choice definition. Numeric fields below get a unitized
            // definition, and flag fields get a plain domain definition.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(localPipeMatchingDesignConstraintField.Name, (IDomainElementEditorModel)TableEditorModel, localPipeMatchingDesignConstraintField));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleLocalPipeMatchingReadOnly);
            // The column is built from the newly added definition, not from cd, so the grid shows
            // the wrapper field at a width of 15 characters.
            ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1],15));

            // now local match line offset
            cd = ColumnDefinitionNamed("Design_LocalMatchlineOffset");
            FieldDefinitions.Remove(cd.FieldDefinition);
            localPipeMatchingField = Alternative.AlternativeField("Design_LocalMatchlineOffset", DomainElementType.Id);
            localPipeMatchingDesignConstraintField = new LocalDesignConstraintsConduitWrapperField(systemPipeMatchingField, systemPipeMatchingField,
                Alternative.SystemRecordField("Design_SystemMatchlineOffset"), localPipeMatchingField, this.AlternativeTypeId, Alternative.Id);
            // The numeric formatter is chosen by the field type's NumericFormatterName, so the
            // offset is shown in the units of the presentation manager.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition((IElementEditorModel)TableEditorModel, localPipeMatchingDesignConstraintField, localPipeMatchingDesignConstraintField.Name, localPipeMatchingDesignConstraintField.DefaultValue,
                NumericPresentationManager[localPipeMatchingDesignConstraintField.FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleLocalPipeMatchingReadOnly);
            this.ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1], 15));

            // now the local Drop structure
            cd = ColumnDefinitionNamed("Design_LocalAllowDropStructure");
            FieldDefinitions.Remove(cd.FieldDefinition);
            localPipeMatchingField = Alternative.AlternativeField("Design_LocalAllowDropStructure", DomainElementType.Id);
            localPipeMatchingDesignConstraintField = new LocalDesignConstraintsConduitWrapperField(systemPipeMatchingField, systemPipeMatchingField,
                Alternative.SystemRecordField("Design_SystemAllowDropStructure"), localPipeMatchingField, this.AlternativeTypeId, Alternative.Id);
            // Same steps as above: remove the original, wrap the local field with its system
            // counterpart, then add the definition, the read-only rule and a column.
            FieldDefinitions.Add(new DomainFieldDefinition((IElementEditorModel)TableEditorModel, localPipeMatchingDesignConstraintField, localPipeMatchingDesignConstraintField.Name, localPipeMatchingDesignConstraintField.DefaultValue));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleLocalPipeMatchingReadOnly);
            this.ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1], 15));

            // now the local Drop structure
            cd = ColumnDefinitionNamed("Design_LocalUseDropStructureToMinimizeCover");
            FieldDefinitions.Remove(cd.FieldDefinition);
            localPipeMatchingField = Alternative.AlternativeField("Design_LocalUseDropStructureToMinimizeCover", DomainElementType.Id);
            localPipeMatchingDesignConstraintField = new LocalDesignConstraintsConduitWrapperField(systemPipeMatchingField, systemPipeMatchingField,
                Alternative.SystemRecordField("Design_SystemUseDropStructureToMinimizeCover"), localPipeMatchingField, this.AlternativeTypeId, Alternative.Id);
            FieldDefinitions.Add(new DomainFieldDefinition((IElementEditorModel)TableEditorModel, localPipeMatchingDesignConstraintField, localPipeMatchingDesignConstraintField.Name, localPipeMatchingDesignConstraintField.DefaultValue));
            ((FieldDefinitionBase)this.FieldDefinitions[FieldDefinitions.Count-1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleLocalPipeMatchingReadOnly);
            this.ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1], 15));

            // now the local Drop structure
            cd = ColumnDefinitionNamed("Design_LocalMinimumDropDepth");
            FieldDefinitions.Remove(cd.FieldDefinition);
            localPipeMatchingField = Alternative.AlternativeField("Design_LocalMinimumDropDepth", DomainElementType.Id);
            localPipeMatchingDesignConstraintField = new LocalDesignConstraintsConduitWrapperField(systemPipeMatchingField, systemPipeMatchingField,
                Alternative.SystemRecordField("Design_SystemMinimumDropDepth"), localPipeMatchingField, this.AlternativeTypeId, Alternative.Id);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition((IElementEditorModel)TableEditorModel, localPipeMatchingDesignConstraintField, localPipeMatchingDesignConstraintField.Name, localPipeMatchingDesignConstraintField.DefaultValue,
                NumericPresentationManager[localPipeMatchingDesignConstraintField.FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)this.FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleLocalPipeMatchingReadOnly);
            this.ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1], 15));
        }

        /// <summary>
        /// Does a linear search of TableEditorModel's columns by field definition name and returns
        /// the first match. It returns null when no column matches, so duplicate names resolve to
        /// the earliest column.
        /// </summary>
        private ColumnDefinition ColumnDefinitionNamed(string name)
        {
            for (int i = 0; i < TableEditorModel.ColumnDefinitions.Count; i++)
            {
                ColumnDefinition cd = (ColumnDefinition)TableEditorModel.ColumnDefinitions[i];
                if (cd.FieldDefinition.Name == name)
                {
                    return cd;
                }
            }
            return null;
        }

        /// <summary>
        /// Follows the ReadOnlyDelegate contract: a return of true makes the cell read-only. The fd
        /// argument is ignored.
        /// </summary>
        bool HandleSumpDepthReadOnly(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition createSump = (IDomainFieldDefinition)(FieldDefinitionNamed("Design_DesignStructureElevation"));
            // The value is cast to bool, so the named field must hold a boolean. True gives false
            // (editable), for example a true value for row 12 unlocks sump depth for row 12.
            if ((bool)createSump.GetValue(id)) return false;
            return true;
        }

        /// <summary>
        /// Shared by all five local columns, so a single flag per row locks or unlocks all of them
        /// together.
        /// </summary>
        bool HandleLocalPipeMatchingReadOnly(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition localPipeMatching = (IDomainFieldDefinition)(FieldDefinitionNamed("Design_LocalPipeMatchingConstraints"));
            // When the constraints flag is false for the row, the local overrides are read-only.
            if ((bool)localPipeMatching.GetValue(id)) return false;
            return true;
        }

        void PipeMatchingConstraints_ValueSet(object sender, EventArgs e)
        {
            // Commit can cause ValueSet to fire again. The flag makes such nested calls return
            // without committing a second time.
            if (!m_boolCommitting)
            {
                m_boolCommitting = true;
                Commit();
                m_boolCommitting = false;
            }
        }
    }
}
