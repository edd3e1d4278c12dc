/*
 * Builds a checkable tree of domain elements grouped by element type, and keeps the selection in
 * GraphElement's shared dictionaries: ElementManagers, AvailableElements, CheckedElements and
 * ElementTypeId. GetRootTreeNodeModels makes one manager node per AvailableElements key, and that
 * node's Identifier is a list of elements. GetChildTreeNodeModels turns that list into element
 * nodes each time it is asked. Checking a manager node passes the state to every child, while
 * checking an element adds it to, or removes it from, the CheckedElements list for its type id.
 * GetElementTypes fills the label map that SetElementType and GetElementTypeLabelForType read, so
 * it must run first. A separate comparer orders fields by label.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Manager;
using System.Collections.Generic;

namespace Syrofen.Framework.EditorModel
{
    public class GraphOptionsElementsPickerTreeEditorModel : GraphOptionsTreeEditorModelBase
    {
        /// <summary>
        /// Maps an element type label to the first element manager found with that label. It stays
        /// null until GetElementTypes runs.
        /// </summary>
        private IDictionary m_elementTypes;
        /// <summary>
        /// Maps DomainElementTypeID to an image index. It starts empty and callers fill it through
        /// ElementTypeToImageIndexMap. GetIndexOfImage unboxes the value, so every type id shown in
        /// the tree needs an entry.
        /// </summary>
        private IDictionary m_elementTypeToImageIndexMap;

        public GraphOptionsElementsPickerTreeEditorModel(IMessageHandler aimessagehandler, GraphDefaultsManager commonGraphFields)
            : base(aimessagehandler, commonGraphFields)
        {
            m_elementTypeToImageIndexMap = new Hashtable();
        }

        public string[] GetElementTypes()
        {
            // Rebuilt on every call, so the labels follow the current contents of ElementManagers.
            m_elementTypes = new Hashtable();
             IDomainDataSetType domainDataSetType = null;

            IDictionaryEnumerator availableElementsEnumerator = GraphElement.ElementManagers.GetEnumerator();
            while (availableElementsEnumerator.MoveNext())
            {
                int currentKey = (int)availableElementsEnumerator.Key;
                IDomainElementManager currentEM = (IDomainElementManager)availableElementsEnumerator.Value;
                domainDataSetType = currentEM.DomainDataSet.DomainDataSetType();

                string elementLabel = domainDataSetType.DomainElementType(currentKey).Label;

                // The first manager seen for a label wins. If keys 3 and 7 both resolve to the
                // label "Pump", only one entry is kept, and it holds whichever manager the
                // enumeration reached first.
                if (!m_elementTypes.Contains(elementLabel))
                {
                    m_elementTypes[elementLabel] = currentEM;
                }
            }

            // The labels come out in Hashtable enumeration order, which is neither insertion order
            // nor alphabetical.
            string[] elementLabels = new string[m_elementTypes.Count];
            IDictionaryEnumerator enumerator = m_elementTypes.GetEnumerator();
            int index = 0;
            while (enumerator.MoveNext())
            {
                elementLabels[index] = (string)enumerator.Key;
                index++;
            }

            return elementLabels;
        }

        /// <summary>
        /// Gathers the distinct element type ids from ElementManagers without touching
        /// m_elementTypes. Two keys that resolve to the same Id yield that Id once.
        /// </summary>
        public HmIDCollection GetDomainElementTypes()
        {
            HmIDCollection elementIDCollection = new HmIDCollection();

            IDomainDataSetType domainDataSetType = null;
            IDictionaryEnumerator availableElementsEnumerator = GraphElement.ElementManagers.GetEnumerator();
            while (availableElementsEnumerator.MoveNext())
            {
                int currentKey = (int)availableElementsEnumerator.Key;
                IDomainElementManager currentEM = (IDomainElementManager)availableElementsEnumerator.Value;
                domainDataSetType = currentEM.DomainDataSet.DomainDataSetType();

                int elementID = domainDataSetType.DomainElementType(currentKey).Id;

                if (!elementIDCollection.Contains(elementID))
                {
                    elementIDCollection.Add(elementID);
                }
            }

            return elementIDCollection;
        }

        /// <summary>
        /// An element node carries the element itself as its Identifier. A manager node carries an
        /// ArrayList, and its image comes from the first element's type id, so a manager node with
        /// an empty list cannot be given an image.
        /// </summary>
        public override int GetIndexOfImage(ITreeNodeModel anodeModel)
        {
            if (anodeModel.Identifier is IDomainElement)
            {
                return (int)ElementTypeToImageIndexMap[((IDomainElement)anodeModel.Identifier).DomainElementTypeID];
            }
            else
            {
                IDomainElement currentDomainElement = (IDomainElement)((ArrayList)anodeModel.Identifier)[0];
                return (int)ElementTypeToImageIndexMap[currentDomainElement.DomainElementTypeID];
            }
        }

        /// <summary>
        /// An unknown label stores -1, which means no type is selected. The Reset notification with
        /// an empty node array tells listeners to rebuild the whole tree.
        /// </summary>
        public int SetElementType(string elementTypeLabel)
        {
            if (m_elementTypes.Contains(elementTypeLabel))
            {
                IDomainElementManager elementManager = (IDomainElementManager)m_elementTypes[elementTypeLabel];
                GraphElement.ElementTypeId = elementManager.DomainElementType().Id;
            }
            else
            {
                GraphElement.ElementTypeId = -1;
            }

            OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
            return GraphElement.ElementTypeId;
        }

        public int GetElementType()
        {
            return GraphElement.ElementTypeId;
        }

        /// <summary>
        /// A linear search over the label map that returns the first label whose manager's type Id
        /// matches. When nothing matches, the result is an empty string.
        /// </summary>
        public string GetElementTypeLabelForType(int elementType)
        {

            string typeString = string.Empty;
            foreach (DictionaryEntry myDE in m_elementTypes)
            {
                if (((IDomainElementManager)myDE.Value).DomainElementType().Id == elementType)
                {
                    typeString = (string)myDE.Key;
                    break;
                }
            }

            return typeString;
        }

        /// <summary>
        /// A manager node counts as checked when any of its children is checked, and those children
        /// are built fresh through GetChildTreeNodeModels. An element node is checked when it is
        /// found in CheckedElements. A null node, or any other node type, reports true.
        /// </summary>
        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            if (anodeModel != null)
            {
                switch ((TreeNodeType)anodeModel.Type)
                {
                    case TreeNodeType.Manager:
                        ITreeNodeModel[] children = GetChildTreeNodeModels(anodeModel);
                        foreach (ITreeNodeModel model in children)
                        {
                            if (GetChecked(model))
                            {
                                return true;
                            }
                        }
                        return false;
                    case TreeNodeType.Element:
                        IDomainElement currentDomainElement = (IDomainElement)anodeModel.Identifier;
                        return IsDomainElementChecked(currentDomainElement);
                }
            }

            return true;
        }

        /// <summary>
        /// Only element nodes are leaves, so every other node type is offered as expandable.
        /// </summary>
        public override bool GetHasChildren(ITreeNodeModel anodeModel)
        {
            return ((TreeNodeType)anodeModel.Type != TreeNodeType.Element);
        }

        /// <summary>
        /// Only manager nodes can be expanded. Any other type throws IndexOutOfRangeException. New
        /// node models are created on every call, each pointing back to the parent passed in.
        /// </summary>
        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
        {
            ITreeNodeModel[] childTreeNodeModels = null;
            TreeNodeType treeNodeType = (TreeNodeType)aparentNodeModel.Type;

            switch (treeNodeType)
            {
                case TreeNodeType.Manager:
                    IList children = (IList)aparentNodeModel.Identifier;
                    childTreeNodeModels = new ITreeNodeModel[children.Count];

                    for (int childIndex = 0; childIndex < children.Count; childIndex++)
                    {
                        IDomainElement element = (IDomainElement)children[childIndex];
                        childTreeNodeModels[childIndex] = new GraphOptionsTreeNodeModel((int)TreeNodeType.Element, element, element.Label, aparentNodeModel);
                    }
                    break;
                default:
                    throw (new IndexOutOfRangeException());
            }

            return childTreeNodeModels;
        }

        /// <summary>
        /// Each AvailableElements entry maps a type id to a list of elements, and each entry
        /// becomes one manager root labelled with its type's label.
        /// </summary>
        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            IDictionaryEnumerator availableElementsEnumerator = GraphElement.AvailableElements.GetEnumerator();
            ArrayList roots = new ArrayList();

            IDomainDataSetType domainDataSetType = null;

            HmIDCollection elementTypes = new HmIDCollection();

            while (availableElementsEnumerator.MoveNext())
            {
                int currentKey = (int)availableElementsEnumerator.Key;

                // A key is added when it has not been seen yet, or whenever no element type is
                // selected, meaning ElementTypeId is below zero.
                if (elementTypes.Contains(currentKey) == false || (GraphElement.ElementTypeId < 0))
                {
                    elementTypes.Add(currentKey);
                    // The same key must also exist in ElementManagers, because its manager
                    // supplies the dataset type used to get the label.
                    IDomainElementManager currentEM = (IDomainElementManager)GraphElement.ElementManagers[currentKey];
                    domainDataSetType = currentEM.DomainDataSet.DomainDataSetType();

                    ITreeNodeModel currentRoot = new GraphOptionsTreeNodeModel((int)TreeNodeType.Manager, new ArrayList(), domainDataSetType.DomainElementType(currentKey).Label, null);
                    roots.Add(currentRoot);

                    // The elements are copied into the root's own ArrayList, so adding to or
                    // removing from that list does not change the list held in AvailableElements.
                    IList ElementList = (IList)availableElementsEnumerator.Value;
                    for (int elementIndex = 0; elementIndex < ElementList.Count; elementIndex++)
                    {
                        ((IList)currentRoot.Identifier).Add(ElementList[elementIndex]);
                    }
                }
            }

            // Passing the element type makes ToArray return an ITreeNodeModel[] rather than an
            // object[], so the cast succeeds.
            return (ITreeNodeModel[])roots.ToArray(typeof(ITreeNodeModel));
        }

        public override string Label
        {
            get
            {
                return ("GraphSeriesElements");
            }
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, which is how callers register image
        /// indexes per type id.
        /// </summary>
        public IDictionary ElementTypeToImageIndexMap
        {
            get
            {
                return m_elementTypeToImageIndexMap;
            }
        }

        /// <summary>
        /// Node types other than Manager and Element are ignored. After an element changes, its
        /// parents are notified so that their derived check state can be recomputed.
        /// </summary>
        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
            GraphOptionsTreeNodeModel currentTreeModel = (GraphOptionsTreeNodeModel)anodeModel;

            switch ((TreeNodeType)anodeModel.Type)
            {
                case TreeNodeType.Manager:
                    FolderSetChecked(currentTreeModel, aboolchecked);
                    break;
                case TreeNodeType.Element:
                    ElementSetChecked(currentTreeModel, aboolchecked);
                    NotifyParentNodesSetChecked(currentTreeModel);
                    break;
            }
        }

        private void ElementSetChecked(GraphOptionsTreeNodeModel anodeModel, bool aboolchecked)
        {
            IDomainElement currentDomainElement = (IDomainElement)anodeModel.Identifier;
            int domainElementTypeID = currentDomainElement.DomainElementTypeID;

            if (aboolchecked)
            {
                // The list for a type id is created lazily the first time an element of that type
                // is checked.
                if (GraphElement.CheckedElements[domainElementTypeID] == null)
                {
                    GraphElement.CheckedElements[domainElementTypeID] = new ArrayList();
                }

                // The membership test prevents duplicates when an already-checked element is
                // checked again.
                if (!IsDomainElementChecked(currentDomainElement))
                {
                    ((IList)GraphElement.CheckedElements[domainElementTypeID]).Add(currentDomainElement);
                }
            }
            else
            {
                // Removal uses the index found by matching Id, so the element is expected to be in
                // the list already. Looking it up at position -1 is not valid.
                if (GraphElement.CheckedElements[domainElementTypeID] != null)
                {
                    ((IList)GraphElement.CheckedElements[domainElementTypeID]).RemoveAt(CheckedDomainElementPosition(currentDomainElement));
                }
            }
        }

        private bool IsDomainElementChecked(IDomainElement currentDomainElement)
        {
            return !(CheckedDomainElementPosition(currentDomainElement) == -1);
        }

        /// <summary>
        /// Elements are matched by Id, not by reference. For a list holding A (Id 4) and B (Id 9),
        /// an element with Id 9 returns 1. A missing type id or an unmatched Id returns -1.
        /// </summary>
        private int CheckedDomainElementPosition(IDomainElement currentDomainElement)
        {
            if (!GraphElement.CheckedElements.Contains(currentDomainElement.DomainElementTypeID))
            {
                return -1;
            }

            IList checkedDomainElementList = (IList)GraphElement.CheckedElements[currentDomainElement.DomainElementTypeID];
            for (int alreadychecked = 0; alreadychecked < checkedDomainElementList.Count; alreadychecked++)
            {
                if (((IDomainElement)checkedDomainElementList[alreadychecked]).Id == currentDomainElement.Id)
                {
                    return alreadychecked;
                }
            }

            return -1;
        }

        /// <summary>
        /// Each child goes through SetChecked rather than ElementSetChecked directly.
        /// </summary>
        private void FolderSetChecked(GraphOptionsTreeNodeModel anodeModel, bool aboolchecked)
        {
            foreach (ITreeNodeModel treeNode in GetChildTreeNodeModels(anodeModel))
            {
                SetChecked(treeNode, aboolchecked);
            }
        }
    }

    /// <summary>
    /// Orders IField objects by label using case-sensitive ordinal comparison. For example, "Zeta"
    /// sorts before "alpha" because 'Z' (90) is less than 'a' (97). Arguments that are not IField
    /// throw InvalidCastException.
    /// </summary>
    public class GraphFieldComparer : IComparer
    {
        public GraphFieldComparer()
        {
        }

        public int Compare(object x, object y)
        {
            IField field1 = (IField)x;
            IField field2 = (IField)y;

            string field1Label = field1.Label;
            string field2Label = field2.Label;

            // CompareOrdinal places a null label before any non-null label.
            return string.CompareOrdinal(field1Label, field2Label);
        }
    }
}
