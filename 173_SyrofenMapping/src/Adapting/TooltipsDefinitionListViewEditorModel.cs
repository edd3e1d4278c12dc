/*
 * Presents tooltips definitions as a checkable list with one Label column and an icon per row.
 * ElementTypeIdAt turns each row position into the value at that position in the manager's
 * ElementIDs(), which serves as an element type ID. The row's label and checked state come from
 * CustomizationFor that ID, its icon from a type-ID-to-image map, and its element index from a
 * type-ID-to-index map. Both maps are built once at construction. Checking a row sets the
 * customization's IsActive flag, and rows cannot be sorted or relabeled.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using SystemIconResources = System.Drawing.Icon;

using Syrofen.Support.Support;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Resources;

using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
    public class TooltipsDefinitionListViewEditorModel : SelectableDisconnectedObjectEditorModelBase, IListViewEditorModel
    {
        #region Private data members

        private IList               m_columnDefinitions;
        private ImageList           m_imagesList;
        private IDictionary         m_imagesMap;
        private IDictionary<int, int> m_elementTypeIDToIndexMap;

        #endregion

        #region C'tors

        public TooltipsDefinitionListViewEditorModel(TooltipsDefinitionManager amanager, NumericPresentationManager anpm)
            : base("TooltipsDefinitionListViewEditorModel", amanager, anpm)
        {
            // The two maps are filled only here, so a row whose type ID was not present at
            // construction cannot be resolved later.
            InitializeElementTypeIDMap();
            InitializeColumnDefinitions();
            InitializeImages();
        }

        #endregion

        #region IListViewEditorModel implementation

        public override string GetRowLabelAt(int index)
        {
            int elementTypeID = ElementTypeIdAt(index);
            return ((TooltipsDefinitionManager)ElementManager).CustomizationFor(elementTypeID).Label;
        }

        public override int ElementIdAt(int position)
        {
            int elementTypeID = ElementTypeIdAt(position);
            // Throws KeyNotFoundException when no element with that ElementTypeID was found while
            // the map was built.
            return m_elementTypeIDToIndexMap[elementTypeID];
        }

        public bool GetCheckedAt(int aposition)
        {
            int elementTypeID = ElementTypeIdAt(aposition);
            return ((TooltipsDefinitionManager)ElementManager).CustomizationFor(elementTypeID).IsActive;
        }

        public int GetIndexOfImageAt(int aposition)
        {
            int elementTypeID = ElementTypeIdAt(aposition);
            // A Hashtable returns null for an absent key, so casting an unmapped type ID to int
            // throws.
            return (int)m_imagesMap[elementTypeID];
        }

        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            int elementTypeID = ElementTypeIdAt(aposition);
            ((TooltipsDefinitionManager)ElementManager).CustomizationFor(elementTypeID).IsActive = aboolchecked;
            return true;
        }

        /// <summary>
        /// Row label editing is switched off through SupportsRowLabelEditing, so the label is left
        /// untouched and success is reported.
        /// </summary>
        public bool SetRowLabelAt(int aposition, string alabel) { return true; }

        #endregion

        #region IListViewEditorModel properties

        public bool SupportsCheckBoxes { get { return true; } }

        public bool SupportsRowLabelEditing { get { return false; } }

        public override bool SupportsSorting { get { return false; } }

        public ImageList ImageList { get { return m_imagesList; } }

        #endregion

        #region Overridden Members

        protected override void InitializeFieldDefinitions()
        {
            FieldDefinitions.Clear();
            // Only the first two fields the manager supports become field definitions, and the
            // column below expects one of them to be named Label.
            this.FieldDefinitions.Add(new FieldDefinition(this, ElementManager.SupportedFields()[0], ElementManager.SupportedFields()[0].Name));
            this.FieldDefinitions.Add(new FieldDefinition(this, ElementManager.SupportedFields()[1], ElementManager.SupportedFields()[1].Name));
        }

        protected override void InitializeColumnDefinitions()
        {
            m_columnDefinitions = new ArrayList();
            // The single Label column gets width 25.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 25));
        }

        #endregion

        #region Private methods

        private void InitializeElementTypeIDMap()
        {
            if (m_elementTypeIDToIndexMap == null)
            {
                m_elementTypeIDToIndexMap = new Dictionary<int, int>();
                // The returned element is discarded, so the loop matters only through whatever
                // Element does inside the manager before the counts are compared.
                for (int i = 0; i < ((TooltipsDefinitionManager)ElementManager).DomainElementTypeIDs.Count; i++)
                {
                    ((TooltipsDefinitionManager)ElementManager).Element(((TooltipsDefinitionManager)ElementManager).DomainElementTypeIDs[i]);
                }

                // A mismatch between Count and the size of the Elements() collection aborts
                // construction with IndexOutOfRangeException.
                if (ElementManager.Count != ((TooltipsDefinitionManager)ElementManager).Elements().Count)
                {
                    throw new IndexOutOfRangeException();
                }

                for (int i = 0; i < ElementManager.Count; i++)
                {
                    TooltipsDefinition tooltipsDefinition = ElementAt(i) as TooltipsDefinition;
                    // Maps each definition's ElementTypeID to its position in ElementAt order, and
                    // a repeated type ID makes Dictionary.Add throw ArgumentException.
                    m_elementTypeIDToIndexMap.Add(tooltipsDefinition.ElementTypeID, i);
                }
            }
        }

        private void InitializeImages()
        {
            m_imagesList = new ImageList();
            m_imagesMap = new Hashtable();

            HmIDCollection ids = ((TooltipsDefinitionManager)ElementManager).ElementIDs();
            for (int i = 0; i < ids.Count; i++)
            {
                // Image i is the icon for the type ID at row i. With ElementIDs() = [5, 9], the
                // list holds the icons for 5 and 9 and the map is {5→0, 9→1}, so
                // GetIndexOfImageAt(1) returns 1.
                int elementTypeId = ElementTypeIdAt(i);
                m_imagesList.Images.Add((SystemIconResources)GraphicResourceManager.Current[StandardGraphicResourceNames.DomainElementTypeIDToGraphicResourceName(elementTypeId)]);
                m_imagesMap.Add(elementTypeId, i);
            }
        }

        private int ElementTypeIdAt(int position) { return ((TooltipsDefinitionManager)ElementManager).ElementIDs()[position]; }

        #endregion
    }
}
