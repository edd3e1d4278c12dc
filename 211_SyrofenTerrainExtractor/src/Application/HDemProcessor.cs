/*
 * Assigns a ground elevation to network nodes from a terrain source and collects the results.
 * LoadElevationsFromDEM reads the units from the layer settings. It then picks which ids to
 * process: a stored selection set, the current feature selection, or every element. It hands these
 * to one of three ProcessAllElementTypes overloads, which loop over node element types and call
 * ProcessElementsGiven. ProcessElementsGiven reads each node's point and gets its elevation. The
 * elevation comes from the map built by CreateNodeIdElevationMap, or from the spatial client when
 * no map was built. In-range values are appended to the static m_results list. A single progress
 * form in m_frmProgress is shared by all levels. Whichever level creates it is the one that closes
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Syrofen.Mapping.Support;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.TerrainExtractor.Support;
using Syrofen.TerrainExtractor.Application;
using Syrofen.TerrainExtractor.Data.Store;

using Bentley.Civil.DTM;
using DTM = Bentley.Civil.DTM.DTM;
using Bentley.Geometry;


namespace Syrofen.TerrainExtractor.Application
{
	/// <summary>
	/// This class manages the extraction from a .dem or .dtm.
	/// </summary>
	public partial class HDemProcessor
	{
    /// <summary>
    /// StopAnimation keeps the animation form open until at least this many milliseconds have
    /// passed since StartAnimation.
    /// </summary>
    private const double MIN_ANIMATION_DISPLAY_MS = 500;

    /// <summary>
    /// These are compared with element type ids. The junction and storm junction ids are
    /// alternatives in CreateNodeIdElevationMap. The global junction id is excluded by
    /// ShouldProcessElementType, but ShouldProcessElement always accepts it.
    /// </summary>
    private const int JUNCTION_ELEMENT_TYPE = 20;
    private const int STORM_JUNCTION_ELEMENT_TYPE = 50;
    private const int OUTFALL_ELEMENT_TYPE = 57;
    private const int GLOBAL_JUNCTION_ELEMENT_TYPE = 70;

     /// <summary>
     /// Static, so every instance shares one list. The constructor replaces it, and each in-range
     /// element processed after that is appended, across repeated runs on the same instance.
     /// </summary>
     static private ArrayList m_results;

     /// <summary>
     /// Static, and set by every constructor call. The static DomainDataSet property reads through
     /// it, so all static helpers work on the most recently passed project.
     /// </summary>
     static private IDomainProject CurrentProject;
     /// <summary>
     /// Null when no progress window is open. CreateProgressWindow builds it only when it is null,
     /// and CloseProgressWindow sets it back to null.
     /// </summary>
     private ProgressIndicatorForm m_frmProgress;

     private ITRexSpatialClient m_TRexClient;

     private Syrofen.Support.Support.HmCodeTimer m_Timer = new Syrofen.Support.Support.HmCodeTimer();

     // Only used by LoadDem() to get elevations from the DTM instead of having to drape every node.
     private IDictionary m_nodeIdGroundElevMap; 
     /// <summary>
     /// Has the same keys as m_nodeIdGroundElevMap. A value is true only when the drape landed on
     /// the surface.
     /// </summary>
     private IDictionary m_nodeIdIsValidMap; 

     /// <summary>
     /// Copied from the layer settings on each load. When true, ShouldProcessElement skips the
     /// active-topology check.
     /// </summary>
     private bool m_ProcessInactiveElements = false;

     /// <summary>
     /// m_ZUnit is the unit the raw elevations are in, and each result is converted from it to
     /// feet. m_XYUnit is the working unit for point coordinates when no projection is done.
     /// </summary>
     private Unit m_ZUnit = Unit.Feet;
     private Unit m_XYUnit = Unit.Feet;

     /// <summary>
     /// A timestamp taken from m_Timer in StartAnimation. StopAnimation measures the display time
     /// against it.
     /// </summary>
     private double m_AnimationStartedTime;

		 /// <summary>
		 /// Clears any earlier results by replacing the shared static list, then records the
		 /// project and the spatial client used for elevation lookups.
		 /// </summary>
		 public HDemProcessor(IDomainProject project, ITRexSpatialClient trexClient)
		 {
      m_results = new ArrayList();

      CurrentProject = project;
      m_TRexClient = trexClient;
     }

     /// <summary>
     /// Access this when the module is finished to get the DEM Results out.
     /// Before implementing this, I accidentally returned a different instance of
     /// results each time.  Thus, the last time called, only the last flyover results
     /// were returned.
     /// </summary>
     /// <returns></returns>
     public static ArrayList GetResults()
     {
       // Returns the same static instance on every call. Results gathered by several runs since
       // construction therefore all appear in the one list.
       return m_results;
     }

     public IList LoadDEM(LayerSelectionData layerData, IDomainProject project, Syrofen.Mapping.Support.IFeatureManager featureManager, System.Windows.Forms.Form parentForm)
     {
       // Forwards to the overload with showProgress set to true.
       return LoadDEM(layerData, project, featureManager, parentForm, true);
     }

     /// <summary>
     /// This is required because the DTM object is a port of the unmanaged C++ HM_DTM object.
     /// It wraps the native C++ object in the "using..." statement, thus we have to call
     /// it's dispose routine as well.
     /// </summary>
     /// <param name="dtmObj"></param>
     public static void DisposeDTM(Object dtmObj)
     {
       // Throws InvalidCastException if the object is not a DTM. The local is set to null only
       // inside this method.
       DTM dtm = (DTM)dtmObj;
       dtm.Dispose();
       dtm = null;
     }

  /// <summary>
  /// Imports the surfaces and keeps only the first one, which must triangulate. Any import
  /// exception is replaced by an ApplicationException with a localized message. An empty import
  /// also throws, so a successful return always holds a triangulated DTM.
  /// </summary>
  private DTM ReadLandXMLFile(string filePath)
  {
    DTM dtm = null;
    DTM[] dtmArray;
    try
    {
      dtmArray = Bentley.Civil.LandXml.LandXml.GetInstance().ImportSurfaces(filePath);
    }
    catch
    {
      throw new ApplicationException(TextManager.Current["ht.UnableToLoadLandXmlFile"]);
    }

    if (dtmArray.Length != 0)
    {
      dtm = dtmArray[0];
      if (!dtm.Triangulate().Success)
      {
        throw new ApplicationException(TextManager.Current["ht.UnableToTriangulateData", TextManager.Current["ht.ClipDataBasedOnModel"]]);
      }
    }
    
    // This check comes after the first block, so an empty array skips triangulation and reaches
    // this throw.
    if (dtmArray.Length == 0)
    {
      throw new ApplicationException(TextManager.Current["NoSurfaceInTerrainModel"]);
    }
    return dtm;
  }

    /// <summary>
    /// Drapes every junction and outfall point onto the DTM once and stores the results in two
    /// maps. Afterwards ProcessElementsGiven reads elevations from these maps instead of asking the
    /// spatial client. Node types outside these two sets get no entry, so they later come out as
    /// out of range.
    /// </summary>
    private void CreateNodeIdElevationMap(LayerSelectionData layerData, DTM dtm)
    {
      // we know we're going to be accessing the node geometry 
      // field, so let's cache it so we don't read every node's geometry value from the database.
      // accessing the cached geometry is significantly faster than reading it from the details table.
      int junctionType;
      // Uses the junction type if the data set defines it, and the storm junction type otherwise.
      // Only one of the two is mapped.
      if (DomainDataSet.DomainDataSetType().DomainElementTypeExists(JUNCTION_ELEMENT_TYPE))
      {
        junctionType = JUNCTION_ELEMENT_TYPE;
      }
      else
      {
        junctionType = STORM_JUNCTION_ELEMENT_TYPE;
      }
      IGeometryPointField junctionPointField = (IGeometryPointField)DomainDataSet.FieldManager.DomainElementField("HMIGeometry", 1, junctionType);
      // The working unit is set before GetValues so the returned coordinates are in the layer's XY
      // unit. The drape compares them directly against the DTM.
      junctionPointField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(layerData.XYUnit);
      IDictionary nodeIdPointMap = junctionPointField.GetValues();

      IGeometryPointField outfallPointField = (IGeometryPointField)DomainDataSet.FieldManager.DomainElementField("HMIGeometry", 1, OUTFALL_ELEMENT_TYPE);
      outfallPointField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(layerData.XYUnit);
      IDictionary OutfallNodeIdPointMap = outfallPointField.GetValues();

      // capacity equal to number of junctions plus number of outfalls
      m_nodeIdGroundElevMap = new Hashtable(nodeIdPointMap.Count + OutfallNodeIdPointMap.Count);
      m_nodeIdIsValidMap = new Hashtable(nodeIdPointMap.Count + OutfallNodeIdPointMap.Count);

      // Both dictionaries go into the same Hashtables. An id present in both would make
      // Hashtable.Add throw ArgumentException.
      AddNodeElevationsToMap(dtm, nodeIdPointMap);
      AddNodeElevationsToMap(dtm, OutfallNodeIdPointMap);
    }

    /// <summary>
    /// Adds one entry per node to each of the two maps, keyed by node id.
    /// </summary>
    private void AddNodeElevationsToMap(DTM dtm, IDictionary nodeGeometryMap)
    {
      IDictionaryEnumerator geometryEnumerator = nodeGeometryMap.GetEnumerator();
      while (geometryEnumerator.MoveNext())
      {
        int nodeID = (int)geometryEnumerator.Key;
        GeometryPoint geometryPoint = (GeometryPoint)geometryEnumerator.Value;
        float elevationValue = default(float);
        bool isValid = false;

        // Z is set to 0 because DrapePoint only uses X and Y to find the surface height there.
        DPoint3d point = new DPoint3d(geometryPoint.X, geometryPoint.Y, 0);
        DTMDrapedPoint drapedPoint = dtm.DrapePoint(point);

        // A point outside the TIN or the DTM keeps elevation 0 and valid false. Any other drape
        // code counts as a hit.
        if (drapedPoint.Code != DTMDrapedPointCode.OutsideTin && 
            drapedPoint.Code != DTMDrapedPointCode.OutsideDtm)
        {
          elevationValue = (float)drapedPoint.Coordinates.Z;
          isValid = true;
        }
        m_nodeIdGroundElevMap.Add(nodeID, elevationValue);
        m_nodeIdIsValidMap.Add(nodeID, isValid);
      }
    }

    /// <summary>
    /// Runs the extraction for the chosen scope and turns the outcome into a result list or null.
    /// The user is warned when no element was in range, and told when only some were out of range.
    /// </summary>
    private IList LoadElevationsFromDEM(LayerSelectionData layerData, IDomainProject project, IFeatureManager featureManager, Form parentForm, bool showProgress)
    {
      bool useSelectionSet = layerData.UseSelectionSet;
      bool useCurrentSelection = layerData.UseCurrentSelection;
      bool zeroElevResultsFound;
      // Whether the spatial client has full projection information. This is passed down as
      // doProject and decides the XY working unit in ProcessElementsGiven.
      bool hasSRAndDoProject = TRexClient.HasAllProjectionInfo;
      long numAssigned = 0;
      bool userCanceled = false;
      long outOfRange = 0;

      m_ZUnit = layerData.ZUnit;
      // Spot elevation sources always use feet for XY, whatever unit the layer settings give.
      if (layerData.DataSourceType.DEMType == DemTypes.SpotElevation)
      {
        m_XYUnit = Unit.Feet;
      }
      else
      {
        m_XYUnit = layerData.XYUnit;
      }
      m_ProcessInactiveElements = layerData.ProcessInactiveElements;

      IList result;

      try
      {
        // The selection set takes precedence over the current selection. Only when neither flag is
        // set are all elements processed.
        if (useSelectionSet)
        {
          int selectionSetId = layerData.SelectionSet;
          ISelectionSet selectionSet = (ISelectionSet) project.DomainDataSet.SelectionSetManager.Element(selectionSetId);
          numAssigned = ProcessAllElementTypes(project, hasSRAndDoProject, parentForm, showProgress, selectionSet, out zeroElevResultsFound, out userCanceled, out outOfRange);
        }
        else if (useCurrentSelection)
        {
          ElementIdentifier[] currentSelection;
          featureManager.GetSelectedElementIdentifiers(project, out currentSelection);
          numAssigned = ProcessAllElementTypes(project, hasSRAndDoProject, parentForm, showProgress, currentSelection, out zeroElevResultsFound, out userCanceled, out outOfRange);
        }
        else
        {
          numAssigned = ProcessAllElementTypes(project, hasSRAndDoProject, parentForm, showProgress, out zeroElevResultsFound, out userCanceled, out outOfRange);
        }
      }
      catch(HProgressIndicatorException)
      {
        return null;
      }
      catch
      {
        throw new ApplicationException(TextManager.Current["eewErrorModelNotProcessed"]);
      }
      finally
      {
        // CloseProgressWindow does nothing when no window is open, so this is harmless after a
        // normal return.
        CloseProgressWindow(); // just in case the above method call threw an exception and didn't close the form.
      }

      result = HDemProcessor.GetResults();
      // A cancel gives null with no message. No in-range element at all gives a warning and null;
      // this includes the case where nothing was processed, because empty id lists report allZero
      // true. Some out-of-range elements give an information message, and the results are still
      // returned.
      if (userCanceled) 
      {
        result = null;
      }
      else if (zeroElevResultsFound)
      {
        MessageBox.Show(TextManager.Current["eewAllOutOfRangeMessagePart1"] +
                        "\n\n" +
                        TextManager.Current["eewAllOutOfRangeMessagePart2"],
                        TextManager.Current["eewAllOutOfRangeCaption"],
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
        result = null;
      }
      else if (outOfRange > 0)
      {
        MessageBox.Show(outOfRange.ToString() + TextManager.Current["eewSomeOutOfRangeMessagePart1"] + "\n" +
                        TextManager.Current["eewSomeOutOfRangeMessagePart2"],
                        TextManager.Current["eewSomeOutOfRangeCaption"],
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
      }
      return result;
    }

    /// <summary>
    /// Used for the progress task caption of each element type.
    /// </summary>
    private static string GetNameOfElementType(int elementType)
    {
      return SupportLibrary.GetNameOfElementType(elementType);
    }

    /// <summary>
    /// Processes the current feature selection one element type at a time. The progress window is
    /// opened first; if that fails, HProgressIndicatorException is thrown before any element is
    /// read. The finally block closes the window only if this call created it, and sets wasAborted
    /// and numOutOfRange even when an exception propagates.
    /// </summary>
    private long ProcessAllElementTypes(IDomainProject project,
                                        bool doProject,
                                        Form progressOwner,
                                        bool showProgress,
                                        ElementIdentifier[] selection,
                                        out bool allZero,
                                        out bool wasAborted,
                                        out long numOutOfRange)
    {
      long numProcessed = 0;
      bool tempAllZero;
      bool tempWasAborted = false;
      long tempOutOfRange = 0;
      long outOfRange = 0;

      // allZero starts true and is ANDed with each type's flag. It ends true only if no processed
      // type had an in-range element. For example, with types A and B both all out of range it
      // stays true; if B had one hit it becomes false.
      allZero = true;
      wasAborted = false;
      numOutOfRange = 0;
      bool createdProgressWindow = false;

      try 
      {
        if(showProgress) 
        {
          createdProgressWindow = CreateProgressWindow(progressOwner);
        }
      }
      catch
      {
        throw new HProgressIndicatorException(TextManager.Current["eewCouldNotOpenProgressWindow"]);
      }

      try
      {
        Syrofen.Domain.DomainElementTypeCollection elementTypes = DomainDataSet.DomainDataSetType().DomainElementTypes(false); // get the by-id list of element types
        for(int i = 0; i < elementTypes.Count; i++) 
        {
          if(ShouldProcessElementType(elementTypes[i].Id)) 
          {
              numProcessed +=
                ProcessElementType(project,
                                   elementTypes[i].Id,
                                   doProject,
                                   progressOwner,
                                   showProgress,
                                   selection,
                                   out tempAllZero,
                                   out tempWasAborted,
                                   out tempOutOfRange);
              allZero = allZero && tempAllZero;
              outOfRange += tempOutOfRange;
              // An abort inside one type skips every remaining type. The totals gathered so far
              // are kept.
              if(tempWasAborted) 
              {
                break;
              }
          }
        } // loop by element type
        
        return numProcessed;
      }
      catch
      {
        throw;
      }
      finally
      {
        // ensure that the progress form gets closed if necessary
        try 
        {
          if(createdProgressWindow) 
          {
            CloseProgressWindow();
          }
        }
        catch
        {
          throw new HProgressIndicatorException(TextManager.Current["eewCouldNotCloseProgressWindow"]);
        }
        wasAborted = tempWasAborted;
        numOutOfRange = outOfRange;
      }
    } // ProcessAllElementTypes

    /// <summary>
    /// Narrows the feature selection to ids of this element type, sets up a progress task for them
    /// and processes them.
    /// </summary>
    private long ProcessElementType(IDomainProject project,
                                    int elementType,
                                    bool doProject,
                                    Form progressOwner,
                                    bool showProgress,
                                    ElementIdentifier[] selection,
                                    out bool allZero,
                                    out bool wasAborted,
                                    out long numOutOfRange)
    {
      bool createdProgressWindow = false;

      // figure out number of elements
      HmIDCollection ids = GetElementIdsOfType(elementType, selection);
      int idsCount = ids.Count;
        
      if (showProgress)
      {
        createdProgressWindow = SetupProgressWindow(elementType, idsCount, progressOwner);
      }

      // With an empty selection the filtered list is empty, and ProcessElementsGiven returns 0
      // with allZero true.
      return ProcessElementsGiven(project, elementType, doProject, progressOwner, showProgress, ids, out allZero, out wasAborted, out numOutOfRange);
    } // ProcessElementType

    /// <summary>
    /// Takes every id of the element type from its element manager. The progress task is set up
    /// inside ProcessElementsGiven.
    /// </summary>
    private long ProcessElementType(IDomainProject project,
                                    int elementType,
                                    bool doProject,
                                    Form progressOwner,
                                    bool showProgress,
                                    out bool allZero,
                                    out bool wasAborted,
                                    out long numOutOfRange)
    {
      IDomainElementManager elementManager = DomainDataSet.DomainElementManager(elementType);
      HmIDCollection ids = elementManager.ElementIDs();

      return ProcessElementsGiven(project, elementType, doProject, progressOwner, showProgress, ids, out allZero, out wasAborted, out numOutOfRange);
    }

    /// <summary>
    /// The core per-element loop, shared by all scopes. It picks the XY working unit and gets each
    /// element's elevation. In-range elements become DemResultData entries and the rest are counted
    /// as out of range. It returns the number assigned, and reports whether none were in range and
    /// whether the user aborted.
    /// </summary>
    private long ProcessElementsGiven(IDomainProject project,
                                      int elementType,
                                      bool doProject,
                                      Form progressOwner,
                                      bool showProgress,
                                      HmIDCollection ids,
                                      out bool allZero,
                                      out bool wasAborted,
                                      out long numOutOfRange)
    {
      // An empty id list returns at once. It adds no progress task and does not touch m_results.
      if (ids.Count <= 0)
      {
        allZero = true;
        wasAborted = false;
        numOutOfRange = 0;
        return 0;
      }

      bool createdProgressWindow = false;
      bool isValidNotZero = false;
      bool inRange = false;
      long numAssigned = 0;
      long outOfRange = 0;

      IDomainElementManager elementManager = DomainDataSet.DomainElementManager(elementType);
      if (showProgress)
      {
        createdProgressWindow = SetupProgressWindow(elementType, ids.Count, progressOwner);
      }

      float elevation;

      IGeometryPointField pointsField = (IGeometryPointField)elementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

      IField labelField;
      // Without projection, points are read in m_XYUnit. With projection, they are read in the XY
      // unit of the model's spatial reference, as given by the spatial client.
      if (!doProject)
      {
        // No X/Y unit conversion needed.
        pointsField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(m_XYUnit);
      }
      else
      {
        // X/Y Unit = Project Unit
        Unit projectXYUnit = m_TRexClient.GetModelSpatialReferenceXYUnit(project);
        pointsField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(projectXYUnit);
      }

      labelField = elementManager.ModelingElementField("Label");

      for (int i = 0; i < ids.Count; i++) 
      {
        int nodeID = ids[i];
        // Elements rejected here are neither counted as out of range nor stepped on the progress
        // bar.
        if (ShouldProcessElement(nodeID, elementType))
        {
          GeometryPoint point;
          try
          {
            point = pointsField.GetPoint(nodeID);
          }
          catch
          {
            throw;
          }

          // There are three sources for the elevation. With no map, the spatial client is asked. A
          // mapped id takes its cached drape value and validity. An id missing from an existing
          // map gets 0 and counts as out of range.
          if (m_nodeIdGroundElevMap == null)
          {
            elevation = m_TRexClient.GetElevationValue(point, doProject, nodeID, out inRange);
          }
          else if (m_nodeIdGroundElevMap.Contains(nodeID))
          {
            elevation = (float)m_nodeIdGroundElevMap[nodeID];
            inRange = (bool)m_nodeIdIsValidMap[nodeID];
          }
          else
          {
            elevation = 0.0f;
            inRange = false;
          }
          // Becomes true as soon as any element of this type is in range. It is inverted into
          // allZero when the method returns.
          isValidNotZero |= inRange;

          if (inRange)
          {
            String label = (String)labelField.GetValue(nodeID);
            // The label is read only for in-range elements. The stored elevation goes through
            // Unit.Feet.ConvertFrom with m_ZUnit as the source unit, so every result of every type
            // shares that one unit.
            double elevationInFeet = Unit.Feet.ConvertFrom(elevation, m_ZUnit);

            m_results.Add(new DemResultData(nodeID, elementType, label, elevationInFeet));
            ++numAssigned;
          }
          else
          {
            ++outOfRange;
          }

          try 
          {
            if(showProgress) 
            {
              // The abort flag is checked after each processed element. On abort the outs are set
              // and the loop index is returned without ending the task; the window is closed by
              // whichever level created it.
              if(m_frmProgress.IsAborted) 
              {
                allZero = isValidNotZero ? false : true;
                wasAborted = true;
                numOutOfRange = outOfRange;
                return i;
              }
              else 
              {
                m_frmProgress.IncrementStep();
              }
            }
          }
          catch
          {
            // Any failure while checking or stepping the progress bar becomes
            // HProgressIndicatorException. LoadElevationsFromDEM turns that into a null result.
            throw new HProgressIndicatorException(TextManager.Current["eewCouldNotUpdateProgressWindow"]);
          }
        }
      } // loop over each object in this element type

      // stop the progress bar
      try 
      {
        if(showProgress) 
        {
          // Ends this type's task. The window itself is closed only if this call opened it, which
          // does not happen when an outer level already holds the form.
          m_frmProgress.EndTask();
          if(createdProgressWindow) 
          {
            CloseProgressWindow();
          }
        }
      }
      catch
      {
        throw new HProgressIndicatorException(TextManager.Current["eewCouldNotCloseProgressWindow"]);
      }
      allZero = isValidNotZero ? false : true;
      wasAborted = false;
      numOutOfRange = outOfRange;
      return numAssigned;
    } // ProcessElementsGiven

    /// <summary>
    /// Processes every element of each node type. It opens and closes the progress window the same
    /// way as the selection overloads. The outs are set after the finally block, so if an exception
    /// is thrown they keep their initial values.
    /// </summary>
    private long ProcessAllElementTypes(IDomainProject project,
                                bool doProject,
                                Form progressOwner,
                                bool showProgress,
                                out bool allZero,
                                out bool wasAborted,
                                out long numOutOfRange)
    {
      long numProcessed = 0;
      bool tempAllZero;
      bool tempWasAborted = false;
      long tempOutOfRange = 0;
      long outOfRange = 0;

      allZero = true;
      wasAborted = false;
      numOutOfRange = 0;
      bool createdProgressWindow = false;

      try 
      {
        if(showProgress) 
        {
          createdProgressWindow = CreateProgressWindow(progressOwner);
        }
      }
      catch
      {
        throw new HProgressIndicatorException(TextManager.Current["eewCouldNotOpenProgressWindow"]);
      }

      try
      {
        Syrofen.Domain.DomainElementTypeCollection elementTypes = DomainDataSet.DomainDataSetType().DomainElementTypes(false); // get the by-id list of element types
        for(int i = 0; i < elementTypes.Count; i++) 
        {
          if(ShouldProcessElementType(elementTypes[i].Id)) 
          {
            numProcessed +=
              ProcessElementType(project,
                elementTypes[i].Id,
                doProject,
                progressOwner,
                showProgress,
                out tempAllZero,
                out tempWasAborted,
                out tempOutOfRange);
            allZero = allZero && tempAllZero;
            outOfRange += tempOutOfRange;
            if(tempWasAborted) 
            {
              break;
            }
          }
        } // loop by element type
      }
      finally
      {
        // ensure that the progress form gets closed if necessary
        try 
        {
          if(createdProgressWindow) 
          {
            CloseProgressWindow();
          }
        }
        catch
        {
          throw new HProgressIndicatorException(TextManager.Current["eewCouldNotCloseProgressWindow"]);
        }
      }
      wasAborted = tempWasAborted;
      numOutOfRange = outOfRange;
      return numProcessed;
    } // ProcessAllElementTypes

    /// <summary>
    /// Narrows the selection set to existing ids of this element type, sets up a progress task and
    /// processes them.
    /// </summary>
    private long ProcessSelectionSetElementType(IDomainProject project,
                                                int elementType,
                                                bool doProject,
                                                Form progressOwner,
                                                bool showProgress,
                                                ISelectionSet selectionSet,
                                                out bool allZero,
                                                out bool wasAborted,
                                                out long numOutOfRange)
    {
      bool createdProgressWindow = false;

      IDomainElementManager elementManager = DomainDataSet.DomainElementManager(elementType);

      HmIDCollection ids = GetElementIdsOfType(elementType, selectionSet);
      int idsCount = ids.Count;
        
      if (showProgress)
      {
        createdProgressWindow = SetupProgressWindow(elementType, idsCount, progressOwner);
      }

      return ProcessElementsGiven(project, elementType, doProject, progressOwner, showProgress, ids, out allZero, out wasAborted, out numOutOfRange);
    } // ProcessSelectionSetElementType

    
    /// <summary>
    /// Loops over node element types, processing each against the stored selection set. It
    /// aggregates the counts and flags and stops on the first abort. The progress window it created
    /// is closed in finally, which also sets wasAborted and numOutOfRange.
    /// </summary>
    private long ProcessAllElementTypes(IDomainProject project,
                                        bool doProject,
                                        Form progressOwner,
                                        bool showProgress,
                                        ISelectionSet selectionSet,
                                        out bool allZero,
                                        out bool wasAborted,
                                        out long numOutOfRange)
    {
      long numProcessed = 0;
      bool tempAllZero;
      bool tempWasAborted = false;
      long tempOutOfRange = 0;
      long outOfRange = 0;

      allZero = true;
      wasAborted = false;
      numOutOfRange = 0;
      bool createdProgressWindow = false;

      try 
      {
        if(showProgress) 
        {
          createdProgressWindow = CreateProgressWindow(progressOwner);
        }
      }
      catch
      {
        throw new HProgressIndicatorException(TextManager.Current["eewCouldNotOpenProgressWindow"]);
      }

      try
      {
        Syrofen.Domain.DomainElementTypeCollection elementTypes = DomainDataSet.DomainDataSetType().DomainElementTypes(false); // get the by-id list of element types
        for(int i = 0; i < elementTypes.Count; i++) 
        {
          if(ShouldProcessElementType(elementTypes[i].Id)) 
          {
            numProcessed +=
              ProcessSelectionSetElementType(project,
                                             elementTypes[i].Id,
                                             doProject,
                                             progressOwner,
                                             showProgress,
                                             selectionSet,
                                             out tempAllZero,
                                             out tempWasAborted,
                                             out tempOutOfRange);
            allZero = allZero && tempAllZero;
            outOfRange += tempOutOfRange;
            if(tempWasAborted) 
            {
              break;
            }
          }
        } // loop by element type
        
        return numProcessed;
      }
      catch
      {
        throw;
      }
      finally
      {
        // ensure that the progress form gets closed if necessary
        try 
        {
          if(createdProgressWindow) 
          {
            CloseProgressWindow();
          }
        }
        catch
        {
          throw new HProgressIndicatorException(TextManager.Current["eewCouldNotCloseProgressWindow"]);
        }
        wasAborted = tempWasAborted;
        numOutOfRange = outOfRange;
      }
    } // ProcessAllElementTypes

    /// <summary>
    /// Returns true for elements that have the HMIActiveTopologyIsActive
    /// field and have the field set to true.
    /// </summary>
    private bool ShouldProcessElement(int nodeID,
                                      int elementType)
    {
      // When inactive elements are included, every element passes without a database read.
      if (m_ProcessInactiveElements)
      {
        return true;
      }

      // Global junctions will always have the hmi_active_topology flag set to 0.
      // Ideally, the flag wouldn't be turned on and we wouldn't have to check element type,
      // but we don't have the time to safely wade through the hundreds of Abandon method calls.

      if (elementType == GLOBAL_JUNCTION_ELEMENT_TYPE)
      {
        return true;
      }

      //  Check ID
      //  ********************************************************************
      IDomainElementManager elementManager = DomainDataSet.DomainElementManager(elementType);
      // Reads the active-topology flag for this id and casts it straight to bool.
      IField hmiActiveTopologyIsActive = elementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
      return (bool)hmiActiveTopologyIsActive.GetValue(nodeID);
    }

    /// <summary>
    /// Returns true only when it opened a new form. The caller keeps that flag so nested calls
    /// reuse an open form without closing it. DoEvents lets the form paint before the long loop
    /// starts.
    /// </summary>
    private bool CreateProgressWindow(Form progressOwner)
    {
      bool createdProgressWindow = false;
      if(m_frmProgress == null) 
      {
        m_frmProgress = new ProgressIndicatorForm(true);
        m_frmProgress.Text = TextManager.Current["eewProgressWindowCaption"];
        m_frmProgress.Owner = progressOwner;
        m_frmProgress.Cursor = Cursors.WaitCursor;
        m_frmProgress.Show();
        System.Windows.Forms.Application.DoEvents();
        createdProgressWindow = true;
      }
      return createdProgressWindow;
    }

    /// <summary>
    /// Setting the field to null lets the next CreateProgressWindow build a fresh form.
    /// </summary>
    private void CloseProgressWindow()
    {
      if(m_frmProgress != null) 
      {
        m_frmProgress.Done();
        m_frmProgress.Cursor = Cursors.Default;
        m_frmProgress.Close();
        m_frmProgress = null;
      }
    }

    /// <summary>
    /// Opens the window if none is open, adds a task captioned with the element type name, and
    /// begins it with elementCount steps. Each IncrementStep in ProcessElementsGiven then advances
    /// it. Any failure becomes HProgressIndicatorException.
    /// </summary>
    private bool SetupProgressWindow(int elementType, int elementCount, Form progressOwner)
    {
      bool createdProgressWindow = false;
      try
      {
        createdProgressWindow = CreateProgressWindow(progressOwner);
        ProgressIndicatorTask progressTask = m_frmProgress.AddTask(GetNameOfElementType(elementType));
        progressTask.Steps = elementCount;
        m_frmProgress.IncrementTask();
        m_frmProgress.BeginTask(elementCount);
      }
      catch
      {
        throw new HProgressIndicatorException(TextManager.Current["eewCouldNotOpenProgressWindow"]);
      }
      return createdProgressWindow;
    }

    /// <summary>
    /// Reads every id stored in the selection set and keeps those of the given element type that
    /// still exist in the data set.
    /// </summary>
    private HmIDCollection GetElementIdsOfType(int elementType, ISelectionSet selectionSet)
    {
      IField selectedElementIDs = (IField)selectionSet.SelectionSetField("SelectionSetElementIDs");
      HmIDCollection allSelectedIds = (HmIDCollection)selectedElementIDs.GetValue(selectionSet.Id);
      HmIDCollection selectedIdsOfType = new HmIDCollection(allSelectedIds.Count);
      for (int i = 0; i < allSelectedIds.Count; i++)
      {
        // The type check runs first, so existence is looked up only for ids of the wanted type.
        if (DomainDataSet.DomainElementTypeID(allSelectedIds[i]) == elementType && DomainDataSet.Exists(allSelectedIds[i]))
        {
          selectedIdsOfType.Add(allSelectedIds[i]);
        }
      }
      return selectedIdsOfType;
    }

    // if you pass in the abstract selection, the length of the array
    // will be 0, in which case there's nothing to process
    private HmIDCollection GetElementIdsOfType(int elementType, ElementIdentifier[] selection)
    {
      // The capacity is an upper bound. The result holds only the identifiers whose ElementTypeID
      // matches.
      HmIDCollection selectedIdsOfType = new HmIDCollection(selection.Length);
      for (int i = 0; i < selection.Length; i++)
      {
        if (selection[i].ElementTypeID == elementType)
        {
          selectedIdsOfType.Add(selection[i].ID);
        }
      }
      return selectedIdsOfType;
    }



    /// <summary>
    /// Global junctions are always excluded. Every other type is accepted only if its shape type
    /// passes TRexLibrary.IsValidNodeShapeType.
    /// </summary>
    private bool ShouldProcessElementType(int elementType)
    {
      if (elementType == GLOBAL_JUNCTION_ELEMENT_TYPE)
      {
        return false;
      }

      DomainElementShapeType shapeType = DomainDataSet.DomainDataSetType().DomainElementType(elementType).DomainElementShapeType();
      return TRexLibrary.IsValidNodeShapeType(shapeType);
    }

    /// <summary>
    /// Shows a modeless animation form with the task text and a wait cursor. It records the start
    /// time that StopAnimation needs.
    /// </summary>
    private ProcessAnimationForm StartAnimation(string currentTask)
    {
      ProcessAnimationForm processAnimationForm = new ProcessAnimationForm((object)null, currentTask);
      processAnimationForm.StartPosition = FormStartPosition.CenterParent;
      processAnimationForm.Show();
      processAnimationForm.Cursor = Cursors.WaitCursor;
      System.Windows.Forms.Application.DoEvents();
      Cursor.Current = Cursors.WaitCursor;

      m_AnimationStartedTime = m_Timer.ElapsedMilliseconds;
      return processAnimationForm;
    }

    /// <summary>
    /// With a null form nothing happens. Otherwise it sleeps in 25 ms steps until
    /// MIN_ANIMATION_DISPLAY_MS has passed, then closes the form. For example, a stop 120 ms after
    /// the start waits about 380 ms more.
    /// </summary>
    private void StopAnimation(ProcessAnimationForm processAnimationForm)
    {
      // to ensure that we can actually read the text in the animation form, we want to make sure
      // it's shown a minimum amount of time.
      if (processAnimationForm != null)
      {
        double newProcessTime = m_Timer.ElapsedMilliseconds;
        while((newProcessTime - m_AnimationStartedTime) < MIN_ANIMATION_DISPLAY_MS)
        {
          System.Threading.Thread.Sleep(25);
          newProcessTime = m_Timer.ElapsedMilliseconds;
        }

        processAnimationForm.Close();
        Cursor.Current = Cursors.Default;
        System.Windows.Forms.Application.DoEvents();
      }
    }

    /// <summary>
    /// Check whether the user wants to continue with a DTM, but no Spatial Reference System.
    /// </summary>
    private bool CheckForSpatialReferencePrompt(bool doProject)
    {
      // The prompt appears only when no projection is done and the DEM supports a spatial
      // reference. OK continues with true, and Cancel returns false.
      if ((!doProject) && (TRexClient.DEMSupportsSpatialReference))
      {
        DialogResult result = MessageBox.Show(
          TextManager.Current["eewMissingSRMessagePart1"] + "\n" +
          "\n" +
          TextManager.Current["eewMissingSRMessagePart2"] + "\n" +
          TextManager.Current["eewMissingSRMessagePart3"],
          TextManager.Current["eewMissingSRCaption"], 
          MessageBoxButtons.OKCancel,
          MessageBoxIcon.Warning,
          MessageBoxDefaultButton.Button1);
        if (result == DialogResult.Cancel)
        {
          return false;
        }
      }
      return true;
    }

    private ITRexSpatialClient TRexClient
    {
      get{return m_TRexClient;}
    }

    /// <summary>
    /// Resolves through the static CurrentProject, so it needs a constructed instance first.
    /// </summary>
    private static IDomainDataSet DomainDataSet
    {
      get { return CurrentProject.DomainDataSet; }
    }
	} // end class HDemProcessor

} // end namespace
