/*
 * Turns the active scenario's conduit, pressure pipe, channel and lateral records into GVFConduit
 * and GVFDiversion objects for the GVF solver, posting user notifications for bad or unsupported
 * input as it goes. CreateConduitDataList is the entry point: it bulk-reads field maps, visits
 * each conduit id once to build its section, inverts, length, roughness, constraints and culvert
 * data, then appends pressure pipes, channel links and lateral links to the same list.
 * ReadConduitPhysicalData stores the invert and topology maps in fields, and
 * ValidateConduitAdverseSlopes and GetConduitInvertAtNode read those fields, so both depend on
 * CreateConduitDataList having run first. Lazy properties keep fields, the validator and the
 * conduit map for the life of the reader, and the friction method is resolved once and then
 * reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.Melrevik;
using Syrofen.Calculations.Melrevik.Validation;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Calculations.StormDerivedEngine;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.StormSewer.Validation;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using WeightingRoughnessMethod = Syrofen.Domain.ModelingObjects.Enumerations.WeightingRoughnessMethod;

namespace Syrofen.Calculations.Melrevik
{
	public class MelrevikConduitDataReader : ConduitDataReader
	{
		#region Instance Variables
		/// <summary>
		/// These three field handles are filled on first use by the private properties at the end
		/// of the class and are read only by GetLength; they come straight from the conduit element
		/// manager, not from the bulk maps that CreateConduitDataList reads.
		/// </summary>
		private IField m_fieldIsUserDefinedLength;
		private IField m_fieldUserDefinedLength;
		private IField m_fieldIsHMIGeometryScaledLength;

		/// <summary>
		/// Filled on first read of ConduitElementManager and passed to the validator when
		/// ConduitValidater builds it.
		/// </summary>
		private IDomainElementManager m_conduitManager;

		//conduit invert
		private IDictionary m_setInvertToUpstreamMap;
		/// <summary>
		/// These four invert maps are filled only by ReadConduitPhysicalData.
		/// ValidateConduitAdverseSlopes returns early while any of them is null, and
		/// GetConduitInvertAtNode reads them without a null check, so CreateConduitDataList must
		/// run before either.
		/// </summary>
		private IDictionary m_upstreamInvertMap;
		private IDictionary m_setInvertToDownstreamMap;
		private IDictionary m_downstreamInvertMap;
		/// <summary>
		/// Start and stop node ids keyed by conduit id. ReadConduitPhysicalData sets both and
		/// overwrites any earlier value; before that, whichever of StartNodeIDMap or StopNodeIDMap
		/// is read first loads the pair from one topology read.
		/// </summary>
		private IHmIDToObjectDictionary m_startNodeIdMap;
		private IHmIDToObjectDictionary m_stopNodeIdMap;
		/// <summary>
		/// Built on the first read of ConduitValidater and reused for every later notification.
		/// </summary>
		private IConduitValidation m_conduitValidation;

		/// <summary>
		/// Holds every conduit that reaches the solver list, keyed by HmiID. Nothing in this class
		/// clears it.
		/// </summary>
		private IDictionary<int, GVFConduit> m_conduitMap;

		/// <summary>
		/// Lower bound for side slopes, which must stay above zero: a rectangular channel uses it
		/// for both sides, and a trapezoid side slope below 1e-13 is replaced by it.
		/// </summary>
		private const double SMALLSLOPE = 0.001;
		/// <summary>
		/// Row minimums passed to ValidateNumberOfItemsInTable: a station-elevation table with
		/// fewer than three rows, or a diversion rating curve with fewer than two, draws a warning.
		/// </summary>
		private int MinimumNumberOfItemsInStationElevationTable = 3;
		private int MinimumNumberOfItemsInRatingCurve = 2;
		#endregion

		#region Constructors
		/// <summary>
		/// Passes both readers to the base. This class keeps no state of its own at construction;
		/// its maps and caches stay empty until the methods and properties that need them run.
		/// </summary>
		public MelrevikConduitDataReader(MelrevikEngineDataReader engineDataReader, INumericalEngineInput engineInput): base(engineDataReader, engineInput, 3)
		{

		}
		#endregion

		#region Methods
		/// <summary>
		/// Builds the solver link lists and returns them as a two-item array: index 0 holds the
		/// GVFConduit list and index 1 the GVFDiversion list. isValidating is passed to every
		/// notification call. Each kept conduit is added to ConduitMap with Dictionary.Add, which
		/// throws on an existing key, so a second call on the same instance throws when it reaches
		/// a conduit id already added.
		/// </summary>
		public object[] CreateConduitDataList(bool isValidating)
		{
			// Localized end labels, passed to the node-invert comparisons in the conveyance branch
			// further down.
			String sStationStart = TextManager.Current[StringTable.Start];
			String sStationStop = TextManager.Current[StringTable.Stop];

			// conduitList collects conduits, then pressure pipes, then whatever the base channel
			// and lateral readers append. diversionLinkList collects only diversions.
			ArrayList conduitList = new ArrayList();
			ArrayList diversionLinkList = new ArrayList();

			// Labels for all conduits are read in one call; a conduit without a label ends up with
			// a null Label.
			IField label = EngineInput.DomainDataSet.FieldManager.ModelingElementField(ModelingElementFieldEnum.Label, ModelingElementType.DomainElement, (int)DomainElementType.ConduitElementManager);
			IDictionary labelMap = label.GetValues();

			IHmIDToDoubleDictionary pipeRoughnessMap;
			IFrictionMethod frictionMethod;
			// Fills the single-roughness map used further down and the friction method object that
			// every section built here is given.
			ReadRoughnessData(out pipeRoughnessMap, out frictionMethod, DomainElementType.ConduitElementManager);

			IDictionary setInvertToUpstreamMap, upstreamInvertMap, setInvertToDownstreamMap, downstreamInvertMap, isUserDefinedLengthMap, userDefinedLengthMap, 
				conduitRiseMap, conduitSpanMap, conduitDiameterMap, numberOfBarrelsMap,
				conduitShapeMap, roughnessTypeMap, scaledLengthMap, startNodeIdMap, stopNodeIdMap;

			// Besides filling these locals, this call stores the invert and topology maps in
			// fields for ValidateConduitAdverseSlopes and GetConduitInvertAtNode.
			ReadConduitPhysicalData(out setInvertToUpstreamMap, out upstreamInvertMap, out setInvertToDownstreamMap, out downstreamInvertMap, 
				out isUserDefinedLengthMap, out userDefinedLengthMap, 
				out conduitRiseMap, out conduitSpanMap, out conduitDiameterMap, out numberOfBarrelsMap,
				out conduitShapeMap, out roughnessTypeMap, out scaledLengthMap, out startNodeIdMap, out stopNodeIdMap);

			// The diversion flag, bend angle, conduit type and thickness are each read once into
			// an id-keyed map, so the loop below looks values up instead of reading fields per
			// element.
			IField isDivertedLinkField = GetAlternativeField(StormCADPhysicalFieldEnum.Physical_IsDivertedLink, AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
			IDictionary isDivertedLinkMap = isDivertedLinkField.GetValues();

			IField hasUserDefinedBendAngleField = GetAlternativeField(StormCADPhysicalFieldEnum.Physical_HasUserDefinedBendAngle, AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
			IDictionary hasUserDefinedBendAngleMap = hasUserDefinedBendAngleField.GetValues();

			IField userDefinedBendAngleField = GetAlternativeField(StormCADPhysicalFieldEnum.Physical_UserDefinedBendAngle, AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
			IDictionary userDefinedBendAngleMap = userDefinedBendAngleField.GetValues();

			IField conduitTypeField = GetAlternativeField(ConduitFieldEnum.ConduitType, AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
			IDictionary conduitTypeMap = conduitTypeField.GetValues();

			IField conduitThicknessField = EngineInput.DomainDataSet.FieldManager.DomainElementField(ConduitFieldEnum.ConduitThickness, (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager);
			IDictionary conduitThicknessMap = conduitThicknessField.GetValues();

			// Visits each conduit id once. Several checks below use continue to drop a conduit,
			// and one uses break, which ends the whole loop.
			HmIDCollection conduitIdList = EngineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.ConduitElementManager);
			for (int i=0; i<conduitIdList.Count; i++)
			{
				// Ids come from GetElementIDs for the conduit element type of the active scenario.
				int conduitId = conduitIdList[i];

				//user notification for start node no assigned
				int startId = 0;
				int startNodeId = 0;
				// A missing start value leaves startId at 0. That posts the not-set notice here
				// and drops the conduit at the startId/stopId check below.
				if (startNodeIdMap[conduitId] != null)
				{
					startId = (int)startNodeIdMap[conduitId];
					// The id returned by GetRealNodeId is what gvfLink.StartNodeID gets later. The
					// raw startId is still used for node type checks, activity flags and the
					// GetNodeInvert lookup.
					startNodeId = GetRealNodeId(startId, true, isValidating, startNodeIdMap, stopNodeIdMap, null, null);

					// An end that is listed as inactive in either the base node map or the
					// directed node map gets the same notice as a missing end. An end absent from
					// both maps passes.
					if ((BaseNodeIsActiveMap.Contains(startId)
						&& !((bool)BaseNodeIsActiveMap[startId]))
						|| (BaseDirectedNodeIsActiveMap.Contains(startId)
						&& !((bool)BaseDirectedNodeIsActiveMap[startId])))
					{
						((MelrevikConduitValidation)ConduitValidater).CreateLinkEndNodeNotSetUserNotification(conduitId, TextManager.Current[StringTable.Start], isValidating);
					}
				}
				else
				{
					((MelrevikConduitValidation)ConduitValidater).CreateLinkEndNodeNotSetUserNotification(conduitId, TextManager.Current[StringTable.Start], isValidating);
				}

				//user notification for stop node no assigned
				int stopId = 0;
				int stopNodeId = 0;
				// The stop end follows the same rules as the start end, using the Stop label.
				if (stopNodeIdMap[conduitId] != null)
				{
					stopId = (int)stopNodeIdMap[conduitId];
					stopNodeId = GetRealNodeId(stopId, false, isValidating, startNodeIdMap, stopNodeIdMap, null, null);

					if ((BaseNodeIsActiveMap.Contains(stopId)
						&& !((bool)BaseNodeIsActiveMap[stopId]))
						|| (BaseDirectedNodeIsActiveMap.Contains(stopId) 
						&& !((bool)BaseDirectedNodeIsActiveMap[stopId])))
					{
						((MelrevikConduitValidation)ConduitValidater).CreateLinkEndNodeNotSetUserNotification(conduitId, TextManager.Current[StringTable.Stop], isValidating);
					}
				}
				else
				{
					((MelrevikConduitValidation)ConduitValidater).CreateLinkEndNodeNotSetUserNotification(conduitId, TextManager.Current[StringTable.Stop], isValidating);
				}
				// With either end missing nothing below can be built, so the conduit is dropped
				// once its notices are posted.
				if (startId == 0 || stopId == 0)
					continue;
				
				//validate crosssection setting for EndNode
				switch ((DomainElementType)EngineInput.DomainDataSet.DomainElementTypeID(startId))
				{
					// A cross-section start node that has its own cross section draws only an
					// information notice; the conduit is still built.
					case DomainElementType.CrossSectionNodeElementManager:
						// HasCrossSectionMap is unboxed without a null check, so every
						// cross-section node used as a start must have an entry in it.
						bool hasCrossSection = (bool)((ICrossSectionDataReader)EngineDataReader.ManholeDataReader).HasCrossSectionMap[startId];
						if (hasCrossSection)
							ConduitValidater.CreateUserNotification(NotificationLevel.Information,
								conduitId, ((int)MessageKeys.StormSewer_Validation_FBDMCS).ToString(), isValidating);
						break;
					case DomainElementType.Headwall:
						// The headwall boundary type comes from a derived result field of the
						// headwall. Only the headwall-only and culvert-headwall kinds skip the
						// cross-section read; every other value, including any unlisted one, falls
						// through to the default branch.
						IField headwallTypeField = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField(HeadwallFieldEnum.HeadwallBoundaryType, "HeadwallNodeDerivedResults");
						switch ((HeadwallNetworkBoundaryType)headwallTypeField.GetValue(startId))
						{
							case HeadwallNetworkBoundaryType.HeadwallOnly:
							case HeadwallNetworkBoundaryType.CulvertHeadwall:
								break;
							case HeadwallNetworkBoundaryType.HeadwallCrossSection:
							case HeadwallNetworkBoundaryType.CrossSectionOnly:
							default:
								bool headwallHasCrossSction = (bool)((IHeadwallCrossSectionDataReader)EngineDataReader.ManholeDataReader).HeadwallHasCrossSectionMap[startId];
								if (headwallHasCrossSction)
								{
									ConduitValidater.CreateUserNotification(NotificationLevel.Information,
										conduitId, ((int)MessageKeys.StormSewer_Validation_FBDMCS).ToString(), isValidating);

									// A value of zero reads a user-defined shape; any other value
									// reads the shape from the library entry referenced in the
									// headwall's map.
									int crossSectionSpecMethod = (int)((IHeadwallCrossSectionDataReader)EngineDataReader.ManholeDataReader).HeadwallCrossSectionTypeMap[startId];

									// This temporary link carries only the ids the two readers
									// need. It is a separate object from gvfLink, which is built
									// below.
									GVFConduit gvfConduit = new GVFConduit();
									gvfConduit.HmiID = conduitId;
									gvfConduit.StartNodeID = startId;
									gvfConduit.StopNodeID = stopId;
									if (crossSectionSpecMethod == 0)
									{
										// User-Defined
										ReadUserDefinedCrossSectionShape(ref gvfConduit, isValidating);
									}
									else
									{
										// Conduit Library
										IHmIDToObjectDictionary cxMap = (IHmIDToObjectDictionary)((IHeadwallCrossSectionDataReader)EngineDataReader.ManholeDataReader).HeadwallCrossSectionCxDataTypeMap;
										// The start node id, not the conduit id, is used to look
										// up the headwall's library entry.
										ReadCatalogConduit(startId, cxMap, ref gvfConduit, DomainElementType.Headwall, frictionMethod, isValidating);
									}
								}
								break;
						}
						break;
				}
				

				//user notification for startNode end not actived
				if ((((MelrevikEngineDataReader)EngineDataReader).NodeIdIsActiveMap.Contains(startId) && !((bool)((MelrevikEngineDataReader)EngineDataReader).NodeIdIsActiveMap[startId]))
					|| (((MelrevikEngineDataReader)EngineDataReader).NodeIdIsActiveMap.Contains(stopId) && !((bool)((MelrevikEngineDataReader)EngineDataReader).NodeIdIsActiveMap[stopId])))
				{
					// Raised when either end is listed in the engine reader's NodeIdIsActiveMap
					// and marked false there. Ends not listed pass, and the conduit is still
					// built.
					ConduitValidater.CreateUserNotification(NotificationLevel.Warning,
						conduitId, ((int)MessageKeys.StormSewer_Validation_FLNUT).ToString(), isValidating);
				}

				// gvfDiversion stays an empty placeholder unless the conduit is a diverted link;
				// in that case GetDiversionLink replaces it.
				GVFConduit gvfLink = new GVFConduit();
				GVFDiversion gvfDiversion = new GVFDiversion();

				gvfLink.HmiID = conduitId;
				// A conduit without a label gets a null Label, because a null object casts to a
				// null string.
				gvfLink.Label = (string)labelMap[conduitId];
				gvfLink.IsDiversion = false;
				// Both control maps are unboxed without a null check, so each conduit id needs an
				// entry. A control at either end is an error for this engine, but the conduit is
				// still built.
				bool hasStartControl = (bool)HasStartControlMap[gvfLink.HmiID];
				bool hasStopControl = (bool)HasStopControlMap[gvfLink.HmiID];
				if(hasStartControl || hasStopControl)
				{
					ConduitValidater.CreateUserNotification(NotificationLevel.Error,
						conduitId, ((int)MessageKeys.MelrevikCalculationEngine_ControlSupport).ToString(), isValidating);
				}

				// Posts one error for each local loss coefficient above zero.
				ValidatePipeLocalLoss(conduitId, isValidating);

				// Only diversion type 0 is read here. Any other type draws a warning and the
				// conduit is dropped, so it reaches neither list.
				if ((bool)isDivertedLinkMap[conduitId])
				{
					if (GetDiversionType(conduitId) != 0)
					{
						ConduitValidater.CreateUserNotification(NotificationLevel.Warning,
							conduitId, ((int)MessageKeys.StormSewer_Validation_LLDU).ToString(), isValidating);
						continue;
					}

					// GetDiversionLink records the start node, so a second diversion leaving the
					// same node is reported from there. The raw topology ids, not the resolved
					// ones, become the diversion's upstream and downstream nodes.
					gvfDiversion = GetDiversionLink(conduitId, (int)startNodeIdMap[conduitId], (int)stopNodeIdMap[conduitId], isValidating);
					gvfLink.IsDiversion = true;

					if ((bool)HasStartControlMap[conduitId] || (bool)HasStopControlMap[conduitId])
						ValidateControlNotSupportedInDiversionLink(conduitId, Scenario.Id, TextManager.Current[StringTable.ControlInDiversionLink], 
							 TextManager.Current[StringTable.StormCAD], this.EngineDataReader.ValidationUserNotifications);

					// These type checks use the resolved stopNodeId, not the raw topology id.
					if (EngineInput.DomainDataSet.DomainElementTypeID(stopNodeId) == (int)DomainElementType.Outlet
						|| EngineInput.DomainDataSet.DomainElementTypeID(stopNodeId) == (int)DomainElementType.Headwall
						|| EngineInput.DomainDataSet.DomainElementTypeID(stopNodeId) == (int)DomainElementType.PondElementManager)
					{
						ValidateDiversionToDownstreamOutlet(conduitId, stopNodeId, isValidating);
					}
					
					if (EngineInput.DomainDataSet.DomainElementTypeID(startNodeId) == (int)DomainElementType.PondElementManager) ValidateDiversionToDownstreamOutlet(conduitId, startNodeId, isValidating);
					
					// Validate if a parallel link is defined
					if (!ValidationLibrary.ValidateDiversionLinkHasParallelLink(Scenario.Id, conduitId, (int)startNodeIdMap[conduitId], this.EngineInput.DomainDataSet))
					{
						this.ConduitValidater.CreateUserNotification(NotificationLevel.Warning, conduitId, ((int)MessageKeys.StormSewer_Validation_DLPU).ToString(), isValidating);
					}
				}

				// Any infiltration method other than None is an error. The conduit is still built.
				if ((InfiltrationMethodEnum)InfiltrationLoadTypeMap[conduitId] != InfiltrationMethodEnum.None)
				{
					ConduitValidater.CreateUserNotification(NotificationLevel.Error,
						conduitId, ((int)MessageKeys.StormSewer_Validation_DDLL).ToString(), string.Empty, 
						new object[] { TextManager.Current[StringTable.ConduitInfiltration], TextManager.Current[StringTable.StormCAD] }, isValidating);
				}

				// This must run before the shape switch, because CheckIfItNeedsToValidateRiseSpan
				// and SetConduitMaterialShapeType read gvfLink.LocalConstraint, which this call
				// replaces.
				SetConduitConstraint(gvfLink, isValidating);
				// Passed by ref to the irregular-channel reader, which may clear it. While it is
				// still true, the single roughness from pipeRoughnessMap is applied to the section
				// after the switch.
				bool needToValidateSingleRoughness = true;
				RoughnessTypeEnum roughnessType = (RoughnessTypeEnum)roughnessTypeMap[conduitId];

				// User-defined conduits build their section from the shape fields; every other
				// type is treated as a library conduit in the else branch below.
				ConduitTypeEnum conduitType  = (ConduitTypeEnum)conduitTypeMap[conduitId]; 
				
				// The shape is stored on gvfLink before the section is built, so the later culvert
				// check and the material-shape id can use it.
				if(conduitType == ConduitTypeEnum.UserDefined)
				{
					int conduitShape = (int)conduitShapeMap[conduitId];
					gvfLink.ConduitShape = (ConduitShapeEnum)conduitShape;
					double thicknessValue = (double)conduitThicknessMap[conduitId];
					// A negative thickness is clamped to zero; any other value is stored as read.
					if (thicknessValue < 0)
						thicknessValue = 0;
					gvfLink.ConduitThickness = thicknessValue;
				
					ConduitValidater.ValidateAgainstInvalidRoughnessTypeByShapeType(conduitId, roughnessType,
						(ConduitShapeEnum)conduitShape, isValidating);

					// Circular shapes take their size from the diameter field; every other shape
					// takes rise and span.
					if (conduitShape == (int)ConduitShapeEnum.CircularConduitType)
					{
						double conduitDiameter = (double)conduitDiameterMap[conduitId];

						// The diameter is not validated for a design conduit in a
						// pressure-gradeline run, since CheckIfItNeedsToValidateRiseSpan returns
						// false then.
						if (CheckIfItNeedsToValidateRiseSpan(gvfLink))
							((MelrevikConduitValidation)ConduitValidater).ValidateDiameter(conduitId, conduitDiameter, isValidating);

						// The section is built with the diameter as read, even if ValidateDiameter
						// flagged it.
						gvfLink.ConduitSection = new CircularSection(conduitDiameter);
					}

					else
					{
						// Both values are read for every shape. Each case below decides which of
						// them is validated after the switch.
						double rise = (double)conduitRiseMap[conduitId];
						double span = (double)conduitSpanMap[conduitId];

						bool needToValidateRise = true;
						bool needToValidateSpan = true;

						gvfLink.ConduitShape = (ConduitShapeEnum)conduitShape;
						// Table-based shapes such as basket handle, egg, gothic and horseshoe are
						// sized by rise alone, so only rise is validated for them. Box and ellipse
						// use both values but validate neither here.
						switch (gvfLink.ConduitShape)
						{
							case ConduitShapeEnum.BoxConduitType:
								needToValidateRise = false;
								needToValidateSpan = false;
								// Box takes span before rise, which is the reverse of the
								// parabolic and power constructors below.
								gvfLink.ConduitSection = new BoxSection(span, rise);
								break;

							case ConduitShapeEnum.BasketHandleConduitType:
								needToValidateRise = true;
								needToValidateSpan = false;
								// Basket handle is sized by rise only; the span read above is not
								// used for this shape.
								gvfLink.ConduitSection = new BasketHandleTableBasedSection(rise);
								break;

							case ConduitShapeEnum.CatenaryConduitType:
								needToValidateRise = true;
								needToValidateSpan = false;
								gvfLink.ConduitSection = new CatenaryArchTableBasedSection(rise);
								break;

							case ConduitShapeEnum.CircularConduitType:
								gvfLink.ConduitSection = new CircularSection(span);
								needToValidateRise = false;
								needToValidateSpan = false;
								break;

							case ConduitShapeEnum.EggConduitType:
								needToValidateRise = true;
								needToValidateSpan = false;
								gvfLink.ConduitSection = new EggTableBasedSection(rise);
								break;

							case ConduitShapeEnum.Ellipse:
								needToValidateRise = false;
								needToValidateSpan = false;
								// Ellipse, like box, takes span first and validates neither
								// dimension here.
								gvfLink.ConduitSection = new EllipseSection(span, rise);
								break;

							case ConduitShapeEnum.GothicConduitType:
								needToValidateRise = true;
								needToValidateSpan = false;
								gvfLink.ConduitSection = new GothicTableBasedSection(rise);
								break;

							case ConduitShapeEnum.HorseshoeConduitType:
								needToValidateRise = true;
								needToValidateSpan = false;
								gvfLink.ConduitSection = new HorseshoeTableBasedSection(rise);
								break;

							case ConduitShapeEnum.Irregular:
								ReadConduitIrregularChannelData(gvfLink, roughnessType, pipeRoughnessMap, isValidating, ref needToValidateSingleRoughness, DomainElementType.ConduitElementManager);
								needToValidateRise = false;
								needToValidateSpan = false;
								break;

							case ConduitShapeEnum.IrregularClosedSectionType:
								ReadConduitIrregularClosedData(gvfLink, isValidating);
								needToValidateRise = false;
								needToValidateSpan = false;
								break;

							case ConduitShapeEnum.ModifiedBasketHandle:
								needToValidateRise = true;
								needToValidateSpan = true;
								gvfLink.ConduitSection = new ModifiedBasketHandleSection();
								(gvfLink.ConduitSection as ModifiedBasketHandleSection).Rise = rise;
								(gvfLink.ConduitSection as ModifiedBasketHandleSection).Span = span;
								// Rise and span are set as properties after construction and then
								// checked together by ValidateModifiedBasketHandle.
								ConduitValidater.ValidateModifiedBasketHandle(conduitId, rise, span, isValidating);
								break;

							case ConduitShapeEnum.ParabolicChannelType:
								needToValidateRise = true;
								needToValidateSpan = true;
								// Parabolic takes rise first, then span; both are validated after
								// the switch.
								gvfLink.ConduitSection = new ParabolicSection(rise, span);
								break;

							case ConduitShapeEnum.PowerChannelType:
								// The power factor comes from ReadConduitPowerChannelData and is
								// passed with rise and span to the section.
								double powerFactor = ReadConduitPowerChannelData(gvfLink, isValidating);
								needToValidateRise = true;
								needToValidateSpan = true;
								gvfLink.ConduitSection = new PowerFunctionSection(rise, span, powerFactor);
								break;
							case ConduitShapeEnum.RectangularChannelType:
								// A rectangular channel is modeled as a trapezoid with both side
								// slopes at SMALLSLOPE, which keeps them just above zero. A span
								// of 3 and a rise of 2 give TrapezoidalSection(3, 0.001, 0.001,
								// 2).
								double GutterSlope = SMALLSLOPE;
								double GutterRun = SMALLSLOPE;
								gvfLink.ConduitSection = new TrapezoidalSection(span, GutterSlope, GutterRun, rise);
								needToValidateRise = true;
								needToValidateSpan = true;
								break;

							case ConduitShapeEnum.RectRoundChannelType:
								double cornerRadius = ReadConduitRectRoundData(gvfLink, isValidating);
								// Rise is validated only when CheckIfItNeedsToValidateRiseSpan
								// allows it, while span is validated for this shape in every run.
								needToValidateRise = CheckIfItNeedsToValidateRiseSpan(gvfLink);
								needToValidateSpan = true;
								// The corner radius comes from ReadConduitRectRoundData and is
								// passed after rise and span.
								gvfLink.ConduitSection = new RectangularRoundBottomSection(rise, span, cornerRadius);
								break;

							case ConduitShapeEnum.RectTriangleChannelType:
								double dTriHeight = ReadConduitRectTriData(gvfLink, isValidating);
								needToValidateRise = CheckIfItNeedsToValidateRiseSpan(gvfLink);
								needToValidateSpan = true;
								// The bottom triangle height comes from ReadConduitRectTriData;
								// ValidateRectTriangular then checks it together with the rise.
								gvfLink.ConduitSection = new RectangularTriangularBottomSection(rise, span, dTriHeight);
								ConduitValidater.ValidateRectTriangular(conduitId, rise, dTriHeight, isValidating);
								break;

							case ConduitShapeEnum.SemiCircularConduitType:
								needToValidateRise = CheckIfItNeedsToValidateRiseSpan(gvfLink);
								needToValidateSpan = false;
								// Semicircular and semi-elliptical sections are sized by rise
								// alone, and their rise check follows the same design rule as the
								// rounded rectangle.
								gvfLink.ConduitSection = new SemiCircularTableBasedSection(rise);
								break;

							case ConduitShapeEnum.SemiEllipseConduitType:
								needToValidateRise = CheckIfItNeedsToValidateRiseSpan(gvfLink);
								needToValidateSpan = false;
								gvfLink.ConduitSection = new SemiEllipticalTableBasedSection(rise);
								break;

							case ConduitShapeEnum.TrapezoidalConduitType:
								// Bottom width and both side slopes are read straight from base
								// fields for this conduit, not from the bulk maps.
								double bw = (double)base.BaseWidthField.GetValue(conduitId);
								double GutterSlopeRight = (double)base.RightSideSlopeField.GetValue(conduitId);
								double GutterSlopeLeft = (double)base.LeftSideSlopeField.GetValue(conduitId);
								//slope must be greater than 0
								if (GutterSlopeLeft < 1e-13)
									GutterSlopeLeft = SMALLSLOPE;
								if (GutterSlopeRight < 1e-13)
									GutterSlopeRight = SMALLSLOPE;
								// A negative bottom width draws a warning, while a width within
								// 1e-13 of zero draws an error. With bw = -0.5 the first branch
								// fires and with bw = 0 the second. In both cases the section is
								// built with the width as read.
								if (bw < -1e-13)
								{
									string baseWidth = TextManager.Current[StringTable.TrapezoidalBottomWidth];
									ConduitValidater.CreateValueNegativeNotification(NotificationLevel.Warning, conduitId, baseWidth, isValidating);
								}
								else if (bw < 1e-13)
								{
									string baseWidth = TextManager.Current[StringTable.TrapezoidalBottomWidth];
									ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, conduitId, baseWidth, isValidating);
								}

								// The left slope comes before the right, after any replacement by
								// SMALLSLOPE above.
								gvfLink.ConduitSection = new TrapezoidalSection(bw, GutterSlopeLeft, GutterSlopeRight, rise);

								needToValidateRise = true;
								needToValidateSpan = false;
								break;

							case ConduitShapeEnum.TriangularChannelType:
								// A triangle is a trapezoid with zero bottom width and a side
								// slope of half the span over the rise: span 4 and rise 1 give 2
								// on each side. A rise of zero or less sets the slope to 0 instead
								// of dividing.
								double SlopeTriShape;
								if(rise > 0)
									SlopeTriShape = span / 2.0 / rise;
								else 
									SlopeTriShape = 0;
								gvfLink.ConduitSection = new TrapezoidalSection(0, SlopeTriShape, SlopeTriShape, rise);
								needToValidateRise = true;
								// needToValidateSpan keeps its initial true here, so both rise and
								// span are validated.
								break;

							case ConduitShapeEnum.Virtual:
								needToValidateRise = false;
								needToValidateSpan = false;
								// Virtual links get no section. They are never added to the solver
								// conduit list, and a virtual diversion reaches the solver only
								// through the diversion list.
								gvfLink.IsVirtual = true;
								// A virtual link with a pond at either end draws a warning,
								// whether or not it is a diversion.
								if (EngineInput.DomainDataSet.DomainElementTypeID(startId) == (int)DomainElementType.PondElementManager
									|| EngineInput.DomainDataSet.DomainElementTypeID(stopId) == (int)DomainElementType.PondElementManager)
								{
									ConduitValidater.CreateUserNotification(NotificationLevel.Warning,
										conduitId, ((int)MessageKeys.StormSewer_Validation_VCIIBLPV).ToString(), isValidating);
								}
								else
								{
									// A virtual link that is not a diversion draws a warning.
									if (!gvfLink.IsDiversion)
									{
										ConduitValidater.CreateUserNotification(NotificationLevel.Warning,
										conduitId, ((int)MessageKeys.StormSewer_Validation_LBDV).ToString(), isValidating);
									}
									else
										gvfLink.IsDiversion = true;
								}
								break;
							case ConduitShapeEnum.GenericArch:
								needToValidateRise = true;
								needToValidateSpan = true;
								// The generic arch is the one table-based shape here that takes
								// both rise and span and validates both.
								gvfLink.ConduitSection = new GenericArchTableBasedSection(rise, span);
								break;

							// An unrecognized shape draws a warning. Because continue inside a
							// switch applies to the enclosing for loop, the conduit is dropped and
							// the next one is read.
							default:
								this.ConduitValidater.CreateUserNotification(NotificationLevel.Warning, conduitId, ((int)MessageKeys.StormSewer_Validation_CSNIC).ToString(), isValidating);
								continue;
						}

						// These run after the switch, so every case that reaches here gets its
						// flagged checks. The circular-diameter path above never reaches them.
						if (needToValidateSpan)
							ConduitValidater.ValidateSpan(conduitId, span, isValidating);

						// The validators only post notifications; the section already holds the
						// value as read.
						if (needToValidateRise)
							ConduitValidater.ValidateRise(conduitId, rise, isValidating);
					}

				}
				else  //pipe from catalog
				{
					//user Condition
					object shapeUserCondition = conduitShapeMap[conduitId];
					// The shape stays an object so a missing value can be told apart from a shape
					// value. The material must be present, because it is trimmed and lowered
					// below, and Trim on a null string throws.
					string materialUserCondition = (string)ConduitMaterialMap[gvfLink.HmiID];
					// A missing library id becomes 0 before validation.
					object catalogConduitId = base.CatalogConduitIdDic[conduitId];
					string catalogConduitSize = (string)base.CatalogConduitConduitSizeDic[conduitId];
					int iCatalogConduitId = catalogConduitId == null ? 0 : (int)catalogConduitId;

					// The section is read only when the library selection validates; otherwise
					// gvfLink.ConduitSection stays null, which ends the loop at the null-section
					// check below.
					bool GoodNews = ((MelrevikConduitValidation)ConduitValidater).ValidateCatalogConduitSelected(conduitId, iCatalogConduitId, catalogConduitSize, base.CatalogConduitDataReader, isValidating);
					base.CatalogConduitDataReader.SetIsValidating(isValidating);
					if (GoodNews)
					{
						CatalogConduitShapeEnum pipeShape;
						
						string catalogConduitMaterial;
						double catalogThickness;
                        // Besides the section, the library reader returns the shape, the material
                        // and the thickness of the entry through out parameters.
                        gvfLink.ConduitSection = base.CatalogConduitDataReader.GetCatalogConduitSection(iCatalogConduitId, catalogConduitSize, 
							GetFrictionMethod(),
                            frictionMethod, gvfLink, false, out pipeShape, out catalogConduitMaterial, out catalogThickness);
						//add user notification if shape or material type is different from library conduit data, and warning user when they have conflicts
						bool ShapeIsConsistent = false;
						// A missing user shape leaves ShapeIsConsistent false, which always leads
						// to the mismatch error below.
						if (shapeUserCondition != null)
						{
							// The stored shape is compared first with the library enum value and
							// then with the domain shape mapped from it, so a match in either
							// numbering counts.
							int shapeValUserCondition = (int)shapeUserCondition;
							// If it can be converted to CatalogConduitShapes, check if the catalog conduit shape match 
							// the shape that user specifies
							if ((int)pipeShape == shapeValUserCondition)
							{
								ShapeIsConsistent = true;
							}
							// If not, try to see if it could be converted to the other domain enum
							else
							{
								ConduitShapeEnum pipeShapeCast = this.GetDomainConduitShapeFromCatalogConduitShape(pipeShape);
								if((int)pipeShapeCast == shapeValUserCondition)
								{
									ShapeIsConsistent = true;
								}
							}
						}

						// Materials are compared ignoring case and surrounding spaces, so
						// 'Concrete ' and 'concrete' match. A shape or material mismatch is an
						// error, but the section from the library is kept.
						if (!ShapeIsConsistent ||!materialUserCondition.Trim().ToLowerInvariant().Equals(catalogConduitMaterial.Trim().ToLowerInvariant()))
						{
							ConduitValidater.CreateUserNotification(NotificationLevel.Error,
								conduitId, ((int)MessageKeys.StormSewer_Validation_CFSCALCFNTDSCL).ToString(), isValidating);
						}
					}
				}


				// Virtual diversions are handled here, before the null-section check, because the
				// virtual case leaves ConduitSection unset.
				if (gvfLink.IsDiversion && gvfLink.IsVirtual)
				{
					// The diversion goes to its list alone; no GVFConduit is kept for it.
					diversionLinkList.Add(gvfDiversion);
					continue;
				}

				// can't get section
				if ( null == gvfLink.ConduitSection )
				{
					// This break leaves the for loop, so once a section cannot be built no later
					// conduit in conduitIdList is read. The pressure pipe, channel and lateral
					// reads after the loop still run.
					break;
				}
				//validate Roughness 
				if (needToValidateSingleRoughness)
				{

					// The single value is written to both Roughness and FrictionFactor, then
					// checked against the range for the cached friction method.
					double roughness = (double) pipeRoughnessMap[conduitId];
					if (gvfLink.ConduitSection != null)
					{
						gvfLink.ConduitSection.Roughness = roughness;
						gvfLink.ConduitSection.FrictionFactor = roughness;
					}
					((MelrevikConduitValidation)ConduitValidater).ValidateRoughness(conduitId, roughness, GetFrictionMethod(), isValidating);
				}

				// This runs after the section exists and after SetConduitConstraint has set the
				// local constraint it reads.
				SetConduitMaterialShapeType(gvfLink, isValidating);
				if (gvfLink.ConduitSection != null)
					gvfLink.ConduitSection.FrictionMethod = frictionMethod;
				double startInvertElevation, stopInvertElevation;
				// The conduit's own upstream invert is used when set-to-upstream is off or the
				// start node is a pond. Otherwise GetNodeInvert supplies it, looked up by the raw
				// topology id. With the flag off and an upstream invert of 101.2,
				// StartInvertElevation is 101.2 whatever the node holds.
				if (!((bool)setInvertToUpstreamMap[conduitId]) || EngineInput.DomainDataSet.DomainElementTypeID(startId) == (int)DomainElementType.PondElementManager)
				{
					startInvertElevation = (double)upstreamInvertMap[conduitId];
				}
				else
				{
					// The node's own invert is used for the node's type, such as the sump
					// elevation for a wet well.
					startInvertElevation = GetNodeInvert((int)startNodeIdMap[conduitId]);
				}
				gvfLink.StartInvertElevation = startInvertElevation;
				// The downstream end follows the same rule, with a pond stop node also forcing the
				// conduit's own invert.
				if (!((bool)setInvertToDownstreamMap[conduitId]) || EngineInput.DomainDataSet.DomainElementTypeID(stopId) == (int)DomainElementType.PondElementManager)
				{
					stopInvertElevation = (double)downstreamInvertMap[conduitId];
				}
				else
				{
					stopInvertElevation = GetNodeInvert((int)stopNodeIdMap[conduitId]);
				}
				gvfLink.StopInvertElevation = stopInvertElevation;

				// Slope is vestigal and no longer used in our calculations. Only validate it when using the EGL solver.
				if (EngineDataReader.GvfCalculationType == GVFCalculationType.Conveyance)
				{
					// GetLength reads the length fields directly. The slope here is only
					// validated, not stored; inverts of 100.5 and 100.0 over 250 give 0.002.
					double length = GetLength(conduitId);
					double slope = (startInvertElevation - stopInvertElevation) / length;
					((MelrevikConduitValidation)ConduitValidater).ValidateSlope(conduitId, slope, isValidating);
					((MelrevikConduitValidation)ConduitValidater).ValidateInvertWithNodeInvert(conduitId, startInvertElevation, (double)EngineDataReader.ManholeDataReader.PhysicalNodeInvertElevationMap[startId], sStationStart, isValidating);
					((MelrevikConduitValidation)ConduitValidater).ValidateInvertWithNodeInvert(conduitId, stopInvertElevation, (double)EngineDataReader.ManholeDataReader.PhysicalNodeInvertElevationMap[stopId], sStationStop, isValidating);
				}
				// A user-defined length replaces the scaled geometry length. Either one is stored
				// even if its validation fails.
				if ((bool)isUserDefinedLengthMap[conduitId])
				{
					double length = (double)userDefinedLengthMap[conduitId];
					((MelrevikConduitValidation)ConduitValidater).ValidateUserDefinedLength(conduitId, length, isValidating);
					gvfLink.Length = length;
				}
				else
				{
					gvfLink.Length = (double)scaledLengthMap[conduitId];
					((MelrevikConduitValidation)ConduitValidater).ValidateScaledLength(conduitId, gvfLink.Length, isValidating);
				}
				// ChannelSlope uses the length chosen above: inverts of 100.5 and 100.0 over a
				// length of 250 give 0.002. A zero length gives an infinite or NaN slope under
				// double division.
				if (gvfLink.ConduitSection != null)
					gvfLink.ConduitSection.ChannelSlope = (gvfLink.StartInvertElevation - gvfLink.StopInvertElevation) / gvfLink.Length;


				// The solver gets the resolved node ids from GetRealNodeId, not the raw topology
				// ids.
				gvfLink.StartNodeID = startNodeId;
				gvfLink.StopNodeID = stopNodeId;
				
				// bendingAngle
				if ((bool)hasUserDefinedBendAngleMap[conduitId])
				{
					// A user-defined bend angle is stored as read and marked as user-defined.
					gvfLink.IsUserDefinedBendAngle = true;
					gvfLink.BendAngle = (double)userDefinedBendAngleMap[conduitId];
				}
				else
				{
					// Without a user angle the flag is cleared and the angle is reset to 0.0.
					gvfLink.IsUserDefinedBendAngle = false;
					gvfLink.BendAngle = 0.0;
				}

				//bendingPoint
				this.ReadConduitBendingPoints(conduitId, gvfLink);

				//barrel
				int numBarres = (int)numberOfBarrelsMap[conduitId];
				((MelrevikConduitValidation)ConduitValidater).ValidateNumberOfBarrels(conduitId, numBarres, isValidating);
				// The barrel count is stored as read even when ValidateNumberOfBarrels flags it.
				gvfLink.NumOfBarres = numBarres;
				
				//ke
				if (gvfLink.ConduitSection != null)
					gvfLink.ConduitSection.KinematicViscosity = ((MelrevikEngineDataReader)EngineDataReader).CalculationOptionDataReader.LiquidKinematicViscosity;
				// Sets BendX and BendY to the first interior vertex of the conduit geometry, or to
				// NaN when the line has only its two end points.
				ReadConduitBendingPoint(gvfLink);
				// IsCulvertMap is unboxed without a null check, so every conduit needs an entry.
				gvfLink.IsCulvert = (bool) IsCulvertMap[conduitId];
				if (gvfLink.IsCulvert)
				{
					// Only circular, box, ellipse, arch and generic arch shapes are handled as
					// culverts here. These shapes are refused only when the profile option is the
					// exact normal-GVF solution, and every other shape draws a warning.
					switch (gvfLink.ConduitShape)
					{
						case ConduitShapeEnum.CircularConduitType:
						case ConduitShapeEnum.BoxConduitType:
						case ConduitShapeEnum.Ellipse:
						case ConduitShapeEnum.Arch:
						case ConduitShapeEnum.GenericArch:
							int profileMethodCalOption= this.profileMethodCalOption();
							if(profileMethodCalOption== (int)PipeProfileSolverMethod.NormalGVFExactSolution)
							{
								ConduitValidater.CreateUserNotification(NotificationLevel.Error,
								conduitId, ((int)MessageKeys.MelrevikCalculationEngine_Validation_LSCMGEIS).ToString(), isValidating);
							}
							break;
						default:
							ConduitValidater.CreateUserNotification(NotificationLevel.Warning,
							conduitId, ((int)MessageKeys.MelrevikCalculationEngine_Validation_LSCMRPBCIH).ToString(), isValidating);
							break;
					}

					// Get the headwall cross section type submodel
					IField catRefField = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.CulvertInletCoefficients).SupportElementField("CulvertInletCoefficients_CulvertKe");

					// Definition type 0 takes Ke from the library record referenced by the
					// upstream headwall; any other type takes the conduit's own Ke value. In both
					// cases a Ke of zero or less draws a warning.
					if ((int)this.CulvertHeadwallDefTypeMap[conduitId] == 0)
					{
						if (EngineInput.DomainDataSet.DomainElementTypeID(gvfLink.StartNodeID) == (int)DomainElementType.Headwall)
						{
							object userCatalogRefObj = this.HeadwallToCatRefMap[gvfLink.StartNodeID];
							// The reference must be a boxed int naming an existing element.
							// Otherwise the warning is raised on the conduit and Ke is left as it
							// was.
							if (userCatalogRefObj != null && userCatalogRefObj is int && EngineInput.DomainDataSet.Exists((int)userCatalogRefObj))
							{
								int catRefValue = (int) userCatalogRefObj;
								// The Ke value is read from the CulvertInletCoefficients_CulvertKe
								// support field of the referenced record.
								gvfLink.Ke = (double)catRefField.GetValue(catRefValue);
								if (gvfLink.Ke <= 0)
								{
									string keDescr = TextManager.Current[catRefField.Name];
									// This warning is posted against the library record id, not
									// the conduit.
									ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, catRefValue, keDescr, isValidating);
								}
							}
							else
							{
								string keDescr = TextManager.Current[catRefField.Name];
								ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, conduitId, keDescr, isValidating);
							}
						}
					}
					else
					{
						// The conduit's own Ke is unboxed without a null check.
						gvfLink.Ke = (double) this.CulvertKeMap[conduitId];
						if (gvfLink.Ke <= 0)
						{
							string keDescr = TextManager.Current[catRefField.Name];
							ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, conduitId, keDescr, isValidating);
						}
					}
				}
				else
				{
					// A conduit that is not a culvert is checked for its upstream headwall by the
					// base reader.
					base.ValidateUpstreamHeadwallForNonCulvertLink(gvfLink, isValidating);
				}
				
				// lateralId is the end opposite a tap node. It stays 0 when neither end is a tap,
				// which skips the basin check below.
				int lateralId = 0;
				// A link whose resolved start and stop are the same node is reported and added to
				// neither list, whether it is a diversion or not.
				if (gvfLink.StartNodeID == gvfLink.StopNodeID)
				{
					// If the link is a looped link, then do not include it.
					// get the underlying modeling element's label and 
					string sStartNodeLabel = string.Empty, sStopNodeLabel = string.Empty;
					// Fills the two labels used as arguments of the looped-link warning.
					Syrofen.Calculations.StormSewer.Validation.ConduitValidation.GetLoopedLinkStartAndStopNodeInfoString(this.EngineInput.DomainDataSet, conduitId, startId, stopId, 
						ref sStartNodeLabel, ref sStopNodeLabel);
					ConduitValidater.CreateUserNotification(NotificationLevel.Warning, conduitId, ((int)MessageKeys.StormSewer_Validation_LHTSAESNPTTSN).ToString(), string.Empty, 
						new object[] {sStartNodeLabel, sStopNodeLabel}, isValidating, new Unit[] { Unit.None, Unit.None }, new string[] { string.Empty, string.Empty }); 
				}
				else
				{
					// A tap node at the start makes the stop the one checked; otherwise a tap node
					// at the stop makes the start the one checked.
					if (gvfLink.StartNodeID > 0 && EngineInput.DomainDataSet.DomainElementTypeID(gvfLink.StartNodeID) == (int)DomainElementType.TapNodeElementManager)
					{
						lateralId = gvfLink.StopNodeID;
					}
					else if (gvfLink.StopNodeID > 0 && EngineInput.DomainDataSet.DomainElementTypeID(gvfLink.StopNodeID) == (int)DomainElementType.TapNodeElementManager)
					{
						lateralId = gvfLink.StartNodeID;
					}

					if (lateralId > 0)
					{
						int domainElementTypeId = -1;
						// An id that no longer exists leaves the type at -1, which matches no case
						// below.
						if (this.ModelingElementManager.DomainDataSet.Exists(lateralId))
							domainElementTypeId = this.ModelingElementManager.DomainDataSet.DomainElementTypeID(lateralId);
						switch (domainElementTypeId)
						{
							case (int)DomainElementType.PondElementManager:
							case (int)DomainElementType.Headwall:
								// For a pond or headwall end, a warning is raised when the basin
								// id stored on it reads as active in topology.
								IField upstreamBasinIdField = this.ModelingElementManager.DomainDataSet.DomainElementManager(domainElementTypeId).DomainElementField(ModelingElementFieldEnum.Physical_UpstreamPondID, "Physical");
								IField isActiveTopologyField = this.ModelingElementManager.DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology", "Pond");
								object nodeValue = upstreamBasinIdField.GetValue(lateralId);
								// Only a boxed int counts as a basin id; a null or other type
								// skips the check.
								if (nodeValue != null && nodeValue is int)
								{
									int basinId = (int)nodeValue;
									// If the basin exists, then look for active topology.
									if (this.ModelingElementManager.DomainDataSet.Exists(lateralId))
									{
										bool isActive = (bool)isActiveTopologyField.GetValue(basinId);
										if (isActive)
											ConduitValidater.CreateUserNotification(NotificationLevel.Warning, gvfLink.HmiID, ((int)MessageKeys.StormSewer_Validation_LHTSAESNPTTSN).ToString(), isValidating);
									}
								}

								break;
						}
					}

					// Include the link in our solver only if the link is not of type virtual link.
					if (!gvfLink.IsVirtual)
					{
						//add to conduit list
						conduitList.Add(gvfLink);
						// Dictionary.Add throws on an HmiID that is already present, so each
						// conduit id may be added only once over the life of this reader.
						ConduitMap.Add(gvfLink.HmiID, gvfLink);
					}

					// Regardless of if the link is a virtual link or not, the diversion needs to be added to our diversion collection.
					if (gvfLink.IsDiversion)
						diversionLinkList.Add(gvfDiversion);
				}
			}

			//read pressure pipe data
			ReadPressurePipeData(conduitList, frictionMethod, isValidating);

			//read channel link
			base.ReadChannelLinkData(conduitList, isValidating);

			//read lateral link
			base.ReadLateralLinkData(conduitList,  ConduitMap, isValidating, 
				StartNodeIDMap, StopNodeIDMap,
				isDivertedLinkMap, IsCulvertMap);

			// The order of the two items is what callers index on: the GVFConduit list first, the
			// GVFDiversion list second.
			object[] dataList = new Object[]{conduitList, diversionLinkList};
			return dataList;
		}

		/// <summary>
		/// Checks every non-lateral edge of each parsed branch for inverts that rise along the
		/// branch and posts one error per such edge. It returns without doing anything when the
		/// parser is null or when CreateConduitDataList has not yet filled the invert and topology
		/// fields.
		/// </summary>
		public void ValidateConduitAdverseSlopes(DWNetworkParser dwParser, bool isValidating)
		{
			if (dwParser == null || m_setInvertToUpstreamMap == null || m_upstreamInvertMap == null ||
				m_setInvertToDownstreamMap == null || m_downstreamInvertMap == null || m_startNodeIdMap == null)
				return;

			int numBranches = dwParser.NumberOfBranches;

			for (int i = 0; i < numBranches; i++)
			{
				// Each branch lists edges with the nodes between them, so edge j runs from node j
				// to node j + 1.
				IHBranch branch = dwParser.GetBranch(i);
				int edges = branch.NumberOfEdges;
				int j = 0;
				while (j < edges)
				{
					int conduitId = branch.GetEdgeID(j);
					// Branch order need not match the conduit's own start and stop;
					// GetConduitInvertAtNode picks each invert by node id, so the check follows
					// the branch direction.
					int startNodeId = branch.GetNodeID(j);
					int stopNodeId = branch.GetNodeID(j + 1);
					int upBranchNodeId = (int)m_startNodeIdMap[conduitId];

					// Lateral links are stepped over before their inverts are looked up.
					if (EngineInput.DomainDataSet.DomainElementTypeID(conduitId) == (int)DomainElementType.LateralLinkElementManager)
					{
						j++;
						continue;
					}

					// Both lookups throw when a branch node is not one GetConduitInvertAtNode can
					// tie to this conduit.
					double startInvert = GetConduitInvertAtNode(conduitId, startNodeId);
					double stopInvert = GetConduitInvertAtNode(conduitId, stopNodeId);

					// A drop below -1e-13 along the branch is an error: inverts of 99.8 upstream
					// and 100.0 downstream give -0.2. Equal inverts pass.
					if (startInvert - stopInvert < -1e-13)
						ConduitValidater.CreateUserNotification(NotificationLevel.Error,
								conduitId, ((int)MessageKeys.StormSewer_Validation_BNIIGTSNI).ToString(), isValidating);
					j++;
				}
			}
		}

		/// <summary>
		/// NoFriction (the value the base reader starts with) is used as an "unresolved" marker. The real method is resolved on the
		/// first call and cached, so later changes to the options are not seen.
		/// </summary>
		public override HmFrictionMethodEnum GetFrictionMethod()
		{
			if (m_frictionMethod == HmFrictionMethodEnum.NoFriction)
			{
				// When the SewerGEMS engine is running, the friction method comes from the
				// IxsalioProductEngine calculation options of the active scenario, not from this
				// reader.
				if (this.EngineDataReader.IsRunningSewerGEMS)
				{
					// The options id of the active scenario for that engine indexes the
					// HmFrictionMethod options field.
					IScenario scenario = (IScenario)EngineInput.DomainDataSet.ScenarioManager.Element(this.EngineInput.ActiveScenario);
					int id = scenario.CalculationOptionsID("IxsalioProductEngine");
					ICalculationOptionsManager coMgr = EngineInput.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
					IField fieldMethod = coMgr.CalculationOptionsField("HmFrictionMethod");
					m_frictionMethod = (HmFrictionMethodEnum)fieldMethod.GetValue(id);
				}
				else
					m_frictionMethod = this.FrictionMethod;
			}

			// If the resolved value is itself NoFriction, the lookup above runs again on every
			// call.
			return m_frictionMethod;
		}

		/// <summary>
		/// Maps each lateral link's resolved start node to its resolved stop node and returns that
		/// map, which is the same object handed back through lateralStartStopNodeDic.
		/// lateralStartNodeLateralIdDic maps the same start node to the lateral's id.
		/// </summary>
		public IDictionary GetLateralStartStopNodeDictionary(out IDictionary lateralStartNodeLateralIdDic, out IDictionary lateralStartStopNodeDic, bool isValidating)
		{
			HmIDCollection lateralIdList = EngineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.LateralLinkElementManager);
			// Both result tables are sized to the number of lateral ids.
			lateralStartStopNodeDic = new Hashtable(lateralIdList.Count);
			lateralStartNodeLateralIdDic = new Hashtable(lateralIdList.Count);

			// Retrieve the Alternative set fields for lateral link information
			IField lateralStartNodeId =
				GetAlternativeField(StormCADTopologyFieldEnum.HMITopologyStartNodeID, AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.Lateral);
			IDictionary lateralStartNodeIdMap = lateralStartNodeId.GetValues();
			IField lateralStopNodeId =
				GetAlternativeField(StormCADTopologyFieldEnum.HMITopologyStopNodeID, AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.Lateral);
			IDictionary lateralStopNodeIdMap = lateralStopNodeId.GetValues();
			IField lateralIsActiveField =
				GetAlternativeField(ModelingElementFieldEnum.HMIActiveTopologyIsActive, AlternativeType.HMIActiveTopologyAlternative, DomainElementType.Lateral);
			IDictionary lateralIsActiveMap = lateralIsActiveField.GetValues();

			// Create a list of the conduit and channel elements which are actively in topology.
			IDictionary lateralStartNodeIdMapActiveTopology = new Hashtable(lateralIsActiveMap.Count);
			IDictionary lateralStopNodeIdMapActiveTopology = new Hashtable(lateralIsActiveMap.Count);
			IDictionaryEnumerator activeCode = lateralIsActiveMap.GetEnumerator();
			while (activeCode.MoveNext())
			{
				// Only entries flagged active whose element is a conduit or channel are copied
				// into the filtered start and stop maps that GetRealNodeId receives.
				if ((bool)activeCode.Value)
				{
					int elementId = (int)activeCode.Key;
					int domainElementTypeId = this.EngineInput.DomainDataSet.DomainElementTypeID(elementId);
					if (domainElementTypeId == (int)DomainElementType.ConduitElementManager || domainElementTypeId == (int)DomainElementType.ChannelElementManager)
					{
						lateralStartNodeIdMapActiveTopology.Add(elementId, lateralStartNodeIdMap[elementId]);
						lateralStopNodeIdMapActiveTopology.Add(elementId, lateralStopNodeIdMap[elementId]);
					}
				}
			}

			// Resolve the real start/stop node id of each lateral link.
			for (int i = 0; i < lateralIdList.Count; i++)
			{
				int lateralId = lateralIdList[i];
				// Start and stop ids are unboxed without a null check, so every lateral needs both
				// topology values.
				int startNodeId = (int)lateralStartNodeIdMap[lateralId];
				int stopNodeId = (int)lateralStopNodeIdMap[lateralId];
				// The diversion and culvert maps are passed here, unlike the conduit calls in
				// CreateConduitDataList, which pass null for both.
				int realStartNodeId = GetRealNodeId(startNodeId, true, isValidating, lateralStartNodeIdMapActiveTopology, lateralStopNodeIdMapActiveTopology, IsConduitDiversionMap, IsCulvertMap);
				int realStopNodeId = GetRealNodeId(stopNodeId, false, isValidating, lateralStartNodeIdMapActiveTopology, lateralStopNodeIdMapActiveTopology, IsConduitDiversionMap, IsCulvertMap);

				// A lateral whose raw start id is already a key in the result is skipped.
				if (lateralStartStopNodeDic.Contains(startNodeId))
					continue;

				lateralStartStopNodeDic.Add(realStartNodeId, realStopNodeId);
				lateralStartNodeLateralIdDic.Add(realStartNodeId, lateralId);
			}

			return lateralStartStopNodeDic;
		}
		#endregion

		#region read PressurePipe data
		/// <summary>
		/// Appends one GVFConduit per pressure pipe to conduitList: a single-barrel circular
		/// section with roughness converted to the gravity friction method, inverts in feet and the
		/// derived unified length. Pressure pipes are never design conduits and never diversions.
		/// </summary>
		private void ReadPressurePipeData(ArrayList conduitList, IFrictionMethod frictionMethod, bool isValidating)
		{
			// Get a friction method to evaluate the roughness of the pressure pipe
			HmFrictionMethodEnum pressureFrictionMethodType;
			// Also returns, through the out parameter, the scenario-level pressure friction method
			// that the roughness values are in.
			IHmIDToDoubleDictionary pressureRoughnessMap = GetPressurePipeRoughnessMap(out pressureFrictionMethodType);

			IField labelField = 
				EngineInput.DomainDataSet.FieldManager.ModelingElementField(ModelingElementFieldEnum.Label,
				ModelingElementType.DomainElement, (int)DomainElementType.PressurePipeElementManager);
			IDictionary labelMap = labelField.GetValues();

			// Working units are set to feet before GetValues, so inverts and lengths arrive in
			// feet, as the conduit maps do.
			IField upstreamInvertField = this.GetAlternativeField(StormCADPhysicalFieldEnum.Physical_UpstreamInvert, AlternativeType.PhysicalAlternative, DomainElementType.PressurePipeElementManager);
			((IUnitizedField)upstreamInvertField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			IDictionary upstreamInvertMap = upstreamInvertField.GetValues();
			
			IField downstreamInvertField = this.GetAlternativeField(StormCADPhysicalFieldEnum.Physical_DownstreamInvert, AlternativeType.PhysicalAlternative, DomainElementType.PressurePipeElementManager);
			((IUnitizedField)downstreamInvertField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			IDictionary downstreamInvertMap = downstreamInvertField.GetValues();

			IField startNodeIdField = this.GetAlternativeField(StormCADTopologyFieldEnum.HMITopologyStartNodeID, AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.PressurePipeElementManager);
			IDictionary startNodeIdMap = startNodeIdField.GetValues();

			IField stopNodeIdField = this.GetAlternativeField(StormCADTopologyFieldEnum.HMITopologyStopNodeID, AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.PressurePipeElementManager);
			IDictionary stopNodeIdMap = stopNodeIdField.GetValues();
			
			// The length is the unified length result of GravityDerivedEngine, the same source as
			// the conduit scaled length.
			IField lengthField = EngineInput.DomainDataSet.FieldManager.ResultField(StormCADDerivedLinkFieldEnum.DerivedLinkResults_UnifiedLength, "GravityDerivedEngine", "DerivedLinkResults");
			((IUnitizedField)lengthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			IDictionary lengthMap = lengthField.GetValues();

			HmIDCollection idList = EngineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.PressurePipeElementManager);
			for (int i = 0; i < idList.Count; i++)
			{
				int pipeId = idList[i];

				//user notification for start node no assigned
				int startId = (int)startNodeIdMap[pipeId];
				// Unlike the conduit loop, a pipe's start and stop ids are unboxed without a null
				// check, so every pressure pipe needs both topology values.
				int startNodeId = GetRealNodeId(startId, true, isValidating, startNodeIdMap, stopNodeIdMap, null, null);

				if ((BaseNodeIsActiveMap.Contains(startId)
					&& !((bool)BaseNodeIsActiveMap[startId]))
					|| (BaseDirectedNodeIsActiveMap.Contains(startId)
					&& !((bool)BaseDirectedNodeIsActiveMap[startId])))
				{
					((MelrevikConduitValidation)ConduitValidater).CreateLinkEndNodeNotSetUserNotification(pipeId, TextManager.Current[StringTable.Start], isValidating);
				}

				//user notification for stop node no assigned
				int stopId = (int)stopNodeIdMap[pipeId];
				int stopNodeId = GetRealNodeId(stopId, false, isValidating, startNodeIdMap, stopNodeIdMap, null, null);

				if ((BaseNodeIsActiveMap.Contains(stopId)
					&& !((bool)BaseNodeIsActiveMap[stopId]))
					|| (BaseDirectedNodeIsActiveMap.Contains(stopId)
					&& !((bool)BaseDirectedNodeIsActiveMap[stopId])))
				{
					((MelrevikConduitValidation)ConduitValidater).CreateLinkEndNodeNotSetUserNotification(pipeId, TextManager.Current[StringTable.Stop], isValidating);
				}

				double startInvertElevation, stopInvertElevation;
				// If the start is a pressure junction, copy the invert of the node
				if (base.EngineInput.DomainDataSet.DomainElementTypeID(startId) == (int)DomainElementType.PressureJunctionElementManager)
					startInvertElevation = (double)((MelrevikManholeDataReader)base.EngineDataReader.ManholeDataReader).PressureJunctionInvertMap[startId];
				else
					startInvertElevation = (double)upstreamInvertMap[pipeId];

				// If the stop is a pressure junction, copy the invert of the node
				if (base.EngineInput.DomainDataSet.DomainElementTypeID(stopId) == (int)DomainElementType.PressureJunctionElementManager)
					stopInvertElevation = (double)((MelrevikManholeDataReader)base.EngineDataReader.ManholeDataReader).PressureJunctionInvertMap[stopId];
				else
					stopInvertElevation = (double)downstreamInvertMap[pipeId];
					
				GVFConduit gvfLink = new GVFConduit();
				gvfLink.HmiID = pipeId;
				gvfLink.Label = (string)labelMap[pipeId];
				// The diameter comes from the manhole data reader's pressure pipe map, not from a
				// field read here.
				gvfLink.ConduitSection = new CircularSection((double)((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).PressurePipeDiameterMap[pipeId]);

				bool gravityPressureSameFrictionMethod = true;
				double roughness = this.ConvertPressureRoughnessToGravityRoughness(pipeId, pressureRoughnessMap[pipeId],
					pressureFrictionMethodType, isValidating, out gravityPressureSameFrictionMethod);
				// Both friction methods are read at scenario level rather than per pipe, so the
				// notice is raised once, on the first pipe, against id -1 instead of a pipe id.
				if (gravityPressureSameFrictionMethod == false && i == 0)
				{
					this.ConduitValidater.CreateUserNotification(NotificationLevel.Information, -1, ((int)MessageKeys.StormCADDynamic_Validation_VAML).ToString(), isValidating);
				}
				// The converted value is written to both Roughness and FrictionFactor, as for
				// conduits.
				gvfLink.ConduitSection.Roughness = roughness;
				gvfLink.ConduitSection.FrictionFactor = roughness;
				gvfLink.ConduitSection.FrictionMethod = frictionMethod;
				gvfLink.StartNodeID = startNodeId;
				gvfLink.StopNodeID = stopNodeId;
				gvfLink.StartInvertElevation = startInvertElevation;
				gvfLink.StopInvertElevation = stopInvertElevation;
				gvfLink.Length = (double)lengthMap[pipeId];
				// The same slope rule as for conduits: inverts of 50 and 48 over a length of 400
				// give 0.005.
				gvfLink.ConduitSection.ChannelSlope = (startInvertElevation - stopInvertElevation) / gvfLink.Length;

				// Pressure pipes always count as one barrel.
				gvfLink.NumOfBarres = 1;

				// Set it to not be a design pipe. So mark as "False"
				ConduitLocalConstraint localConstraint = new ConduitLocalConstraint();
				// A fresh constraint with DesignConduit false keeps design-only code, such as the
				// material-shape id in SetConduitMaterialShapeType, from acting on these links.
				localConstraint.DesignConduit = false;
				gvfLink.LocalConstraint = localConstraint;

				if (gvfLink.ConduitSection != null)
					gvfLink.ConduitSection.KinematicViscosity = ((MelrevikEngineDataReader)EngineDataReader).CalculationOptionDataReader.LiquidKinematicViscosity;
				conduitList.Add(gvfLink);
			}
		}

		/// <summary>
		/// Reads the scenario's pressure friction method from the IxsalioProductEngine options and
		/// returns the pressure pipe roughness map for that method, giving the method itself
		/// through the out parameter. A method other than the four handled returns null, with the
		/// out value still set.
		/// </summary>
		private IHmIDToDoubleDictionary GetPressurePipeRoughnessMap(out HmFrictionMethodEnum pressureFrictionMethodType)
		{
			// Get the pressure pipe friction method at the scenario level
			IScenario activeScenario = (IScenario) base.EngineInput.DomainDataSet.ScenarioManager.Element(base.EngineInput.ActiveScenario);
			int iCalculationOptionsScenarioId = activeScenario.CalculationOptionsID("IxsalioProductEngine");
			ICalculationOptionsManager calculationOptionsManager = base.EngineInput.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
			IField hmCalculationOptionFrictionMethodField = calculationOptionsManager.CalculationOptionsField("PressureFrictionMethod");
			// The method is one value for the whole scenario, so every pressure pipe uses the same
			// roughness field.
			pressureFrictionMethodType = (HmFrictionMethodEnum) hmCalculationOptionFrictionMethodField.GetValue(iCalculationOptionsScenarioId);

			IField roughnessField;
			switch (pressureFrictionMethodType)
			{
				case HmFrictionMethodEnum.Mannings:
					roughnessField =
						base.EngineInput.DomainDataSet.FieldManager.DomainElementField(StormCADPhysicalFieldEnum.Physical_ManningsN,
						(int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressurePipeElementManager);
					break;
				case HmFrictionMethodEnum.HazenWilliams:
					roughnessField =
						base.EngineInput.DomainDataSet.FieldManager.DomainElementField(StormCADPhysicalFieldEnum.Physical_HazenWilliamsC,
						(int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressurePipeElementManager);
					break;
				// Darcy-Weisbach e is a length, so its field is read in feet; the other three
				// coefficients carry no unit.
				case HmFrictionMethodEnum.DarcyWeisbach:
					roughnessField =
						base.EngineInput.DomainDataSet.FieldManager.DomainElementField(StormCADPhysicalFieldEnum.Physical_DarcyWeisbachE,
						(int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressurePipeElementManager);
					((IUnitizedField)roughnessField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
					break;
				case HmFrictionMethodEnum.Kutters:
					roughnessField =
						base.EngineInput.DomainDataSet.FieldManager.DomainElementField(StormCADPhysicalFieldEnum.Physical_KuttersN,
						(int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressurePipeElementManager);
					break;
				default:
					return null;
			}

			return (IHmIDToDoubleDictionary)roughnessField.GetValues();
		}

		/// <summary>
		/// Validates the pressure roughness against the range for the pressure method, then
		/// converts it to the gravity method from GetFrictionMethod. Direct pairs are used where
		/// they exist and other pairs go through Manning's n, so Darcy-Weisbach e to Hazen-Williams
		/// C goes e to n to C. gravityPressureSameFrictionMethod is true only when both methods are
		/// the same one of the four.
		/// </summary>
		double ConvertPressureRoughnessToGravityRoughness(int pipeId, double pressureRoughness, HmFrictionMethodEnum pressureFrictionMethodType, bool isValidating, out bool gravityPressureSameFrictionMethod)
		{
			gravityPressureSameFrictionMethod = false;
			HmFrictionMethodEnum validationFriction;
			// A pressure method outside the four handled is validated with the Manning's range.
			switch (pressureFrictionMethodType)
			{
				case HmFrictionMethodEnum.DarcyWeisbach:
					validationFriction = HmFrictionMethodEnum.DarcyWeisbach;
					break;
				case HmFrictionMethodEnum.HazenWilliams:
					validationFriction = HmFrictionMethodEnum.HazenWilliams;
					break;
				case HmFrictionMethodEnum.Mannings:
					validationFriction = HmFrictionMethodEnum.Mannings;
					break;
				case HmFrictionMethodEnum.Kutters:
					validationFriction = HmFrictionMethodEnum.Kutters;
					break;
				default:
					validationFriction = HmFrictionMethodEnum.Mannings;
					break;
			}
			this.ConduitValidater.ValidateRoughness(pipeId, pressureRoughness, validationFriction, isValidating);
			// The target is the gravity method resolved and cached by GetFrictionMethod.
			switch (this.GetFrictionMethod())
			{
				case HmFrictionMethodEnum.Mannings:
					switch (pressureFrictionMethodType)
					{
						case HmFrictionMethodEnum.DarcyWeisbach:
							return RoughnessConversionLibrary.GetManningsNFromDarcyWeisbachE(pressureRoughness);
						case HmFrictionMethodEnum.HazenWilliams:
							return RoughnessConversionLibrary.GetManningsNFromHazenWilliamsC(pressureRoughness);
						case HmFrictionMethodEnum.Mannings:
							gravityPressureSameFrictionMethod = true;
							return pressureRoughness;
						case HmFrictionMethodEnum.Kutters:
							return RoughnessConversionLibrary.GetManningsNFromKuttersN(pressureRoughness);
						default:
							return pressureRoughness;
					}
				case HmFrictionMethodEnum.HazenWilliams:
					switch (pressureFrictionMethodType)
					{
						case HmFrictionMethodEnum.DarcyWeisbach:
							// There is no direct e-to-C conversion here, so e is turned into
							// Manning's n first and n into C.
							double manningRoughness1 = RoughnessConversionLibrary.GetManningsNFromDarcyWeisbachE(pressureRoughness);
							return RoughnessConversionLibrary.GetHazenWilliamsCFromManningsN(manningRoughness1);
						case HmFrictionMethodEnum.HazenWilliams:
							gravityPressureSameFrictionMethod = true;
							return pressureRoughness;
						case HmFrictionMethodEnum.Mannings:
							return RoughnessConversionLibrary.GetHazenWilliamsCFromManningsN(pressureRoughness);
						case HmFrictionMethodEnum.Kutters:
							double manningRoughness2 = RoughnessConversionLibrary.GetManningsNFromKuttersN(pressureRoughness);
							return RoughnessConversionLibrary.GetHazenWilliamsCFromManningsN(manningRoughness2);
						default:
							return pressureRoughness;
					}
				case HmFrictionMethodEnum.DarcyWeisbach:
					double darcyWeisbachRoughness;
					switch (pressureFrictionMethodType)
					{
						case HmFrictionMethodEnum.DarcyWeisbach:
							gravityPressureSameFrictionMethod = true;
							return pressureRoughness;
						case HmFrictionMethodEnum.HazenWilliams:
							double manningRoughness = RoughnessConversionLibrary.GetManningsNFromHazenWilliamsC(pressureRoughness);
							darcyWeisbachRoughness = RoughnessConversionLibrary.GetDarcyWeisbachEFromManningsN(manningRoughness);
							// A converted e at or below 1e-13 draws a warning; the value is still
							// returned.
							if (darcyWeisbachRoughness <= 1e-13)
								this.ConduitValidater.CreateUserNotification(NotificationLevel.Warning, pipeId, ((int)MessageKeys.StormSewer_Validation_VILDWRC).ToString(), isValidating);
							return darcyWeisbachRoughness;
						case HmFrictionMethodEnum.Mannings:
							darcyWeisbachRoughness = RoughnessConversionLibrary.GetDarcyWeisbachEFromManningsN(pressureRoughness);
							if (darcyWeisbachRoughness <= 1e-13)
								this.ConduitValidater.CreateUserNotification(NotificationLevel.Warning, pipeId, ((int)MessageKeys.StormSewer_Validation_VILDWRC).ToString(), isValidating);
							return darcyWeisbachRoughness;
						case HmFrictionMethodEnum.Kutters:
							double manningRoughness2 = RoughnessConversionLibrary.GetManningsNFromKuttersN(pressureRoughness);
							return RoughnessConversionLibrary.GetDarcyWeisbachEFromManningsN(manningRoughness2);
						default:
							return pressureRoughness;
					}
				case HmFrictionMethodEnum.Kutters:
					switch (pressureFrictionMethodType)
					{
						case HmFrictionMethodEnum.DarcyWeisbach:
							return RoughnessConversionLibrary.GetManningsNFromDarcyWeisbachE(pressureRoughness);
						case HmFrictionMethodEnum.HazenWilliams:
							return RoughnessConversionLibrary.GetManningsNFromHazenWilliamsC(pressureRoughness);
						case HmFrictionMethodEnum.Mannings:
							return RoughnessConversionLibrary.GetKuttersNFromManningsN(pressureRoughness);
						case HmFrictionMethodEnum.Kutters:
							gravityPressureSameFrictionMethod = true;
							return pressureRoughness;
						default:
							return pressureRoughness;
					}
			}
			// Reached when the gravity method is none of the four, such as NoFriction.
			return 0;
		}
		#endregion

		#region private methods
		/// <summary>
		/// Bulk-reads the conduit physical and topology maps that CreateConduitDataList uses and
		/// stores the invert and topology maps in fields. Lengths, inverts, rise, span and diameter
		/// are read in feet; flags, barrel counts, shape and roughness type are read without a
		/// unit.
		/// </summary>
		private void ReadConduitPhysicalData(out IDictionary setInvertToUpstreamMap, out IDictionary upstreamInvertMap,
											out IDictionary setInvertToDownstreamMap, out IDictionary downstreamInvertMap,
											out IDictionary isUserDefinedLengthMap, out IDictionary userDefinedLengthMap,
											out IDictionary conduitRiseMap, out IDictionary conduitSpanMap, out IDictionary conduitDiameterMap, out IDictionary numberOfBarrelsMap,
											out IDictionary conduitShapeMap, out IDictionary roughnessTypeMap, out IDictionary scaledLengthMap,
											out IDictionary startNodeIdMap, out IDictionary stopNodeIdMap)
		{
			
			// Three fields, SetInvertToUpstream, UpstreamInvert and DnstreamInvert
			// are defined in the base domain model, StormCADPhysicalModel.
			// In the base, the three fields are defined at the model level and the
			// storage for those fields is the non-alternative storage for the
			// PhysicalLink. The Conduit model uses the storage in the base.
			// Because the Gravity engines don't support the Alternative sets, the 
			// Gravity Derived Engine creates derived data fields to overlay those
			// non-Alternative fields. The consumers of StormCADPhysicalModel
			// base model always asks for a DomainElementField that can be
			// called Physical_SetInvertToUpstream. If the Gravity engine is running
			// that request will be intercepted by the Gravity Derived engine
			// which will return the appropriate field i.e. the derived field 
			// overlay. When the MelrevikEngine is running by itself, that request 
			// by the base model will return the generic field in the base model.
			// In that case we used the base model -to limit the number of fields
			// that are contained in the Engine dll.
			IFieldCollectionDataReader physicalDataReader;
			IFieldCollectionDataReader physicalLinkBaseDataReader;
			// When IsRunningSewerGEMS is set, the invert fields come from the physical link and
			// the length fields from the base link, through two separate readers.
			if (this.EngineDataReader.IsRunningSewerGEMS)
			{
				physicalDataReader = EngineInput.GetDomainElementDataReader(ElementGroupEnum.Physical, DomainElementTypeNames.PhysicalLink, new string[] {
					StormCADPhysicalFieldEnum.Physical_SetInvertToUpstream,
					StormCADPhysicalFieldEnum.Physical_UpstreamInvert,
					StormCADPhysicalFieldEnum.Physical_SetInvertToDownstream,
					StormCADPhysicalFieldEnum.Physical_DownstreamInvert});

				physicalLinkBaseDataReader = EngineInput.GetDomainElementDataReader(ElementGroupEnum.Physical, DomainElementTypeNames.BaseLink, new string[] {
						StormCADPhysicalFieldEnum.Physical_IsUserDefinedLength,
						StormCADPhysicalFieldEnum.Physical_UserDefinedLength});
			}
			else
			{
				physicalDataReader = EngineInput.GetDomainElementDataReader(ElementGroupEnum.Physical, DomainElementTypeNames.GravityLinkBase, new string[] {
					StormCADPhysicalFieldEnum.Physical_SetInvertToUpstream, StormCADPhysicalFieldEnum.Physical_UpstreamInvert,
					StormCADPhysicalFieldEnum.Physical_SetInvertToDownstream, StormCADPhysicalFieldEnum.Physical_DownstreamInvert,
					StormCADPhysicalFieldEnum.Physical_IsUserDefinedLength, StormCADPhysicalFieldEnum.Physical_UserDefinedLength});
				// When the Melrevik engine runs alone, one reader supplies both the invert fields
				// and the length fields.
				physicalLinkBaseDataReader = physicalDataReader;
			}

			// Each value is requested by field name from the reader built above with the same
			// names; a name missing from that list is not one this reader was asked for.
			setInvertToUpstreamMap = physicalDataReader.GetValues(StormCADPhysicalFieldEnum.Physical_SetInvertToUpstream);
			upstreamInvertMap = physicalDataReader.GetValues(StormCADPhysicalFieldEnum.Physical_UpstreamInvert, UnitConversionManager.UnitIndex.Feet);
			setInvertToDownstreamMap = physicalDataReader.GetValues(StormCADPhysicalFieldEnum.Physical_SetInvertToDownstream);
			downstreamInvertMap = physicalDataReader.GetValues(StormCADPhysicalFieldEnum.Physical_DownstreamInvert, UnitConversionManager.UnitIndex.Feet);
			isUserDefinedLengthMap = physicalLinkBaseDataReader.GetValues(StormCADPhysicalFieldEnum.Physical_IsUserDefinedLength);
			userDefinedLengthMap = physicalLinkBaseDataReader.GetValues(StormCADPhysicalFieldEnum.Physical_UserDefinedLength, UnitConversionManager.UnitIndex.Feet);

			// Rise, span, diameter, barrel count, shape and roughness type for all conduits come
			// from one physical reader.
			IFieldCollectionDataReader conduitDataReader = EngineInput.GetDomainElementDataReader(ElementGroupEnum.Physical, DomainElementTypeNames.Conduit, new string[] {
				ConduitFieldEnum.ConduitRise, ConduitFieldEnum.ConduitSpan, ConduitFieldEnum.ConduitDiameter,
				StormCADPhysicalFieldEnum.Physical_NumberOfBarrels, ConduitFieldEnum.ConduitShape,
				ConduitFieldEnum.RoughnessType});
			conduitRiseMap = conduitDataReader.GetValues(ConduitFieldEnum.ConduitRise, UnitConversionManager.UnitIndex.Feet);
			conduitSpanMap = conduitDataReader.GetValues(ConduitFieldEnum.ConduitSpan, UnitConversionManager.UnitIndex.Feet);
			conduitDiameterMap = conduitDataReader.GetValues(ConduitFieldEnum.ConduitDiameter, UnitConversionManager.UnitIndex.Feet);
			IField numBarresField = GetAlternativeField(StormCADPhysicalFieldEnum.Physical_NumberOfBarrels,
				AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
			numberOfBarrelsMap = conduitDataReader.GetValues(StormCADPhysicalFieldEnum.Physical_NumberOfBarrels);

			IField conduitShapeField = GetAlternativeField(ConduitFieldEnum.ConduitShape,
				AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
			conduitShapeMap = conduitDataReader.GetValues(ConduitFieldEnum.ConduitShape);
			roughnessTypeMap = conduitDataReader.GetValues(ConduitFieldEnum.RoughnessType);

			IField lengthField = EngineInput.DomainDataSet.FieldManager.ResultField(
				StormCADDerivedLinkFieldEnum.DerivedLinkResults_UnifiedLength,
				"GravityDerivedEngine", "DerivedLinkResults");
			((IUnitizedField)lengthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			// The scaled length is the unified length result of GravityDerivedEngine, in feet, not
			// the geometry field that GetLength reads.
			scaledLengthMap = lengthField.GetValues();

			// Start and stop node ids come from the HMI data set topology group for conduits.
			IFieldCollectionDataReader startStopNodeDataReader = EngineInput.GetDomainElementDataReader(ElementGroupEnum.HMIDataSetTopology, DomainElementTypeNames.Conduit, new string[] {
				StormCADTopologyFieldEnum.HMITopologyStartNodeID,
				StormCADTopologyFieldEnum.HMITopologyStopNodeID});
			startNodeIdMap = startStopNodeDataReader.GetValues(StormCADTopologyFieldEnum.HMITopologyStartNodeID);
			stopNodeIdMap = startStopNodeDataReader.GetValues(StormCADTopologyFieldEnum.HMITopologyStopNodeID);

			// ValidateConduitAdverseSlopes and GetConduitInvertAtNode read these fields; the
			// topology ones replace anything the node id properties loaded earlier.
			m_setInvertToUpstreamMap = setInvertToUpstreamMap;
			m_upstreamInvertMap = upstreamInvertMap;
			m_setInvertToDownstreamMap = setInvertToDownstreamMap;
			m_downstreamInvertMap = downstreamInvertMap;
			m_startNodeIdMap = (IHmIDToObjectDictionary)startNodeIdMap;
			m_stopNodeIdMap = (IHmIDToObjectDictionary)stopNodeIdMap;
		}

		/// <summary>
		/// Returns the stored start node map. When it is still null, it loads the start and stop
		/// maps together from one topology reader, so both always come from the same read.
		/// </summary>
		public override IHmIDToObjectDictionary StartNodeIDMap
		{
			get
			{
				if (m_startNodeIdMap == null)
				{
					IFieldCollectionDataReader startStopNodeDataReader = EngineInput.GetDomainElementDataReader(ElementGroupEnum.HMIDataSetTopology, DomainElementTypeNames.Conduit, new string[] {
						StormCADTopologyFieldEnum.HMITopologyStartNodeID,
						StormCADTopologyFieldEnum.HMITopologyStopNodeID});
					m_startNodeIdMap = (IHmIDToObjectDictionary)startStopNodeDataReader.GetValues(StormCADTopologyFieldEnum.HMITopologyStartNodeID);
					m_stopNodeIdMap = (IHmIDToObjectDictionary)startStopNodeDataReader.GetValues(StormCADTopologyFieldEnum.HMITopologyStopNodeID);
				}

				return m_startNodeIdMap;
			}
		}

		/// <summary>
		/// Mirrors StartNodeIDMap: either property fills both fields, so whichever is read first
		/// loads the pair.
		/// </summary>
		public override IHmIDToObjectDictionary StopNodeIDMap
		{
			get
			{
				if (m_stopNodeIdMap == null)
				{
					IFieldCollectionDataReader startStopNodeDataReader = EngineInput.GetDomainElementDataReader(ElementGroupEnum.HMIDataSetTopology, DomainElementTypeNames.Conduit, new string[] {
						StormCADTopologyFieldEnum.HMITopologyStartNodeID,
						StormCADTopologyFieldEnum.HMITopologyStopNodeID});
					m_startNodeIdMap = (IHmIDToObjectDictionary)startStopNodeDataReader.GetValues(StormCADTopologyFieldEnum.HMITopologyStartNodeID);
					m_stopNodeIdMap = (IHmIDToObjectDictionary)startStopNodeDataReader.GetValues(StormCADTopologyFieldEnum.HMITopologyStopNodeID);
					
				}

				return m_stopNodeIdMap;
			}
		}

		/// <summary>
		/// Picks a lateral's invert at a node by node type: a nonzero ground elevation minus
		/// LateralInvertToGround comes first, then the node's own invert, then 0.0. A ground of 105
		/// with LateralInvertToGround of 6 gives 99. A ground of exactly 0 counts as unset. Every
		/// branch assigns a value, so the starting NaN is never returned.
		/// </summary>
		protected override double GetLateralInvertAtNode(int endNodeId)
		{
			double invert = Double.NaN;
			switch (EngineInput.DomainDataSet.DomainElementTypeID(endNodeId))
			{
				case (int)DomainElementType.CrossSectionNodeElementManager:
					// A ground entry must both exist and be nonzero to be used; a stored 0 falls
					// through to the invert map.
					if (((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).CrosssectionNodeGroundElevationMap.Contains(endNodeId)
						&& ((double)((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).CrosssectionNodeGroundElevationMap[endNodeId])!= 0d)
					{
						invert = (double)((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).CrosssectionNodeGroundElevationMap[endNodeId] - base.LateralInvertToGround;
					}
					else if (((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).CrossSectionInvertMap.Contains(endNodeId))
					{
						invert = ((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).CrossSectionInvertMap[endNodeId];
					}
					else
					{
						invert = 0.0;
					}
					break;
				case (int)DomainElementType.Headwall:
					if (((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).HeadwallGroundElevationMap.Contains(endNodeId)
						&& ((double)((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).HeadwallGroundElevationMap[endNodeId])!=0d)
					{
						invert = ((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).HeadwallGroundElevationMap[endNodeId] - base.LateralInvertToGround;
					}
					else if (((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).HeadwallCrossSectionInvertMap.Contains(endNodeId))
					{
						invert = ((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).HeadwallCrossSectionInvertMap[endNodeId];
					}
					else
					{
						invert = 0.0;
					}
					break;
				case (int)DomainElementType.PropertyConnectionElementManager:
					if (((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).PropConnectionGroundMap.Contains(endNodeId)
						&& ((double)((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).PropConnectionGroundMap[endNodeId])!=0d)
					{
						invert = ((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).PropConnectionGroundMap[endNodeId] - base.LateralInvertToGround;
					}
					else if (((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).PropConnectionInvertMap.Contains(endNodeId))
					{
						invert = ((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).PropConnectionInvertMap[endNodeId];
					}
					else
					{
						invert = 0.0;
					}
					break;
				case (int)DomainElementType.AirValveElementManager:
					if (((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).AirValveGroundElevationMap.Contains(endNodeId)
						&& ((double)((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).AirValveGroundElevationMap[endNodeId])!=0d)
					{
						invert = ((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).AirValveGroundElevationMap[endNodeId] - base.LateralInvertToGround;
					}
					else if (((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).AirValveInvertElevationMap.Contains(endNodeId))
					{
						invert = ((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).AirValveInvertElevationMap[endNodeId];
					}
					else
					{
						invert = 0.0;
					}
					break;
				// Manholes and every node type not listed above use the gravity node maps.
				case (int)DomainElementType.ManholeElementManager:
				default:
					if (EngineDataReader.ManholeDataReader.GravityNodeGroundElevationMap.Contains(endNodeId)
						&& (double)EngineDataReader.ManholeDataReader.GravityNodeGroundElevationMap[endNodeId] != 0d)
					{
						invert = EngineDataReader.ManholeDataReader.GravityNodeGroundElevationMap[endNodeId] - base.LateralInvertToGround;
					}
					else if (EngineDataReader.ManholeDataReader.PhysicalNodeInvertElevationMap.Contains(endNodeId))
					{
						invert = EngineDataReader.ManholeDataReader.PhysicalNodeInvertElevationMap[endNodeId];
					}
					else
					{
						invert = 0.0;
					}
					break;
			}

			return invert;
		}

		/// <summary>
		/// Wet wells give their derived sump elevation; pumps, cross-section nodes and headwalls
		/// give their own invert maps; every other node type uses the physical node invert map.
		/// Each lookup unboxes the map value, so the node must be present in the map for its type.
		/// </summary>
		protected override double GetNodeInvert(int nodeId)
		{
			switch ((DomainElementType)EngineInput.DomainDataSet.DomainElementTypeID(nodeId))
			{
				case DomainElementType.WetWellElementManager:
					return (double)((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).GetDerivedWetWellSumpElevation(nodeId);
				case DomainElementType.PumpElementManager:
					return (double)((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).PumpInvertMap[nodeId];
				case DomainElementType.CrossSectionNodeElementManager:
					return (double)((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).CrossSectionInvertMap[nodeId];
				case DomainElementType.Headwall:
					return (double)((MelrevikManholeDataReader)EngineDataReader.ManholeDataReader).HeadwallCrossSectionInvertMap[nodeId];
			}

			return (double)EngineDataReader.ManholeDataReader.PhysicalNodeInvertElevationMap[nodeId];
		}

		/// <summary>
		/// Returns the conduit invert at nodeId. For the real start and stop nodes it honors the
		/// set-invert-to-node flags. When nodeId is not an end of the conduit, it is accepted only
		/// if it is the basin upstream of a pond or headwall end, or the element named by an outlet
		/// or headwall whose boundary is RENDATIAWithNode. Any other node throws.
		/// </summary>
		private double GetConduitInvertAtNode(int conduitId, int nodeId)
		{
			// Reads the stored maps directly, so CreateConduitDataList must have run first.
			int startNodeId = (int)this.m_startNodeIdMap[conduitId];
			int stopNodeId = (int)this.m_stopNodeIdMap[conduitId];

			if (nodeId == startNodeId)
			{
				// The flag is compared with Equals(false), so only a stored false takes the
				// conduit's own invert; any other stored value takes the node invert.
				return this.m_setInvertToUpstreamMap[conduitId].Equals(false)
					? (double)this.m_upstreamInvertMap[conduitId] : GetNodeInvert((int)this.m_startNodeIdMap[conduitId]);
			}
			else if (nodeId == stopNodeId)
			{
				return this.m_setInvertToDownstreamMap[conduitId].Equals(false)
					? (double)this.m_downstreamInvertMap[conduitId] : GetNodeInvert((int)this.m_stopNodeIdMap[conduitId]);
			}
			else
			{
				// From here on nodeId is neither end of the conduit; it is matched against the
				// elements an end node points to.
				int startType = EngineInput.DomainDataSet.DomainElementTypeID(startNodeId);
				// Check if the end node of the conduit is a basin node.
				// If it is, then we need to take the resulting invert to be the appropriate invert.
				if (startType == (int)DomainElementType.PondElementManager || startType == (int)DomainElementType.Headwall)
				{
					// The upstream basin id is read from the physical alternative of the start
					// node's own element type.
					IField upstreamBasinIdField = this.GetAlternativeField(ModelingElementFieldEnum.Physical_UpstreamPondID, (int)AlternativeType.PhysicalAlternative, startType);
					object nodeValue = upstreamBasinIdField.GetValue(startNodeId);
					int nodeValueNum = -1;
					if (nodeValue != null && nodeValue is int)
						nodeValueNum = (int)nodeValue;
					// For a pond start the conduit's upstream invert is used as is, while a
					// headwall start honors the set-invert flag.
					if (nodeValueNum == nodeId)
					{
						if (startType == (int)DomainElementType.Headwall)
						{
							return this.m_setInvertToUpstreamMap[conduitId].Equals(false)
								? (double)this.m_upstreamInvertMap[conduitId] : GetNodeInvert(startNodeId);
						}
						else
						{
							return (double)this.m_upstreamInvertMap[conduitId];
						}
					}
				}

				// For an outlet or headwall start whose boundary condition is BoundaryElementType,
				// the element id stored on it is compared with nodeId.
				if (startType == (int)DomainElementType.Outlet || startType == (int)DomainElementType.Headwall)
				{
					IField boundaryTypeField = this.GetAlternativeField(OutletFieldEnum.BoundaryConditionType, (int)AlternativeType.BoundaryConditionAlternative, startType);
					if ((BoundaryConditionTypeEnum)boundaryTypeField.GetValue(startNodeId) == BoundaryConditionTypeEnum.BoundaryElementType)
					{
						IField linkIdField = this.GetAlternativeField("BoundaryElementType_ElementID",(int)AlternativeType.BoundaryConditionAlternative, startType);
						object nodeValue = linkIdField.GetValue(startNodeId);
						int nodeValueNum = -1;
						if (nodeValue != null && nodeValue is int)
							nodeValueNum = (int)nodeValue;

						if (nodeValueNum == nodeId)
						{
							return this.m_setInvertToUpstreamMap[conduitId].Equals(false)
						? (double)this.m_upstreamInvertMap[conduitId] : GetNodeInvert(startNodeId);
						}
					}
				}

				// The stop side repeats both checks against the stop node.
				int stopType = EngineInput.DomainDataSet.DomainElementTypeID(stopNodeId);
				// Check if the end node of the conduit is a basin node.
				// If it is, then we need to take the resulting invert to be the appropriate invert.
				if (stopType == (int)DomainElementType.PondElementManager || stopType == (int)DomainElementType.Headwall)
				{
					IField upstreamBasinIdField = this.GetAlternativeField(ModelingElementFieldEnum.Physical_UpstreamPondID, (int)AlternativeType.PhysicalAlternative, stopType);
					object nodeValue = upstreamBasinIdField.GetValue(stopNodeId);
					int nodeValueNum = -1;
					if (nodeValue != null && nodeValue is int)
						nodeValueNum = (int)nodeValue;

					// On the stop side the conduit's own downstream invert is returned without
					// reading the set-invert flag.
					if (nodeValueNum == nodeId)
						return (double)this.m_downstreamInvertMap[conduitId];
				}

				// If end node is outfall and the bc type is RENDATIA with elevation is chosen then it should use CI as the invert.
				if (stopType == (int)DomainElementType.Outlet || stopType == (int)DomainElementType.Headwall)
				{
					IField boundaryTypeField = this.GetAlternativeField(OutletFieldEnum.BoundaryConditionType, (int)AlternativeType.BoundaryConditionAlternative, stopType);
					if ((BoundaryConditionTypeEnum)boundaryTypeField.GetValue(stopNodeId) == BoundaryConditionTypeEnum.BoundaryElementType)
					{
						IField linkIdField = this.GetAlternativeField("BoundaryElementType_ElementID", (int)AlternativeType.BoundaryConditionAlternative, stopType);
						object nodeValue = linkIdField.GetValue(stopNodeId);
						int nodeValueNum = -1;
						if (nodeValue != null && nodeValue is int)
							nodeValueNum = (int)nodeValue;

						if (nodeValueNum == nodeId)
						{
							// A match through the stop node's boundary element honors the
							// downstream set-invert flag.
							return this.m_setInvertToDownstreamMap[conduitId].Equals(false)
								? (double)this.m_downstreamInvertMap[conduitId] : GetNodeInvert(stopNodeId);
						}
					}
				}

				// Reached when no rule ties nodeId to this conduit. Nothing in
				// ValidateConduitAdverseSlopes catches it, so it passes to that method's caller.
				throw new ApplicationException("Node of parsing link is not a conduit end node");
			}
		}

		/// <summary>
		/// Builds an IrregularSection from a station-elevation table, with roughness taken per
		/// segment from the single roughness map, from bank values or from per-row table values,
		/// plus a weighting method for composite roughness. For cross-section nodes the table is
		/// read by the start node id instead of the conduit id. The section is set only when the
		/// table has more than two rows.
		/// </summary>
		private void ReadIrregularChannelData(GVFConduit conduit, RoughnessTypeEnum roughnessType,
			IDictionary roughnessValueMap, bool isValidating, ref bool needToValidateSingleRoughness, DomainElementType domainElementType)
		{
			int conduitID = 0;
			IField irregularChannelField = GetAlternativeField(ConduitFieldEnum.IrregularChannelCollection, AlternativeType.PhysicalAlternative, domainElementType);

			if (domainElementType == DomainElementType.CrossSectionNodeElementManager)
				conduitID = conduit.StartNodeID;
			else
				conduitID = conduit.HmiID;

			// The weighting choice is read by the same id as the table, so a cross-section node
			// supplies both.
			WeightingRoughnessMethod weightRoughnessType = (WeightingRoughnessMethod) WeightingRoughnessTypeField(domainElementType).GetValue(conduitID);
			Syrofen.Hydraulics.UniformFlowSections.WeightedRoughnessMethodBase weightedRoughnessMethod = null;

			ICollectionFieldListManager channelICFListMgr = (ICollectionFieldListManager)irregularChannelField.GetValue(conduitID);
			IField stationField = channelICFListMgr.Field("IrregularChannelCollection_Station");
			IField elevationField = channelICFListMgr.Field("IrregularChannelCollection_Elevation");
			int i;
			// The table's row count sizes every working array; roughnessCoeffs and the index
			// arrays may be replaced below.
			int irregularChannelCount = channelICFListMgr.Count;

			double[] stations = new double[irregularChannelCount];
			double[] elevations = new double[irregularChannelCount];
			double[] roughnessCoeffs = new double[irregularChannelCount];
			// Start and end station indexes are stored as doubles, one pair per roughness segment.
			double[] startStationIndexes = new double[irregularChannelCount];
			double[] endStationIndexes = new double[irregularChannelCount];

			// get stationMap & elevationMap
			IDictionary stationMap = stationField.GetValues();
			IDictionary elevationMap = elevationField.GetValues();

			string sStation = TextManager.Current[StringTable.Station];
			string sStationElevation = TextManager.Current[StringTable.StationElevation];
			// user notification for not enough item in the table
			ConduitValidater.ValidateNumberOfItemsInTable(NotificationLevel.Warning, conduitID, sStationElevation, MinimumNumberOfItemsInStationElevationTable, stationMap, isValidating);
			// user notification for station and elevation are not ascending 
			ConduitValidater.ValidateDataInAscendingOrder(NotificationLevel.Warning, conduitID, sStation, sStationElevation, stationMap, isValidating);

			// load channel information
			double stationPrev = -9999999999.0;
			for(i=0; i<irregularChannelCount; i++)
			{
				double sta = (double)stationMap[i];
				// Stations that do not rise by at least 1e-13 are moved to 0.01 past the previous
				// one: 0, 5, 5, 10 become 0, 5, 5.01, 10. The large negative starting value leaves
				// the first station as read. The validations above see the raw values.
				if (sta - stationPrev < 1e-13)
					sta = stationPrev + 0.01;
				stations[i] = sta;
				elevations[i] = (double)elevationMap[i];
				stationPrev = sta;
			}

			// Elevations are validated after loading; the stored values are not changed by it.
			ConduitValidater.ValidateIrregularChannelsElevationValues(conduitID, elevations, isValidating);
			// validate channel roughness
			if (irregularChannelCount > 0)
			{
				// Bank and segment roughness are read for the current friction method. An
				// unhandled method or roughness type leaves roughnessCoeffs at its zero-filled
				// default.
				HmFrictionMethodEnum FrictionMethod = this.GetFrictionMethod();
				// validate roughness equal to 0 in validation class
				// read roughness & validation
				switch (FrictionMethod)
				{
					case HmFrictionMethodEnum.Mannings:
						switch (roughnessType)
						{
							case RoughnessTypeEnum.BankChannel_RoughnessType:
								ValidateBankChannelRoughness(conduitID, LeftBankManningsNField(DomainElementType.ConduitElementManager),
									ChannelManningsNField(DomainElementType.ConduitElementManager), RightBankManningsNField(DomainElementType.ConduitElementManager),
									FrictionMethod, out roughnessCoeffs, isValidating);
								break;
							case RoughnessTypeEnum.HorizontalSegment_RoughnessType:
								ValidateHorizontalSegmentRoughness(conduitID,
									channelICFListMgr.Field("IrregularChannelCollection_ManningsN"), FrictionMethod, out roughnessCoeffs, isValidating);
								break;
						}
						break;

					case HmFrictionMethodEnum.HazenWilliams:
						switch (roughnessType)
						{
							case RoughnessTypeEnum.BankChannel_RoughnessType:
								ValidateBankChannelRoughness(conduitID, LeftBankHazenWilliamsCField(DomainElementType.ConduitElementManager),
									ChannelHazenWilliamsCField(DomainElementType.ConduitElementManager), RightBankHazenWilliamsCField(DomainElementType.ConduitElementManager),
									FrictionMethod, out roughnessCoeffs, isValidating);
								break;
							case RoughnessTypeEnum.HorizontalSegment_RoughnessType:
								ValidateHorizontalSegmentRoughness(conduitID,
									channelICFListMgr.Field("IrregularChannelCollection_HazenWilliamsC"), FrictionMethod, out roughnessCoeffs, isValidating);
								break;
						}
						break;
					case HmFrictionMethodEnum.DarcyWeisbach:
						switch (roughnessType)
						{
							case RoughnessTypeEnum.BankChannel_RoughnessType:
								ValidateBankChannelRoughness(conduitID, LeftBankDarcyWeisbachEField(DomainElementType.ConduitElementManager),
									ChannelDarcyWeisbachEField(DomainElementType.ConduitElementManager), RightBankDarcyWeisbachEField(DomainElementType.ConduitElementManager),
									FrictionMethod, out roughnessCoeffs, isValidating);
								break;
							case RoughnessTypeEnum.HorizontalSegment_RoughnessType:
								ValidateHorizontalSegmentRoughness(conduitID,
									channelICFListMgr.Field("IrregularChannelCollection_DarcyWeisbachE"), FrictionMethod, out roughnessCoeffs, isValidating);
								break;
						}
						break;
					case HmFrictionMethodEnum.Kutters:
						switch (roughnessType)
						{
							case RoughnessTypeEnum.BankChannel_RoughnessType:
								ValidateBankChannelRoughness(conduitID, LeftBankKuttersNField(DomainElementType.ConduitElementManager),
									ChannelKuttersNField(DomainElementType.ConduitElementManager), RightBankKuttersNField(DomainElementType.ConduitElementManager),
									FrictionMethod, out roughnessCoeffs, isValidating);
								break;
							case RoughnessTypeEnum.HorizontalSegment_RoughnessType:
								ValidateHorizontalSegmentRoughness(conduitID,
									channelICFListMgr.Field("IrregularChannelCollection_KuttersN"), FrictionMethod, out roughnessCoeffs, isValidating);
								break;
						}
						break;
				}

				switch (roughnessType)
				{
					// Single roughness is one segment running from index 0 to index 1.
					case RoughnessTypeEnum.Single_RoughnessType:
						roughnessCoeffs = new double[] { (double)roughnessValueMap[conduitID] };
						startStationIndexes = new double[1];
						endStationIndexes = new double[] { 1.0 };
						break;
					case RoughnessTypeEnum.BankChannel_RoughnessType:
						double leftBankStation = LeftBankStationField(domainElementType).GetDoubleValue(conduitID);
						double rightBankStation = RightBankStationField(domainElementType).GetDoubleValue(conduitID);

						// Find the index of the station where the left and right banks are on that
						// station.
						int leftBankStationFoundIndex = -1;
						int rightBankStationFoundIndex = -1;
						for (int i2 = 0; i2 < stations.Length; ++i2)
						{
							// Bank stations are matched by exact equality, so a station moved by
							// the 0.01 adjustment above no longer matches, and a station matched
							// twice keeps its last index.
							if (stations[i2].Equals(leftBankStation))
								leftBankStationFoundIndex = i2;
							if (stations[i2].Equals(rightBankStation))
								rightBankStationFoundIndex = i2;
						}

						// If the bank station is not found in the station array,
						// give the user the errored notification that the bank station is not found in the
						// defined station-elevation relationship table.
						if (leftBankStationFoundIndex < 0)
						{
							ConduitValidater.CreateUserNotification(NotificationLevel.Warning, conduitID, ((int)MessageKeys.StormCADDynamic_Validation_BSNFISET).ToString(), string.Empty, new object[] { TextManager.Current[StringTable.IrregularChannelType_LeftBankStation] }, isValidating);
						}
						if (rightBankStationFoundIndex < 0)
						{
							ConduitValidater.CreateUserNotification(NotificationLevel.Warning, conduitID, ((int)MessageKeys.StormCADDynamic_Validation_BSNFISET).ToString(), string.Empty, new object[] { TextManager.Current[StringTable.IrregularChannelType_RightBankStation] }, isValidating);
						}
						if (leftBankStationFoundIndex >= 0 && rightBankStationFoundIndex >=0 && leftBankStationFoundIndex == rightBankStationFoundIndex)
						{
							ConduitValidater.CreateUserNotification(NotificationLevel.Warning, conduitID, ((int)MessageKeys.StormCADDynamic_Validation_BSSSNFISET).ToString(), string.Empty, new object[] { TextManager.Current[StringTable.IrregularChannelType_LeftBankStation], 
							TextManager.Current[StringTable.IrregularChannelType_RightBankStation] }, isValidating);
						}

						// Three segments run from the start to the left bank, from the left bank
						// to the right bank, and from the right bank to the last station. With six
						// stations and banks at indexes 1 and 4, the starts are 0, 1, 4 and the
						// ends 1, 4, 5. An unmatched bank leaves -1 in both arrays after its
						// warning.
						startStationIndexes = new double[3];
						startStationIndexes[0] = 0;
						startStationIndexes[1] = leftBankStationFoundIndex;
						startStationIndexes[2] = rightBankStationFoundIndex;

						endStationIndexes = new double[3];
						endStationIndexes[0] = leftBankStationFoundIndex;
						endStationIndexes[1] = rightBankStationFoundIndex;
						endStationIndexes[2] = stations.Length - 1;

						break;
					case RoughnessTypeEnum.HorizontalSegment_RoughnessType:
						// One segment per adjacent pair of stations: four stations give starts 0,
						// 1, 2 and ends 1, 2, 3.
						startStationIndexes = new double[stationMap.Count - 1];
						endStationIndexes = new double[stationMap.Count - 1];
						for (int i2 = 0; i2 < startStationIndexes.Length; ++i2)
						{
							startStationIndexes[i2] = i2;
							endStationIndexes[i2] = i2 + 1;
						}
						break;
				}

				// Any weighting value not listed leaves the method null.
				switch (weightRoughnessType)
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
			}

			// A section needs at least three points, the same minimum the table warning uses. A
			// shorter table leaves ConduitSection unchanged.
			if (irregularChannelCount > 2)
			{
				IrregularSection conduitSection
					= new IrregularSection(stations, elevations, roughnessCoeffs, startStationIndexes, endStationIndexes, weightedRoughnessMethod);
				conduit.ConduitSection = conduitSection;
			}
		}

		/// <summary>
		/// Returns the first index whose station lies within 1e-13 of the value, or 0 when none
		/// does, so a miss cannot be told apart from a match at index 0.
		/// </summary>
		protected override int GetStationIndex(double[] stations, double station)
		{
			for (int i = 0; i < stations.Length; i++)
			{
				if (Math.Abs(stations[i] - station) < 1e-13)
					return i;
			}

			return 0;
		}

		/// <summary>
		/// Builds a GVFDiversion from the conduit's rating curve, one point per row as (system
		/// flow, diverted flow), after checking row count, order and sign.
		/// StartNodeDiversionLinkMap records each start node; a second diversion from the same node
		/// draws a warning against the node id, and the link is still built.
		/// </summary>
		protected override GVFDiversion GetDiversionLink(int conduitId, int startNodeId, int stopNodeId, bool isValidating)
		{
			if (StartNodeDiversionLinkMap.Contains(startNodeId))
			{
				ConduitValidater.CreateUserNotification(NotificationLevel.Warning,
					startNodeId, ((int)MessageKeys.StormSewer_Validation_DLUSASTTN).ToString(), isValidating);
			}
			else
				StartNodeDiversionLinkMap.Add(startNodeId, 0);

			GVFDiversion gvfDiversion = new GVFDiversion();
			gvfDiversion.HmiID = conduitId;
			gvfDiversion.UpstreamNodeID = startNodeId;
			gvfDiversion.DnstreamNodeID = stopNodeId;

			// The rating curve is a collection field; its row count and both columns are read from
			// the manager returned for this conduit.
			IField ratingCurveField = GetAlternativeField(ConduitFieldEnum.DiversionRatingCurve, AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
			ICollectionFieldListManager rccfMgr = (ICollectionFieldListManager)ratingCurveField.GetValue(conduitId);
			IField systemFlowField = rccfMgr.Field("DiversionRatingCurve_SystemFlow");
			IField divertedFlowField = rccfMgr.Field("DiversionRatingCurve_DivertedFlow");

			int ratingCurveCount = rccfMgr.Count;
			IDictionary systemFlowMap = systemFlowField.GetValues();
			IDictionary divertedFlowMap = divertedFlowField.GetValues();

			// check sum of ratioCurves and cast them into gvfDiversion
			string sRatingCurve = TextManager.Current[StringTable.DiversionRatingCurve];
			string sUpstreamFlow = TextManager.Current[StringTable.UpstreamFlow];

			// These checks only post notifications; every row is still copied into the curve
			// below.
			ConduitValidater.ValidateNumberOfItemsInTable(NotificationLevel.Warning, conduitId, sRatingCurve, MinimumNumberOfItemsInRatingCurve, systemFlowMap, isValidating);
			ConduitValidater.ValidateDataInAscendingOrder(NotificationLevel.Error, conduitId, sUpstreamFlow, sRatingCurve, systemFlowMap, isValidating);
			ConduitValidater.ValidateDataNonNegative(NotificationLevel.Warning, conduitId, sUpstreamFlow, sRatingCurve, systemFlowMap, isValidating);
			string sDivertedFlow = TextManager.Current[StringTable.DivertedFlow];
			ConduitValidater.ValidateDataNonNegative(NotificationLevel.Warning, conduitId, sDivertedFlow, sRatingCurve, divertedFlowMap, isValidating);
			ConduitValidater.ValidateDataInAscendingOrderWithDupes(NotificationLevel.Warning, conduitId, sDivertedFlow, sRatingCurve, divertedFlowMap, isValidating);

			for (int i = 0; i < ratingCurveCount; i++)
			{
				double systemFlowData = (double)systemFlowMap[i];
				double divertedFlowData = (double)divertedFlowMap[i];
				Point point = new Point(systemFlowData, divertedFlowData);
				gvfDiversion.RatingCurve.Add(point);

				// A row whose diverted flow exceeds the system flow by more than 1e-13 draws a
				// warning, once per such row: system 10 with diverted 12 warns, 10 with 10 does
				// not.
				if (systemFlowData + 1e-13 < divertedFlowData)
				{
					ConduitValidater.CreateUserNotification(NotificationLevel.Warning, conduitId, ((int)MessageKeys.StormSewer_Validation_DFTBLTSF).ToString(), string.Empty, new object[] { sDivertedFlow, sUpstreamFlow, sRatingCurve }, isValidating);
				}
			}

			return gvfDiversion;
		}

		/// <summary>
		/// Delegates to SetLocalConduitConstraint, which replaces conduit.LocalConstraint with a
		/// new object.
		/// </summary>
		protected override void SetConduitConstraint(/*in-out*/GVFConduit conduit, bool isValidating)
		{
			SetLocalConduitConstraint(conduit, isValidating);
		}

		/// <summary>
		/// Acts only in a pressure-gradeline run on a design conduit. A virtual shape has design
		/// switched off and draws an error; any other shape gets its material id set and a combined
		/// material-shape id registered with the engine reader.
		/// </summary>
		protected override void SetConduitMaterialShapeType(/*in-out*/GVFConduit conduit, bool isValidating)
		{
			// For each conduit material and shape type combination, we need to tell the 
			// CCircularConduit in the solver what the correct K value is. We obtain that Kc value from the
			// database and send it onto the solver to use. Note that this only matters for the solution when
			// the solver is used to design a value that affects the flow, as is when we design the slope of
			// a link.
			if(EngineDataReader.GvfCalculationType == GVFCalculationType.PressureGradeline
				&& conduit.LocalConstraint.DesignConduit )
			{

				if (conduit.ConduitShape == ConduitShapeEnum.Virtual)
				{
					conduit.LocalConstraint.DesignConduit = false;
					ConduitValidater.CreateUserNotification(NotificationLevel.Error,
						conduit.HmiID, ((int)MessageKeys.StormSewer_Validation_DCCCUFMNDSVN).ToString(), isValidating);
				}

				else
				{
					// The recent circular conduit switch 
					string materialName = string.Empty;
					// A null or DBNull material falls back to the empty name.
					if(ConduitMaterialMap[conduit.HmiID] != null && !(ConduitMaterialMap[conduit.HmiID].Equals(System.DBNull.Value)))
						materialName = (string ) ConduitMaterialMap[conduit.HmiID];

					int materialId = EngineDataReader.GetDomainMaterialId(materialName);
					conduit.MaterialType = materialId;

					// A negative material id registers nothing. Otherwise material id 3 with a
					// shape whose enum value is 7 gives 1000 * 3 + 7 = 3007.
					if (materialId >= 0)
					{
						// We use some simple math to derive the id for the material & shape id and the
						// engine catalog knows how to parse may that id of back to the material and the shape and 
						// then look up the corresponding Kc (coefficient value)
						// material factor * 1000 + shape
						int materialShapeId = (1000 * materialId) + (int)conduit.ConduitShape;
						
						// Only the first material & shape combination is reported so that
						// the error message makes sense.
						EngineDataReader.AddDesignConduitMaterialShapeId(materialShapeId);
					}
				}
			}
		}

		/// <summary>
		/// Returns false only for a design conduit in a pressure-gradeline run.
		/// conduit.LocalConstraint must already be set, which SetConduitConstraint does before the
		/// shape switch in CreateConduitDataList.
		/// </summary>
		protected override bool CheckIfItNeedsToValidateRiseSpan(GVFConduit conduit)
		{
			// The CCircularConduit is a legacy that never gets used anymore
			// and it only gets taken as the base class for all the conduits. When the GVFSolver is
			// used to calculate the normal depth calculations, it is inconsequential what we pass
			// into the CCircularConduit to because the normal depth calculation does not use information
			// from the CCircularConduit. However, in the design implementations of the design conduits,
			// the solver will use that CIRCULAR conduit to design the slope or invert out that we want
			// to design and hence will not care about the shape of the conduit and just use the shape.
			// Since we are not using the functionality in the GVFSolver at all, we will just consider the
			// conduit shape to be a circular shape.
			if (EngineDataReader.GvfCalculationType == GVFCalculationType.PressureGradeline
				&& conduit.LocalConstraint.DesignConduit)
			{
				return false;
			}

			return true;
		}
		
		//Set conduit's local constraint - the constrait is different for different conduit
		private void SetLocalConduitConstraint(GVFConduit conduit, bool isValidating)
		{
			int linkHmiID = conduit.HmiID;

			// The three design flags are read for every conduit; everything else is read only when
			// local constraints are specified, and otherwise keeps ConduitLocalConstraint's
			// defaults.
			ConduitLocalConstraint localConstraint = new ConduitLocalConstraint();
			localConstraint.DesignConduit = (bool)DesignConduitMap[linkHmiID];
			localConstraint.DesignStartInvert = (bool)DesignStartInvertMap[linkHmiID];
			localConstraint.DesignStopInvert = (bool)DesignStopInvertMap[linkHmiID];

			localConstraint.SpecifyLocalConstraints = (bool)SpecifyLocalConduitConstraintMap[linkHmiID];
			if (localConstraint.SpecifyLocalConstraints)
			{
				localConstraint.IsPartFullDesign = (bool)LocalPerformPartFullDesignMap[linkHmiID];
				if (localConstraint.IsPartFullDesign)
				{
					double designPercentFull = (double)LocalDesignPercentFullMap[linkHmiID];
					localConstraint.DesignPercentFull = designPercentFull;
					// Range checks in this method fire only in pressure-gradeline runs; values are
					// stored either way. A percent full of 0 or above 100 draws a warning: 0 or
					// 105 both trigger it, 50 does not.
					if (designPercentFull < 1e-13 && EngineDataReader.GvfCalculationType == GVFCalculationType.PressureGradeline)
					{
						string percentDescr = TextManager.Current[StringTable.PercentageFull];
						ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, linkHmiID, percentDescr, isValidating);
					}
					if (designPercentFull > 100 && EngineDataReader.GvfCalculationType == GVFCalculationType.PressureGradeline)
					{
						string percentDescr = TextManager.Current[StringTable.PercentageFull];
						ConduitValidater.CreateUserNotification(NotificationLevel.Warning, linkHmiID, ((int)MessageKeys.StormSewer_Validation_PFBTRVFF).ToString(), string.Empty, new object[] { percentDescr, 100 }, isValidating);
					}
				}

				// A negative minimum cover draws a warning; zero passes.
				localConstraint.MinCover = (double)LocalMinCoverMap[linkHmiID];
				if (localConstraint.MinCover < 0 && EngineDataReader.GvfCalculationType == GVFCalculationType.PressureGradeline)
				{
					string minCoverDescr = TextManager.Current[StringTable.MinumumCover];
					ConduitValidater.CreateValueNegativeNotification(NotificationLevel.Warning, linkHmiID, minCoverDescr, isValidating);
				}

				localConstraint.MaxCover = (double)LocalMaxCoverMap[linkHmiID];
				// A minimum cover above the maximum draws a warning; equal values pass.
				if (localConstraint.MinCover > localConstraint.MaxCover && EngineDataReader.GvfCalculationType == GVFCalculationType.PressureGradeline)
				{
					string minCoverDescr = TextManager.Current[StringTable.MinumumCover];
					string maxCoverDesr = TextManager.Current[StringTable.MaximumCover];
					ConduitValidater.CreateUserNotification(NotificationLevel.Warning, linkHmiID, ((int)MessageKeys.StormSewer_Validation_PFBTRVFF).ToString(), string.Empty, new object[] { minCoverDescr, maxCoverDesr }, isValidating);
				}

				// A minimum slope within 1e-13 of zero or below draws a warning.
				localConstraint.MinSlope = (double)LocalMinSlopeMap[linkHmiID];
				if (localConstraint.MinSlope < 1e-13 && EngineDataReader.GvfCalculationType == GVFCalculationType.PressureGradeline)
				{
					string minSlopeDescr = TextManager.Current[StringTable.MinumumSlope];
					ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, linkHmiID, minSlopeDescr, isValidating);
				}

				localConstraint.MaxSlope = (double)LocalMaxSlopeMap[linkHmiID];
				// A minimum slope above the maximum draws a warning; equal values pass.
				if (localConstraint.MinSlope > localConstraint.MaxSlope && EngineDataReader.GvfCalculationType == GVFCalculationType.PressureGradeline)
				{
					string minSlopeDescr = TextManager.Current[StringTable.MinumumSlope];
					string maxSlopeDesr = TextManager.Current[StringTable.MaximumSlope];
					ConduitValidater.CreateUserNotification(NotificationLevel.Warning, linkHmiID, ((int)MessageKeys.StormSewer_Validation_PFBTRVFF).ToString(), string.Empty, new object[] { minSlopeDescr, maxSlopeDesr }, isValidating);
				}

				// A negative minimum velocity draws a warning; zero passes, and a minimum above
				// the maximum is checked next.
				localConstraint.MinVelocity = (double)LocalMinVelocityMap[linkHmiID];
				if (localConstraint.MinVelocity < 0 && EngineDataReader.GvfCalculationType == GVFCalculationType.PressureGradeline)
				{
					string minVelocityDescr = TextManager.Current[StringTable.MinumumVelocity];
					ConduitValidater.CreateValueNegativeNotification(NotificationLevel.Warning, linkHmiID, minVelocityDescr, isValidating);
				}

				localConstraint.MaxVelocity = (double)LocalMaxVelocityMap[linkHmiID];
				if (localConstraint.MinVelocity > localConstraint.MaxVelocity && EngineDataReader.GvfCalculationType == GVFCalculationType.PressureGradeline)
				{
					string minVelocityDescr = TextManager.Current[StringTable.MinumumVelocity];
					string maxVelocityDesr = TextManager.Current[StringTable.MaximumVelocity];
					ConduitValidater.CreateUserNotification(NotificationLevel.Warning, linkHmiID, ((int)MessageKeys.StormSewer_Validation_PFBTRVFF).ToString(), string.Empty, new object[] { minVelocityDescr, maxVelocityDesr }, isValidating);
				}

				localConstraint.AllowMultipleSections = (bool)LocalAllowMultipleBarrelsMap[linkHmiID];
				if(localConstraint.AllowMultipleSections)
				{
					// The barrel maximum is read only when multiple sections are allowed, and a
					// value below 1 draws a warning.
					localConstraint.MaxNumOfSections = (int)LocalMaxBarrelsMap[linkHmiID];
					if (localConstraint.MaxNumOfSections < 1 && EngineDataReader.GvfCalculationType == GVFCalculationType.PressureGradeline)
					{
						string strMaxNumOfBarrelsField = TextManager.Current[StringTable.MaxNumOfBarrels];
						ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, linkHmiID, strMaxNumOfBarrelsField, isValidating);
					}
				}

				localConstraint.LimitSectionSize = (bool)LocalLimitSectionSizeMap[linkHmiID];
				if(localConstraint.LimitSectionSize)
				{
					// The rise limit is read only when section size is limited, and a value within
					// 1e-13 of zero or below draws a warning.
					localConstraint.MaxSectionRise = (double)LocalMaxRiseMap[linkHmiID];
					if (localConstraint.MaxSectionRise < 1e-13 && EngineDataReader.GvfCalculationType == GVFCalculationType.PressureGradeline)
					{
						string strMaxRiseField = TextManager.Current[StringTable.MaximumRise];
						ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, linkHmiID, strMaxRiseField, isValidating);
					}
				}

				// Cover settings are copied without checks.
				localConstraint.UseVariantCover = (bool) LocalUseVariableCoverMap[linkHmiID];
				localConstraint.MeasureCoverType = (MeasureCoverType)LocalMeasureCoverTypeMap[linkHmiID];
			}

			conduit.LocalConstraint = localConstraint;
		}

		/// <summary>
		/// Reads the conduit's geometry points; with three or more points the bend is the first
		/// interior one, at index 1. Two points or fewer set both coordinates to NaN. The field
		/// value is cast without a null check.
		/// </summary>
		private void ReadConduitBendingPoint(GVFConduit conduit)
		{
			GeometryPoint[] geometryPoints = (GeometryPoint[]) ConduitGeometryField.GetValue(conduit.HmiID);

			// Find the first bending point 
			if (geometryPoints.Length > 2)
			{
				GeometryPoint p1 = geometryPoints[1];
				conduit.BendX = p1.X;
				conduit.BendY = p1.Y;
			}
			else
			{
				conduit.BendX = Double.NaN;
				conduit.BendY = Double.NaN;
			}
		}

        /// <summary>
        /// Maps a library shape to the domain shape enum. Both rectangular kinds map to the
        /// rectangular channel, and any unlisted shape falls back to it too. CreateConduitDataList
        /// uses this as the second test when a library shape number differs from the stored shape.
        /// </summary>
        protected override ConduitShapeEnum GetDomainConduitShapeFromCatalogConduitShape(CatalogConduitShapeEnum catalogConduitShape)
        {
            switch (catalogConduitShape)
			{
				case CatalogConduitShapeEnum.BasketHandlePipe:
					return ConduitShapeEnum.BasketHandleConduitType;
				
				case CatalogConduitShapeEnum.Box:
					return ConduitShapeEnum.BoxConduitType;
				
				case CatalogConduitShapeEnum.CatenaryPipe:
					return ConduitShapeEnum.CatenaryConduitType;
				
				case CatalogConduitShapeEnum.CircularPipe:	// the value 139's schema stores for a circular class
				case CatalogConduitShapeEnum.Circular:
					return ConduitShapeEnum.CircularConduitType;
				
				case CatalogConduitShapeEnum.Egg:
					return ConduitShapeEnum.EggConduitType;
				
				case CatalogConduitShapeEnum.Ellipse:
					return ConduitShapeEnum.Ellipse;
				
				case CatalogConduitShapeEnum.Gothic:
					return ConduitShapeEnum.GothicConduitType;
				
				case CatalogConduitShapeEnum.Horseshoe:
					return ConduitShapeEnum.HorseshoeConduitType;
				
				case CatalogConduitShapeEnum.Irregular:
					return ConduitShapeEnum.Irregular;

                case CatalogConduitShapeEnum.IrregularClosedSectionPipe:
                    return ConduitShapeEnum.IrregularClosedSectionType;
				
				case CatalogConduitShapeEnum.Modified_Basket_Handle:
					return ConduitShapeEnum.ModifiedBasketHandle;
				
				case CatalogConduitShapeEnum.ParabolicChannel:
					return ConduitShapeEnum.ParabolicChannelType;

				case CatalogConduitShapeEnum.Arch:
					return ConduitShapeEnum.Arch;
				
				case CatalogConduitShapeEnum.Power:
					return ConduitShapeEnum.PowerChannelType;
				
				case CatalogConduitShapeEnum.Rectangular:
					return ConduitShapeEnum.RectangularChannelType;
				
				case CatalogConduitShapeEnum.RectangularRoundBottom:
					return ConduitShapeEnum.RectRoundChannelType;
				
				case CatalogConduitShapeEnum.Rectangular_open_channel:
					return ConduitShapeEnum.RectangularChannelType;

				case CatalogConduitShapeEnum.RectangularTriangularBottom:
					return ConduitShapeEnum.RectTriangleChannelType;
				
				case CatalogConduitShapeEnum.SemiCircular:
					return ConduitShapeEnum.SemiCircularConduitType;
				
				case CatalogConduitShapeEnum.SemiEllipticalPipe:
					return ConduitShapeEnum.SemiEllipseConduitType;
				
				case CatalogConduitShapeEnum.Trapezoidal:
					return ConduitShapeEnum.TrapezoidalConduitType;
				
				case CatalogConduitShapeEnum.Triangular:
					return ConduitShapeEnum.TriangularChannelType;
				default:
					// The fallback means an unlisted library shape compares as a rectangular
					// channel in the shape check.
					return ConduitShapeEnum.RectangularChannelType;
			}
        }
		#endregion

		#region Properties
        /// <summary>
        /// Creates the Melrevik validator on first use. CreateConduitDataList casts this property to
        /// MelrevikConduitValidation, so an override must return that type.
        /// </summary>
        public override IConduitValidation ConduitValidater
        {
            get
            {
                if (m_conduitValidation == null)
                m_conduitValidation = new MelrevikConduitValidation(
                    this.EngineInput.ActiveScenario, ConduitElementManager, EngineDataReader.ValidationUserNotifications );
            
                return m_conduitValidation;
            }
        }

		/// <summary>
		/// Reads the length from the conduit manager's fields rather than the bulk maps: the
		/// user-defined length when the flag is set, otherwise the scaled geometry length. Only the
		/// conveyance slope check in CreateConduitDataList uses it.
		/// </summary>
		private double GetLength(int aiConduitID)
		{
			double length;
			if ((bool)IsUserDefinedLength.GetValue(aiConduitID))
			{
				length = (double)UserDefinedLength.GetValue(aiConduitID);
			}
			else
			{
				length = (double)HMIGeometryScaledLength.GetValue(aiConduitID);
			}

			return length;
		}

		void ValidateHorizontalSegmentRoughness
			(
			int aiConduitID,
			IField afieldRoughness,
			HmFrictionMethodEnum africtionMethodTypeEnum,
			out double[] adRoughnessCoeff,
			bool isValidaing
			)
		{
			IDictionary roughnessMap = afieldRoughness.GetValues();
			adRoughnessCoeff = new
						       double[roughnessMap.Count - 1];

			for (int i = 0; i < adRoughnessCoeff.Length; i++)
			{
				adRoughnessCoeff[i] = Convert.ToDouble(roughnessMap[i]);

				// Validate roughness
				ValidateRoughnessValue(
					aiConduitID,
					TextManager.Current[afieldRoughness.Name],
					africtionMethodTypeEnum,
					adRoughnessCoeff[i],
					isValidaing);
			}
		}

		/// <summary>
		/// Reads the left bank, channel and right bank roughness for the conduit, validates each,
		/// and returns them in that order, matching the three bank segments built in
		/// ReadIrregularChannelData.
		/// </summary>
		void ValidateBankChannelRoughness
			(int aiConduitID,
			Syrofen.Domain.IUnitizedField afieldLeftRoughness,
			Syrofen.Domain.IUnitizedField afieldChannelRoughness,
			Syrofen.Domain.IUnitizedField afieldRightRougness,
			HmFrictionMethodEnum africtionMethodTypeEnum,
			out double[] adRoughnessCoeff,
			bool isValidaing
			)
		{
			double leftBankRoughness = afieldLeftRoughness.GetDoubleValue(aiConduitID);
			double channelRoughness = afieldChannelRoughness.GetDoubleValue(aiConduitID);
			double rightBankRoughness = afieldRightRougness.GetDoubleValue(aiConduitID);

			// Validate roughness
			ValidateRoughnessValue(
				aiConduitID,
				TextManager.Current[afieldLeftRoughness.Name],
				africtionMethodTypeEnum,
				leftBankRoughness,
				isValidaing);

			ValidateRoughnessValue(
				aiConduitID,
				TextManager.Current[afieldChannelRoughness.Name],
				africtionMethodTypeEnum,
				channelRoughness,
				isValidaing);

			ValidateRoughnessValue(
				aiConduitID,
				TextManager.Current[afieldRightRougness.Name],
				africtionMethodTypeEnum,
				rightBankRoughness,
				isValidaing);

			// Assign roughness
			adRoughnessCoeff = new double[]{
							       leftBankRoughness,
							       channelRoughness,
							       rightBankRoughness};
		}

		/// <summary>
		/// Hazen-Williams C must lie between 0.0001 and 249.9999, and every other method's value
		/// between 0.0000001 and 0.9999, bounds included. The tests are written negated so that
		/// NaN, which fails every comparison, also warns. The value is shown with four decimals in
		/// the current culture.
		/// </summary>
		void ValidateRoughnessValue(
			int aiConduitID,
			string astrFieldName,
			HmFrictionMethodEnum africtionMethodTypeEnum,
			double adRoughnessValue,
			bool isValidating
			)
		{
			switch (africtionMethodTypeEnum)
			{
				case HmFrictionMethodEnum.HazenWilliams:
					if (!(adRoughnessValue >= 0.0001) ||
						!(adRoughnessValue <= 249.9999))
					{
						ConduitValidater.CreateUserNotification(NotificationLevel.Warning,
							aiConduitID, ((int)MessageKeys.StormSewer_Validation_RVTORBIAIST).ToString(), string.Empty,
							new object[]
							{astrFieldName,
								adRoughnessValue.ToString("F4", CultureInfo.CurrentCulture),
								0.0001.ToString(CultureInfo.CurrentCulture),
								249.9999.ToString(CultureInfo.CurrentCulture)}, isValidating);
					}
					break;
				default:
					if (!(adRoughnessValue >= 0.0000001) ||
						!(adRoughnessValue <= 0.9999))
					{
						ConduitValidater.CreateUserNotification(NotificationLevel.Warning,
							aiConduitID, ((int)MessageKeys.StormSewer_Validation_RVTORBIAIST).ToString(), string.Empty,
							new object[]
							{astrFieldName,
								adRoughnessValue.ToString("F4", CultureInfo.CurrentCulture),
								0.0000001.ToString(CultureInfo.CurrentCulture),
								0.9999.ToString(CultureInfo.CurrentCulture)}, isValidating);
					}
					break;
			}
		}

		/// <summary>
		/// Sets both roughness and friction factor on the section when one exists, then validates
		/// the value against the cached friction method.
		/// </summary>
		void ValidateRoughness(
			GVFConduit aGVFConduit,
			int aiConduitID,
			double adRoughness,
			bool isValidating)
		{
			if (aGVFConduit.ConduitSection != null)
			{
				aGVFConduit.ConduitSection.Roughness = adRoughness;
				aGVFConduit.ConduitSection.FrictionFactor = adRoughness;
			}
			ConduitValidater.ValidateRoughness(aiConduitID,
				adRoughness, GetFrictionMethod(), isValidating);
		}

		/// <summary>
		/// Each of the four loss coefficients that is above zero posts its own error, so a conduit
		/// can receive up to four; zero or negative values pass.
		/// </summary>
		private void ValidatePipeLocalLoss(int conduitId, bool isValidating)
		{
			double localLoss = 0;
			IField contractLossField = GetAlternativeField(HeadlossFieldEnum.Headloss_ContractionLossCoefficient, (int)AlternativeType.HeadlossAlternative, (int)DomainElementType.ConduitElementManager);
			// Each coefficient is read from the headloss alternative for conduits and unboxed
			// without a null check.
			localLoss = (double)contractLossField.GetValue(conduitId);
			if (localLoss > 0)
				ConduitValidater.CreateUserNotification(NotificationLevel.Error,	conduitId, ((int)MessageKeys.StormSewer_Validation_PLLVU).ToString(), isValidating);

			IField expandLossField = GetAlternativeField(HeadlossFieldEnum.Headloss_ExpansionLossCoefficient, (int)AlternativeType.HeadlossAlternative, (int)DomainElementType.ConduitElementManager);
			localLoss = (double)expandLossField.GetValue(conduitId);
			if (localLoss > 0)
				ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduitId, ((int)MessageKeys.StormSewer_Validation_PLLVU).ToString(), isValidating);

			IField entranceLossField = GetAlternativeField(HeadlossFieldEnum.Headloss_EntranceLossCoefficient, (int)AlternativeType.HeadlossAlternative, (int)DomainElementType.ConduitElementManager);
			localLoss = (double)entranceLossField.GetValue(conduitId);
			if (localLoss > 0)
				ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduitId, ((int)MessageKeys.StormSewer_Validation_PLLVU).ToString(), isValidating);

			IField exitLossField = GetAlternativeField(HeadlossFieldEnum.Headloss_ExitLossCoefficient, (int)AlternativeType.HeadlossAlternative, (int)DomainElementType.ConduitElementManager);
			localLoss = (double)exitLossField.GetValue(conduitId);
			if (localLoss > 0)
				ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduitId, ((int)MessageKeys.StormSewer_Validation_PLLVU).ToString(), isValidating);
		}
		#endregion

		#region Private Properties
		/// <summary>
		/// Created empty on first use and kept for the life of the reader. CreateConduitDataList
		/// adds to it and then hands it to ReadLateralLinkData.
		/// </summary>
		private IDictionary<int, GVFConduit> ConduitMap
		{
			get
			{
				if (m_conduitMap == null)
					m_conduitMap = new Dictionary<int, GVFConduit>();

				return m_conduitMap;
			}
		}

		/// <summary>
		/// The conduit element manager, fetched once and used to build the validator.
		/// </summary>
		private IDomainElementManager ConduitElementManager
		{
			get
			{
				if (m_conduitManager == null)
					m_conduitManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);

				return m_conduitManager;
			}
		}

		/// <summary>
		/// Boolean user-defined length flag from the physical group, read by GetLength.
		/// </summary>
		private IField IsUserDefinedLength
		{
			get
			{
				if (m_fieldIsUserDefinedLength == null)
					m_fieldIsUserDefinedLength = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager)
						.DomainElementField(ModelingElementFieldEnum.Physical_IsUserDefinedLength, ElementGroupEnum.Physical);

				return m_fieldIsUserDefinedLength;
			}
		}

		/// <summary>
		/// User-defined length from the physical group, read by GetLength when the flag is set.
		/// </summary>
		private IField UserDefinedLength
		{
			get
			{
				if (m_fieldUserDefinedLength == null)
					m_fieldUserDefinedLength = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager)
						.DomainElementField(StormCADPhysicalFieldEnum.Physical_UserDefinedLength, ElementGroupEnum.Physical);

				return m_fieldUserDefinedLength;
			}
		}

		/// <summary>
		/// The scaled length comes from the HMI data set geometry group, not from the derived
		/// result that CreateConduitDataList uses.
		/// </summary>
		private IField HMIGeometryScaledLength
		{
			get
			{
				if (m_fieldIsHMIGeometryScaledLength == null)
					m_fieldIsHMIGeometryScaledLength = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager)
						.DomainElementField(StormCADHMIGeometryFieldEnum.HMIGeometryScaledLength, ElementGroupEnum.HmiDataSetGeometry);

				return m_fieldIsHMIGeometryScaledLength;
			}
		}
		#endregion
	}
}
