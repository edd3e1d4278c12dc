/*
 * Builds solver input for junction chamber elements: for each element ID it reads the label,
 * elevations, rim choice, head loss, coordinates and transition length into a GVFManhole, and
 * creates a matching GVFSewerNode with empty unit-load lists. Progress is reported per element,
 * and loading stops with an EngineCancelException once the user cancels. When catchments exist and
 * a runner is present, catchment runoff is loaded onto the sewer nodes. The result is a table with
 * the manholes under ElementTypeId and the sewer nodes under key 100.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Zendadex.Library;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Zendadex
{
    /// <summary>
    /// Junction chamber data reader for Zendadex.
    /// </summary>
    public class SewerJunctionChamberDataReader : JunctionChamberDataReader
    {
	    #region Public methods
	    public SewerJunctionChamberDataReader(IEngineDataLoader engineDataReader, INumericalEngineInput engineInput) : 
            base(engineDataReader, engineInput) { }

        /// <summary>
        /// The isValidating flag is passed unchanged to every validation and notification call made
        /// while loading.
        /// </summary>
        public override IHmIDToObjectDictionary Load(bool isValidating)
        {
            // With no elements, the reads below are skipped and the same two keys are returned,
            // each holding an empty list.
            if (this.ModelingElementManager.Count > 0)
            {
                //Get HmiIDs
                HmIDCollection hmiIDCollection = EngineInput.GetElementIDs(ModelingElementType.DomainElement, ElementTypeId);
                IList nodeList = new ArrayList(hmiIDCollection.Count);
                IList gvfSewerNodes = new ArrayList(hmiIDCollection.Count);
                //Get Label alternatives and cast them to their proper type
                IHmIDToObjectDictionary idToLabelDictionary =
                    (IHmIDToObjectDictionary)this.ModelingElementManager.ModelingElementField("Label")
                        .GetValues();
                // Feet is set as the working unit before the values are read, and the same is done
                // for the transition length field below.
                IField physicalTopElevationField = GetAlternativeField("Physical_TopElevation", AlternativeType.PhysicalAlternative, ElementTypeId);
                ((IUnitizedField)physicalTopElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                IHmIDToDoubleDictionary idToTopElevationDictionary =
                    (IHmIDToDoubleDictionary)physicalTopElevationField.GetValues();
                IField physicalSetTopToGroundField = GetAlternativeField("Physical_SetTopToGroundElevation", AlternativeType.PhysicalAlternative, ElementTypeId);
                // This dictionary is left untyped, and each entry is unboxed to bool per element
                // in the loop.
                IDictionary idToSetTopToGroundDictionary = physicalSetTopToGroundField.GetValues();
                IField physicalTransitionLengthField = GetAlternativeField("Physical_TransitionLength", AlternativeType.PhysicalAlternative, ElementTypeId);
                ((IUnitizedField)physicalTransitionLengthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                IHmIDToDoubleDictionary idToTransitionLengthDictionary = (IHmIDToDoubleDictionary)physicalTransitionLengthField.GetValues();


                EngineLoadStepStartedEventArgs step = new EngineLoadStepStartedEventArgs();
                step.Description = TextManager.Current["SWRLoadingJunctionChambers"];
                ((SewerEngineDataLoader)EngineDataReader).UpdateLoadStatus(step);
                // Progress is computed from the index before the element is processed. For
                // example, element 0 of 20 reports ComputePercentage(0, 20) and the last reports
                // ComputePercentage(19, 20).
                for (int i = 0; i < hmiIDCollection.Count; i++)
                {
                    int elementID = hmiIDCollection[i];
                    ((ISewerEngineDataLoader) EngineDataReader).Progress = MathLibrary.ComputePercentage(i,
                        hmiIDCollection.Count);
                    EngineDataReader.CheckEngineLoadingStep();

                    // Cancellation is checked once per element, after CheckEngineLoadingStep.
                    // Nodes built before the exception are discarded with the local lists.
                    if (EngineDataReader.CancelledByUser)
                    {
                        throw new EngineCancelException(TextManager.Current["CalculationCancelledByUserMsg"]);
                    }

                    GVFManhole manhole = new GVFManhole();
                    manhole.HmiID = elementID;
                    manhole.Label = (string)idToLabelDictionary[elementID];
                    manhole.InvertElevation = this.PhysicalNodeInvertElevationMap[elementID];
                    manhole.GroundElevation = this.GravityNodeGroundElevationMap[elementID];
                    // When set-top-to-ground is true, the rim follows the ground elevation.
                    // Otherwise it takes the physical top elevation read in feet.
                    if ((bool)idToSetTopToGroundDictionary[elementID])
                    {
                        manhole.RimElevation = manhole.GroundElevation; 
                    }
                    else
                    {
                        manhole.RimElevation = idToTopElevationDictionary[elementID];
                    }

                    // Validation runs after the rim is chosen, so it checks the rim value that is
                    // actually stored on the manhole.
                    EngineDataReader.GravityStructureValidation
                        .ValidateElevations(elementID, manhole.InvertElevation, manhole.RimElevation, isValidating);
                    manhole.BoltedCover = true;

                    //Local Head Loss
                    LoadHeadlossData(manhole, elementID, isValidating);

                    this.ReadCoordinates(manhole);
                    //Transition Length
                    double transitionLength = idToTransitionLengthDictionary[elementID];
                    // A negative transition length only raises an error notification. The negative
                    // value is still assigned below.
                    if (transitionLength < 0)
                    {
                        EngineDataReader.StandardValidation.CreateValueNegativeNotification(NotificationLevel.Error,
                            elementID, TextManager.Current["Physical_TransitionLength"], isValidating);
                    }
                    // The transition length is what the manhole carries as its Diameter.
                    manhole.Diameter = transitionLength;
                    // Local constraints are set after the diameter and coordinates, just before
                    // the manhole is added to the list.
                    this.SetNodeLocalConstraint(manhole, isValidating);
                    nodeList.Add(manhole);

                    // There is one sewer node per manhole, sharing its ID and label and kept in
                    // the same order as nodeList.
                    GVFSewerNode gvfSewerNode = new GVFSewerNode();
                    gvfSewerNode.HmiID = elementID;
                    gvfSewerNode.Label = manhole.Label;
                    // The unit-load lists start empty, and the runoff loading below receives these
                    // nodes.
                    gvfSewerNode.UnitLoadID = new ArrayList();
                    gvfSewerNode.UnitLoadCount = new ArrayList();
                    gvfSewerNodes.Add(gvfSewerNode);
                }

                IDomainElementManager catchmentStormAreaManager = ModelingElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
                // Runoff is loaded only when the catchment manager has elements and the loader's
                // HhRunner is not null; otherwise the nodes keep empty lists.
                if(catchmentStormAreaManager.Count > 0 && ((SewerEngineDataLoader)EngineDataReader).HhRunner != null)
                {
                    int timeAnalysisType = (int) EngineInput.GetCalculationOptionsValue("IxsalioProductEngine", "TimeAnalysisType");
                    // The defaults of 24, 24 and 0.05 apply unless the analysis is extended
                    // period, in which case the three values are replaced by reference.
                    double subCatchmentStartTime = 24;
                    double subCatchmentEndTime = 24;
                    double hydrographTimeInterval = 0.05;
                
                    if (timeAnalysisType == (int)TimeAnalysisTypeEnum.ExtendedPeriod)
                    {
                        InflowSanitaryLoadsLibrary.GetStartingTimeAndIncrement(EngineInput, ref subCatchmentStartTime, ref subCatchmentEndTime, ref hydrographTimeInterval);
                    }

                    // Only the interval and the end time are passed on, so the start time read
                    // above is not used here.
                    InflowSanitaryLoadsLibrary.LoadCatchmentRunoff(hydrographTimeInterval, subCatchmentEndTime,
                        gvfSewerNodes, EngineInput, ((SewerEngineDataLoader) EngineDataReader).HhRunner);
                }
                // The table is created with a capacity of 1, but it is given two entries: the
                // manholes and the sewer nodes.
                IHmIDToObjectDictionary newDataPointTable = new HmIDToObjectHashtable(1);
                newDataPointTable[ElementTypeId] = nodeList;
                newDataPointTable[100] = gvfSewerNodes;
                return newDataPointTable;
            }

            IHmIDToObjectDictionary emptyDataPointTable = new HmIDToObjectHashtable(1);
            emptyDataPointTable[ElementTypeId] = new ArrayList();
            emptyDataPointTable[100] = new ArrayList();
            return emptyDataPointTable;
        }
        #endregion
    }
}
