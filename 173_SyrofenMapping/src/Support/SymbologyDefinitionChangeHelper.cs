/*
 * Compares two symbology definitions and records how the second differs from the first, as
 * visibility changes for annotations, color codings and element types, plus property changes for
 * element type display data. CalculateDifferencesBetweenSymbologyDefinitions stores the two
 * definitions and the manager collection, then runs the annotation, color coding and element type
 * passes in turn. Each pass walks the IDs held by the "from" definition, fetches the matching data
 * from both definitions, and appends a change record wherever they differ. Lookup maps from ID to
 * manager definition are built from the manager collection on first use and cached in fields.
 * Before comparing, the annotation and color coding passes correct both definitions in place so
 * their ID sets match the managers'.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;


namespace Syrofen.Mapping.Support
{
   /// <summary>
   /// Holds the inputs of the latest comparison and the change records gathered. Nothing here
   /// clears the change lists or the cached ID maps, so a second call on the same instance appends
   /// to the earlier results and reuses the maps built the first time.
   /// </summary>
   public class SymbologyDefinitionChangeHelper
   {
      /// <summary>
      /// Assigned by CalculateDifferencesBetweenSymbologyDefinitions before any pass runs. The
      /// annotation and color coding passes may add or remove data on it.
      /// </summary>
      private SymbologyDefinition m_fromSymbologyDefinition;
      private SymbologyDefinition m_toSymbologyDefinition;
      /// <summary>
      /// Source of the manager definitions behind the lazily built ID maps. It must be set before
      /// any map property is read.
      /// </summary>
      private ElementSymbologyManagerCollection m_elementSymbologyManagerCollection;

      /// <summary>
      /// Receives one record per annotation whose Active flag differs. Records are only ever
      /// appended.
      /// </summary>
      private List<SymbologyDefinitionChangeAnnotationVisibility> m_annotationVisibilityChanges = new List<SymbologyDefinitionChangeAnnotationVisibility>();
      /// <summary>
      /// Groups color coding visibility changes by the element type of their color coding
      /// definition. A key's list is created when the first change for that element type is found.
      /// </summary>
      private Dictionary<int, List<SymbologyDefinitionChangeColorCodingVisibility>> m_elementTypeIdToColorCodingVisibilityChangesMap = new Dictionary<int, List<SymbologyDefinitionChangeColorCodingVisibility>>();
      /// <summary>
      /// One record per node, link or polygon element type whose Active flag differs.
      /// </summary>
      private List<SymbologyDefinitionChangeElementTypeVisibility> m_elementTypeVisibilityChanges = new List<SymbologyDefinitionChangeElementTypeVisibility>();
      /// <summary>
      /// One record per element type with at least one differing shared display field. That record
      /// carries every differing field of the type.
      /// </summary>
      private List<SymbologyDefinitionChangeSharedElementTypeData> m_sharedElementTypeDataChanges = new List<SymbologyDefinitionChangeSharedElementTypeData>();
      private List<SymbologyDefinitionChangeNodeElementTypeData> m_nodeElementTypeDataChanges = new List<SymbologyDefinitionChangeNodeElementTypeData>();
      private List<SymbologyDefinitionChangeLinkElementTypeData> m_linkElementTypeDataChanges = new List<SymbologyDefinitionChangeLinkElementTypeData>();

      /// <summary>
      /// These five caches stay null until their properties are first read. From then on they hold
      /// the manager contents as they were at that moment.
      /// </summary>
      private Dictionary<int, ElementSymbologyAnnotationDefinition> m_idToAnnotationDefinitionMap;
      private Dictionary<int, ElementSymbologyColorCodingDefinition> m_idToColorCodingDefinitionMap;
      private Dictionary<int, ElementSymbologyNodeElementType> m_idToNodeElementTypeDefinitionMap;
      private Dictionary<int, ElementSymbologyLinkElementType> m_idToLinkElementTypeDefinitionMap;
      private Dictionary<int, ElementSymbologyPolygonElementType> m_idToPolygonElementTypeDefinitionMap;

      /// <summary>
      /// Does no setup. All working state is supplied by
      /// CalculateDifferencesBetweenSymbologyDefinitions.
      /// </summary>
      public SymbologyDefinitionChangeHelper()
      {
      }

      /// <summary>
      /// Setter is private, so the definitions can only be supplied through
      /// CalculateDifferencesBetweenSymbologyDefinitions.
      /// </summary>
      public SymbologyDefinition FromSymbologyDefinition
      {
         get
         {
            return m_fromSymbologyDefinition;
         }
         private set
         {
            m_fromSymbologyDefinition = value;
         }
      }

      public SymbologyDefinition ToSymbologyDefinition
      {
         get
         {
            return m_toSymbologyDefinition;
         }
         private set
         {
            m_toSymbologyDefinition = value;
         }
      }

      public ElementSymbologyManagerCollection ElementSymbologyManagerCollection
      {
         get
         {
            return m_elementSymbologyManagerCollection;
         }
         private set
         {
            m_elementSymbologyManagerCollection = value;
         }
      }

      /// <summary>
      /// ToArray builds a new array on each read, so adding to or removing from it leaves the
      /// helper untouched. The change objects inside are the helper's own instances.
      /// </summary>
      public SymbologyDefinitionChangeAnnotationVisibility[] AnnotationVisibilityChanges
      {
         get
         {
            return AnnotationVisibilityChangesList.ToArray();
         }
      }

      /// <summary>
      /// Unlike the array-returning properties, this hands out the live dictionary and its lists. A
      /// caller that edits them changes the helper's results.
      /// </summary>
      public Dictionary<int, List<SymbologyDefinitionChangeColorCodingVisibility>> ElementTypeIDToColorCodingVisibilityChangesMap
      {
         get
         {
            return m_elementTypeIdToColorCodingVisibilityChangesMap;
         }
      }

      /// <summary>
      /// Returns a fresh array snapshot of the element type visibility records.
      /// </summary>
      public SymbologyDefinitionChangeElementTypeVisibility[] ElementTypeVisibilityChanges
      {
         get
         {
            return ElementTypeVisibilityChangesList.ToArray();
         }
      }

      /// <summary>
      /// Returns a fresh array snapshot. Each record may carry several changed fields, so this
      /// array can be shorter than the count those fields add to the return value.
      /// </summary>
      public SymbologyDefinitionChangeSharedElementTypeData[] SharedElementTypeDataChanges
      {
         get
         {
            return SharedElementTypeDataChangesList.ToArray();
         }
      }

      public SymbologyDefinitionChangeNodeElementTypeData[] NodeElementTypeDataChanges
      {
         get
         {
            return NodeElementTypeDataChangesList.ToArray();
         }
      }

      public SymbologyDefinitionChangeLinkElementTypeData[] LinkElementTypeDataChanges
      {
         get
         {
            return LinkElementTypeDataChangesList.ToArray();
         }
      }

      /// <summary>
      /// Returns the total number of differences, not the number of records. Visibility changes
      /// count one each, while data changes count one per differing field. Example: two annotations
      /// toggled, one color coding toggled, and one node type with a new default color and a new
      /// display style gives 2 + 1 + 2 = 5, with a single shared data record for that node type.
      /// </summary>
      public int CalculateDifferencesBetweenSymbologyDefinitions(SymbologyDefinition fromSymbologyDefinition, SymbologyDefinition toSymbologyDefinition, ElementSymbologyManagerCollection elementSymbologyManagerCollection)
      {
         // All three must be stored first, because every pass and every lazily built map reads
         // these properties rather than taking parameters.
         FromSymbologyDefinition = fromSymbologyDefinition;
         ToSymbologyDefinition = toSymbologyDefinition;
         ElementSymbologyManagerCollection = elementSymbologyManagerCollection;

         int changeCount = 0;
         // Annotation reconciliation runs first and may edit both definitions. Those edits touch
         // only annotation data, so the later passes see the element type data as it was passed
         // in.
         changeCount += CalculateAnnotationChanges();
         changeCount += CalculateColorCodingChanges();
         changeCount += CalculateElementTypeChanges();

         return changeCount;
      }

      /// <summary>
      /// Private views of the backing lists. They are used by the passes to append records.
      /// </summary>
      private List<SymbologyDefinitionChangeAnnotationVisibility> AnnotationVisibilityChangesList
      {
         get
         {
            return m_annotationVisibilityChanges;
         }
      }

      private List<SymbologyDefinitionChangeElementTypeVisibility> ElementTypeVisibilityChangesList
      {
         get
         {
            return m_elementTypeVisibilityChanges;
         }
      }

      private List<SymbologyDefinitionChangeSharedElementTypeData> SharedElementTypeDataChangesList
      {
         get
         {
            return m_sharedElementTypeDataChanges;
         }
      }

      private List<SymbologyDefinitionChangeNodeElementTypeData> NodeElementTypeDataChangesList
      {
         get
         {
            return m_nodeElementTypeDataChanges;
         }
      }

      private List<SymbologyDefinitionChangeLinkElementTypeData> LinkElementTypeDataChangesList
      {
         get
         {
            return m_linkElementTypeDataChanges;
         }
      }

      /// <summary>
      /// Builds the annotation map on first read from the current manager collection, then returns
      /// the cached map. Reading it before CalculateDifferencesBetweenSymbologyDefinitions has set
      /// the collection would dereference a null collection.
      /// </summary>
      private Dictionary<int, ElementSymbologyAnnotationDefinition> IDToAnnotationDefinitionMap
      {
         get
         {
            if (m_idToAnnotationDefinitionMap == null)
            {
               m_idToAnnotationDefinitionMap = BuildElementSymbologyMap<ElementSymbologyAnnotationDefinition, ElementSymbologyAnnotationDefinitionManager>(ElementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager);
            }

            return m_idToAnnotationDefinitionMap;
         }
      }

      /// <summary>
      /// Lazily built color coding map. It is read both for the count check and for each visibility
      /// record.
      /// </summary>
      private Dictionary<int, ElementSymbologyColorCodingDefinition> IDToColorCodingDefinitionMap
      {
         get
         {
            if (m_idToColorCodingDefinitionMap == null)
            {
               m_idToColorCodingDefinitionMap = BuildElementSymbologyMap<ElementSymbologyColorCodingDefinition, ElementSymbologyColorCodingDefinitionManager>(ElementSymbologyManagerCollection.ElementSymbologyColorCodingDefinitionManager);
            }

            return m_idToColorCodingDefinitionMap;
         }
      }

      /// <summary>
      /// Lazily built node map. It is shared by the visibility, shared data and node data passes.
      /// </summary>
      private Dictionary<int, ElementSymbologyNodeElementType> IDToNodeElementTypeDefinitionMap
      {
         get
         {
            if (m_idToNodeElementTypeDefinitionMap == null)
            {
               m_idToNodeElementTypeDefinitionMap = BuildElementSymbologyMap<ElementSymbologyNodeElementType, ElementSymbologyNodeElementTypeManager>(ElementSymbologyManagerCollection.ElementSymbologyNodeElementTypeManager);
            }

            return m_idToNodeElementTypeDefinitionMap;
         }
      }

      /// <summary>
      /// Lazily built link map. It is shared by the visibility, shared data and link data passes.
      /// </summary>
      private Dictionary<int, ElementSymbologyLinkElementType> IDToLinkElementTypeDefinitionMap
      {
         get
         {
            if (m_idToLinkElementTypeDefinitionMap == null)
            {
               m_idToLinkElementTypeDefinitionMap = BuildElementSymbologyMap<ElementSymbologyLinkElementType, ElementSymbologyLinkElementTypeManager>(ElementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager);
            }

            return m_idToLinkElementTypeDefinitionMap;
         }
      }

      /// <summary>
      /// Lazily built polygon map. It is used only by the visibility and shared data passes,
      /// because no polygon-specific data pass exists.
      /// </summary>
      private Dictionary<int, ElementSymbologyPolygonElementType> IDToPolygonElementTypeDefinitionMap
      {
         get
         {
            if (m_idToPolygonElementTypeDefinitionMap == null)
            {
               m_idToPolygonElementTypeDefinitionMap = BuildElementSymbologyMap<ElementSymbologyPolygonElementType, ElementSymbologyPolygonElementTypeManager>(ElementSymbologyManagerCollection.ElementSymbologyPolygonElementTypeManager);
            }

            return m_idToPolygonElementTypeDefinitionMap;
         }
      }

      /// <summary>
      /// Corrects the annotation ID sets of both definitions when needed, then compares the Active
      /// flag of each annotation and returns how many differ.
      /// </summary>
      private int CalculateAnnotationChanges()
      {
         int changeCount = 0;

         // IDs come from the "from" definition only. Each is then looked up in the "to" definition
         // as well, so both are expected to hold the same annotation IDs.
         int[] annotationIDs = FromSymbologyDefinition.GetAnnotationIDs();

         // Annotation count error correction
         if (annotationIDs.Length != IDToAnnotationDefinitionMap.Count)
         {
            // Correction runs only when the counts differ. Two sets of equal size are taken as
            // matching even if their IDs differ.
            TraceLibrary.WriteDividerLine(HmTraceLevel.Release);
            TraceLibrary.WriteLine(HmTraceLevel.Release, GetType(), "CalculateAnnotationChanges", String.Format("PROBLEM:  Annotation count mismatch!!! The ElementSymbologyAnnotationManager has a count of {0} annotation definitions, but symbology definition \"{1}\" has a count of {2}.", IDToAnnotationDefinitionMap.Count, FromSymbologyDefinition.Label, annotationIDs.Length));

            // Each manager ID is struck off a working copy of the definition's IDs. Whatever is
            // left exists only in the definition, and any failed removal means the ID is missing
            // from it. Example: definition {1, 2, 5} and manager {1, 2, 3, 4} leave {5} as stray
            // and collect {3, 4} as missing.
            List<int> annotationIDsInSymbologyDefinition = new List<int>(annotationIDs);
            List<int> missingIDsInSymbologyDefinition = new List<int>();

            foreach (KeyValuePair<int, ElementSymbologyAnnotationDefinition> kvp in IDToAnnotationDefinitionMap)
            {
               if (!annotationIDsInSymbologyDefinition.Remove(kvp.Key))
               {
                  missingIDsInSymbologyDefinition.Add(kvp.Key);
               }
            }

            // ElementSymbologyAnnotationManager must have stray annotation definitions; This symbology definition might not have been handled by the addition of a previous annotation
            foreach (int extraAnnotationID in annotationIDsInSymbologyDefinition)
            {
               // The stray ID is removed from both definitions so that they stay aligned with each
               // other and with the manager.
               TraceLibrary.WriteLine(HmTraceLevel.Release, GetType(), "CalculateAnnotationChanges", String.Format("PROBLEM:  Needed to remove stray annotation definition id <{0}> from symbology definitions!", extraAnnotationID));
               
               FromSymbologyDefinition.RemoveAnnotationData(extraAnnotationID);
               ToSymbologyDefinition.RemoveAnnotationData(extraAnnotationID);
            }

            foreach (int missingAnnotationID in missingIDsInSymbologyDefinition)
            {
               // Each missing ID is added to both definitions, without checking whether the "to"
               // definition already holds it.
               TraceLibrary.WriteLine(HmTraceLevel.Release, GetType(), "CalculateAnnotationChanges", String.Format("PROBLEM:  Needed to add missing annotation definition id <{0}> to symbology definitions!", missingAnnotationID));
               
               FromSymbologyDefinition.AddAnnotationData(missingAnnotationID);
               ToSymbologyDefinition.AddAnnotationData(missingAnnotationID);
            }

            // Re-read after the corrections so that the comparison loop covers the corrected ID
            // set.
            annotationIDs = FromSymbologyDefinition.GetAnnotationIDs();

            TraceLibrary.WriteDividerLine(HmTraceLevel.Release);
         }

         for (int i = 0; i < annotationIDs.Length; i++)
         {
            int annotationID = annotationIDs[i];

            // Both definitions are queried with the same ID. This relies on the reconciliation
            // above having aligned them.
            SymbologyDefinitionAnnotationData fromAnnotationData = FromSymbologyDefinition.GetAnnotationData(annotationID);
            SymbologyDefinitionAnnotationData toAnnotationData = ToSymbologyDefinition.GetAnnotationData(annotationID);

            changeCount += CalculateAnnotationVisibilityChanges(fromAnnotationData, toAnnotationData);
         }

         return changeCount;
      }

      /// <summary>
      /// Produces at most one record. Visible takes the "to" state. Example: Active true before and
      /// false after gives Visible = false and returns 1.
      /// </summary>
      private int CalculateAnnotationVisibilityChanges(SymbologyDefinitionAnnotationData fromAnnotationData, SymbologyDefinitionAnnotationData toAnnotationData)
      {
         if (fromAnnotationData.Active != toAnnotationData.Active)
         {
            // The annotation and element type IDs written to the record come from the manager
            // definition found by the data's ID. An ID absent from the map makes the Dictionary
            // indexer throw KeyNotFoundException.
            ElementSymbologyAnnotationDefinition annotationDefinition = IDToAnnotationDefinitionMap[toAnnotationData.ID];

            SymbologyDefinitionChangeAnnotationVisibility annotationVisibilityChange = new SymbologyDefinitionChangeAnnotationVisibility();
            annotationVisibilityChange.AnnotationID = annotationDefinition.AnnotationID;
            annotationVisibilityChange.ElementTypeID = annotationDefinition.ElementTypeID;
            annotationVisibilityChange.Visible = toAnnotationData.Active;

            AnnotationVisibilityChangesList.Add(annotationVisibilityChange);

            return 1;
         }

         return 0;
      }

      /// <summary>
      /// Same shape as CalculateAnnotationChanges, with two differences: no tracing is done, and
      /// the "to" definition is corrected against its own IDs instead of having the same edits
      /// applied blindly.
      /// </summary>
      private int CalculateColorCodingChanges()
      {
         int changeCount = 0;

         int[] colorCodingIDs = FromSymbologyDefinition.GetColorCodingIDs();

         // ColorCoding ID count error correction
         if (colorCodingIDs.Length != IDToColorCodingDefinitionMap.Count)
         {
            // Same strike-off technique as for annotations. Leftover IDs are in the "from"
            // definition but not the manager, and failed removals are manager IDs missing from
            // "from".
            List<int> colorCodingIDsInSymbologyDefinition = new List<int>(colorCodingIDs);
            List<int> missingIDsInSymbologyDefinition = new List<int>();

            // A snapshot of the "to" IDs, sorted so that Array.BinarySearch gives correct answers.
            // It is taken before any edits. Stray and missing IDs never overlap, so the edits
            // below cannot make the snapshot wrong for a later lookup.
            int[] toColorCodingIDs = ToSymbologyDefinition.GetColorCodingIDs();
            Array.Sort(toColorCodingIDs);

            foreach (int colorCodingID in IDToColorCodingDefinitionMap.Keys)
            {
               if (!colorCodingIDsInSymbologyDefinition.Remove(colorCodingID))
               {
                  missingIDsInSymbologyDefinition.Add(colorCodingID);
               }
            }

            foreach (int extraColorCodingDefinitionID in colorCodingIDsInSymbologyDefinition)
            {
               FromSymbologyDefinition.RemoveColorCodingData(extraColorCodingDefinitionID);

               // A stray ID is removed from "to" only if "to" actually holds it. Example: with a
               // sorted snapshot of {2, 7, 9}, stray 9 is found at index 2 and removed, while
               // stray 5 returns a negative index and is left alone.
               int toIndex = Array.BinarySearch<int>(toColorCodingIDs, extraColorCodingDefinitionID);
               if (toIndex >= 0)
               {
                  ToSymbologyDefinition.RemoveColorCodingData(extraColorCodingDefinitionID);
               }
            }

            foreach(int missingIdInSymbologyDefinition in missingIDsInSymbologyDefinition)
            {
               FromSymbologyDefinition.AddColorCodingData(missingIdInSymbologyDefinition);

               // A missing ID is added to "to" only when BinarySearch returns a negative value, so
               // an ID that "to" already holds is not added twice.
               int toIndex = Array.BinarySearch<int>(toColorCodingIDs, missingIdInSymbologyDefinition);
               if (toIndex < 0)
               {
                  ToSymbologyDefinition.AddColorCodingData(missingIdInSymbologyDefinition);
               }
            }

            // Re-read so that the loop walks the corrected ID set of "from".
            colorCodingIDs = FromSymbologyDefinition.GetColorCodingIDs();
         }


         for (int i = 0; i < colorCodingIDs.Length; i++)
         {
            int colorCodingID = colorCodingIDs[i];

            // Both definitions are read with the same ID, so "to" must hold every ID that "from"
            // now has.
            SymbologyDefinitionColorCodingData fromColorCodingData = FromSymbologyDefinition.GetColorCodingData(colorCodingID);
            SymbologyDefinitionColorCodingData toColorCodingData = ToSymbologyDefinition.GetColorCodingData(colorCodingID);

            changeCount += CalculateColorCodingVisibilityChanges(fromColorCodingData, toColorCodingData);
         }

         return changeCount;
      }

      /// <summary>
      /// Records a color coding toggle under the element type of its color coding definition, and
      /// returns 1 for a toggle or 0 otherwise.
      /// </summary>
      private int CalculateColorCodingVisibilityChanges(SymbologyDefinitionColorCodingData fromColorCodingData, SymbologyDefinitionColorCodingData toColorCodingData)
      {
         if (fromColorCodingData.Active != toColorCodingData.Active)
         {
            ElementSymbologyColorCodingDefinition colorCodingDefinition = IDToColorCodingDefinitionMap[toColorCodingData.ID];

            var colorCodingVisibilityChange = new SymbologyDefinitionChangeColorCodingVisibility();
            colorCodingVisibilityChange.ColorCodingID = colorCodingDefinition.ID;
            colorCodingVisibilityChange.ElementTypeID = colorCodingDefinition.ElementTypeID;
            colorCodingVisibilityChange.Visible = toColorCodingData.Active;

            // Creates the element type's list on its first change. Later changes for the same type
            // join that list.
            if (!ElementTypeIDToColorCodingVisibilityChangesMap.ContainsKey(colorCodingDefinition.ElementTypeID))
            {
               ElementTypeIDToColorCodingVisibilityChangesMap.Add(colorCodingDefinition.ElementTypeID, new List<SymbologyDefinitionChangeColorCodingVisibility>());
            }
            ElementTypeIDToColorCodingVisibilityChangesMap[colorCodingDefinition.ElementTypeID].Add(colorCodingVisibilityChange);

            return 1;
         }

         return 0;
      }

      /// <summary>
      /// Runs four sub-passes and sums their counts. Polygon types take part in the visibility and
      /// shared data sub-passes only.
      /// </summary>
      private int CalculateElementTypeChanges()
      {
         int changeCount = 0;

         changeCount += CalculateElementTypeVisibilityChanges();
         changeCount += CalculateSharedElementTypeDataChanges();
         changeCount += CalculateNodeElementTypeDataChanges();
         changeCount += CalculateLinkElementTypeDataChanges();

         return changeCount;
      }

      /// <summary>
      /// Runs the same generic comparison for nodes, links and polygons. Each call supplies its own
      /// ID list, its manager map and a getter for that kind's data.
      /// </summary>
      private int CalculateElementTypeVisibilityChanges()
      {
         int changeCount = 0;
         // The anonymous delegate adapts the node-specific getter to the common
         // SymbologyDefinitionElementTypeDataBase return type, so one generic method can serve all
         // three kinds.
         changeCount += CalculateElementTypeBaseVisibilityChanges(FromSymbologyDefinition.GetNodeElementTypeIDs(), IDToNodeElementTypeDefinitionMap, delegate(SymbologyDefinition symbologyDefinition, int id) { return symbologyDefinition.GetNodeElementTypeData(id); });
         changeCount += CalculateElementTypeBaseVisibilityChanges(FromSymbologyDefinition.GetLinkElementTypeIDs(), IDToLinkElementTypeDefinitionMap, delegate(SymbologyDefinition symbologyDefinition, int id) { return symbologyDefinition.GetLinkElementTypeData(id); });
         changeCount += CalculateElementTypeBaseVisibilityChanges(FromSymbologyDefinition.GetPolygonElementTypeIDs(), IDToPolygonElementTypeDefinitionMap, delegate(SymbologyDefinition symbologyDefinition, int id) { return symbologyDefinition.GetPolygonElementTypeData(id); });
         return changeCount;
      }

      /// <summary>
      /// Compares Active for each given ID in both definitions and adds one visibility record per
      /// difference. The record's ElementTypeID is taken from the manager definition, which the
      /// constraint guarantees exposes one.
      /// </summary>
      private int CalculateElementTypeBaseVisibilityChanges<TElementTypeDefinition>(int[] ids, Dictionary<int, TElementTypeDefinition> elementTypeDefinitionMap, GenericGetOneObjectWithTwoParametersEventHandler<SymbologyDefinition, int, SymbologyDefinitionElementTypeDataBase> getElementTypeDataDelegate)
         where TElementTypeDefinition : ElementSymbologyElementType
      {
         int changeCount = 0;
         for (int i = 0; i < ids.Length; i++)
         {
            int elementTypeID = ids[i];

            SymbologyDefinitionElementTypeDataBase fromElementTypeData = getElementTypeDataDelegate.Invoke(FromSymbologyDefinition, elementTypeID);
            SymbologyDefinitionElementTypeDataBase toElementTypeData = getElementTypeDataDelegate.Invoke(ToSymbologyDefinition, elementTypeID);

            if (fromElementTypeData.Active != toElementTypeData.Active)
            {
               // Throws KeyNotFoundException if the map lacks the data's ID. The map is built from
               // the manager, not from the definitions.
               TElementTypeDefinition elementTypeDefinition = elementTypeDefinitionMap[toElementTypeData.ID];

               SymbologyDefinitionChangeElementTypeVisibility elementTypeVisibilityChange = new SymbologyDefinitionChangeElementTypeVisibility();
               elementTypeVisibilityChange.ElementTypeID = elementTypeDefinition.ElementTypeID;
               elementTypeVisibilityChange.Visible = toElementTypeData.Active;

               ElementTypeVisibilityChangesList.Add(elementTypeVisibilityChange);

               changeCount++;
            }
         }

         return changeCount;
      }

      /// <summary>
      /// Runs the shared data comparison for nodes, links and polygons with the same delegate
      /// adapters as the visibility pass.
      /// </summary>
      private int CalculateSharedElementTypeDataChanges()
      {
         int changeCount = 0;
         changeCount += CalculateSharedElementTypeBaseDataChanges(FromSymbologyDefinition.GetNodeElementTypeIDs(), IDToNodeElementTypeDefinitionMap, delegate(SymbologyDefinition symbologyDefinition, int id) { return symbologyDefinition.GetNodeElementTypeData(id); });
         changeCount += CalculateSharedElementTypeBaseDataChanges(FromSymbologyDefinition.GetLinkElementTypeIDs(), IDToLinkElementTypeDefinitionMap, delegate(SymbologyDefinition symbologyDefinition, int id) { return symbologyDefinition.GetLinkElementTypeData(id); });
         changeCount += CalculateSharedElementTypeBaseDataChanges(FromSymbologyDefinition.GetPolygonElementTypeIDs(), IDToPolygonElementTypeDefinitionMap, delegate(SymbologyDefinition symbologyDefinition, int id) { return symbologyDefinition.GetPolygonElementTypeData(id); });
         return changeCount;
      }

      /// <summary>
      /// Builds at most one record per element type. Each differing field adds one to the count.
      /// Example: a type whose default color and minimum zoom threshold both differ adds 2 to the
      /// count and yields a single record with both of those fields set.
      /// </summary>
      private int CalculateSharedElementTypeBaseDataChanges<TElementTypeDefinition>(int[] ids, Dictionary<int, TElementTypeDefinition> elementTypeDefinitionMap, GenericGetOneObjectWithTwoParametersEventHandler<SymbologyDefinition, int, SymbologyDefinitionElementTypeDataBase> getElementTypeDataDelegate)
         where TElementTypeDefinition : ElementSymbologyElementType
      {
         int changeCount = 0;
         for (int i = 0; i < ids.Length; i++)
         {
            int elementTypeID = ids[i];

            SymbologyDefinitionElementTypeDataBase fromElementTypeData = getElementTypeDataDelegate.Invoke(FromSymbologyDefinition, elementTypeID);
            SymbologyDefinitionElementTypeDataBase toElementTypeData = getElementTypeDataDelegate.Invoke(ToSymbologyDefinition, elementTypeID);

            // Remembering the count before this type is checked lets the code below tell whether
            // this type contributed any change.
            int previousChangeCount = changeCount;
            // A new record starts with every nullable field unset, which its Has...Change
            // properties report as no change.
            SymbologyDefinitionChangeSharedElementTypeData sharedElementTypeDataChange = new SymbologyDefinitionChangeSharedElementTypeData();

            // Colors are compared by ToArgb because System.Drawing.Color equality also weighs how
            // a color was created. A named color and the same ARGB value built with FromArgb
            // therefore count as unchanged here.
            if (fromElementTypeData.DefaultColor.ToArgb() != toElementTypeData.DefaultColor.ToArgb())
            {
               sharedElementTypeDataChange.DefaultColor = toElementTypeData.DefaultColor;
               changeCount++;
            }
            if (fromElementTypeData.DisplayStyle != toElementTypeData.DisplayStyle)
            {
               sharedElementTypeDataChange.DisplayStyle = toElementTypeData.DisplayStyle;
               changeCount++;
            }
            // When the zoom switch changes, the record also carries the three apply flags and both
            // thresholds from "to". Only the switch itself is counted. Example: only the switch
            // differs, so the count rises by 1, yet HasMaximumZoomThresholdChange also reports
            // true.
            if (fromElementTypeData.ZoomDependentVisibilityEnabled != toElementTypeData.ZoomDependentVisibilityEnabled)
            {
               sharedElementTypeDataChange.ZoomDependentVisibilityEnabled = toElementTypeData.ZoomDependentVisibilityEnabled;

               sharedElementTypeDataChange.ApplyZoomThresholdToLayerSymbol = toElementTypeData.ApplyZoomThresholdToLayerSymbol;
               sharedElementTypeDataChange.ApplyZoomThresholdToDecorations = toElementTypeData.ApplyZoomThresholdToDecorations;
               sharedElementTypeDataChange.ApplyZoomThresholdToAnnotation = toElementTypeData.ApplyZoomThresholdToAnnotation;

               sharedElementTypeDataChange.MaximumZoomThreshold = toElementTypeData.MaximumZoomThreshold;
               sharedElementTypeDataChange.MinimumZoomThreshold = toElementTypeData.MinimumZoomThreshold;
               changeCount++;
            }
            // Thresholds are compared with exact double inequality, so any difference at all
            // counts.
            if (fromElementTypeData.MaximumZoomThreshold != toElementTypeData.MaximumZoomThreshold)
            {
               sharedElementTypeDataChange.MaximumZoomThreshold = toElementTypeData.MaximumZoomThreshold;
               changeCount++;
            }
            if (fromElementTypeData.MinimumZoomThreshold != toElementTypeData.MinimumZoomThreshold)
            {
               sharedElementTypeDataChange.MinimumZoomThreshold = toElementTypeData.MinimumZoomThreshold;
               changeCount++;
            }
            // An apply flag change also copies the zoom switch and both thresholds from "to". The
            // other two apply flags are copied only if they differ themselves or the switch
            // differs.
            if (fromElementTypeData.ApplyZoomThresholdToLayerSymbol != toElementTypeData.ApplyZoomThresholdToLayerSymbol)
            {
               sharedElementTypeDataChange.ApplyZoomThresholdToLayerSymbol = toElementTypeData.ApplyZoomThresholdToLayerSymbol;

               sharedElementTypeDataChange.ZoomDependentVisibilityEnabled = toElementTypeData.ZoomDependentVisibilityEnabled;
               sharedElementTypeDataChange.MaximumZoomThreshold = toElementTypeData.MaximumZoomThreshold;
               sharedElementTypeDataChange.MinimumZoomThreshold = toElementTypeData.MinimumZoomThreshold;
               changeCount++;
            }
            if (fromElementTypeData.ApplyZoomThresholdToDecorations != toElementTypeData.ApplyZoomThresholdToDecorations)
            {
               sharedElementTypeDataChange.ApplyZoomThresholdToDecorations = toElementTypeData.ApplyZoomThresholdToDecorations;
               sharedElementTypeDataChange.ZoomDependentVisibilityEnabled = toElementTypeData.ZoomDependentVisibilityEnabled;
               sharedElementTypeDataChange.MaximumZoomThreshold = toElementTypeData.MaximumZoomThreshold;
               sharedElementTypeDataChange.MinimumZoomThreshold = toElementTypeData.MinimumZoomThreshold;
               changeCount++;
            }
            if (fromElementTypeData.ApplyZoomThresholdToAnnotation != toElementTypeData.ApplyZoomThresholdToAnnotation)
            {
               sharedElementTypeDataChange.ApplyZoomThresholdToAnnotation = toElementTypeData.ApplyZoomThresholdToAnnotation;
               sharedElementTypeDataChange.ZoomDependentVisibilityEnabled = toElementTypeData.ZoomDependentVisibilityEnabled;
               sharedElementTypeDataChange.MaximumZoomThreshold = toElementTypeData.MaximumZoomThreshold;
               sharedElementTypeDataChange.MinimumZoomThreshold = toElementTypeData.MinimumZoomThreshold;
               changeCount++;
            }


            // The record is kept only if this type added at least one change. Its ElementTypeID
            // comes from the manager definition looked up by the "to" data's ID.
            if (previousChangeCount < changeCount)
            {
               TElementTypeDefinition elementTypeDefinition = elementTypeDefinitionMap[toElementTypeData.ID];
               sharedElementTypeDataChange.ElementTypeID = elementTypeDefinition.ElementTypeID;
               SharedElementTypeDataChangesList.Add(sharedElementTypeDataChange);
            }
         }

         return changeCount;
      }

      /// <summary>
      /// Compares the node-only fields for each node ID held by "from". It appends one record per
      /// node type that differs and returns the number of differing fields.
      /// </summary>
      private int CalculateNodeElementTypeDataChanges()
      {
         int changeCount = 0;

         int[] nodeElementTypeIDs = FromSymbologyDefinition.GetNodeElementTypeIDs();
         for (int i = 0; i < nodeElementTypeIDs.Length; i++)
         {
            int nodeElementTypeDefinitionID = nodeElementTypeIDs[i];
            SymbologyDefinitionNodeElementTypeData fromNodeElementTypeData = FromSymbologyDefinition.GetNodeElementTypeData(nodeElementTypeDefinitionID);
            SymbologyDefinitionNodeElementTypeData toNodeElementTypeData = ToSymbologyDefinition.GetNodeElementTypeData(nodeElementTypeDefinitionID);

            int previousChangeCount = changeCount;
            SymbologyDefinitionChangeNodeElementTypeData nodeElementTypeDataChange = new SymbologyDefinitionChangeNodeElementTypeData();
            if (fromNodeElementTypeData.SymbolSizeMultiplier != toNodeElementTypeData.SymbolSizeMultiplier)
            {
               // The record property is spelled SymbolSizeMutliplier, while the data property is
               // SymbolSizeMultiplier.
               nodeElementTypeDataChange.SymbolSizeMutliplier = toNodeElementTypeData.SymbolSizeMultiplier;
               changeCount++;
            }
            if (fromNodeElementTypeData.ShowAttachedLinkDecorations != toNodeElementTypeData.ShowAttachedLinkDecorations)
            {
               nodeElementTypeDataChange.ShowAttachedLinkDecorations = toNodeElementTypeData.ShowAttachedLinkDecorations;
               changeCount++;
            }


            // As in the shared pass, a record is stored only when this node type changed
            // something.
            if (previousChangeCount < changeCount)
            {
               ElementSymbologyNodeElementType nodeElementTypeDefinition = IDToNodeElementTypeDefinitionMap[toNodeElementTypeData.ID];
               nodeElementTypeDataChange.ElementTypeID = nodeElementTypeDefinition.ElementTypeID;
               NodeElementTypeDataChangesList.Add(nodeElementTypeDataChange);
            }
         }

         return changeCount;
      }

      /// <summary>
      /// Compares the link-only fields: flow arrows, symbol size multiplier and line width
      /// multiplier. Each difference counts one, and the fields are collected in one record per
      /// link type.
      /// </summary>
      private int CalculateLinkElementTypeDataChanges()
      {
         int changeCount = 0;

         int[] linkElementTypeIDs = FromSymbologyDefinition.GetLinkElementTypeIDs();
         for (int i = 0; i < linkElementTypeIDs.Length; i++)
         {
            int linkElementTypeDefinitionID = linkElementTypeIDs[i];
            SymbologyDefinitionLinkElementTypeData fromLinkElementTypeData = FromSymbologyDefinition.GetLinkElementTypeData(linkElementTypeDefinitionID);
            SymbologyDefinitionLinkElementTypeData toLinkElementTypeData = ToSymbologyDefinition.GetLinkElementTypeData(linkElementTypeDefinitionID);

            int previousChangeCount = changeCount;
            SymbologyDefinitionChangeLinkElementTypeData linkElementTypeDataChange = new SymbologyDefinitionChangeLinkElementTypeData();

            if (fromLinkElementTypeData.ShowFlowArrows != toLinkElementTypeData.ShowFlowArrows)
            {
               linkElementTypeDataChange.ShowFlowArrows = toLinkElementTypeData.ShowFlowArrows;
               changeCount++;
            }
            if (fromLinkElementTypeData.SymbolSizeMultiplier != toLinkElementTypeData.SymbolSizeMultiplier)
            {
               linkElementTypeDataChange.SymbolSizeMutliplier = toLinkElementTypeData.SymbolSizeMultiplier;
               changeCount++;
            }
            if (fromLinkElementTypeData.LineWidthMultiplier != toLinkElementTypeData.LineWidthMultiplier)
            {
               linkElementTypeDataChange.LineWidthMultiplier = toLinkElementTypeData.LineWidthMultiplier;
               changeCount++;
            }


            // The record is stored only when at least one of the three link fields differs. Its
            // ElementTypeID comes from the link map.
            if (previousChangeCount < changeCount)
            {
               ElementSymbologyLinkElementType linkElementTypeDefinition = IDToLinkElementTypeDefinitionMap[toLinkElementTypeData.ID];
               linkElementTypeDataChange.ElementTypeID = linkElementTypeDefinition.ElementTypeID;
               LinkElementTypeDataChangesList.Add(linkElementTypeDataChange);
            }
         }

         return changeCount;
      }

      /// <summary>
      /// Maps each element the manager lists by its ID. The dictionary is sized to the element
      /// count up front. An element of another type makes the cast throw InvalidCastException, and
      /// two elements sharing an ID make Dictionary.Add throw ArgumentException.
      /// </summary>
      private Dictionary<int, TElementSymbologyType> BuildElementSymbologyMap<TElementSymbologyType, TElementSymbologyTypeManager>(TElementSymbologyTypeManager manager)
         where TElementSymbologyType : ElementSymbology
         where TElementSymbologyTypeManager : ElementSymbologyManager
      {
         ElementListManagerElementCollection elements = manager.Elements();
         Dictionary<int, TElementSymbologyType> idMap = new Dictionary<int, TElementSymbologyType>(elements.Count);

         foreach (IElementListManagerElement element in elements)
         {
            TElementSymbologyType elementSymbology = (TElementSymbologyType)element;
            idMap.Add(elementSymbology.ID, elementSymbology);
         }

         return idMap;
      }

      #region SymbologyDefinitionChange_x_Annotation_ColorCoding_ElementType public classes
      /// <summary>
      /// Plain value holders returned to callers. The helper fills them, and they carry no logic of
      /// their own.
      /// </summary>
      public class SymbologyDefinitionChangeAnnotationVisibility
      {
         private int m_elementTypeId;
         private int m_annotationId;
         private bool m_visible;

         public SymbologyDefinitionChangeAnnotationVisibility()
         {
         }

         public int ElementTypeID
         {
            get
            {
               return m_elementTypeId;
            }
            set
            {
               m_elementTypeId = value;
            }
         }

         public int AnnotationID
         {
            get
            {
               return m_annotationId;
            }
            set
            {
               m_annotationId = value;
            }
         }

         public bool Visible
         {
            get
            {
               return m_visible;
            }
            set
            {
               m_visible = value;
            }
         }
      }

      /// <summary>
      /// A color coding toggle, stored in the dictionary under ElementTypeID.
      /// </summary>
      public class SymbologyDefinitionChangeColorCodingVisibility
      {
         private int m_elementTypeId;
         private int m_colorCodingId;
         private bool m_visible;

         public SymbologyDefinitionChangeColorCodingVisibility()
         {
         }

         public int ElementTypeID
         {
            get
            {
               return m_elementTypeId;
            }
            set
            {
               m_elementTypeId = value;
            }
         }

         public int ColorCodingID
         {
            get
            {
               return m_colorCodingId;
            }
            set
            {
               m_colorCodingId = value;
            }
         }

         public bool Visible
         {
            get
            {
               return m_visible;
            }
            set
            {
               m_visible = value;
            }
         }
      }

      /// <summary>
      /// An element type toggle. The same class serves nodes, links and polygons.
      /// </summary>
      public class SymbologyDefinitionChangeElementTypeVisibility
      {
         private int m_elementTypeId;
         private bool m_visible;

         public SymbologyDefinitionChangeElementTypeVisibility()
         {
         }

         public int ElementTypeID
         {
            get
            {
               return m_elementTypeId;
            }
            set
            {
               m_elementTypeId = value;
            }
         }

         public bool Visible
         {
            get
            {
               return m_visible;
            }
            set
            {
               m_visible = value;
            }
         }
      }

      /// <summary>
      /// Each field stays null until it is set, and a set field means "this value is part of the
      /// change". The Has...Change properties expose that state, and the value getters below throw
      /// if read while unset.
      /// </summary>
      public class SymbologyDefinitionChangeSharedElementTypeData
      {
         private int m_elementTypeId;
         private Color? m_defaultColor;
         private SymbolStyle? m_displayStyle;
         private bool? m_zoomDependentVisibilityEnabled;
         private double? m_maximumZoomThreshold;
         private double? m_minimumZoomThreshold;
         private bool? m_applyZoomThresholdToLayerSymbol;
         private bool? m_applyZoomThresholdToDecorations;
         private bool? m_applyZoomThresholdToAnnotation;

         public SymbologyDefinitionChangeSharedElementTypeData()
         {
         }

         /// <summary>
         /// True once DefaultColor has been assigned, even if it was assigned the same color it
         /// already had.
         /// </summary>
         public bool HasDefaultColorChange
         {
            get
            {
               return m_defaultColor.HasValue;
            }
         }
         public bool HasDisplayStyleChange
         {
            get
            {
               return m_displayStyle.HasValue;
            }
         }
         public bool HasZoomDependentVisibilityEnabledChange
         {
            get
            {
               return m_zoomDependentVisibilityEnabled.HasValue;
            }
         }
         public bool HasMaximumZoomThresholdChange
         {
            get
            {
               return m_maximumZoomThreshold.HasValue;
            }
         }
         public bool HasMinimumZoomThresholdChange
         {
            get
            {
               return m_minimumZoomThreshold.HasValue;
            }
         }
         public bool HasApplyZoomThresholdToLayerSymbolChange
         {
            get
            {
               return m_applyZoomThresholdToLayerSymbol.HasValue;
            }
         }
         public bool HasApplyZoomThresholdToDecorationsChange
         {
            get
            {
               return m_applyZoomThresholdToDecorations.HasValue;
            }
         }
         public bool HasApplyZoomThresholdToAnnotationChange
         {
            get
            {
               return m_applyZoomThresholdToAnnotation.HasValue;
            }
         }

         public int ElementTypeID
         {
            get
            {
               return m_elementTypeId;
            }
            set
            {
               m_elementTypeId = value;
            }
         }

         /// <summary>
         /// Reading the value while HasDefaultColorChange is false throws InvalidOperationException
         /// from Nullable.Value, so callers must check the matching Has property first.
         /// </summary>
         public Color DefaultColor
         {
            get
            {
               return m_defaultColor.Value;
            }
            set
            {
               m_defaultColor = value;
            }
         }

         public SymbolStyle DisplayStyle
         {
            get
            {
               return m_displayStyle.Value;
            }
            set
            {
               m_displayStyle = value;
            }
         }

         /// <summary>
         /// The helper may set this even when the switch itself did not change, because an apply
         /// flag change copies it along. HasZoomDependentVisibilityEnabledChange therefore means
         /// "carried", not strictly "differs".
         /// </summary>
         public bool ZoomDependentVisibilityEnabled
         {
            get
            {
               return m_zoomDependentVisibilityEnabled.Value;
            }
            set
            {
               m_zoomDependentVisibilityEnabled = value;
            }
         }

         /// <summary>
         /// Can be set by a direct threshold change or copied along with a zoom switch or apply
         /// flag change.
         /// </summary>
         public double MaximumZoomThreshold
         {
            get
            {
               return m_maximumZoomThreshold.Value;
            }
            set
            {
               m_maximumZoomThreshold = value;
            }
         }

         public double MinimumZoomThreshold
         {
            get
            {
               return m_minimumZoomThreshold.Value;
            }
            set
            {
               m_minimumZoomThreshold = value;
            }
         }

         public bool ApplyZoomThresholdToLayerSymbol
         {
            get
            {
               return m_applyZoomThresholdToLayerSymbol.Value;
            }
            set
            {
               m_applyZoomThresholdToLayerSymbol = value;
            }
         }

         public bool ApplyZoomThresholdToDecorations
         {
            get
            {
               return m_applyZoomThresholdToDecorations.Value;
            }
            set
            {
               m_applyZoomThresholdToDecorations = value;
            }
         }

         public bool ApplyZoomThresholdToAnnotation
         {
            get
            {
               return m_applyZoomThresholdToAnnotation.Value;
            }
            set
            {
               m_applyZoomThresholdToAnnotation = value;
            }
         }
      }

      /// <summary>
      /// Node-specific change. Unset fields mean no change, and their getters throw if read.
      /// </summary>
      public class SymbologyDefinitionChangeNodeElementTypeData
      {
         private int m_elementTypeId;
         private double? m_symbolSizeMultiplier;
         private bool? m_showAttachedLinkDecorations;

         public SymbologyDefinitionChangeNodeElementTypeData()
         {
         }

         /// <summary>
         /// Reports whether SymbolSizeMutliplier was assigned.
         /// </summary>
         public bool HasSymbologySizeMultiplierChange
         {
            get
            {
               return m_symbolSizeMultiplier.HasValue;
            }
         }

         public bool HasShowAttachedLinkDecorationsChange
         {
            get
            {
               return m_showAttachedLinkDecorations.HasValue;
            }
         }

         public int ElementTypeID
         {
            get
            {
               return m_elementTypeId;
            }
            set
            {
               m_elementTypeId = value;
            }
         }

         public double SymbolSizeMutliplier
         {
            get
            {
               return m_symbolSizeMultiplier.Value;
            }
            set
            {
               m_symbolSizeMultiplier = value;
            }
         }

         public bool ShowAttachedLinkDecorations
         {
            get
            {
               return m_showAttachedLinkDecorations.Value;
            }
            set
            {
               m_showAttachedLinkDecorations = value;
            }
         }
      }

      /// <summary>
      /// Link-specific change, built the same way as the node record. Each nullable field is set
      /// only when that value differs.
      /// </summary>
      public class SymbologyDefinitionChangeLinkElementTypeData
      {
         private int m_elementTypeId;
         private bool? m_showFlowArrows;
         private double? m_symbolSizeMultiplier;
         private double? m_lineWidthMultiplier;

         public SymbologyDefinitionChangeLinkElementTypeData()
         {
         }

         public bool HasShowFlowArrowsChange
         {
            get
            {
               return m_showFlowArrows.HasValue;
            }
         }

         public bool HasSymbologySizeMultiplierChange
         {
            get
            {
               return m_symbolSizeMultiplier.HasValue;
            }
         }

         public bool HasLineWidthMultiplierChange
         {
            get
            {
               return m_lineWidthMultiplier.HasValue;
            }
         }

         public int ElementTypeID
         {
            get
            {
               return m_elementTypeId;
            }
            set
            {
               m_elementTypeId = value;
            }
         }

         public bool ShowFlowArrows
         {
            get
            {
               return m_showFlowArrows.Value;
            }
            set
            {
               m_showFlowArrows = value;
            }
         }

         public double SymbolSizeMutliplier
         {
            get
            {
               return m_symbolSizeMultiplier.Value;
            }
            set
            {
               m_symbolSizeMultiplier = value;
            }
         }

         /// <summary>
         /// Throws if read while HasLineWidthMultiplierChange is false.
         /// </summary>
         public double LineWidthMultiplier
         {
            get
            {
               return m_lineWidthMultiplier.Value;
            }
            set
            {
               m_lineWidthMultiplier = value;
            }
         }
      }
      #endregion
   }
}
