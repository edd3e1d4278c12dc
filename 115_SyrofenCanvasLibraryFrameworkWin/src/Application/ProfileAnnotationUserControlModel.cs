/*
 * Supplies a symbology tree of profile annotation settings keyed by a profile ID. The constructor
 * checks whether the node, link and polygon managers are all empty. If they are, it seeds root
 * element types from the editor-model factory, skipping a few excluded type IDs, and then attaches
 * the default annotation definitions to those roots. It refreshes annotation text and visibility
 * on every construction. GetRootNodeImageList builds the icon list together with a map from type
 * ID to image index, and GetRootNodeImageIndex reads that map. Until the list is built, every type
 * gets index 0.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Mapping.Library;
using Syrofen.Mapping.Support;
using Syrofen.Mapping;
using Syrofen.Mapping.Application;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Application
{
    public class ProfileAnnotationUserControlModel : ElementSymbologyUserControlModel
    {
        #region Fields
        /// <summary>
        /// Filled only by GetRootNodeImageList, which rebuilds it each time it is called.
        /// </summary>
        IDictionary<int, int> m_mapElementTypeIDToIndex;
        /// <summary>
        /// Either the collection passed to the constructor or, when that was null, one created on
        /// first read.
        /// </summary>
        ElementSymbologyManagerCollection m_elementSymbologyManager;
        int m_intProfileID;
        object m_ownerWindow;
        #endregion

        #region Constructors

        public ProfileAnnotationUserControlModel(string astringName, IDomainApplicationModel amodel,
        HmIDCollection domainElementTypeIDs, IFeatureAnnotationManager featureManager,
        IGraphicalGlobalUserOptions graphicalOptions, ElementSymbologyManagerCollection annotationSettings,
            int profileID, CanvasAnnotationDefinition[] defaultAnnotationDefinitions, object ownerWindow) :
            base(astringName, amodel, domainElementTypeIDs, featureManager, graphicalOptions)
        {
            m_ownerWindow = ownerWindow;
            m_elementSymbologyManager = annotationSettings;
            m_intProfileID = profileID;

            // The sum is zero only when all three managers are empty. For example, 0 + 0 + 0 leads
            // to seeding, while 2 + 0 + 0 skips it.
            int elementSymbologyElementCount = ElementSymbologyManagerCollection.ElementSymbologyNodeElementTypeManager.Count +
                ElementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager.Count +
                ElementSymbologyManagerCollection.ElementSymbologyPolygonElementTypeManager.Count;

            // Add default hierarchy to editor model.  This handles the "ps_profile" initial data import as well
            // as prototype behavior.  Note that elementTypeCount is checked before adding the root items
            // as opposed to at the beginning of GetElementSymbologyManagerCollection so as to allow established projects
            // with an empty ElementSymboly root elements (e.g., if user deletes them all) behavior to remain unchanged.
            if (elementSymbologyElementCount == 0)
            {
                // The roots are added first because AddDefaultAnnotationDefinitions looks up each
                // definition's parent from these managers. A definition whose type has no root
                // throws at that dictionary lookup.
                InitializeElementSymbologyRootElements();
                AddDefaultAnnotationDefinitions(defaultAnnotationDefinitions);
            }
            // This will "fix" any annotation strings that don't apply due to label name changes between releases.
            ElementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager.RefreshAllAnnotation(featureManager, amodel);
            // These two refreshes run whether or not defaults were just added.
            ElementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager.RefreshAllAnnotationVisibility
                (featureManager, amodel);
        }

        #endregion

        #region ElementSymbologyUserControlModel Members

        public override string GetDomainElementName(int domainElementTypeID)
        {
            return StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeID);
        }

        public override int GetRootNodeImageIndex(int domainElementTypeID)
        {
            // Types missing from the map, including every type before the image list has been
            // built, fall back to index 0.
            if (ElementTypeIDToIndexMap.ContainsKey(domainElementTypeID))
                return ElementTypeIDToIndexMap[domainElementTypeID];
            else
                return 0;
        }

        public override ImageList GetRootNodeImageList()
        {
            // The map is cleared so its indices match only the new list. A repeated ID in
            // DomainElementTypeIDs would still make Add throw.
            ElementTypeIDToIndexMap.Clear();
            ImageList newImageList = new ImageList();

            for (int i = 0; i < DomainElementTypeIDs.Count; i++)
            {
                // The icon is looked up under the graphic resource name derived from the type ID
                // and cast to Icon.
                newImageList.Images.Add((Icon)GraphicResourceManager.Current[
                    Syrofen.Framework.Windows.Forms.Resources.StandardGraphicResourceNames.DomainElementTypeIDToGraphicResourceName(
                    DomainElementTypeIDs[i])]);

                // Count - 1 is the position of the icon just added, so the third ID maps to index
                // 2.
                ElementTypeIDToIndexMap.Add(DomainElementTypeIDs[i], newImageList.Images.Count - 1);
            }

            return newImageList;
        }

        public override int GetRootNodeDisabledImageIndex(int domainElementTypeID)
        {
            // Disabled roots use the same image as enabled ones.
            return GetRootNodeImageIndex(domainElementTypeID);
        }

        public override ElementSymbologyManagerCollection ElementSymbologyManagerCollection
        {
            get
            {
                if (m_elementSymbologyManager == null)
                    m_elementSymbologyManager = new ElementSymbologyManagerCollection(MappingApplicationModel, (IMappingProject)CurrentProject);
                return m_elementSymbologyManager;
            }
        }

        public override bool SupportsColorCoding
        {
            get
            {
                return false;
            }
        }

        protected override int SelectionSetID
        {
            get
            {
                // The profile ID from the constructor serves as the selection set ID.
                return m_intProfileID;
            }
        }

        protected override object OwnerWindow
        {
            get
            {
                return m_ownerWindow;
            }
        }

        #endregion

        #region Private & Internal Methods

        private void InitializeElementSymbologyRootElements()
        {
            ElementSymbologyElementTypeManager typeManager;
            int index = 0;
            int domainElementTypeId = 0;
            // The casts require the application model to be a DomainApplicationModel whose factory
            // is a SyrofenEditorModelFactory. The collection is passed to the factory as its only
            // argument.
            IList elementSymbologyTypeElements =
                ((SyrofenEditorModelFactory)((DomainApplicationModel)DomainApplicationModel).EditorModelFactory).NewDefaultElementSymbologyRootElements(
                new object[] { ElementSymbologyManagerCollection });
            // A null list from the factory leaves the tree unseeded.
            if (elementSymbologyTypeElements != null)
            {
                foreach (ElementSymbologyElementType elementSymbologyType in elementSymbologyTypeElements)
                {
                    // The drawing style comes from the user options and is read again for each
                    // element type.
                    SymbolStyle symbolStyle = MappingLibrary.GetDrawingStyleFromUserOptions(DomainApplicationModel);

                    domainElementTypeId = elementSymbologyType.ID;
                    // Types for which IsElementTypeExcludedFromProfileAnnotations returns true get
                    // no root element.
                    if (!IsElementTypeExcludedFromProfileAnnotations(domainElementTypeId))
                    {
                        // The collection picks the node, link or polygon manager that matches this
                        // element type.
                        typeManager = (ElementSymbologyElementTypeManager)
                            ElementSymbologyManagerCollection.GetManager(elementSymbologyType);
                        // AddElement returns the new element's index, which is used to fetch it
                        // back so it can be set to start collapsed.
                        index = typeManager.AddElement(domainElementTypeId, true, elementSymbologyType.Label,
                            elementSymbologyType.DefaultColor, symbolStyle);
                        ElementSymbologyElementType elementSymbologyTypeElement =
                            (ElementSymbologyElementType)typeManager.ElementAt(index);
                        elementSymbologyTypeElement.Expanded = false;
                    }
                }
            }
        }

        /// <summary>
        /// Builds two maps keyed by element type ID: one to the root element's ID and one to the
        /// kind of tree node holding it. Managers are read in node, link, polygon order.
        /// </summary>
        private void GetAnnotationDataMaps(out Dictionary<int, int> elementTypeIdToParentElementIdMap, out Dictionary<int, ElementSymbologyTreeNodeType> elementTypeIdToParentElementTypeMap)
        {
            elementTypeIdToParentElementIdMap = new Dictionary<int, int>();
            elementTypeIdToParentElementTypeMap = new Dictionary<int, ElementSymbologyTreeNodeType>();

            ElementSymbologyNodeElementTypeManager nodeManager = ElementSymbologyManagerCollection.ElementSymbologyNodeElementTypeManager;
            ElementListManagerElementCollection nodeCollection = nodeManager.Elements();
            for (int i = 0; i < nodeCollection.Count; i++)
            {
                ElementSymbologyNodeElementType node = (ElementSymbologyNodeElementType)nodeCollection[i];

                //Can't allow multiple root nodes of the same type to be stored;
                elementTypeIdToParentElementIdMap[node.ElementTypeID] = node.ID;
                elementTypeIdToParentElementTypeMap[node.ElementTypeID] = ElementSymbologyTreeNodeType.NodeElementType;
            }

            ElementSymbologyLinkElementTypeManager linkManager = ElementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager;
            ElementListManagerElementCollection linkCollection = linkManager.Elements();
            for (int i = 0; i < linkCollection.Count; i++)
            {
                ElementSymbologyLinkElementType link = (ElementSymbologyLinkElementType)linkCollection[i];

                // Assigning through the indexer overwrites any entry for the same type ID. If a
                // node root and a link root shared type 5, the link root's ID and kind would be
                // kept.
                elementTypeIdToParentElementIdMap[link.ElementTypeID] = link.ID;
                elementTypeIdToParentElementTypeMap[link.ElementTypeID] = ElementSymbologyTreeNodeType.LinkElementType;
            }

            ElementSymbologyPolygonElementTypeManager polyManager = ElementSymbologyManagerCollection.ElementSymbologyPolygonElementTypeManager;
            ElementListManagerElementCollection polyCollection = polyManager.Elements();
            for (int i = 0; i < polyCollection.Count; i++)
            {
                ElementSymbologyPolygonElementType poly = (ElementSymbologyPolygonElementType)polyCollection[i];

                elementTypeIdToParentElementIdMap[poly.ElementTypeID] = poly.ID;
                elementTypeIdToParentElementTypeMap[poly.ElementTypeID] = ElementSymbologyTreeNodeType.PolygonElementType;
            }
        }

        /// <summary>
        /// Adds predefined CanvasAnnotationDefintion objects to the corresponding node/links.
        /// </summary>
        /// <param name="profileCanvasAnnotationDefinitions">Array of canvas annotation definition objects.</param>
        private void AddDefaultAnnotationDefinitions(CanvasAnnotationDefinition[] profileCanvasAnnotationDefinitions)
        {
            // A null array leaves the annotation definitions unchanged.
            if (profileCanvasAnnotationDefinitions != null)
            {
                Dictionary<int, int> elementTypeIdToParentElementIdMap;
                Dictionary<int, ElementSymbologyTreeNodeType> elementTypeIdToParentElementTypeMap;
                GetAnnotationDataMaps(out elementTypeIdToParentElementIdMap, out elementTypeIdToParentElementTypeMap);

                // Add Waterford default (initial load value) annotations
                ElementSymbologyAnnotationDefinitionManager annotationDefinitionManager = ElementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager;

                for (int i = 0; i < profileCanvasAnnotationDefinitions.Length; i++)
                {
                    CanvasAnnotationDefinition waterfordCanvasAnnotationDefinition = profileCanvasAnnotationDefinitions[i];

                    // Add returns the index of a new empty definition, which is then fetched and
                    // filled in.
                    int newIndex = annotationDefinitionManager.Add();
                    ElementSymbologyAnnotationDefinition newElementSymbologyAnnotationDefinition =
                         (ElementSymbologyAnnotationDefinition)annotationDefinitionManager.ElementAt(newIndex);

                    // The checked flag drives both Active and Visible.
                    newElementSymbologyAnnotationDefinition.Active = waterfordCanvasAnnotationDefinition.IsChecked;
                    newElementSymbologyAnnotationDefinition.ElementTypeID = waterfordCanvasAnnotationDefinition.ElementTypeID;
                    newElementSymbologyAnnotationDefinition.FieldName = waterfordCanvasAnnotationDefinition.FieldNameProperties;
                    newElementSymbologyAnnotationDefinition.Label = waterfordCanvasAnnotationDefinition.Label;
                    // Both lookups need a root for this type in the maps built above.
                    newElementSymbologyAnnotationDefinition.ParentElementID = elementTypeIdToParentElementIdMap[waterfordCanvasAnnotationDefinition.ElementTypeID];
                    newElementSymbologyAnnotationDefinition.ParentElementType = (int)elementTypeIdToParentElementTypeMap[waterfordCanvasAnnotationDefinition.ElementTypeID];
                    newElementSymbologyAnnotationDefinition.Visible = waterfordCanvasAnnotationDefinition.IsChecked;

                    newElementSymbologyAnnotationDefinition.HeightMultiplier = waterfordCanvasAnnotationDefinition.HeightMultiplier;
                    newElementSymbologyAnnotationDefinition.InitialOffset = waterfordCanvasAnnotationDefinition.InitialOffset;
                    // Free-form definitions get their text plus field properties, while the others
                    // get a prefix and suffix. Neither kind receives the other kind's values.
                    if (waterfordCanvasAnnotationDefinition.IsFreeForm)
                    {
                        newElementSymbologyAnnotationDefinition.FreeFormText = waterfordCanvasAnnotationDefinition.FreeFormText;
                        FieldNameProperties[] waterfordCanvasAnnotationDefinitionNames = waterfordCanvasAnnotationDefinition.FreeFormFieldNameProperties;
                        // Field properties are appended in array order.
                        for (int j = 0; j < waterfordCanvasAnnotationDefinitionNames.Length; j++)
                        {
                            newElementSymbologyAnnotationDefinition.AddFieldPropertiesForFreeFormText(
                                waterfordCanvasAnnotationDefinitionNames[j]);
                        }
                    }
                    else
                    {
                        newElementSymbologyAnnotationDefinition.Prefix = waterfordCanvasAnnotationDefinition.Prefix;
                        newElementSymbologyAnnotationDefinition.Suffix = waterfordCanvasAnnotationDefinition.Suffix;
                    }
                }
            }
        }

        #endregion

        #region Properties
        #region Private & Internal

        private IDictionary<int, int> ElementTypeIDToIndexMap
        {
            get
            {
                // Created lazily, so GetRootNodeImageIndex works even before any image list has
                // been built.
                if (m_mapElementTypeIDToIndex == null)
                    m_mapElementTypeIDToIndex = new Dictionary<int, int>();
                return m_mapElementTypeIDToIndex;
            }
        }
        #endregion

        #endregion

        private bool IsElementTypeExcludedFromProfileAnnotations(int elementTypeId)
        {
            // Returns true only for the four listed IDs, and
            // InitializeElementSymbologyRootElements skips those types.
            switch (elementTypeId)
            {
                case 6:
                case 10:
                case 700:
                case 701:
                    return true;
                default:
                    return false;
            }
        }
    }
}
