/*
 * Presents a flex-table property manager's elements as list-view rows that can be edited but not
 * added or removed. The first supported field labels each row and is read-only. The second field
 * can be edited and, for mobile-map export only, is shown as a Searchable column. Row reads and
 * writes resolve a position with ElementIdAt and then go through field definitions looked up by
 * name. Those lookups depend on the fields being named Label and Searchable.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Domain.DataExchange.IModel.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Domain.DataExchange.IModel.MapMobile;

namespace Syrofen.Domain.DataExchange.IModel.Forms.Adapting
{
    public class IModelPublishingSelectedFlexTablePropertiesListViewEditorModel : Syrofen.Framework.EditorModel.SelectableDisconnectedObjectEditorModelBase, IListViewEditorModel
    {
        #region Constructor

        public IModelPublishingSelectedFlexTablePropertiesListViewEditorModel(IObjectListManager amanager,
          bool isMapMobileExport, IModelPublishingElementTypeManagerElement domainElementType)
            : base("IModelPublishingSelectedFlexTablePropertiesListViewEditorModel", amanager, null)
        {
            AllowNew = false;
            AllowRemove = false;
            AllowEdit = true;
            SupportsCheckBoxes = false;

            DomainElementType = domainElementType;

            // A non-mobile export gets only the Label column from InitializeColumnDefinitions, so
            // its Searchable values stay hidden.
            if (isMapMobileExport == true)
            {
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Searchable"), 12));
            }
        }

        #endregion
        #region Public

        public void SelectAllAttributes()
        {
            // ElementManager must be an IModelPublishingSelectedFlexTablePropertyManager, or the
            // cast throws. Each element is also cast to SearchableItem by the typed foreach
            // variable.
            foreach (SearchableItem searchableItem in ((IModelPublishingSelectedFlexTablePropertyManager)ElementManager).Elements())
            {
                searchableItem.Searchable = true;
            }
        }

        public void UnselectAllAttributes()
        {
            foreach (SearchableItem searchableItem in ((IModelPublishingSelectedFlexTablePropertyManager)ElementManager).Elements())
            {
                searchableItem.Searchable = false;
            }
        }

        public override string GetRowLabelAt(int aindex)
        {
            // The as-cast yields null if the Label definition is not an
            // IPositioningFieldDefinition, and GetValueAt then throws a NullReferenceException.
            return (string)(FieldDefinitionNamed("Label") as IPositioningFieldDefinition).GetValueAt(ElementIdAt(aindex));
        }

        public bool GetCheckedAt(int aposition)
        {
            return (bool)(FieldDefinitionNamed("Searchable") as IPositioningFieldDefinition).GetValueAt(ElementIdAt(aposition));
        }

        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        /// <summary>
        /// Writes straight through to the element's Searchable value and reports success
        /// unconditionally.
        /// </summary>
        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            (FieldDefinitionNamed("Searchable") as IPositioningFieldDefinition).SetValueAt(ElementIdAt(aposition), aboolchecked);

            return true;
        }

        /// <summary>
        /// The label is not stored and the method still reports success, which matches
        /// SupportsRowLabelEditing returning false.
        /// </summary>
        public bool SetRowLabelAt(int aposition, string alabel)
        {
            return true;
        }

        public bool SupportsCheckBoxes { get; private set; }

        public bool SupportsRowLabelEditing
        {
            get
            {
                return false;
            }
        }

        public int RowHeaderColumnWidthInCharacters
        {
            get { return 0; }
        }

        public override bool SupportsSorting
        {
            get { return false; }
        }

        #endregion
        #region Protected

        /// <summary>
        /// The manager must expose at least two supported fields. Index 0 becomes the read-only
        /// label field and index 1 stays editable.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField field = ElementManager.SupportedFields()[0];
            // The ReadOnly flag on the next line targets the definition just appended, so it must
            // directly follow this Add.
            FieldDefinitions.Add(Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, field, field.Name));
            ((Syrofen.Framework.Adapting.FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            field = ElementManager.SupportedFields()[1];
            FieldDefinitions.Add(Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, field, field.Name));
        }

        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 20));
        }

        #endregion
        #region Properties

        private IModelPublishingElementTypeManagerElement DomainElementType { get; set; }

        #endregion
    }
}
