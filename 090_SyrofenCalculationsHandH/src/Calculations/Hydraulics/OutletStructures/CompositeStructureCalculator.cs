/*
 * Runs the storm-sewer engine once for each composite outlet structure. Each element is paired
 * with the topology record at the same index in the list passed as the first parameter. Calculate
 * and Validate both call AdjustNodeIds first, which rewrites start and stop node IDs on records
 * whose linked conduit or channel resolves, then wrap each record in a new single-element
 * collection keyed by its composite structure ID. Calculate stops after the first failure and
 * returns false at once on cancellation. Validate checks every element while the notification
 * manager ignores duplicates, then restores that setting. Engine output is read through the reader
 * built by NewOutputReader.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.HandH.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.LicensingFacade;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Calculations.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Support.Components;
using Syrofen.Calculations.HandH.OutputReader.Hydraulics.OutletStructures;
using Syrofen.Support.Library;
using Syrofen.Framework.Manager;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Library;
using Syrofen.Framework.Dialogs;
using System.Windows.Forms;

namespace Syrofen.Calculations.HandH.Calculations.Hydraulics.OutletStructures
{
    /// <summary>
    /// Calculator for composite outlet structures; the topology records passed to it are changed in
    /// place by AdjustNodeIds.
    /// </summary>
    public class CompositeStructureCalculator : PpkStormSewerCalculatorBase, ICompositeStructureCalculator
    {
        #region Constructors

        public CompositeStructureCalculator(object ownerWindow, IDomainDataSet domainDataSet, License license)
            : base(domainDataSet, ownerWindow, license)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// parameters[0] must be an IList&lt;IOutletStructureTopologyData&gt; with at least as many
        /// entries as elements, matched by index. The result is true only if every element handled
        /// before the loop ends succeeded.
        /// </summary>
        public override bool Calculate(ModelingElementCollection elements, Syrofen.Framework.Manager.IUserNotificationManager userNotificationManager, params object[] parameters)
        {
            // An empty collection counts as a failure, not as trivially successful.
            if (elements.Count == 0)
            {
                return false;
            }

            CompositeOutletStructureElementManager compositeStructureManager =
                (CompositeOutletStructureElementManager)DomainDataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager);
            
            IList<IOutletStructureTopologyData> linkManagerData = (IList<IOutletStructureTopologyData>)parameters[0];
            
            // Node IDs are corrected before any engine run so the engine receives the reoriented
            // start and stop nodes.
            AdjustNodeIds(compositeStructureManager, linkManagerData);

            IStormSewerHHNumericalEngine numEngine =
                (IStormSewerHHNumericalEngine)(DomainDataSet.NumericalEngine("PondPackNumericalEngine"));
            bool isSuccessful = true;
            // Clears notifications left from an earlier call so only this run's messages remain.
            UserNotifications.Clear();
            for (int i = 0; i < elements.Count; i++)
            {
                // A null record marks the run as failed without raising a notification.
                if (linkManagerData[i] == null)
                {
                    isSuccessful = false;
                    continue;   // continue because null link manager data should go to next element
                }
                else if (linkManagerData[i].CompositeOutletStructureId == 0 ||
                        !DomainDataSet.Exists(linkManagerData[i].CompositeOutletStructureId))
                {
                    // The error notification points at the record's pond outlet structure node
                    // rather than at the element itself.
                    int linkid = elements[i].Id;
                    if (linkManagerData[i] != null)
                    {
                        linkid = linkManagerData[i].PondOutletStructureNodeId;
                    }
                    
                    // A missing or nonexistent composite structure ID becomes an error that is
                    // stored both in this calculator's list and in the caller's manager. No engine
                    // run is attempted for that element.
                    IUserNotification tempNotification = new CalculationUserNotification(8, NotificationLevel.Error,
                        MessageKeys.Hydraulics_NoDownstreamNodeFoundForPondOutletStructure.ToString(),
                        "PreCalculationSource", linkid, String.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID);
                    
                    UserNotifications.Add(tempNotification);
                    userNotificationManager.Add(new object[] { tempNotification });
                    isSuccessful = false;
                    continue;  // continue b/c null topology link data should go to next component
                }

                // The engine element is keyed by the composite structure ID, not by the incoming
                // element's ID. Only the label and notes are copied from the incoming element.
                IStormSewerHHModelingElement calcElement = new StormSewerHHModelingElement(
                    linkManagerData[i].CompositeOutletStructureId, (int)SupportElementType.CompositeOutletStructureElementManager,
                    compositeStructureManager, elements[i].Label, elements[i].Notes,
                    DataType.FRMOUTLETS );

                calcElement.OutletStructureTopologyData = linkManagerData[i];
                ModelingElementCollection calcElements = new ModelingElementCollection();
                calcElements.Add(calcElement);

                // Engine exceptions are mapped to a result. A fatal error fails with its
                // notifications, warnings succeed with their notifications kept, and a cancel
                // aborts the whole call.
                bool thisWasSuccessful = false;
                try
                {
                    thisWasSuccessful = RunPpkStormSewerEngine(userNotificationManager, calcElements);
                }
                catch(EngineFatalErrorException e )
                {
                    ((List<IUserNotification>)UserNotifications).AddRange(e.UserNotifications);
                    thisWasSuccessful = false;
                }
                catch (EngineWarningsException e)
                {
                    ((List<IUserNotification>)UserNotifications).AddRange(e.UserNotifications);
                    thisWasSuccessful = true;
                }
                catch (EngineCancelException)
                {
                    // Cancellation skips the remaining elements and returns false, even if earlier
                    // elements succeeded.
                    return false;
                }
                // Once isSuccessful is false it stays false, and the loop stops after this
                // element.
                isSuccessful = isSuccessful && thisWasSuccessful;
                if (!isSuccessful)
                {
                    break;
                }
            }

            return (isSuccessful);
        }

        /// <summary>
        /// Unlike Calculate, this runs through every element and catches no engine exceptions. It
        /// only rejects a zero composite structure ID and does not check that the ID exists.
        /// </summary>
        public override bool Validate(ModelingElementCollection elements, IUserNotificationManager userNotificationManager, params object[] parameters)
        {
            if (elements.Count == 0)
            {
                return false;
            }

            CompositeOutletStructureElementManager compositeStructureManager =
                (CompositeOutletStructureElementManager)DomainDataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager);

            IList<IOutletStructureTopologyData> linkManagerData = (IList<IOutletStructureTopologyData>)parameters[0];
            
            AdjustNodeIds(compositeStructureManager,linkManagerData);
            
            IStormSewerHHNumericalEngine numEngine = (IStormSewerHHNumericalEngine)
                (DomainDataSet.NumericalEngine("PondPackNumericalEngine"));

            bool ignoreDuplicateNotifications = true;
            // Only the concrete UserNotificationManager is adjusted. Its current IgnoreDuplicates
            // value is saved, auto-refresh is switched off, and duplicates are ignored while the
            // loop runs.
            if (userNotificationManager is UserNotificationManager)
            {
                ignoreDuplicateNotifications = ((UserNotificationManager)userNotificationManager).IgnoreDuplicates;
                ((UserNotificationManager)userNotificationManager).AutoRefresh = false;
                ((UserNotificationManager)userNotificationManager).IgnoreDuplicates = true;
            }

            bool overallSuccessful = true;
            UserNotifications.Clear();
            try
            {
                for (int i = 0; i < elements.Count; i++)
                {
                    if (linkManagerData[i] == null)
                    {
                        overallSuccessful = false;
                        continue;
                    }
                    IStormSewerHHModelingElement calcElement = new StormSewerHHModelingElement(
                        linkManagerData[i].CompositeOutletStructureId, (int)SupportElementType.CompositeOutletStructureElementManager,
                        compositeStructureManager, elements[i].Label, elements[i].Notes,
                        DataType.FRMOUTLETS );
                    calcElement.OutletStructureTopologyData = linkManagerData[i];
                    // A zero composite structure ID raises the same error as in Calculate and
                    // skips the engine validation for that element.
                    if (linkManagerData[i].CompositeOutletStructureId == 0)
                    {
                        //add a notification that this composite structure does not have a valid topology link data.
                        IUserNotification tempNotification = new CalculationUserNotification(8, NotificationLevel.Error,
                            MessageKeys.Hydraulics_NoDownstreamNodeFoundForPondOutletStructure.ToString(),
                            "PreCalculationSource", linkManagerData[i].PondOutletStructureNodeId, 
                            String.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID);
                        UserNotifications.Add(tempNotification);
                        userNotificationManager.Add(new object[] { tempNotification });
                        overallSuccessful = false;
                        continue;
                    }
                    ModelingElementCollection calcElements = new ModelingElementCollection();
                    calcElements.Add(calcElement);
                    // Each result is ANDed into the overall result, but a failure does not stop
                    // the remaining elements from being validated.
                    bool lastWasSuccessful = ValidatePpkStormSewerEngine(userNotificationManager, calcElements);
                    overallSuccessful = overallSuccessful && lastWasSuccessful;
                }
            }
            finally
            {
                // Restore user notification settings.
                if (userNotificationManager is UserNotificationManager)
                {
                    ((UserNotificationManager)userNotificationManager).IgnoreDuplicates = ignoreDuplicateNotifications;
                }
            }

            return overallSuccessful;
        }


        #endregion

        #region Properties

        /// <summary>
        /// Returns null when the current output reader does not implement IEqtOutputReader.
        /// </summary>
        public IEqtOutputReader EQTOutputReader
        {
            get { return (OutputReader as IEqtOutputReader); }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Supplies the base class with a reader for composite-structure EQT output built on this
        /// dataset.
        /// </summary>
        protected override IPpkStormSewerOutputReader NewOutputReader()
        {
            return new CompositeStructureEqtOutputReader( DomainDataSet );
        }

        /// <summary>
        /// For each record, reads the linked element's original start and stop nodes and orients
        /// them around the pond. Records are skipped when they are null, when LinkId is zero or
        /// does not exist, when it is not a domain element, or when its domain type differs from
        /// LinkType.
        /// </summary>
        private void AdjustNodeIds(CompositeOutletStructureElementManager acompositeStructureManager, IList<IOutletStructureTopologyData> alinkmanager)
        {
            for (int i = 0; i < alinkmanager.Count; i++)
            {
                if (alinkmanager[i] != null)
                {
                    IOutletStructureTopologyData data = alinkmanager[i];
                    if (data.LinkId == 0)
                        continue;

                    if (!acompositeStructureManager.DomainDataSet.Exists(data.LinkId))
                        continue;
                 
                    ModelingElementType LinkElementType = acompositeStructureManager.DomainDataSet.ModelingElementType(data.LinkId);
                    if (LinkElementType != ModelingElementType.DomainElement)
                        continue;

                    DomainElementType LinkDomainElementType = (DomainElementType)acompositeStructureManager.DomainDataSet.DomainElementTypeID(data.LinkId);
                    if (LinkDomainElementType != data.LinkType)
                        continue;

                    int originalStartNodeID = 0;
                    int originalStopNodeID = 0;

                    // Only conduit and channel links are read. Any other LinkType leaves both IDs
                    // at zero, so the record is left unchanged.
                    try
                    {
                        switch (data.LinkType)
                        {
                            case DomainElementType.ConduitElementManager:
                                ConduitElement conduitElement = (ConduitElement)((DynamicDomainDataSet)acompositeStructureManager.DomainDataSet).ConduitElementManager.Element(data.LinkId);
                                originalStartNodeID = conduitElement.HMITopologyStartNodeID;
                                originalStopNodeID = conduitElement.HMITopologyStopNodeID;
                                break;
                            case DomainElementType.ChannelElementManager:
                                ChannelElement channelElement = (ChannelElement)((DynamicDomainDataSet)acompositeStructureManager.DomainDataSet).ChannelElementManager.Element(data.LinkId);
                                originalStartNodeID = channelElement.HMITopologyStartNodeID;
                                originalStopNodeID = channelElement.HMITopologyStopNodeID;
                                break;
                        }
                    }
                    catch (ArgumentException ex)
                    {
                        // An ArgumentException from the lookup is traced together with the
                        // record's IDs and its EQT output file name. The link is then treated as
                        // having no nodes.
                        TraceLibrary.WriteLine(HmTraceLevel.General, this, "AdjustNodeIds", ex);
                        string outputfile = OutputFileLibrary.EQTFileName(DomainDataSet, data.CompositeOutletStructureId);
                        TraceLibrary.WriteLine(HmTraceLevel.General, this, "AdjustNodeIds", String.Format("LinkType: {0}; LinkId: {1}; PondId: {2}; PondOutletStructureNodeId: {3}; CompositeOutletStructureId: {4}; OutputFile: {5}", data.LinkType, data.LinkId, data.PondId, data.PondOutletStructureNodeId, data.CompositeOutletStructureId, outputfile));
                        originalStartNodeID = 0;
                        originalStopNodeID = 0;
                    }

                    //Only if we find Valid Start and Stop nodeIDs do we update the [data] object.
                    if (originalStartNodeID != 0 && originalStopNodeID != 0)
                    {

                        // Node types are looked up only once both original IDs are non-zero. A
                        // record with either ID at zero keeps its existing start and stop values.
                        DomainElementType startNodeType = (DomainElementType)acompositeStructureManager.DomainDataSet.DomainElementTypeID(originalStartNodeID);
                        DomainElementType stopNodeType = (DomainElementType)acompositeStructureManager.DomainDataSet.DomainElementTypeID(originalStopNodeID);

                        bool bFoundStartNode = false;

                        // Loop around inlet case
                        if (startNodeType == DomainElementType.PondElementManager)
                        {
                            // When the link starts at a pond, the direction is reversed. For
                            // example, pond 10 to node 20 becomes start 20 and stop 10.
                            data.StartNodeID = originalStopNodeID;
                            data.StopNodeID = originalStartNodeID;
                            bFoundStartNode = true;
                        }
                        else
                        {
                            data.StartNodeID = originalStartNodeID;
                        }

                        if (!bFoundStartNode)
                        {
                            // When the start is not a pond but the stop is a manhole, the link is
                            // also reversed. For example, node 5 to manhole 20 becomes start 20
                            // and stop 5. In every other case the original order is kept.
                            if (stopNodeType == DomainElementType.ManholeElementManager)
                            {
                                data.StopNodeID = data.StartNodeID;
                                data.StartNodeID = originalStopNodeID;
                            }
                            else
                            {
                                data.StopNodeID = originalStopNodeID;
                            }
                        }


                    }



                }


            }
        }

        #endregion
    }
}
