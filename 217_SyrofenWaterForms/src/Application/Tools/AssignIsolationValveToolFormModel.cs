/*
 * Holds the choices for a tool that works on pressure isolation valves: which group of elements to
 * process (current drawing selection, a saved selection set, or the whole model), the chosen
 * selection set, and two pipe options. GetIsolationValveListToProcess turns that choice into
 * isolation valve ids. It narrows the drawing selection and selection sets to that one element
 * type. The drawing selection is read once, on the first read of CurrentSelection or HasSelection,
 * and is cached for the life of the model. SelectionGroup and SelectionSetID are read when the
 * list is built, so they must be set first.
 */
using System;
using System.Collections;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Application.Support.Tools;
// The sort of choice entries by key text, which 146 holds.
using StringKeyDictionaryEntryExComparer = Syrofen.Framework.Adapting.StringKeyDictionaryEntryExComparer;

namespace Syrofen.Water.Forms.Application.Tools
{
    public class AssignIsolationValveToolFormModel : SyrofenFormModel
    {
        private IDomainProject m_Project;
        private IFeatureManager m_FeatureManager;

        private SelectionGroup m_GroupToWorkAgainst;
        private int m_SelectionSetID;
        private bool m_ReassignIsolationValvePipes;
        private bool m_IncludeInactivePipes;
        private int[] m_CurrentSelection;

        public AssignIsolationValveToolFormModel(IDomainProject project, IFeatureManager featureManager, IApplicationModel appModel)
            : base("AssignIsolationValveToolFormModel", appModel)
        {
            m_Project = project;
            m_FeatureManager = featureManager;
        }

        #region General Tool DTO

        /// <summary>
        /// Builds one DictionaryEntryEx per entry of the Label field's id-to-label dictionary with
        /// DictionaryEntryExStringType.Value, then sorts the list. With no selection sets, the list
        /// is empty.
        /// </summary>
        public IList GetSelectionSetList()
        {
            IModelingElementManager selectionSetManager = this.DomainDataSet.SelectionSetManager;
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

        public HmIDCollection GetIsolationValveListToProcess()
        {
            HmIDCollection isolationValveList;
            IDomainElementManager isolationValveManager = this.DomainDataSet.DomainElementManager((int)DomainElementType.PressureIsolationValveElementManager);

            // CurrentSelection is already limited to isolation valves, and a selection set is
            // filtered by type here. Any other SelectionGroup value falls through to every
            // isolation valve in the model.
            if (this.SelectionGroup == SelectionGroup.CurrentSelection)
            {
                isolationValveList = new HmIDCollection(CurrentSelection);
            }
            else if (this.SelectionGroup == SelectionGroup.SelectionSet)
            {
                // SelectionSetID must name an existing selection set for this lookup and cast to
                // yield one.
                ISelectionSet selSet = (ISelectionSet)this.DomainDataSet.SelectionSetManager.Element(SelectionSetID);
                isolationValveList = GetElementIdsOfType((int)DomainElementType.PressureIsolationValveElementManager, selSet);
            }
            else
            {
                isolationValveList = isolationValveManager.ElementIDs();
            }

            return isolationValveList;
        }

        #endregion

        #region Properties
        public override string HelpId
        {
            get { return "9050"; }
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
                // Built only once. After that the cached array is returned, so later changes to
                // the drawing selection are not seen by this model.
                if (m_CurrentSelection == null)
                {
                    ElementIdentifier[] identifiedElements;
                    this.m_FeatureManager.GetSelectedElementIdentifiers(Project, out identifiedElements);

                    ArrayList idArray = new ArrayList(identifiedElements.Length);
                    for (int i = 0; i < identifiedElements.Length; i++)
                    {
                        //Make sure they are an isolation valve - shouldn't happen but just to be safe
                        if (identifiedElements[i].ElementTypeID == (int)DomainElementType.PressureIsolationValveElementManager)
                            idArray.Add(identifiedElements[i].ID);
                    }
                    // For example, a selection of two isolation valves and one pipe yields a
                    // two-element array. A selection with no isolation valves yields an empty
                    // array rather than null, which is what HasSelection relies on.
                    m_CurrentSelection = (int[])idArray.ToArray(typeof(int));
                }

                return m_CurrentSelection;
            }
        }
        public bool HasSelection
        {
            get
            {
                // Reading this captures the drawing selection if that has not happened yet.
                return (CurrentSelection.Length > 0);
            }
        }
        /// <summary>
        /// Pipe options kept for the tool run; the id-list methods in this class do not consult
        /// them.
        /// </summary>
        public bool ReassignIsolationValvePipes
        {
            get
            {
                return m_ReassignIsolationValvePipes;
            }
            set
            {
                m_ReassignIsolationValvePipes = value;
            }
        }
        public bool IncludeInactivePipes
        {
            get
            {
                return m_IncludeInactivePipes;
            }
            set
            {
                m_IncludeInactivePipes = value;
            }
        }

        #endregion

        #region General Helpers
        /// <summary>
        /// Reads the set's SelectionSetElementIDs value and keeps, in stored order, the ids whose
        /// domain element type matches elementType. For example, a set holding 5, 9 and 12 where
        /// only 9 is of that type returns just 9.
        /// </summary>
        private HmIDCollection GetElementIdsOfType(int elementType, ISelectionSet selectionSet)
        {
            IField selSetField = selectionSet.SelectionSetField("SelectionSetElementIDs");
            HmIDCollection idCol = (HmIDCollection)selSetField.GetValue(selectionSet.Id);
            HmIDCollection returnCol = new HmIDCollection(idCol.Count);
            for (int i = 0; i < idCol.Count; i++)
            {
                if (DomainDataSet.DomainElementTypeID(idCol[i]) == elementType)
                {
                    returnCol.Add(idCol[i]);
                }
            }
            return returnCol;
        }

        private IDomainProject Project
        {
            get
            {
                return m_Project;
            }
        }

        private IDomainDataSet DomainDataSet
        {
            get
            {
                return this.Project.DomainDataSet;
            }
        }

        #endregion
    }
}
