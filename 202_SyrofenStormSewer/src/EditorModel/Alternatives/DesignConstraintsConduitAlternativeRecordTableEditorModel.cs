/*
 * Builds the columns an alternative's table editor shows for per-element local design constraints
 * and keeps edits to them committed. InitializeFieldDefinitionsImpl runs the standard alternative
 * fields first. It then reuses three column definitions straight from the table editor. Each local
 * constraint column's definition is replaced by a wrapper field that also holds the matching
 * system-wide field and the specify-local field. Read-only decisions go through small delegates,
 * most of which ask one lazily created ConduitNullWhenReadOnlyHandler. Value changes on several
 * columns call Commit, with one shared flag stopping a commit from starting while another is
 * running.
 */
using System;
using System.Collections.Generic;

using Syrofen.StormSewer.Support.EditorModel;
using Syrofen.StormSewer.Support.EditorModel.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using System.ComponentModel;
using Syrofen.StormSewer.Support.Alternatives;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.StormSewer.EditorModel.Alternatives
{
    /// <summary>
    /// Only InitializeFieldDefinitionsImpl does real work; the other members are the read-only
    /// delegates and ValueSet handlers it installs, plus the state they share.
    /// </summary>
    public class DesignConstraintsConduitAlternativeRecordTableEditorModel : StormSewerAlternativeRecordTableEditorModel
    {
        public DesignConstraintsConduitAlternativeRecordTableEditorModel(ITableEditorModel tableEditorModel,
            IAlternative alternative, IDomainElementType domainElementType, IModelingElementManager manager,
            NumericPresentationManager numericPresentationManager, UndoManager undoManager,
            DomainElementEventChannel domainEventChannel, IDomainProject project)
            : base(tableEditorModel, alternative, domainElementType, manager, numericPresentationManager, undoManager,
            domainEventChannel, project)
        {
            // Runs after the base constructor has finished, so the product check below overwrites
            // the field initializer's true only from this point on.
            this.InitializeSupportsTractiveStress(project.ProjectManager.ApplicationModel);

        }

        /// <summary>
        /// The flag is false only for the two named product values. For example, an HmiProduct
        /// equal to (int)HmiProductBeta.Academic gives false, and any other product value gives
        /// true.
        /// </summary>
        void InitializeSupportsTractiveStress(IApplicationModel appModel)
        {
            m_SupportsTractiveStress = (appModel.Description.HmiProduct != (int)HmiProductBeta.FullEngineering) && (appModel.Description.HmiProduct != (int)HmiProductBeta.Academic);
        }
        bool SupportsTractiveStress
        {
            get
            {
                return m_SupportsTractiveStress;
            }
        }

        /// <summary>
        /// Field initializers run before the base constructor, so any read of this flag before the
        /// derived constructor body runs sees true.
        /// </summary>
        bool m_SupportsTractiveStress = true;

        /// <summary>
        /// Created on first use and then shared, so every read-only delegate below asks the same
        /// handler instance.
        /// </summary>
        ConduitNullWhenReadOnlyHandler m_conduitHandler;
        /// <summary>
        /// Lazy creation means no handler exists until the grid first asks a read-only question.
        /// The handler is built with this model and false.
        /// </summary>
        ConduitNullWhenReadOnlyHandler ConduitHandler
        {
            get
            {
                if (m_conduitHandler == null)
                {
                    m_conduitHandler = new ConduitNullWhenReadOnlyHandler(this, false);
                }
                return m_conduitHandler;
            }
        }

        /// <summary>
        /// The order of Add calls sets the column order, so the standard alternative columns come
        /// first. They are followed by design conduit, the two inverts, the specify-local column,
        /// and then the local constraint columns. Max rise and the tractive stress pair are added
        /// only when their columns exist.
        /// </summary>
        protected override void InitializeFieldDefinitionsImpl()
        {
            IField sourceField = null;
            LocalDesignConstraintsConduitWrapperField adapter = null;

            // Must run first so the constraint columns are appended after the standard ones rather
            // than ahead of them.
            this.InitializeStandardAlternativeFieldDefinitions();

            // Fetched once and passed to the wrappers for min and max velocity, max cover and max
            // slope. Every other wrapper gets null in this position.
            IField designConduitField = Alternative.AlternativeField("Design_DesignConduit",
                DomainElementType.Id);

            // These first columns reuse the table editor's own ColumnDefinition and its
            // FieldDefinition unchanged, only setting a width of 15.
            ColumnDefinition colDef = this.ColumnDefinitionNamed("Design_DesignConduit");
            colDef.WidthInCharacters = 15;
            this.FieldDefinitions.Add(colDef.FieldDefinition);
            this.ColumnDefinitions.Add(colDef);

            // Both invert columns use HandleDesignConduitReadOnly, which returns false, so they
            // stay editable for every row.
            colDef = ColumnDefinitionNamed("Design_DesignStartInvert");
            colDef.WidthInCharacters = 15;
            ((FieldDefinitionBase)colDef.FieldDefinition).ReadOnlyDelegate = HandleDesignConduitReadOnly;
            this.FieldDefinitions.Add(colDef.FieldDefinition);
            this.ColumnDefinitions.Add(colDef);

            colDef = ColumnDefinitionNamed("Design_DesignStopInvert");
            colDef.WidthInCharacters = 15;
            ((FieldDefinitionBase)colDef.FieldDefinition).ReadOnlyDelegate = HandleDesignConduitReadOnly;
            this.FieldDefinitions.Add(colDef.FieldDefinition);
            this.ColumnDefinitions.Add(colDef);

            // This field is passed to every wrapper below. Its own column commits on each value
            // set, so changing it updates the other columns straight away.
            IField specifyLocalConstraintField = Alternative.AlternativeField("Design_SpecifyLocalConduitConstraint", DomainElementType.Id);
            colDef = ColumnDefinitionNamed("Design_SpecifyLocalConduitConstraint");
            colDef.WidthInCharacters = 15;
            ((FieldDefinitionBase)colDef.FieldDefinition).ValueSet += new EventHandler(SpecifyLocalConduitConstraint_ValueSet);
            this.FieldDefinitions.Add(colDef.FieldDefinition);
            this.ColumnDefinitions.Add(colDef);

            // Each local column follows one pattern. The table editor's own definition is looked
            // up and removed from this model's field list, and a wrapper field is built. A new
            // definition over the wrapper is appended, its read-only delegate and ValueSet handler
            // are attached, and a width-15 column is added. This line dereferences colDef without
            // a null check, unlike the max rise and tractive stress blocks further down.
            colDef = ColumnDefinitionNamed("Design_LocalMinVelocity");
            this.FieldDefinitions.Remove(colDef.FieldDefinition);

            // The wrapper pairs this per-element local field with the system-wide minimum velocity
            // field. It also receives the design-conduit and specify-local fields and the
            // alternative's type id and id.
            sourceField = Alternative.AlternativeField("Design_LocalMinVelocity", DomainElementType.Id);
            adapter = new LocalDesignConstraintsConduitWrapperField(designConduitField, specifyLocalConstraintField,
                Alternative.SystemRecordField("Design_SystemMinVelocity"), sourceField, AlternativeTypeId, Alternative.Id);
            // Numeric columns use a UnitizedDomainFieldDefinition with the formatter named by the
            // wrapper's field type. The following lines reach it as the last element, so they rely
            // on Add appending at the end.
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition((IElementEditorModel)this.TableEditorModel, adapter, adapter.Name,
                adapter.DefaultValue, this.NumericPresentationManager[adapter.FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleLocalDesignConstraintsReadOnly;
            // A new ColumnDefinition is built rather than reusing colDef, because colDef still
            // points at the removed definition.
            this.ColumnDefinitions.Add(
                new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]
                , 15)); // Need a width for global designs

            colDef = ColumnDefinitionNamed("Design_LocalMaxVelocity");
            this.FieldDefinitions.Remove(colDef.FieldDefinition);
            sourceField = Alternative.AlternativeField("Design_LocalMaxVelocity", DomainElementType.Id);
            adapter = new LocalDesignConstraintsConduitWrapperField(designConduitField, specifyLocalConstraintField,
                Alternative.SystemRecordField("Design_SystemMaxVelocity"), sourceField, AlternativeTypeId, Alternative.Id);
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition((IElementEditorModel)this.TableEditorModel, adapter, adapter.Name,
                adapter.DefaultValue, this.NumericPresentationManager[adapter.FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleLocalDesignConstraintsReadOnly;
            this.ColumnDefinitions.Add(
                new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]
                , 15)); // Need a width for global designs

            // Min cover passes null for the design-conduit field while max cover passes
            // designConduitField. The same split holds for min and max slope.
            colDef = ColumnDefinitionNamed("Design_LocalMinCover");
            this.FieldDefinitions.Remove(colDef.FieldDefinition);
            sourceField = Alternative.AlternativeField("Design_LocalMinCover", DomainElementType.Id);
            adapter = new LocalDesignConstraintsConduitWrapperField(null, specifyLocalConstraintField,
                Alternative.SystemRecordField("Design_SystemMinCover"), sourceField, AlternativeTypeId, Alternative.Id);
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition((IElementEditorModel)this.TableEditorModel, adapter, adapter.Name,
                adapter.DefaultValue, this.NumericPresentationManager[adapter.FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleLocalDesignConstraintsReadOnly;
            this.ColumnDefinitions.Add(
                new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]
                , 15)); // Need a width for global designs

            colDef = ColumnDefinitionNamed("Design_LocalMaxCover");
            this.FieldDefinitions.Remove(colDef.FieldDefinition);
            sourceField = Alternative.AlternativeField("Design_LocalMaxCover", DomainElementType.Id);
            adapter = new LocalDesignConstraintsConduitWrapperField(designConduitField, specifyLocalConstraintField,
                Alternative.SystemRecordField("Design_SystemMaxCover"), sourceField, AlternativeTypeId, Alternative.Id);
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition((IElementEditorModel)this.TableEditorModel, adapter, adapter.Name,
                adapter.DefaultValue, this.NumericPresentationManager[adapter.FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleLocalDesignConstraintsReadOnly;
            this.ColumnDefinitions.Add(
                new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]
                , 15)); // Need a width for global designs

            colDef = ColumnDefinitionNamed("Design_LocalMinSlope");
            this.FieldDefinitions.Remove(colDef.FieldDefinition);
            sourceField = Alternative.AlternativeField("Design_LocalMinSlope", DomainElementType.Id);
            adapter = new LocalDesignConstraintsConduitWrapperField(null, specifyLocalConstraintField,
                Alternative.SystemRecordField("Design_SystemMinSlope"), sourceField, AlternativeTypeId, Alternative.Id);
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition((IElementEditorModel)this.TableEditorModel, adapter, adapter.Name,
                adapter.DefaultValue, this.NumericPresentationManager[adapter.FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleLocalDesignConstraintsReadOnly;
            this.ColumnDefinitions.Add(
                new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]
                , 15)); // Need a width for global designs

            colDef = ColumnDefinitionNamed("Design_LocalMaxSlope");
            this.FieldDefinitions.Remove(colDef.FieldDefinition);
            sourceField = Alternative.AlternativeField("Design_LocalMaxSlope", DomainElementType.Id);
            adapter = new LocalDesignConstraintsConduitWrapperField(designConduitField, specifyLocalConstraintField,
                Alternative.SystemRecordField("Design_SystemMaxSlope"), sourceField, AlternativeTypeId, Alternative.Id);
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition((IElementEditorModel)this.TableEditorModel, adapter, adapter.Name,
                adapter.DefaultValue, this.NumericPresentationManager[adapter.FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleLocalDesignConstraintsReadOnly;
            this.ColumnDefinitions.Add(
                new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]
                , 15)); // Need a width for global designs

            // This column uses a plain DomainFieldDefinition, which takes no numeric formatter.
            // Besides the shared read-only delegate, it commits on every value set.
            colDef = ColumnDefinitionNamed("Design_LocalPerformPartFullDesign");
            this.FieldDefinitions.Remove(colDef.FieldDefinition);
            sourceField = Alternative.AlternativeField("Design_LocalPerformPartFullDesign", DomainElementType.Id);
            adapter = new LocalDesignConstraintsConduitWrapperField(null, specifyLocalConstraintField,
                Alternative.SystemRecordField("Design_SystemIsPartFullDesign"), sourceField, AlternativeTypeId, Alternative.Id);
            this.FieldDefinitions.Add(new DomainFieldDefinition((IElementEditorModel)this.TableEditorModel, adapter,
                adapter.Name, adapter.DefaultValue));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleLocalDesignConstraintsReadOnly;
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += new EventHandler(SpecifyLocalConduitConstraint_ValueSet);
            this.ColumnDefinitions.Add(
                new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]
                , 15)); // Need a width for global designs

            // Percent full gets its own read-only check from the handler rather than the shared
            // local-constraint check, and it commits on set.
            colDef = ColumnDefinitionNamed("Design_LocalDesignPercentFull");
            this.FieldDefinitions.Remove(colDef.FieldDefinition);
            sourceField = Alternative.AlternativeField("Design_LocalDesignPercentFull", DomainElementType.Id);
            adapter = new LocalDesignConstraintsConduitWrapperField(null, specifyLocalConstraintField,
                Alternative.SystemRecordField("Design_SystemPercentageFull"), sourceField, AlternativeTypeId, Alternative.Id);
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition((IElementEditorModel)this.TableEditorModel, adapter, adapter.Name,
                adapter.DefaultValue, this.NumericPresentationManager[adapter.FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleDesignPercentFullReadOnly;
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += new EventHandler(SpecifyLocalConduitConstraint_ValueSet);
            this.ColumnDefinitions.Add(
                new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]
                , 15)); // Need a width for global designs

            colDef = ColumnDefinitionNamed("Design_LocalAllowMultipleBarrels");
            this.FieldDefinitions.Remove(colDef.FieldDefinition);
            sourceField = Alternative.AlternativeField("Design_LocalAllowMultipleBarrels", DomainElementType.Id);
            adapter = new LocalDesignConstraintsConduitWrapperField(null, specifyLocalConstraintField,
                Alternative.SystemRecordField("Design_SystemAllowMultipleBarrels"), sourceField, AlternativeTypeId, Alternative.Id);
            this.FieldDefinitions.Add(new DomainFieldDefinition((IElementEditorModel)this.TableEditorModel, adapter,
                adapter.Name, adapter.DefaultValue));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleLocalDesignConstraintsReadOnly;
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += new EventHandler(SpecifyLocalConduitConstraint_ValueSet);
            this.ColumnDefinitions.Add(
                new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]
                , 15)); // Need a width for global designs

            // Max barrels uses a dedicated read-only query on the handler. That query can depend
            // on row state that differs from the other local constraints.
            colDef = ColumnDefinitionNamed("Design_LocalMaxBarrels");
            this.FieldDefinitions.Remove(colDef.FieldDefinition);
            sourceField = Alternative.AlternativeField("Design_LocalMaxBarrels", DomainElementType.Id);
            adapter = new LocalDesignConstraintsConduitWrapperField(null, specifyLocalConstraintField,
                Alternative.SystemRecordField("Design_SystemMaxBarrels"), sourceField, AlternativeTypeId, Alternative.Id);
            this.FieldDefinitions.Add(new DomainFieldDefinition((IElementEditorModel)this.TableEditorModel, adapter,
                adapter.Name, adapter.DefaultValue));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleMaxBarrelsReadOnly;
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += new EventHandler(SpecifyLocalConduitConstraint_ValueSet);
            this.ColumnDefinitions.Add(
                new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]
                , 15)); // Need a width for global designs

            colDef = ColumnDefinitionNamed("Design_LocalLimitSectionSize");
            this.FieldDefinitions.Remove(colDef.FieldDefinition);
            sourceField = Alternative.AlternativeField("Design_LocalLimitSectionSize", DomainElementType.Id);
            adapter = new LocalDesignConstraintsConduitWrapperField(null, specifyLocalConstraintField,
                Alternative.SystemRecordField("Design_SystemLimitSectionSize"), sourceField, AlternativeTypeId, Alternative.Id);
            this.FieldDefinitions.Add(new DomainFieldDefinition((IElementEditorModel)this.TableEditorModel, adapter,
                adapter.Name, adapter.DefaultValue));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleLocalDesignConstraintsReadOnly;
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += new EventHandler(SpecifyLocalConduitConstraint_ValueSet);
            this.ColumnDefinitions.Add(
                new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]
                , 15)); // Need a width for global designs

            // The table editor may have no max rise column. In that case colDef is null, the block
            // is skipped, and no max rise column appears here.
            colDef = ColumnDefinitionNamed("Design_LocalMaxRise");
            if (colDef != null)
            {
                this.FieldDefinitions.Remove(colDef.FieldDefinition);
                sourceField = Alternative.AlternativeField("Design_LocalMaxRise", DomainElementType.Id);
                adapter = new LocalDesignConstraintsConduitWrapperField(null, specifyLocalConstraintField,
                    Alternative.SystemRecordField("Design_SystemMaxRise"), sourceField, AlternativeTypeId, Alternative.Id);
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition((IElementEditorModel)this.TableEditorModel, adapter, adapter.Name,
                    adapter.DefaultValue, this.NumericPresentationManager[adapter.FieldType.NumericFormatterName]));
                ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleMaxRiseReadOnly;
                ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += new EventHandler(SpecifyLocalConduitConstraint_ValueSet);
                this.ColumnDefinitions.Add(
                    new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]
                    , 15)); // Need a width for global designs
            }

            // Both the column and the product flag are needed. If either is missing, neither the
            // include column nor the min tractive stress column is added.
            colDef = ColumnDefinitionNamed("Design_LocalIncludeTractiveStressDesign");
            if ((colDef != null) && (SupportsTractiveStress))
            {
                this.FieldDefinitions.Remove(colDef.FieldDefinition);
                sourceField = Alternative.AlternativeField("Design_LocalIncludeTractiveStressDesign", DomainElementType.Id);
                adapter = new LocalDesignConstraintsConduitWrapperField(null, specifyLocalConstraintField,
                    Alternative.SystemRecordField("Design_SystemIncludeTractiveStressDesign"), sourceField, AlternativeTypeId, Alternative.Id);
                this.FieldDefinitions.Add(new DomainFieldDefinition((IElementEditorModel)this.TableEditorModel, adapter, adapter.Name, adapter.DefaultValue));
                ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleIncludeTractiveStressReadOnly;
                ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += new EventHandler(IncludeTractiveStress_ValueSet);
                this.ColumnDefinitions.Add(
                    new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1], 15));

                // Nested inside the include block, so min tractive stress can exist here only when
                // the include column was added too.
                colDef = ColumnDefinitionNamed("Design_LocalMinTractiveStress");
                if (colDef != null)
                {
                    this.FieldDefinitions.Remove(colDef.FieldDefinition);
                    sourceField = Alternative.AlternativeField("Design_LocalMinTractiveStress", DomainElementType.Id);
                    adapter = new LocalDesignConstraintsConduitWrapperField(null, specifyLocalConstraintField,
                        Alternative.SystemRecordField("Design_SystemTractiveStressDesignMinimum"), sourceField, AlternativeTypeId, Alternative.Id);
                    this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition((IElementEditorModel)this.TableEditorModel, adapter, adapter.Name,
                        adapter.DefaultValue, this.NumericPresentationManager[adapter.FieldType.NumericFormatterName]));
                    ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleMinTractiveStressReadOnly;
                    ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += new EventHandler(MinTractiveStress_ValueSet);
                    this.ColumnDefinitions.Add(
                        new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]
                        , 15)); // Need a width for global designs
                }
            }
        }

        /// <summary>
        /// Linear search over the table editor's columns that returns the first whose field
        /// definition name matches exactly. It returns null when none matches, which the max rise
        /// and tractive stress blocks check for.
        /// </summary>
        ColumnDefinition ColumnDefinitionNamed(string name)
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
        /// Always false, whatever the field definition or row id, so columns using this delegate
        /// are never read-only.
        /// </summary>
        bool HandleDesignConduitReadOnly(IFieldDefinition fd, int id)
        {
            return false;
        }

        /// <summary>
        /// Shared by most local constraint columns; the handler gets both the field definition and
        /// the row id, so one delegate serves every column.
        /// </summary>
        bool HandleLocalDesignConstraintsReadOnly(IFieldDefinition fd, int id)
        {
            return ConduitHandler.IsLocalDesignConstraintReadOnly(fd, id);
        }

        bool HandleDesignPercentFullReadOnly(IFieldDefinition fd, int id)
        {
            return ConduitHandler.IsLocalDesignPercentFullReadOnly(fd, id);
        }

        bool HandleMaxBarrelsReadOnly(IFieldDefinition fd, int id)
        {
            return ConduitHandler.IsLocalMaxBarrelsReadOnly(fd, id);
        }

        bool HandleMaxRiseReadOnly(IFieldDefinition fd, int id)
        {
            return ConduitHandler.IsLocalMaxRiseReadOnly(fd, id);
        }

        /// <summary>
        /// Shared by all three ValueSet handlers. While one Commit runs, a value set raised by that
        /// commit finds the flag true and does not start a second Commit.
        /// </summary>
        bool m_boolCommitting;
        /// <summary>
        /// Example: a user sets the specify-local value, so the flag is false and Commit runs with
        /// it set to true. Any ValueSet fired during that Commit returns at once, and the flag is
        /// cleared afterwards.
        /// </summary>
        void SpecifyLocalConduitConstraint_ValueSet(object sender, EventArgs e)
        {
            if (!m_boolCommitting)
            {
                m_boolCommitting = true;
                this.Commit();
                m_boolCommitting = false;
            }
        }

        /// <summary>
        /// Uses the same handler query as the general local constraint columns, so include tractive
        /// stress is locked under the same conditions.
        /// </summary>
        bool HandleIncludeTractiveStressReadOnly(IFieldDefinition aifd, int id)
        {
            return ConduitHandler.IsLocalDesignConstraintReadOnly(aifd, id);
        }

        /// <summary>
        /// Same guarded commit as SpecifyLocalConduitConstraint_ValueSet, sharing the same flag.
        /// </summary>
        void IncludeTractiveStress_ValueSet(object sender, EventArgs e)
        {
            if (!m_boolCommitting)
            {
                m_boolCommitting = true;
                this.Commit();
                m_boolCommitting = false;
            }
        }

        /// <summary>
        /// Min tractive stress has its own handler query, so its lock can differ from that of the
        /// include column.
        /// </summary>
        bool HandleMinTractiveStressReadOnly(IFieldDefinition aifd, int id)
        {
            return ConduitHandler.IsLocalMinTractiveStressReadOnly(aifd, id);
        }

        /// <summary>
        /// Same guarded commit again; all three handlers share one flag, so a commit started by any
        /// of them blocks nested commits from the others.
        /// </summary>
        void MinTractiveStress_ValueSet(object sender, EventArgs e)
        {
            if (!m_boolCommitting)
            {
                m_boolCommitting = true;
                this.Commit();
                m_boolCommitting = false;
            }
        }
    }
}
