/*
 * Builds the input set for the GVF engine from a domain dataset, handing each element family to a
 * sub-reader that is created on first use and given this object back as its owner.
 * CreateEngineData reads manholes, catchments, outfalls, calculation options, conduits, rainfall
 * and the global constraint in a fixed order. It checks an optional progress indicator between
 * steps and packs the results into a ten-slot array. The many Create...Notification methods all
 * append to one shared notification list. An EngineFatalErrorException raised during loading is
 * rethrown carrying that whole list, or becomes a null result when the list is empty. The class
 * also assigns sequential material ids and caches several scenario lookups after their first read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Syrofen.Domain.StormSewer;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormSewer;

using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Melrevik.Design;

namespace Syrofen.Calculations.Melrevik
{
    /// <summary>
    /// CreateEngineData and ValidateEngineData do the loading. Most IEngineDataLoader members at
    /// the end return null or false, and Dispose has an empty body.
    /// </summary>
    public class MelrevikEngineDataReader : IDisposable, IEngineDataLoader
    {
        // No element and no material: the id -1 that the validations take for "none".
        private const int NoValue = -1;


        #region Fields
        /// <summary>
        /// Source key on most notifications built here. CreateRationalIntensityInvalidNotification
        /// uses HydrologyValidationSource instead, and a few result notifications pass the literal
        /// "HydraulicResults".
        /// </summary>
        private const string ValidationSourceKey = "HydraulicsValidationSource";
        private const string HydrologyValidationSource = "HydrologyValidationSource";

        /// <summary>
        /// Every reader field stays null until its property is first read, and the property then
        /// creates it with this object and the engine input. The protected ones can also be seen by
        /// a derived class that overrides the virtual property.
        /// </summary>
        protected MelrevikManholeDataReader m_manholeReader;
        private MelrevikOutfallDataReader m_outfallReader;
        private MelrevikConduitDataReader m_conduitReader;

        protected MelrevikCalculationOptionDataReader m_calcOptionReader;
        protected CatchmentDataReader m_catchmentReader;
        private GutterDataReader m_gutterReader;
        private RainfallRunoffDataReader m_rainfallReader;
        private InletDataReader m_inletReader;
        private FlowHeadlossCurveDataReader m_headlossCurveDataReader;
        protected INumericalEngineInput m_engineInput;
        /// <summary>
        /// Created on first access through ValidationUserNotifications and never cleared by this
        /// class. Notifications from earlier calls on the same instance are therefore still present
        /// in every later throw and count check.
        /// </summary>
        private ArrayList m_validationUserNotifications;
        /// <summary>
        /// Filled once by NodeIdIsActiveMap from the active-topology field values and reused after
        /// that.
        /// </summary>
        private IDictionary m_nodeIdIsActiveMap;
        private bool m_needRainfall = false;   // used to figure out if we need to use default values for rainfall
        private bool m_needAashtoCurve = false; //used to figure out if we need to use the default AASHTO Design Flow values
        private IMelrevikEngineLoadingProgress m_progressIndicator;
        private GlobalConstraintReader m_globalConstraintReader;
        private GVFCalculationType m_gvfCalculationType;
        /// <summary>
        /// Maps a trimmed, lower-cased material name to its sequential int id; see
        /// GetDomainMaterialId.
        /// </summary>
        private IDictionary m_materialStringIdMap;
        /// <summary>
        /// Used as a set of material-shape combo ids; the stored value is always 0.
        /// </summary>
        private IDictionary m_materialShapeComboIntMap;
        private bool m_correctForPartialAreaEffects = false; // Ensure no Rational Flow Reduction Calc Option 
        /// <summary>
        /// Guards CorrectForPartialAreaEffects so the calculation option is read from the scenario
        /// only once per instance.
        /// </summary>
        private bool m_correctForPartialAreaEffectsHasBeenRead = false;
        private DesignConduitCatalogPipeReader m_designCatalogPipeReader;
        /// <summary>
        /// This class only creates the map empty; any entries are added by callers of
        /// CatalogInletIdLengthListMap.
        /// </summary>
        private IDictionary m_catalogInletIdLengthListMap;
        /// <summary>
        /// Cache filled by the IDFRainfall property.
        /// </summary>
        private IIDFRainfallTimeSeries m_gvfRainfall;
        /// <summary>
        /// Set by CreateEngineData. Until then it is false, which both IDFRainfall and
        /// NewInletDataReader pass on.
        /// </summary>
        private bool m_isValidating;
        /// <summary>
        /// Becomes true once IDFRainfall has loaded rainfall, so CreateEngineData reuses that
        /// series instead of reading it a second time.
        /// </summary>
        private bool m_rainfallDataRead = false;
        private bool m_NeedGratingParameters = false;

        #endregion Fields


        #region Constructors
        /// <summary>
        /// Only the engine input is stored here; every reader and map is built lazily from it
        /// later.
        /// </summary>
        public MelrevikEngineDataReader(INumericalEngineInput engineInput)
        {
            m_engineInput = engineInput;
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Slot layout of the result: 0 and 1 are the two items from the manhole reader, 2
        /// outfalls, 3 regular conduits, 4 catalog conduits, 5 calculation options, 6 rainfall, 7
        /// global constraint, 8 design catalog lists (null unless Design), 9 catchments. Callers
        /// read by position, so this order must not change.
        /// </summary>
        public object[] CreateEngineData(bool isValidating,
            IMelrevikEngineLoadingProgress progressIndicator)
        {
            try
            {
                // The flag and progress indicator are stored before any reader runs, so a reader
                // created lazily during this call sees the current validation mode.
                m_isValidating = isValidating;
                m_progressIndicator = progressIndicator;
                RainfallDataReader.IsValidating = isValidating;
                // Read first because the Design branch below depends on it.
                GvfCalculationType = CalculationOptionDataReader.GetGVFCalculationType();

                // A canceled step throws EngineFatalErrorException with an empty array. The catch
                // below turns that into a null result when no notifications have been collected
                // yet.
                CheckEngineLoadingStep();
                object[] values = new object[10];
                // Manholes and catchments are read back to back, with no cancellation check
                // between them.
                object[] manholes = CreateManholeDataList(isValidating);
                ArrayList catchments = CreateCatchmentDataList(isValidating);
                CheckEngineLoadingStep();
                ArrayList outfalls = CreateOutfallDataList(isValidating);
                CheckEngineLoadingStep();
                GVFCalOptions calOptions = CreateGVFCalOptions(isValidating);
                CheckEngineLoadingStep();
                object[] conduits = CreateConduitDataList(isValidating);
                CheckEngineLoadingStep();
                // The conduit reader returns regular conduits at index 0 and catalog conduits at
                // index 1; both casts assume ArrayList.
                ArrayList regularConduitList = (ArrayList)conduits[0];
                ArrayList catalogConduitList = (ArrayList)conduits[1];
                IIDFRainfallTimeSeries gvfRainfall;

                // If IDFRainfall already ran on this instance, its cached series is reused.
                // Otherwise the series is read now through CreateGVFRainfallData, which neither
                // sets NeedRainfall nor fills the cache.
                if (m_rainfallDataRead)
                    gvfRainfall = IDFRainfall;
                else
                    gvfRainfall = CreateGVFRainfallData(isValidating);

                GlobalConstraint globalConstraint = null;
                IList[,] designCatalogConduitList = null;
                // The global constraint is always read, even for a non-design calculation; the
                // design catalog lists below stay null unless the calculation type is
                // Design.
                globalConstraint = GlobalConstraintReader.ReadGlobalConstraint(isValidating);

                // Only in Design mode are the catalog lists built and the regular conduits' shape
                // and material checked against them. That check receives the same isValidating
                // flag.
                if (GvfCalculationType == GVFCalculationType.Design)
                {
                    designCatalogConduitList =
                        DesignCatalogPipeReader.CreateDesignConduitCatalogPipeLists();
                    ((MelrevikConduitDataReader)ConduitDataReader).ConduitValidater.ValidateDesignConduitShapeAndMaterialInConduitCatalog(regularConduitList,
                        designCatalogConduitList, isValidating);
                }
                values[0] = manholes[0];
                values[1] = manholes[1];
                values[2] = outfalls;
                values[3] = regularConduitList;
                values[4] = catalogConduitList;
                values[5] = calOptions;
                values[6] = gvfRainfall;
                values[7] = globalConstraint;
                values[8] = designCatalogConduitList;
                values[9] = catchments;

                return values;
            }
            catch (EngineFatalErrorException)
            {
                // Only EngineFatalErrorException is caught, and other exception types pass through
                // unchanged. When the list is empty, as after a cancel with nothing recorded, the
                // method returns null. Otherwise a new exception carries every notification
                // collected so far, not only those of the caught exception.
                if (ValidationUserNotifications.Count > 0)
                {
                    throw new EngineFatalErrorException((IUserNotification[])((ArrayList)ValidationUserNotifications).ToArray(typeof(IUserNotification)));
                }
                else return null;
            }
        }

        /// <summary>
        /// Runs the readers in validation mode in its own order: manholes, outfalls, conduits,
        /// options, rainfall. It skips catchments, the global constraint and progress checks, and
        /// sets neither m_isValidating nor RainfallDataReader.IsValidating. It throws if any
        /// notification exists, even an Information-level one or one left from an earlier call.
        /// </summary>
        public void ValidateEngineData()
        {
            CreateManholeDataList(true);
            CreateOutfallDataList(true);
            CreateConduitDataList(true);
            CreateGVFCalOptions(true);
            CreateGVFRainfallData(true);

            if (ValidationUserNotifications.Count > 0)
            {
                throw new EngineFatalErrorException((IUserNotification[])((ArrayList)ValidationUserNotifications).ToArray(typeof(IUserNotification)));
            }
        }

        /// <summary>
        /// Parses the DomainDataset and stuffs the result into a list of Manhole
        /// data objects. These GVFSolver.Domain objects are then used as inputs to the
        /// GVFEngine.
        /// </summary>
        /// <param name="isValidating">True if validation is requested, or false with calculation.</param>
        public object[] CreateManholeDataList(bool isValidating)
        {
            // ManholeDataReader is virtual; if an override returns a reader of another type, this
            // cast throws InvalidCastException.
            return ((MelrevikManholeDataReader)ManholeDataReader).CreateManholeDataList(isValidating);
        }

        public ArrayList CreateCatchmentDataList(bool isValidating)
        {
            // Catchments come from the manhole reader, not from the CatchmentDataReader property.
            return ((MelrevikManholeDataReader)ManholeDataReader).CreateCatchmentDataList(isValidating);
        }

        /// <summary>
        /// Creates a list of Outfall data objects.
        /// </summary>
        /// <param name="isValidating">True if validation is requested, or false with calculation.</param>
        public ArrayList CreateOutfallDataList(bool isValidating)
        {
            // The cast needs OutfallDataReader to return the Melrevik outfall reader, which the
            // property always creates.
            return ((MelrevikOutfallDataReader)OutfallDataReader).CreateOutfallDataList(isValidating);
        }

        /// <summary>
        /// This method walks the HmiDataSet and converts the Channel objects into
        /// collections of Conduit domain objects:
        ///        1.) Regular Gvf data list.  This collection contains un-designed conduit
        ///            objects which are calculated by the GVFEngine.
        ///        2.) Catalog-based Gvf data list.  This collection contains conduit objects
        ///            which are actually catalog pipes.
        /// </summary>
        /// <param name="isValidating">Determines if the validation engine is calling this routing versus
        /// the calculation engine.
        /// </param>
        /// <returns>Returns an Object[] with the RegularGvfDataList at index 0, and CatalogGvfDataList at index 1.
        /// </returns>
        public object[] CreateConduitDataList(bool isValidating)
        {
            // Returns the two-element array unchanged; CreateEngineData splits it into regular and
            // catalog lists.
            return ((MelrevikConduitDataReader)ConduitDataReader).CreateConduitDataList(isValidating);
        }

        public GVFCalOptions CreateGVFCalOptions(bool isValidating)
        {
            // The options reader was created with CalcOptionEngineName, which picks the scenario's
            // calculation options.
            return CalculationOptionDataReader.CreateGVFCalOptions(isValidating);
        }

        public IIDFRainfallTimeSeries CreateGVFRainfallData(bool isValidating)
        {
            // Reads a fresh series on each call and leaves the IDFRainfall cache and
            // m_rainfallDataRead untouched.
            return RainfallDataReader.CreateIDFRainfall(isValidating);
        }

        #region Validation User Notification Methods

        /// <summary>
        /// Each method in this region builds a CalculationUserNotification for the active scenario
        /// and appends it to ValidationUserNotifications. Only
        /// CreateElementDataNotInitializedUserNotification contains a throw statement, so the
        /// others let loading go on. This one is Information level with element id NoValue, meaning
        /// no element.
        /// </summary>
        public void CreatePressurePipesTreatedAsConduitsUserNotification()
        {
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Information,
                MessageKeys.STMPressurePipesTreatedAsConduits.ToString(),
                ValidationSourceKey,
                NoValue, String.Empty, EngineInput.ActiveScenario);
            ValidationUserNotifications.Add(un);
        }

        public void CreateDisconnectedNetworkUserNotification(int numberOfDisconnectedNodes, int firstElementIdInList, string nodeLabelIds)
        {
            // The first listed element is the notification's element, and the node count and label
            // string become the message arguments in that order.
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Warning,
                MessageKeys.STMThereAreDisconnectedElements.ToString(),
                ValidationSourceKey,
                firstElementIdInList, 36215.ToString(CultureInfo.InvariantCulture), EngineInput.ActiveScenario,
                new object[] { numberOfDisconnectedNodes, nodeLabelIds });
            ValidationUserNotifications.Add(un);
        }

        public void CreateDisconnectedLinkNoResultsUserNotification(string linkLabelIds)
        {
            // No single element is attached (id 0); the disconnected link labels are the only
            // message argument.
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Warning,
                MessageKeys.STMCAD_NoResults_DisconnectedLink.ToString(),
                ValidationSourceKey,
                0, 36215.ToString(CultureInfo.InvariantCulture), EngineInput.ActiveScenario,
                new object[] { linkLabelIds });
            ValidationUserNotifications.Add(un);
        }

        public void CreateOutfallNotConnectedToConduitUserNotification(int outfallId)
        {
            // Error level, tied to the outfall's id so it can be located.
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Error,
                MessageKeys.STMOutfallNotConnectedToConduit.ToString(),
                ValidationSourceKey,
                outfallId, String.Empty, EngineInput.ActiveScenario);
            ValidationUserNotifications.Add(un);
        }

        public void CreateLoopInNetworkUserNotification(string conduitInLoops)
        {
            // Error level; the string of conduits in loops is the only message argument.
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Error,
                MessageKeys.STMThereIsLoopInNetwork.ToString(),
                ValidationSourceKey,
                0, 36215.ToString(CultureInfo.InvariantCulture), EngineInput.ActiveScenario,
                new object[] {conduitInLoops});
            ValidationUserNotifications.Add(un);
        }

        public void CreateParrallelPumpOrLoopedPressureElementNotSupportedUserNotification(int pumpOrPressurePipeId)
        {
            // Error level on the pump or pressure pipe id passed in.
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Error,
                MessageKeys.STMCAD_PumpParallelOrLoopedPressureNetworkNotSupported.ToString(),
                ValidationSourceKey,
                pumpOrPressurePipeId, String.Empty, EngineInput.ActiveScenario);
            ValidationUserNotifications.Add(un);
        }

        public void CreateNoOutfallUserNotification()
        {
            // Warning with element id 0, raised when the network has no outfall.
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Warning,
                MessageKeys.STMCAD_NoOutfall.ToString(),
                ValidationSourceKey,
                0, String.Empty, EngineInput.ActiveScenario);
            ValidationUserNotifications.Add(un);
        }

        public void CreateNoConduitUserNotification()
        {
            // Warning with element id 0, raised when the network has no conduit.
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Warning,
                MessageKeys.STMCAD_NoChannel.ToString(),
                ValidationSourceKey,
                0, String.Empty, EngineInput.ActiveScenario);
            ValidationUserNotifications.Add(un);
        }

        public void CreateInvalidConduitShapeDefinitionNotification(int channelId)
        {
            // Error level on the channel whose shape definition is invalid.
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Error,
                MessageKeys.STMInvalidConduitShapeDefinition.ToString(),
                ValidationSourceKey,
                channelId, String.Empty, EngineInput.ActiveScenario);
            ValidationUserNotifications.Add(un);
        }

        public void CreateDryPipeNoTravelTimeNotification(int channelId)
        {
            IUserNotification dryPipeWarning;

            // The message key is a literal string rather than a MessageKeys value, at Information
            // level.
            dryPipeWarning = new CalculationUserNotification(0,
                                NotificationLevel.Information,
                                "STMDryPipeNoTravelTimeNotification",
                                ValidationSourceKey,
                                channelId, String.Empty, EngineInput.ActiveScenario);

            ValidationUserNotifications.Add(dryPipeWarning);
        }

        public void CreateChannelOvertoppedUserNotification(int channelId)
        {
            // Warning attached to the overtopped channel.
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Warning,
                MessageKeys.STMOpenChannelOvertopped.ToString(),
                ValidationSourceKey, channelId, String.Empty, EngineInput.ActiveScenario);
            ValidationUserNotifications.Add(un);
        }

        public void CreateNodeFloodedNotification(int nodeId)
        {
            // The integer value of STMNodeFlooded is passed as the string argument; the pond, wet
            // well and pond outflow notifications below pass the same value.
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Warning,
                MessageKeys.STMNodeFlooded.ToString(),
                ValidationSourceKey,
                nodeId, ((int)MessageKeys.STMNodeFlooded).ToString(), EngineInput.ActiveScenario);
            ValidationUserNotifications.Add(un);
        }

        public void CreatePondIsFloodingNotification(int pondId)
        {
            // The message key is STMPondIsFlooding, but the string argument is still the
            // STMNodeFlooded value.
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Warning,
                MessageKeys.STMPondIsFlooding.ToString(),
                ValidationSourceKey,
                pondId, 
                ((int)MessageKeys.STMNodeFlooded).ToString(), 
                EngineInput.ActiveScenario);
            ValidationUserNotifications.Add(un);
        }

        public void CreateWetWellMaxNotification(int nodeId)
        {
            // Wet well maximum result warning, built like the node flooded one but with its own
            // key.
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Warning,
                MessageKeys.STMCAD_Result_PS_MAX.ToString(),
                ValidationSourceKey,
                nodeId, ((int)MessageKeys.STMNodeFlooded).ToString(), EngineInput.ActiveScenario);
            ValidationUserNotifications.Add(un);
        }


        public void CreatePondResultNotification(int nodeId)
        {
            // Pond initial result warning, built like the wet well ones.
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Warning,
                MessageKeys.STMCAD_Result_Pond_Ini.ToString(),
                ValidationSourceKey,
                nodeId, ((int)MessageKeys.STMNodeFlooded).ToString(), EngineInput.ActiveScenario);
            ValidationUserNotifications.Add(un);
        }

        public void CreatePondOutflowPipeIsHigherThaanControlResultNotification(int pondID, double controlElev, double pipeInvert)
        {
            // The conduit invert elevation field is read only for its numeric formatter name.
            IDomainField pipeInvField = (IDomainField)EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).DomainElementField("Physical_InvertElevation", "Physical");
            // The element key here is built from the literal 7 instead of 0; the
            // two elevations are shown in feet using the conduit invert field's number formatter.
            IUserNotification un = new CalculationUserNotification(7,
                NotificationLevel.Warning,
                MessageKeys.STMCPondOutflowPipeIsHigherThanControl.ToString(),
                ValidationSourceKey,
                pondID, ((int)MessageKeys.STMNodeFlooded).ToString(), EngineInput.ActiveScenario, new object[] { controlElev, pipeInvert }, new Unit[] { Unit.Feet, Unit.Feet }, new string[] { pipeInvField.FieldType.NumericFormatterName, pipeInvField.FieldType.NumericFormatterName }, 0);
            ValidationUserNotifications.Add(un);
        }

        public void CreateWetWellMinNotification(int nodeId)
        {
            // Wet well minimum result warning.
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Warning,
                MessageKeys.STMCAD_Result_PS_MIN.ToString(),
                ValidationSourceKey,
                nodeId, ((int)MessageKeys.STMNodeFlooded).ToString(), EngineInput.ActiveScenario);
            ValidationUserNotifications.Add(un);
        }

        public void CreateWetWellIniNotification(int nodeId)
        {
            // Wet well initial result warning.
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Warning,
                MessageKeys.STMCAD_Result_PS_INI.ToString(),
                ValidationSourceKey,
                nodeId, ((int)MessageKeys.STMNodeFlooded).ToString(), EngineInput.ActiveScenario);
            ValidationUserNotifications.Add(un);
        }

        public void CreateRationalIntensityInvalidNotification(int outfallId)
        {
            // The one notification here that uses the hydrology source key, attached to the
            // outfall.
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Warning,
                MessageKeys.STMRationalIntensityInvalid.ToString(),
                HydrologyValidationSource,
                outfallId, String.Empty, EngineInput.ActiveScenario);
            ValidationUserNotifications.Add(un);
        }

        /// <summary>
        /// Turns each design warning into one notification, except warnings on catch basins or
        /// manholes, which produce none. The cast in the foreach throws if the list holds anything
        /// but DesignWarning.
        /// </summary>
        public void CreateDesignResultsValidationUserNotification(IList designWarningList)
        {
            foreach (DesignWarning designWarning in designWarningList)
            {
                int elementId = designWarning.ElementId;
                // Catch basin warnings are skipped here; the element type is read again below,
                // where manholes are skipped as well.
                if (EngineInput.DomainDataSet.DomainElementTypeID(elementId) == (int)DomainElementType.CatchBasinElementManager)
                    continue;

                int elementType = EngineInput.DomainDataSet.DomainElementTypeID(elementId);
                if (elementType == (int)DomainElementType.CatchBasinElementManager || elementType == (int)DomainElementType.ManholeElementManager)
                    continue;

                string validationMessageKey = string.Empty;
                NotificationLevel notificationLevel = NotificationLevel.Warning;
                IUserNotification userNotification = null;
                // The key is looked up for every warning type. For GVFW_NON_EXISTENT_PIPE,
                // GVFW_UNREFERENCED_ELEVATION or a type not listed in GetDesignMessageKeyString,
                // it is an empty string, and the default case still adds a notification with it.
                validationMessageKey = GetDesignMessageKeyString(designWarning.WarningType);

                switch (designWarning.WarningType)
                {
                    // Drainage efficiency warning with the fixed argument 95.0 in PercentPercent,
                    // formatted with the catch basin capture efficiency field's formatter.
                    case Design_GVFWarningTypes.GVFW_PCT_CAP_EXCEEDED:
                        IDomainField pctCaptacityField = (IDomainField)EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).DomainElementField("PercentCaptureType_PercentCaptureEfficiency", "Physical");
                        userNotification = new CalculationUserNotification(0,
                            NotificationLevel.Warning,
                            validationMessageKey,
                            ValidationSourceKey,
                            elementId, String.Empty, EngineInput.ActiveScenario, new object[] { 95.0 }, new Unit[] { Unit.PercentPercent }, new string[] { pctCaptacityField.FieldType.NumericFormatterName }, 0);
                        break;
                    // Uses its own key, Information level and the "HydraulicResults" source,
                    // ignoring the key looked up above.
                    case Design_GVFWarningTypes.GVFW_USE_CATFLOW:
                        userNotification = new CalculationUserNotification(0,
                            NotificationLevel.Information, MessageKeys.STMCAD_ConduitOversizing_NotComputed.ToString(),
                            "HydraulicResults",
                            elementId, String.Empty, EngineInput.ActiveScenario);
                        break;
                    default:
                        userNotification = new CalculationUserNotification(0,
                            notificationLevel,
                            validationMessageKey,
                            ValidationSourceKey,
                            elementId, String.Empty, EngineInput.ActiveScenario);
                        break;
                }

                ValidationUserNotifications.Add(userNotification);
            }
        }

        /// <summary>
        /// Returns true when the id is a key of dataDic. Otherwise it records an Error notification
        /// and, when not validating, that call throws, so false is only returned in validation
        /// mode.
        /// </summary>
        public bool ValidateElementInHashtable(int elementId, IDictionary dataDic, bool isValidating)
        {
            if (!dataDic.Contains(elementId))
            {
                CreateElementDataNotInitializedUserNotification(elementId, isValidating);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Always records the Error. In calculation mode it then throws with every notification
        /// collected so far, which CreateEngineData's catch rethrows as a new exception with the
        /// same list.
        /// </summary>
        public void CreateElementDataNotInitializedUserNotification(int elementId, bool isValidating)
        {
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Error,
                MessageKeys.STMElementValueNotInitialized.ToString(),
                ValidationSourceKey,
                elementId, String.Empty, EngineInput.ActiveScenario);
            ValidationUserNotifications.Add(un);

            if (!isValidating)
                throw new EngineFatalErrorException((IUserNotification[])((ArrayList)ValidationUserNotifications).ToArray(typeof(IUserNotification)));
        }

        public void CreateStructureAndPipeInvertNotAgreeBenchingTypeUserNotification(int elementId)
        {
            // Unlike most warnings here, this one uses the "HydraulicResults" source.
            IUserNotification un = new CalculationUserNotification(0,
                NotificationLevel.Warning,
                MessageKeys.STMStructurePipeInvertNotAgreeBenchingType.ToString(),
                "HydraulicResults",
                elementId, String.Empty, EngineInput.ActiveScenario);
            ValidationUserNotifications.Add(un);
        }

        /// <summary>
        /// General form for callers that pick their own level, key and source; no extra arguments
        /// are attached.
        /// </summary>
        public void CreateValidationUserNotification(int elementId, NotificationLevel level, string messageKey, string sourceKey)
        {
            IUserNotification un = new CalculationUserNotification(0, level, messageKey, sourceKey, elementId, String.Empty, EngineInput.ActiveScenario);
            ValidationUserNotifications.Add(un);
        }

        #endregion Validation User Notification Methods

        /// <summary>
        /// Each new material name, trimmed and lower-cased, gets the next sequential id, so " PVC"
        /// and "pvc" share one id. For example, the first new name gets 0 and the second gets 1.
        /// Null, empty or all-blank input returns NoValue.
        /// </summary>
        public int GetDomainMaterialId(string materialStr)
        {
            if (materialStr == null)
                return NoValue;

            if (materialStr.Equals(String.Empty))
                return NoValue;

            // Normalizing before the lookup makes " PVC " and "pvc" one key. A name that is only
            // blanks becomes empty here and returns NoValue below.
            materialStr = materialStr.Trim().ToLowerInvariant();
            if (materialStr.Length == 0)
                return NoValue;

            if (MaterialStringIdMap.Contains(materialStr))
                return (int)MaterialStringIdMap[materialStr];

            // The Count read before Add is the new id. Example: with "pvc" mapped to 0, "Concrete
            // " becomes "concrete", is added as 1, and Count - 1 returns 1. Ids stay dense only
            // while nothing else adds to the public map.
            MaterialStringIdMap.Add(materialStr, MaterialStringIdMap.Count);
            return MaterialStringIdMap.Count - 1;
        }

        /// <summary>
        /// This lookup only resolves names already registered by GetDomainMaterialId and never adds
        /// one, so a catalog material unused by any model conduit gets NoValue.
        /// </summary>
        public int GetCatalogConduitMaterialId(string materialStr)
        {
            if (materialStr == null)
                return NoValue;

            if (materialStr.Equals(String.Empty))
                return NoValue;

            materialStr = materialStr.Trim().ToLowerInvariant();
            if (materialStr.Length == 0)
                return NoValue;

            // Same normalization as GetDomainMaterialId, so a catalog name matches a model name
            // that differs only in case or outer blanks.
            if (MaterialStringIdMap.Contains(materialStr))
                return (int)MaterialStringIdMap[materialStr];

            return NoValue;
        }

        public void AddDesignConduitMaterialShapeId(int conduitMaterialShapeComboId)
        {
            // Duplicates are ignored, so each combo id is stored once whatever the call count.
            if (!MaterialShapeComboIntMap.Contains(conduitMaterialShapeComboId))
                MaterialShapeComboIntMap.Add(conduitMaterialShapeComboId, 0);
        }

        /// <summary>
        /// Called between the loading steps of CreateEngineData. A cancel is reported only by
        /// throwing EngineFatalErrorException with no notifications, never by a return value.
        /// </summary>
        public void CheckEngineLoadingStep()
        {
            //No reason to check if there is not progress indicator
            if (m_progressIndicator == null)
                return;

            // The exception carries an empty array, so no cancel message is added to the
            // notification list.
            if (m_progressIndicator.NextStepIsCanceled())
                throw new EngineFatalErrorException(new IUserNotification[0]);
        }
        #endregion Methods

        #region Properties
        /// <summary>
        /// Always false; cancellation is reported through CheckEngineLoadingStep's exception
        /// instead.
        /// </summary>
        public bool CancelledByUser
        {
            get { return false; }
        }

        /// <summary>
        /// Virtual so a derived class can supply its own manhole reader. CreateManholeDataList and
        /// CreateCatchmentDataList still cast the result to MelrevikManholeDataReader.
        /// </summary>
        public virtual IGravitySurfaceStructureDataReader ManholeDataReader
        {
            get
            {
                if (m_manholeReader == null)
                    m_manholeReader = new MelrevikManholeDataReader(this, m_engineInput);

                return m_manholeReader;
            }
        }

        public IOutfallDataReader OutfallDataReader
        {
            get
            {
                // Built once and reused by all later CreateOutfallDataList calls on this instance.
                if (m_outfallReader == null)
                    m_outfallReader = new MelrevikOutfallDataReader(this, m_engineInput);
                
                return m_outfallReader;
            }
        }

        public IConduitDataReader ConduitDataReader
        {
            get
            {
                // Built once; CreateEngineData also reaches its ConduitValidater through this same
                // instance.
                if (m_conduitReader == null)
                    m_conduitReader = new MelrevikConduitDataReader(this, m_engineInput);

                return m_conduitReader;
            }
        }

        /// <summary>
        /// The calculation-options readers take CalcOptionEngineName, which always resolves to
        /// "IxsalioProductEngine" because IsRunningSewerGEMS always returns true.
        /// </summary>
        public virtual MelrevikCalculationOptionDataReader CalculationOptionDataReader
        {
            get
            {
                // Built on first use, which in CreateEngineData is the GVF calculation type read.
                if (m_calcOptionReader == null)
                    m_calcOptionReader = new MelrevikCalculationOptionDataReader(this, m_engineInput, CalcOptionEngineName);
                return m_calcOptionReader;
            }
        }

        public virtual CatchmentDataReader CatchmentDataReader
        {
            get
            {
                // Receives the same engine name as the calculation-options reader, so both read
                // one calculation options element.
                if (m_catchmentReader == null)
                    m_catchmentReader = new CatchmentDataReader(this, EngineInput, CalcOptionEngineName);
                return m_catchmentReader;
            }
        }

        /// <summary>
        /// Gets the gutter data reader.
        /// </summary>        
        public GutterDataReader GutterReader
        {
            get
            {
                if (m_gutterReader == null)
                {
                    // Built once with this object as owner and the engine input.
                    m_gutterReader = new GutterDataReader(this, EngineInput);
                }
                return m_gutterReader;
            }
        }

        /// <summary>
        /// Get the rainfall data reader.
        /// </summary>
        public RainfallRunoffDataReader RainfallDataReader
        {
            get
            {
                if (m_rainfallReader == null)
                {
                    // Created through the virtual NewRainfallRunoffDataReader, which a derived
                    // class can override.
                    m_rainfallReader = NewRainfallRunoffDataReader();
                }
                return m_rainfallReader;
            }
        }

        /// <summary>
        /// Get the Inlet Data Reader
        /// </summary>
        public InletDataReader InletDataReader
        {
            get
            {
                if (m_inletReader == null)
                {
                    // NewInletDataReader copies m_isValidating when the reader is built. A reader
                    // first created before CreateEngineData sets the flag keeps false.
                    m_inletReader = NewInletDataReader();
                }
                return m_inletReader;
            }
        }

        /// <summary>
        /// Gets the FlowHeadlossCurveDataReader
        /// </summary>
        public FlowHeadlossCurveDataReader HeadlossCurveDataReader
        {
            get
            {
                if (m_headlossCurveDataReader == null)
                    m_headlossCurveDataReader = new FlowHeadlossCurveDataReader
                        (this, EngineInput);

                return m_headlossCurveDataReader;
            }
        }

        /// <summary>
        /// A collection of user notifications that is kept to create a list of user notifications
        /// in one shot.
        /// </summary>
        public IList ValidationUserNotifications
        {
            get
            {
                // Shared by all notification methods and by every throw of
                // EngineFatalErrorException in this class.
                if (m_validationUserNotifications == null)
                    m_validationUserNotifications = new ArrayList();
                return m_validationUserNotifications;
            }
        }

        /// <summary>
        /// IDFRainfall sets this to true before reading rainfall; the public setter lets other code
        /// set it as well.
        /// </summary>
        public bool NeedRainfall
        {
            get { return m_needRainfall; }
            set { m_needRainfall = value; }
        }

        /// <summary>
        /// Plain flag with no logic of its own; it starts false and is only changed through this
        /// setter.
        /// </summary>
        public bool NeedAashtoCurve
        {
            get { return m_needAashtoCurve; }
            set { m_needAashtoCurve = value; }
        }

        public int ScenarioId
        {
            get
            {
                // Read live from the engine input on each access.
                return EngineInput.ActiveScenario;
            }
        }

        public IDictionary NodeIdIsActiveMap
        {
            get
            {
                // Read once from the BaseNode manager's active-topology field; later changes to
                // that field are not seen by this instance.
                if (m_nodeIdIsActiveMap == null)
                {
                    IDomainElementManager nodeIdtoIsActiveMngr =
                        EngineInput.DomainDataSet.DomainElementManager("BaseNode");
                    IField activeTopoIsActiveField =
                        nodeIdtoIsActiveMngr.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
                    m_nodeIdIsActiveMap = activeTopoIsActiveField.GetValues();
                }
                return m_nodeIdIsActiveMap;
            }
        }

        public GlobalConstraintReader GlobalConstraintReader
        {
            get
            {
                if (m_globalConstraintReader == null)
                {
                    // Read DesignDataset to figure out if it's a design calculation or Calculation
                    // If it's an Design Calculationthen call a design global contraint reader.
                    bool isDesignCalculation = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.StormCAD_DesignConduitOptions).Count > 0;
                    m_globalConstraintReader = new GlobalConstraintReader(this, EngineInput, isDesignCalculation);
                }
                return m_globalConstraintReader;
            }
        }

        public GVFCalculationType GvfCalculationType
        {
            get { return m_gvfCalculationType; }
            set { m_gvfCalculationType = value; }
        }

        /// <summary>
        /// Returns true if we are computing at least one non-prismatic gutter
        /// </summary>
        public bool IsComputingNonPristmaticGutters
        {
            get
            {
                // Checks the gutter count first, so the filtered query in
                // ContainsNonPristmaticGutters runs only when gutters exist.
                bool gutterElementExists = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager).Count > 0;

                if (!gutterElementExists)
                    return false;

                else
                    return (ContainsNonPristmaticGutters(EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager)));
            }
        }

        public IDictionary MaterialStringIdMap
        {
            get
            {
                // Keys are the trimmed, lower-cased names written by GetDomainMaterialId.
                if (m_materialStringIdMap == null)
                    m_materialStringIdMap = new Hashtable();
                return m_materialStringIdMap;
            }
        }

        public IDictionary MaterialShapeComboIntMap
        {
            get
            {
                if (m_materialShapeComboIntMap == null)
                    m_materialShapeComboIntMap = new Hashtable();
                return m_materialShapeComboIntMap;
            }
        }

        DesignConduitCatalogPipeReader DesignCatalogPipeReader
        {
            get
            {
                // Used only in Design mode by CreateEngineData; the property has no access
                // modifier, so it is private.
                if (m_designCatalogPipeReader == null)
                    m_designCatalogPipeReader = new DesignConduitCatalogPipeReader(this, EngineInput);
                return m_designCatalogPipeReader;
            }
        }

        public IDictionary CatalogInletIdLengthListMap
        {
            get
            {
                if (m_catalogInletIdLengthListMap == null)
                    m_catalogInletIdLengthListMap = new Hashtable();

                return m_catalogInletIdLengthListMap;
            }
        }

        /// <summary>
        /// Determines if we should remove partial area effect for U/S conduit calculations.
        /// </summary>
        public bool CorrectForPartialAreaEffects
        {
            get
            {
                if (!m_correctForPartialAreaEffectsHasBeenRead)
                {
                    // Finds the calculation options element that the active scenario uses for
                    // CalcOptionEngineName, then reads its boolean field. The value is cached for
                    // the life of the instance.
                    IScenario scenario = (IScenario)EngineInput.DomainDataSet.ScenarioManager.Element(EngineInput.ActiveScenario);
                    int calcOptionId = scenario.CalculationOptionsID(CalcOptionEngineName);
                    ICalculationOptionsManager calcOptionMngr = EngineInput.DomainDataSet.ScenarioManager.CalculationOptionsManager(CalcOptionEngineName);
                    ICalculationOptions engineCalcOption = (ICalculationOptions)calcOptionMngr.Element(calcOptionId);
                    IField hydraulicFrictionEquationsField = engineCalcOption.CalculationOptionsField("GVFEngine_EnsureNoRationalFlowReduction");
                    m_correctForPartialAreaEffects = (bool)hydraulicFrictionEquationsField.GetValue(calcOptionId);

                    m_correctForPartialAreaEffectsHasBeenRead = true;
                }
                return m_correctForPartialAreaEffects;
            }
        }

        public IIDFRainfallTimeSeries IDFRainfall
        {
            get
            {
                // NeedRainfall is set before the read and m_rainfallDataRead after it returns. If
                // the read throws or returns null, the cache stays null and the next access reads
                // again.
                if (m_gvfRainfall == null)
                {
                    NeedRainfall = true;
                    m_gvfRainfall = CreateGVFRainfallData(m_isValidating);
                    m_rainfallDataRead = true;
                }
                return m_gvfRainfall;
            }
        }

        /// <summary>
        /// This always returns true and the setter ignores its value, so CalcOptionEngineName
        /// always resolves to "IxsalioProductEngine".
        /// </summary>
        public bool IsRunningSewerGEMS
        {
            // Always true, and the setter discards its value.
            get { return true; }
            set { }
        }

        public bool NeedGratingParameters
        {
            get { return m_NeedGratingParameters; }
            set { m_NeedGratingParameters = value; }
        }
        #endregion Properties

        #region Private and Protected Methods
        /// <summary>
        /// Counts the gutter links whose section collection count is above 0 in the active geometry
        /// alternative. Example: of three gutters, if one has a count of 2, the query returns one
        /// id and this returns true.
        /// </summary>
        protected bool ContainsNonPristmaticGutters(IDomainElementManager gutterLinkMngr)
        {
            IField gutterSectionCollectionCountField = gutterLinkMngr.DomainElementField("GutterSectionCollectionCount", "HmiDataSetGeometry");
            FilterContextCollection filters = new FilterContextCollection(1);
            FilterContext derivedIdFilter = new FilterContext(
                            gutterSectionCollectionCountField,
                            ComparisonOperator.GreaterThan, 0,
                            EngineInput.GetActiveAlternativeID("HmiDataSetGeometry"));
            filters.Add(derivedIdFilter);
            bool nonPristmaticGutters = gutterLinkMngr.SelectElementIDs(new SortContextCollection(), filters).Count > 0;
            return nonPristmaticGutters;
        }

        protected virtual InletDataReader NewInletDataReader()
        {
            // Passes on the validation flag as it stands when the reader is built.
            InletDataReader reader = new InletDataReader(this, EngineInput);
            reader.SetIsValidating(m_isValidating);
            return reader;
        }

        protected virtual RainfallRunoffDataReader NewRainfallRunoffDataReader()
        {
            // Overridable factory used by RainfallDataReader on its first access.
            return new RainfallRunoffDataReader(this, EngineInput);
        }

        /// <summary>
        /// Maps a design warning type to its message key. GVFW_NON_EXISTENT_PIPE,
        /// GVFW_UNREFERENCED_ELEVATION and any unlisted type return an empty string.
        /// </summary>
        protected virtual string GetDesignMessageKeyString(int warningType)
        {
            string validationMessageKey = "";
            switch (warningType)
            {
                case Design_GVFWarningTypes.GVFW_FROUDE:
                    validationMessageKey = MessageKeys.STMCAD_Design_MAXFROUDE.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_MAXDEPTH:
                    validationMessageKey = MessageKeys.STMCAD_Design_MAXDEPTH.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_MAXVEL:
                    validationMessageKey = MessageKeys.STMConduitNotMeetMaxVelocity.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_MINDEPTH:
                    validationMessageKey = MessageKeys.STMCAD_Design_MINDEPTH.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_MINSTARTDEPTH:
                    validationMessageKey = MessageKeys.STMCAD_Design_MINSTARTDEPTH.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_MINVEL:
                    validationMessageKey = MessageKeys.STMConduitNotMeetMinVelocity.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_NON_EXISTENT_PIPE:
                    break;
                case Design_GVFWarningTypes.GVFW_UNREFERENCED_ELEVATION:
                    break;
                case Design_GVFWarningTypes.GVFW_USE_DESIGN_FREEBOARD:
                    validationMessageKey = MessageKeys.STMCAD_Design_FREEBOARD.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_PCT_CAP_EXCEEDED:
                    validationMessageKey = MessageKeys.STMCAD_Design_DRAINAGE_EFFICIENCY.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_INLET_NET_INFLOW:
                    validationMessageKey = MessageKeys.STMCAD_Design_InletAddsSpreadFromUpstream.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_MINSLOPE:
                    validationMessageKey = MessageKeys.STMConduitNotMeetMinSlope.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_DES_MAXSHIELDS:
                    validationMessageKey = MessageKeys.STMCAD_Gutter_MaxShields.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_EXCEEDED_ASSIMPTOTIC_SLOPE:
                    validationMessageKey = MessageKeys.STMCAD_Gutter_IndeterminateApproach.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_BELOW_NORMAL_DEPTH_LINE:
                    validationMessageKey = MessageKeys.STMCAD_Gutter_BelowNormalDepthLine.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_COMPOUND_DISCH_WGD:
                    validationMessageKey = MessageKeys.STMCAD_CNC_Gutter_DischargeOverGutterGT.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_COMPOUND_SPD_WGD:
                    validationMessageKey = MessageKeys.STMCAD_CNC_Gutter_SpreadOverGutterGT.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_PS_WS_INCONSISTENT:
                    validationMessageKey = MessageKeys.STMCAD_PS_WS_INCONSISTENT.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_MINADCOV:
                    validationMessageKey = MessageKeys.STMCAD_Gutter_AvgDrainageCoefficient.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_EXCEED_MAXSURFACE_SLOPE:
                    validationMessageKey = MessageKeys.STMCAD_ErrorExceedsGutterSectionLimits.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_DES_OVERWIDE:
                    validationMessageKey = MessageKeys.STMCAD_Inlet_DESI_SPREAD.ToString();
                    break;
                case Design_GVFWarningTypes.GVFW_OVERSTEEP:
                    validationMessageKey = MessageKeys.STMCAD_Assembly_Over_Steep.ToString();
                    break;
            }
            return validationMessageKey;
        }
        #endregion

        protected INumericalEngineInput EngineInput
        {
            get { return m_engineInput; }
        }

        protected string CalcOptionEngineName
        {
            get { if (IsRunningSewerGEMS)
                    return "IxsalioProductEngine";
                else
                    return "GVFEngine";
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            
        }

        #endregion

        #region IEngineDataLoader Members

        /// <summary>
        /// ActiveNodeMap is the only IEngineDataLoader member in this region that returns data; the
        /// rest return null or false.
        /// </summary>
        public INetworkValidation NetworkValidation
        {
            get { return null; }
        }

        public IHmIDToObjectDictionary ActiveNodeMap
        {
            // Casts the cached active-node map, which throws InvalidCastException if the field's
            // value collection is not an IHmIDToObjectDictionary.
            get { return (IHmIDToObjectDictionary) NodeIdIsActiveMap; }
        }

        public ICalculationOptionsDataReader CalculationOptionsDataReader
        {
            get { return null; }
        }

        public IGravityStructureDataReader JunctionChamberDataReader
        {
            get { return null; }
        }

        public IElementDataReader GlobalConstraintDataReader
        {
            get { return null; }
        }

        public IGravityStructureValidation GravityStructureValidation
        {
            get { return null; }
        }

        public ICatalogConduitDataReader CatalogConduitDataReader
        {
            get { return null; }
        }

        public bool CheckIfThereIsErrorUserNotification()
        {
            return false;
        }

        public IGenericCurveDataReader CurveDataReader
        {
            get { return null; }
        }

        public IConduitValidation ConduitValidation
        {
            get { return null; }
        }

        public IElementValidation StandardValidation
        {
            get { return null; }
        }

        public IDictionary Load(bool isValidating, IEngineLoadingProgress progressIndicator)
        {
            return null;
        }

        public IElementDataReader DesignCatalogConduitDataReader
        {
            get { return null; }
        }
        #endregion
    }
}
