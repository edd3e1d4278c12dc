/*
 * Sets up the columns and fields of a table editor for catchbasin design-constraint alternatives.
 * Standard alternative fields go in first. Then come the inlet-design and
 * specify-local-constraints columns, which are looked up by name in the wrapped table editor's
 * columns. Three local constraint columns are rebuilt around
 * LocalDesignConstraintsConduitWrapperField, which pairs each local field with the specify flag
 * and the matching system record field. Read-only and show-null rules come from one lazily built
 * InletNullWhenReadOnlyHandler, and edits to the flag or the three rebuilt fields call Commit
 * through a guard against re-entry.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.EditorModel;
using Syrofen.StormSewer.Support.EditorModel.Domain;
using Syrofen.StormSewer.Support.Alternatives;

namespace Syrofen.StormSewer.EditorModel.Alternatives
{
	/// <summary>
	/// Alternative table editor model for catchbasin design constraints, built on the storm sewer
	/// alternative table editor base.
	/// </summary>
	public class DesignConstraintsCatchbasinAlternativeRecordTableEditorModel : StormSewerAlternativeRecordTableEditorModel
	{
		/// <summary>
		/// True only while SpecifyLocalInletConstraints_ValueSet is inside Commit, so ValueSet
		/// events raised during that commit do not start a nested one.
		/// </summary>
		private bool m_boolCommitting = false;
		
		#region Constructors
		
		/// <summary>
		/// All arguments go to the base constructor unchanged; the column layout is built later, in
		/// InitializeFieldDefinitionsImpl.
		/// </summary>
		public DesignConstraintsCatchbasinAlternativeRecordTableEditorModel(ITableEditorModel tableEditorModel, IAlternative alternative, IDomainElementType domainElementType, IModelingElementManager manager, NumericPresentationManager numericPresentationManager, UndoManager undoManager, DomainElementEventChannel domainEventChannel, IDomainProject project)
			:base(tableEditorModel, alternative, domainElementType, manager, numericPresentationManager, undoManager, domainEventChannel, project)
		{
		}
		
		#endregion

		#region Methods
		#region protected

		/// <summary>
		/// Order matters here: standard fields first, then the design columns, and each rebuilt
		/// local column right after its wrapper is made. Any column name not found in the table
		/// editor makes ColumnDefinitionNamed return null, and the next member access then throws.
		/// </summary>
		protected override void InitializeFieldDefinitionsImpl()
		{
			LocalDesignConstraintsConduitWrapperField conduitLocalMaximumSpreadInSag = null;
    		IField localMaximumSpreadInSag = null;
    		LocalDesignConstraintsConduitWrapperField conduitLocalMaximumDepthInSag = null;
    		IField localMaximumDepthInSag = null;
    		LocalDesignConstraintsConduitWrapperField conduitLocalMinimumEfficiencyOnGrade = null;
    		IField localMinimumEfficiencyOnGrade = null;

			
			FieldCollection alternativeFields = this.Alternative.AlternativeFields(this.DomainElementType.Id);

			// Runs before the custom columns so the standard alternative columns come first in
			// FieldDefinitions and ColumnDefinitions.
			this.InitializeStandardAlternativeFieldDefinitions();

			#region Design Inlet Design
			
			IField designInletDesign = this.Alternative.AlternativeField("Design_DesignInletDesign", this.DomainElementType.Id);
			// The existing column definition is reused as is; only its width is changed before it
			// is added to this editor.
			ColumnDefinition designInletDesignColumn = ColumnDefinitionNamed("Design_DesignInletDesign");
			designInletDesignColumn.WidthInCharacters = 15;
			this.FieldDefinitions.Add(designInletDesignColumn.FieldDefinition);
			this.ColumnDefinitions.Add(designInletDesignColumn);
			#endregion
			
			#region Specify Local Inlet Constraints

			// This field is passed to each of the three wrappers below, so it has to be fetched
			// before any of them is built.
			IField specifyLocalInletConstraints = this.Alternative.AlternativeField("Design_SpecifyLocalInletConstraints", this.DomainElementType.Id);
			ColumnDefinition specifyLocalInletConstraintsColumn = ColumnDefinitionNamed("Design_SpecifyLocalInletConstraints");
			specifyLocalInletConstraintsColumn.WidthInCharacters = 15;
            ((FieldDefinitionBase)specifyLocalInletConstraintsColumn.FieldDefinition).ValueSet += new EventHandler(SpecifyLocalInletConstraints_ValueSet);
			
			((FieldDefinitionBase)specifyLocalInletConstraintsColumn.FieldDefinition).ReadOnlyDelegate += new ReadOnlyDelegate(this.InletNullWhenReadOnlyHandler.IsSpecifyLocalInletConstraintReadOnly);
            ((FieldDefinitionBase)specifyLocalInletConstraintsColumn.FieldDefinition).ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(this.InletNullWhenReadOnlyHandler.IsDesignConstraintReadOnlyShowNull);

			// Adds the flag column after its ValueSet, ReadOnlyDelegate and show-null handlers are
			// attached, so the column is registered already wired.
			this.FieldDefinitions.Add(specifyLocalInletConstraintsColumn.FieldDefinition);
			this.ColumnDefinitions.Add(specifyLocalInletConstraintsColumn);

			#endregion

			#region Local Maximum Spread in Sag
			
			// The table editor's own column for this field is used only to find its field
			// definition and take it out of this editor's field list; the wrapped definition added
			// below takes its place.
			ColumnDefinition localSpreadInSagColumn = ColumnDefinitionNamed("Design_LocalMaximumSpreadInSag");
			this.FieldDefinitions.Remove( localSpreadInSagColumn.FieldDefinition );

			localMaximumSpreadInSag = this.Alternative.AlternativeField("Design_LocalMaximumSpreadInSag", this.DomainElementType.Id);
			// The wrapper gets the specify flag, the system-wide maximum spread in sag, and the
			// local alternative field, plus the alternative type and id, so one column can stand
			// for both local and system values.
			conduitLocalMaximumSpreadInSag = new LocalDesignConstraintsConduitWrapperField(null,
				specifyLocalInletConstraints,
				this.Alternative.SystemRecordField("Design_SystemMaximumSpreadInSag"),
				localMaximumSpreadInSag,
				this.AlternativeTypeId,
				this.Alternative.Id);

			// Units formatting comes from the NumericPresentationManager entry named by the
			// wrapped field type's NumericFormatterName.
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition((IElementEditorModel)this.TableEditorModel,
				conduitLocalMaximumSpreadInSag,
				conduitLocalMaximumSpreadInSag.Name,
				conduitLocalMaximumSpreadInSag.DefaultValue,
				this.NumericPresentationManager[conduitLocalMaximumSpreadInSag.FieldType.NumericFormatterName]
				));

			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(this.InletNullWhenReadOnlyHandler.IsLocalMaximumSpreadInSagReadOnly);
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(this.InletNullWhenReadOnlyHandler.IsDesignConstraintReadOnlyShowNull);
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += new EventHandler(SpecifyLocalInletConstraints_ValueSet);

			// FieldDefinitions[Count - 1] is the definition added just above. Any Add placed
			// between the two would make these handlers and this column attach to the wrong
			// definition.
			this.ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1], 15));
			
			#endregion
			
			#region Local Maximum Depth in Sag
			
			// Same pattern as spread in sag: drop the table editor's definition and add a wrapped
			// one tied to the system maximum depth in sag.
			ColumnDefinition localDepthInSagColumn = ColumnDefinitionNamed("Design_LocalMaximumDepthInSag");
			this.FieldDefinitions.Remove( localDepthInSagColumn.FieldDefinition );

			localMaximumDepthInSag = this.Alternative.AlternativeField("Design_LocalMaximumDepthInSag", this.DomainElementType.Id);
			conduitLocalMaximumDepthInSag = new LocalDesignConstraintsConduitWrapperField(null,
				specifyLocalInletConstraints,
				this.Alternative.SystemRecordField("Design_SystemMaximumDepthInSag"),
				localMaximumDepthInSag,
				this.AlternativeTypeId,
				this.Alternative.Id);

			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition((IElementEditorModel)this.TableEditorModel,
				conduitLocalMaximumDepthInSag,
				conduitLocalMaximumDepthInSag.Name,
				conduitLocalMaximumDepthInSag.DefaultValue,
				this.NumericPresentationManager[conduitLocalMaximumDepthInSag.FieldType.NumericFormatterName]
				));

			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(this.InletNullWhenReadOnlyHandler.IsLocalMaximumDepthInSagReadOnly);
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(this.InletNullWhenReadOnlyHandler.IsDesignConstraintReadOnlyShowNull);
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += new EventHandler(SpecifyLocalInletConstraints_ValueSet);

			// Width 15 matches the other custom columns; the column wraps the last definition
			// added.
			this.ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1], 15));
			
			#endregion
			
			#region Local Minimum Efficiency on Grade
			
			// Same replacement pattern, with the system minimum efficiency on grade as the system
			// value and its own read-only rule.
			ColumnDefinition localGrateEfficiencyColumn = ColumnDefinitionNamed("Design_LocalMinimumEfficiencyGrade");
			this.FieldDefinitions.Remove( localGrateEfficiencyColumn.FieldDefinition );

			localMinimumEfficiencyOnGrade = this.Alternative.AlternativeField("Design_LocalMinimumEfficiencyGrade", this.DomainElementType.Id);
			conduitLocalMinimumEfficiencyOnGrade = new LocalDesignConstraintsConduitWrapperField(null,
				specifyLocalInletConstraints,
				this.Alternative.SystemRecordField("Design_SystemMinimumEfficiencyOnGrade"),
				localMinimumEfficiencyOnGrade,
				this.AlternativeTypeId,
				this.Alternative.Id);

			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition((IElementEditorModel)this.TableEditorModel,
				conduitLocalMinimumEfficiencyOnGrade,
				conduitLocalMinimumEfficiencyOnGrade.Name,
				conduitLocalMinimumEfficiencyOnGrade.DefaultValue,
				this.NumericPresentationManager[conduitLocalMinimumEfficiencyOnGrade.FieldType.NumericFormatterName]
				));

			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(this.InletNullWhenReadOnlyHandler.IsLocalMinEfficiencyGradeReadOnly);
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(this.InletNullWhenReadOnlyHandler.IsDesignConstraintReadOnlyShowNull);
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += new EventHandler(SpecifyLocalInletConstraints_ValueSet);

			// This last column completes the layout; every rebuilt column shares the same ValueSet
			// commit handler as the flag.
			this.ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1], 15));
			
			#endregion

		}

		#endregion

		#region private
        /// <summary>
        /// Created on first use of the property below, then reused by every column that delegates
        /// read-only checks to it.
        /// </summary>
        private InletNullWhenReadOnlyHandler m_inletReadOnlyHandler;

        /// <summary>
        /// Lazily builds one handler bound to this editor model, so all column delegates share a
        /// single instance.
        /// </summary>
        private InletNullWhenReadOnlyHandler InletNullWhenReadOnlyHandler
        {
            get
            {
                if (m_inletReadOnlyHandler == null)
                {
                    m_inletReadOnlyHandler = new InletNullWhenReadOnlyHandler(this, false);
                }
                return m_inletReadOnlyHandler;
            }
        }

		/// <summary>
		/// Linear search over the wrapped table editor's columns, not this model's. It returns the
		/// first column whose field definition name matches exactly, or null if none does.
		/// </summary>
		private ColumnDefinition ColumnDefinitionNamed(string name)
		{
			for(int index = 0; index < TableEditorModel.ColumnDefinitions.Count; index++)
			{
				ColumnDefinition cd = (ColumnDefinition)TableEditorModel.ColumnDefinitions[index];
				if(cd.FieldDefinition.Name == name)
					return cd;
			}
			return null;
		}

		/// <summary>
		/// Shared ValueSet handler for the specify flag and the three local constraint fields; each
		/// edit commits at once.
		/// </summary>
		private void SpecifyLocalInletConstraints_ValueSet(object sender, EventArgs e)
		{
			// Commit can raise ValueSet again, and this check makes such nested events return
			// without committing. If Commit throws, the flag stays true and later edits no longer
			// commit.
			if(!m_boolCommitting)
			{
				m_boolCommitting = true;
				Commit();
				m_boolCommitting = false;
			}
		}

		#endregion
		#endregion
	}
}
