using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Adapting
{
    /// <summary>
    /// Read-only, unsortable table over the element ids of one selection set, showing an id column
    /// and a label column. SelectionSetHmIDCollectionDomainFieldDefinition builds it by reflection
    /// through the (HmIDCollection, FieldDelegate, string) constructor.
    /// </summary>
    public class SelectionSetElementCollectionEditorModel : HmIDCollectionReadOnlyTableEditorModelBase
    {
        public SelectionSetElementCollectionEditorModel(HmIDCollection ahmIdCollection, FieldDelegate adomainElementFieldDelegate, string aname)
            : base(ahmIdCollection, aname)
        {
            m_domainElementFieldDelegate = adomainElementFieldDelegate;
            m_initialized = true;
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }

        /// <summary>
        /// The id field is pointed at the new collection before the base reset, as the label column
        /// reads its ids through it.
        /// </summary>
        public override void ResetEditorModel(object amanager)
        {
            HmIDCollection ids = (HmIDCollection)amanager;
            ((HmIDReadOnlyFieldDefinition)FieldDefinitionNamed("SelectionSetIDs")).ResetCollection(ids);
            base.ResetEditorModel(ids);
        }

        /// <summary>
        /// Removal is off until this is called with true.
        /// </summary>
        public void ResetAllowRemove(bool aboolAllowRemove)
        {
            m_allowRemove = aboolAllowRemove;
        }

        public override bool SupportsSorting
        {
            get { return false; }
        }

        public override bool AllowRemove
        {
            get { return m_allowRemove; }
        }

        protected override void InitializeFieldDefinitions()
        {
            if (m_initialized)
            {
                FieldDefinitions.Add(new HmIDReadOnlyFieldDefinition(HmIDCollection, "SelectionSetIDs", string.Empty, string.Empty));
                FieldDefinitions.Add(new SelectionSetLabelFieldDefinition(this, m_domainElementFieldDelegate, "Label"));
            }
        }

        protected override void InitializeColumnDefinitions()
        {
            if (m_initialized)
            {
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SelectionSetIDs"), 15, ColumnDefinitionHorizontalAlignment.Left));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 25));
            }
        }

        private bool m_initialized;
        private bool m_allowRemove;
        private FieldDelegate m_domainElementFieldDelegate;
    }
}
