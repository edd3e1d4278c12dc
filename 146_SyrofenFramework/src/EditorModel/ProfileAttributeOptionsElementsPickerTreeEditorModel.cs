/*
 * Lists the elements in a profile attribute's ProfilePathCollection as a flat tree of leaf nodes
 * with no checkboxes, and picks each node's icon from a map of type ID to image index.
 * GetRootTreeNodeModels and GetDomainElementTypes both resolve element type IDs through the domain
 * data set of the first manager that GraphElement.ElementManagers enumerates. Both add those type
 * IDs to one shared collection that holds no duplicates. Nothing in the class fills the image map,
 * so every type ID must be entered through ElementTypeToImageIndexMap before GetIndexOfImage is
 * called.
 */
using System;
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    public class ProfileAttributeOptionsElementsPickerTreeEditorModel : GraphOptionsTreeEditorModelBase
    {
        /// <summary>
        /// Keys are domain element type IDs and values are boxed image indexes. Every type ID shown
        /// in the tree needs an entry here, since GetIndexOfImage unboxes the lookup result
        /// straight to int.
        /// </summary>
        private IDictionary m_elementTypeToImageIndexMap;
        /// <summary>
        /// Distinct type IDs of the profile's elements. It is filled lazily by
        /// GetDomainElementTypes or as a side effect of GetRootTreeNodeModels, and it is never
        /// cleared.
        /// </summary>
        private HmIDCollection m_domainElementTypeCollection;

        public ProfileAttributeOptionsElementsPickerTreeEditorModel(Syrofen.Support.User.IMessageHandler aimessagehandler, GraphDefaultsManager commonGraphFields)
            : base(aimessagehandler, commonGraphFields)
        {
            m_elementTypeToImageIndexMap = new Hashtable();
            m_domainElementTypeCollection = new HmIDCollection();
        }
        public override bool SupportsCheckBoxes { get { return false; } }
        #region ITreeEditorModel
        /// <summary>
        /// All nodes are leaves, and GetChildTreeNodeModels returns null rather than an empty
        /// array.
        /// </summary>
        public override bool GetHasChildren(ITreeNodeModel anodeModel)
        {
            return false;
        }

        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
        {
            return null;
        }

        public override int GetIndexOfImage(ITreeNodeModel anodeModel)
        {
            // The identifier is either a single element or an ArrayList; for a list, only its
            // first element's type chooses the icon.
            if (anodeModel.Identifier is IDomainElement)
            {
                return (int)ElementTypeToImageIndexMap[((IDomainElement)(anodeModel.Identifier)).DomainElementTypeID];
            }
            else
            {
                // The list must hold at least one item, and its first item must be an
                // IDomainElement.
                IDomainElement domainElement = (IDomainElement)((ArrayList)anodeModel.Identifier)[0];
                return (int)ElementTypeToImageIndexMap[domainElement.DomainElementTypeID];
            }
        }

        public HmIDCollection GetDomainElementTypes()
        {
            // The set is computed only while it is empty. Once a previous call or
            // GetRootTreeNodeModels has added any type, later calls return the cached set without
            // rereading ProfilePathCollection.
            if (m_domainElementTypeCollection.Count == 0)
            {
                HmIDCollection hmiListOfIDs = (GraphElement as ProfileAttributeElement).ProfilePathCollection;
                // ElementManagers must hold at least one entry; only the first one enumerated is
                // used, and only to reach its DomainDataSet.
                IDictionaryEnumerator enumerator = GraphElement.ElementManagers.GetEnumerator();
                enumerator.MoveNext();
                IDomainElementManager objmanager = (IDomainElementManager)enumerator.Value;
                IDomainDataSet domaindataset = objmanager.DomainDataSet;
                // Example: IDs 10, 11, 12 with types 3, 3, 5 leave the collection holding 3 and 5.
                for (int i = 0; i < hmiListOfIDs.Count; i++)
                {
                    int i_type = domaindataset.DomainElementTypeID(hmiListOfIDs[i]);
                    if (!m_domainElementTypeCollection.Contains(i_type))
                    {
                        m_domainElementTypeCollection.Add(i_type);
                    }
                }
            }
            // Returns the shared field itself, so later calls see any change a caller makes to it.
            return m_domainElementTypeCollection;
        }
        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            HmIDCollection hmiListOfIDs = (GraphElement as ProfileAttributeElement).ProfilePathCollection;
            IDictionaryEnumerator enumerator = GraphElement.ElementManagers.GetEnumerator();
            enumerator.MoveNext();
            IDomainElementManager objmanager = (IDomainElementManager)enumerator.Value;
            IDomainDataSet domaindataset = objmanager.DomainDataSet;
            // One node per ID, in ProfilePathCollection order, with repeated IDs included.
            ITreeNodeModel[] data = new ITreeNodeModel[hmiListOfIDs.Count];
            
            for (int i = 0; i < hmiListOfIDs.Count; i++)
            {
                int i_type = domaindataset.DomainElementTypeID(hmiListOfIDs[i]);
                // Each element is fetched from the manager for its own type, so IDs of mixed types
                // work. The type is then read again from the fetched element's Id before it is
                // recorded.
                IDomainElementManager manager = domaindataset.DomainElementManager(i_type);
                IDomainElement element = manager.Element(hmiListOfIDs[i]) as IDomainElement;
                int elementType = domaindataset.DomainElementTypeID(element.Id);
                if (!m_domainElementTypeCollection.Contains(elementType))
                {
                    m_domainElementTypeCollection.Add(elementType);
                }
                // Each node is built from the fetched element and shows its Label.
                data[i] = new GraphOptionsTreeNodeModel(1,element,element.Label,null);
            }
            return data;
        }
        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            return false;
        }

        /// <summary>
        /// Left empty because SupportsCheckBoxes is false and GetChecked always reports false.
        /// </summary>
        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
        }

        #endregion ITreeEditorModel

        #region ILabeled Members

        public override string Label
        {
            // A fixed string, not looked up through TextManager.
            get { return "GraphSeriesElements"; }
        }

        #endregion ILabeled Members

        public IDictionary ElementTypeToImageIndexMap
        {
            get { return m_elementTypeToImageIndexMap; }
        }
    }
}
