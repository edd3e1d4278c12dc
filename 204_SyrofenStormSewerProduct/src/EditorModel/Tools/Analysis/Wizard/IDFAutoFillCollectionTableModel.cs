/*
 * Shows supported collection fields as a table for IDF auto-fill. It builds one field definition
 * and one column for each supported IDF field. Rows can be selected and sorted, but rows can't be
 * added or removed and column labels can't be edited. IIDFUnitizedCollectionField entries get a
 * unitized definition with a numeric formatter, and other IIDFCollectionField entries get a plain
 * domain definition. Editing starts off; MakeEditable and MakeReadOnly flip the flag that
 * AllowEdit reports.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard
{
    public class IDFAutoFillCollectionTableModel : SelectableCollectionElementTableEditorModelBase
    {
        // Constructors (1) 
        public IDFAutoFillCollectionTableModel(ICollectionFieldListManager aicflm, NumericPresentationManager anpm)
            : base(aicflm, "IDFAutoFillCollectionTableModel", anpm)
        { }

        // Methods (2) 

        public void MakeEditable()
        {
            // AllowEdit returns this flag directly, and nothing else is notified here, so callers
            // see the change the next time they read AllowEdit.
            m_AllowEdit = true;
        }

        public void MakeReadOnly()
        {
            m_AllowEdit = false;
        }

        // Properties (5) 

        public override bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public override bool SupportsSorting
        {
            get { return true; }
        }

        public override bool AllowNew
        {
            get { return false; }
        }

		public override bool AllowEdit
		{
			get { return m_AllowEdit; }
		}

        public override bool AllowRemove
        {
            get { return false; }
        }

        // Protected methods (4) 

        /// <summary>
        /// Creates the field definitions collection.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // FieldDefinitions keeps the order of supportedFields and skips fields of neither IDF
            // type. After the loop, the first definition is cast to DomainFieldDefinition and has
            // set-values turned off, so this loop must add at least one definition.
            FieldCollection supportedFields = CollectionFieldListManager.SupportedFields();
            for (int i = 0; i < supportedFields.Count; i++)
            {
                // This test runs before the plain IIDFCollectionField test, so a field that
                // matches both interfaces gets the unitized definition with its formatter.
                if (supportedFields[i] is IIDFUnitizedCollectionField)
                {
                    IIDFUnitizedCollectionField field = (IIDFUnitizedCollectionField)supportedFields[i];
                    FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name,
                        field.DefaultValue, NumericPresentationManager[field.NumericFormatterName])); 
                }
                else if (supportedFields[i] is IIDFCollectionField)
                {
                    IIDFCollectionField field = supportedFields[i] as IIDFCollectionField;
                    FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name,
                                                field.DefaultValue));
                }
            }

            ((DomainFieldDefinition)FieldDefinitions[0]).SetSupportsSetValues(false);
        }

        /// <summary>
        /// Creates the column definitions collection.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            // Builds one column per field definition in the same order, so it relies on
            // FieldDefinitions already being filled.
            for (int i = 0; i < FieldDefinitions.Count; i++)
            {
                IFieldDefinition fd = (IFieldDefinition)FieldDefinitions[i];
                ColumnDefinitions.Add(new ColumnDefinition(fd, 15));
            }
        }

        /// <summary>
        /// Passes the sort and filter contexts straight to the base, so sorting behaves exactly as
        /// in the base class.
        /// </summary>
        protected override IHmIDDelayedCollection SortAndFilterElementIndicesImpl(SortContextCollection sortContexts, FilterContextCollection filterContexts)
        {
            return base.SortAndFilterElementIndicesImpl(sortContexts, filterContexts);
        }

        protected override FilterContextCollection NewFilterContextCollection()
        {
            // When the base gives no ID list, the filter is pointed at this table's element
            // indices. If the context also holds no entries, InitializeElementIndices rebuilds the
            // indices first and they are assigned again.
            FilterContextCollection filterContext = base.NewFilterContextCollection();

            if (filterContext.IdsToFilter == null)
            {
                filterContext.IdsToFilter = ElementIndices;
                if (filterContext.Count == 0)
                {
                    InitializeElementIndices();
                    filterContext.IdsToFilter = ElementIndices; 
                }

                if (filterContext.IdsToFilter == null)
                {
                    filterContext.IdsToFilter = ElementIndices; 
                }
            }
            return filterContext;
        }

        /// <summary>
        /// Starts false, so a new table is read-only until MakeEditable is called.
        /// </summary>
        private bool m_AllowEdit;
    }
}
