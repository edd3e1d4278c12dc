using System.Collections;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.EditorModel.Collections;

namespace Syrofen.StormSewerProduct.EditorModel.Domain.GutterSections
{
    /// <summary>
    /// The sections of one gutter: listed one per row in the gutter section viewer and edited, the
    /// current one, in its property grid. Besides the collection's own fields it holds
    /// "GutterCrossSectionData", the station/elevation points of the current section, which is made
    /// again when the current section changes.
    /// </summary>
    public class GutterSectionPropertyGridEditorModel : CollectionElementTableEditorModelBase, IPropertyGridEditorModel, IListViewEditorModel
    {
        public const string GutterCrossSectionData = "GutterCrossSectionData";

        public GutterSectionPropertyGridEditorModel(ICollectionFieldListManager cflm, string name, NumericPresentationManager npm, CollectionEventArgs arguments)
            : base(cflm, name, npm, arguments)
        {
        }

        private GutterSectionCollectionArgs GutterArguments
        {
            get { return CollectionArguments as GutterSectionCollectionArgs; }
        }

        protected override void InitializeFieldDefinitions()
        {
            foreach (IField field in CollectionFieldListManager.SupportedFields())
            {
                FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
            }
            AddIrregularGutterFieldDefinition();
        }

        protected override void InitializeColumnDefinitions()
        {
            foreach (IFieldDefinition fieldDefinition in FieldDefinitions)
            {
                ColumnDefinitions.Add(new ColumnDefinition(fieldDefinition, 12));
            }
        }

        /// <summary>
        /// The points of the current section (the section's position is its item id in the gutter's
        /// cross-section data); none when the model was made without gutter arguments.
        /// </summary>
        private void AddIrregularGutterFieldDefinition()
        {
            if (GutterArguments == null || GutterArguments.GutterSectionCollectionField == null || Count == 0)
            {
                return;
            }
            int position = Position < 0 ? 0 : Position;
            IField crossSectionData = GutterArguments.GutterSectionCollectionField.GetGutterCrossSectionDataFor(GutterArguments.ElementIdDelegate(), position);
            if (crossSectionData == null)
            {
                return;
            }
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(GutterCrossSectionData,
                typeof(GutterPhysical_GenericChannelListCollectionTableEditorModel), this, NumericPresentationManager, crossSectionData, GutterArguments));
        }

        /// <summary>
        /// Makes the current section's points definition again (after the current section or the
        /// gutter changed).
        /// </summary>
        public void ResetIrregularGutterFieldDefinition()
        {
            IFieldDefinition old = FieldDefinitionNamed(GutterCrossSectionData);
            if (old != null)
            {
                FieldDefinitions.Remove(old);
            }
            AddIrregularGutterFieldDefinition();
        }

        public void FullRefresh()
        {
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        public string GetToolTipAt(int aposition)
        {
            return GetRowLabelAt(aposition);
        }

        #region IPropertyGridEditorModel

        public IList FilteredFieldDefinitions()
        {
            return FieldDefinitions;
        }

        public void UpdateElementID(int id)
        {
            Position = id;
        }

        #endregion

        #region IListViewEditorModel / ITableEditorModel

        public bool SupportsCheckBoxes { get { return false; } }
        public bool SupportsRowLabelEditing { get { return false; } }
        public bool SupportsSorting { get { return false; } }
        public bool SupportsColumnReordering { get { return false; } }
        public bool SupportsRowReordering { get { return false; } }
        public bool SupportsRowHeightResizing { get { return false; } }
        public bool SupportsColumnLabelEditing { get { return false; } }
        public bool SupportsColumnWidthResizing { get { return true; } }

        public bool SetRowLabelAt(int aposition, string alabel)
        {
            return false;
        }

        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        #endregion
    }
}
