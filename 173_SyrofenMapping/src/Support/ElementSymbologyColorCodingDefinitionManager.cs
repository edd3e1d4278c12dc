/*
 * Computes per-element colors and symbol sizes for map features from a list of color-coding
 * definitions, then pushes them to a feature manager. A refresh sorts the definitions by Order.
 * Each definition then fetches field values for its element type and scenario and matches them
 * against its color mappings. A table shared across the definitions records whether each element
 * is already colored, sized or both, so earlier definitions take precedence over later ones. The
 * resulting color and size arrays line up with the refreshed element ID list and are written
 * through the feature manager inside an update bracket. The manager also hands out legend IDs,
 * forwards legend removal to a registered delegate, and reads and writes its definitions as XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;

namespace Syrofen.Mapping.Support {

      /// <summary>
      /// Holds ElementSymbologyColorCodingDefinition elements and turns them into color and size
      /// attributes for features, on top of the base symbology definition manager.
      /// </summary>
      public class ElementSymbologyColorCodingDefinitionManager : ElementSymbologyDefinitionManager {  
    
            #region Fields (5)
            /// <summary>
            /// Callback invoked by RemoveColorCodingLegend with the definition that owns the
            /// legend; while it is unset, removal requests are ignored.
            /// </summary>
            private GenericOneParameterEventHandler<ElementSymbologyColorCodingDefinition> m_removeColorCodingLegendDelegate;
            /// <summary>
            /// Size written for every element that no definition sizes, and for null or NaN values
            /// in the above-range case; mapped sizes are never below 1, so 0 marks "not sized".
            /// </summary>
            private const double DEFAULT_SIZE = 0;
            /// <summary>
            /// Flag value stored in the used-ID table when an element has received its color; added
            /// to SIZE_MAP_ENUM_CODE, it gives 3 for an element that is both colored and sized.
            /// </summary>
            private const int COLOR_MAP_ENUM_CODE = 1;
            /// <summary>
            /// Flag value for an element that has received its size; kept distinct from
            /// COLOR_MAP_ENUM_CODE so that the sum 3 identifies both.
            /// </summary>
            private const int SIZE_MAP_ENUM_CODE = 2;
            /// <summary>
            /// Next legend ID to hand out, starting at 1; it is persisted by Write and restored by
            /// Read, so IDs keep increasing across saves.
            /// </summary>
            private int m_nextColorCodingLegendId = 1;
            #endregion //Fields

            #region Constructors (1) 

            public ElementSymbologyColorCodingDefinitionManager(int capacity,
                                                                SymbologyDefinitionsManager symbologyDefinitionsManager)
                  : base(capacity, symbologyDefinitionsManager) {
            }

            #endregion //Constructors
    
            #region Methods (27) 

                  // Public Methods (12) 

                  public virtual void RefreshTimeVariantColorCoding(IFeatureManager featureManager,
                                                                    IDomainApplicationModel applicationModel,
                                                                    ElementSymbologyManagerCollection managerCollection) {
                        // The project is cast here but not passed on; the per-definition overload
                        // resolves it again.
                        var project = (IDomainProject)applicationModel.ProjectManager.CurrentProject;

                        // Each definition is refreshed separately. Because RefreshColorCoding
                        // stacks all definitions of an element type, two time-variant definitions
                        // on the same type refresh that type twice.
                        for (int i = 0; i < Count; i++) {
                              // The cast assumes every element in this manager is a color-coding
                              // definition, which NewElement guarantees for elements created here.
                              var colorCodingDefinition = (ElementSymbologyColorCodingDefinition)ElementAt(i);
                              RefreshTimeVariantColorCoding(colorCodingDefinition, featureManager, applicationModel, managerCollection);
                        }
                  }

                  /// <summary>
                  /// Recolors the features of one definition's element type after a time step
                  /// change. It does this only for an active definition on a time-variant result
                  /// field, and once for each scenario and symbology definition pair that the
                  /// feature manager reports as in use.
                  /// </summary>
                  public virtual void RefreshTimeVariantColorCoding(ElementSymbologyColorCodingDefinition acolorCodingDefinition,
                                                                    IFeatureManager featureManager,
                                                                    IDomainApplicationModel applicationModel, 
                                                                    ElementSymbologyManagerCollection managerCollection){
                        var project = (IDomainProject)applicationModel.ProjectManager.CurrentProject;
                        // Inactive definitions contribute nothing to a refresh, so skipping them
                        // avoids a full recompute.
                        if(!acolorCodingDefinition.Active) {
                              return;
                        }
                        IDomainElementManager domainElementManager = project.DomainDataSet.DomainElementManager(acolorCodingDefinition.ElementTypeID);
                        var field = FieldAt(acolorCodingDefinition.FieldName, domainElementManager);

                        // Non-result and non-time-variant fields do not change with the time step,
                        // so their coloring is left as it is.
                        if (!(field is IResultTimeVariantField)) {
                              return;
                        }

                        GenericPair<int, int>[] scenarioSymbologyDefinitionPairsInUse;
                        // Each pair carries a scenario ID as First and a symbology definition ID
                        // as Second; features are kept per pair, so each needs its own refresh.
                        featureManager.GetScenarioSymbologyDefinitionPairsInUse((IMappingProject)project, out scenarioSymbologyDefinitionPairsInUse);

                        for (int i = 0; i < scenarioSymbologyDefinitionPairsInUse.Length; i++) {
                              // The default color is looked up per symbology definition, so the
                              // same element type can fall back to different colors in different
                              // symbology definitions.
                              RefreshColorCoding(project,
                                                  acolorCodingDefinition.ElementTypeID,
                                                  featureManager,
                                                  domainElementManager,
                                                  managerCollection.GetDefaultColor(acolorCodingDefinition.ElementTypeID,
                                                                                    scenarioSymbologyDefinitionPairsInUse[i].Second),
                                                  scenarioSymbologyDefinitionPairsInUse[i].First,
                                                  scenarioSymbologyDefinitionPairsInUse[i].Second);
                        }
                  }

                  /// <summary>
                  /// Recolors element types whose active definitions use non-time-variant result
                  /// fields, for every scenario and symbology definition pair in use. Unlike the
                  /// time-variant path, the pairs are fetched once before the loop.
                  /// </summary>
                  public virtual void RefreshNonTimeVariantResultsColorCoding(IFeatureManager featureManager,
                                                                              IDomainApplicationModel applicationModel,
                                                                              ElementSymbologyManagerCollection managerCollection) {

                        var project = (IMappingProject)applicationModel.ProjectManager.CurrentProject;
                        GenericPair<int, int>[] scenarioSymbologyDefinitionPairsInUse;
                        featureManager.GetScenarioSymbologyDefinitionPairsInUse(project, out scenarioSymbologyDefinitionPairsInUse);

                        for (int i = 0; i < Count; i++) {
                              var colorCodingDefinition = (ElementSymbologyColorCodingDefinition)ElementAt(i);
                              if (colorCodingDefinition.Active) {
                                    // The element manager is fetched before the existence test
                                    // below, but it is only used once the element type is
                                    // confirmed to exist in the data set type.
                                    IDomainElementManager domainElementManager = project.DomainDataSet.DomainElementManager(colorCodingDefinition.ElementTypeID);

                                    // Guards against definitions whose element type is absent from
                                    // the current data set type, so FieldAt is never asked about a
                                    // missing type.
                                    if (project.DomainDataSet.DomainDataSetType().DomainElementTypeExists(colorCodingDefinition.ElementTypeID)) {
                                          var field = FieldAt(colorCodingDefinition.FieldName, domainElementManager);

                                          // Input fields and time-variant results are excluded;
                                          // time-variant results are handled by
                                          // RefreshTimeVariantColorCoding.
                                          if (field is IResultField && !(field is IResultTimeVariantField)) {
                                                for (int j = 0; j < scenarioSymbologyDefinitionPairsInUse.Length; j++) {
                                                      // Like the time-variant path, this refreshes every
                                                      // definition of the element type, not only the one
                                                      // that matched here.
                                                      RefreshColorCoding(project,
                                                          colorCodingDefinition.ElementTypeID,
                                                          featureManager,
                                                          domainElementManager,
                                                          managerCollection.GetDefaultColor(colorCodingDefinition.ElementTypeID,
                                                                                            scenarioSymbologyDefinitionPairsInUse[j].Second),
                                                          scenarioSymbologyDefinitionPairsInUse[j].First,
                                                          scenarioSymbologyDefinitionPairsInUse[j].Second);
                                                }
                                          }
                                    }
                              }
                        }
                  }

                  /// <summary>
                  /// Core refresh: computes a color and size for each target element and writes
                  /// them to the features of one scenario and symbology definition. When elementIDs
                  /// is null, every element of the manager is the target; otherwise only the listed
                  /// IDs are, which lets AddColorCoding update just the new elements.
                  /// </summary>
                  public virtual void RefreshColorCoding(IDomainProject project,
                                                          int elementTypeID,
                                                          HmIDCollection elementIDs,
                                                          IFeatureManager featureManager,
                                                          IDomainElementManager domainElementManager,
                                                          int defaultColor,
                                                          int scenarioId,
                                                          int symbologyDefinitionId) {
                        TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "RefreshColorCoding", "Element type: " + elementTypeID);

                        // Nothing to do when no explicit IDs are given and the element type has no
                        // elements.
                        if (elementIDs == null && domainElementManager.Count <= 0) {
                              return;
                        }

                        IList definitionsSorted = GetColorCodingDefinitionsSorted();
                        // A null elementIDs falls back to every element ID of the manager. Array
                        // positions below follow this list's order, which is the order the feature
                        // update receives.
                        var selectedElementIds = elementIDs ?? domainElementManager.ElementIDs();

                        int selectedElementsCount = selectedElementIds.Count;
                        if (selectedElementsCount <= 0) {
                              return;
                        }
                        // Elements that no definition maps keep defaultColor and DEFAULT_SIZE. For
                        // example, with 3 elements, colors start as {d,d,d} and sizes as {0,0,0}.
                        var colors = new int[selectedElementsCount];
                        var sizes = new double[selectedElementsCount];
                        for (int i = 0; i < colors.Length; i++) {
                              colors[i] = defaultColor;
                              sizes[i] = DEFAULT_SIZE;
                        }

                        // Used as a table capacity and as the threshold for
                        // HasAllElementsSelected. It is 0 when the manager holds no definitions,
                        // in which case the loop below does nothing.
                        int domainElementsCount = Count > 0 ? domainElementManager.Count : 0;
                        IHmIDToObjectDictionary selectedElementsIndex = null;
                        if (selectedElementIds != null) {
                              // Maps each element ID to its array slot. For example, IDs {40, 12,
                              // 77} give 40→0, 12→1, 77→2, so field values arriving in any order
                              // land in the right slot.
                              selectedElementsIndex = new HmIDToObjectHashtable(selectedElementsCount);
                              for (int i = 0; i < selectedElementsCount; i++) {
                                    selectedElementsIndex[selectedElementIds[i]] = i;
                              }
                        }
                        else {
                              selectedElementsIndex = new HmIDToObjectHashtable(domainElementsCount);
                        }

                        int definitionCount = Count;
                        // Caches field values by field ID during this one refresh, so several
                        // unrestricted definitions on the same field fetch the values only once.
                        var fieldIdToValuesMap = new Dictionary<int, IDictionary>(definitionCount);
                        // Shared by all stacked definitions: records per element ID whether it
                        // already has a color (1), a size (2) or both (3). A later definition
                        // never overrides what an earlier one set.
                        IHmIDToObjectDictionary usedIDs = new HmIDToObjectHashtable(domainElementsCount);
                        int oldSymbologyDefinitionId = SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
                        // The given symbology definition is made active while definitions are
                        // stacked. The finally block restores the previous one even if stacking
                        // throws.
                        SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(symbologyDefinitionId, true);
                        try {
                              // Definitions run in ascending Order, and because of the used-ID
                              // table the lowest Order wins. Definitions of other element types or
                              // inactive ones return early inside StackDefinition.
                              for (int i = 0; i < definitionsSorted.Count; i++) {
                                    var colorCodingDefinition = (ElementSymbologyColorCodingDefinition)definitionsSorted[i];
                                    StackDefinition(project, scenarioId, colorCodingDefinition, elementIDs,
                                        domainElementManager, selectedElementsIndex, fieldIdToValuesMap, usedIDs, colors, sizes,
                                        defaultColor, elementTypeID, domainElementsCount, selectedElementsCount);
                              }
                        }
                        finally {
                              SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(oldSymbologyDefinitionId, true);
                        }
                        // Opens an update bracket only if none is already active. A caller that
                        // already holds one keeps control of when the bracket is ended.
                        bool transactioncloseProjectNeeded = !featureManager.IsUpdateFeaturesActive();
                        if (transactioncloseProjectNeeded) {
                              featureManager.BeginUpdateFeatures(project);
                        }

                        try {
                              // Colors and sizes are written together for the same ID list,
                              // position by position.
                              featureManager.UpdateFeaturesAttributes(project,
                                  scenarioId, symbologyDefinitionId, elementTypeID, selectedElementIds, colors, sizes);

                        }
                        finally {
                              if (transactioncloseProjectNeeded) {
                                    // Ends the bracket this method opened, even if the attribute
                                    // update throws.
                                    featureManager.EndUpdateFeatures(project, true);
                              }
                        }
                  }

                  /// <summary>
                  /// Refreshes every element of the type: passing null IDs makes the core overload
                  /// use all element IDs of the domain element manager.
                  /// </summary>
                  public virtual void RefreshColorCoding(IDomainProject project,
                                                          int elementTypeID,
                                                          IFeatureManager featureManager,
                                                          IDomainElementManager domainElementManager,
                                                          int defaultColor,
                                                          int scenarioId,
                                                          int symbologyDefinitionId) {
                        RefreshColorCoding(project, elementTypeID, null, featureManager, domainElementManager, defaultColor, scenarioId, symbologyDefinitionId);
                  }


                  /// <summary>
                  /// Resets only the colors of the listed elements to defaultColor; sizes are not
                  /// touched. A null list does nothing.
                  /// </summary>
                  public virtual void RefreshColorCodingToDefault(IDomainProject project,
                                                                  int elementTypeID,
                                                                  HmIDCollection elementIds,
                                                                  IFeatureAnnotationManager featureManager,
                                                                  IDomainElementManager domainElementManager,
                                                                  int defaultColor,
                                                                  int scenarioId,
                                                                  int symbologyDefinitionId) {
                        if (elementIds == null) {
                              return;
                        }

                        var colors = new int[elementIds.Count];
                        for (int i = 0; i < colors.Length; i++) {
                              colors[i] = defaultColor;
                        }
                        // The element type ID is taken from the domain element manager rather than
                        // from the elementTypeID argument.
                        featureManager.UpdateFeaturesColor(project, scenarioId, symbologyDefinitionId, domainElementManager.DomainElementType().Id, elementIds, colors);
                  }

                  /// <summary>
                  /// Incorporates newly added elements. They are appended to every same-type
                  /// definition that keeps an explicit ID list, and then only those elements are
                  /// recolored for the active scenario and active symbology definition.
                  /// </summary>
                  public virtual void AddColorCoding(IDomainProject project,
                                                      int elementTypeID,
                                                      HmIDCollection elementIds,
                                                      IFeatureAnnotationManager featureManager,
                                                      IDomainElementManager domainElementManager,
                                                      int defaultColor) {
                        ElementSymbologyColorCodingDefinition colorCodingDefinition = null;

                        for (int i = 0; i < Count; i++) {
                              colorCodingDefinition = (ElementSymbologyColorCodingDefinition)ElementAt(i);
                              // Only definitions with a negative SelectionSet and a non-null list
                              // are extended. Definitions with a positive SelectionSet rebuild
                              // their list from the selection set on each refresh, and a null list
                              // already covers all elements.
                              if (colorCodingDefinition.SelectionSet < 0 &&
                                    colorCodingDefinition.SelectedElementIDs != null) {
                                    if (colorCodingDefinition.ElementTypeID == elementTypeID) {
                                          colorCodingDefinition.SelectedElementIDs.AddRange(elementIds);
                                    }
                              }
                        }

                        // Passing elementIds limits the refresh to the new elements, so existing
                        // features keep their current attributes.
                        RefreshColorCoding(project, elementTypeID, elementIds, featureManager, 
                              domainElementManager, defaultColor, project.DomainDataSet.ScenarioManager.ActiveScenarioID, 
                              ((IMappingProject)project).ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID);
                  }

                  /// <summary>
                  /// Points both the Min and the Max supported fields at the same storage unit, so
                  /// range bounds are shown in one consistent unit.
                  /// </summary>
                  public void SetMinMaxStorageUnit(UnitConversionManager.UnitIndex storageUnitIndex) {
                        ((ElementSymbologyMinField)FieldNamed("Min")).DynamicStorageUnitIndex = storageUnitIndex;
                        ((ElementSymbologyMaxField)FieldNamed("Max")).DynamicStorageUnitIndex = storageUnitIndex;
                  }

                  public void SetDefaultColorDefinitions(IDictionary adefinitions) {
                  }

                  /// <summary>
                  /// Post-increment: returns the current value and then advances it. On a fresh
                  /// manager, the first call returns 1 and the next returns 2.
                  /// </summary>
                  public int GetNextColorCodingLegendID() {
                        return m_nextColorCodingLegendId++;
                  }

                  /// <summary>
                  /// Replaces any previously set delegate; passing null turns off legend removal.
                  /// </summary>
                  public void SetRemoveColorCodingLegendDelegate(GenericOneParameterEventHandler<ElementSymbologyColorCodingDefinition> removeColorCodingLegendDelegate) {
                        m_removeColorCodingLegendDelegate = removeColorCodingLegendDelegate;
                  }

                  /// <summary>
                  /// Finds the first definition whose legend ID matches and hands it to the removal
                  /// delegate. The definition itself is not removed from this manager here.
                  /// </summary>
                  public void RemoveColorCodingLegend(int colorCodingLegendId) {
                        ElementSymbologyColorCodingDefinition colorCodingDefinition = null;
                        ElementListManagerElementCollection elements = Elements();
                        foreach (IElementListManagerElement item in elements) {
                              var eachDefinition = (ElementSymbologyColorCodingDefinition)item;
                              if (eachDefinition.ColorCodingLegendID == colorCodingLegendId) {
                                    colorCodingDefinition = eachDefinition;
                                    break;
                              }
                        }
                        // Nothing happens when no definition carries the ID or when no delegate is
                        // registered.
                        if (colorCodingDefinition != null && m_removeColorCodingLegendDelegate != null) {
                              m_removeColorCodingLegendDelegate(colorCodingDefinition);
                        }
                  }
    
                  // Protected Methods (3) 

                  protected override void InitializeNewElement(int position) {
                        // The label uses ID+1 so that it counts from 1. For example, a definition
                        // with ID 0 gets the localized label filled with "1", formatted with the
                        // invariant culture.
                        var newElement = ElementAt(position);
                        int count = newElement.ID + 1;
                        newElement.Label = TextManager.Current["hms.ElementSymbologyColorCodingDefinitionManagerItitializeNewElementLabelColorCodingDefinitionElementID", count.ToString(CultureInfo.InvariantCulture)];
                  }


                  /// <summary>
                  /// Every element this manager creates is a color-coding definition with the next
                  /// free ID and an empty label. The label is filled in later by
                  /// InitializeNewElement.
                  /// </summary>
                  protected override IElementListManagerElement NewElement() {
                        return new ElementSymbologyColorCodingDefinition(GetNextID(), this, string.Empty, SymbologyDefinitionsManager);
                  }

                  protected override void InitializeSupportedFields() {
                        // Base fields are registered first, followed by the seven color-coding
                        // specific fields such as Min and Max, which SetMinMaxStorageUnit looks up
                        // by name.
                        base.InitializeSupportedFields();

                        SupportedFields().Add(new ElementSymbologyMinField(this));
                        SupportedFields().Add(new ElementSymbologyMaxField(this));
                        SupportedFields().Add(new ElementSymbologyStepsField(this));
                        SupportedFields().Add(new ElementSymbologyAboveRangeColorField(this));
                        SupportedFields().Add(new ElementSymbologyTransparencyField(this));
                        SupportedFields().Add(new ElementSymbologyColorCodingOptionsField(this));
                        SupportedFields().Add(new ElementSymbologyAboveRangeSizeField(this));
                  }

                  // Private Methods (10) 

                  private void StackDefinition(IDomainProject project,
                                                int scenarioId,
                                                ElementSymbologyColorCodingDefinition adefinition,
                                                HmIDCollection elementIDs,
                                                IDomainElementManager domainElementManager,
                                                IHmIDToObjectDictionary elementIDsIndex,
                                                Dictionary<int, IDictionary> aFieldIdToValuesMap,
                                                IHmIDToObjectDictionary aUsedIDs,
                                                int[] acolors,
                                                double[] asizes,
                                                int defaultColor,
                                                int elementTypeID,
                                                int domainElementsCount,
                                                int elementIDsCount) {

                        // Refreshes a selection-set-based ID list before anything else, so
                        // HasAllElementsSelected below reflects the set's current contents even
                        // for definitions that are then skipped.
                        UpdateSelectedElementIDsIfSelectionSetIsUsed(project, adefinition);
                        var selectedElements = adefinition.SelectedElementIDs;
                        // -1 stands for "no explicit list"; in that case HasAllElementsSelected is
                        // set from the null test alone.
                        int selectedElementsCount = selectedElements == null ? -1 : selectedElements.Count;
                        // True when the definition has no list or its list is at least as large as
                        // the element count. For example, 10 selected IDs with 10 elements gives
                        // true; 9 gives false.
                        adefinition.HasAllElementsSelected = (selectedElements == null || selectedElementsCount >= domainElementsCount);

                        if (!adefinition.Active) {
                              return;
                        }
                        if (adefinition.ElementTypeID != elementTypeID) {
                              return;
                        }

                        // A definition whose field cannot be resolved for this element manager
                        // leaves its elements untouched.
                        var field = FieldAt(adefinition.FieldName, domainElementManager);
                        if (field == null) {
                              return;
                        }

                        IDictionary valuesDictionary = null;
                        // A definition with its own ID list fetches values for that list only, or
                        // for its overlap with the refreshed IDs. These values depend on the
                        // definition's list, so they are not cached.
                        if (selectedElements != null) {
                              if (elementIDs == null) {
                                    valuesDictionary = MappingDomainLibrary.GetValuesForElementList(field, domainElementManager, ref selectedElements, scenarioId);
                              }
                              else {
                                    // For example, a refresh of IDs {5,6} with a selection {1,5,9}
                                    // reads values only for {5}.
                                    HmIDCollection overlappingIDs = OverlappingElementIDs(elementIDs, selectedElements);
                                    valuesDictionary = MappingDomainLibrary.GetValuesForElementList(field, domainElementManager, ref overlappingIDs, scenarioId);
                              }
                        }
                        else if (aFieldIdToValuesMap.ContainsKey(field.Id)) {
                              valuesDictionary = aFieldIdToValuesMap[field.Id];
                        }
                        else {
                              if (elementIDs == null) {
                                    // Time-variant results are read at the scenario's active time
                                    // step, so the coloring follows the current time step.
                                    if (field is IResultTimeVariantField) {
                                          valuesDictionary = ((IResultTimeVariantField)field).GetValues(new HmIDCollection(new[] { elementTypeID }),
                                                                                    scenarioId, ((IScenario)project.DomainDataSet.ScenarioManager.Element(scenarioId)).ActiveTimeStep);
                                    }
                                    else if (field is IResultNonTimeVariantField) {
                                          valuesDictionary = ((IResultNonTimeVariantField)field).GetValues(new HmIDCollection(new[] { elementTypeID }), scenarioId);
                                    }
                                    else if (field is IAlternativeField) {
                                          var alternativetField = (IAlternativeField)field;
                                          var scenario = (IScenario)project.DomainDataSet.ScenarioManager.Element(scenarioId);
                                          int alternativeId = scenario.AlternativeID(alternativetField.AlternativeType.Id);
                                          alternativetField.ActiveAlternativeID = alternativeId;
                                          valuesDictionary = alternativetField.GetValues();
                                    }
                                    else {
                                          valuesDictionary = field.GetValues();
                                    }
                              }
                              else {
                                    // With an explicit ID list, values are fetched only for those
                                    // elements, whatever the field kind.
                                    valuesDictionary = MappingDomainLibrary.GetValuesForElementList(field, domainElementManager, ref elementIDs, scenarioId);
                              }
                              // Cached only on this path; the selection-based path above never
                              // adds to the cache.
                              aFieldIdToValuesMap.Add(field.Id, valuesDictionary);
                        }

                        // A converter is built only for fields that are both unitized and
                        // FieldBase. It turns stored numbers into display units using the field's
                        // storage unit and the project's formatter, so mapping thresholds are
                        // compared in display units.
                        var numericConverter = field is IUnitizedField && field is FieldBase
                                                      ? new NumericConversionHandler(UnitConversionManager.Current.UnitAt(((IUnitizedField)field).StorageUnitIndex),
                                                                        project.NumericPresentationManager[((FieldBase)field).FieldType.NumericFormatterName])
                                                      : null;

                        // Value keys are element IDs. Only IDs present in the slot index are
                        // written, so values for elements outside the refresh are ignored.
                        IDictionaryEnumerator valueEnumerator = valuesDictionary.GetEnumerator();
                        while (valueEnumerator.MoveNext()) {
                              var eachElementId = (int)valueEnumerator.Key;
                              if (elementIDsIndex.Contains(eachElementId)) {
                                    var eachIndex = (int)elementIDsIndex[eachElementId];
                                    // Color and size are mapped independently for the same value;
                                    // each one is skipped if an earlier definition already set it.
                                    MapColorToValue(valueEnumerator.Value, eachElementId, eachIndex, adefinition,
                                        aUsedIDs, acolors, numericConverter, defaultColor);
                                    MapSizeToValue(valueEnumerator.Value, eachElementId, eachIndex, adefinition,
                                        aUsedIDs, asizes, numericConverter);
                              }
                        }
                  }



                  /// <summary>
                  /// When the definition refers to a selection set (positive SelectionSet), its ID
                  /// list is rebuilt from the set's current members, keeping only existing elements
                  /// of the definition's element type. Other SelectionSet values leave the list
                  /// unchanged.
                  /// </summary>
                  private void UpdateSelectedElementIDsIfSelectionSetIsUsed(IDomainProject domainProject,
                                                                            ElementSymbologyColorCodingDefinition definition) {
                        if (definition.SelectionSet > 0) {
                              if (domainProject.DomainDataSet.SelectionSetManager.Exists(definition.SelectionSet)) {
                                    var field = domainProject.DomainDataSet.SelectionSetManager.SelectionSetField("SelectionSetElementIDs");
                                    // A missing or non-collection value clears the list, which
                                    // later code treats as "all elements".
                                    var selectionSetElementIds = field.GetValue(definition.SelectionSet) as HmIDCollection;
                                    if (selectionSetElementIds == null) {
                                          definition.SelectedElementIDs = null;
                                          return;
                                    }
                                    var newSelectionSetElementIds = new HmIDCollection();
                                    for (int i = 0; i < selectionSetElementIds.Count; ++i) {
                                          int eachSelectedElementId = selectionSetElementIds[i];
                                          // Deleted elements and elements of other types are
                                          // dropped. For example, a set {3,8,11}, where 8 no
                                          // longer exists and 11 is another type, gives {3}.
                                          if (domainProject.DomainDataSet.Exists(eachSelectedElementId)) {
                                                if (definition.ElementTypeID == domainProject.DomainDataSet.DomainElementTypeID(eachSelectedElementId)) {
                                                      newSelectionSetElementIds.Add(eachSelectedElementId);
                                                }
                                          }
                                    }
                                    definition.SelectedElementIDs = newSelectionSetElementIds;
                              }
                              else {
                                    // A selection set that no longer exists also clears the list,
                                    // so the definition falls back to all elements.
                                    definition.SelectedElementIDs = null;
                              }
                        }
                  }

                  /// <summary>
                  /// Sets the color slot of one element from the first color mapping that matches
                  /// its value. If none matches, numeric and date fields use the above-range color,
                  /// except for null or NaN values, which get defaultColor.
                  /// </summary>
                  private void MapColorToValue(object aValue,
                                                int aID,
                                                int aindex,
                                                ElementSymbologyColorCodingDefinition adefinition,
                                                IHmIDToObjectDictionary aUsedIDs,
                                                int[] acolors,
                                                NumericConversionHandler numericConversionHandler,
                                                int defaultColor) {

                        // A null NullableInteger is treated as 0, so it can match a mapping and
                        // never reaches the null default below.
                        if (adefinition.FieldName.FieldDataType == FieldDataType.NullableInteger && aValue == null) {
                              aValue = 0;
                        }

                        // A missing or null entry in the used-ID table counts as not yet colored.
                        // An element colored by an earlier definition is left alone.
                        if (!ColorMappingFound(aUsedIDs[aID])) {
                              if (adefinition.ColorCodingOptions == ElementSymbologyColorCodingOptions.Color ||
                                  adefinition.ColorCodingOptions == ElementSymbologyColorCodingOptions.ColorAndSize) {
                                    int mappingCount = adefinition.ColorMappingManager.Count;
                                    Syrofen.Support.Support.FieldDataType compareDataType = FieldDataTypeVerified(adefinition.FieldName, aValue);
                                    unchecked {
                                          // Mappings are tried in ColorMappingManager order and
                                          // the first match wins. For numeric fields a match means
                                          // value ≤ compare value, so with mappings 10 then 20, a
                                          // value of 15 fails 10 and takes the color of 20.
                                          for (int i = 0; i < mappingCount; i++) {
                                                var colorMapping = (ColorMapping)adefinition.ColorMappingManager.ElementAt(i);
                                                if (IsCorrectMapping(compareDataType, aValue, colorMapping.CompareValue, numericConversionHandler)) {
                                                      acolors[aindex] = colorMapping.Color;
                                                      // Adds the color flag to any size flag already
                                                      // stored, so an element sized first and colored
                                                      // later ends with 3.
                                                      aUsedIDs[aID] = aUsedIDs.Contains(aID) ? (int)aUsedIDs[aID] + COLOR_MAP_ENUM_CODE : COLOR_MAP_ENUM_CODE;
                                                      break;
                                                }
                                          }
                                    }


                                    // Reached when no mapping matched. For numeric and date fields
                                    // this means the value exceeds every compare value, for
                                    // example 25 against mappings 10 and 20.
                                    if (!ColorMappingFound(aUsedIDs[aID])) {
                                          if (adefinition.FieldName.FieldDataType == FieldDataType.Real ||
                                              adefinition.FieldName.FieldDataType == FieldDataType.DateTime ||
                                              adefinition.FieldName.FieldDataType == FieldDataType.Integer) {
                                                // Null or NaN values get defaultColor without being
                                                // marked, so a later definition can still color the
                                                // element.
                                                if (aValue == null || aValue is double && double.IsNaN((double)aValue)) {
                                                      acolors[aindex] = defaultColor;
                                                      return;
                                                }
                                                // The above-range color is packed into the same ARGB
                                                // integer format that mapped colors use.
                                                acolors[aindex] = Color.FromArgb(adefinition.AboveRangeColor.Alpha,
                                                    adefinition.AboveRangeColor.Red,
                                                    adefinition.AboveRangeColor.Green,
                                                    adefinition.AboveRangeColor.Blue).ToArgb();
                                                aUsedIDs[aID] = aUsedIDs.Contains(aID) ? (int)aUsedIDs[aID] + COLOR_MAP_ENUM_CODE : COLOR_MAP_ENUM_CODE;
                                          }
                                    }
                              }
                        }
                  }



                  /// <summary>
                  /// Size counterpart of MapColorToValue. It runs only for Size or ColorAndSize
                  /// definitions, stores the first matching mapping's symbol size, and otherwise
                  /// uses the above-range size for numeric and date fields.
                  /// </summary>
                  private void MapSizeToValue(object aValue,
                                              int aID,
                                              int aindex,
                                              ElementSymbologyColorCodingDefinition adefinition,
                                              IHmIDToObjectDictionary aUsedIDs,
                                              double[] asizes,
                                              NumericConversionHandler numericConversionHandler) {

                        if (adefinition.FieldName.FieldDataType == FieldDataType.NullableInteger && aValue == null) {
                              aValue = 0;
                        }

                        //size definition check
                        if (adefinition.ColorCodingOptions == ElementSymbologyColorCodingOptions.Size ||
                              adefinition.ColorCodingOptions == ElementSymbologyColorCodingOptions.ColorAndSize) {
                              // An element already sized by an earlier definition keeps that size.
                              if (!SizeMappingFound(aUsedIDs[aID])) {
                                    int mappingCount = adefinition.ColorMappingManager.Count;
                                    Syrofen.Support.Support.FieldDataType compareDataType = FieldDataTypeVerified(adefinition.FieldName, aValue);
                                    unchecked {
                                          for (int i = 0; i < mappingCount; i++) {
                                                var colorMapping = (ColorMapping)adefinition.ColorMappingManager.ElementAt(i);
                                                if (IsCorrectMapping(compareDataType, aValue, colorMapping.CompareValue, numericConversionHandler)) {
                                                      // Sizes are kept at least 1. For example, a mapping
                                                      // size of 0.4 becomes 1, while 3 stays 3.
                                                      asizes[aindex] = colorMapping.SymbolSize >= 1 ? colorMapping.SymbolSize : 1d;
                                                      // Adds the size flag to any color flag already
                                                      // stored, giving 3 when both are set.
                                                      aUsedIDs[aID] = aUsedIDs.Contains(aID) ? (int)aUsedIDs[aID] + SIZE_MAP_ENUM_CODE : SIZE_MAP_ENUM_CODE;
                                                      break;
                                                }
                                          }
                                    }

                                    if (!SizeMappingFound(aUsedIDs[aID])) {
                                          if (adefinition.FieldName.FieldDataType == FieldDataType.Real ||
                                              adefinition.FieldName.FieldDataType == FieldDataType.DateTime ||
                                              adefinition.FieldName.FieldDataType == FieldDataType.Integer) {
                                                // Null or NaN values fall back to DEFAULT_SIZE and
                                                // stay unmarked, leaving the element open to later
                                                // definitions.
                                                if (aValue == null || aValue is double && double.IsNaN((double)aValue)) {
                                                      asizes[aindex] = DEFAULT_SIZE;
                                                      return;
                                                }
                                                // The above-range size is clamped to at least 1, as
                                                // mapped sizes are.
                                                asizes[aindex] = adefinition.AboveRangeSize >= 1 ? adefinition.AboveRangeSize : 1d;
                                                aUsedIDs[aID] = aUsedIDs.Contains(aID) ? (int)aUsedIDs[aID] + SIZE_MAP_ENUM_CODE : SIZE_MAP_ENUM_CODE;
                                          }
                                    }
                              }
                        }
                  }

                  /// <summary>
                  /// Returns the IDs found in both collections, in the order of the smaller one. It
                  /// scans the smaller collection and probes the larger one; when the counts are
                  /// equal, the second argument is scanned.
                  /// </summary>
                  private HmIDCollection OverlappingElementIDs(HmIDCollection elemendIDs1, HmIDCollection elemendIDs2) {
                        HmIDCollection collection1, collection2;
                        var overlappingIds = new HmIDCollection();
                        if (elemendIDs1.Count < elemendIDs2.Count) {
                              collection1 = elemendIDs1;
                              collection2 = elemendIDs2;
                        }
                        else {
                              collection1 = elemendIDs2;
                              collection2 = elemendIDs1;
                        }
                        for (int i = 0; i < collection1.Count; ++i) {
                              if (collection2.Contains(collection1[i])) {
                                    overlappingIds.Add(collection1[i]);
                              }
                        }
                        return overlappingIds;
                  }

                  private bool ColorMappingFound(object mappingCode) {
                        // True for flag 1 (color only) or 3 (color and size). Null, non-integer
                        // and 2 (size only) all mean the element still needs a color.
                        return mappingCode != null && mappingCode is int &&
                                ((int)mappingCode == COLOR_MAP_ENUM_CODE || (int)mappingCode == COLOR_MAP_ENUM_CODE + SIZE_MAP_ENUM_CODE);
                  }

                  private bool SizeMappingFound(object mappingCode) {
                        // True for flag 2 (size only) or 3 (both); null, non-integer and 1 mean no
                        // size has been set yet.
                        return mappingCode != null && mappingCode is int &&
                        ((int)mappingCode == SIZE_MAP_ENUM_CODE || (int)mappingCode == COLOR_MAP_ENUM_CODE + SIZE_MAP_ENUM_CODE);
                  }

                  /// <summary>
                  /// Tests a value against one mapping's compare value according to the data type.
                  /// Numbers and dates match when at or below the compare value; booleans, text and
                  /// integer codes match on equality. A null value never matches.
                  /// </summary>
                  private bool IsCorrectMapping(Syrofen.Support.Support.FieldDataType fieldDataType,
                                                object aValue,
                                                object aCompareValue,
                                                NumericConversionHandler numericConversionHandler) {
                        bool isCorrectValue = false;
                        if (aValue != null) {
                              switch (fieldDataType) {
                                    case Syrofen.Support.Support.FieldDataType.DateTime:
                                          // Dates are truncated to the day before comparing. The
                                          // compare value is stored as an OLE Automation date
                                          // double, so any time of day on the threshold date still
                                          // matches.
                                          DateTime date = ((DateTime)aValue).Date;
                                          double dblValue = date.ToOADate();
                                          date = DateTime.FromOADate((double)aCompareValue).Date;
                                          isCorrectValue = dblValue <= date.ToOADate();
                                          break;
                                    case Syrofen.Support.Support.FieldDataType.Integer:
                                    case Syrofen.Support.Support.FieldDataType.Real:
                                          // The value may arrive boxed as int or double, and both
                                          // are widened to double. Both sides go through the same
                                          // converter, so the comparison is made in display units.
                                          double val = aValue is int ? (int)aValue : (double)aValue;
                                          val = numericConversionHandler != null ? numericConversionHandler.ViewDoubleFromStorageDouble(val) : val;
                                          aCompareValue = aCompareValue is int ? (int)aCompareValue : (double)aCompareValue;
                                          double compareVal = numericConversionHandler == null ? (double)aCompareValue :
                                                              numericConversionHandler.ViewDoubleFromStorageDouble((double)aCompareValue);
                                          // The relative tolerance of 1e-6 absorbs rounding from
                                          // unit conversion. For example, a compare value of 100
                                          // accepts up to 100.0001; a compare value of 0 gets no
                                          // tolerance.
                                          isCorrectValue = val <= compareVal + Math.Abs(compareVal) * 1e-06;
                                          break;
                                    case Syrofen.Support.Support.FieldDataType.Boolean:
                                          // A value whose runtime type does not fit the declared
                                          // type simply does not match, instead of failing on a
                                          // cast.
                                          if (aValue is bool) {
                                                isCorrectValue = ((bool)aValue) == ((bool)aCompareValue);
                                          }
                                          break;
                                    case Syrofen.Support.Support.FieldDataType.Text:
                                    case Syrofen.Support.Support.FieldDataType.RichString:
                                          if (aValue is string) {
                                                isCorrectValue = ((string)aValue) == ((string)aCompareValue);
                                          }
                                          break;
                                    case Syrofen.Support.Support.FieldDataType.NullableInteger:
                                    case Syrofen.Support.Support.FieldDataType.GenericInteger:
                                          // Compare values stored as double are truncated toward
                                          // zero. For example, 2.9 becomes 2, and only an int
                                          // value of 2 matches it.
                                          if (aCompareValue is double) {
                                                aCompareValue = (int)(double)aCompareValue;
                                          }
                                          if (aValue is int) {
                                                isCorrectValue = ((int)aValue) == ((int)aCompareValue);
                                          }
                                          break;
                                    default:
                                          isCorrectValue = false;
                                          break;
                              }
                        }
                        return isCorrectValue;
                  }

                  /// <summary>
                  /// For generic field names, the value's runtime type decides how it is compared.
                  /// A non-NaN double is compared as Real, and an int as GenericInteger unless the
                  /// field is declared Integer. Other field names keep their declared type.
                  /// </summary>
                  private Syrofen.Support.Support.FieldDataType FieldDataTypeVerified(FieldNameProperties fieldName, object aValue) {
                        var dataType = fieldName.FieldDataType;
                        if (fieldName is GenericFieldNameProperties) {
                              if (aValue is double && !double.IsNaN((double)aValue)) {
                                    dataType = Syrofen.Support.Support.FieldDataType.Real;
                              }
                              else if (aValue is int && dataType != Syrofen.Support.Support.FieldDataType.Integer) {
                                    dataType = Syrofen.Support.Support.FieldDataType.GenericInteger;
                              }
                        }
                        return dataType;
                  }

                  /// <summary>
                  /// Insertion sort by Order. A definition is inserted before the first strictly
                  /// greater Order, so definitions with equal Order keep their list order. For
                  /// example, Orders 2, 1, 2 sort to 1, the first 2, then the second 2.
                  /// </summary>
                  private IList GetColorCodingDefinitionsSorted() {
                        int colorCodingDefinitionCount = Count;
                        IList sortedDefinitions = new ArrayList(colorCodingDefinitionCount);
                        for (int i = 0; i < colorCodingDefinitionCount; i++) {
                              bool inserted = false;
                              var colorCodingDefinition = (ElementSymbologyColorCodingDefinition)ElementAt(i);
                              for (int j = 0; j < sortedDefinitions.Count; j++) {
                                    var sortedColorCodingDefinition = (ElementSymbologyColorCodingDefinition)sortedDefinitions[j];
                                    if (sortedColorCodingDefinition.Order > colorCodingDefinition.Order) {
                                          sortedDefinitions.Insert(j, colorCodingDefinition);
                                          inserted = true;
                                          break;
                                    }
                              }
                              if (!inserted) {
                                    sortedDefinitions.Add(colorCodingDefinition);
                              }
                        }
                        return sortedDefinitions;
                  }

                  #region ElementSymbologyManager Members

                  public override void Read(IStorageReadStream astream, int aiVersion) {
                        // Existing definitions are discarded, so Add() below appends each read
                        // definition at index i.
                        Elements().Clear();
                        var stream = (IStorageXmlReadStream)astream;
                        // The manager's element is accepted as the next content node or the one
                        // after it; if neither has that name, reading stops with a storage
                        // exception.
                        stream.NextContentNode();

                        if (stream.Name != "ElementSymbologyColorCodingDefinitionManager") {
                              stream.NextContentNode();
                              if (stream.Name != "ElementSymbologyColorCodingDefinitionManager") {
                                    throw new StorageException(TextManager.Current["hms.error.StorageExceptionExpectingElementSymbologyColorCodingDefinitionManager"]);
                              }
                        }

                        int count = stream.ReadIntAttribute("CountOfElementSymbologyColorCodingDefinitions");
                        // Streams without this attribute fall back to 1, matching a fresh manager.
                        m_nextColorCodingLegendId = stream.ReadIntAttribute("NextColorCodingLegendID", 1);

                        for (int i = 0; i < count; i++) {
                              // Add() creates the definition through NewElement; ElementAt(i) then
                              // reaches it because the list was cleared first.
                              Add();
                              stream.NextContentNode();
                              // Each definition must appear under its own element; anything else
                              // aborts the read.
                              if (stream.Name != "ElementSymbologyColorCodingDefinition") {
                                    throw new StorageException(TextManager.Current["hms.error.StorageExceptionExpectingElementSymbologyColorCodingDefinition"]);
                              }
                              var newColorCodingDefinition = (ElementSymbologyColorCodingDefinition)ElementAt(i);
                              newColorCodingDefinition.ReadElement(astream, aiVersion);
                              int currentNextID = GetNextID(true);
                              int colorCodingDefinitionId = newColorCodingDefinition.ID;
                              // Moves the next ID past every stored ID, so new definitions cannot
                              // reuse one. For example, after reading ID 7 while the next ID is 5,
                              // the next ID becomes 8.
                              if (currentNextID <= colorCodingDefinitionId) {
                                    SetNextID(colorCodingDefinitionId + 1);
                              }
                        }
                  }

                  public override void Write(IStorageWriteStream astream) {
                        // Mirrors Read: one manager element carrying the count and the next legend
                        // ID, followed by one wrapped element per definition in list order.
                        var stream = (IStorageXmlWriteStream)astream;
                        stream.WriteStartElement("ElementSymbologyColorCodingDefinitionManager");
                        // Read uses this count to decide how many definition elements to expect,
                        // so it must match the number written below.
                        stream.WriteAttribute("CountOfElementSymbologyColorCodingDefinitions", Count);
                        stream.WriteAttribute("NextColorCodingLegendID", m_nextColorCodingLegendId);

                        foreach (IElementListManagerElement item in Elements()) {
                              var newElement = (ElementSymbologyColorCodingDefinition)item;
                              stream.WriteStartElement("ElementSymbologyColorCodingDefinition");
                              newElement.WriteElement(astream);
                              stream.WriteEndElement();
                        }

                        stream.WriteEndElement();
                  }
                  #endregion

                  #endregion //Methods 
      } //ElementSymbologyColorCodingDefinitionManager
} //end namespace Syrofen.Mapping.Support
