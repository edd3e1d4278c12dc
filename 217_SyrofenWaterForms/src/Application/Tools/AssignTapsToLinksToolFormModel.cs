/*
 * Holds the choices for a tool that assigns taps to links: the element group to work on (current
 * drawing selection, a saved selection set, or the whole model), the selection set id, and two
 * link options. GetTapListToProcess turns that choice into tap node ids, keeping only tap-type ids
 * from the drawing selection and from a selection set. The drawing selection is captured once, on
 * the first read of CurrentSelection or HasSelection, and reused afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Mapping.Support;
using Syrofen.Drawing.Control.Application.Support.Tools;


namespace Syrofen.Water.Forms.Application.Tools
{
    public class AssignTapsToLinksToolFormModel : SyrofenFormModel
    {
        private IDomainProject m_Project;
        private IFeatureManager m_FeatureManager;


        private SelectionGroup m_GroupToWorkAgainst;
        private int m_SelectionSetID;
        private bool m_ReassignTapWithLinks;
        private bool m_IncludeInactiveLinks;
        private int[] m_CurrentSelection;


        public AssignTapsToLinksToolFormModel(IDomainProject project, IFeatureManager featureManager, IApplicationModel appModel)
            : base("AssignTapsToLinksToolFormModel", appModel)
        {
            m_Project = project;
            m_FeatureManager = featureManager;
        }

        #region General Tool DTO

        /// <summary>
        /// Lists every selection set as a DictionaryEntryEx made from its Label field entry, sorted
        /// with StringKeyDictionaryEntryExComparer.
        /// </summary>
        public IList GetSelectionSetList()
        {
            IModelingElementManager selectionSetManager = m_Project.DomainDataSet.SelectionSetManager;
            IField labelField = selectionSetManager.ModelingElementField("Label");
            IHmIDToObjectDictionary labelFieldValues = (IHmIDToObjectDictionary)labelField.GetValues();
            IHmIDToObjectDictionaryEnumerator enumerator = labelFieldValues.GetEnumerator();

            IList selSetList = new ArrayList(labelFieldValues.Count);
            while (enumerator.MoveNext())
            {
                selSetList.Add(new DictionaryEntryEx(enumerator.Value, enumerator.Key, DictionaryEntryExStringType.Value));
            }
            ((ArrayList)selSetList).Sort(new StringKeyDictionaryEntryExComparer());
            return selSetList;
        }
        public HmIDCollection GetTapListToProcess()
        {

            HmIDCollection tapList;
            IDomainElementManager tapManager = m_Project.DomainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager);

            // Branch order is the cached tap-only selection, then the type-filtered selection set,
            // and otherwise all taps in the model. The last branch also covers any SelectionGroup
            // value other than the first two.
            if (SelectionGroup == SelectionGroup.CurrentSelection)
            {
                tapList = new HmIDCollection(CurrentSelection);
            }

            else if (SelectionGroup == SelectionGroup.SelectionSet)
            {
                // The element found for SelectionSetID is cast to ISelectionSet, so the id must
                // belong to the selection set manager.
                ISelectionSet selSet = (ISelectionSet)m_Project.DomainDataSet.SelectionSetManager.Element(SelectionSetID);
                tapList = GetElementIdsOfType((int)DomainElementType.TapNodeElementManager, selSet);
            }
            else
            {
                tapList = tapManager.ElementIDs();
            }

            return tapList;
        }

        #endregion

        #region Properties
        public override string HelpId
        {
            get { return "80010"; }
        } 
        public SelectionGroup SelectionGroup
        {
            get { return m_GroupToWorkAgainst; }
            set { m_GroupToWorkAgainst = value; }
        }
        public int SelectionSetID
        {
            get { return m_SelectionSetID; }
            set { m_SelectionSetID = value; }
        }
        public int[] CurrentSelection
        {
            get
            {
                // Only the first read queries the feature manager. The filtered array is kept, so
                // selection changes made afterwards do not reach this model.
                if (m_CurrentSelection == null)
                {
                    ElementIdentifier[] identifiedElements;

                    m_FeatureManager.GetSelectedElementIdentifiers(m_Project, out identifiedElements);
                    ArrayList idArray = new ArrayList(identifiedElements.Length);
                    for (int i = 0; i < identifiedElements.Length; i++)
                    {
                        //Make sure they are a tap - shouldn't happen but just to be safe
                        if (identifiedElements[i].ElementTypeID == (int)DomainElementType.TapNodeElementManager)
                            idArray.Add(identifiedElements[i].ID);
                    }
                    // Elements of other types are dropped. A selection of three taps and two
                    // junctions yields three ids, and a selection with no taps gives an empty
                    // array rather than null.
                    m_CurrentSelection = (int[])idArray.ToArray(typeof(int));
                }

                return m_CurrentSelection;
            }
        }
        public bool HasSelection
        {
            get
            {
                // True when at least one selected element is a tap; reading it captures the
                // selection if that has not happened yet.
                return CurrentSelection.Length != 0;
            }
        }

        /// <summary>
        /// Link options kept for the tool run; GetTapListToProcess does not consult them.
        /// </summary>
        public bool ReassignTapsWithLinks
        {
            get
            {
                return m_ReassignTapWithLinks;
            }
            set
            {
                m_ReassignTapWithLinks = value;
            }
        }

        public bool IncludeInactiveLinks
        {
            get
            {
                return m_IncludeInactiveLinks;
            }
            set
            {
                m_IncludeInactiveLinks = value;
            }
        }

        #endregion

        #region General Helpers
        /// <summary>
        /// Reads the set's SelectionSetElementIDs value and keeps, in their stored order, the ids
        /// whose element type equals elementType.
        /// </summary>
        private HmIDCollection GetElementIdsOfType(int elementType, ISelectionSet selectionSet)
        {
            IField selSetField = selectionSet.SelectionSetField("SelectionSetElementIDs");
            HmIDCollection idCol = (HmIDCollection)selSetField.GetValue(selectionSet.Id);
            HmIDCollection returnCol = new HmIDCollection(idCol.Count);
            for (int i = 0; i < idCol.Count; i++)
            {
                if (m_Project.DomainDataSet.DomainElementTypeID(idCol[i]) == elementType)
                    returnCol.Add(idCol[i]);
            }
            return returnCol;
        }

        #endregion
    }
}
