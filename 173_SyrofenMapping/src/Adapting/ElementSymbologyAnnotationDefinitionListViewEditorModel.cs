/*
 * Presents a filtered subset of annotation definitions as a list view and keeps an original, full
 * manager in step with it. m_PositionMap links each row index of the filtered ListManager to the
 * index of the same definition in the original manager. AddElement, RemoveElement and
 * GetRealPosition all work through this map. Rows are added to or deleted from both managers and
 * the map together, and an items-changed event is raised so the view can redraw.
 * RefreshPositionMap rebuilds the map by AnnotationID when the two lists may have diverged.
 */
using System;
using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;


namespace Syrofen.Mapping.Adapting
{
    public class ElementSymbologyAnnotationDefinitionListViewEditorModel : ElementSymbologyAnnotationDefinitionEditorModel, IListViewEditorModel
    {

        #region Fields
        private ElementSymbologyAnnotationDefinitionManager m_OriginalListManager;
        private int m_ElementTypeID;
        /// <summary>
        /// Entry i holds the original manager index of filtered row i; the list object is the
        /// caller's, kept by reference, so changes here also reach the caller.
        /// </summary>
        private ArrayList m_PositionMap;
        #endregion

        #region Constructors
        public ElementSymbologyAnnotationDefinitionListViewEditorModel(IElementListManager filteredListManager,
            ElementSymbologyAnnotationDefinitionManager originalListManager, string name, IDomainApplicationModel domainApplicationModel, int position,
            IFeatureAnnotationManager featureManager, ElementSymbologyManagerCollection amanagerCollection, int elementTypeID,
            ArrayList positionMap)
            : base(filteredListManager, name, domainApplicationModel, position, featureManager, amanagerCollection)
        {
            m_OriginalListManager = originalListManager;
            m_ElementTypeID = elementTypeID;
            m_PositionMap = positionMap;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Reports generic removal as unavailable; RemoveElement deletes from both managers and
        /// updates the map together.
        /// </summary>
        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Creates the definition in the original manager from the node's element type, type, ID
        /// and Active flag, and records its index in the map. It then adds a matching row to the
        /// filtered list, labelled from the new definition, with offsets set to 0 and height
        /// multiplier to 1.0. Returns the original manager index, not the row index.
        /// </summary>
        public int AddElement(ElementSymbologyTreeNodeModel parentNodeModel)
        {
            int position = m_OriginalListManager.AddElement(parentNodeModel.ElementSymbology.ElementTypeID, parentNodeModel.Type,
                parentNodeModel.ElementSymbology.ID, parentNodeModel.ElementSymbology.Active);
            m_PositionMap.Add(position);

            int listPosition = ListManager.Add();
            ElementSymbologyAnnotationDefinition annotation = (ElementSymbologyAnnotationDefinition)m_OriginalListManager.ElementAt(position);
            SetRowLabelAt(listPosition, annotation.Label);
            annotation.HorizontalOffset = 0;
            annotation.VerticalOffset = 0;
            annotation.HeightMultiplier = 1.0;
            ArrayList changedList = new ArrayList();
            changedList.Add(listPosition);
            this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, changedList));
            this.Position = Count - 1; // set the position of the listviewmodel and selected item change to the new item
            return position;
        }
        /// <summary>
        /// Deletes the selected row and its definition in the original manager, then shifts the map
        /// entries. For example, with map [4, 7, 9] and row 1 selected, original 7 is deleted, 9
        /// becomes 8, and removing the value 7 leaves [4, 8]. Returns the original index, or the
        /// negative Position when nothing is selected.
        /// </summary>
        public int RemoveElement()
        {
            int removePosition = Position;
            if (removePosition >= 0)
            {
                IList removeIndices = new ArrayList();
                removeIndices.Add(removePosition);
                RemoveIndices(removeIndices);


                // The map is read here, before it is updated, so the removed row's entry is still
                // present.
                int originalPosition = (int)m_PositionMap[removePosition];
                ((ElementSymbologyAnnotationDefinition)m_OriginalListManager.ElementAt(originalPosition)).RemoveFromAllSymbologyDefinitions();
                m_OriginalListManager.Delete(originalPosition);
                // Selects, in the original manager, the definition behind the row before the
                // removed one, or none when Position is 0 or below.
                m_OriginalListManager.Position = Position > 0 ? (int)m_PositionMap[removePosition - 1] : -1;

                for (int i = 0; i < m_PositionMap.Count; i++)
                {
                    if ((int)m_PositionMap[i] > originalPosition)
                    {
                        m_PositionMap[i] = (int)m_PositionMap[i] - 1;
                    }
                }
                // ArrayList.Remove drops the first entry whose value equals originalPosition, not
                // the entry at index removePosition.
                m_PositionMap.Remove(originalPosition);

                return originalPosition;
            }
            
            return removePosition;
        }
        /// <summary>
        /// Renames the selected row and raises a LabelChanged modification for that row so the view
        /// can update its label.
        /// </summary>
        public void SetLabelToFieldName(string fieldName)
        {
            SetRowLabelAt(Position, fieldName);
                    IList rowsChanged = new ArrayList();
                    rowsChanged.Add(Position);
            OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, rowsChanged, ListViewItemAttributeChangeType.LabelChanged));
        }

        /// <summary>
        /// Writes the offset strings into the bound fields of the current edit; EndEdit commits
        /// them before listeners are told that the selected row changed.
        /// </summary>
        public void SetOffsetColumns(string horizontaloffset, string verticaloffset)
        {
            ((IBindingFieldDefinition)FieldDefinitionNamed("HorizontalOffset")).Value = horizontaloffset;
            ((IBindingFieldDefinition)FieldDefinitionNamed("VerticalOffset")).Value = verticaloffset;
            EndEdit();
            IList rowsChanged = new ArrayList();
            rowsChanged.Add(Position);
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, rowsChanged));
        }

        /// <summary>
        /// Translates the selected row into its original manager index, or -1 when nothing is
        /// selected.
        /// </summary>
        public int GetRealPosition()
        {
            if (Position == -1)
            {
                return -1;
            }
            return (int)m_PositionMap[Position];
        }

        /// <summary>
        /// Rebuilds the map by comparing every filtered row with every original entry on
        /// AnnotationID. Each match appends one entry, so the map lines up with the rows only when
        /// each row matches exactly one original definition.
        /// </summary>
        public void RefreshPositionMap()
        {
            m_PositionMap = new ArrayList();
            for (int i = 0; i < ListManager.Count; i++)
            {
                ElementSymbologyAnnotationDefinition eacurrent = (ElementSymbologyAnnotationDefinition)((ElementSymbologyAnnotationDefinitionManager)ListManager).ElementAt(i);
                for (int j=0; j<m_OriginalListManager.Count; j++)
                {
                    ElementSymbologyAnnotationDefinition eaoriginal = (ElementSymbologyAnnotationDefinition)m_OriginalListManager.ElementAt(j);
                    if (eacurrent.AnnotationID == eaoriginal.AnnotationID)
                    {
                        m_PositionMap.Add(j);
                    }
                }
            }
        }

        #endregion


        #region Implementation of IListViewEditorModel

        // no check boxes
        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        public int GetIndexOfImageAt(int aposition)
        {
			return 0;			
           
        }

        /// <summary>
        /// Writes the label straight onto the definition at that filtered index and always reports
        /// success.
        /// </summary>
        public bool SetRowLabelAt(int aposition, string alabel)
        {
            ((ElementSymbologyAnnotationDefinition)((ElementSymbologyAnnotationDefinitionManager)ListManager).ElementAt(aposition)).Label = alabel;
            return true;

        }

        public bool SupportsRowLabelEditing
        {
            get
            {
                return true;

            }
        }

        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;

        }

        public bool SupportsCheckBoxes
        {
            get
            {
                return false;
            }
        }

        public bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }

        public bool SupportsColumnReordering
        {
            get
            {
                return false;
            }
        }

        public string GetRowLabelAt(int aindex)
        {
            return ((ElementSymbologyAnnotationDefinition)((ElementSymbologyAnnotationDefinitionManager)ListManager).ElementAt(aindex)).Label;

        }




        public bool SupportsSorting
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Implementation of ITableEditorModel

        /// <summary>
        /// Builds a new list on each call with three columns; the width of 12 given to each
        /// constructor is replaced by 120 for Label and 60 for each offset.
        /// </summary>
        public IList ColumnDefinitions
        {
            get
            {
                ArrayList cols = new ArrayList();
                cols.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 12));
                cols.Add(new ColumnDefinition(FieldDefinitionNamed("HorizontalOffset"), 12));
                cols.Add(new ColumnDefinition(FieldDefinitionNamed("VerticalOffset"), 12));
                ((ColumnDefinition)cols[0]).Width = 120;
                ((ColumnDefinition)cols[1]).Width = 60;
                ((ColumnDefinition)cols[2]).Width = 60;
                return cols;
            }
        }

        public bool SupportsColumnWidthResizing
        {
            get
            {
                return false;
            }
        }

        public bool SupportsColumnLabelEditing
        {
            get
            {
                return true;
            }
        }

        public bool SupportsRowHeightResizing
        {
            get
            {
                return false;
            }
        }
        #endregion
    }
}
