/*
 * Holds the mapping layer's symbology state: managers for groups, node, link and polygon element
 * types, annotation definitions and color-coding definitions, all built around one shared
 * symbology definitions manager that has to exist before them. Callers query it per domain element
 * type and per symbology definition for colors, multipliers, visibility and drawing styles. Most
 * of these queries make the requested definition active, read a property, and restore the previous
 * definition in a finally block. Domain change events flow through UpdateSymbology, which widens
 * the changed attribute list and refreshes annotations and color coding only when they are
 * affected. Write and Read persist the whole set in a fixed manager order, and streams of version
 * 3 or older are pruned of items whose parent group is gone.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
    /// <summary>
    /// Implements IStorageElement, so the storage layer writes and reads the whole symbology set as
    /// one item under the Id, Name and Version reported below.
    /// </summary>
    public class ElementSymbologyManagerCollection : IStorageElement
    {
        #region Fields

        /// <summary>
        /// Kept only so NewSymbologyDefinitionsManager can build the definitions manager.
        /// Subclasses reach it through the protected MappingApplicationModel property.
        /// </summary>
        private IMappingApplicationModel m_mappingApplicationModel = null;
        private IMappingProject m_mappingProject = null;
        /// <summary>
        /// Storage identifier returned by Id. It is 7 unless the three-argument constructor
        /// supplies another value.
        /// </summary>
        private int m_intStorageID;
        private ElementSymbologyGroupManager m_ElementSymbologyGroupManager = null;
        private ElementSymbologyNodeElementTypeManager m_ElementSymbologyNodeElementTypeManager = null;
        private ElementSymbologyLinkElementTypeManager m_ElementSymbologyLinkElementTypeManager = null;
        private ElementSymbologyPolygonElementTypeManager m_ElementSymbologyPolygonElementTypeManager = null;
        private ElementSymbologyAnnotationDefinitionManager m_ElementSymbologyAnnotationDefinitionManager = null;
        private ElementSymbologyColorCodingDefinitionManager m_ElementSymbologyColorCodingDefinitionManager = null;
        /// <summary>
        /// Handed to each of the other six managers when they are created, so it has to be built
        /// first. Clear and ResetDefaults rebuild it together with them.
        /// </summary>
        private SymbologyDefinitionsManager m_SymbologyDefinitionsManager = null;
        /// <summary>
        /// Created lazily by OrderedRootElements. Nothing else in this class reads it or fills it.
        /// </summary>
        private IList<ElementSymbologyElementType> m_rootElements = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementSymbologyManagerCollection"/> class.
        /// </summary>
        /// <param name="mappingApplicationModel">The mapping application model.</param>
        /// <param name="mappingProject">The mapping project.</param>
        public ElementSymbologyManagerCollection(IMappingApplicationModel mappingApplicationModel, IMappingProject mappingProject)
        {
            m_mappingApplicationModel = mappingApplicationModel;
            m_mappingProject = mappingProject;
            // Fixed storage ID for the two-argument case. The other constructor lets the caller
            // choose it.
            m_intStorageID = 7;

            // Builds every manager, so all manager properties are non-null once construction ends.
            ResetDefaults();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementSymbologyManagerCollection"/> class.
        /// </summary>
        /// <param name="mappingApplicationModel">The mapping application model.</param>
        /// <param name="mappingProject">The mapping project.</param>
        /// <param name="storageID">The storage ID.</param>
        public ElementSymbologyManagerCollection(IMappingApplicationModel mappingApplicationModel, IMappingProject mappingProject, int storageID)
        {
            m_mappingApplicationModel = mappingApplicationModel;
            m_mappingProject = mappingProject;
            m_intStorageID = storageID;

            ResetDefaults();
        }

        #endregion

        #region Public Methods

        public void Clear()
        {
            // Follows the same steps and order as ResetDefaults. The definitions manager is
            // replaced before the others because each New factory reads the
            // SymbologyDefinitionsManager property. Reordering would hand the new managers the
            // previous definitions manager.
            m_SymbologyDefinitionsManager = NewSymbologyDefinitionsManager();
            m_ElementSymbologyGroupManager = NewElementSymbologyGroupManager();
            m_ElementSymbologyNodeElementTypeManager = NewElementSymbologyNodeElementTypeManager();
            m_ElementSymbologyLinkElementTypeManager = NewElementSymbologyLinkElementTypeManager();
            m_ElementSymbologyPolygonElementTypeManager = NewElementSymbologyPolygonElementTypeManager();
            m_ElementSymbologyAnnotationDefinitionManager = NewElementSymbologyAnnotationDefinitionManager();
            m_ElementSymbologyColorCodingDefinitionManager = NewElementSymbologyColorCodingDefinitionManager();
        }

        /// <summary>
        /// Resets the defaults.
        /// </summary>
        public void ResetDefaults()
        {
            // Creates the SymbologyDefinitionsManager first because all other managers depend on it
            m_SymbologyDefinitionsManager = NewSymbologyDefinitionsManager();
            // Each factory below passes the SymbologyDefinitionsManager property, which now
            // returns the instance created on the line above.
            m_ElementSymbologyGroupManager = NewElementSymbologyGroupManager();
            m_ElementSymbologyNodeElementTypeManager = NewElementSymbologyNodeElementTypeManager();
            m_ElementSymbologyLinkElementTypeManager = NewElementSymbologyLinkElementTypeManager();
            m_ElementSymbologyPolygonElementTypeManager = NewElementSymbologyPolygonElementTypeManager();
            m_ElementSymbologyAnnotationDefinitionManager = NewElementSymbologyAnnotationDefinitionManager();
            m_ElementSymbologyColorCodingDefinitionManager = NewElementSymbologyColorCodingDefinitionManager();
        }

        /// <summary>
        /// Updates the time variant symbology of dependent symbology to be viewed based
        /// on the results shown.
        /// </summary>
        /// <param name="featureManager"></param>
        /// <param name="applicationModel"></param>
        public void UpdateTimeVariantSymbology(IFeatureManager featureManager,
                                               IDomainApplicationModel applicationModel)
        {
            // Color coding is refreshed before annotation, and the collection itself is passed to
            // the color coding manager. featureManager must also implement
            // IFeatureAnnotationManager: it is cast for the annotation refresh, and that cast
            // throws otherwise.
            ElementSymbologyColorCodingDefinitionManager.RefreshTimeVariantColorCoding(featureManager, applicationModel, this);
            ElementSymbologyAnnotationDefinitionManager.RefreshTimeVariantAnnotation((IFeatureAnnotationManager)featureManager, applicationModel);
        }

        /// <summary>
        /// Updates all of the symbology based upon input results that are time independent.
        /// </summary>
        /// <param name="featureManager"></param>
        /// <param name="applicationModel"></param>
        public void UpdateNonTimeVariantResultsSymbology(IFeatureManager featureManager, IDomainApplicationModel applicationModel)
        {
            // Same two-step pattern as UpdateTimeVariantSymbology, but for results that do not
            // vary over time. The same cast of featureManager to IFeatureAnnotationManager
            // applies.
            ElementSymbologyColorCodingDefinitionManager.RefreshNonTimeVariantResultsColorCoding(featureManager, applicationModel, this);
            ElementSymbologyAnnotationDefinitionManager.RefreshNonTimeVariantResultsAnnotation((IFeatureAnnotationManager)featureManager, applicationModel);
        }

        /// <summary>
        /// When the defn for a annotation is changed through the UI this function makes sure all the annotations
        /// for the given elementType are in sync, it will disreagrd any other annotations
        /// </summary>
        /// <param name="featureAnnotationManager"></param>
        public void SynchronizeAnnotationDefinitions(IDomainProject project, IDomainElementManager manager, IFeatureAnnotationManager featureAnnotationManager, int elementTypeId, int[] annotationDefinitionIds, bool[] isVisibles)
        {
            // Without a feature annotation manager there is nothing to update, so the call does
            // nothing.
            if (featureAnnotationManager == null)
                return;

            Int32Collection newIDs;
            // A null id array is treated as an empty list, so every stored definition of the
            // element type ends up in the add set.
            if (annotationDefinitionIds == null)
                newIDs = new Int32Collection();
            else
                newIDs = new Int32Collection(annotationDefinitionIds);

            BooleanCollection isVisible;
            if (isVisibles == null)
                isVisible = new BooleanCollection();
            else
                isVisible = new BooleanCollection(isVisibles);

            // annotationDefinitionIds and isVisibles are parallel, with entry i giving the
            // visibility of id i. If their lengths differ, the call returns without changing
            // anything. Two nulls count as two equal empty lists.
            if (newIDs.Count != isVisible.Count)
                return;

            // Keys are annotation IDs, and toToggleVisibility maps each one to the visibility to
            // apply. Because these are hashtables, a repeated ID overwrites its earlier entry
            // instead of being queued twice.
            IDictionary toAdd = new Hashtable();
            IDictionary toToggleVisibility = new Hashtable();

            ElementListManagerElementCollection annotations = ElementSymbologyAnnotationDefinitionManager.Elements();
            for (int i = 0; i < annotations.Count; i++)
            {
                ElementSymbologyAnnotationDefinition def = (ElementSymbologyAnnotationDefinition)annotations[i];
                // Only stored definitions of the requested element type take part. Definitions of
                // other element types are never added, removed or toggled here.
                if (def.ElementTypeID == elementTypeId)
                {
                    // Worked case: the stored definitions for the type are 1 (active), 2
                    // (inactive) and 3 (active), and the arrays are [2, 4] with [true, true]. IDs
                    // 1 and 3 are absent, so they go to toAdd. ID 2 is found marked true while
                    // inactive, so it is queued to become false and dropped from both arrays. ID 4
                    // is left over and is queued for removal.
                    int index = newIDs.IndexOf(def.AnnotationID);
                    // doesn't exist yet, add to list
                    if (index < 0)
                    {
                        // Adding an annotation shows it, so only an inactive definition also needs
                        // a visibility entry. That entry is applied after the add step below.
                        toAdd[def.AnnotationID] = def;

                        // adding it to the list will make it visible so we don't need to specifically mark it invisible
                        if (!def.Active)
                            toToggleVisibility[def.AnnotationID] = false;
                    }
                    else
                    {
                        // did the visibility status change
                        if (isVisible[index] != def.Active)
                            toToggleVisibility[def.AnnotationID] = def.Active;
                        // Removing at the same index in both collections keeps them parallel.
                        // Whatever remains after the loop is an ID that matches no stored
                        // definition of this type.
                        newIDs.RemoveAt(index);
                        isVisible.RemoveAt(index);
                    }
                }
            }

            IDictionary toRemove = new Hashtable();
            // the remaining new ones need to be removed
            for (int i = 0; i < newIDs.Count; i++)
            {
                // Only the keys of toRemove are read later.
                toRemove[newIDs[i]] = null;
            }

            IDictionaryEnumerator enumerator;

            // Adds run first, removals second and visibility changes last, so a freshly added
            // inactive annotation already exists when it is hidden. Hashtable enumeration order is
            // unspecified, so the order within each step is not fixed.
            enumerator = toAdd.GetEnumerator();
            while (enumerator.MoveNext())
            {
                this.ElementSymbologyAnnotationDefinitionManager.AddAnnotation(project, (ElementSymbologyAnnotationDefinition)enumerator.Value, featureAnnotationManager, manager);
            }

            enumerator = toRemove.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Removal is keyed only by annotation ID and element type.
                featureAnnotationManager.RemoveAnnotation(project, (int)enumerator.Key, elementTypeId);
            }

            enumerator = toToggleVisibility.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // The active definition ID comes from the collection that the project exposes, so
                // project must implement IMappingProject or the cast throws. The flag is the value
                // recorded above from def.Active.
                featureAnnotationManager.ShowAnnotation(project, ((IMappingProject)project).ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID, (int)enumerator.Key, elementTypeId, (bool)enumerator.Value);
            }
        }

        public void UpdateSymbologyVisibilityForInvisibleAnnotationDefinitions(IDomainProject project, IFeatureAnnotationManager featureAnnotationManager, int elementTypeId)
        {
            // Only hides annotations. Each definition of the element type whose Visible flag is
            // false gets ShowAnnotation with false, and visible ones are left untouched. Nothing
            // happens without an annotation manager.
            if (featureAnnotationManager == null)
                return;

            ElementListManagerElementCollection annotations = ElementSymbologyAnnotationDefinitionManager.Elements();
            for (int i = 0; i < annotations.Count; i++)
            {
                ElementSymbologyAnnotationDefinition def = (ElementSymbologyAnnotationDefinition)annotations[i];
                if (def.ElementTypeID == elementTypeId && !def.Visible)
                {
                    featureAnnotationManager.ShowAnnotation(project, ((IMappingProject)project).ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID, def.AnnotationID, elementTypeId, false);
                }
            }
        }

        public void UpdateSymbology(DomainElementsChangedEventArgs e,
                                    IDomainElementManager manager,
                                    IFeatureManager afeaturemanager)
        {
            // Both the annotation step and the color coding step need IFeatureAnnotationManager,
            // so any other feature manager is ignored.
            if (!(afeaturemanager is IFeatureAnnotationManager))
                return;

            // Only additions and modifications are handled. Any other change type leaves the
            // switch with no effect.
            switch (e.ElementChangeType)
            {
                case ElementChangeType.ElementsAdded:
                    // this part is easy
                    ElementSymbologyAnnotationDefinitionManager.AddAnnotation(e.Project, e.ElementTypeID, e.ElementIds, (IFeatureAnnotationManager)afeaturemanager, manager);

                    // New elements are colored with the element type's default color under the
                    // currently active symbology definition. GetDefaultColor switches to that
                    // definition and restores it afterwards.
                    ElementSymbologyColorCodingDefinitionManager.AddColorCoding(e.Project, e.ElementTypeID, e.ElementIds, (IFeatureAnnotationManager)afeaturemanager, manager, GetDefaultColor(e.ElementTypeID, SymbologyDefinitionsManager.ActiveSymbologyDefinitionID));
                    break;

                case ElementChangeType.ElementsModified:
                    // Both flags start false, so an element type without matching definitions
                    // refreshes nothing. The exception is the annotation case with a null or empty
                    // attribute list.
                    bool bAnnotationsAffected = false;
                    bool bColorCodingAffected = false;

                    ElementListManagerElementCollection colorCodingDefinitions = ElementSymbologyColorCodingDefinitionManager.Elements();
                    ElementListManagerElementCollection annotationDefinitions = ElementSymbologyAnnotationDefinitionManager.Elements();

                    // AdjustAttributeList adds to e.AttributeIds in place, so the checks below and
                    // RefreshAnnotation all see the widened list. For example, a geometry change
                    // on a polyline also counts as a change to its scaled length.
                    if (e.AttributeIds != null)
                        AdjustAttributeList(manager, e.AttributeIds);

                    // A null or empty list is taken to mean the changed attributes are unknown, so
                    // annotations are refreshed without checking. Otherwise the annotation
                    // definitions of this element type are asked whether any changed field applies
                    // to them.
                    if (e.AttributeIds == null || e.AttributeIds.Count <= 0)
                        bAnnotationsAffected = true;
                    else
                    {
                        foreach (IElementListManagerElement element in annotationDefinitions)
                        {
                            ElementSymbologyAnnotationDefinition def = (ElementSymbologyAnnotationDefinition)element;
                            if (def.ElementTypeID == e.ElementTypeID)
                            {
                                // The flag is overwritten for each definition, but the break on
                                // true leaves it true as soon as one definition is affected.
                                bAnnotationsAffected = ElementSymbologyAnnotationDefinitionManager.DoesAnyFieldApplyToAnnotation(e.AttributeIds, def, manager);
                                if (bAnnotationsAffected)
                                    break;
                            }
                        }
                    }

                    // Color coding treats an empty list as no change, because the inner loop then
                    // never runs. A definition whose field name no longer resolves through FieldAt
                    // is skipped.
                    foreach (IElementListManagerElement element in colorCodingDefinitions)
                    {
                        ElementSymbologyColorCodingDefinition def = (ElementSymbologyColorCodingDefinition)element;
                        if (def.ElementTypeID == e.ElementTypeID)
                        {
                            IField field = ElementSymbologyColorCodingDefinitionManager.FieldAt(def.FieldName, manager);
                            if (field != null)
                            {
                                int fieldID = field.Id;
                                // A null list means the change is unknown, as for the
                                // annotations, so the color coding is refreshed.
                                if (e.AttributeIds == null)
                                    bColorCodingAffected = true;
                                else
                                    foreach (int iChangedField in e.AttributeIds)
                                    {
                                        if (fieldID == iChangedField)
                                        {
                                            bColorCodingAffected = true;
                                            break;
                                        }
                                    }
                                // Stops at the first affected color coding definition, since one
                                // hit is enough to trigger the refresh below.
                                if (bColorCodingAffected)
                                    break;
                            }
                        }
                    }

                    if (bAnnotationsAffected)
                    {
                        // The refresh covers only the changed element IDs and receives the widened
                        // attribute list.
                        ElementSymbologyAnnotationDefinitionManager.RefreshAnnotation(e.Project, e.ElementTypeID, e.ElementIds, e.AttributeIds, (IFeatureAnnotationManager)afeaturemanager, manager);
                    }
                    if (bColorCodingAffected)
                    {
                        GenericPair<int, int>[] scenarioSymbologyPairs;
                        // Color coding is refreshed once for each scenario and symbology
                        // definition pair the feature manager reports in use, each with that
                        // definition's default color. For pairs (1, 10) and (2, 11) there are two
                        // refreshes, using the default colors under definitions 10 and 11. An
                        // empty array means no refresh.
                        afeaturemanager.GetScenarioSymbologyDefinitionPairsInUse(((IMappingProject)e.Project), out scenarioSymbologyPairs);
                        for (int i = 0; i < scenarioSymbologyPairs.Length; i++)
                        {
                            ElementSymbologyColorCodingDefinitionManager.RefreshColorCoding(e.Project, e.ElementTypeID, e.ElementIds, (IFeatureAnnotationManager)afeaturemanager, manager, GetDefaultColor(e.ElementTypeID, scenarioSymbologyPairs[i].Second), scenarioSymbologyPairs[i].First, scenarioSymbologyPairs[i].Second);
                        }
                    }
                    break;
            }
        }

        public ElementSymbologyManager GetManager(ElementSymbology aelement)
        {
            ElementSymbologyManager returnManager = null;
            // Types are tested in this order and the first match wins. Any other ElementSymbology,
            // or null, gives null.
            if (aelement is ElementSymbologyAnnotationDefinition)
            {
                returnManager = m_ElementSymbologyAnnotationDefinitionManager;
            }
            else if (aelement is ElementSymbologyColorCodingDefinition)
            {
                returnManager = m_ElementSymbologyColorCodingDefinitionManager;
            }
            else if (aelement is ElementSymbologyGroup)
            {
                returnManager = m_ElementSymbologyGroupManager;
            }
            else if (aelement is ElementSymbologyLinkElementType)
            {
                returnManager = m_ElementSymbologyLinkElementTypeManager;
            }
            else if (aelement is ElementSymbologyNodeElementType)
            {
                returnManager = m_ElementSymbologyNodeElementTypeManager;
            }
            else if (aelement is ElementSymbologyPolygonElementType)
            {
                returnManager = m_ElementSymbologyPolygonElementTypeManager;
            }

            return returnManager;
        }

        public int GetDefaultColor(int elementTypeID, int symbologyDefinitionId)
        {
            // Looks up the element type's symbology across the node, link and polygon managers. An
            // unknown type falls back to opaque black.
            ElementSymbologyElementType earlier = GetSymbologyElementTypeForDomainElementType(elementTypeID);

            if (earlier != null)
            {
                // very hacky: Need to set to active so because Element Symbology override names and symbols
                // Used in palette read write
                int oldId = this.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
                // DefaultColor is read while symbologyDefinitionId is active. The finally block
                // restores the previous definition even if the read throws, so callers see the
                // active definition unchanged.
                this.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(symbologyDefinitionId, true);
                try
                {
                    Color color = earlier.DefaultColor;
                    // ToArgb packs alpha, red, green and blue into one 32-bit int, which is the
                    // form the color coding calls in UpdateSymbology take.
                    return color.ToArgb();
                }
                finally
                {
                    this.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(oldId, true);
                }
            }
            else
                return Color.Black.ToArgb();
        }

        public double GetSymbolSizeMultiplier(int elementTypeID, int symbologyDefinitionId)
        {
            // Only link and node symbology carry a symbol size multiplier. Polygon types and
            // unknown element types return the neutral 1.0. For a polygon, the definition is still
            // switched and restored before the method falls through.
            ElementSymbologyElementType elementSymbology = GetSymbologyElementTypeForDomainElementType(elementTypeID);

            if (elementSymbology != null)
            {
                int oldId = this.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
                this.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(symbologyDefinitionId, true);
                try
                {
                    if (elementSymbology is ElementSymbologyLinkElementType)
                    {
                        return ((ElementSymbologyLinkElementType)elementSymbology).SymbolSizeMultiplier;
                    }
                    if (elementSymbology is ElementSymbologyNodeElementType)
                    {
                        return ((ElementSymbologyNodeElementType)elementSymbology).SymbolSizeMultiplier;
                    }
                }
                finally
                {
                    this.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(oldId, true);
                }
            }

            return 1.0;
        }

        public double GetLinkWidthMultiplier(int elementTypeID, int symbologyDefinitionId)
        {
            ElementSymbologyElementType element = GetSymbologyElementTypeForDomainElementType(elementTypeID);

            // Unlike the size multiplier, the active definition is switched only for link types.
            // Nodes, polygons and unknown types return 1.0 at once.
            if (element != null)
            {
                if (element is ElementSymbologyLinkElementType)
                {
                    // very hacky: Need to set to active so because Element Symbology override names and symbols
                    // Used in palette read write
                    int oldId = this.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
                    this.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(symbologyDefinitionId, true);
                    try
                    {
                        return ((ElementSymbologyLinkElementType)element).LineWidthMultiplier;
                    }
                    finally
                    {
                        this.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(oldId, true);
                    }
                }
                else
                    return 1.0;
            }
            else
                return 1.0;
        }
        /// <summary>
        /// Gets the flow arrow on off status.
        /// </summary>
        /// <param name="elementTypeID">The element type ID.</param>
        /// <returns>false if no link or if flowArrows are off. True if the flow arrows are turned on</returns>
        public bool GetFlowArrowOnOffStatus(int elementTypeID, int symbologyDefinitionId)
        {
            // The as-cast yields null for nodes, polygons and unknown types, and all of them
            // report flow arrows as off.
            ElementSymbologyLinkElementType element = GetSymbologyElementTypeForDomainElementType(elementTypeID) as ElementSymbologyLinkElementType;

            if (element != null)
            {
                int oldId = this.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
                this.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(symbologyDefinitionId, true);
                try
                {
                    return element.ShowFlowArrows;
                }
                finally
                {
                    this.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(oldId, true);
                }
            }
            else
                return false;
        }

        public bool GetConnectionDecorationOnOffStatus(int startElementTypeID, int symbologyDefinitionId)
        {
            // Only node types carry this flag. Any other or unknown type returns true, the
            // opposite default from GetFlowArrowOnOffStatus.
            ElementSymbologyNodeElementType element = GetSymbologyElementTypeForDomainElementType(startElementTypeID) as ElementSymbologyNodeElementType;

            if (element != null)
            {
                int oldId = this.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
                this.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(symbologyDefinitionId, true);
                try
                {
                    return element.ShowAttachedLinkDecorations;
                }
                finally
                {
                    this.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(oldId, true);
                }
            }
            else
                return true;
        }

        public bool IsLayerVisible(int elementTypeId, int symbologyDefinitionId)
        {
            // Visibility is the element type's Active flag under the requested definition. Element
            // types without a symbology entry count as visible.
            ElementSymbology element = GetSymbologyElementTypeForDomainElementType(elementTypeId);

            if (element != null)
            {
                int oldId = this.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
                this.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(symbologyDefinitionId, true);
                try
                {
                    return element.Active;
                }
                finally
                {
                    this.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(oldId, true);
                }
            }
            else
                return true;
        }

        public bool IsAnnotationEnabled(int annotationId)
        {
            // Reads the stored definition's Visible flag without switching the active symbology
            // definition. An unknown ID is traced at release level and treated as enabled.
            ElementSymbologyAnnotationDefinition def = ElementSymbologyAnnotationDefinitionManager.ElementAtGivenID(annotationId);

            if (def != null)
                return def.Visible;
            else
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "IsAnnotationEnabled", "AnnotationDefinition " + annotationId + " not found.");
                return true;
            }
        }

        public bool IsAnnotationEnabled(int annotationId, int symbologyDefinitionId)
        {
            // Reads the per-definition annotation data straight from the requested
            // SymbologyDefinition instead of switching the active one. Missing annotation data is
            // traced and counted as enabled, matching the other overload.
            SymbologyDefinition symDef = SymbologyDefinitionsManager.GetSymbologyDefinition(symbologyDefinitionId);
            SymbologyDefinitionAnnotationData annotationData = symDef.GetAnnotationData(annotationId);
            if (annotationData != null)
                return annotationData.Visible;
            else
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "IsAnnotationEnabled", "AnnotationDefinition " + annotationId + " not found.");
                return true;
            }
        }

        public void SetDrawingStyleForAllSymbologyManagers(ApplicationEventChannel applicationEventChannel, int symbologyDefinitionId)
        {
            // Maps each element type ID to its drawing style across node, link and polygon types.
            // Hashtable.Add throws on a repeated key, so an ID present in two managers aborts the
            // call before notification; the finally block still restores the active definition.
            Hashtable ht = new Hashtable();

            // very hacky: Need to set to active so because Element Symbology override names and symbols
            // Used in palette read write
            int oldId = this.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
            this.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(symbologyDefinitionId, true);
            try
            {
                // Styles are read while symbologyDefinitionId is active. The previous definition
                // is restored before listeners are notified.
                foreach (IElementListManagerElement element in ElementSymbologyNodeElementTypeManager.Elements())
                {
                    ElementSymbologyElementType elementSymbology = (ElementSymbologyElementType)element;
                    SymbolStyle drawingStyle = elementSymbology.DisplayStyle;
                    ht.Add(elementSymbology.ElementTypeID, drawingStyle);
                }

                foreach (IElementListManagerElement element in ElementSymbologyLinkElementTypeManager.Elements())
                {
                    ElementSymbologyElementType elementSymbology = (ElementSymbologyElementType)element;
                    SymbolStyle drawingStyle = elementSymbology.DisplayStyle;
                    ht.Add(elementSymbology.ElementTypeID, drawingStyle);
                }

                foreach (IElementListManagerElement element in ElementSymbologyPolygonElementTypeManager.Elements())
                {
                    ElementSymbologyElementType elementSymbology = (ElementSymbologyElementType)element;
                    SymbolStyle drawingStyle = elementSymbology.DisplayStyle;
                    ht.Add(elementSymbology.ElementTypeID, drawingStyle);
                }
            }
            finally
            {
                this.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(oldId, true);
            }

            // Listeners receive the definition ID together with the table, because the styles
            // belong to that definition, which need not be the active one.
            applicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ElementSymbologyChanged, new GenericPair<int, IDictionary>(symbologyDefinitionId, ht));
        }

        /// <summary>
        /// Follows the same flow as the overload above, but assigns one style to every node, link
        /// and polygon element type under the given definition before reporting it. The same
        /// duplicate-ID rule applies.
        /// </summary>
        public void SetDrawingStyleForAllSymbologyManagers(SymbolStyle drawingStyle,
                                                           ApplicationEventChannel applicationEventChannel,
                                                           int symbologyDefinitionId)
        {
            Hashtable ht = new Hashtable();

            // very hacky: Need to set to active so because Element Symbology override names and symbols
            // Used in palette read write
            int oldId = this.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
            this.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(symbologyDefinitionId, true);
            try
            {
                foreach (IElementListManagerElement element in ElementSymbologyNodeElementTypeManager.Elements())
                {
                    ElementSymbologyElementType elementSymbology = (ElementSymbologyElementType)element;
                    // The assignment is made while the requested definition is active, and the
                    // finally block then switches back.
                    elementSymbology.DisplayStyle = drawingStyle;
                    ht.Add(elementSymbology.ElementTypeID, drawingStyle);
                }

                foreach (IElementListManagerElement element in ElementSymbologyLinkElementTypeManager.Elements())
                {
                    ElementSymbologyElementType elementSymbology = (ElementSymbologyElementType)element;
                    elementSymbology.DisplayStyle = drawingStyle;
                    ht.Add(elementSymbology.ElementTypeID, drawingStyle);
                }

                foreach (IElementListManagerElement element in ElementSymbologyPolygonElementTypeManager.Elements())
                {
                    ElementSymbologyElementType elementSymbology = (ElementSymbologyElementType)element;
                    elementSymbology.DisplayStyle = drawingStyle;
                    ht.Add(elementSymbology.ElementTypeID, drawingStyle);
                }
            }
            finally
            {
                this.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(oldId, true);
            }

            applicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ElementSymbologyChanged, new GenericPair<int, IDictionary>(symbologyDefinitionId, ht));
        }

        public void UpdatedPersistedFieldInformation(IDataSourceSchemaUpdateResults schemaUpdateResults)
        {
            // Does nothing without results or when no field changed. Otherwise every annotation
            // definition and every color coding definition is given the results to update itself.
            if (schemaUpdateResults == null || !schemaUpdateResults.HasFieldChanges)
                return;

            for (int i = 0; i < ElementSymbologyAnnotationDefinitionManager.Count; i++)
            {
                ElementSymbologyAnnotationDefinition definition = (ElementSymbologyAnnotationDefinition)ElementSymbologyAnnotationDefinitionManager.ElementAt(i);
                definition.UpdatedPersistedFieldInformation(schemaUpdateResults);
            }
            for (int i = 0; i < ElementSymbologyColorCodingDefinitionManager.Count; i++)
            {
                ElementSymbologyColorCodingDefinition definition = (ElementSymbologyColorCodingDefinition)ElementSymbologyColorCodingDefinitionManager.ElementAt(i);
                definition.UpdatedPersistedFieldInformation(schemaUpdateResults);
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Each manager property returns the current instance. Clear and ResetDefaults replace
        /// these instances, so a reference kept from before those calls points to the replaced
        /// object.
        /// </summary>
        public ElementSymbologyGroupManager ElementSymbologyGroupManager
        {
            get
            {
                return m_ElementSymbologyGroupManager;
            }
        }

        public ElementSymbologyNodeElementTypeManager ElementSymbologyNodeElementTypeManager
        {
            get
            {
                return m_ElementSymbologyNodeElementTypeManager;
            }
        }

        public ElementSymbologyLinkElementTypeManager ElementSymbologyLinkElementTypeManager
        {
            get
            {
                return m_ElementSymbologyLinkElementTypeManager;
            }
        }

        public ElementSymbologyPolygonElementTypeManager ElementSymbologyPolygonElementTypeManager
        {
            get
            {
                return m_ElementSymbologyPolygonElementTypeManager;
            }
        }

        public ElementSymbologyAnnotationDefinitionManager ElementSymbologyAnnotationDefinitionManager
        {
            get
            {
                return m_ElementSymbologyAnnotationDefinitionManager;
            }
        }

        public ElementSymbologyColorCodingDefinitionManager ElementSymbologyColorCodingDefinitionManager
        {
            get
            {
                return m_ElementSymbologyColorCodingDefinitionManager;
            }
        }

        public SymbologyDefinitionsManager SymbologyDefinitionsManager
        {
            get { return m_SymbologyDefinitionsManager; }
        }

        /// <summary>
        /// This list is ordered by the display order in the Theming Palette.  When an element symbology is added or removed
        /// through an AddElementSymbolyCommand or an RemoveElementSymbolyCommand this list will be refreshed.
        /// </summary>
        /// <returns>A list of only the root elements ordered by the display order in the editor started by the application manager menu</returns>
        public IList<ElementSymbologyElementType> OrderedRootElements
        {
            get
            {
                // Created empty on first access, after which the same instance is returned every
                // time, so callers fill and reorder it in place.
                if (m_rootElements == null)
                {
                    m_rootElements = new List<ElementSymbologyElementType>();
                }

                return m_rootElements;
            }
        }

        #endregion

        #region Protected

        /// <summary>
        /// News the symbology definitions manager.
        /// </summary>
        /// <returns></returns>
        protected virtual SymbologyDefinitionsManager NewSymbologyDefinitionsManager()
        {
            // These virtual factories let a subclass supply its own managers. This one uses the
            // model and project given to the constructor. The other five read
            // SymbologyDefinitionsManager, so they depend on this one having run first.
            return new SymbologyDefinitionsManager(MappingApplicationModel, MappingProject);
        }

        /// <summary>
        /// News the element symbology group manager.
        /// </summary>
        /// <returns></returns>
        protected virtual ElementSymbologyGroupManager NewElementSymbologyGroupManager()
        {
            // Every element manager is built with the same first argument, 10, and the shared
            // definitions manager.
            return new ElementSymbologyGroupManager(10, SymbologyDefinitionsManager);
        }

        /// <summary>
        /// News the element symbology node element type manager.
        /// </summary>
        /// <returns></returns>
        protected virtual ElementSymbologyNodeElementTypeManager NewElementSymbologyNodeElementTypeManager()
        {
            return new ElementSymbologyNodeElementTypeManager(10, SymbologyDefinitionsManager);
        }

        /// <summary>
        /// News the element symbology link element type manager.
        /// </summary>
        /// <returns></returns>
        protected virtual ElementSymbologyLinkElementTypeManager NewElementSymbologyLinkElementTypeManager()
        {
            return new ElementSymbologyLinkElementTypeManager(10, SymbologyDefinitionsManager);
        }

        /// <summary>
        /// News the element symbology polygon element type manager.
        /// </summary>
        /// <returns></returns>
        protected virtual ElementSymbologyPolygonElementTypeManager NewElementSymbologyPolygonElementTypeManager()
        {
            return new ElementSymbologyPolygonElementTypeManager(10, SymbologyDefinitionsManager);
        }

        /// <summary>
        /// News the element symbology annotation definition manager.
        /// </summary>
        /// <returns></returns>
        protected virtual ElementSymbologyAnnotationDefinitionManager NewElementSymbologyAnnotationDefinitionManager()
        {
            return new ElementSymbologyAnnotationDefinitionManager(10, SymbologyDefinitionsManager);
        }

        /// <summary>
        /// News the element symbology color coding definition manager.
        /// </summary>
        /// <returns></returns>
        protected virtual ElementSymbologyColorCodingDefinitionManager NewElementSymbologyColorCodingDefinitionManager()
        {
            return new ElementSymbologyColorCodingDefinitionManager(10, SymbologyDefinitionsManager);
        }

        /// <summary>
        /// Gets the mapping application model.
        /// </summary>
        /// <value>The mapping application model.</value>
        protected IMappingApplicationModel MappingApplicationModel
        {
            get { return m_mappingApplicationModel; }
        }

        /// <summary>
        /// Gets the mapping project.
        /// </summary>
        /// <value>The mapping project.</value>
        protected IMappingProject MappingProject
        {
            get { return m_mappingProject; }
        }

        #endregion

        #region Private Methods

        private void AdjustAttributeList(IDomainElementManager manager,
                                         HmIDCollection attributeIDs)
        {
            // Widens the changed attribute IDs in place. Supported fields are scanned in order,
            // and each field already in the list may add related IDs. Because additions go into
            // the same list, a field added here and met later in the scan is processed as well.
            FieldCollection supportedFields = manager.SupportedFields();
            foreach (IField field in supportedFields)
            {
                if (attributeIDs.Contains(field.Id))
                {
                    // potentially make sure the appropriate counts are notified of change
                    if (field is ICollectionField && field is IDomainElementField)
                    {
                        IField countField = manager.DomainElementField(field.Name + "Count", ((IDomainElementField)field).AlternativeType.Name);
                        attributeIDs.Add(countField.Id);
                    }
                    // Also pulls in fields that depend on this field's value, through the
                    // GetDependentFields overloads below.
                    GetDependentFields(manager, field, attributeIDs);
                }
            }

            // For polylines, a geometry change also marks the scaled-length geometry field. Where
            // the library defines a unified length field for this element type, that field is
            // marked too. Example: the changed IDs {geometry} become {geometry, scaled length,
            // length}.
            if (manager.DomainElementType().DomainElementShapeType() == DomainElementShapeType.Polyline)
            {
                IField geometryField;
                geometryField = manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                if (attributeIDs.Contains(geometryField.Id))
                {
                    // Add the Scaled Geometry as well
                    IField scaledgeometryField = manager.DomainElementField("HMIGeometryScaledLength", "HmiDataSetGeometry");
                    attributeIDs.Add(scaledgeometryField.Id);

                    IField lengthField = StandardFieldNameLibrary.GetUnifiedLengthField(manager.DomainElementType().Id, manager.DomainDataSet);

                    if (lengthField != null)
                        attributeIDs.Add(lengthField.Id);
                }
            }

            // Polygons get the scaled-area geometry field added in the same way. Other shape types
            // get neither addition.
            if (manager.DomainElementType().DomainElementShapeType() == DomainElementShapeType.Polygon)
            {
                IField geometryField;
                geometryField = manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                if (attributeIDs.Contains(geometryField.Id))
                {
                    // Add the Scaled Geometry as well
                    IField scaledgeometryField = manager.DomainElementField("HMIGeometryScaledArea", "HmiDataSetGeometry");
                    attributeIDs.Add(scaledgeometryField.Id);
                }
            }
        }

        private void GetDependentFields(IDomainElementManager manager, IField field, HmIDCollection attributeIDs)
        {
            // Only domain fields are expanded. The field type is cast to IFieldTypeUI, so a domain
            // field whose type lacks that interface makes the cast throw.
            if (field is IDomainField)
            {
                IDomainField df = (IDomainField)field;
                IFieldTypeUI ftui = (IFieldTypeUI)df.FieldType;

                // An enumerated field whose type asks for dependents to refresh contributes every
                // field supported by any of its members.
                if ((field is IEnumeratedField) && ftui.GetRefreshDependentsOnChange())
                {
                    GetDependentFields((IEnumeratedField)df, attributeIDs);
                }
                // apparently inferred and calculated fields use a shared enumerated field for value instead of their own (which...seems redundant)
                // but still we need to grab the dependent fields, I think that this redundant object manages just the dependent fields
                else if (ftui.IsSharedEnumeratedMemberField)
                {
                    // A shared-member field is represented by the first shared member's parent
                    // field type. Its ID is added once, and only if that type asks for dependents
                    // to refresh. The code reads members[0], so it needs at least one member.
                    IEnumeratedTypeMember[] members = ftui.GetSharedEnumeratedMembers();

                    if (((IFieldTypeUI)members[0].ParentFieldType).GetRefreshDependentsOnChange() && !attributeIDs.Contains(members[0].ParentFieldType.Id))
                        attributeIDs.Add(members[0].ParentFieldType.Id);
                }
            }
        }

        private void GetDependentFields(IEnumeratedField enumeratedField, HmIDCollection attributeIDs)
        {
            // Collects the IDs of all fields supported by each member and skips IDs already
            // listed, so members that share fields add no duplicates.
            foreach (IEnumeratedMember member in enumeratedField.GetEnumeratedMembers())
            {
                FieldCollection supportedFields = member.SupportedFields();
                for (int i = 0; i < supportedFields.Count; i++)
                {
                    if (!attributeIDs.Contains(supportedFields[i].Id))
                        attributeIDs.Add(supportedFields[i].Id);
                }
            }
        }

        /// <summary>
        /// Searches linearly in node, link, then polygon order. The first element type with a
        /// matching ID wins, and null means no manager holds it. Every per-element-type query above
        /// depends on this lookup.
        /// </summary>
        public ElementSymbologyElementType GetSymbologyElementTypeForDomainElementType(int elementTypeID)
        {
            /* Using a dictionary looked like a bust here because we can not reference one manager over
             * another becuase of references (group manager has an element symbology manager by
             * definition.
             * 
             * (not that long to iterate over here, but could probably be quicker using a if statement
             * and maybe a dictionary, but the for is pretty quick here.
             * 
             * */
            ElementSymbologyElementTypeManager listManager = ElementSymbologyNodeElementTypeManager;
            for (int i = 0; i < listManager.Count; i++)
            {
                // Each loop casts to its manager's concrete element type, so a manager holding any
                // other type would make the cast throw.
                ElementSymbologyElementType type = (ElementSymbologyNodeElementType)listManager.ElementAt(i);
                if (type.ElementTypeID == elementTypeID)
                {
                    return type;
                }
            }

            listManager = ElementSymbologyLinkElementTypeManager;
            for (int i = 0; i < listManager.Count; i++)
            {
                ElementSymbologyElementType type = (ElementSymbologyLinkElementType)listManager.ElementAt(i);
                if (type.ElementTypeID == elementTypeID)
                {
                    return type;
                }
            }

            listManager = ElementSymbologyPolygonElementTypeManager;
            for (int i = 0; i < listManager.Count; i++)
            {
                ElementSymbologyElementType type = (ElementSymbologyPolygonElementType)listManager.ElementAt(i);
                if (type.ElementTypeID == elementTypeID)
                {
                    return type;
                }
            }

            return null;
        }

        /// <summary>
        /// Called from Read only for streams of version 3 or older. Removes groups whose parent
        /// group no longer exists, every group beneath them, and then every annotation or color
        /// coding whose parent group is gone.
        /// </summary>
        private void RemoveAnyChildElementSymbologyThatNoLongerHasAParent()
        {
            // link each existing parent group to its child groups
            Dictionary<int, List<int>> parentToChildGroups = new Dictionary<int, List<int>>();
            // Maps each existing parent group to its child groups, leaving out groups whose parent
            // is missing. As a result, a group's parent is a key exactly when that parent still
            // exists.
            foreach (ElementSymbologyGroup group in ElementSymbologyGroupManager.Elements())
            {
                if (group.ParentElementType == (int)ElementSymbologyTreeNodeType.Group && ElementSymbologyGroupManager.ElementIDs.Contains(group.ParentElementID))
                {
                    if (!parentToChildGroups.ContainsKey(group.ParentElementID))
                        parentToChildGroups.Add(group.ParentElementID, new List<int>());

                    parentToChildGroups[group.ParentElementID].Add(group.ID);
                }
            }

            // collect the groups whose parent is gone, together with all their descendants
            List<int> orphanedGroupIds = new List<int>();
            foreach (ElementSymbologyGroup group in ElementSymbologyGroupManager.Elements())
            {
                // A missing key therefore means a missing parent. Each such group starts a
                // depth-first walk that collects it and every group beneath it through the map.
                // Example: group 4 has lost its parent, and 5 then 6 sit under it; the walk
                // collects 4, then 6, then 5.
                if (group.ParentElementType == (int)ElementSymbologyTreeNodeType.Group && !parentToChildGroups.ContainsKey(group.ParentElementID))
                {
                    Stack<int> pending = new Stack<int>();
                    pending.Push(group.ID);
                    while (pending.Count > 0)
                    {
                        int currentGroupId = pending.Pop();
                        List<int> childGroupIds;
                        if (parentToChildGroups.TryGetValue(currentGroupId, out childGroupIds))
                        {
                            foreach (int childGroupId in childGroupIds)
                            {
                                pending.Push(childGroupId);
                            }
                        }
                        orphanedGroupIds.Add(currentGroupId);
                    }
                }
            }

            // Deleting from the last index down keeps the indexes still to be visited valid.
            for (int i = ElementSymbologyGroupManager.Count - 1; i >= 0; i--)
            {
                int groupId = ElementSymbologyGroupManager.Elements()[i].ID;
                if (orphanedGroupIds.Contains(groupId))
                {
                    orphanedGroupIds.Remove(groupId);
                    ElementSymbologyGroupManager.Delete(i);
                }
            }

            // Runs after the group deletions, so the ElementIDs check also catches annotations
            // that sat under a group deleted above.
            for (int i = ElementSymbologyAnnotationDefinitionManager.Count - 1; i >= 0; i--)
            {
                ElementSymbologyAnnotationDefinition annotation = (ElementSymbologyAnnotationDefinition)ElementSymbologyAnnotationDefinitionManager.ElementAt(i);
                if (annotation.ParentElementType == (int)ElementSymbologyTreeNodeType.Group && !ElementSymbologyGroupManager.ElementIDs.Contains(annotation.ParentElementID))
                    ElementSymbologyAnnotationDefinitionManager.Delete(i);
            }

            // Same rule for color coding definitions, which likewise run after the group
            // deletions.
            for (int i = ElementSymbologyColorCodingDefinitionManager.Count - 1; i >= 0; i--)
            {
                ElementSymbologyColorCodingDefinition coding = (ElementSymbologyColorCodingDefinition)ElementSymbologyColorCodingDefinitionManager.ElementAt(i);
                if (coding.ParentElementType == (int)ElementSymbologyTreeNodeType.Group && !ElementSymbologyGroupManager.ElementIDs.Contains(coding.ParentElementID))
                    ElementSymbologyColorCodingDefinitionManager.Delete(i);
            }
        }

        #endregion

        #region IStorageElement Members

        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public int Id
        {
            get { return m_intStorageID; }
        }

        /// <summary>
        /// Gets a value indicating whether [lazy read].
        /// </summary>
        /// <value><c>true</c> if [lazy read]; otherwise, <c>false</c>.</value>
        public bool LazyRead
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            // Fixed name reported to the storage layer for this element.
            get { return "ElementSymbologyManager"; }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public int Version
        {
            // Current format version for what Write produces. Read branches on the version it
            // receives: streams older than 3 have no symbology definitions block, and version 3 or
            // lower also triggers the orphan cleanup.
            get { return 5; }
        }

        /// <summary>
        /// Posts the read.
        /// </summary>
        public void PostRead()
        {
        }

        /// <summary>
        /// Reads the specified astream.
        /// </summary>
        /// <param name="astream">The astream.</param>
        /// <param name="aiVersion">The version.</param>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            // Each manager reads its own block and immediately runs its PostRead, in exactly the
            // order Write uses. Changing either sequence would misalign the stream.
            ElementSymbologyGroupManager.Read(astream, aiVersion);
            ElementSymbologyGroupManager.PostRead();

            ElementSymbologyNodeElementTypeManager.Read(astream, aiVersion);
            ElementSymbologyNodeElementTypeManager.PostRead();

            ElementSymbologyLinkElementTypeManager.Read(astream, aiVersion);
            ElementSymbologyLinkElementTypeManager.PostRead();

            ElementSymbologyPolygonElementTypeManager.Read(astream, aiVersion);
            ElementSymbologyPolygonElementTypeManager.PostRead();

            ElementSymbologyAnnotationDefinitionManager.Read(astream, aiVersion);
            ElementSymbologyAnnotationDefinitionManager.PostRead();

            ElementSymbologyColorCodingDefinitionManager.Read(astream, aiVersion);
            ElementSymbologyColorCodingDefinitionManager.PostRead();

            // Symbology definitions are read only from version 3 on. For older data, the
            // definitions manager is left as it was before the call.
            if (aiVersion >= 3)
                this.SymbologyDefinitionsManager.Read(astream, aiVersion);

            if (aiVersion <= 3)  //remove the dangling element symbology objects
                RemoveAnyChildElementSymbologyThatNoLongerHasAParent();

        }

        /// <summary>
        /// Writes the specified astream.
        /// </summary>
        /// <param name="astream">The astream.</param>
        public void Write(IStorageWriteStream astream)
        {
            // The write order must match Read. The definitions manager is always written last, so
            // the output always has the full current layout.
            ElementSymbologyGroupManager.Write(astream);
            ElementSymbologyNodeElementTypeManager.Write(astream);
            ElementSymbologyLinkElementTypeManager.Write(astream);
            ElementSymbologyPolygonElementTypeManager.Write(astream);
            ElementSymbologyAnnotationDefinitionManager.Write(astream);
            ElementSymbologyColorCodingDefinitionManager.Write(astream);

            this.SymbologyDefinitionsManager.Write(astream);
        }
        #endregion IStorageElement Members

        #region Group Methods
        /// <summary>
        /// Gets all the descendants of a symbology group
        /// These are returned in such a way that no child will have an index smaller than its parent.
        /// </summary>
        /// <param name="groupId">id of the group</param>
        /// <returns>a list of all descendants of the current group</returns>
        public List<ElementSymbologyChild> GetAllDescendantsOfGroup(int groupId)
        {
            // The group itself is not in the result, only its descendants.
            List<ElementSymbologyChild> children = new List<ElementSymbologyChild>();

            //setup a collection of all the groups to their children
            Dictionary<int, List<ElementSymbologyChild>> parentToChildren = new Dictionary<int, List<ElementSymbologyChild>>();
            // Every group gets an entry first, so children can be linked in the later passes
            // whatever the element order. A child whose parent group ID is not a known group makes
            // the indexer throw KeyNotFoundException, and an unknown groupId does the same in the
            // walk below.
            foreach (ElementSymbologyGroup group in ElementSymbologyGroupManager.Elements())
            {
                parentToChildren.Add(group.ID, new List<ElementSymbologyChild>());
            }

            //setup a quick way to get the children of each group
            foreach (ElementSymbologyGroup group in ElementSymbologyGroupManager.Elements())
            {
                if (group.ParentElementType == (int)ElementSymbologyTreeNodeType.Group)
                {
                    //link to children
                    parentToChildren[group.ParentElementID].Add(group);
                }
            }
            // Within each group's list, child groups come first, then annotations, then color
            // codings, following the order of these passes.
            foreach (ElementSymbologyAnnotationDefinition annotation in ElementSymbologyAnnotationDefinitionManager.Elements())
            {
                if (annotation.ParentElementType == (int)ElementSymbologyTreeNodeType.Group)
                {
                    //link to children
                    parentToChildren[annotation.ParentElementID].Add(annotation);
                }
            }
            foreach (ElementSymbologyColorCodingDefinition coding in ElementSymbologyColorCodingDefinitionManager.Elements())
            {
                if (coding.ParentElementType == (int)ElementSymbologyTreeNodeType.Group)
                {
                    //link to children
                    parentToChildren[coding.ParentElementID].Add(coding);
                }
            }

            //DFS
            System.Collections.Generic.Stack<int> S = new Stack<int>();
            // Depth-first walk over groups only. Each popped group pushes its child groups and
            // appends its full child list, so before the reverse every item comes after its parent
            // group.
            S.Push(groupId);
            while (S.Count > 0)
            {
                int curGroupId = S.Pop();
                List<ElementSymbologyChild> curChildren = parentToChildren[curGroupId];
                foreach (ElementSymbologyChild child in curChildren)
                {
                    if (child is ElementSymbologyGroup)
                    {
                        S.Push(child.ID);
                    }
                }

                children.AddRange(curChildren);
            }

            // Reversing puts every descendant ahead of its ancestors. Example: group 1 holds group
            // 2 and annotation A, and group 2 holds color coding C. The walk yields [2, A, C], and
            // the result is [C, A, 2].
            children.Reverse();

            return children;
        }
        #endregion

    }
}
