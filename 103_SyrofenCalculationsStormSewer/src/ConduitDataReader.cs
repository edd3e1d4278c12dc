/*
 * Builds the gravity-flow solver's conduit objects from the active scenario's domain data and
 * validates them as it goes. Load selects the active conduits, pulls their fields in one batch
 * through the reader built by InitializeConduitBatchFieldDataReader, and turns each id into a
 * GVFConduit. Helper methods fill in each conduit's cross-section, roughness, inverts, length and
 * slope. Diversion conduits are also wrapped in GVFDiversion records, and both lists are returned
 * keyed by element type. Channel and lateral links are read by ReadChannelLinkData and
 * ReadLateralLinkData, which resolve their end nodes through GetRealNodeId. Most domain data comes
 * through properties that cache a field or dictionary in a member on first access, and problems
 * become user notifications through ConduitValidater or LateralValidator, carrying the caller's
 * isValidating flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.Support;
using WeightingRoughnessMethod = Syrofen.Domain.ModelingObjects.Enumerations.WeightingRoughnessMethod;
using HeadwallNetworkBoundaryType = Syrofen.NetworkBuilder.HeadwallNetworkConnectionType;

namespace Syrofen.Calculations.StormSewer
{
	#region Conduit Data Reader
	/// <summary>
	/// DataReader for Gravity Link
	/// </summary>
	public class ConduitDataReader : ElementDataReaderBase, IConduitDataReader
	{
		#region Constructors Method ///////////////////////////////////////////

		/// <summary>
		/// Class constructor.
		/// </summary>
		public ConduitDataReader( IEngineDataLoader engineDataReader, INumericalEngineInput engineInput, int elementTypeId )
			: base( engineDataReader, engineInput, elementTypeId )
		{
		}
		#endregion

		#region Public Methods ////////////////////////////////////////////////

		/// <summary>
		/// Collects the ids of conduits flagged active in the active-topology alternative and
		/// builds one GVFConduit per id. It returns a dictionary holding two lists: ordinary
		/// conduits under the conduit element-type key and diversion records under the
		/// LowFlowDiversion key. Bad input is reported as notifications rather than thrown, so the
		/// loop keeps going past a faulty conduit; only a conduit rejected by
		/// LoadUserdefinedConduit is left out of the conduit list.
		/// </summary>
		public override IHmIDToObjectDictionary Load( bool isValidating )
		{
			// The filter keeps elements whose active flag equals true, so inactive conduits are
			// not selected and never reach the loop below.
			IField isActiveField = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField(
				"HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, ElementTypeId );
			FilterContextCollection filterContextCollection = new FilterContextCollection( 1 );
			FilterContext isActiveFilterContext = new FilterContext( isActiveField, ComparisonOperator.EqualTo, true );
			filterContextCollection.Add( isActiveFilterContext );

			IHmIDToObjectDictionary resultDic = new HmIDToObjectHashtable();

			// The id collection is released in the finally block at the end of the method, so
			// nothing built here may keep a reference to it afterwards.
			HmIDCollection conduitsInScenarioHmiIds = (HmIDCollection)
					( (ISelectableManager)ModelingElementManager ).SelectElementIDs( new SortContextCollection(), filterContextCollection );
			IList conduitList = new ArrayList();
			IList diversionLinkList = new ArrayList();
			try
			{
				// Labels are fetched in one call for the selected ids and copied onto each conduit
				// inside the loop.
				IField labelField = ModelingElementManager.DomainDataSet.FieldManager.ModelingElementField(
					"Label", ModelingElementType.Link, ElementTypeId );
				IDictionary labelDic = labelField.GetValues( conduitsInScenarioHmiIds );
                IHmIDToDoubleDictionary roughnessMap;
                IFrictionMethod frictionMethod;
                // Fills the conduit-level roughness map for the scenario's friction method and
                // creates the matching friction-method object; both feed the single-roughness
                // check and the sections built below.
                ReadRoughnessData( out roughnessMap, out frictionMethod, DomainElementType.ConduitElementManager );

                #region Loading Conduit Data

                // The batch reader is built once and kept in m_dataReaderConduitData. It has to
                // exist before StartNodeIDMap and StopNodeIDMap are read, because those properties
                // read through it.
                if ( ConduitFieldDataReader == null )
                {
                    InitializeConduitBatchFieldDataReader();
                }
                // These flags come back as boxed booleans keyed by conduit id and are unboxed with
                // casts in the loop.
                IHmIDToObjectDictionary setInvertToUpstreamMap = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues( "Physical_SetInvertToUpstream" );
                IHmIDToObjectDictionary setInvertToDownstreamMap = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues( "Physical_SetInvertToDownstream" );
                IHmIDToObjectDictionary isUserDefinedLengthMap = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues( "Physical_IsUserDefinedLength" );
                IHmIDToObjectDictionary numOfBarreMap = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues( "Physical_NumberOfBarrels" );
                IHmIDToObjectDictionary uniformFlowSectionShapeTypeMap = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues( "ConduitShape" );
                IHmIDToObjectDictionary roughnessTypeMap = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues( "RoughnessType" );
                IHmIDToObjectDictionary startNodeMap = StartNodeIDMap;
                IHmIDToObjectDictionary stopNodeMap = StopNodeIDMap;
                // Inverts, lengths and sizes are requested in feet, so the length and slope values
                // derived from them below are in feet as well.
                IHmIDToDoubleDictionary upstreamInvertMap = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues( "Physical_UpstreamInvert", Unit.Feet.UnitIndex );
                IHmIDToDoubleDictionary downstreamInvertMap = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues( "Physical_DownstreamInvert", Unit.Feet.UnitIndex );
                IHmIDToDoubleDictionary userDefinedLengthMap = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues( "Physical_UserDefinedLength", Unit.Feet.UnitIndex );
                IHmIDToDoubleDictionary riseMap = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues( "ConduitRise", Unit.Feet.UnitIndex );
                IHmIDToDoubleDictionary widthMap = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues( "ConduitSpan", Unit.Feet.UnitIndex );
                IHmIDToDoubleDictionary diameterMap = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues( "ConduitDiameter", Unit.Feet.UnitIndex );
                // Filled by ReadConduitPhysicalData and consulted only for conduits without a
                // user-defined length.
                IHmIDToDoubleDictionary scaledLengthMap = null;

                ReadConduitPhysicalData( conduitsInScenarioHmiIds, out scaledLengthMap );

                #endregion

                // These per-conduit values are read from alternative fields for just the selected
                // ids instead of through the batch reader.
                IField isDivertedLinkField = GetAlternativeField( "Physical_IsDivertedLink", AlternativeType.HMIActiveTopologyAlternative, ElementTypeId );
                IHmIDToObjectDictionary isDivertedLinkMap = (IHmIDToObjectDictionary)isDivertedLinkField.GetValues( conduitsInScenarioHmiIds );
                IField isBendAngleLinkField = GetAlternativeField( "Physical_HasUserDefinedBendAngle", AlternativeType.HMIActiveTopologyAlternative, ElementTypeId );
                IHmIDToObjectDictionary isBendAngleMap = (IHmIDToObjectDictionary)isBendAngleLinkField.GetValues( conduitsInScenarioHmiIds );
                IField userDefinedBendAngleField = GetAlternativeField( "Physical_UserDefinedBendAngle", AlternativeType.HMIActiveTopologyAlternative, ElementTypeId );
                IHmIDToDoubleDictionary userDefinedBendAngleMap = (IHmIDToDoubleDictionary)userDefinedBendAngleField.GetValues( conduitsInScenarioHmiIds );
                IField conduitTypeField = GetAlternativeField( "ConduitType", AlternativeType.HMIActiveTopologyAlternative, ElementTypeId );
                IHmIDToObjectDictionary conduitTypeMap = (IHmIDToObjectDictionary)conduitTypeField.GetValues( conduitsInScenarioHmiIds );

                // The number of selected conduits bounds both lists, so it is used as their
                // starting capacity.
                conduitList = new ArrayList( conduitsInScenarioHmiIds.Count );
                diversionLinkList = new ArrayList( conduitsInScenarioHmiIds.Count );

				for ( int index = 0; index < conduitsInScenarioHmiIds.Count; ++index )
				{
					// Ids are indexed in selection order, so the output lists follow the same
					// order.
					int conduitId = conduitsInScenarioHmiIds[index];
					int startNodeId = (int)startNodeMap[conduitId];
					int stopNodeId = (int)stopNodeMap[conduitId];
					// The start node's element type decides which extra start-node checks run;
					// node types without a case pass through the switch unchanged.
					DomainElementType domainElementType =
						(DomainElementType)EngineInput.DomainDataSet.DomainElementTypeID( startNodeId );
					switch ( domainElementType )
					{
						// A conduit starting at a cross-section node that has a section defined is
						// reported as an error with the channel-not-connected message key.
						case DomainElementType.CrossSectionNodeElementManager:
						{
							bool hasStartCrossSection = (bool)( (ICrossSectionDataReader)EngineDataReader.ManholeDataReader ).HasCrossSectionMap[startNodeId];
							if ( hasStartCrossSection )
							{
								ConduitValidater.CreateUserNotification(
									NotificationLevel.Error,
									conduitId,
									MessageKeys.CrossSectionInputCreatorBaseChannelElementNotConnectedToCrossSectionNode.ToString(),
									isValidating );
							}
						}
						break;

						// A headwall start node with a cross-section gets the same error. A
						// temporary pipe is then given the headwall's section: user-defined when
						// the headwall's cross-section type equals the UserDefined conduit type,
						// otherwise from the catalog keyed by the headwall id.
						case DomainElementType.Headwall:
						{
							bool hasStartCrossSection = (bool)( (IHeadwallCrossSectionDataReader)EngineDataReader.ManholeDataReader ).HeadwallHasCrossSectionMap[startNodeId];
							if ( hasStartCrossSection )
							{
								ConduitValidater.CreateUserNotification(
									NotificationLevel.Error,
									conduitId,
									MessageKeys.CrossSectionInputCreatorBaseChannelElementNotConnectedToCrossSectionNode.ToString(),
									isValidating );
							}

                            int headwallCrossSectionType =
                                (int)( (IHeadwallCrossSectionDataReader)EngineDataReader.ManholeDataReader ).HeadwallCrossSectionTypeMap[startNodeId];
                            GVFConduit pipe = new GVFConduit();
                            pipe.HmiID = conduitId;
                            pipe.StartNodeID = startNodeId;
                            pipe.StopNodeID = stopNodeId;
                            if ( headwallCrossSectionType == (int)ConduitTypeEnum.UserDefined )
							{
								ReadUserDefinedCrossSectionShape( ref pipe, isValidating );
							}
							else
							{
								IHmIDToObjectDictionary crossSectionTypeMap =
                                        (IHmIDToObjectDictionary)( (IHeadwallCrossSectionDataReader)EngineDataReader.ManholeDataReader ).HeadwallCrossSectionCxDataTypeMap;
								ReadCatalogConduit(
                                        startNodeId, crossSectionTypeMap, ref pipe, DomainElementType.Headwall,
                                        frictionMethod, isValidating );
							}
						}
						break;
					}

					// Both end nodes must be active in the engine's node map. An inactive end is
					// reported as an error, but the conduit is still built and added.
					if ( !(bool)EngineDataReader.ActiveNodeMap[startNodeId] || !(bool)EngineDataReader.ActiveNodeMap[stopNodeId] )
					{
						ConduitValidater.CreateUserNotification(
							NotificationLevel.Error,
							conduitId,
							MessageKeys.UpstreamNodeIsInactive.ToString(),
							isValidating );
					}

					// The conduit is created before the diversion check because the GVFDiversion
					// record keeps a reference to it as its Pipe.
					GVFConduit newConduit = new GVFConduit();

					GVFDiversion divertedLink = null;
					// A conduit missing from the diverted-link map counts as not diverted. For a
					// diverted link the record is built by GetDiversionLink and added to the
					// diversion list immediately, before the conduit's own data is validated.
					if ( isDivertedLinkMap.Contains( conduitId ) && (bool)isDivertedLinkMap[conduitId] )
					{
                        divertedLink = GetDiversionLink(
                                conduitId, (int)startNodeMap[conduitId], (int)stopNodeMap[conduitId], isValidating );
						divertedLink.Pipe = newConduit;
						newConduit.IsDiversion = true;
						diversionLinkList.Add( divertedLink );

						// A diversion link with no parallel link leaving the same start node is an
						// error; the record stays in the diversion list either way.
						bool hasParentPipe = ValidationLibrary.ValidateDiversionLinkHasParallelLink(
                                Scenario.Id, conduitId, (int)startNodeMap[conduitId], EngineInput.DomainDataSet );
						if ( !hasParentPipe )
						{
							ConduitValidater.CreateUserNotification(
								NotificationLevel.Error,
								conduitId,
								MessageKeys.DiversionLinkHasNoParallelLink.ToString(),
								isValidating );
						}
					}

					newConduit.HmiID = conduitId;
					newConduit.Label = (string)labelDic[conduitId];

					// Loads the design constraints first because SetConduitMaterialShapeType and
					// CheckIfItNeedsToValidateRiseSpan read conduit.LocalConstraint later in this
					// iteration.
					SetConduitConstraint( newConduit, isValidating );

                    // Stays true unless the section reader takes roughness from somewhere else:
                    // catalog conduits clear it here, and the irregular channel reader can clear
                    // it through the ref argument.
                    bool needToValidateSingleRoughness = true;

					RoughnessTypeEnum roughnessType =
						(RoughnessTypeEnum)roughnessTypeMap[conduitId];

					ConduitTypeEnum conduitType =
						(ConduitTypeEnum)conduitTypeMap[conduitId];

					// Only UserDefined and CatalogConduit types build a section here; for any
					// other value ConduitSection stays null and the null checks further down skip
					// the section updates.
					switch ( conduitType )
					{
						case ConduitTypeEnum.UserDefined:
						{
                            bool processResult = LoadUserdefinedConduit(
									conduitId,
									newConduit,
									conduitType,
									isValidating,
									uniformFlowSectionShapeTypeMap,
									diameterMap,
									riseMap,
									widthMap,
                                    frictionMethod, roughnessType,
                                    roughnessMap, ref needToValidateSingleRoughness );
							// false means a virtual shape outside a diversion or an unknown shape.
							// The conduit is skipped, though a diversion record already added
							// above still holds it as its Pipe.
							if ( !processResult )
								continue;
						}
						break;

						case ConduitTypeEnum.CatalogConduit:
						{
                            ReadCatalogConduit(
									conduitId,
									uniformFlowSectionShapeTypeMap,
									ref newConduit,
									DomainElementType.ConduitElementManager,
                                    frictionMethod, isValidating );
							// Catalog sections get their roughness from the catalog reader, so the
							// conduit's single map value is not checked.
							needToValidateSingleRoughness = false;
							break;
						}
					}

					// roughnessMap holds the conduit-level field for the friction method chosen in
					// ReadRoughnessData, so the lookup is by conduit id.
					if ( needToValidateSingleRoughness )
					{
						double localRoughness = roughnessMap[conduitId];
						// Values below SMALLVALUE and NaN are both reported, with the friction
						// method's display name inserted into the message. The value is still
						// copied onto the section afterwards.
						if ( localRoughness < SMALLVALUE || Double.IsNaN( localRoughness ) )
						{
							string frictionMethodString = string.Empty;
							switch ( GetFrictionMethod() )
							{
								case HmFrictionMethodEnum.Mannings:
									frictionMethodString = TextManager.Current["Mannings"];
									break;

								case HmFrictionMethodEnum.HazenWilliams:
									frictionMethodString = TextManager.Current["HazenWilliams"];
									break;

								case HmFrictionMethodEnum.DarcyWeisbach:
									frictionMethodString = TextManager.Current["DarcyWeisbach"];
									break;

								// Any friction method without its own case, Kutter's included,
								// uses the Kutter's label.
								default:
								case HmFrictionMethodEnum.Kutters:
									frictionMethodString = TextManager.Current["Kutters"];
									break;
							}

							EngineDataReader.StandardValidation.CreateUserNotification(
								NotificationLevel.Error,
								conduitId,
								"RoughnessValueInvalid",
								string.Empty,
								new object[] { frictionMethodString },
								isValidating,
								new Unit[] { Unit.None },
								new string[] { string.Empty } );

						}
						// The section can be null here when neither conduit-type case created one.
						if ( newConduit.ConduitSection != null )
						{
							newConduit.ConduitSection.Roughness = localRoughness;
							newConduit.ConduitSection.FrictionMethod = frictionMethod;
						}

						// A further range check of the same value for the active friction method,
						// separate from the positivity test above.
						ConduitValidater.ValidateRoughness(
								conduitId,
								localRoughness,
								GetFrictionMethod(),
								isValidating );
					}

					// Runs after the section is built because it reads conduit.ConduitShape, which
					// LoadUserdefinedConduit assigns.
					SetConduitMaterialShapeType( newConduit, isValidating );

					double upInvert;
					// With the set-invert-to-upstream flag on, the start node's invert replaces
					// the entered value. GetNodeInvert returns NaN for node types it does not
					// handle, and that NaN is stored as is.
					if ( !(bool)setInvertToUpstreamMap[conduitId] )
					{
						upInvert = upstreamInvertMap[conduitId];
					}
					else
					{
						upInvert = GetNodeInvert( startNodeId );
					}

					newConduit.StartInvertElevation = upInvert;

					double downstreamInvert;
					if ( !(bool)setInvertToDownstreamMap[conduitId] )
					{
						downstreamInvert = downstreamInvertMap[conduitId];
					}
					else
					{
						downstreamInvert = GetNodeInvert( stopNodeId );
					}

					newConduit.StopInvertElevation = downstreamInvert;

					// Slope and invert-versus-node checks run only in steady-state runs. Example:
					// upstream invert 100 ft, downstream 98 ft and length 400 ft give a slope of 2
					// / 400 = 0.005.
					if ( EngineDataReader.GvfCalculationType == GVFCalculationType.SteadyState )
					{
						// GetLength rereads the length one id at a time through its own cached
						// fields rather than using the maps loaded above.
						double length = GetLength( conduitId );
						double slope = ( upInvert - downstreamInvert ) / length;
						ConduitValidater.ValidateSlope( conduitId, slope, isValidating );

						String startTxt = TextManager.Current["Start"];
						String stopTxt = TextManager.Current["Stop"];

						ConduitValidater.ValidateInvertWithNodeInvert( conduitId, upInvert,
								GetNodeInvert( startNodeId ), startTxt, isValidating );
						ConduitValidater.ValidateInvertWithNodeInvert( conduitId, downstreamInvert,
								GetNodeInvert( stopNodeId ), stopTxt, isValidating );
					}

					// The stored length is the user value when the flag is on, otherwise the
					// scaled geometry length; each is validated first but stored even if the check
					// fails.
					if ( (bool)isUserDefinedLengthMap[conduitId] )
					{
						double userDefinedLength = userDefinedLengthMap[conduitId];
						ConduitValidater.ValidateUserDefinedLength( conduitId, userDefinedLength, isValidating );
						newConduit.Length = userDefinedLength;
					}
					else
					{
						double scaledLength = scaledLengthMap[conduitId];
						( (Validation.ConduitValidation)ConduitValidater ).ValidateScaledLength( conduitId, scaledLength, isValidating );
						newConduit.Length = scaledLength;
					}
					if ( newConduit.ConduitSection != null )
					{
						// Recomputed from the stored inverts and the chosen length with the same
						// rise-over-run rule, e.g. (100 − 98) / 400 = 0.005.
						newConduit.ConduitSection.ChannelSlope = ( newConduit.StartInvertElevation - newConduit.StopInvertElevation ) / newConduit.Length;
					}

					newConduit.StartNodeID = startNodeId;
					newConduit.StopNodeID = stopNodeId;

					// Without a user-defined bend angle the angle is stored as 0.
					if ( (bool)isBendAngleMap[conduitId] )
					{
						newConduit.IsUserDefinedBendAngle = true;
						newConduit.BendAngle = userDefinedBendAngleMap[conduitId];
					}
					else
					{
						newConduit.IsUserDefinedBendAngle = false;
						newConduit.BendAngle = 0;
					}

					// The barrel count is validated but stored unchanged, whatever the result.
					int numOfBarrels = (int)numOfBarreMap[conduitId];
					ConduitValidater.ValidateNumberOfBarrels( conduitId, numOfBarrels, isValidating );
					newConduit.NumOfBarres = numOfBarrels;

					if ( newConduit.ConduitSection != null )
					{
						// Viscosity comes from the calculation options, so all sections built in
						// this run share the one value.
						newConduit.ConduitSection.KinematicViscosity = EngineDataReader.CalculationOptionsDataReader.LiquidKinematicViscosity;
					}

					// Bend coordinates come from the conduit's drawn geometry, independent of the
					// section data read above.
					ReadConduitBendingPoints( conduitId, newConduit );

					// Diversion conduits are kept out of conduitList and stay reachable only
					// through their GVFDiversion record; a virtual diversion leaves that record
					// with no Pipe at all.
					if ( newConduit.IsDiversion )
					{
						if ( newConduit.IsVirtual )
							divertedLink.Pipe = null;
					}
					else
						conduitList.Add( newConduit );
				}
			}
			finally
			{
				// Runs even when the loop throws, releasing the id collection fetched at the top.
				DisposeLibrary.SafeDispose( ref conduitsInScenarioHmiIds );
			}

			// Both lists are stored even when empty, so callers can read either key after any
			// Load.
			resultDic[(int)DomainElementType.ConduitElementManager] = conduitList;
			resultDic[(int)DomainElementType.LowFlowDiversion] = diversionLinkList;
			return resultDic;
		}

        /// <summary>
        /// Disposes the batch field reader built by InitializeConduitBatchFieldDataReader and
        /// clears the reference, so a later Load builds a new one. The other cached maps and fields
        /// are left as they are before the base class disposes.
        /// </summary>
        public override void Dispose()
        {
            if (m_dataReaderConduitData != null)
            {
                m_dataReaderConduitData.Dispose();
            }

            m_dataReaderConduitData = null;
            base.Dispose();
        }

		#endregion Public Methods ///////////////////////////////////////////////

		#region Protected Methods /////////////////////////////////////////////

		/// <summary>
		/// Start node id per conduit, read once from the batch reader's topology field and cached.
		/// AddChannelStartStopNodeToStartStopNodeMap later adds channel entries to this same
		/// dictionary.
		/// </summary>
		public virtual IHmIDToObjectDictionary StartNodeIDMap
		{
			get
			{
				if ( m_mapStartNodeID == null )
				{
					m_mapStartNodeID = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues( "HMITopologyStartNodeID" );
				}
				return m_mapStartNodeID;
			}
		}

		/// <summary>
		/// Stop node id per conduit, cached the same way as StartNodeIDMap and also extended with
		/// channel entries.
		/// </summary>
		public virtual IHmIDToObjectDictionary StopNodeIDMap
		{
			get
			{
				if ( m_mapStopNodeID == null )
				{
					m_mapStopNodeID = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues( "HMITopologyStopNodeID" );
				}
				return m_mapStopNodeID;
			}
		}

		/// <summary>
		/// Returns an empty hashtable on first access and the same instance on every later access.
		/// </summary>
		protected virtual IHmIDToObjectDictionary StartNodeDiversionLinkMap
		{
			get
			{
				if ( m_startNodeDiversionLinkMap == null )
				{
					m_startNodeDiversionLinkMap = new HmIDToObjectHashtable();
				}
				return m_startNodeDiversionLinkMap;
			}
		}

		/// <summary>
		/// Built on first access from the active scenario, the engine's shared validation
		/// notification list and the element manager, so conduit notifications from all methods
		/// here go into that one list.
		/// </summary>
		public virtual IConduitValidation ConduitValidater
		{
			get
			{
				if ( m_conduitValidater == null )
				{
					m_conduitValidater = new Calculations.StormSewer.Validation.ConduitValidation(
					                                                                              EngineInput.ActiveScenario,
					                                                                              EngineDataReader.ValidationUserNotifications,
					                                                                              ModelingElementManager );
				}
				return m_conduitValidater;
			}
		}

		/// <summary>
		/// Built lazily like ConduitValidater and sharing the same notification list;
		/// ReadLateralLinkData and GetRealNodeId use it for lateral and tap-node messages.
		/// </summary>
		public Calculations.StormSewer.Validation.LateralValidation LateralValidator
		{
			get
			{
				if ( m_lateralValidator == null )
				{
					m_lateralValidator = new Calculations.StormSewer.Validation.LateralValidation(
					                                                                              EngineInput.ActiveScenario,
					                                                                              EngineDataReader.ValidationUserNotifications,
					                                                                              EngineInput.DomainDataSet );
				}
				return m_lateralValidator;
			}
		}

		/// <summary>
		/// NoFriction doubles as the not-yet-read marker: the dataset's friction method is read on
		/// first access and cached in m_frictionMethod, which GetFrictionMethod shares. If the
		/// stored value really is NoFriction, the field is read again on each call.
		/// </summary>
		public HmFrictionMethodEnum FrictionMethod
		{
			get
			{
				if ( m_frictionMethod == HmFrictionMethodEnum.NoFriction )
				{
					IField @field = EngineInput.DomainDataSet.FieldManager.DomainDataSetField( "HmFrictionMethod" );
					m_frictionMethod = (HmFrictionMethodEnum)@field.GetValue( EngineInput.DomainDataSet.Id );
				}
				return m_frictionMethod;
			}
		}


		/// <summary>
		/// Same cached lookup as the FrictionMethod property but virtual; the friction-method
		/// switches in this class call this method.
		/// </summary>
		public virtual HmFrictionMethodEnum GetFrictionMethod()
		{
			if ( m_frictionMethod == HmFrictionMethodEnum.NoFriction )
			{
				IField field = EngineInput.DomainDataSet.FieldManager.DomainDataSetField( "HmFrictionMethod" );
				m_frictionMethod = (HmFrictionMethodEnum)field.GetValue( EngineInput.DomainDataSet.Id );
			}
			return m_frictionMethod;
		}


		/// <summary>
		/// Dumb01 serves as the not-yet-read marker. The value comes from the calculation options
		/// attached to the active scenario and decides between Colebrook-White (ColeB) and
		/// Swamee-Jain wherever a Darcy-Weisbach friction object is created here.
		/// </summary>
		public DarcyFrictionFactorMethodEnum GetDarcyFrictionFactorMethod()
		{
			if ( m_DarcyFrictionFactorMethod == DarcyFrictionFactorMethodEnum.Dumb01 )
			{
                IScenario scenario = (IScenario)EngineInput.DomainDataSet.ScenarioManager.Element( EngineInput.DomainDataSet.ScenarioManager.ActiveScenarioID );
				int scenarioId = scenario.CalculationOptionsID( "IxsalioProductEngine" );
				ICalculationOptionsManager manager = EngineInput.DomainDataSet.ScenarioManager.CalculationOptionsManager( "IxsalioProductEngine" );
				IField field = manager.CalculationOptionsField( "DarcyFrictionFactorMethod" );
				m_DarcyFrictionFactorMethod = (DarcyFrictionFactorMethodEnum)field.GetValue( scenarioId );
			}
			return m_DarcyFrictionFactorMethod;
		}

		/// <summary>
		/// The catalog reader is created on first use and reused, so the isValidating flag set on
		/// it by ReadCatalogConduit carries over between calls.
		/// </summary>
		public ICatalogConduitDataReader CatalogConduitDataReader
		{
			get
			{
				if ( m_readerCatalogConduit == null )
				{
					m_readerCatalogConduit = new CatalogConduitDataReader(
                        EngineDataReader, EngineInput, (int)SupportElementType.CatalogConduitElementManager );
				}
				return m_readerCatalogConduit;
			}
		}
		#endregion Protected Methods ////////////////////////////////////////////

		#region Private Methods ///////////////////////////////////////////////
		/// <summary>
		/// Builds one batch reader for all conduit fields Load needs. The two lists are parallel:
		/// entry i of subdomainNames is the subdomain of field i, so an entry inserted in one list
		/// must go at the same position in the other.
		/// </summary>
		public void InitializeConduitBatchFieldDataReader()
		{
			// Two topology entries, 24 Physical entries and 16 Design entries, 42 in all, matching
			// the field list below one for one.
			List<string> subdomainNames = new List<string>();
			subdomainNames.Add( "HMIDataSetTopology" );
			subdomainNames.Add( "HMIDataSetTopology" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Physical" );
			subdomainNames.Add( "Design" );
			subdomainNames.Add( "Design" );
			subdomainNames.Add( "Design" );
			subdomainNames.Add( "Design" );
			subdomainNames.Add( "Design" );
			subdomainNames.Add( "Design" );
			subdomainNames.Add( "Design" );
			subdomainNames.Add( "Design" );
			subdomainNames.Add( "Design" );
			subdomainNames.Add( "Design" );
			subdomainNames.Add( "Design" );
			subdomainNames.Add( "Design" );
			subdomainNames.Add( "Design" );
			subdomainNames.Add( "Design" );
			subdomainNames.Add( "Design" );
			subdomainNames.Add( "Design" );

			List<string> fieldNames = new List<string>();
			// Entries 0-1 are topology fields, 2-25 belong to the Physical subdomain (shape, size,
			// roughness-type and conduit-type fields included) and 26-41 to Design.
			fieldNames.Add( "HMITopologyStartNodeID" );
			fieldNames.Add( "HMITopologyStopNodeID" );
			fieldNames.Add( "Physical_ManningsN" );
			fieldNames.Add( "Physical_DarcyWeisbachE" );
			fieldNames.Add( "Physical_HazenWilliamsC" );
			fieldNames.Add( "Physical_KuttersN" );
			fieldNames.Add( "Physical_Material" );
			fieldNames.Add( "Physical_IsUserDefinedLength" );
			fieldNames.Add( "Physical_UserDefinedLength" );
			fieldNames.Add( "Physical_SetInvertToUpstream" );
			fieldNames.Add( "Physical_UpstreamInvert" );
			fieldNames.Add( "Physical_SetInvertToDownstream" );
			fieldNames.Add( "Physical_DownstreamInvert" );
			fieldNames.Add( "Physical_NumberOfBarrels" );
			fieldNames.Add( "Physical_HasUserDefinedBendAngle" );
			fieldNames.Add( "Physical_UserDefinedBendAngle" );
			fieldNames.Add( "ConduitShape" );
			fieldNames.Add( "ConduitRise" );
			fieldNames.Add( "ConduitSpan" );
			fieldNames.Add( "ConduitDiameter" );
			fieldNames.Add( "RoughnessType" );
			fieldNames.Add( "ConduitType" );
			fieldNames.Add( "Physical_IsDivertedLink" );
			fieldNames.Add( "DiversionRatingCurveCount" );
			fieldNames.Add( "Physical_UseLocalMinimumTractiveStress" );
			fieldNames.Add( "Physical_LocalMinimumTractiveStress" );
			fieldNames.Add( "Design_DesignConduit" );
			fieldNames.Add( "Design_LocalPerformPartFullDesign" );
			fieldNames.Add( "Design_LocalDesignPercentFull" );
			fieldNames.Add( "Design_DesignStartInvert" );
			fieldNames.Add( "Design_DesignStopInvert" );
			fieldNames.Add( "Design_SpecifyLocalConduitConstraint" );
			fieldNames.Add( "Design_LocalAllowMultipleBarrels" );
			fieldNames.Add( "Design_LocalMaxBarrels" );
			fieldNames.Add( "Design_LocalLimitSectionSize" );
			fieldNames.Add( "Design_LocalMaxRise" );
			fieldNames.Add( "Design_LocalMinVelocity" );
			fieldNames.Add( "Design_LocalMaxVelocity" );
			fieldNames.Add( "Design_LocalMinCover" );
			fieldNames.Add( "Design_LocalMaxCover" );
			fieldNames.Add( "Design_LocalMinSlope" );
			fieldNames.Add( "Design_LocalMaxSlope" );

			// A mismatch in length would pair fields with the wrong subdomain, so it is rejected
			// with IndexOutOfRangeException before the reader is built.
			if ( subdomainNames.Count != fieldNames.Count )
				throw new IndexOutOfRangeException();

			m_dataReaderConduitData = EngineInput.GetDomainElementDataReader(
					"HMIConduitWithDesign_DataLoadQueryDef", "Conduit", subdomainNames.ToArray(), fieldNames.ToArray() );
		}

		/// <summary>
		/// Reads the flow profile method from the active scenario's calculation options on every
		/// call, without caching it.
		/// </summary>
		protected int profileMethodCalOption()
		{
            IScenario scenario = (IScenario)EngineInput.DomainDataSet.ScenarioManager.Element( EngineInput.ActiveScenario );
			int scenarioId = scenario.CalculationOptionsID( "IxsalioProductEngine" );
			ICalculationOptionsManager manager = EngineInput.DomainDataSet.ScenarioManager.CalculationOptionsManager( "IxsalioProductEngine" );
			IField field = manager.CalculationOptionsField( "FlowProfileMethod" );
			int method = (int)field.GetValue( scenarioId );
			return method;
		}

		/// <summary>
		/// Chooses the user-defined or scaled geometry length by the conduit's flag, reading each
		/// value by id through lazily cached fields instead of through Load's batch maps.
		/// </summary>
		private double GetLength( int aiConduitID )
		{
			double length = 0;
			if ( (bool)IsUserDefinedLength.GetValue( aiConduitID ) )
			{
				length = (double)UserDefinedLength.GetValue( aiConduitID );
			}
			else
			{
				length = (double)HMIGeometryScaledLength.GetValue( aiConduitID );
			}
			return length;
		}
		/// <summary>
		/// Same choice as GetLength but for lateral links; ReadLateralLinkData uses it only for the
		/// slope length.
		/// </summary>
		private double GetLateralLength( int aiConduitID )
		{
			double length = 0;
			if ( (bool)LateralIsUserDefinedLength.GetValue( aiConduitID ) )
			{
				length = (double)LateralUserDefinedLength.GetValue( aiConduitID );
			}
			else
			{
				length = (double)LateralHMIGeometryScaledLength.GetValue( aiConduitID );
			}
			return length;
		}

        /// <summary>
        /// Reports an error when the upstream end of a link is a headwall that has a culvert inlet
        /// defined. Links with no start node, or a start id missing from the dataset, are not
        /// checked.
        /// </summary>
        protected void ValidateUpstreamHeadwallForNonCulvertLink(GVFConduit conduit, bool isValidating )
        {
            if ( conduit.StartNodeID > 0 && EngineInput.DomainDataSet.Exists( conduit.StartNodeID ) )
            {
                int realStartID = conduit.StartNodeID;
                // For a pond start node, the raw start id stored in the conduit's topology field
                // is used instead, so the check looks at the node actually recorded on the link.
                if ( EngineInput.DomainDataSet.DomainElementTypeID( conduit.StartNodeID ) == (int)DomainElementType.PondElementManager )
                {
                    IField field = EngineInput.DomainDataSet.DomainElementManager( (int)DomainElementType.ConduitElementManager ).DomainElementField( "HMITopologyStartNodeID", "HMIDataSetTopology" );
                    realStartID = (int)field.GetValue( conduit.HmiID );
                }
                if ( EngineInput.DomainDataSet.DomainElementTypeID( realStartID ) ==
                    (int)DomainElementType.Headwall )
                {
                    // The headwall counts as having a culvert only when its inlet description is
                    // an int id that exists in the dataset.
                    bool hasCulvert = false;
                    IField inletDescriptionField = EngineInput.DomainDataSet.FieldManager.DomainElementField( "Physical_InletDescription", "Physical", "Headwall" );
                    object inletDescriptionObject = inletDescriptionField.GetValue( realStartID );
                    int inletDefintionId = 0;
                    if ( inletDescriptionObject != null && inletDescriptionObject is int )
                    {
                        inletDefintionId = (int)inletDescriptionObject;
                        hasCulvert = EngineInput.DomainDataSet.Exists( inletDefintionId );
                    }
                    if ( hasCulvert )
                    {
                        ConduitValidater.CreateUserNotification( NotificationLevel.Error, conduit.HmiID, MessageKeys.RemoveHeadwallAtTheUpstreamEndOfLink.ToString(), isValidating );
                    }

                }
            }
        }

		/// <summary>
		/// Uses the conduit's polyline: with more than two points, the second point is the bend
		/// nearest the start and the second-to-last the bend nearest the stop. Example with four
		/// points p0..p3: Bend is p1 and the downstream-most bend is p2; with three points both
		/// come from p1. With two or fewer points Bend is NaN and the downstream-most bend is not
		/// set.
		/// </summary>
		protected void ReadConduitBendingPoints( int id, GVFConduit conduit )
		{
            GeometryPoint[] geometryArray = (GeometryPoint[])ConduitGeometry[id];
			if ( geometryArray.Length > 2 )
			{
				GeometryPoint point = geometryArray[1];
				conduit.BendX = point.X;
				conduit.BendY = point.Y;

                GeometryPoint point1 = geometryArray[geometryArray.Length - 2];
				conduit.BendDownstreamMostX = point1.X;
				conduit.BendDownstreamMostY = point1.Y;
			}
			else
			{
				conduit.BendX = Double.NaN;
				conduit.BendY = Double.NaN;
			}
		}

		/// <summary>
		/// Dispatches on node type to the reader that owns that node's invert map. Types without a
		/// case, such as cross-section nodes, headwalls or ponds, give NaN, which callers either
		/// store or replace.
		/// </summary>
		protected virtual double GetNodeInvert( int id )
		{
			switch ( EngineInput.DomainDataSet.DomainElementTypeID( id ) )
			{
				case (int)DomainElementType.IdahoJunctionElementManager:
				case (int)DomainElementType.ManholeElementManager:
					return EngineDataReader.ManholeDataReader.PhysicalNodeInvertElevationMap[id];

				case (int)DomainElementType.JunctionChamberElementManager:
					return EngineDataReader.JunctionChamberDataReader.PhysicalNodeInvertElevationMap[id];

				case (int)DomainElementType.OutfallElementManager:
					return EngineDataReader.OutfallDataReader.PhysicalNodeInvertElevationMap[id];
			}
			return double.NaN;
		}

		/// <summary>
		/// Acts only in design runs on conduits marked for design. A virtual conduit has its design
		/// flag cleared with a warning. Otherwise the material name, empty when missing or DBNull,
		/// is mapped to a material id, and a combined material-shape id is registered with the
		/// engine reader.
		/// </summary>
		protected virtual void SetConduitMaterialShapeType( GVFConduit conduit, bool isValidating )
		{
			if ( EngineDataReader.GvfCalculationType == GVFCalculationType.Design && conduit.LocalConstraint.DesignConduit )
			{
				if ( conduit.ConduitShape == ConduitShapeEnum.Virtual )
				{
					conduit.LocalConstraint.DesignConduit = false;
					ConduitValidater.CreateUserNotification(
							NotificationLevel.Warning, conduit.HmiID,
							MessageKeys.DesignOptionsOnVirtualConduit.ToString(), isValidating );
				}
				else
				{
					string materialValue = string.Empty;
					if ( ConduitMaterialMap[conduit.HmiID] != null &&
						 ConduitMaterialMap[conduit.HmiID] != DBNull.Value )
					{
						materialValue = (string)ConduitMaterialMap[conduit.HmiID];
					}
					int material = EngineDataReader.GetDomainMaterialId( materialValue );
					conduit.MaterialType = material;

					// Combined as 1000 × material + shape; e.g. material 3 with shape value 7
					// gives 3007, which keeps pairs distinct as long as shape values stay below
					// 1000.
					int materialShapeId = 1000 * material + (int)conduit.ConduitShape;
					EngineDataReader.AddDesignConduitMaterialShapeId( materialShapeId );
				}
			}
		}

		/// <summary>
		/// Serves conduits, cross-section nodes and headwalls: id is the element carrying the
		/// catalog reference, and domainElementType picks which catalog id and size dictionaries
		/// are read. The section is replaced only when ValidateCatalogConduitSelected accepts the
		/// id and size; otherwise conduit.ConduitSection keeps its earlier value.
		/// </summary>
		public void ReadCatalogConduit( int id, IHmIDToObjectDictionary conduitShapeMap, ref GVFConduit conduit,
                                    DomainElementType domainElementType,
				IFrictionMethod frictionMethod, bool isValidating )
		{
			// The expected shape for id from the caller's map; a null value skips the shape match
			// and so always counts as a mismatch for conduits.
			object conduitShape = conduitShapeMap[id];

			// Material is looked up by the conduit's own HmiID even when id is a node; an empty
			// string stands for a missing or DBNull value.
			string materialValue = string.Empty;
			if ( ConduitMaterialMap[conduit.HmiID] != null &&
				 ConduitMaterialMap[conduit.HmiID] != DBNull.Value )
			{
				materialValue = (string)ConduitMaterialMap[conduit.HmiID];
			}

			//perform catalog pipe validations
			//catalogID
			object ID = null;
			if ( domainElementType == DomainElementType.ConduitElementManager )
			{
				ID = CatalogConduitIdDic[id];
			}
			else if ( domainElementType == DomainElementType.CrossSectionNodeElementManager )
			{
				ID = ( (ICrossSectionDataReader)EngineDataReader.ManholeDataReader ).CatalogCrossSectionType_CatalogConduitIDMap[id];
			}
			else
			{
				ID = ( (IHeadwallCrossSectionDataReader)EngineDataReader.ManholeDataReader ).HeadwallCatalogCrossSectionType_CatalogConduitIDMap[id];
			}

			//Size
			string Size = string.Empty;
			if ( domainElementType == DomainElementType.ConduitElementManager )
			{
				Size = (string)CatalogConduitConduitSizeDic[id];
			}
			else if ( domainElementType == DomainElementType.CrossSectionNodeElementManager )
			{
				Size = (string)CatalogConduitXsecSizeDic[id];
			}
			else
			{
				Size = (string)CatalogConduitHeadwallsecSizeDic[id];
			}

		    // A missing catalog id becomes 0 before validation.
		    int catID = ID != null ? (int)ID : 0;
			bool isCatalogConduitSelectedInEveryCase = ConduitValidater.ValidateCatalogConduitSelected(
			                                                                                           id,
			                                                                                           catID,
			                                                                                           Size,
			                                                                                           CatalogConduitDataReader,
			                                                                                           isValidating);
			// The validating state is pushed into the shared catalog reader before the section
			// lookup, so its own notifications honour it.
			CatalogConduitDataReader.SetIsValidating( isValidating );
			if ( isCatalogConduitSelectedInEveryCase )
			{
                CatalogConduitShapeEnum catalogConduitShape;
                string material;
                double thickness;
                // Besides the section, the catalog reader reports the catalog shape, material name
                // and wall thickness through out parameters; the thickness is stored on the
                // conduit.
                conduit.ConduitSection = CatalogConduitDataReader.GetCatalogConduitSection(catID, Size,
                    GetFrictionMethod(), frictionMethod, conduit, false, out catalogConduitShape,
                    out material, out thickness);
                conduit.ConduitThickness = thickness;
				bool shapeMatched = false;
				if ( conduitShape != null )
				{
					int conduitShapeInt = (int)conduitShape;
				    // Catalog shapes are translated to domain shapes before being compared with
				    // the stored shape value.
				    ConduitShapeEnum ownConduitShape = GetDomainConduitShapeFromCatalogConduitShape( catalogConduitShape );
					if ( (int)ownConduitShape == conduitShapeInt )
					{
						shapeMatched = true;
					}
				}
				// The mismatch warning is raised only when id is itself a conduit. Material names
				// are compared after trimming and lower-casing, so " PVC " matches "pvc".
				if ( EngineInput.DomainDataSet.DomainElementTypeID( id ) == (int)DomainElementType.ConduitElementManager )
				{
				    if ( !shapeMatched || materialValue == null || !( materialValue.Trim().ToLowerInvariant().Equals(
				            material.Trim().ToLowerInvariant() ) ) )
				    {
				        ConduitValidater.CreateUserNotification( NotificationLevel.Warning, id, MessageKeys.CatalogPipeShapeOrMaterialMisMatch.ToString(), isValidating );
				    }
				}
			}
		}

		/// <summary>
		/// Translates a catalog shape into the domain shape used for the mismatch check; any
		/// catalog shape without a case maps to the rectangular channel type.
		/// </summary>
		protected virtual ConduitShapeEnum GetDomainConduitShapeFromCatalogConduitShape( CatalogConduitShapeEnum catalogConduitShape )
		{
			switch ( catalogConduitShape )
			{
				case CatalogConduitShapeEnum.BasketHandlePipe:
					return ConduitShapeEnum.BasketHandleConduitType;
				case CatalogConduitShapeEnum.Rectangular:
					return ConduitShapeEnum.RectangularChannelType;
				case CatalogConduitShapeEnum.Box:
					return ConduitShapeEnum.BoxConduitType;
				case CatalogConduitShapeEnum.CatenaryPipe:
					return ConduitShapeEnum.CatenaryConduitType;
				case CatalogConduitShapeEnum.CircularPipe: // the value 139's schema stores for a circular class
				case CatalogConduitShapeEnum.Circular:
					return ConduitShapeEnum.CircularConduitType;
				case CatalogConduitShapeEnum.Egg:
					return ConduitShapeEnum.EggConduitType;
				case CatalogConduitShapeEnum.SemiEllipticalPipe:
					return ConduitShapeEnum.Ellipse;
				case CatalogConduitShapeEnum.Arch:
					return ConduitShapeEnum.DeepGothicArch;
				case CatalogConduitShapeEnum.Horseshoe:
					return ConduitShapeEnum.HorseshoeConduitType;
				case CatalogConduitShapeEnum.IrregularChannel:
					return ConduitShapeEnum.IrregularChannel;
				case CatalogConduitShapeEnum.IrregularToCircular:
					return ConduitShapeEnum.IrregularToCircular;
				case CatalogConduitShapeEnum.ModBasketHandle:
					return ConduitShapeEnum.ModifiedBasketHandle;
				case CatalogConduitShapeEnum.ParabolicChannel:
					return ConduitShapeEnum.ParabolicChannelType;
				case CatalogConduitShapeEnum.ShallowGothicArch:
					return ConduitShapeEnum.ShallowGothicArch;
				case CatalogConduitShapeEnum.PowerChannel:
					return ConduitShapeEnum.PowerChannelType;
				case CatalogConduitShapeEnum.RectRound:
					return ConduitShapeEnum.RectRoundChannelType;
				case CatalogConduitShapeEnum.RectTriangle:
					return ConduitShapeEnum.RectTriangleChannelType;
				case CatalogConduitShapeEnum.SemiCircular:
					return ConduitShapeEnum.SemiCircularConduitType;
				case CatalogConduitShapeEnum.SemiEllipticalArch:
					return ConduitShapeEnum.SemiEllipseConduitType;
				case CatalogConduitShapeEnum.Trapezoidal:
					return ConduitShapeEnum.TrapezoidalConduitType;
				case CatalogConduitShapeEnum.Triangular:
					return ConduitShapeEnum.TriangularChannelType;
				default:
					return ConduitShapeEnum.RectangularChannelType;
			}
		}

		/// <summary>
		/// Returns false only for a conduit marked for design in a design run, where size checks
		/// are skipped. It reads LocalConstraint, so SetConduitConstraint must have run for the
		/// conduit first.
		/// </summary>
		protected virtual bool CheckIfItNeedsToValidateRiseSpan( GVFConduit conduit )
		{
			if ( EngineDataReader.GvfCalculationType == GVFCalculationType.Design
					&& conduit.LocalConstraint.DesignConduit )
				return false;
			return true;
		}

		/// <summary>
		/// Builds the section of a user-defined conduit from its shape value and the size maps,
		/// setting ConduitShape and ConduitSection. Returns false for a virtual conduit that is not
		/// a diversion and for an unknown shape, true otherwise. needToValidateSingleRoughness is
		/// passed on to the irregular channel reader, which decides whether Load still checks the
		/// single roughness value.
		/// </summary>
		public bool LoadUserdefinedConduit(
				int id,
				GVFConduit conduit,
				ConduitTypeEnum conduitType,
				bool isValidating,
				IHmIDToObjectDictionary conduitShapeMap,
				IHmIDToDoubleDictionary conduitDiameterMap,
				IHmIDToDoubleDictionary conduitRiseMap,
				IHmIDToDoubleDictionary conduitSpanMap,
				IFrictionMethod frictionMethod,
				RoughnessTypeEnum roughnessType,
                IHmIDToDoubleDictionary roughnessMap, ref bool needToValidateSingleRoughness)
		{
			// The shape is first checked against the roughness type; the outcome is reported but
			// does not stop the section from being built.
			int uniformFlowSectionShapeTypeId = (int)conduitShapeMap[id];

			ConduitValidater.ValidateAgainstInvalidRoughnessTypeByShapeType(
					id,
					roughnessType,
					(ConduitShapeEnum)uniformFlowSectionShapeTypeId,
					isValidating );

			//Circular
			if ( uniformFlowSectionShapeTypeId == (int)ConduitShapeEnum.CircularConduitType )
			{
				// Circular sections need only the diameter; its check is skipped for conduits
				// being designed.
				double diameter = conduitDiameterMap[id];

				if ( CheckIfItNeedsToValidateRiseSpan( conduit ) )
				{
					ConduitValidater.ValidateDiameter( id, diameter, isValidating );
				}

				conduit.ConduitSection = new CircularSection( diameter );
				conduit.ConduitShape = ConduitShapeEnum.CircularConduitType;
			}
			else
			{
				// Rise and span are read for every non-circular shape, although several shapes
				// below use rise alone.
				double rise = conduitRiseMap[id];
				double span = conduitSpanMap[id];
				bool needsToValidateRise = false;
				bool needsToValidateSpan = false;
				conduit.ConduitShape = (ConduitShapeEnum)uniformFlowSectionShapeTypeId;
				// Each case builds the section and sets whether rise and span are validated after
				// the switch; cases that call CheckIfItNeedsToValidateRiseSpan skip size checks
				// for conduits being designed.
				switch ( conduit.ConduitShape )
				{
					case ConduitShapeEnum.BasketHandleConduitType:
						needsToValidateRise = CheckIfItNeedsToValidateRiseSpan( conduit );
						needsToValidateSpan = false;
						conduit.ConduitSection = new BasketHandleTableBasedSection( rise );
						break;

                    case ConduitShapeEnum.BoxConduitType:
						needsToValidateRise = CheckIfItNeedsToValidateRiseSpan( conduit );
						needsToValidateSpan = needsToValidateRise;
                        conduit.ConduitSection = new BoxSection( span, rise );
						break;

					case ConduitShapeEnum.CatenaryConduitType:
						needsToValidateRise = CheckIfItNeedsToValidateRiseSpan( conduit );
						needsToValidateSpan = false;
						conduit.ConduitSection = new CatenaryArchTableBasedSection( rise );
						break;

					case ConduitShapeEnum.EggConduitType:
						needsToValidateRise = CheckIfItNeedsToValidateRiseSpan( conduit );
						needsToValidateSpan = false;
						conduit.ConduitSection = new EggTableBasedSection( rise );
						break;

					case ConduitShapeEnum.Ellipse:
						needsToValidateRise = CheckIfItNeedsToValidateRiseSpan( conduit );
						needsToValidateSpan = needsToValidateRise;
						conduit.ConduitSection = new EllipseSection( span, rise );
						break;

					case ConduitShapeEnum.DeepGothicArch:
						needsToValidateRise = CheckIfItNeedsToValidateRiseSpan( conduit );
						needsToValidateSpan = false;
						conduit.ConduitSection = new GothicTableBasedSection( rise );
						break;

					case ConduitShapeEnum.HorseshoeConduitType:
						needsToValidateRise = CheckIfItNeedsToValidateRiseSpan( conduit );
						needsToValidateSpan = false;
                        conduit.ConduitSection = new HorseshoeTableBasedSection(rise);
						break;

					//User-defined Channel (user defines the conduit shape)
					case ConduitShapeEnum.IrregularChannel:
						// Irregular channels read their station-elevation table and roughness from
						// the conduit's own data and may clear needToValidateSingleRoughness.
						ReadConduitIrregularChannelData( conduit, roughnessType, roughnessMap, isValidating, ref needToValidateSingleRoughness, DomainElementType.ConduitElementManager );
						needsToValidateRise = false;
						needsToValidateSpan = false;
						break;

					case ConduitShapeEnum.IrregularToCircular:
						// Irregular closed shapes take their geometry from an elevation-width
						// table; rise and span are not used.
						ReadConduitIrregularClosedData( conduit, isValidating );
						needsToValidateRise = false;
						needsToValidateSpan = false;
						break;

					case ConduitShapeEnum.ModifiedBasketHandle:
						needsToValidateRise = CheckIfItNeedsToValidateRiseSpan( conduit );
						needsToValidateSpan = true;
						// The modified basket handle receives rise and span through properties
						// rather than the constructor and then gets its own combined rise-span
						// check.
						conduit.ConduitSection = new ModifiedBasketHandleSection();
						( (ModifiedBasketHandleSection)conduit.ConduitSection ).Rise = rise;
						( (ModifiedBasketHandleSection)conduit.ConduitSection ).Span = span;

						ConduitValidater.ValidateModifiedBasketHandle(
								id, rise, span, isValidating );
						break;

                    case ConduitShapeEnum.ParabolicChannelType:
						needsToValidateRise = CheckIfItNeedsToValidateRiseSpan( conduit );
						needsToValidateSpan = true;
						conduit.ConduitSection = new ParabolicSection( rise, span );
						break;

					case ConduitShapeEnum.PowerChannelType:

						// The power-function exponent is read from the conduit's own alternative
						// field before the section is built.
						double exponent = ReadConduitPowerChannelData( conduit, isValidating );
						needsToValidateRise = CheckIfItNeedsToValidateRiseSpan( conduit );
						needsToValidateSpan = true;
						conduit.ConduitSection = new PowerFunctionSection( rise, span, exponent );

						break;

					// Rectangular is modelled as a trapezoid with near-vertical sides of
					// SMALLSLOPE (0.001) horizontal per vertical. Rise and span are validated here
					// even for conduits being designed.
					case ConduitShapeEnum.RectangularChannelType:
						conduit.ConduitSection =
								new TrapezoidalSection( span, SMALLSLOPE, SMALLSLOPE, rise );
						needsToValidateRise = true;
						needsToValidateSpan = true;
						break;

					case ConduitShapeEnum.RectRoundChannelType:
						// The bottom radius is read from the conduit's own alternative field.
						double RectRoundBottomRadius = ReadConduitRectRoundData( conduit, isValidating );
						needsToValidateRise = CheckIfItNeedsToValidateRiseSpan( conduit );
						needsToValidateSpan = true;

                        string txtRectRoundBottomRadius;
						// A radius below SMALLVALUE is reported as zero or negative. Otherwise it
						// must exceed both the rise and half the span: with rise 3 and span 4, a
						// radius of 3.5 passes and 2.5 raises RectRoundBottomRadiusInvalid.
						if ( RectRoundBottomRadius < SMALLVALUE )
						{
                            txtRectRoundBottomRadius = TextManager.Current["RectRoundChannelType_RectBottomRadius"];
							ConduitValidater.CreateValueZeroOrNegativeNotification(
                                    NotificationLevel.Error, id, txtRectRoundBottomRadius, isValidating );
						}
                        else if (RectRoundBottomRadius <= rise || RectRoundBottomRadius <= 0.5*span)
						{
							ConduitValidater.CreateUserNotification(
                                    NotificationLevel.Error, id, MessageKeys.RectRoundBottomRadiusInvalid.ToString(),
									isValidating );
						}

						conduit.ConduitSection =
								new RectangularRoundBottomSection( rise, span, RectRoundBottomRadius );
						break;

					case ConduitShapeEnum.RectTriangleChannelType:
						// The triangle height of the bottom is read from the conduit's own field
						// and checked against the rise after the section is built.
						double RectTriBottomHeight = ReadConduitRectTriData( conduit, isValidating );
						needsToValidateRise = CheckIfItNeedsToValidateRiseSpan( conduit );
						needsToValidateSpan = true;

						conduit.ConduitSection =
								new RectangularTriangularBottomSection( rise, span,
																		RectTriBottomHeight );
						ConduitValidater.ValidateRectTriangular(
								id, rise, RectTriBottomHeight, isValidating );
						break;

					case ConduitShapeEnum.SemiCircularConduitType:
						needsToValidateRise = CheckIfItNeedsToValidateRiseSpan( conduit );
						needsToValidateSpan = false;

						conduit.ConduitSection = new SemiCircularTableBasedSection( rise );
						break;

					case ConduitShapeEnum.SemiEllipseConduitType:
						needsToValidateRise = CheckIfItNeedsToValidateRiseSpan( conduit );
						needsToValidateSpan = false;
						conduit.ConduitSection = new SemiEllipticalTableBasedSection( rise );
						break;

					case ConduitShapeEnum.TrapezoidalConduitType:
						// Trapezoid inputs come through cached fields set to feet for the width
						// and horizontal-per-vertical for the side slopes.
						double baseWidth = BaseWidthField.GetDoubleValue( id );
						double rightSideSlope = RightSideSlopeField.GetDoubleValue( id );
						double leftSideSlope = LeftSideSlopeField.GetDoubleValue( id );

						// Side slopes below SMALLVALUE, zero and negatives included, are replaced
						// with SMALLSLOPE (0.001) before the section is built.
						if ( leftSideSlope < SMALLVALUE )
						{
							leftSideSlope = SMALLSLOPE;
						}

						if ( rightSideSlope < SMALLVALUE )
						{
							rightSideSlope = SMALLSLOPE;
						}

						// A width below -1e-13 is an error; a width from there up to SMALLVALUE,
						// zero included, is only a warning, so a zero-width bottom still builds a
						// section.
						if ( baseWidth < -1e-13 )
						{
                            string trapezoidalBottomWidth = TextManager.Current["TrapezoidalBottomWidth"];
							ConduitValidater.CreateValueNegativeNotification(
									NotificationLevel.Error, id, trapezoidalBottomWidth, isValidating );
						}
						else if ( baseWidth < SMALLVALUE )
						{
                            string trapezoidalBaseWidth = TextManager.Current["TrapezoidalBaseWidth"];
							ConduitValidater.CreateValueZeroOrNegativeNotification(
									NotificationLevel.Warning, id, trapezoidalBaseWidth, isValidating );
						}

						conduit.ConduitSection =
								new TrapezoidalSection( baseWidth, leftSideSlope, rightSideSlope, rise );
						needsToValidateRise = true;
						needsToValidateSpan = false;
						break;

					case ConduitShapeEnum.TriangularChannelType:
						// Triangular channels are trapezoids with zero base width and side slope
						// (span / 2) / rise; e.g. span 4 ft and rise 2 ft give 1 horizontal per
						// vertical. A rise of zero or less gives slope 0.
						double triangle_rightSideSlope = rise > 0 ? ( span / 2.0 ) / rise : 0;
						conduit.ConduitSection = new TrapezoidalSection(
								0,
								triangle_rightSideSlope,
								triangle_rightSideSlope,
								rise );
						needsToValidateRise = true;
						break;

					// A virtual conduit gets no section. It is accepted only on a diversion;
					// otherwise an error is raised and false makes Load skip the conduit.
					case ConduitShapeEnum.Virtual:
						needsToValidateRise = false;
						needsToValidateSpan = false;
						conduit.IsVirtual = true;
						if ( !conduit.IsDiversion )
						{
							ConduitValidater.CreateUserNotification(
									NotificationLevel.Error,
									id,
									MessageKeys.VirtualConduitNotOnDiversion.ToString(),
									isValidating );
							return false;
						}
						conduit.IsDiversion = true;
						break;

					// The generic arch section takes both rise and span; this case returns true
					// directly from inside the switch.
					case ConduitShapeEnum.GenericArch:
						needsToValidateRise = true;
						needsToValidateSpan = true;
						conduit.ConduitSection =
								new GenericArchTableBasedSection( rise, span );

						return true;

					// Any shape value without a case is reported as invalid and false makes Load
					// skip the conduit.
					default:
						ConduitValidater.CreateUserNotification(
								NotificationLevel.Error,
								id,
								MessageKeys.InvalidShapeType.ToString(),
								isValidating );
						return false;
				}

				// Span and rise checks run after the switch, only for cases that set their flags.
				if ( needsToValidateSpan )
				{
					ConduitValidater.ValidateSpan( id, span, isValidating );
				}

				if ( needsToValidateRise )
				{
					ConduitValidater.ValidateRise( id, rise, isValidating );
				}
			}
			return true;
		}

		/// <summary>
		/// Overridable entry point for constraint loading; the base behaviour reads the local
		/// constraints only.
		/// </summary>
		protected virtual void SetConduitConstraint( GVFConduit conduit, bool isValidating )
		{
			SetLocalConduitConstraints( conduit, isValidating );
		}

		/// <summary>
		/// Builds the conduit's ConduitLocalConstraint from the design maps. The design flags are
		/// always copied; the other limits are read only when the conduit specifies local
		/// constraints, and their checks raise errors only in design runs, so other runs accept the
		/// stored limits.
		/// </summary>
		protected void SetLocalConduitConstraints( GVFConduit conduit, bool isValidating )
		{
			int id = conduit.HmiID;
			ConduitLocalConstraint localConstraint = new ConduitLocalConstraint();
			localConstraint.DesignConduit = (bool)DesignConduitMap[id];
			localConstraint.DesignStartInvert = (bool)DesignStartInvertMap[id];
			localConstraint.DesignStopInvert = (bool)DesignStopInvertMap[id];
			localConstraint.SpecifyLocalConstraints = (bool)SpecifyLocalConduitConstraintMap[id];

			if ( localConstraint.SpecifyLocalConstraints )
			{
				localConstraint.IsPartFullDesign = (bool)LocalPerformPartFullDesignMap[id];
				if ( localConstraint.IsPartFullDesign )
				{
					// Percent full must be above SMALLVALUE and at most 100; e.g. 80 passes while
					// 0 and 120 raise errors.
					double designPercentFull = LocalDesignPercentFullMap[id];
					localConstraint.DesignPercentFull = designPercentFull;

					if ( designPercentFull < SMALLVALUE && EngineDataReader.GvfCalculationType == GVFCalculationType.Design )
					{
						string txtPercentageFull = TextManager.Current["PercentageFull"];
						ConduitValidater.CreateValueZeroOrNegativeNotification(
								NotificationLevel.Error, id, txtPercentageFull, isValidating );
					}

					if ( designPercentFull > 100 && EngineDataReader.GvfCalculationType == GVFCalculationType.Design )
					{
						string txtPercentageFull = TextManager.Current["PercentageFull"];
						ConduitValidater.CreateUserNotification( NotificationLevel.Error, id, MessageKeys.UpperBoundReached.ToString(), string.Empty, new object[] { txtPercentageFull, 100 }, isValidating );
					}
				}

				// A minimum cover at or below SMALLVALUE is reported; the maximum cover is checked
				// only against the minimum.
				localConstraint.MinCover = LocalMinCoverMap[id];
				if ( localConstraint.MinCover <= SMALLVALUE && EngineDataReader.GvfCalculationType == GVFCalculationType.Design )
				{
					string txtMinCover = TextManager.Current["MinumumCover"];
					ConduitValidater.CreateValueNegativeNotification(
							NotificationLevel.Error, id, txtMinCover, isValidating );
				}

				localConstraint.MaxCover = LocalMaxCoverMap[id];
				if ( localConstraint.MinCover > localConstraint.MaxCover && EngineDataReader.GvfCalculationType == GVFCalculationType.Design )
				{
					string txtMinCover = TextManager.Current["MinumumCover"];
					string txtMaxCover = TextManager.Current["MaximumCover"];
					ConduitValidater.CreateUserNotification( NotificationLevel.Error, id, MessageKeys.UpperBoundReached.ToString(), string.Empty, new object[] { txtMinCover, txtMaxCover }, isValidating );
				}

				// Slopes are read in feet per 1000 feet, so a minimum of 5 means 0.5 percent. The
				// minimum must be above SMALLVALUE and not above the maximum.
				localConstraint.MinSlope = LocalMinSlopeMap[id];
				if ( localConstraint.MinSlope < SMALLVALUE && EngineDataReader.GvfCalculationType == GVFCalculationType.Design )
				{
					string txtMinSlope = TextManager.Current["MinumumSlope"];
					ConduitValidater.CreateValueZeroOrNegativeNotification(
							NotificationLevel.Error, id, txtMinSlope, isValidating );
				}

				localConstraint.MaxSlope = LocalMaxSlopeMap[id];
				if ( localConstraint.MinSlope > localConstraint.MaxSlope && EngineDataReader.GvfCalculationType == GVFCalculationType.Design )
				{
					string txtMinSlope = TextManager.Current["MinumumSlope"];
					string txtMaxSlope = TextManager.Current["MaximumSlope"];
					ConduitValidater.CreateUserNotification( NotificationLevel.Error, id, MessageKeys.UpperBoundReached.ToString(), string.Empty, new object[] { txtMinSlope, txtMaxSlope }, isValidating );
				}

				// Minimum velocity may be zero; only values below -1e-13 are errors, and it must
				// not exceed the maximum.
				localConstraint.MinVelocity = LocalMinVelocityMap[id];
				if ( localConstraint.MinVelocity < -1e-13 && EngineDataReader.GvfCalculationType == GVFCalculationType.Design )
				{
					string txtMinVelocity = TextManager.Current["MinumumVelocity"];
					ConduitValidater.CreateValueNegativeNotification(
							NotificationLevel.Error, id, txtMinVelocity, isValidating );
				}

				localConstraint.MaxVelocity = LocalMaxVelocityMap[id];
				if ( localConstraint.MinVelocity > localConstraint.MaxVelocity && EngineDataReader.GvfCalculationType == GVFCalculationType.Design )
				{
					string txtMinVelocity = TextManager.Current["MinumumVelocity"];
					string txtMaxVelocity = TextManager.Current["MaximumVelocity"];
					ConduitValidater.CreateUserNotification( NotificationLevel.Error, id, MessageKeys.UpperBoundReached.ToString(), string.Empty, new object[] { txtMinVelocity, txtMaxVelocity }, isValidating );

				}

				localConstraint.AllowMultipleSections =
						(bool)LocalAllowMultipleBarrelsMap[id];
				// The barrel limit is read only when multiple barrels are allowed, and in design
				// runs it must be at least 1.
				if ( localConstraint.AllowMultipleSections )
				{
					localConstraint.MaxNumOfSections = (int)LocalMaxBarrelsMap[id];
					if ( localConstraint.MaxNumOfSections < 1 && EngineDataReader.GvfCalculationType == GVFCalculationType.Design )
					{
						string txtMaxNumOfBarrels = TextManager.Current["MaxNumOfBarrels"];
						ConduitValidater.CreateValueZeroOrNegativeNotification( NotificationLevel.Error, id, txtMaxNumOfBarrels, isValidating );
					}
				}

				localConstraint.LimitSectionSize =
						(bool)LocalLimitSectionSizeMap[id];
				// The maximum rise is read only when section size is limited and must be above
				// SMALLVALUE in design runs.
				if ( localConstraint.LimitSectionSize )
				{
					localConstraint.MaxSectionRise = LocalMaxRiseMap[id];
					if ( localConstraint.MaxSectionRise < SMALLVALUE && EngineDataReader.GvfCalculationType == GVFCalculationType.Design )
					{
						string txtMaximumRise = TextManager.Current["MaximumRise"];
						ConduitValidater.CreateValueZeroOrNegativeNotification(
								NotificationLevel.Error, id, txtMaximumRise, isValidating );
					}
				}

				// Variable cover, cover measurement and tractive stress settings are copied
				// without checks.
				localConstraint.UseVariantCover =
						(bool)LocalUseVariableCoverMap[id];

				localConstraint.MeasureCoverType =
						(MeasureCoverType)LocalMeasureCoverTypeMap[id];

				localConstraint.IncludeTractiveStressDesign =
						(bool)IncludeTractiveStressDesignMap[id];

				localConstraint.TractiveStressDesign =
						(double)TractiveStressDesignMinMap[id];
			}
			conduit.LocalConstraint = localConstraint;
		}

		/// <summary>
		/// Builds the diversion record and its rating curve of system flow against diverted flow.
		/// The notification count taken on entry is compared at the end of the table path: any new
		/// notification marks the record with HasDiversionDataError, which
		/// ValidateMultipleDiversions checks. The cutoff path returns before that comparison.
		/// </summary>
		protected virtual GVFDiversion GetDiversionLink( int id, int startNodeId, int stopNodeId, bool isValidating )
		{
            int notiCount = ConduitValidater.UserNotifications.Count;

			GVFDiversion diversionLink = new GVFDiversion();
			diversionLink.HmiID = id;
			diversionLink.UpstreamNodeID = startNodeId;
			diversionLink.DnstreamNodeID = stopNodeId;
			// A cutoff diversion needs only its cutoff flow Q. The three points (0,0), (Q,0),
			// (1000Q, 999Q) divert nothing up to Q; between the last two the slope is 999Q / 999Q
			// = 1, so diverted flow equals system flow minus Q. With Q = 2, a system flow of 10
			// diverts 8.
			if ( DiversionTypeEnum( id ) == DiversionType.Cutoff )
			{
				IField diversionRatingCurveField = GetAlternativeField(
						"CutoffType_CutoffFlow", AlternativeType.HMIActiveTopologyAlternative,
					ElementTypeId );
				double cutOffFlow = (double)diversionRatingCurveField.GetValue( id );
				Point point = new Point();
				//gvf cut off do not need rising curve data, Add zero values to the beginning and the end of the array.
				if ( cutOffFlow > SMALLFLOW )
				{
					point.X = 0;
					point.Y = 0;
					diversionLink.RatingCurve.Add( point );
					point.X = cutOffFlow;
					point.Y = 0;
					diversionLink.RatingCurve.Add( point );
					point.X = cutOffFlow * 1000;
					point.Y = cutOffFlow * 999;
					diversionLink.RatingCurve.Add( point );
				}
				else
				{
					// A cutoff flow at or below SMALLFLOW (1E-07) leaves the rating curve empty
					// and is reported as zero or negative.
					string txtCutoff = TextManager.Current["CutoffType_CutoffFlow"];
					ConduitValidater.CreateValueZeroOrNegativeNotification(
							NotificationLevel.Error, id, txtCutoff, isValidating );
				}

				//Always return, no matter whether the cutoff is an zero or negative value. Since that the cut off flow does
				//not need rating curve data
				return diversionLink;
			}

			// Other diversion types read a rating table from this conduit's collection field, with
			// both columns set to cubic feet per second before reading.
			IField divertedFlowField = GetAlternativeField(
					"DiversionRatingCurve", AlternativeType.HMIActiveTopologyAlternative,
				ElementTypeId );
			ICollectionFieldListManager manager = (ICollectionFieldListManager)divertedFlowField.GetValue( id );
			IField systemFlowField = manager.Field( "DiversionRatingCurve_SystemFlow" );
			( (IUnitizedField)systemFlowField ).WorkingUnitIndex = Unit.CFS.UnitIndex;
			IField divertedFlowField1 = manager.Field( "DiversionRatingCurve_DivertedFlow" );
			( (IUnitizedField)divertedFlowField1 ).WorkingUnitIndex = Unit.CFS.UnitIndex;
			IDictionary systemFlowArray = systemFlowField.GetValues();
			IDictionary divertedFlowArray = divertedFlowField1.GetValues();

			String txtDiversionCurveSystemFlow = TextManager.Current["DiversionRatingCurve"];
			String txtUpstreamFlow = TextManager.Current["UpstreamFlow"];

			// The system-flow column needs at least MINIMUMNUMBEROFITEMSINRATINGCURVE (2) rows and
			// must ascend; the diverted column must be non-negative and ascending, repeats
			// allowed.
			ConduitValidater.ValidateNumberOfItemsInTable(
					NotificationLevel.Error, id,
					txtDiversionCurveSystemFlow,
					MINIMUMNUMBEROFITEMSINRATINGCURVE, systemFlowArray,
					isValidating );
			ConduitValidater.ValidateDataInAscendingOrder(
					NotificationLevel.Error, id, txtUpstreamFlow,
					txtDiversionCurveSystemFlow, systemFlowArray,
					isValidating );

			string txtDivertedFlow = TextManager.Current["DivertedFlow"];

			ConduitValidater.ValidateDataNonNegative(
					NotificationLevel.Error, id, txtDivertedFlow,
					txtDiversionCurveSystemFlow, divertedFlowArray, isValidating );
			ConduitValidater.ValidateDataInAscendingOrderWithDupes(
					NotificationLevel.Error, id, txtDivertedFlow,
					txtDiversionCurveSystemFlow, divertedFlowArray,
					isValidating );

			// Each row becomes a curve point even if it failed a check; a diverted flow above its
			// system flow by more than SMALLVALUE is reported.
			for ( int index = 0; index < manager.Count; ++index )
			{
				double systemFlow = (double)systemFlowArray[index];
				double divertedFlow = (double)divertedFlowArray[index];
				Point point = new Point( systemFlow, divertedFlow );
				diversionLink.RatingCurve.Add( point );

				if ( ( systemFlow + SMALLVALUE ) < divertedFlow )
				{
					ConduitValidater.CreateUserNotification(
							NotificationLevel.Error,
							id,
							MessageKeys.DivertedFlowShouldLessThanTotalFlow.ToString(),
							string.Empty,
							new object[] { txtUpstreamFlow, txtDivertedFlow, txtDiversionCurveSystemFlow },
							isValidating,
							new Unit[] { Unit.None, Unit.None, Unit.None },
							new string[] { string.Empty, string.Empty, string.Empty } );
				}
			}

			// Any notification added since entry, from the table checks or the row loop, flags the
			// record.
			if ( ConduitValidater.UserNotifications.Count > notiCount )
			{
				diversionLink.HasDiversionDataError = true;
			}

			return diversionLink;
		}

		/// <summary>
		/// Hands back the scenario's unified link lengths in feet as scaledLengthMap; ids only
		/// sizes the first map, which is then replaced by the result read for the link
		/// modeling-element type in the active scenario.
		/// </summary>
		protected void ReadConduitPhysicalData( HmIDCollection ids, out IHmIDToDoubleDictionary scaledLengthMap )
		{
			scaledLengthMap = new HmIDToDoubleHashtable(ids.Count);

			IUnitizedField fieldLength = StandardFieldNameLibrary.GetUnifiedLengthField(
				(int)ModelingElementType.Link, EngineInput.DomainDataSet );
			fieldLength.WorkingUnitIndex = Unit.Feet.UnitIndex;

			HmIDCollection linenamesInScenario = new HmIDCollection();
			linenamesInScenario.Add( (int)ModelingElementType.Link );

            scaledLengthMap = (IHmIDToDoubleDictionary)( (IResultNonTimeVariantField)fieldLength ).GetValues(linenamesInScenario,
                EngineInput.DomainDataSet.ScenarioManager.ActiveScenarioID);
		}

		/// <summary>
		/// Picks the roughness map and friction-method object for the scenario's friction method.
		/// Cross-section nodes and headwalls take maps from the manhole reader cast to the matching
		/// cross-section interface; any other element type reads the four roughness fields of a
		/// physical subdomain. A friction method without a case leaves both outputs null.
		/// </summary>
		protected void ReadRoughnessData(out IHmIDToDoubleDictionary roughnessMap, out IFrictionMethod frictionMethod, DomainElementType domainElementType )
		{
			string subDomainName;
			// The subdomain name depends on the engine reader's running-mode flag.
			if ( EngineDataReader.IsRunningSewerGEMS )
			{
				// The gravity link type.
				subDomainName = "GravityLink";
			}
			else
			{
				subDomainName = "PhysicalLink";
			}

            if (domainElementType == DomainElementType.CrossSectionNodeElementManager)
            {
                ICrossSectionDataReader crossSectionDataReader = (ICrossSectionDataReader)EngineDataReader.ManholeDataReader;
                HmFrictionMethodEnum frictionMethodEnum = GetFrictionMethod();
                switch (frictionMethodEnum)
                {
                    case HmFrictionMethodEnum.Mannings:
                        roughnessMap = crossSectionDataReader.CrossSectionPhysical_ManningsNMap;
                        frictionMethod = Mannings.Instance;
                        break;

                    case HmFrictionMethodEnum.HazenWilliams:
                        roughnessMap = crossSectionDataReader.CrossSectionPhysical_HazenWilliamsCMap;
                        frictionMethod = HazenWilliams.Instance;
                        break;

                    case HmFrictionMethodEnum.DarcyWeisbach:
                        roughnessMap = crossSectionDataReader.CrossSectionPhysical_DarcyWeisbachEMap;
                        // Colebrook-White is used only when the friction factor option is ColeB;
                        // any other value, the unread marker included, gives Swamee-Jain.
                        DarcyFrictionFactorMethodEnum type = GetDarcyFrictionFactorMethod();
                        if (type != DarcyFrictionFactorMethodEnum.ColeB)
                        {
                            frictionMethod = new DarcyWeisbach(new SwameeJain(true));
                        }
                        else
                        {
                            frictionMethod = new DarcyWeisbach(new ColeBrookWhite(true));
                        }
                        break;

                    case HmFrictionMethodEnum.Kutters:
                        roughnessMap = crossSectionDataReader.CrossSectionPhysical_KuttersNMap;
                        frictionMethod = Kutters.Instance;
                        break;

                    default:
                        roughnessMap = null;
                        frictionMethod = null;
                        break;
                }
            }
            else if (domainElementType == DomainElementType.Headwall )
            {
                IHeadwallCrossSectionDataReader headwallDataReader = (IHeadwallCrossSectionDataReader)EngineDataReader.ManholeDataReader;
                HmFrictionMethodEnum frictionMethodEnum = GetFrictionMethod();
                switch (frictionMethodEnum)
                {
                    case HmFrictionMethodEnum.Mannings:
                        roughnessMap = headwallDataReader.HeadwallCrossSectionPhysical_ManningsNMap;
                        frictionMethod = Mannings.Instance;
                        break;

                    case HmFrictionMethodEnum.HazenWilliams:
                        roughnessMap = headwallDataReader.HeadwallCrossSectionPhysical_HazenWilliamsCMap;
                        frictionMethod = HazenWilliams.Instance;
                        break;

                    case HmFrictionMethodEnum.DarcyWeisbach:
                        roughnessMap = headwallDataReader.HeadwallCrossSectionPhysical_DarcyWeisbachEMap;
                        DarcyFrictionFactorMethodEnum type = GetDarcyFrictionFactorMethod();
                        if (type != DarcyFrictionFactorMethodEnum.ColeB)
                        {
                            frictionMethod = new DarcyWeisbach(new SwameeJain(true));
                        }
                        else
                        {
                            frictionMethod = new DarcyWeisbach(new ColeBrookWhite(true));
                        }
                        break;

                    case HmFrictionMethodEnum.Kutters:
                        roughnessMap = headwallDataReader.HeadwallCrossSectionPhysical_KuttersNMap;
                        frictionMethod = Kutters.Instance;
                        break;

                    default:
                        roughnessMap = null;
                        frictionMethod = null;
                        break;
                }
            }
            else
            {
                // A new field reader for the four roughness fields is created on each call for
                // non-node element types.
                IFieldCollectionDataReader dataReader = EngineInput.GetDomainElementDataReader("Physical",
                    subDomainName, new string[] {"Physical_ManningsN", "Physical_DarcyWeisbachE", "Physical_HazenWilliamsC", "Physical_KuttersN"});

                HmFrictionMethodEnum frictionMethodEnum = GetFrictionMethod();
                switch (frictionMethodEnum)
                {
                    case HmFrictionMethodEnum.Mannings:
                        roughnessMap = (IHmIDToDoubleDictionary)dataReader.GetValues("Physical_ManningsN");
                        frictionMethod = Mannings.Instance;
                        break;

                    case HmFrictionMethodEnum.HazenWilliams:
                        roughnessMap = (IHmIDToDoubleDictionary)dataReader.GetValues("Physical_HazenWilliamsC");
                        frictionMethod = HazenWilliams.Instance;
                        break;

                    case HmFrictionMethodEnum.DarcyWeisbach:
                        // Only the Darcy-Weisbach roughness, a length, is requested in feet; the
                        // other coefficients are read as stored.
                        roughnessMap = (IHmIDToDoubleDictionary)dataReader.GetValues("Physical_DarcyWeisbachE", Unit.Feet.UnitIndex);
                        DarcyFrictionFactorMethodEnum type = GetDarcyFrictionFactorMethod();
                        if (type != DarcyFrictionFactorMethodEnum.ColeB)
                        {
                            frictionMethod = new DarcyWeisbach(new SwameeJain(true));
                        }
                        else
                        {
                            frictionMethod = new DarcyWeisbach(new ColeBrookWhite(true));
                        }
                        break;

                    case HmFrictionMethodEnum.Kutters:
                        roughnessMap = (IHmIDToDoubleDictionary)dataReader.GetValues("Physical_KuttersN");
                        frictionMethod = Kutters.Instance;
                        break;

                    default:
                        roughnessMap = null;
                        frictionMethod = null;
                        break;
                }
            }

		}

		/// <summary>
		/// Loads all local design fields in one batch the first time any design map is requested,
		/// and DesignFieldsSet stops later reloads. Cover and rise are read in feet, velocities in
		/// feet per second and slopes in feet per 1000 feet; the tractive-stress minimum has no
		/// working unit set.
		/// </summary>
		protected virtual void ReadLocalConduitConstraints()
		{
			if ( !DesignFieldsSet )
			{
				IFieldCollectionDataReader dataReader = EngineInput.GetDomainElementDataReader(
						"Design",
						"Conduit",
						new string[]
							{
								"Design_DesignConduit",
								"Design_LocalPerformPartFullDesign",
								"Design_LocalDesignPercentFull",
								"Design_DesignStartInvert",
								"Design_DesignStopInvert",
								"Design_SpecifyLocalConduitConstraint",
								"Design_LocalAllowMultipleBarrels",
								"Design_LocalMaxBarrels",
								"Design_LocalLimitSectionSize",
								"Design_LocalMaxRise",
								"Design_LocalMinVelocity",
								"Design_LocalMaxVelocity",
								"Design_LocalMinCover",
								"Design_LocalMaxCover",
								"Design_LocalMinSlope",
								"Design_LocalMaxSlope",
								"Design_LocalUseVariableCover",
								"LocalMeasureCoverType",
								"Design_LocalIncludeTractiveStressDesign",
								"Design_LocalMinTractiveStress" } );

				m_designConduitMap = (IHmIDToObjectDictionary)dataReader.GetValues(
						"Design_DesignConduit" );
				m_localPerformPartFullDesignMap = (IHmIDToObjectDictionary)dataReader.GetValues(
						"Design_LocalPerformPartFullDesign" );
				m_localDesignPercentFullMap = (IHmIDToDoubleDictionary)dataReader.GetValues(
						"Design_LocalDesignPercentFull" );
				m_designStartInvertMap = (IHmIDToObjectDictionary)dataReader.GetValues(
						"Design_DesignStartInvert" );
				m_designStopInvertMap = (IHmIDToObjectDictionary)dataReader.GetValues(
						"Design_DesignStopInvert" );
				m_specifyLocalConduitConstraintMap = (IHmIDToObjectDictionary)dataReader.GetValues(
						"Design_SpecifyLocalConduitConstraint" );
				m_localAllowMultipleBarrelsMap = (IHmIDToObjectDictionary)dataReader.GetValues(
						"Design_LocalAllowMultipleBarrels" );
				m_localMaxBarrelsMap = (IHmIDToObjectDictionary)dataReader.GetValues(
						"Design_LocalMaxBarrels" );
				m_localLimitSectionSizeMap = (IHmIDToObjectDictionary)dataReader.GetValues(
						"Design_LocalLimitSectionSize" );
				m_localMaxRiseMap = (IHmIDToDoubleDictionary)dataReader.GetValues(
						"Design_LocalMaxRise",
						Unit.Feet.UnitIndex );
				m_localMinVelocityMap = (IHmIDToDoubleDictionary)dataReader.GetValues(
						"Design_LocalMinVelocity", Unit.VelocityFeetPerSecond.UnitIndex );
				m_localMaxVelocityMap = (IHmIDToDoubleDictionary)dataReader.GetValues(
						"Design_LocalMaxVelocity", Unit.VelocityFeetPerSecond.UnitIndex );
				m_localMinCoverMap = (IHmIDToDoubleDictionary)dataReader.GetValues(
						"Design_LocalMinCover",
						Unit.Feet.UnitIndex );
				m_localMaxCoverMap = (IHmIDToDoubleDictionary)dataReader.GetValues(
						"Design_LocalMaxCover",
						Unit.Feet.UnitIndex );
				m_localMinSlopeMap = (IHmIDToDoubleDictionary)dataReader.GetValues(
						"Design_LocalMinSlope",
						Unit.FootPer1000Feet.UnitIndex );
				m_localMaxSlopeMap = (IHmIDToDoubleDictionary)dataReader.GetValues(
						"Design_LocalMaxSlope",
						Unit.FootPer1000Feet.UnitIndex );
				m_localUseVariableCoverMap = (IHmIDToObjectDictionary)dataReader.GetValues(
						"Design_LocalUseVariableCover" );
				m_localMeasureCoverTypeMap = (IHmIDToObjectDictionary)dataReader.GetValues(
						"LocalMeasureCoverType" );
				m_localIncludeTractiveStressDesignMap = (IHmIDToObjectDictionary)dataReader.GetValues(
						"Design_LocalIncludeTractiveStressDesign" );
				m_localTractiveStressDesignMinMap = (IHmIDToDoubleDictionary)dataReader.GetValues(
						"Design_LocalMinTractiveStress" );
				DesignFieldsSet = true;
			}
		}

		/// <summary>
		/// The bank and channel roughness fields exist for conduits, cross-section nodes and
		/// headwalls alike, so each of these getters caches one field per element type in its own
		/// hashtable.
		/// </summary>
		protected IUnitizedField LeftBankManningsNField( DomainElementType domainElementType )
		{
			if ( !m_leftBankManningsNFields.Contains( domainElementType ) )
			{
				m_leftBankManningsNFields[domainElementType] =
						(IUnitizedField)GetAlternativeField( "BankChannelType_LeftManningsN",
						                     AlternativeType.HMIActiveTopologyAlternative,
						                     domainElementType );
			}
			return (IUnitizedField)m_leftBankManningsNFields[domainElementType];
		}

		/// <summary>
		/// Main-channel Manning's field, cached per element type in the same way.
		/// </summary>
		protected IUnitizedField ChannelManningsNField( DomainElementType domainElementType )
		{
			if ( !m_channelManningsNFields.Contains( domainElementType ) )
			{
				m_channelManningsNFields[domainElementType] =
						(IUnitizedField)GetAlternativeField( "BankChannelType_ChannelManningsN",
						                     AlternativeType.HMIActiveTopologyAlternative,
						                     domainElementType );
			}
			return (IUnitizedField)m_channelManningsNFields[domainElementType];
		}

		protected IUnitizedField RightBankManningsNField( DomainElementType domainElementType )
		{
			if ( !m_rightBankManningsNFields.Contains( domainElementType ) )
			{
				m_rightBankManningsNFields[domainElementType] =
						(IUnitizedField)GetAlternativeField( "BankChannelType_RightManningsN",
						                     AlternativeType.HMIActiveTopologyAlternative,
						                     domainElementType );
			}
			return (IUnitizedField)m_rightBankManningsNFields[domainElementType];
		}

		/// <summary>
		/// Hazen-Williams bank and channel fields follow the same per-type cache pattern.
		/// </summary>
		protected IUnitizedField LeftBankHazenWilliamsCField( DomainElementType domainElementType )
		{
			if ( !m_leftBankHazenWilliamsCFields.Contains( domainElementType ) )
			{
				m_leftBankHazenWilliamsCFields[domainElementType] =
						(IUnitizedField)GetAlternativeField( "BankChannelType_LeftHazenWilliamsC",
						                     AlternativeType.HMIActiveTopologyAlternative,
						                     domainElementType );
			}
			return (IUnitizedField)m_leftBankHazenWilliamsCFields[domainElementType];
		}

		protected IUnitizedField ChannelHazenWilliamsCField( DomainElementType domainElementType )
		{
			if ( !m_channelHazenWilliamsCFields.Contains( domainElementType ) )
			{
				m_channelHazenWilliamsCFields[domainElementType] =
						(IUnitizedField)GetAlternativeField( "BankChannelType_ChannelHazenWilliamsC",
						                     AlternativeType.HMIActiveTopologyAlternative,
						                     domainElementType );
			}
			return (IUnitizedField)m_channelHazenWilliamsCFields[domainElementType];
		}

		protected IUnitizedField RightBankHazenWilliamsCField( DomainElementType domainElementType )
		{
			if ( !m_rightBankHazenWilliamsCFields.Contains( domainElementType ) )
			{
				m_rightBankHazenWilliamsCFields[domainElementType] =
						(IUnitizedField)GetAlternativeField( "BankChannelType_RightHazenWilliamsC",
						                     AlternativeType.HMIActiveTopologyAlternative,
						                     domainElementType );
			}
			return (IUnitizedField)m_rightBankHazenWilliamsCFields[domainElementType];
		}

		/// <summary>
		/// Darcy-Weisbach bank and channel fields, cached per element type.
		/// </summary>
		protected IUnitizedField LeftBankDarcyWeisbachEField( DomainElementType domainElementType )
		{
			if ( !m_leftBankDarcyWeisbachEFields.Contains( domainElementType ) )
			{
				m_leftBankDarcyWeisbachEFields[domainElementType] =
						(IUnitizedField)GetAlternativeField( "BankChannelType_LeftDarcyWeisbachE",
						                     AlternativeType.HMIActiveTopologyAlternative,
						                     domainElementType );
			}
			return (IUnitizedField)m_leftBankDarcyWeisbachEFields[domainElementType];
		}

		protected IUnitizedField ChannelDarcyWeisbachEField( DomainElementType domainElementType )
		{
			if ( !m_channelDarcyWeisbachEFields.Contains( domainElementType ) )
			{
				m_channelDarcyWeisbachEFields[domainElementType] =
						(IUnitizedField)GetAlternativeField( "BankChannelType_ChannelDarcyWeisbachE",
						                     AlternativeType.HMIActiveTopologyAlternative,
						                     domainElementType );
			}
			return (IUnitizedField)m_channelDarcyWeisbachEFields[domainElementType];
		}

		protected IUnitizedField RightBankDarcyWeisbachEField( DomainElementType domainElementType )
		{
			if ( !m_rightBankDarcyWeisbachEFields.Contains( domainElementType ) )
			{
				m_rightBankDarcyWeisbachEFields[domainElementType] =
						(IUnitizedField)GetAlternativeField( "BankChannelType_RightDarcyWeisbachE",
						                     AlternativeType.HMIActiveTopologyAlternative,
						                     domainElementType );
			}
			return (IUnitizedField)m_rightBankDarcyWeisbachEFields[domainElementType];
		}

		/// <summary>
		/// Kutter's bank and channel fields, cached per element type.
		/// </summary>
		protected IUnitizedField LeftBankKuttersNField( DomainElementType domainElementType )
		{
			if ( !m_leftBankKuttersNFields.Contains( domainElementType ) )
			{
				m_leftBankKuttersNFields[domainElementType] =
						(IUnitizedField)GetAlternativeField( "BankChannelType_LeftKuttersN",
						                     AlternativeType.HMIActiveTopologyAlternative,
						                     domainElementType );
			}
			return (IUnitizedField)m_leftBankKuttersNFields[domainElementType];
		}

		protected IUnitizedField ChannelKuttersNField( DomainElementType domainElementType )
		{
			if ( !m_channelKuttersNFields.Contains( domainElementType ) )
			{
				m_channelKuttersNFields[domainElementType] =
						(IUnitizedField)GetAlternativeField( "BankChannelType_ChannelKuttersN",
						                     AlternativeType.HMIActiveTopologyAlternative,
						                     domainElementType );
			}
			return (IUnitizedField)m_channelKuttersNFields[domainElementType];
		}

		protected IUnitizedField RightBankKuttersNField( DomainElementType domainElementType )
		{
			if ( !m_rightBankKuttersNFields.Contains( domainElementType ) )
			{
				m_rightBankKuttersNFields[domainElementType] =
						(IUnitizedField)GetAlternativeField( "BankChannelType_RightKuttersN",
						                     AlternativeType.HMIActiveTopologyAlternative,
						                     domainElementType );
			}
			return (IUnitizedField)m_rightBankKuttersNFields[domainElementType];
		}

		/// <summary>
		/// Weighting method field cached per element type.
		/// </summary>
		protected IField WeightingRoughnessTypeField( DomainElementType domainElementType )
		{
			if ( !m_WeightingRoughnessTypeFields.Contains( domainElementType ) )
			{
				m_WeightingRoughnessTypeFields[domainElementType] =
						GetAlternativeField( "OpenChannelWeightingMethod",
											 AlternativeType.HMIActiveTopologyAlternative,
											 domainElementType );
			}
			return (IField)m_WeightingRoughnessTypeFields[domainElementType];
		}

		/// <summary>
		/// Left bank station of an irregular table, cached per element type; compared with table
		/// stations by GetStationIndex.
		/// </summary>
		protected IUnitizedField LeftBankStationField( DomainElementType domainElementType )
		{
			if ( !m_leftBankStationFields.Contains( domainElementType ) )
			{
				m_leftBankStationFields[domainElementType] =
						(IUnitizedField)GetAlternativeField( "IrregularChannelType_LeftBankStation",
						                     AlternativeType.HMIActiveTopologyAlternative,
						                     domainElementType );
			}
			return (IUnitizedField)m_leftBankStationFields[domainElementType];
		}

		/// <summary>
		/// Right bank station, cached the same way.
		/// </summary>
		protected IUnitizedField RightBankStationField( DomainElementType domainElementType )
		{
			if ( !m_rightBankStationFields.Contains( domainElementType ) )
			{
				m_rightBankStationFields[domainElementType] =
						(IUnitizedField)GetAlternativeField( "IrregularChannelType_RightBankStation",
						                     AlternativeType.HMIActiveTopologyAlternative,
						                     domainElementType );
			}
			return (IUnitizedField)m_rightBankStationFields[domainElementType];
		}

		/// <summary>
		/// Reads the rectangular-round bottom radius for the conduit's own id through a field
		/// fetched on each call.
		/// </summary>
		protected double ReadConduitRectRoundData( GVFConduit conduit, bool isValidating )
		{
			IField field = GetAlternativeField(
					"RectRoundChannelType_RectBottomRadius",
					AlternativeType.HMIActiveTopologyAlternative,
					DomainElementType.ConduitElementManager );
			double radius = (double)field.GetValue( conduit.HmiID );
			return radius;
		}

		/// <summary>
		/// Reads the triangular-bottom height for the conduit's own id through a field fetched on
		/// each call.
		/// </summary>
		protected double ReadConduitRectTriData( GVFConduit conduit, bool isValidating )
		{
			IField field = GetAlternativeField(
					"RectTriangleChannelType_RectTriangleTriangleHeight",
					AlternativeType.HMIActiveTopologyAlternative,
					DomainElementType.ConduitElementManager );
			double height = (double)field.GetValue( conduit.HmiID );
			return height;
		}

		/// <summary>
		/// Reads the power-function exponent for the conduit's own id through a field fetched on
		/// each call.
		/// </summary>
		protected double ReadConduitPowerChannelData( GVFConduit conduit, bool isValidating )
		{
			IField field = GetAlternativeField(
					"PowerChannelType_PowerExponenet",
					AlternativeType.HMIActiveTopologyAlternative,
					DomainElementType.ConduitElementManager );
			double exponent = (double)field.GetValue( conduit.HmiID );
			return exponent;
		}

		/// <summary>
		/// Geometry field of the conduit subdomain, fetched once.
		/// </summary>
		protected IField ConduitGeometryField
		{
			get
			{
				if ( m_conduitGeometryField == null )
				{
					m_conduitGeometryField = GetAlternativeField( "HMIGeometry", "HmiDataSetGeometry", "Conduit" );
				}
				return m_conduitGeometryField;
			}
		}

		/// <summary>
		/// All conduit geometries are loaded in one call and cached; ReadConduitBendingPoints casts
		/// each entry to a GeometryPoint array.
		/// </summary>
		protected IHmIDToObjectDictionary ConduitGeometry
		{
			get
			{
				if ( m_geometry == null )
				{
					m_geometry =
							(IHmIDToObjectDictionary)ConduitGeometryField.GetValues();
				}
				return m_geometry;
			}
		}

		/// <summary>
		/// Set by ReadLocalConduitConstraints once every design map is loaded.
		/// </summary>
		protected bool DesignFieldsSet
		{
			get { return m_boolDesignFieldsSet; }
			set { m_boolDesignFieldsSet = value; }
		}

		/// <summary>
		/// Builds an irregular closed section from the conduit's elevation-width table, which must
		/// have at least three rows with ascending elevations. Elevations are stored in the array
		/// named stations and widths in elevations, then passed to the section in width, elevation
		/// order.
		/// </summary>
		protected void ReadConduitIrregularClosedData( GVFConduit conduit, bool isValidating )
		{
			int id = conduit.HmiID;
			IField elevationWidthField = GetAlternativeField("ElevationWidthCurve", AlternativeType.HMIActiveTopologyAlternative, DomainElementType.ConduitElementManager);
			ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)elevationWidthField.GetValue(id);
			IField inverterElevationField = collectionFieldListManager.Field("ElevationWidthCurve_IrregClosedElevation");
			IField widthField = collectionFieldListManager.Field("ElevationWidthCurve_IrregClosedWidth");
			int i;
			int length = collectionFieldListManager.Count;
			double[] stations = new double[length];
			double[] elevations = new double[length];

			IDictionary inverterElevationDic = inverterElevationField.GetValues();
			string txtInverterElevationTableNotEnoughItems = TextManager.Current["ElevationWidthCurve_IrregClosedElevation"];
			string txtElevationWidthCurve = TextManager.Current["ElevationWidthCurve"];
			ConduitValidater.ValidateNumberOfItemsInTable(
					NotificationLevel.Error, id,
					txtElevationWidthCurve,
					MINIMUMNUMBEROFITEMSINSTATIONELEVATIONTABLE, inverterElevationDic,
					isValidating );
			ConduitValidater.ValidateDataInAscendingOrder(
					NotificationLevel.Error, id,
					txtInverterElevationTableNotEnoughItems,
					txtElevationWidthCurve,
					inverterElevationDic,
					isValidating );

			IDictionary widthDic = widthField.GetValues();
			// Starts far below any real value so the first row is kept as given.
			double previousStaion = 9.999999999E+09 * -1;
			// An elevation not above the previous one by SMALLVALUE is raised to previous + 0.01;
			// e.g. 0, 2, 2, 4 becomes 0, 2, 2.01, 4.
			for ( i = 0; i < length; i++ )
			{
				double crossSectionStation = (double)inverterElevationDic[i];
				if ( ( crossSectionStation - previousStaion ) < SMALLVALUE )
				{
					crossSectionStation = previousStaion + 0.01;
				}
				stations[i] = crossSectionStation;
				elevations[i] = (double)widthDic[i];
				previousStaion = crossSectionStation;
			}

			IrregularClosedSection newConduitSection = new IrregularClosedSection( elevations, stations );
			conduit.ConduitSection = newConduitSection;
		}

		/// <summary>
		/// Adds a GVFConduit for each channel link whose end nodes resolve and whose section comes
		/// from a cross-section node or headwall at one end. Channel ends are merged into the
		/// conduit node maps first, inactive ends are reported, and inverts, length and friction
		/// method are set before the section is read from the node.
		/// </summary>
		protected void ReadChannelLinkData( ArrayList conduitList, bool isValidating )
		{
			// With no channel links the method returns before reading any fields.
			HmIDCollection channelIds = EngineInput.GetElementIDs( ModelingElementType.DomainElement, (int)DomainElementType.ChannelElementManager );
			if ( channelIds.Count == 0 )
				return;

			ICrossSectionDataReader crossSectionDataReader = (ICrossSectionDataReader)EngineDataReader.ManholeDataReader;
			IHeadwallCrossSectionDataReader headwallDataReader = (IHeadwallCrossSectionDataReader)EngineDataReader.ManholeDataReader;

			IField labelField = EngineInput.DomainDataSet.FieldManager.ModelingElementField( "Label", ModelingElementType.Link, (int)DomainElementType.ChannelElementManager );
			IDictionary labelDic = labelField.GetValues();

			IField upstreamInvertField = GetAlternativeField( "Physical_UpstreamInvert", AlternativeType.HMIActiveTopologyAlternative, DomainElementType.ChannelElementManager );
			( (IUnitizedField)upstreamInvertField ).WorkingUnitIndex = Unit.Feet.UnitIndex;
			IHmIDToDoubleDictionary upstreamInvertMap = (IHmIDToDoubleDictionary)upstreamInvertField.GetValues();
			IField setInvertToUpstreamField = GetAlternativeField( "Physical_SetInvertToUpstream", AlternativeType.HMIActiveTopologyAlternative, DomainElementType.ChannelElementManager );
			IDictionary setInvertToUpstreamMap = setInvertToUpstreamField.GetValues();

			IField downstreamInvertField = GetAlternativeField( "Physical_DownstreamInvert", AlternativeType.HMIActiveTopologyAlternative, DomainElementType.ChannelElementManager );
			( (IUnitizedField)downstreamInvertField ).WorkingUnitIndex = Unit.Feet.UnitIndex;
			IHmIDToDoubleDictionary downstreamInvertMap = (IHmIDToDoubleDictionary)downstreamInvertField.GetValues();
			IField setInvertToDownstreamField = GetAlternativeField( "Physical_SetInvertToDownstream", AlternativeType.HMIActiveTopologyAlternative, DomainElementType.ChannelElementManager );
			IDictionary setInvertToDownstreamMap = setInvertToDownstreamField.GetValues();

			IField startNodeField = GetAlternativeField( "HMITopologyStartNodeID", AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.ChannelElementManager );
			IDictionary startNodeMap = startNodeField.GetValues();
			IField stopNodeField = GetAlternativeField( "HMITopologyStopNodeID", AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.ChannelElementManager );
			IDictionary stopNodeMap = stopNodeField.GetValues();

			// Length comes from the derived link results in feet, not from a user-defined length.
			IField lengthField = EngineInput.DomainDataSet.FieldManager.ResultField( "DerivedLinkResults_UnifiedLength", "GravityDerivedEngine", "DerivedLinkResults" );
			( (IUnitizedField)lengthField ).WorkingUnitIndex = Unit.Feet.UnitIndex;
			IDictionary lengthMap = lengthField.GetValues();

			// Merges channel ends into StartNodeIDMap and StopNodeIDMap, keeping any entry already
			// there.
			AddChannelStartStopNodeToStartStopNodeMap( startNodeMap, stopNodeMap );

			for ( int index = 0; index < channelIds.Count; index++ )
			{
				int channelId = channelIds[index];

				int startNodeId = (int)startNodeMap[channelId];
				// GetRealNodeId may redirect the end to a pond or boundary element; 0 means it
				// could not be resolved and the channel is skipped below.
				int realStartNodeId = GetRealNodeId( startNodeId, true, isValidating, startNodeMap, stopNodeMap, null, null );
				// Inactivity is judged on the original node ids; a node absent from both base maps
				// is not reported.
				if ( ( BaseNodeIsActiveMap.Contains( startNodeId ) && !(bool)BaseNodeIsActiveMap[startNodeId] )
					|| ( BaseDirectedNodeIsActiveMap.Contains( startNodeId ) && !(bool)BaseDirectedNodeIsActiveMap[startNodeId] ) )
				{
					ConduitValidater.CreateUserNotification( NotificationLevel.Error, channelId, MessageKeys.EndNodeIsInactive.ToString(),
						string.Empty, new object[] { TextManager.Current["Start"] }, isValidating );
				}

				int stopNodeId = (int)stopNodeMap[channelId];
				int realStopNodeId = GetRealNodeId( stopNodeId, false, isValidating, startNodeMap, stopNodeMap, null, null );
				if ( ( BaseNodeIsActiveMap.Contains( stopNodeId ) && !(bool)BaseNodeIsActiveMap[stopNodeId] )
					|| ( BaseDirectedNodeIsActiveMap.Contains( stopNodeId ) && !(bool)BaseDirectedNodeIsActiveMap[stopNodeId] ) )
				{
					ConduitValidater.CreateUserNotification( NotificationLevel.Error, channelId, MessageKeys.EndNodeIsInactive.ToString(),
						string.Empty, new object[] { TextManager.Current["Stop"] }, isValidating );
				}

				if ( realStartNodeId == 0 || realStopNodeId == 0 )
					continue;

				GVFConduit channel = new GVFConduit();
				channel.HmiID = channelId;
				channel.Label = (string)labelDic[channelId];
				channel.StartNodeID = realStartNodeId;
				channel.StopNodeID = realStopNodeId;

				double startInvert;
				if ( !(bool)setInvertToUpstreamMap[channelId] )
				{
					startInvert = upstreamInvertMap[channelId];
				}
				else
				{
					startInvert = GetNodeInvert( startNodeId );
					// With the set-to-node flag, a cross-section or headwall invert takes priority
					// over the generic node invert. Any other node type keeps the generic node
					// invert, or falls back to the entered upstream invert when it has none.
					if ( EngineInput.DomainDataSet.DomainElementTypeID( startNodeId ) == (int)DomainElementType.CrossSectionNodeElementManager )
					{
						startInvert = (double)crossSectionDataReader.CrossSectionInvertMap[startNodeId];
					}
					else if ( EngineInput.DomainDataSet.DomainElementTypeID( startNodeId ) == (int)DomainElementType.Headwall )
					{
						startInvert = (double)headwallDataReader.HeadwallCrossSectionInvertMap[startNodeId];
					}
					else if ( Double.IsNaN( startInvert ) )
					{
						startInvert = upstreamInvertMap[channelId];
					}
				}
				channel.StartInvertElevation = startInvert;

				double stopInvert;
				// With the set-to-node flag the stop invert comes from the invert map that matches
				// the node's type; unlike the start side, any other type uses the entered
				// downstream invert even when GetNodeInvert found a value.
				if ( !(bool)setInvertToDownstreamMap[channelId] )
				{
					stopInvert = downstreamInvertMap[channelId];
				}
				else
				{
					stopInvert = GetNodeInvert( stopNodeId );
					switch ( EngineInput.DomainDataSet.DomainElementTypeID( stopNodeId ) )
					{
						case (int)DomainElementType.Headwall:
							stopInvert = (double)headwallDataReader.HeadwallCrossSectionInvertMap[stopNodeId];
							break;

						case (int)DomainElementType.CrossSectionNodeElementManager:
							stopInvert = (double)crossSectionDataReader.CrossSectionInvertMap[stopNodeId];
							break;

						case (int)DomainElementType.IdahoJunctionElementManager:
						case (int)DomainElementType.ManholeElementManager:
						case (int)DomainElementType.JunctionChamberElementManager:
							stopInvert = (double)EngineDataReader.ManholeDataReader.PhysicalNodeInvertElevationMap[stopNodeId];
							break;

						case (int)DomainElementType.OutfallElementManager:
							stopInvert = (double)EngineDataReader.OutfallDataReader.PhysicalNodeInvertElevationMap[stopNodeId];
							break;

						default:
							stopInvert = downstreamInvertMap[channelId];
							break;
					}
				}
				channel.StopInvertElevation = stopInvert;

				// Channels get one barrel, no design and the cross-section channel flag, and their
				// length is taken straight from the derived results.
				channel.Length = (double)lengthMap[channelId];
				channel.NumOfBarres = 1;
				ConduitLocalConstraint localConstraint = new ConduitLocalConstraint();
				localConstraint.DesignConduit = false;
				channel.LocalConstraint = localConstraint;
				channel.IsCrossSectionChannel = true;

				// A friction method without a case leaves frictionMethod null for the catalog
				// reader.
				IFrictionMethod frictionMethod = null;
				switch ( GetFrictionMethod() )
				{
					case HmFrictionMethodEnum.Mannings:
						frictionMethod = Mannings.Instance;
						break;

					case HmFrictionMethodEnum.HazenWilliams:
						frictionMethod = HazenWilliams.Instance;
						break;

					case HmFrictionMethodEnum.DarcyWeisbach:
						if ( GetDarcyFrictionFactorMethod() != DarcyFrictionFactorMethodEnum.ColeB )
						{
							frictionMethod = new DarcyWeisbach( new SwameeJain( true ) );
						}
						else
						{
							frictionMethod = new DarcyWeisbach( new ColeBrookWhite( true ) );
						}
						break;

					case HmFrictionMethodEnum.Kutters:
						frictionMethod = Kutters.Instance;
						break;
				}

				// Finds the node that supplies the section. The start is tried first by whether
				// the cross-section or headwall type maps contain it; the stop is examined only
				// when the start is not such a node or has no section defined.
				int crossSectionNodeId = 0;
				int headwallNodeId = 0;
				bool startHasCrossSection = false;
				bool stopHasCrossSection = false;
				if ( crossSectionDataReader.CrossSectionTypeMap.Contains( startNodeId ) )
				{
					crossSectionNodeId = startNodeId;
					if ( crossSectionDataReader.HasCrossSectionMap.Contains( startNodeId ) )
					{
						startHasCrossSection = (bool)crossSectionDataReader.HasCrossSectionMap[startNodeId];
					}
				}
				else if ( headwallDataReader.HeadwallCrossSectionTypeMap.Contains( startNodeId ) )
				{
					headwallNodeId = startNodeId;
					if ( headwallDataReader.HeadwallHasCrossSectionMap.Contains( startNodeId ) )
					{
						startHasCrossSection = (bool)headwallDataReader.HeadwallHasCrossSectionMap[startNodeId];
					}
				}

				bool isStartCrossSectionNode = ( startNodeId == crossSectionNodeId && crossSectionNodeId > 0 )
					|| ( startNodeId == headwallNodeId && headwallNodeId > 0 );
				bool isStopCrossSectionNode = false;
				if ( !isStartCrossSectionNode || !startHasCrossSection )
				{
					if ( EngineInput.DomainDataSet.DomainElementTypeID( stopNodeId ) == (int)DomainElementType.CrossSectionNodeElementManager )
					{
						crossSectionNodeId = stopNodeId;
						if ( crossSectionDataReader.HasCrossSectionMap.Contains( stopNodeId ) )
						{
							stopHasCrossSection = (bool)crossSectionDataReader.HasCrossSectionMap[stopNodeId];
						}
					}
					else if ( EngineInput.DomainDataSet.DomainElementTypeID( stopNodeId ) == (int)DomainElementType.Headwall )
					{
						headwallNodeId = stopNodeId;
						if ( headwallDataReader.HeadwallHasCrossSectionMap.Contains( stopNodeId ) )
						{
							stopHasCrossSection = (bool)headwallDataReader.HeadwallHasCrossSectionMap[stopNodeId];
						}
					}

					isStopCrossSectionNode = ( stopNodeId == crossSectionNodeId && crossSectionNodeId > 0 )
						|| ( stopNodeId == headwallNodeId && headwallNodeId > 0 );

					// Neither end being a cross-section node or headwall is an error and the
					// channel is skipped; a chosen end with no section defined is reported on that
					// node and the channel is skipped as well.
					if ( !isStopCrossSectionNode && !isStartCrossSectionNode )
					{
						ConduitValidater.CreateUserNotification( NotificationLevel.Error, channel.HmiID,
							"hcdi.error.CrossSectionInputCreatorBaseChannelElementNotConnectedToCrossSectionNode", isValidating );
						continue;
					}

					if ( isStopCrossSectionNode )
					{
						if ( !stopHasCrossSection )
						{
							ConduitValidater.CreateUserNotification( NotificationLevel.Error, stopNodeId,
								"hcdi.error.CrossSectionInputCreatorBaseChannelElementNotConnectedToHasCrossSectionNode", isValidating );
							continue;
						}
					}
					else if ( isStartCrossSectionNode && !startHasCrossSection )
					{
						ConduitValidater.CreateUserNotification( NotificationLevel.Error, startNodeId,
							"hcdi.error.CrossSectionInputCreatorBaseChannelElementNotConnectedToHasCrossSectionNode", isValidating );
						continue;
					}
				}

				// Cross-section type 0 is read as a user-defined shape from the node's data; any
				// other value goes to the catalog reader keyed by the node id.
				int crossSectionType = -1;
				int headwallCrossSectionType = -1;
				if ( crossSectionNodeId > 0
					&& ( crossSectionNodeId == startNodeId & isStartCrossSectionNode & startHasCrossSection
						|| crossSectionNodeId == stopNodeId & isStopCrossSectionNode & stopHasCrossSection ) )
				{
					crossSectionType = (int)crossSectionDataReader.CrossSectionTypeMap[crossSectionNodeId];
				}
				else if ( headwallNodeId > 0
					&& ( headwallNodeId == startNodeId & isStartCrossSectionNode & startHasCrossSection
						|| headwallNodeId == stopNodeId & isStopCrossSectionNode & stopHasCrossSection ) )
				{
					headwallCrossSectionType = (int)headwallDataReader.HeadwallCrossSectionTypeMap[headwallNodeId];
				}
				else
				{
					return;
				}

				if ( crossSectionType > -1 )
				{
					if ( crossSectionType == 0 )
					{
						ReadUserDefinedCrossSectionShape( ref channel, isValidating );
					}
					else
					{
						IHmIDToObjectDictionary crossSectionShapeMap = (IHmIDToObjectDictionary)crossSectionDataReader.CrossSectionCxDataTypeMap;
						ReadCatalogConduit( crossSectionNodeId, crossSectionShapeMap, ref channel, DomainElementType.CrossSectionNodeElementManager, frictionMethod, isValidating );
					}
				}
				else if ( headwallCrossSectionType == 0 )
				{
					ReadUserDefinedCrossSectionShape( ref channel, isValidating );
				}
				else
				{
					IHmIDToObjectDictionary headwallShapeMap = (IHmIDToObjectDictionary)headwallDataReader.HeadwallCrossSectionCxDataTypeMap;
					ReadCatalogConduit( headwallNodeId, headwallShapeMap, ref channel, DomainElementType.Headwall, frictionMethod, isValidating );
				}

				if ( channel.ConduitSection == null )
					break;

				// Slope uses the resolved inverts over the derived length, and the friction slope
				// starts equal to it. Example: inverts 101 and 100 over 200 ft give 0.005.
				channel.ConduitSection.ChannelSlope = ( startInvert - stopInvert ) / channel.Length;
				channel.ConduitSection.FrictionSlope = channel.ConduitSection.ChannelSlope;

				// A channel whose resolved ends coincide is reported as a looped link and not
				// added. When one end is a pond, the other end is examined: a pond outlet
				// structure or headwall naming an active upstream pond is also reported as looped
				// and the channel is skipped.
				int pondSideNodeId = 0;
				if ( channel.StartNodeID == channel.StopNodeID )
				{
					string startNodeInfo = string.Empty;
					string stopNodeInfo = string.Empty;
					Validation.ConduitValidation.GetLoopedLinkStartAndStopNodeInfoString( EngineInput.DomainDataSet, channelId, startNodeId, stopNodeId, ref startNodeInfo, ref stopNodeInfo );
					ConduitValidater.CreateUserNotification( NotificationLevel.Error, channelId, MessageKeys.LoopedLink.ToString(), string.Empty,
						new object[] { startNodeInfo, stopNodeInfo }, isValidating,
						new Unit[] { Unit.None, Unit.None },
						new string[] { string.Empty, string.Empty } );
				}
				else
				{
					if ( channel.StartNodeID > 0 && EngineInput.DomainDataSet.DomainElementTypeID( channel.StartNodeID ) == (int)DomainElementType.PondElementManager )
					{
						pondSideNodeId = channel.StopNodeID;
					}
					else if ( channel.StopNodeID > 0 && EngineInput.DomainDataSet.DomainElementTypeID( channel.StopNodeID ) == (int)DomainElementType.PondElementManager )
					{
						pondSideNodeId = channel.StartNodeID;
					}

					if ( pondSideNodeId > 0 )
					{
						int pondSideNodeType = -1;
						if ( ModelingElementManager.DomainDataSet.Exists( pondSideNodeId ) )
						{
							pondSideNodeType = ModelingElementManager.DomainDataSet.DomainElementTypeID( pondSideNodeId );
						}

						if ( pondSideNodeType == (int)DomainElementType.PondOutletStructureElementManager || pondSideNodeType == (int)DomainElementType.Headwall )
						{
							IField pondIdField = ModelingElementManager.DomainDataSet.DomainElementManager( pondSideNodeType ).DomainElementField( "Physical_UpstreamPondID", "Physical" );
							IField pondIsActiveField = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField( "HMIActiveTopologyIsActive", "HMIActiveTopology", "Pond" );
							object pondIdObject = pondIdField.GetValue( pondSideNodeId );
							if ( pondIdObject != null && pondIdObject is int )
							{
								int pondId = (int)pondIdObject;
								if ( ModelingElementManager.DomainDataSet.Exists( pondSideNodeId ) )
								{
									bool isPondActive = (bool)pondIsActiveField.GetValue( pondId );
									if ( isPondActive )
									{
										string startNodeInfo = string.Empty;
										string stopNodeInfo = string.Empty;
										Validation.ConduitValidation.GetLoopedLinkStartAndStopNodeInfoString( EngineInput.DomainDataSet, channelId, startNodeId, stopNodeId, ref startNodeInfo, ref stopNodeInfo );
										ConduitValidater.CreateUserNotification( NotificationLevel.Error, channelId, MessageKeys.LoopedLink.ToString(), string.Empty,
											new object[] { startNodeInfo, stopNodeInfo }, isValidating,
											new Unit[] { Unit.None, Unit.None },
											new string[] { string.Empty, string.Empty } );
										continue;
									}
								}
							}
						}
					}

					conduitList.Add( channel );
				}
			}
		}

		/// <summary>
		/// Adds a short circular GVFConduit for each lateral link that passes LateralValidator and
		/// whose resolved ends are active. Tap nodes met on the way are recorded in
		/// HandledTapNodeMap, and at the end each active tap node not recorded is reported as
		/// isolated. Each lateral is also added to conduitMap by its id.
		/// </summary>
		protected void ReadLateralLinkData( IList conduitList, IDictionary<int, GVFConduit> conduitMap, bool isValidating,
			IDictionary conduitStartNodeIdMap, IDictionary conduitStopNodeIdMap, IDictionary isConduitDiversionLinkMap, IDictionary isCulvertMap )
		{
			// With no lateral links the method returns before reading fields or reporting isolated
			// tap nodes.
			HmIDCollection lateralIds = EngineInput.GetElementIDs( ModelingElementType.DomainElement, (int)DomainElementType.LateralLinkElementManager );
			if ( lateralIds.Count == 0 )
				return;

			IField labelField = EngineInput.DomainDataSet.FieldManager.ModelingElementField( "Label", ModelingElementType.Link, (int)DomainElementType.LateralLinkElementManager );
			IDictionary labelDic = labelField.GetValues();
			IField startNodeField = GetAlternativeField( "HMITopologyStartNodeID", AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.LateralLinkElementManager );
			IDictionary startNodeMap = startNodeField.GetValues();
			IField stopNodeField = GetAlternativeField( "HMITopologyStopNodeID", AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.LateralLinkElementManager );
			IDictionary stopNodeMap = stopNodeField.GetValues();
			IUnitizedField diameterField = (IUnitizedField)GetAlternativeField( "Physical_LateralDiameter", AlternativeType.HMIActiveTopologyAlternative, DomainElementType.LateralLinkElementManager );
			diameterField.WorkingUnitIndex = Unit.Feet.UnitIndex;
			IDictionary diameterMap = diameterField.GetValues();

			for ( int index = 0; index < lateralIds.Count; index++ )
			{
				int lateralId = lateralIds[index];
				int startNodeId = (int)startNodeMap[lateralId];
				int stopNodeId = (int)stopNodeMap[lateralId];
				double diameter = (double)diameterMap[lateralId];

				// A lateral that fails validation is skipped, but its tap-node ends are still
				// marked handled so they are not reported as isolated later.
				if ( !LateralValidator.ValidateLateral( lateralId, startNodeId, stopNodeId, isValidating ) )
				{
					if ( EngineInput.DomainDataSet.DomainElementTypeID( startNodeId ) == (int)DomainElementType.TapNodeElementManager && !HandledTapNodeMap.Contains( startNodeId ) )
					{
						HandledTapNodeMap.Add( startNodeId, true );
					}
					if ( EngineInput.DomainDataSet.DomainElementTypeID( stopNodeId ) == (int)DomainElementType.TapNodeElementManager && !HandledTapNodeMap.Contains( stopNodeId ) )
					{
						HandledTapNodeMap.Add( stopNodeId, true );
					}
					continue;
				}

				// Resolution uses the caller's conduit node maps and diversion and culvert flags,
				// so tap nodes referencing conduits can be followed and flagged.
				int realStartNodeId = GetRealNodeId( startNodeId, true, isValidating, conduitStartNodeIdMap, conduitStopNodeIdMap, isConduitDiversionLinkMap, isCulvertMap );
				if ( ( BaseNodeIsActiveMap.Contains( startNodeId ) && !(bool)BaseNodeIsActiveMap[startNodeId] )
					|| ( BaseDirectedNodeIsActiveMap.Contains( startNodeId ) && !(bool)BaseDirectedNodeIsActiveMap[startNodeId] )
					|| ( TapNodeIsActiveMap.Contains( startNodeId ) && !(bool)TapNodeIsActiveMap[startNodeId] ) )
				{
					ConduitValidater.CreateUserNotification( NotificationLevel.Error, lateralId, MessageKeys.EndNodeIsInactive.ToString(),
						string.Empty, new object[] { TextManager.Current["Start"] }, isValidating );
				}

				// The resolved start counts as active when it is 0, unchanged, or not marked
				// inactive in the base node, directed node and pond maps; an inactive resolved
				// node skips the lateral with no further message.
				bool isRealStartNodeActive = realStartNodeId == 0 || realStartNodeId == startNodeId
					|| ( ( !BaseNodeIsActiveMap.Contains( realStartNodeId ) || (bool)BaseNodeIsActiveMap[realStartNodeId] )
						&& ( !BaseDirectedNodeIsActiveMap.Contains( realStartNodeId ) || (bool)BaseDirectedNodeIsActiveMap[realStartNodeId] )
						&& ( !PondIsActiveMap.Contains( realStartNodeId ) || (bool)PondIsActiveMap[realStartNodeId] ) );
				if ( !isRealStartNodeActive )
					continue;

				int realStopNodeId = GetRealNodeId( stopNodeId, false, isValidating, conduitStartNodeIdMap, conduitStopNodeIdMap, isConduitDiversionLinkMap, isCulvertMap );
				if ( ( BaseNodeIsActiveMap.Contains( stopNodeId ) && !(bool)BaseNodeIsActiveMap[stopNodeId] )
					|| ( BaseDirectedNodeIsActiveMap.Contains( stopNodeId ) && !(bool)BaseDirectedNodeIsActiveMap[stopNodeId] )
					|| ( TapNodeIsActiveMap.Contains( stopNodeId ) && !(bool)TapNodeIsActiveMap[stopNodeId] ) )
				{
					ConduitValidater.CreateUserNotification( NotificationLevel.Error, lateralId, MessageKeys.EndNodeIsInactive.ToString(),
						string.Empty, new object[] { TextManager.Current["Stop"] }, isValidating );
				}

				bool isRealStopNodeActive = realStopNodeId == 0 || realStopNodeId == stopNodeId
					|| ( ( !BaseNodeIsActiveMap.Contains( realStopNodeId ) || (bool)BaseNodeIsActiveMap[realStopNodeId] )
						&& ( !BaseDirectedNodeIsActiveMap.Contains( realStopNodeId ) || (bool)BaseDirectedNodeIsActiveMap[realStopNodeId] )
						&& ( !PondIsActiveMap.Contains( realStopNodeId ) || (bool)PondIsActiveMap[realStopNodeId] ) );
				if ( !isRealStopNodeActive )
					continue;

				// Ends that resolved to 0 skip the lateral.
				if ( realStartNodeId != 0 && realStopNodeId != 0 )
				{
					GVFConduit lateral = new GVFConduit();
					lateral.HmiID = lateralId;
					lateral.Label = (string)labelDic[lateralId];
					lateral.StartNodeID = realStartNodeId;
					lateral.StopNodeID = realStopNodeId;
					lateral.StartInvertElevation = GetLateralInvertAtNode( realStartNodeId );
					lateral.StopInvertElevation = GetLateralInvertAtNode( realStopNodeId );
					// Length is fixed at LateralMinLength, inverts come from
					// GetLateralInvertAtNode, and roughness is Manning's 0.013 whatever the
					// scenario's friction method.
					lateral.Length = LateralMinLength;
					lateral.NumOfBarres = 1;
					ConduitLocalConstraint localConstraint = new ConduitLocalConstraint();
					localConstraint.DesignConduit = false;
					lateral.LocalConstraint = localConstraint;
					lateral.ConduitSection = new CircularSection( diameter );
					lateral.ConduitShape = ConduitShapeEnum.CircularConduitType;
					lateral.ConduitSection.Roughness = 0.013;
					lateral.ConduitSection.FrictionMethod = Mannings.Instance;
					lateral.IsLateral = true;
					// The slope length is the real lateral length but at least 1; e.g. inverts 100
					// and 99.5 over 20 ft give 0.025, while a 0.4 ft lateral uses 1 ft and gets
					// 0.5.
					double slopeLength = Math.Max( GetLateralLength( lateralId ), LateralMinLength );
					lateral.ConduitSection.ChannelSlope = ( lateral.StartInvertElevation - lateral.StopInvertElevation ) / slopeLength;
					lateral.ConduitSection.FrictionSlope = lateral.ConduitSection.ChannelSlope;
					conduitList.Add( lateral );
					conduitMap.Add( lateralId, lateral );
				}
			}

			// Runs after all laterals, so every tap node marked during the loop above is already
			// excluded.
			IDictionaryEnumerator tapNodeEnum = TapNodeIsActiveMap.GetEnumerator();
			while ( tapNodeEnum.MoveNext() )
			{
				if ( (bool)tapNodeEnum.Value )
				{
					int tapNodeId = (int)tapNodeEnum.Key;
					if ( !HandledTapNodeMap.Contains( tapNodeId ) )
					{
						LateralValidator.CreateIsolatedTapNodeUserNotification( tapNodeId, isValidating );
					}
				}
			}
		}

		/// <summary>
		/// Merges channel ends into the cached conduit node maps without replacing an id that is
		/// already present, so later lookups through StartNodeIDMap and StopNodeIDMap also find
		/// channel ids.
		/// </summary>
		private void AddChannelStartStopNodeToStartStopNodeMap( IDictionary channelStartNodeMap, IDictionary channelStopNodeMa )
		{
			IDictionaryEnumerator startNodeEnum = channelStartNodeMap.GetEnumerator();
			while ( startNodeEnum.MoveNext() )
			{
				object channelId = startNodeEnum.Key;
				if ( !StartNodeIDMap.Contains( channelId ) )
				{
					StartNodeIDMap.Add( channelId, startNodeEnum.Value );
				}
				if ( !StopNodeIDMap.Contains( channelId ) )
				{
					StopNodeIDMap.Add( channelId, channelStopNodeMa[channelId] );
				}
			}
		}

		/// <summary>
		/// Prefers the node's ground elevation minus LateralInvertToGround, then the node's
		/// physical invert, then 0. Example: ground 105 ft gives 105 − 1.5 = 103.5 ft.
		/// </summary>
		protected virtual double GetLateralInvertAtNode( int endNodeId )
		{
			double invert;
			if ( EngineDataReader.ManholeDataReader.GravityNodeGroundElevationMap.Contains( endNodeId ) )
			{
				invert = EngineDataReader.ManholeDataReader.GravityNodeGroundElevationMap[endNodeId] - LateralInvertToGround;
			}
			else if ( EngineDataReader.ManholeDataReader.PhysicalNodeInvertElevationMap.Contains( endNodeId ) )
			{
				invert = EngineDataReader.ManholeDataReader.PhysicalNodeInvertElevationMap[endNodeId];
			}
			else
			{
				invert = 0;
			}
			return invert;
		}

		/// <summary>
		/// Builds a channel's section from the cross-section node or headwall at one end. The start
		/// node is used when a roughness type is stored for it and its has-section flag is set;
		/// otherwise the stop node is used without those checks. Data type 0 gives a trapezoid from
		/// the node's fields; any other value reads the node's irregular station-elevation table.
		/// </summary>
		protected void ReadUserDefinedCrossSectionShape( ref GVFConduit conduit, bool isValidating )
		{
			IHmIDToDoubleDictionary roughnessMap = null;
			IFrictionMethod frictionMethod = null;
			ICrossSectionDataReader crossSectionDataReader = (ICrossSectionDataReader)EngineDataReader.ManholeDataReader;
			IHeadwallCrossSectionDataReader headwallDataReader = (IHeadwallCrossSectionDataReader)EngineDataReader.ManholeDataReader;

			int nodeId = conduit.StartNodeID;
			int nodeType = EngineInput.DomainDataSet.DomainElementTypeID( nodeId );
			bool isCrossSectionNode = nodeType == (int)DomainElementType.CrossSectionNodeElementManager;

			// isCrossSectionNode decides which reader's has-section map is consulted for the start
			// node.
			bool hasCrossSection = crossSectionDataReader.CrossSectionRoughnessTypeMap.Contains( nodeId )
				|| headwallDataReader.HeadwallCrossSectionRoughnessTypeMap.Contains( nodeId );
			if ( hasCrossSection )
			{
				if ( isCrossSectionNode )
				{
					hasCrossSection = (bool)crossSectionDataReader.HasCrossSectionMap[nodeId];
				}
				else
				{
					hasCrossSection = (bool)headwallDataReader.HeadwallHasCrossSectionMap[nodeId];
				}
			}

			if ( !hasCrossSection )
			{
				nodeId = conduit.StopNodeID;
				nodeType = EngineInput.DomainDataSet.DomainElementTypeID( conduit.StopNodeID );
				isCrossSectionNode = nodeType == (int)DomainElementType.CrossSectionNodeElementManager;
			}

			bool needToValidateSingleRoughness = true;
			RoughnessTypeEnum roughnessType;
			if ( isCrossSectionNode )
			{
				roughnessType = (RoughnessTypeEnum)crossSectionDataReader.CrossSectionRoughnessTypeMap[nodeId];
			}
			else
			{
				roughnessType = (RoughnessTypeEnum)headwallDataReader.HeadwallCrossSectionRoughnessTypeMap[nodeId];
			}

			int crossSectionDataType;
			if ( isCrossSectionNode )
			{
				crossSectionDataType = (int)crossSectionDataReader.CrossSectionCxDataTypeMap[nodeId];
			}
			else
			{
				crossSectionDataType = (int)headwallDataReader.HeadwallCrossSectionCxDataTypeMap[nodeId];
			}

			// Trapezoid values are taken from whichever reader owns the node, by node type.
			if ( crossSectionDataType == 0 )
			{
				double bottomWidth = isCrossSectionNode
					? (double)crossSectionDataReader.CrossSectionTrapizoidalCxType_CxBottomWidthMap[nodeId]
					: (double)headwallDataReader.HeadwallCrossSectionTrapizoidalCxType_CxBottomWidthMap[nodeId];
				double leftSideSlope = isCrossSectionNode
					? (double)crossSectionDataReader.CrossSectionTrapizoidalCxType_CxLeftSideSlopeMap[nodeId]
					: (double)headwallDataReader.HeadwallCrossSectionTrapizoidalCxType_CxLeftSideSlopeMap[nodeId];
				double rightSideSlope = isCrossSectionNode
					? (double)crossSectionDataReader.CrossSectionTrapizoidalCxType_CxRightSideSlopeMap[nodeId]
					: (double)headwallDataReader.HeadwallCrossSectionTrapizoidalCxType_CxRightSideSlopeMap[nodeId];
				double channelDepth = isCrossSectionNode
					? (double)crossSectionDataReader.CrossSectionTrapizoidalCxType_CxChannelDepthMap[nodeId]
					: (double)headwallDataReader.HeadwallCrossSectionTrapizoidalCxType_CxChannelDepthMap[nodeId];

				// Side slopes below SMALLVALUE become SMALLSLOPE, as for conduit trapezoids.
				if ( leftSideSlope < SMALLVALUE )
				{
					leftSideSlope = SMALLSLOPE;
				}

				if ( rightSideSlope < SMALLVALUE )
				{
					rightSideSlope = SMALLSLOPE;
				}

				string txtBottomWidth;
				// Width below -1e-13 is an error on the node; a width up to SMALLVALUE is a
				// warning.
				if ( bottomWidth < -1e-13 )
				{
					txtBottomWidth = TextManager.Current["TrapizoidalCxType_CxBottomWidth"];
					ConduitValidater.CreateValueNegativeNotification( NotificationLevel.Error, nodeId, txtBottomWidth, isValidating );
				}
				else if ( bottomWidth < SMALLVALUE )
				{
					txtBottomWidth = TextManager.Current["TrapizoidalCxType_CxBottomWidth"];
					ConduitValidater.CreateValueZeroOrNegativeNotification( NotificationLevel.Warning, nodeId, txtBottomWidth, isValidating );
				}

				( (Validation.ConduitValidation)ConduitValidater ).ValidateChannelDepth( nodeId, channelDepth, isValidating );
				conduit.ConduitSection = new TrapezoidalSection( bottomWidth, leftSideSlope, rightSideSlope, channelDepth );

				// Roughness is set on the trapezoid only for single roughness; for any other
				// roughness type frictionMethod stays null and is written to the section as null
				// at the end.
				if ( roughnessType == RoughnessTypeEnum.Single_RoughnessType )
				{
					switch ( GetFrictionMethod() )
					{
						case HmFrictionMethodEnum.Mannings:
							conduit.ConduitSection.Roughness = isCrossSectionNode
								? (double)crossSectionDataReader.CrossSectionPhysical_ManningsNMap[nodeId]
								: (double)headwallDataReader.HeadwallCrossSectionPhysical_ManningsNMap[nodeId];
							frictionMethod = Mannings.Instance;
							break;

						case HmFrictionMethodEnum.HazenWilliams:
							conduit.ConduitSection.Roughness = isCrossSectionNode
								? (double)crossSectionDataReader.CrossSectionPhysical_HazenWilliamsCMap[nodeId]
								: (double)headwallDataReader.HeadwallCrossSectionPhysical_HazenWilliamsCMap[nodeId];
							frictionMethod = HazenWilliams.Instance;
							break;

						case HmFrictionMethodEnum.DarcyWeisbach:
							conduit.ConduitSection.Roughness = isCrossSectionNode
								? (double)crossSectionDataReader.CrossSectionPhysical_DarcyWeisbachEMap[nodeId]
								: (double)headwallDataReader.HeadwallCrossSectionPhysical_DarcyWeisbachEMap[nodeId];
							if ( GetDarcyFrictionFactorMethod() != DarcyFrictionFactorMethodEnum.ColeB )
							{
								frictionMethod = new DarcyWeisbach( new SwameeJain( true ) );
							}
							else
							{
								frictionMethod = new DarcyWeisbach( new ColeBrookWhite( true ) );
							}
							break;

						case HmFrictionMethodEnum.Kutters:
							conduit.ConduitSection.Roughness = isCrossSectionNode
								? (double)crossSectionDataReader.CrossSectionPhysical_KuttersNMap[nodeId]
								: (double)headwallDataReader.HeadwallCrossSectionPhysical_KuttersNMap[nodeId];
							frictionMethod = Kutters.Instance;
							break;
					}
				}
			}
			else
			{
				// Irregular data: roughness map and friction object for the node's element type,
				// then the table reader, which clears needToValidateSingleRoughness unless the
				// roughness type is single. For single roughness the node's value goes to both
				// Roughness and FrictionFactor and is validated.
				ReadRoughnessData( out roughnessMap, out frictionMethod, (DomainElementType)nodeType );
				ReadConduitIrregularChannelData( conduit, roughnessType, roughnessMap, isValidating, ref needToValidateSingleRoughness, (DomainElementType)nodeType );
				if ( needToValidateSingleRoughness )
				{
					double roughness = (double)roughnessMap[nodeId];
					if ( conduit.ConduitSection != null )
					{
						conduit.ConduitSection.Roughness = roughness;
						conduit.ConduitSection.FrictionFactor = roughness;
					}
					ConduitValidater.ValidateRoughness( nodeId, roughness, GetFrictionMethod(), isValidating );
				}
			}

			// Applies the friction object chosen above to whichever section was built.
			if ( conduit.ConduitSection != null )
			{
				conduit.ConduitSection.FrictionMethod = frictionMethod;
			}
		}

		/// <summary>
		/// Builds an IrregularSection from a station-elevation table plus roughness data. The table
		/// belongs to the conduit when domainElementType is the conduit type, otherwise to a
		/// cross-section node or headwall at the start end, or else at the stop end. Roughness is
		/// one value, three bank-channel values or one value per table segment, by roughness type.
		/// </summary>
		protected void ReadConduitIrregularChannelData( GVFConduit conduit, RoughnessTypeEnum roughnessType, IHmIDToDoubleDictionary roughnessValueMap, bool isValidating, ref bool needToValidateSingleRoughness, DomainElementType domainElementType )
		{
			// tableId stays 0 when no end qualifies, after the error reported below.
			int tableId = 0;
            if (domainElementType == DomainElementType.ConduitElementManager)
            {
                tableId = conduit.HmiID;
            }
            else if (EngineInput.DomainDataSet.DomainElementTypeID(conduit.StartNodeID) == (int)DomainElementType.CrossSectionNodeElementManager ||
                    EngineInput.DomainDataSet.DomainElementTypeID(conduit.StartNodeID) == (int)DomainElementType.Headwall)
            {
                tableId = conduit.StartNodeID;
            }
            else if (EngineInput.DomainDataSet.DomainElementTypeID(conduit.StopNodeID) == (int)DomainElementType.CrossSectionNodeElementManager ||
                    EngineInput.DomainDataSet.DomainElementTypeID(conduit.StopNodeID) == (int)DomainElementType.Headwall)
            {
                tableId = conduit.StopNodeID;
            }
            else
            {
                ConduitValidater.CreateUserNotification(
                   NotificationLevel.Error,
                   conduit.HmiID,
                   "hcdi.error.CrossSectionInputCreatorBaseChannelElementNotConnectedToCrossSectionNode",
                   isValidating );
            }
			IField st_Eleveation_Field = GetAlternativeField( "IrregularChannelCollection", AlternativeType.HMIActiveTopologyAlternative, domainElementType );
			ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)st_Eleveation_Field.GetValue( tableId );
			IField stationField = collectionFieldListManager.Field( "IrregularChannelCollection_Station" );
			IField elevationField = collectionFieldListManager.Field( "IrregularChannelCollection_Elevation" );
			int i;
			int length = collectionFieldListManager.Count;
			double[] stations = new double[length];
			double[] elevations = new double[length];
			double[] roughnesses = null;
			double[] roughnessSectionStations = null;
			double[] roughnessSectionStation2s = null;

			IDictionary stationDic = stationField.GetValues();
			string txtStationTableNotEnoughItems = TextManager.Current["IrregularChannelCollection_Station"];
			string txtIrregularChannelTable = TextManager.Current["IrregularChannelCollection"];
			// The table needs at least MINIMUMNUMBEROFITEMSINSTATIONELEVATIONTABLE (3) rows with
			// ascending stations.
			ConduitValidater.ValidateNumberOfItemsInTable( NotificationLevel.Error, tableId, txtIrregularChannelTable, MINIMUMNUMBEROFITEMSINSTATIONELEVATIONTABLE, stationDic, isValidating );
			ConduitValidater.ValidateDataInAscendingOrder( NotificationLevel.Error, tableId, txtStationTableNotEnoughItems, txtIrregularChannelTable, stationDic, isValidating );

			IDictionary elevationDic = elevationField.GetValues();
			double previousStaion = 9.999999999E+09 * -1;
			// A station not above the previous one by SMALLVALUE is moved to previous + 0.01, e.g.
			// 0, 5, 5, 10 becomes 0, 5, 5.01, 10; the adjusted array, not the table, goes to the
			// section.
			for ( i = 0; i < length; i++ )
			{
				double crossSectionStation = (double)stationDic[i];
				if ( ( crossSectionStation - previousStaion ) < SMALLVALUE )
				{
					crossSectionStation = previousStaion + 0.01;
				}
				stations[i] = crossSectionStation;
				elevations[i] = (double)elevationDic[i];
				previousStaion = crossSectionStation;
			}
			ConduitValidater.ValidateIrregularChannelsElevationValues( tableId, elevations, isValidating );

			#region Open Channel Roughness
			// For the active friction method, horizontal-segment roughness reads length − 1
			// values, one per gap between stations, and bank-channel roughness reads left, channel
			// and right values with zero-or-negative checks. The roughness-type switch below then
			// sets the final array for single and bank-channel types.
			switch ( GetFrictionMethod() )
			{
				#region Mannings
				case HmFrictionMethodEnum.Mannings:
					if ( roughnessType == RoughnessTypeEnum.HorizontalSegment_RoughnessType )
					{
						// With four stations this reads three values, for the segments between
						// station indexes 0-1, 1-2 and 2-3.
						roughnesses = new double[length - 1];
						IField roughness_Field = collectionFieldListManager.Field( "IrregularChannelCollection_ManningsN" );
						IDictionary roughness_Dic = roughness_Field.GetValues();
						for ( int index = 0; index < length - 1; index++ )
						{
							roughnesses[index] = (double)roughness_Dic[index];
						}
					}
					else if ( roughnessType == RoughnessTypeEnum.BankChannel_RoughnessType )
					{
						double leftBankRoughness, channelRoughness, rightBankRoughness;
						leftBankRoughness = LeftBankManningsNField( domainElementType ).GetDoubleValue( tableId );
						if ( leftBankRoughness < SMALLVALUE )
						{
							string name = TextManager.Current["Left bank"] + " " + TextManager.Current["Mannings"];
							ConduitValidater.CreateValueZeroOrNegativeNotification( NotificationLevel.Error, tableId, name, isValidating );
						}

						channelRoughness = ChannelManningsNField( domainElementType ).GetDoubleValue( tableId );
						if ( channelRoughness < SMALLVALUE )
						{
							string name = TextManager.Current["CapitalChannel"] + " " + TextManager.Current["Mannings"];
							ConduitValidater.CreateValueZeroOrNegativeNotification( NotificationLevel.Error, tableId, name, isValidating );
						}

						rightBankRoughness = RightBankManningsNField( domainElementType ).GetDoubleValue( tableId );
						if ( rightBankRoughness < SMALLVALUE )
						{
							string name = TextManager.Current["Right bank"] + " " + TextManager.Current["Mannings"];
							ConduitValidater.CreateValueZeroOrNegativeNotification( NotificationLevel.Error, tableId, name, isValidating );
						}

						roughnesses = new double[3] { leftBankRoughness, channelRoughness, rightBankRoughness };
					}
					break;
				#endregion

				#region HazenWilliams
				case HmFrictionMethodEnum.HazenWilliams:
					if ( roughnessType == RoughnessTypeEnum.HorizontalSegment_RoughnessType )
					{
						roughnesses = new double[length - 1];
						IField roughness_Field = collectionFieldListManager.Field( "IrregularChannelCollection_HazenWilliamsC" );
						IDictionary roughness_Dic = roughness_Field.GetValues();
						for ( int index = 0; index < length - 1; index++ )
						{
							roughnesses[index] = (double)roughness_Dic[index];
						}
					}
					else if ( roughnessType == RoughnessTypeEnum.BankChannel_RoughnessType )
					{
						double leftBankRoughness, channelRoughness, rightBankRoughness;
						leftBankRoughness = LeftBankHazenWilliamsCField( domainElementType ).GetDoubleValue( tableId );
						channelRoughness = ChannelHazenWilliamsCField( domainElementType ).GetDoubleValue( tableId );
						rightBankRoughness = RightBankHazenWilliamsCField( domainElementType ).GetDoubleValue( tableId );

						if ( leftBankRoughness < SMALLVALUE )
						{
							string name = TextManager.Current["Left bank"] + " " + TextManager.Current["HazenWilliams"];
							ConduitValidater.CreateValueZeroOrNegativeNotification( NotificationLevel.Error, tableId, name, isValidating );
						}

						if ( rightBankRoughness < SMALLVALUE )
						{
							string name = TextManager.Current["Right bank"] + " " + TextManager.Current["HazenWilliams"];
							ConduitValidater.CreateValueZeroOrNegativeNotification( NotificationLevel.Error, tableId, name, isValidating );
						}

						if ( channelRoughness < SMALLVALUE )
						{
							string name = TextManager.Current["CapitalChannel"] + " " + TextManager.Current["HazenWilliams"];
							ConduitValidater.CreateValueZeroOrNegativeNotification( NotificationLevel.Error, tableId, name, isValidating );
						}

						roughnesses = new double[3] { leftBankRoughness, channelRoughness, rightBankRoughness };
					}
					break;
				#endregion

				#region DarcyWeisbach
				case HmFrictionMethodEnum.DarcyWeisbach:
					if ( roughnessType == RoughnessTypeEnum.HorizontalSegment_RoughnessType )
					{
						roughnesses = new double[length - 1];
						IField roughness_Field = collectionFieldListManager.Field( "IrregularChannelCollection_DarcyWeisbachE" );
						IDictionary roughness_Dic = roughness_Field.GetValues();
						for ( int index = 0; index < length - 1; index++ )
						{
							roughnesses[index] = (double)roughness_Dic[index];
						}
					}
					else if ( roughnessType == RoughnessTypeEnum.BankChannel_RoughnessType )
					{
						double leftBankRoughness, channelRoughness, rightBankRoughness;
						leftBankRoughness = LeftBankDarcyWeisbachEField( domainElementType ).GetDoubleValue( tableId );
						channelRoughness = ChannelDarcyWeisbachEField( domainElementType ).GetDoubleValue( tableId );
						rightBankRoughness = RightBankDarcyWeisbachEField( domainElementType ).GetDoubleValue( tableId );

						if ( leftBankRoughness < SMALLVALUE )
						{
							string name = TextManager.Current["Left bank"] + " " + TextManager.Current["DarcyWeisbach"];
							ConduitValidater.CreateValueZeroOrNegativeNotification( NotificationLevel.Error, tableId, name, isValidating );
						}

						if ( rightBankRoughness < SMALLVALUE )
						{
							string name = TextManager.Current["Right bank"] + " " + TextManager.Current["DarcyWeisbach"];
							ConduitValidater.CreateValueZeroOrNegativeNotification( NotificationLevel.Error, tableId, name, isValidating );
						}

						if ( channelRoughness < SMALLVALUE )
						{
							string name = TextManager.Current["CapitalChannel"] + " " + TextManager.Current["DarcyWeisbach"];
							ConduitValidater.CreateValueZeroOrNegativeNotification( NotificationLevel.Error, tableId, name, isValidating );
						}

						roughnesses = new double[3] { leftBankRoughness, channelRoughness, rightBankRoughness };
					}
					break;
				#endregion

				#region Kutters
				case HmFrictionMethodEnum.Kutters:
					if ( roughnessType == RoughnessTypeEnum.HorizontalSegment_RoughnessType )
					{
						roughnesses = new double[length - 1];
						IField roughness_Field = collectionFieldListManager.Field( "IrregularChannelCollection_KuttersN" );
						IDictionary roughness_Dic = roughness_Field.GetValues();
						for ( int index = 0; index < length - 1; index++ )
						{
							roughnesses[index] = (double)roughness_Dic[index];
						}
					}
					else if ( roughnessType == RoughnessTypeEnum.BankChannel_RoughnessType )
					{
						double leftBankRoughness, channelRoughness, rightBankRoughness;
						leftBankRoughness = LeftBankKuttersNField( domainElementType ).GetDoubleValue( tableId );
						channelRoughness = ChannelKuttersNField( domainElementType ).GetDoubleValue( tableId );
						rightBankRoughness = RightBankKuttersNField( domainElementType ).GetDoubleValue( tableId );

						if ( leftBankRoughness < SMALLVALUE )
						{
							string name = TextManager.Current["Left bank"] + " " + TextManager.Current["Kutters"];
							ConduitValidater.CreateValueZeroOrNegativeNotification( NotificationLevel.Error, tableId, name, isValidating );
						}

						if ( rightBankRoughness < SMALLVALUE )
						{
							string name = TextManager.Current["Right bank"] + " " + TextManager.Current["Kutters"];
							ConduitValidater.CreateValueZeroOrNegativeNotification( NotificationLevel.Error, tableId, name, isValidating );
						}

						if ( channelRoughness < SMALLVALUE )
						{
							string name = TextManager.Current["CapitalChannel"] + " " + TextManager.Current["Kutters"];
							ConduitValidater.CreateValueZeroOrNegativeNotification( NotificationLevel.Error, tableId, name, isValidating );
						}
						roughnesses = new double[3] { leftBankRoughness, channelRoughness, rightBankRoughness };
					}
					break;
				#endregion
				default:
					break;
			}
			#endregion

			switch ( roughnessType )
			{
				// Single roughness comes from the caller's map at tableId, and Load or the caller
				// validates it afterwards.
				case RoughnessTypeEnum.Single_RoughnessType:
					roughnesses = new double[] { roughnessValueMap[tableId] };
					roughnessSectionStations = new double[1];
					roughnessSectionStation2s = new double[] { 1 };
					needToValidateSingleRoughness = true;
					break;

				// Bank stations are matched to table stations within SMALLVALUE. With stations 0,
				// 10, 20, 30, 40, a left bank at 10 and a right bank at 30 give indexes 1 and 3,
				// so the three zones span station indexes 0-1, 1-3 and 3-4. A bank not found in
				// the table, or both banks on one station, is reported.
				case RoughnessTypeEnum.BankChannel_RoughnessType:
					roughnesses = new double[] {
                            LeftBankManningsNField(domainElementType).GetDoubleValue(tableId),
                            ChannelManningsNField(domainElementType).GetDoubleValue(tableId),
                            RightBankManningsNField(domainElementType).GetDoubleValue(tableId)
                        };

					double Bandk_station1 = LeftBankStationField( domainElementType ).GetDoubleValue( tableId );
					double Bandk_station2 = RightBankStationField( domainElementType ).GetDoubleValue( tableId );

					int Bandk_station1Index = GetStationIndex( stations, Bandk_station1 );
					int Bandk_station2Index = GetStationIndex( stations, Bandk_station2 );

					if ( Bandk_station1Index < 0 || Bandk_station2Index < 0
					                             || Bandk_station1Index == Bandk_station2Index )
					{
						ConduitValidater.CreateUserNotification( NotificationLevel.Error,	tableId, "BankChannelRoughnessNotProperlyDefined",
						                                         string.Empty,
						                                         new object[]{TextManager.Current["Conduit"], LabelField.GetValue(tableId)},
						                                         isValidating,
						                                         new Unit[] { Unit.None, Unit.None },
						                                         new string[] { string.Empty, string.Empty } );
					}

					roughnessSectionStations = new double[] { 0, Bandk_station1Index, Bandk_station2Index };
					roughnessSectionStation2s = new double[] { Bandk_station1Index,
                            Bandk_station2Index, stations.Length - 1 };
					needToValidateSingleRoughness = false;
					break;

				// Segment i runs from station index i to i + 1, matching the length − 1 roughness
				// values read above.
				case RoughnessTypeEnum.HorizontalSegment_RoughnessType:
					roughnessSectionStations = new double[stationDic.Count - 1];
					roughnessSectionStation2s = new double[stationDic.Count - 1];
					for ( i = 0; i < roughnessSectionStations.Length; i++ )
					{
						roughnessSectionStations[i] = i;
						roughnessSectionStation2s[i] = i + 1;
					}
					needToValidateSingleRoughness = false;
					break;

				// Roughness by depth and by flow are not supported: an error is raised and the
				// method returns without building a new section.
				case RoughnessTypeEnum.RoughnessDepth_RoughnessType:
					ConduitValidater.CreateUserNotification(
							NotificationLevel.Error,
							tableId, "RoughnessDepthNotSupported",
							string.Empty,
							new object[] { "RoughnessType", 100 },
							isValidating );
					return;

				case RoughnessTypeEnum.RoughnessFlow_RoughnessType:
					ConduitValidater.CreateUserNotification(
							NotificationLevel.Error,
							tableId, "RoughnessFlowNotSupported",
							string.Empty,
							new object[] { "RoughnessType", 100 },
							isValidating );
					return;
			}

			// Only horizontal-segment values are screened here; any value below SMALLVALUE or NaN
			// produces one notification naming the friction method's table.
			bool roughNessViolation = false;
			if ( roughnessType == RoughnessTypeEnum.HorizontalSegment_RoughnessType )
			{
				for ( int index = 0; index < roughnesses.Length; index++ )
				{
					double roughness = roughnesses[index];
					if ( roughness < SMALLVALUE )
					{
						roughNessViolation = true;
					}
					if ( !roughNessViolation )
					{
						if ( Double.IsNaN( roughness ) )
						{
							roughNessViolation = true;
						}
					}
				}
			}

			if ( roughNessViolation )
			{
				string str = TextManager.Current["StationElevation"];
				switch ( GetFrictionMethod() )
				{
					case HmFrictionMethodEnum.Mannings:
						str += "-" + TextManager.Current["Mannings"] + " " + TextManager.Current["table"] + " " + TextManager.Current["Mannings"];
						break;

					case HmFrictionMethodEnum.HazenWilliams:
						str += "-" + TextManager.Current["HazenWilliams"] + " " + TextManager.Current["table"] + " " + TextManager.Current["HazenWilliams"];
						break;

					case HmFrictionMethodEnum.DarcyWeisbach:
						str += "-" + TextManager.Current["DarcyWeisbach"] + " " + TextManager.Current["table"] + " " + TextManager.Current["DarcyWeisbach"];
						break;

					default:
						str += "-" + TextManager.Current["Kutters"] + " " + TextManager.Current["table"] + " " + TextManager.Current["Kutters"];
						break;

				}
				ConduitValidater.CreateValueZeroOrNegativeNotification(
				NotificationLevel.Error, tableId, str, isValidating );
			}

		    // Pavlovskii is the default weighting. Bank-channel and segment roughness take the
		    // method stored for the table, and a stored value without a case keeps Pavlovskii. For
		    // those two types null arrays are replaced by empty ones before the section is built.
		    WeightedRoughnessMethodBase weightedRoughnessMethod = Pavlovskii.Instance;
			if ( roughnessType == RoughnessTypeEnum.BankChannel_RoughnessType || roughnessType == RoughnessTypeEnum.HorizontalSegment_RoughnessType )
			{
				IField weightingRoughnessTypeField = GetAlternativeField( "OpenChannelWeightingMethod", AlternativeType.HMIActiveTopologyAlternative, domainElementType );
				var weightingRoughnessType = (WeightingRoughnessMethod)weightingRoughnessTypeField.GetValue( tableId );
				switch ( weightingRoughnessType )
				{
					case WeightingRoughnessMethod.ColebatchMethod:
						weightedRoughnessMethod = Colebatch.Instance;
						break;

					case WeightingRoughnessMethod.CoxMethod:
						weightedRoughnessMethod = Cox.Instance;
						break;

					case WeightingRoughnessMethod.HortonMethod:
						weightedRoughnessMethod = Hortons.Instance;
						break;

					case WeightingRoughnessMethod.ImprovedLotterMethod:
						weightedRoughnessMethod = ImprovedLotters.Instance;
						break;

					case WeightingRoughnessMethod.LotterMethod:
						weightedRoughnessMethod = Lotters.Instance;
						break;

					case WeightingRoughnessMethod.PavlovskiiMethod:
						weightedRoughnessMethod = Pavlovskii.Instance;
						break;
				}

				if ( roughnessSectionStation2s == null )
					roughnessSectionStation2s = new double[0];

				if ( roughnesses == null )
					roughnesses = new double[0];
			}
			IrregularSection newConduitSection = new IrregularSection( stations, elevations, roughnesses, roughnessSectionStations, roughnessSectionStation2s, weightedRoughnessMethod );
			conduit.ConduitSection = newConduitSection;
		}

		/// <summary>
		/// Maps a link end node to the node the solver should connect to, or returns 0 when it
		/// cannot be resolved. Outfalls and outlet headwalls with a boundary-element condition
		/// redirect to that element if active; pond outlets and pond-outlet headwalls redirect to
		/// their pond; headwalls with an active upstream pond redirect to it; tap nodes follow
		/// their referenced link and recurse. Any other node comes back unchanged, and 0 maps to 0.
		/// </summary>
		protected int GetRealNodeId( int nodeId, bool isStartNode, bool isValidating, IDictionary startIdDic, IDictionary stopIdDic, IDictionary isConduitDiversionLinkMap, IDictionary isCulvertMap )
		{
			if ( nodeId == 0 ) return 0;

			int type = EngineInput.DomainDataSet.DomainElementTypeID( nodeId );

            // The derived headwall boundary type is read only for headwalls, since each test
            // checks the element type first.
            IField nodeBoundaryTypeField = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
			if ( type == (int)DomainElementType.OutfallElementManager || ( type == (int)DomainElementType.Headwall && (int)nodeBoundaryTypeField.GetValue( nodeId ) == (int)HeadwallNetworkBoundaryType.Outlet ) )
			{
				IField field = GetAlternativeField(
						"BoundaryConditionType",
						AlternativeType.BoundaryConditionAlternative,
						type );
				// Only a boundary-element condition redirects; any other condition keeps the node.
				// A missing or nonexistent element id, or an inactive element, returns 0 with an
				// error.
				if ( (BoundaryConditionTypeEnum)field.GetValue( nodeId ) ==
				     BoundaryConditionTypeEnum.BoundaryElementType )
				{
					IField idField = GetAlternativeField( "BoundaryElementType_ElementID", AlternativeType.BoundaryConditionAlternative, type );
					object idObj = idField.GetValue( nodeId );
					if ( idObj == null || !EngineInput.DomainDataSet.Exists( (int)idObj ) )
					{
						ConduitValidater.CreateUserNotification(
								NotificationLevel.Error,
								nodeId,
								MessageKeys.NoNetworkBoundaryDefinedOnBoundaryCondition.ToString(),
								isValidating );
						return 0;
					}
					int id = (int)idObj;
					IField conduitFieldIsActive = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField( "HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, EngineInput.DomainDataSet.DomainElementTypeID( id ) );
					if ( (bool)conduitFieldIsActive.GetValue( id ) )
					{
						return id;
					}
					else
					{
						ConduitValidater.CreateUserNotification(
								NotificationLevel.Error,
								nodeId,
								MessageKeys.InactiveNetworkBoundaryDefinedOnBoundaryCondition.ToString(),
								isValidating );
						return 0;
					}
				}
				else
				{
					return nodeId;
				}
			}

			if ( type == (int)DomainElementType.PondOutletStructureElementManager || ( type == (int)DomainElementType.Headwall && (int)nodeBoundaryTypeField.GetValue( nodeId ) == (int)HeadwallNetworkBoundaryType.PondOutlet ) )
            {
				// The pond id comes from the node's physical alternative; a missing or nonexistent
				// pond returns 0 with an error.
				IField upstreamPondIdFiled = GetAlternativeField(
                        "Physical_UpstreamPondID", AlternativeType.PhysicalAlternative, type );

				object obj = upstreamPondIdFiled.GetValue( nodeId );
				if ( obj == null || !EngineInput.DomainDataSet.Exists( (int)obj ) )
				{
					ConduitValidater.CreateUserNotification(
							NotificationLevel.Error,
							nodeId,
							MessageKeys.NoPondDefinedOnPondBoundaryCondition.ToString(),
							"PreCalculationSource", new object[] {}, isValidating );
					return 0;
				}
				int pondId = (int)obj;
				IField pondIsActiveField = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField(
						"HMIActiveTopologyIsActive",
						(int)AlternativeType.HMIActiveTopologyAlternative,
						(int)DomainElementType.PondElementManager );
				if ( (bool)pondIsActiveField.GetValue( pondId ) )
				{
					HmIDCollection outgoingLinkIds = ( (IDomainDataSetSearch)ModelingElementManager.DomainDataSet ).GetOutcomingLinkIDsFromNode( nodeId );
					HmIDCollection incomingLinkIds = ( (IDomainDataSetSearch)ModelingElementManager.DomainDataSet ).GetIncomingLinkIDsToNode( nodeId );
					IField linkIsActive = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField(
							"HMIActiveTopologyIsActive",
							(int)AlternativeType.HMIActiveTopologyAlternative,
							(int)DomainElementType.LowFlowDiversion );
					// The pond replaces the node only when the node has exactly one active link on
					// one side and none on the other: 1 outgoing and 0 incoming passes, while 1
					// and 1 returns 0. For start nodes with more than one active link a count
					// error is raised, its message chosen by which side holds the links.
					int efectiveLinkCount = 0;
					for ( int index = 0; index < outgoingLinkIds.Count; index++ )
					{
						int linkId = outgoingLinkIds[index];
						if ( (bool)linkIsActive.GetValue( linkId ) )
							efectiveLinkCount++;
					}
					int efectiveLinkCount1 = 0;
					for ( int index = 0; index < incomingLinkIds.Count; index++ )
					{
						int linkId = incomingLinkIds[index];
						if ( (bool)linkIsActive.GetValue( linkId ) )
							efectiveLinkCount1++;
					}
					//Only one active link is allowed for Pond BC
					if ( ( efectiveLinkCount == 1 && efectiveLinkCount1 == 0 ) || ( efectiveLinkCount1 == 1 && efectiveLinkCount == 0 ) )
					{
						return pondId;
					}
					else
					{
						bool startSide;
						if ( isStartNode && ValidationLibrary.GetNumOfActiveLinks(
                                ModelingElementManager.DomainDataSet,
                                incomingLinkIds, outgoingLinkIds, out startSide ) > 1 )
						{
							if ( startSide )
							{
								ConduitValidater.CreateUserNotification(
										NotificationLevel.Error,
										nodeId,
										MessageKeys.PrecalculationPondBCLinkCount.ToString(),
										isValidating );
							}
							else
							{
								ConduitValidater.CreateUserNotification(
										NotificationLevel.Error,
										nodeId,
										MessageKeys.PrecalculationPondBCLinkCount1.ToString(),
										isValidating );
							}
						}
						return 0;
					}
				}
				else
				{
					ConduitValidater.CreateUserNotification(
							NotificationLevel.Error,
							nodeId,
							MessageKeys.InactivePondDefinedOnPondBoundaryCondition.ToString(),
							isValidating );
					return 0;
				}
			}

			if ( type == (int)DomainElementType.Headwall )
			{
                // A headwall with an active upstream pond is redirected to the pond under the same
                // one-link rule, but here the link counts are not filtered by active state.
                int pondIdForHeadwall = 0;
                IField pondIdFiledForHeadwall =
                    ModelingElementManager.DomainDataSet.DomainElementManager(
                        type ).DomainElementField(
                                "Physical_UpstreamPondID",
                                "Physical" );

                IField pondIsActiveFieldForHeadwall =
                    ModelingElementManager.DomainDataSet.FieldManager.DomainElementField(
                            "HMIActiveTopologyIsActive",
                            "HMIActiveTopology",
                            "Pond" );

                object pondIdObjForHeadwall = pondIdFiledForHeadwall.GetValue(nodeId);

                if (pondIdObjForHeadwall != null && pondIdObjForHeadwall is Int32 &&
                    ModelingElementManager.DomainDataSet.Exists(nodeId))
                {
                    bool isPondActive = (bool)pondIsActiveFieldForHeadwall.GetValue((int)pondIdObjForHeadwall);
                    if (isPondActive)
                    {
                        pondIdForHeadwall = (int)pondIdObjForHeadwall;
                    }
                }

                if (pondIdForHeadwall > 0)
                {
                    HmIDCollection stopNodeMap = ( (IDomainDataSetSearch)ModelingElementManager.DomainDataSet ).GetOutcomingLinkIDsFromNode(nodeId);
                    HmIDCollection eleIdMap = ( (IDomainDataSetSearch)ModelingElementManager.DomainDataSet ).GetIncomingLinkIDsToNode(nodeId);

                    if ((stopNodeMap.Count == 1 && eleIdMap.Count == 0) ||
                        (eleIdMap.Count == 1 && stopNodeMap.Count == 0))
                    {
                        return pondIdForHeadwall;
                    }
                    else
                    {
                        bool startSide;
                        if ( isStartNode && ValidationLibrary.GetNumOfActiveLinks(
                            ModelingElementManager.DomainDataSet,
                            eleIdMap, stopNodeMap, out startSide ) > 1 )
                        {
                            if ( startSide )
                            {
                                ConduitValidater.CreateUserNotification(
                                        NotificationLevel.Error,
                                        nodeId,
                                        MessageKeys.PrecalculationPondBCLinkCount.ToString(),
                                        isValidating );
                            }
                            else
                            {
                                ConduitValidater.CreateUserNotification(
                                        NotificationLevel.Error,
                                        nodeId,
                                        MessageKeys.PrecalculationPondBCLinkCount1.ToString(),
                                        isValidating );
                            }
                        }

                        return 0;
                    }
                }

                // A headwall with no active upstream pond stays as it is.
                return nodeId;
			}
			else if ( type == (int)DomainElementType.TapNodeElementManager )
			{
				// Marks the tap node as handled so ReadLateralLinkData does not report it as
				// isolated.
				if ( !HandledTapNodeMap.Contains( nodeId ) )
				{
					HandledTapNodeMap.Add( nodeId, true );
				}

				// A tap node must reference a link. An active tap node referencing a pressure pipe
				// or gutter returns 0 with an error; references to a diversion or culvert conduit
				// are reported but still followed.
				object value = TapNodeReferencedElementMap[nodeId];
				if ( value == null )
				{
					LateralValidator.CreateTapNodeNotReferenceLinkUserNotification( nodeId, isValidating );
					return 0;
				}
				int refId = (int)value;
				int type1 = ModelingElementManager.DomainDataSet.DomainElementTypeID( refId );
                if ( type1 == (int)DomainElementType.PressurePipeElementManager || type1 == (int)DomainElementType.GutterLinkElementManager )
				{
					IField isActiveField = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField(
							"HMIActiveTopologyIsActive",
							"HMIActiveTopology",
							"TapNode" );
					if ( (bool)isActiveField.GetValue( nodeId ) )
					{
						LateralValidator.CreateTapReferencePressureGutterUserNotification( nodeId, isValidating );
						return 0;
					}
				}
				else if ( type1 == (int)DomainElementType.ConduitElementManager )
				{
					if ( !( isConduitDiversionLinkMap == null ) && ( isConduitDiversionLinkMap.Contains( refId ) )
						&& ( (bool)isConduitDiversionLinkMap[refId] ) )
					{
						LateralValidator.CreateTapReferenceDiversionLinkUserNotification( nodeId, isValidating );
					}
					else if ( !( isCulvertMap == null ) && ( isCulvertMap.Contains( refId ) )
						&& ( (bool)isCulvertMap[refId] ) )
					{
						LateralValidator.CreateTapReferenceCulvertLinkUserNotification( nodeId, isValidating );
					}
				}

                // The referenced link is turned into a node using the given start and stop maps,
                // and that node is resolved again, so ponds or boundaries behind the link are
                // followed too.
                int refRealNodeId = Syrofen.Domain.ModelingObjects.NetworkConnectionHelper.GetTapNodeReferencedNode(
                    ModelingElementManager.DomainDataSet, refId, startIdDic, stopIdDic );

				if ( refRealNodeId == 0 )
				{
					LateralValidator.CreateTapNodeNotReferenceLinkUserNotification( nodeId, isValidating );
					return refRealNodeId;
				}
				else
				{
					return GetRealNodeId(
							refRealNodeId,
							isStartNode,
							isValidating,
							startIdDic,
							stopIdDic, isConduitDiversionLinkMap, isCulvertMap );
				}
			}
			return nodeId;
		}

		/// <summary>
		/// Gets the station index which has the same station as the station passed to this method.
		/// </summary>
		/// <param name="stations">The stations array.</param>
		/// <param name="station">The station which will be used to retrieve
		/// the index from the stations array.</param>
		/// <returns>Index within the stations array representing the element with the
		/// same station as the one specified in the station argument.</returns>
		protected virtual int GetStationIndex( double[] stations, double station )
		{
			// Linear scan: the first station within SMALLVALUE wins, and -1 means no match, which
			// the bank-channel check reports.
			for ( int index = 0; index < stations.Length; index++ )
			{
				if ( Math.Abs( stations[index] - station ) < SMALLVALUE )
				{
					return index;
				}
			}
			return -1;
		}

		protected void ValidateControlNotSupportedInDiversionLink( int conduitId, int scenarioId,
			string fieldName, string engineName,
			IList userNotificationList )
		{
			// Builds the warning directly and appends it to the given list instead of going
			// through ConduitValidater; the message names the control field and engine passed in.
			IUserNotification notification = new CalculationUserNotification(
				(int)UserNotificationSource.HydraulicsValidation,
				NotificationLevel.Warning,
				MessageKeys.HydraulicsControlNotSupportedForEngine.ToString(),
				"HydraulicsValidationSource", conduitId, string.Empty, scenarioId,
				new object[] { fieldName, engineName } );

			userNotificationList.Add( notification );
		}

		/// <summary>
		/// For each node with more than one diversion, copies each rating curve into parallel
		/// system and diverted flow arrays and hands them to ValidateMultipleDiversionsFromOneNode.
		/// A diversion flagged HasDiversionDataError ends the method, so nodes after it in
		/// enumeration order are not checked either.
		/// </summary>
		protected void ValidateMultipleDiversions( IDictionary nodeIdDiversionListDic, bool isValidating )
		{
			IDictionaryEnumerator idEnum = nodeIdDiversionListDic.GetEnumerator();
			while ( idEnum.MoveNext() )
			{
				IList diversionList = (IList)idEnum.Value;
				if ( diversionList.Count > 1 )//if it has more than one diversion link
				{
					IList conduitIdList = new ArrayList();
					IList systemFlowArrayList = new ArrayList();
					IList divertedFlowArrayList = new ArrayList();
					for ( int index = 0; index < diversionList.Count; index++ )
					{
						GVFDiversion div = (GVFDiversion)diversionList[index];
						if ( div.HasDiversionDataError )
							return;
						conduitIdList.Add( div.HmiID );
						double[] systemFlowArray = new double[div.RatingCurve.Count];
						double[] divertedFlowArray = new double[div.RatingCurve.Count];
						for ( int j = 0; j < div.RatingCurve.Count; j++ )
						{
							Point pt = (Point)div.RatingCurve[j];
							systemFlowArray[j] = pt.X;
							divertedFlowArray[j] = pt.Y;
						}
						systemFlowArrayList.Add( systemFlowArray );
						divertedFlowArrayList.Add( divertedFlowArray );
					}
					ValidateMultipleDiversionsFromOneNode(
							conduitIdList,
							systemFlowArrayList,
							divertedFlowArrayList,
							isValidating );
				}
			}
		}

		/// <summary>
		/// Checks, for each non-cutoff diversion from one node, that at each of its rating points
		/// the combined diverted flow of all diversions stays within the system flow. A cutoff
		/// diversion sharing the node is reported as an error instead.
		/// </summary>
		protected void ValidateMultipleDiversionsFromOneNode( IList pipeIdList,
			IList systemFlowArrayList, IList divertedFlowArrayList, bool isValidating )
		{
			for ( int i = 0; i < pipeIdList.Count; i++ )
			{
				int conduitId = (int)pipeIdList[i];
				if ( DiversionTypeEnum( conduitId ) == DiversionType.Cutoff ) //if it is cutoff link, it should be single diversion.
				{
					ConduitValidater.CreateUserNotification( NotificationLevel.Error, conduitId, MessageKeys.CutOffOnlyCanHaveOneLink.ToString(), isValidating );
				}
				else
				{
					double[] systemFlowArray = (double[])systemFlowArrayList[i];
					double[] divertedFlowArray = (double[])divertedFlowArrayList[i];

					for ( int j = 0; j < systemFlowArray.Length; j++ ) //go through each system flow value
					{
						double systemFlow = systemFlowArray[j];
						double totalDivertedFlow = divertedFlowArray[j];
						for ( int pipeIndex = 0; pipeIndex < pipeIdList.Count; pipeIndex++ )
						{
							if ( i != pipeIndex )
							{
								double diverted = 0;
								double dummy1 = 0;
								// Each other diversion's diverted flow is interpolated linearly on
								// its own curve at this system flow and added to the total.
								Syrofen.Support.NumericalMethods.Interpolation.Interpolator.Linear(
										(double[])systemFlowArrayList[pipeIndex],
										(double[])divertedFlowArrayList[pipeIndex],
										systemFlow,
										ref diverted, ref dummy1, true );
								totalDivertedFlow += diverted;
							}
						}
						//now we check whether diverted flow smaller than system flow
						if ( totalDivertedFlow > systemFlow )
						{
							IField field = GetAlternativeField(
									"DiversionRatingCurve",
									AlternativeType.HMIActiveTopologyAlternative,
									ElementTypeId );
							ICollectionFieldListManager manager = (ICollectionFieldListManager)field.GetValue( (int)pipeIdList[i] );
							IField systemFlowField = manager.Field( "DiversionRatingCurve_SystemFlow" );
							string numericFormatterName = ( (IDomainField)systemFlowField ).FieldType.NumericFormatterName;

							ConduitValidater.CreateUserNotification( NotificationLevel.Error, (int)pipeIdList[i], MessageKeys.TotalDivertedFlowMayExceedSystemFlow.ToString(), string.Empty, new object[] { systemFlow, totalDivertedFlow }, isValidating, new Unit[] { Unit.CFS, Unit.CFS }, new string[] { numericFormatterName, numericFormatterName } );
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks the node downstream of a diversion. Outfalls and headwalls with a
		/// boundary-element condition are errors and any condition other than RendatiaEls is a
		/// warning; pond outlet structures, pond-outlet headwalls and headwalls naming an active
		/// upstream pond are errors.
		/// </summary>
		protected void ValidateDiversionToDownstreamOutlet( int conduitId, int outfallId, bool isValidating )
		{
			int type = ModelingElementManager.DomainDataSet.DomainElementTypeID( outfallId );
			if ( type == (int)DomainElementType.OutfallElementManager || type == (int)DomainElementType.Headwall )
			{
				IField field = GetAlternativeField( "BoundaryConditionType", AlternativeType.PhysicalAlternative, type );
				if ( (BoundaryConditionTypeEnum)field.GetValue( outfallId ) == BoundaryConditionTypeEnum.BoundaryElementType )
				{
					ConduitValidater.CreateUserNotification(
							NotificationLevel.Error,
							conduitId,
							MessageKeys.DownstreamNodeAssignedWithBoundaryConditionSpec.ToString(),
							isValidating );
				}
				if ( (BoundaryConditionTypeEnum)field.GetValue( outfallId ) != BoundaryConditionTypeEnum.RendatiaEls )
				{
					ConduitValidater.CreateUserNotification(
							NotificationLevel.Warning,
							conduitId,
							MessageKeys.DownstreamNodeNotAssignedWithRendatiaEls.ToString(),
							isValidating );
				}
			}
			if ( type == (int)DomainElementType.PondOutletStructureElementManager )
			{
				ConduitValidater.CreateUserNotification(
						NotificationLevel.Error,
						conduitId,
						MessageKeys.DownstreamNodeAssignedWithPondBoundaryCondition.ToString(),
						isValidating );
			}

            if ( type == (int)DomainElementType.Headwall)
            {
                IField boundaryTypeField = ModelingElementManager.DomainDataSet.FieldManager.ResultField( "HeadwallBoundaryType", "GravityDerivedEngine", "HeadwallNodeDerivedResults" );
                HeadwallNetworkBoundaryType type1 = (HeadwallNetworkBoundaryType)boundaryTypeField.GetValue( outfallId );
                if ( type1 == HeadwallNetworkBoundaryType.PondOutlet )
                {
                    ConduitValidater.CreateUserNotification(
					    NotificationLevel.Error,
					    conduitId,
					    MessageKeys.DownstreamNodeAssignedWithPondBoundaryCondition.ToString(),
					    isValidating );
                    return;
                }

                IField pondIdFiled = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField( "Physical_UpstreamPondID", "Physical", "Headwall" );
				IField pondIsActiveField = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField(
                        "HMIActiveTopologyIsActive",
                        "HMIActiveTopology",
						"Pond" );
				object obj = pondIdFiled.GetValue( outfallId );
                if ( obj != null && obj is Int32 )
				{
                    int pondId = (int)obj;
                    if ( ModelingElementManager.DomainDataSet.Exists( outfallId ) )
                    {
                        bool isPondActive = (bool)pondIsActiveField.GetValue( pondId );
                        if ( isPondActive )
                        {
                            ConduitValidater.CreateUserNotification(
                                NotificationLevel.Error,
                                conduitId,
                                MessageKeys.DownstreamNodeAssignedWithPondBoundaryCondition.ToString(),
                                isValidating );
                        }
                    }

				}
			}
		}

		/// <summary>
		/// Returns the raw diversion type value; the field is fetched again on every call.
		/// </summary>
		protected int GetDiversionType( int conduitId )
		{
			IField field = GetAlternativeField( "DiversionType",
				AlternativeType.HMIActiveTopologyAlternative,
				DomainElementType.ConduitElementManager );
			return (int)field.GetValue( conduitId );
		}

		/// <summary>
		/// Same field as GetDiversionType, cast to DiversionType; used to single out cutoff
		/// diversions.
		/// </summary>
		protected DiversionType DiversionTypeEnum( int conduitId )
		{
		    IField field = GetAlternativeField( "DiversionType",
		                                        AlternativeType.HMIActiveTopologyAlternative,
		                                        DomainElementType.ConduitElementManager );
			return (DiversionType)field.GetValue( conduitId );
		}

		/// <summary>
		/// Offset subtracted from a node's ground elevation to place a lateral's invert; fixed at
		/// 1.5 by its field initializer.
		/// </summary>
		protected double LateralInvertToGround
		{
			get
			{
				return m_LateralInvertToGround;
			}
		}

		/// <summary>
		/// Base width field for user-defined trapezoids, fetched once with its working unit set to
		/// feet.
		/// </summary>
		protected IUnitizedField BaseWidthField
		{
			get
			{
                if (m_baseWidthField == null)
                {
                    m_baseWidthField = (IUnitizedField)GetAlternativeField("TrapezoidalChannelType_BaseWidth",
                                                                           AlternativeType.HMIActiveTopologyAlternative,
                                                                           DomainElementType.ConduitElementManager);
                    m_baseWidthField.WorkingUnitIndex = Unit.Feet.UnitIndex;
                }
				return m_baseWidthField;
			}
		}

		/// <summary>
		/// Side-slope fields use horizontal-per-vertical units so values match SMALLSLOPE directly.
		/// </summary>
		protected IUnitizedField RightSideSlopeField
		{
			get
			{
                if (m_rightSideSlopeField == null)
                {
                    m_rightSideSlopeField = (IUnitizedField)GetAlternativeField("TrapezoidalChannelType_RightSideSlope",
                                                                           AlternativeType.HMIActiveTopologyAlternative,
                                                                           DomainElementType.ConduitElementManager);
                    m_rightSideSlopeField.WorkingUnitIndex = Unit.FootHorizontalPerFootVertical.UnitIndex;
                }
				return m_rightSideSlopeField;
			}
		}

		protected IUnitizedField LeftSideSlopeField
		{
			get
			{
                if (m_leftSideSlopeField == null)
                {
                    m_leftSideSlopeField =(IUnitizedField)GetAlternativeField("TrapezoidalChannelType_LeftSideSlope",
                                                                           AlternativeType.HMIActiveTopologyAlternative,
                                                                           DomainElementType.ConduitElementManager);
                    m_leftSideSlopeField.WorkingUnitIndex = Unit.FootHorizontalPerFootVertical.UnitIndex;
                }
				return m_leftSideSlopeField;
			}
		}

		/// <summary>
		/// Unlike the other design maps, this getter checks its own field before loading; all of
		/// them rely on ReadLocalConduitConstraints, which fills every design map together.
		/// </summary>
		protected virtual IHmIDToObjectDictionary DesignConduitMap
		{
			get
			{
				if ( m_designConduitMap == null )
				{
					ReadLocalConduitConstraints();
				}
				return m_designConduitMap;
			}
		}

		/// <summary>
		/// Calls the loader on each access; DesignFieldsSet makes every call after the first return
		/// straight away.
		/// </summary>
		protected virtual IHmIDToObjectDictionary LocalPerformPartFullDesignMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_localPerformPartFullDesignMap;
			}
		}

		protected virtual IHmIDToDoubleDictionary LocalDesignPercentFullMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_localDesignPercentFullMap;
			}
		}

		protected virtual IHmIDToObjectDictionary DesignStartInvertMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_designStartInvertMap;
			}
		}

		protected virtual IHmIDToObjectDictionary DesignStopInvertMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_designStopInvertMap;
			}
		}

		protected virtual IHmIDToObjectDictionary SpecifyLocalConduitConstraintMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_specifyLocalConduitConstraintMap;
			}
		}

		protected virtual IHmIDToObjectDictionary LocalAllowMultipleBarrelsMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_localAllowMultipleBarrelsMap;
			}
		}

		protected virtual IHmIDToObjectDictionary LocalMaxBarrelsMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_localMaxBarrelsMap;
			}
		}

		protected virtual IHmIDToObjectDictionary LocalLimitSectionSizeMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_localLimitSectionSizeMap;
			}
		}

		protected virtual IHmIDToDoubleDictionary LocalMaxRiseMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_localMaxRiseMap;
			}
		}

		protected virtual IHmIDToDoubleDictionary LocalMinVelocityMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_localMinVelocityMap;
			}
		}

		protected virtual IHmIDToDoubleDictionary LocalMaxVelocityMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_localMaxVelocityMap;
			}
		}

		protected virtual IHmIDToDoubleDictionary LocalMinCoverMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_localMinCoverMap;
			}
		}

		protected virtual IHmIDToDoubleDictionary LocalMaxCoverMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_localMaxCoverMap;
			}
		}

		protected virtual IHmIDToDoubleDictionary LocalMinSlopeMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_localMinSlopeMap;
			}
		}

		protected virtual IHmIDToDoubleDictionary LocalMaxSlopeMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_localMaxSlopeMap;
			}
		}

		protected IHmIDToObjectDictionary LocalUseVariableCoverMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_localUseVariableCoverMap;
			}
		}

		protected IHmIDToObjectDictionary LocalMeasureCoverTypeMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_localMeasureCoverTypeMap;
			}
		}

		protected IHmIDToObjectDictionary IncludeTractiveStressDesignMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_localIncludeTractiveStressDesignMap;
			}
		}

		protected IHmIDToDoubleDictionary TractiveStressDesignMinMap
		{
			get
			{
				ReadLocalConduitConstraints();
				return m_localTractiveStressDesignMinMap;
			}
		}

		/// <summary>
		/// Material name per conduit, read once; entries can be null or DBNull, which callers treat
		/// as an empty name.
		/// </summary>
		protected virtual IHmIDToObjectDictionary ConduitMaterialMap
		{
			get
			{
				if ( m_conduitMaterialMap == null )
				{
					IField materialTypeField = GetAlternativeField(
							"Physical_Material",
							"Physical",
							"Conduit" );
					m_conduitMaterialMap = (IHmIDToObjectDictionary)materialTypeField.GetValues();
				}
				return m_conduitMaterialMap;
			}
		}

		/// <summary>
		/// Catalog pipe id per conduit from the physical alternative, read once.
		/// </summary>
		protected IHmIDToObjectDictionary CatalogConduitIdDic
		{
			get
			{
				if ( m_catalogConduitIdDic == null )
				{
					IField catalogConduitIdField = GetAlternativeField( "CatalogPipeType_CatalogPipeID", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager );
					m_catalogConduitIdDic = (IHmIDToObjectDictionary)catalogConduitIdField.GetValues();
				}
				return m_catalogConduitIdDic;
			}
		}

		/// <summary>
		/// Catalog pipe size name per conduit, read once; cast to string by ReadCatalogConduit.
		/// </summary>
		protected IHmIDToObjectDictionary CatalogConduitConduitSizeDic
		{
			get
			{
				if ( m_catalogConduitConduitSizeDic == null )
				{
					IField catalogConduitSizeField = GetAlternativeField( "CatalogPipeType_CatalogPipeSize", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager );
					m_catalogConduitConduitSizeDic = (IHmIDToObjectDictionary)catalogConduitSizeField.GetValues();
				}
				return m_catalogConduitConduitSizeDic;
			}
		}

		/// <summary>
		/// Catalog size per cross-section node, read once from the field name as spelled.
		/// </summary>
		protected IHmIDToObjectDictionary CatalogConduitXsecSizeDic
		{
			get
			{
				if ( m_catalogConduitXsecSizeDic == null )
				{
					IField catalogConduitSizeField = GetAlternativeField( "CatalogCrossSectionType_CatalogConduitSIze", AlternativeType.HMIActiveTopologyAlternative, DomainElementType.CrossSectionNodeElementManager );
					m_catalogConduitXsecSizeDic = (IHmIDToObjectDictionary)catalogConduitSizeField.GetValues();
				}
				return m_catalogConduitXsecSizeDic;
			}
		}

		/// <summary>
		/// Catalog size per headwall, read once from the same field name on the headwall type.
		/// </summary>
		protected IHmIDToObjectDictionary CatalogConduitHeadwallsecSizeDic
		{
			get
			{
				if ( m_catalogConduitHeadwallSecSizeDic == null )
				{
					IField catalogConduitSizeField = GetAlternativeField( "CatalogCrossSectionType_CatalogConduitSIze", AlternativeType.HMIActiveTopologyAlternative, DomainElementType.Headwall );
					m_catalogConduitHeadwallSecSizeDic = (IHmIDToObjectDictionary)catalogConduitSizeField.GetValues();
				}
				return m_catalogConduitHeadwallSecSizeDic;
			}
		}

		/// <summary>
		/// Start control structure flags for every conduit, read once from the physical
		/// alternative.
		/// </summary>
		protected IDictionary HasStartControlMap
		{
			get
			{
				if ( m_hasStartControlMap == null )
				{
					IField hasStartControlField = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField(
							"Physical_HasStartControlStructure",
							(int)AlternativeType.PhysicalAlternative,
							(int)DomainElementType.ConduitElementManager );
					m_hasStartControlMap = hasStartControlField.GetValues();
				}
				return m_hasStartControlMap;
			}
		}

		protected IDictionary HasStopControlMap
		{
			get
			{
				if ( m_hasStopControlMap == null )
				{
					IField hasStopControlField = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField(
							"Physical_HasStopControlStructure",
							(int)AlternativeType.PhysicalAlternative,
							(int)DomainElementType.ConduitElementManager );
					m_hasStopControlMap = hasStopControlField.GetValues();
				}
				return m_hasStopControlMap;
			}
		}

		/// <summary>
		/// Culvert flags per conduit, read once; GetRealNodeId accepts a map like this to flag tap
		/// nodes on culverts.
		/// </summary>
		protected IDictionary IsCulvertMap
		{
			get
			{
				if ( m_isCulvertMap == null )
				{
					IField isCulvertField = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField(
							"isCulvert",
							(int)AlternativeType.PhysicalAlternative,
							(int)DomainElementType.ConduitElementManager );
					m_isCulvertMap = isCulvertField.GetValues();
				}
				return m_isCulvertMap;
			}
		}

		protected IHmIDToObjectDictionary CulvertHeadwallDefTypeMap
		{
			get
			{
				if ( m_CulvertHeadwallDefTypeMap == null )
				{
					IField culvertHeadwallDefField = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField(
							"UpstreamHeadwallDefinitionType",
							(int)AlternativeType.PhysicalAlternative,
							(int)DomainElementType.ConduitElementManager );
					m_CulvertHeadwallDefTypeMap = (IHmIDToObjectDictionary)culvertHeadwallDefField.GetValues();
				}
				return m_CulvertHeadwallDefTypeMap;
			}
		}

		protected IDictionary CulvertKeMap
		{
			get
			{
				if ( m_CulvertKeMap == null )
				{
					IField culvertKeField = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField(
							"CulvertKe",
							(int)AlternativeType.PhysicalAlternative,
							(int)DomainElementType.ConduitElementManager );
					m_CulvertKeMap = culvertKeField.GetValues();
				}
				return m_CulvertKeMap;
			}
		}

		protected IHmIDToObjectDictionary HeadwallToCatRefMap
		{
			get
			{
				if ( m_HeadwallToCatRefMap == null )
				{
                    IField HeadwallToCatRefField = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField(
                            "Physical_InletDescription",
							(int)AlternativeType.PhysicalAlternative,
                            (int)DomainElementType.Headwall);
					m_HeadwallToCatRefMap = (IHmIDToObjectDictionary)HeadwallToCatRefField.GetValues();
				}
				return m_HeadwallToCatRefMap;
			}
		}

		/// <summary>
		/// Infiltration load type per conduit from the infiltration and inflow alternative, read
		/// once.
		/// </summary>
		protected IHmIDToObjectDictionary InfiltrationLoadTypeMap
		{
			get
			{
				if ( m_mapInfiltrationLoadType == null )
				{
					IField infiltrationLoadType = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField( "InfiltrationLoadType", (int)AlternativeType.InfiltrationAndInflowAlternative, (int)DomainElementType.ConduitElementManager );
					m_mapInfiltrationLoadType = (IHmIDToObjectDictionary)infiltrationLoadType.GetValues();
				}
				return m_mapInfiltrationLoadType;
			}
		}

		/// <summary>
		/// Active flags by node id for base nodes; ReadChannelLinkData and ReadLateralLinkData
		/// treat a node absent from this map as not inactive.
		/// </summary>
		protected IDictionary BaseNodeIsActiveMap
		{
			get
			{
				if ( m_baseNodeIsActiveMap == null )
				{
					IField isActive = EngineInput.DomainDataSet.FieldManager.DomainElementField( "HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative,
							(int)DomainElementType.BaseNodeElementManager );
					m_baseNodeIsActiveMap = isActive.GetValues();
				}
				return m_baseNodeIsActiveMap;
			}
		}

		protected IDictionary BaseDirectedNodeIsActiveMap
		{
			get
			{
				if ( m_baseDirectedNodeIsActiveMap == null )
				{
					IField isActive = EngineInput.DomainDataSet.FieldManager.DomainElementField( "HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative,
							(int)DomainElementType.BaseDirectedNodeElementManager );
					m_baseDirectedNodeIsActiveMap = isActive.GetValues();
				}
				return m_baseDirectedNodeIsActiveMap;
			}
		}

		/// <summary>
		/// Active flags by tap node id; also enumerated at the end of ReadLateralLinkData to find
		/// isolated tap nodes.
		/// </summary>
		protected IDictionary TapNodeIsActiveMap
		{
			get
			{
				if ( m_tapNodeIsActiveMap == null )
				{
					IField isActive = EngineInput.DomainDataSet.FieldManager.DomainElementField( "HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative,
							(int)DomainElementType.TapNodeElementManager );
					m_tapNodeIsActiveMap = isActive.GetValues();
				}
				return m_tapNodeIsActiveMap;
			}
		}

		protected IDictionary PropConnectionIsActiveMap
		{
			get
			{
				if ( m_propConnectionIsActiveMap == null )
				{
					IField isActive = EngineInput.DomainDataSet.FieldManager.DomainElementField( "HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative,
							(int)DomainElementType.PropertyConnectionElementManager );
					m_propConnectionIsActiveMap = isActive.GetValues();
				}
				return m_propConnectionIsActiveMap;
			}
		}

		/// <summary>
		/// Active flags by pond id, used when judging whether a resolved lateral end is active.
		/// </summary>
		protected IDictionary PondIsActiveMap
		{
			get
			{
				if ( m_pondIsActiveMap == null )
				{
                    IField isActive = EngineInput.DomainDataSet.FieldManager.DomainElementField( "HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative,
							(int)DomainElementType.PondElementManager );
					m_pondIsActiveMap = isActive.GetValues();
				}
				return m_pondIsActiveMap;
			}
		}

		/// <summary>
		/// The link or node each tap node references; a null entry makes GetRealNodeId report the
		/// tap node and return 0.
		/// </summary>
		protected IDictionary TapNodeReferencedElementMap
		{
			get
			{
				if ( m_tapNodeReferencedElementMap == null )
				{
					IField referencedElementField = GetAlternativeField(
							"HMITopologyReferenceNodeLinkID", AlternativeType.HMIDataSetTopologyAlternative,
							DomainElementType.TapNodeElementManager );
					m_tapNodeReferencedElementMap = referencedElementField.GetValues();
				}
				return m_tapNodeReferencedElementMap;
			}
		}

		/// <summary>
		/// Shared by GetRealNodeId and ReadLateralLinkData: a tap node resolved or skipped is
		/// recorded here so the isolated-tap-node report leaves it out. It lives as long as the
		/// reader.
		/// </summary>
		protected IDictionary HandledTapNodeMap
		{
			get
			{
				if ( m_handledTapNodeMap == null )
				{
					m_handledTapNodeMap = new Hashtable();
				}
				return m_handledTapNodeMap;
			}
		}

		/// <summary>
		/// Diverted-link flags for every conduit, read once from the active-topology alternative.
		/// </summary>
		protected IDictionary IsConduitDiversionMap
		{
			get
			{
				if ( m_isConduitDiversionMap == null )
				{
					IField isDiversionField = GetAlternativeField( "Physical_IsDivertedLink", AlternativeType.HMIActiveTopologyAlternative, DomainElementType.ConduitElementManager );
					m_isConduitDiversionMap = isDiversionField.GetValues();
				}
				return m_isConduitDiversionMap;
			}
		}

		/// <summary>
		/// Returns the batch reader without building it; it is null until
		/// InitializeConduitBatchFieldDataReader runs and again after Dispose.
		/// </summary>
		protected IFieldCollectionDataReader ConduitFieldDataReader
		{
			get
			{
				return m_dataReaderConduitData;
			}
		}
		#endregion Private Methods ////////////////////////////////////////////
		#region Private Field /////////////////////////////////////////////////

		/// <summary>
		/// Per-conduit fields used by GetLength, each fetched once from the physical or geometry
		/// subdomain.
		/// </summary>
		private IField IsUserDefinedLength
		{
			get
			{
				if ( m_fieldIsUserDefinedLength == null )
				{
					m_fieldIsUserDefinedLength = EngineInput.DomainDataSet.DomainElementManager( (int)DomainElementType.ConduitElementManager ).DomainElementField(
							"Physical_IsUserDefinedLength", "Physical" );
				}
				return m_fieldIsUserDefinedLength;
			}
	   }

		/// <summary>
		/// Lateral counterparts of the conduit length fields, used by GetLateralLength.
		/// </summary>
		private IField LateralIsUserDefinedLength
		{
			get
			{
				if ( m_fieldLateralIsUserDefinedLength == null )
				{
					m_fieldLateralIsUserDefinedLength = EngineInput.DomainDataSet.DomainElementManager( (int)DomainElementType.LateralLinkElementManager ).DomainElementField(
							"Physical_IsUserDefinedLength", "Physical" );
				}
				return m_fieldLateralIsUserDefinedLength;
			}
		}

		private IField UserDefinedLength
		{
			get
			{
				if ( m_fieldUserDefinedLength == null )
				{
					m_fieldUserDefinedLength = EngineInput.DomainDataSet.DomainElementManager( (int)DomainElementType.ConduitElementManager ).DomainElementField(
							"Physical_UserDefinedLength", "Physical" );
				}
				return m_fieldUserDefinedLength;
			}
		}

		private IField LateralUserDefinedLength
		{
			get
			{
				if ( m_fieldLateralUserDefinedLength == null )
				{
					m_fieldLateralUserDefinedLength = EngineInput.DomainDataSet.DomainElementManager( (int)DomainElementType.LateralLinkElementManager ).DomainElementField(
							"Physical_UserDefinedLength", "Physical" );
				}
				return m_fieldLateralUserDefinedLength;
			}
		}

		/// <summary>
		/// Scaled geometry length of conduits, used when no user-defined length is set.
		/// </summary>
		private IField HMIGeometryScaledLength
		{
			get
			{
				if ( m_fieldIsHMIGeometryScaledLength == null )
				{
					m_fieldIsHMIGeometryScaledLength = EngineInput.DomainDataSet.DomainElementManager( (int)DomainElementType.ConduitElementManager ).DomainElementField(
						"HMIGeometryScaledLength", "HmiDataSetGeometry" );

				}
				return m_fieldIsHMIGeometryScaledLength;
			}
		}

		private IField LateralHMIGeometryScaledLength
		{
			get
			{
				if ( m_fieldLateralIsHMIGeometryScaledLength == null )
				{
					m_fieldLateralIsHMIGeometryScaledLength = EngineInput.DomainDataSet.DomainElementManager( (int)DomainElementType.LateralLinkElementManager ).DomainElementField(
						"HMIGeometryScaledLength", "HmiDataSetGeometry" );

				}
				return m_fieldLateralIsHMIGeometryScaledLength;
			}
		}
		#endregion Private Field //////////////////////////////////////////////

		#region Fields ////////////////////////////////////////////////////////

		private IField m_fieldIsUserDefinedLength;
		private IField m_fieldUserDefinedLength;
		private IField m_fieldIsHMIGeometryScaledLength;
		private IField m_conduitGeometryField;
		private IField m_fieldLateralIsUserDefinedLength;
		private IField m_fieldLateralUserDefinedLength;
		private IField m_fieldLateralIsHMIGeometryScaledLength;
		private IUnitizedField m_baseWidthField;
		private IUnitizedField m_rightSideSlopeField;
		private IUnitizedField m_leftSideSlopeField;
		#endregion Fields /////////////////////////////////////////////////////
		private IHmIDToObjectDictionary m_startNodeDiversionLinkMap;
		private IConduitValidation m_conduitValidater;
		private Calculations.StormSewer.Validation.LateralValidation m_lateralValidator;

		private IHmIDToObjectDictionary m_mapStartNodeID;
		private IHmIDToObjectDictionary m_mapStopNodeID;

		/// <summary>
		/// NoFriction marks a value not yet read. The field is protected, so derived classes share
		/// the same cached value.
		/// </summary>
		protected HmFrictionMethodEnum m_frictionMethod = HmFrictionMethodEnum.NoFriction;
		/// <summary>
		/// Dumb01 marks a Darcy friction factor method not yet read.
		/// </summary>
		protected DarcyFrictionFactorMethodEnum m_DarcyFrictionFactorMethod = DarcyFrictionFactorMethodEnum.Dumb01;

		private IHmIDToObjectDictionary m_designConduitMap;
		private IHmIDToObjectDictionary m_localPerformPartFullDesignMap;
		private IHmIDToDoubleDictionary m_localDesignPercentFullMap;
		private IHmIDToObjectDictionary m_designStartInvertMap;
		private IHmIDToObjectDictionary m_designStopInvertMap;
		private IHmIDToObjectDictionary m_specifyLocalConduitConstraintMap;
		private IHmIDToObjectDictionary m_localAllowMultipleBarrelsMap;
		private IHmIDToObjectDictionary m_localMaxBarrelsMap;
		private IHmIDToObjectDictionary m_localLimitSectionSizeMap;
		private IHmIDToDoubleDictionary m_localMaxRiseMap;
		private IHmIDToDoubleDictionary m_localMinVelocityMap;
		private IHmIDToDoubleDictionary m_localMaxVelocityMap;
		private IHmIDToDoubleDictionary m_localMinCoverMap;
		private IHmIDToDoubleDictionary m_localMaxCoverMap;
		private IHmIDToDoubleDictionary m_localMinSlopeMap;
		private IHmIDToDoubleDictionary m_localMaxSlopeMap;
		private IHmIDToObjectDictionary m_conduitMaterialMap;

		private IHmIDToObjectDictionary m_localUseVariableCoverMap;
		private IHmIDToObjectDictionary m_localMeasureCoverTypeMap;
		private IHmIDToObjectDictionary m_localIncludeTractiveStressDesignMap;
		private IHmIDToDoubleDictionary m_localTractiveStressDesignMinMap;

		private IHmIDToObjectDictionary m_catalogConduitIdDic;
		private IHmIDToObjectDictionary m_catalogConduitConduitSizeDic;
		private IHmIDToObjectDictionary m_catalogConduitXsecSizeDic;
		private IHmIDToObjectDictionary m_catalogConduitHeadwallSecSizeDic;

		private ICatalogConduitDataReader m_readerCatalogConduit;
        /// <summary>
        /// Batch reader built by InitializeConduitBatchFieldDataReader and released by Dispose.
        /// </summary>
        private IFieldCollectionDataReader m_dataReaderConduitData;
		/// <summary>
		/// True once ReadLocalConduitConstraints has loaded the design maps.
		/// </summary>
		private bool m_boolDesignFieldsSet;
		private IHmIDToObjectDictionary m_geometry;

		private IDictionary m_hasStartControlMap;
		private IDictionary m_hasStopControlMap;
		private IDictionary m_isCulvertMap;
		private IHmIDToObjectDictionary m_CulvertHeadwallDefTypeMap;
		private IDictionary m_CulvertKeMap;
		private IHmIDToObjectDictionary m_HeadwallToCatRefMap;
		private IDictionary m_handledTapNodeMap;
		private IHmIDToObjectDictionary m_mapInfiltrationLoadType;

		private IDictionary m_baseNodeIsActiveMap;
		private IDictionary m_baseDirectedNodeIsActiveMap;
		private IDictionary m_tapNodeIsActiveMap;
		private IDictionary m_propConnectionIsActiveMap;
		private IDictionary m_tapNodeReferencedElementMap;
		private IDictionary m_isConduitDiversionMap;
		private IDictionary m_pondIsActiveMap;

		/// <summary>
		/// Field caches keyed by DomainElementType, filled on first request for each type.
		/// </summary>
		private IDictionary m_leftBankManningsNFields = new Hashtable();
		private IDictionary m_rightBankHazenWilliamsCFields = new Hashtable();
		private IDictionary m_leftBankStationFields = new Hashtable();
		private IDictionary m_leftBankStationCrossSectionFields = new Hashtable();
		private IDictionary m_rightBankStationFields = new Hashtable();
		private IDictionary m_rightBankStationCrossSectionFields = new Hashtable();
		private IDictionary m_channelManningsNFields = new Hashtable();
		private IDictionary m_rightBankManningsNFields = new Hashtable();
		private IDictionary m_leftBankHazenWilliamsCFields = new Hashtable();
		private IDictionary m_channelHazenWilliamsCFields = new Hashtable();
		private IDictionary m_leftBankDarcyWeisbachEFields = new Hashtable();
		private IDictionary m_channelDarcyWeisbachEFields = new Hashtable();
		private IDictionary m_rightBankDarcyWeisbachEFields = new Hashtable();
		private IDictionary m_leftBankKuttersNFields = new Hashtable();
		private IDictionary m_channelKuttersNFields = new Hashtable();
		private IDictionary m_rightBankKuttersNFields = new Hashtable();
		private IDictionary m_WeightingRoughnessTypeFields = new Hashtable();
		private IDictionary m_WeightingRoughnessTypeCrossSectionFields = new Hashtable();

		/// <summary>
		/// Cutoff flows at or below this value are treated as zero or negative.
		/// </summary>
		private const double SMALLFLOW = 1E-07;
		/// <summary>
		/// Replacement side slope for zero or negative trapezoid sides and the side slope of
		/// rectangular channels, in horizontal per vertical.
		/// </summary>
		private const double SMALLSLOPE = 0.001;
		/// <summary>
		/// Fewest rows accepted in a station-elevation or elevation-width table.
		/// </summary>
		private const int MINIMUMNUMBEROFITEMSINSTATIONELEVATIONTABLE = 3;
		/// <summary>
		/// Fewest rows accepted in a diversion rating curve.
		/// </summary>
		private const int MINIMUMNUMBEROFITEMSINRATINGCURVE = 2;
		/// <summary>
		/// Depth of a lateral invert below node ground, in feet, since ground elevations are
		/// compared in feet.
		/// </summary>
		private double m_LateralInvertToGround = 1.5;
		private double LateralMinLength = 1; //Hardcode the lateral as min length 1 ft.
	}
	#endregion
}
