/*
 * Defines the sanitary inflow list column of an element grid: how a cell shows as text in tabular
 * reports, and which nested table opens to edit it. The report text depends only on how many items
 * the cell's collection holds. The nested table gets the project, numeric formatting, the inflow
 * list field and the editor model, and inherits this definition's parent position.
 */
using System;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class SanitaryInflowCollectionFieldDefinition : InflowListCollectionFieldDefinition
    {
        /// <summary>
        /// The project is kept only to pass on to each nested inflow table created below.
        /// </summary>
        private IDomainProject m_project;
        
        public SanitaryInflowCollectionFieldDefinition(string name, Type collectionType, IElementEditorModel editorModel,
            NumericPresentationManager npm, IField attribute, string attributeName, IDomainProject project, CollectionEventArgs arguments)
            : base(name, collectionType, editorModel, npm, attribute, attributeName, arguments)
        {
            m_project = project;
        }

        #region Abstract overrides
        public override string GetTabularReportDisplayValue(int aintPosition)
        {
            int count = CollectionCountAt(aintPosition);
            // Zero and one items use their own text keys, and larger counts use a text that takes
            // the count.
            if (count == 0)
            {
                return TextManager.Current["CollectionZeroItems"];
            }
            if (count == 1)
            {
                return TextManager.Current["CollectionOneItem"];
            }

            // The count is formatted with the invariant culture, so e.g. 12 always shows as "12".
            return TextManager.Current["CollectionMoreItems", count.ToString(CultureInfo.InvariantCulture)];
        }
        public IInflowListCollectionField InflowListCollectionField
        {
            // The attribute passed to the constructor must be an IInflowListCollectionField or
            // this cast throws.
            get { return (IInflowListCollectionField)Attribute; }
        }


        #endregion
        #region Overrides
        protected override object GetAttributeValue(int aid)
        {
            // Reads the value exactly as the base class does.
            return base.GetAttributeValue(aid);
        }

        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            SanitaryInflowCollectionTableEditorModel cTableModel= new SanitaryInflowCollectionTableEditorModel((ICollectionFieldListManager)acollection, 
                                                                                                        Name, 
                                                                                                        m_project, 
                                                                                                        NumericPresentationManager, 
                                                                                                        (IInflowListCollectionField)Attribute,
                                                                                                        (IDomainElementEditorModel)EditorModel);
            // The parent position is copied so the nested table resolves the same parent element
            // as this definition.
            cTableModel.ParentPosition = ParentPosition;
            return cTableModel;
        }
        #endregion
    }
}
