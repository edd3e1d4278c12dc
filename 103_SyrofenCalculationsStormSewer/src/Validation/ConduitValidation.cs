using System.Collections;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.StormSewer.Validation
{
	/// <summary>
	/// The checks of a conduit's input that the conduit readers make (its callers are
	/// 103's conduit and catalog conduit readers, 097's sewer conduit reader and 100's and
	/// 098's validations built on it): section sizes, roughness, slope, inverts against their nodes,
	/// barrels, lengths, infiltration and the design catalog. Each check records a notification; an
	/// error outside a validation pass ends the load (ElementValidationBase).
	/// </summary>
	public class ConduitValidation : ElementValidationBase, IConduitValidation
	{
		public ConduitValidation(int scenarioId, IList userNotifications, IModelingElementManager manager)
			: base(scenarioId, userNotifications, manager)
		{
		}

		#region IConduitValidation

		public void ValidateSpan(int id, double span, bool isValidating)
		{
			if (span <= SMALLVALUE)
				CreateUserNotification(NotificationLevel.Error, id, MessageKeys.LinkValidationSpanBelowMinimum.ToString(), isValidating);
		}

		public void ValidateRise(int id, double rise, bool isValidating)
		{
			if (rise <= SMALLVALUE)
				CreateUserNotification(NotificationLevel.Error, id, MessageKeys.LinkValidationRiseBelowMinimum.ToString(), isValidating);
		}

		public void ValidateDiameter(int id, double diameter, bool isValidating)
		{
			if (diameter <= SMALLVALUE)
				CreateUserNotification(NotificationLevel.Error, id, MessageKeys.LinkValidationCircularDiameterBelowMinimum.ToString(), isValidating);
		}

		/// <summary>
		/// Manning's n, Kutter's n and Hazen-Williams C must be above zero; a Darcy-Weisbach roughness
		/// height may be zero (a smooth wall) but not negative.
		/// </summary>
		public void ValidateRoughness(int id, double roughness, HmFrictionMethodEnum frictionMethod, bool isValidating)
		{
			bool invalid = frictionMethod == HmFrictionMethodEnum.DarcyWeisbach ? roughness < -SMALLVALUE : roughness <= SMALLVALUE;
			if (invalid)
				CreateUserNotification(NotificationLevel.Error, id, MessageKeys.GVFConduit_InvalidRoughnessValue.ToString(), string.Empty, roughness, isValidating);
		}

		/// <summary>
		/// Roughness by horizontal segments or by banks and channel needs a section with stations: an
		/// irregular or trapezoidal channel.
		/// </summary>
		public void ValidateAgainstInvalidRoughnessTypeByShapeType(int id, RoughnessTypeEnum roughnessType, ConduitShapeEnum conduitShapeType, bool isValidating)
		{
			if ((roughnessType == RoughnessTypeEnum.HorizontalSegment_RoughnessType || roughnessType == RoughnessTypeEnum.BankChannel_RoughnessType)
				&& !IsChannelWithStations(conduitShapeType))
			{
				CreateUserNotification(NotificationLevel.Error, id, MessageKeys.SWGRoughnessBankHorizontalSupportedByIrregular.ToString(), isValidating);
			}
		}

		public void ValidateAgainstInvalidRoughnessTypeByShapeType(int id, CatalogConduitRoughnessTypeEnum roughnessType, ConduitShapeEnum conduitShapeType, bool isValidating)
		{
			if ((roughnessType == CatalogConduitRoughnessTypeEnum.Irregular || roughnessType == CatalogConduitRoughnessTypeEnum.BankChannel)
				&& !IsChannelWithStations(conduitShapeType))
			{
				CreateUserNotification(NotificationLevel.Error, id, MessageKeys.SWGRoughnessBankHorizontalSupportedByIrregular.ToString(), isValidating);
			}
		}

		/// <summary>
		/// An adverse (negative) slope is allowed but warned of.
		/// </summary>
		public void ValidateSlope(int conduitId, double slope, bool isValidating)
		{
			if (slope < -SMALLVALUE)
				CreateUserNotification(NotificationLevel.Warning, conduitId, MessageKeys.LinkSlopeNegative.ToString(), isValidating);
		}

		/// <summary>
		/// A conduit end below the invert of the node it joins is warned of, naming that end.
		/// </summary>
		public void ValidateInvertWithNodeInvert(int id, double startOrStopInvert, double startOrStopNodeInvert, string startOrStopFieldName, bool isValidating)
		{
			if (startOrStopInvert < startOrStopNodeInvert - SMALLVALUE)
				CreateUserNotification(NotificationLevel.Warning, id, MessageKeys.STMLinkInvertLowerThanNodeInvert.ToString(), string.Empty,
					new object[] { startOrStopFieldName }, isValidating);
		}

		/// <summary>
		/// A catalog conduit must name a catalog entry that the catalog reader holds, and a size.
		/// </summary>
		public bool ValidateCatalogConduitSelected(int id, int catalogConduitId, string classSize, ICatalogConduitDataReader catalogConduitReader, bool isValidating)
		{
			if (catalogConduitId <= 0 || catalogConduitReader == null || !catalogConduitReader.ContainsCatalogConduit(catalogConduitId)
				|| string.IsNullOrEmpty(classSize))
			{
				CreateUserNotification(NotificationLevel.Error, id, MessageKeys.STMConduitCatalogPipeNotSelected.ToString(), isValidating);
				return false;
			}
			return true;
		}

		public void ValidateNumberOfBarrels(int id, int numOfBarrels, bool isValidating)
		{
			if (numOfBarrels < 1)
				CreateUserNotification(NotificationLevel.Error, id, MessageKeys.LinkValidationNumberOfBarrelsSmallerThanOne.ToString(), isValidating);
		}

		public void ValidateUserDefinedLength(int id, double userDefinedLength, bool isValidating)
		{
			if (userDefinedLength <= SMALLVALUE)
				CreateValueZeroOrNegativeNotification(NotificationLevel.Error, id, "Length", isValidating);
		}

		public void ValidateScaledLength(int id, double scaledLength, bool isValidating)
		{
			if (scaledLength <= SMALLVALUE)
				CreateUserNotification(NotificationLevel.Error, id, MessageKeys.STMScaledLengthIsZero.ToString(), isValidating);
		}

		/// <summary>
		/// Each conduit to be designed needs a material and a non-empty design catalog list for its
		/// material and shape; a conduit that fails is no longer designed and keeps its own size. The
		/// missing list is fatal only for a shape the designer cannot size.
		/// </summary>
		public void ValidateDesignConduitShapeAndMaterialInConduitCatalog(IList conduits, IList[,] designCatalogPipeLinks, bool isValidating)
		{
			foreach (GVFConduit conduit in conduits)
			{
				if (conduit.LocalConstraint == null || !conduit.LocalConstraint.DesignConduit)
					continue;
				int material = conduit.MaterialType;
				int shape = (int)conduit.ConduitShape;
				IList designList = null;
				if (material >= 0 && material < designCatalogPipeLinks.GetLength(0) && shape >= 0 && shape < designCatalogPipeLinks.GetLength(1))
					designList = designCatalogPipeLinks[material, shape];
				if (designList == null || designList.Count == 0)
				{
					NotificationLevel level = IsDesignablePipeShape(conduit.ConduitShape) ? NotificationLevel.Warning : NotificationLevel.Error;
					conduit.LocalConstraint.DesignConduit = false;
					CreateUserNotification(level, conduit.HmiID, MessageKeys.STMNoAvailableDesignPipeInPipeCatalog.ToString(), isValidating);
				}
			}
		}

		public void ValidateInfiltrationRate(int id, double infiltrationRate, string formatterName, bool isValidating)
		{
			if (infiltrationRate < -SMALLVALUE)
				CreateUserNotification(NotificationLevel.Error, id, MessageKeys.SWGInfiltrationRateLessThanZero.ToString(), string.Empty,
					infiltrationRate, isValidating, Unit.None, formatterName);
		}

		/// <summary>
		/// An irregular channel whose points all lie at one elevation holds no flow area.
		/// </summary>
		public void ValidateIrregularChannelsElevationValues(int domainElementID, double[] elevations, bool isValidating)
		{
			if (elevations == null || elevations.Length == 0)
				return;
			double min = elevations[0], max = elevations[0];
			foreach (double elevation in elevations)
			{
				if (elevation < min) min = elevation;
				if (elevation > max) max = elevation;
			}
			if (max - min <= SMALLVALUE)
				CreateUserNotification(NotificationLevel.Error, domainElementID, MessageKeys.CSDIrregularChannelNoCrossSectionArea.ToString(), isValidating);
		}

		public void ValidateModifiedBasketHandle(int domainElementID, double rise, double span, bool isValidating)
		{
			if (rise < 0.5 * span)
				CreateUserNotification(NotificationLevel.Error, domainElementID, MessageKeys.SWGModBasketHandleRiseIsLessThanHalfTheSpan.ToString(), isValidating);
		}

		public void ValidateRectTriangular(int domainElementID, double rise, double triangleHeight, bool isValidating)
		{
			if (triangleHeight <= SMALLVALUE)
				CreateUserNotification(NotificationLevel.Error, domainElementID, MessageKeys.CSDRectTrianChannelTrianleHeightZero.ToString(), isValidating);
			else if (triangleHeight >= rise)
				CreateUserNotification(NotificationLevel.Error, domainElementID, MessageKeys.SWGRectTriangleHeightMustBeLessThanRise.ToString(), isValidating);
		}

		#endregion

		/// <summary>
		/// The depth of an open channel section (of a cross-section or headwall node) must be above zero.
		/// </summary>
		public void ValidateChannelDepth(int id, double channelDepth, bool isValidating)
		{
			if (channelDepth <= SMALLVALUE)
				CreateValueZeroOrNegativeNotification(NotificationLevel.Error, id, "Channel Depth", isValidating);
		}

		/// <summary>
		/// The "id:label" of the start and stop nodes of a looped link (one whose ends are the same
		/// node, or that closes a loop), for the notification that names them; a node that is not set
		/// gives an empty string.
		/// </summary>
		public static void GetLoopedLinkStartAndStopNodeInfoString(IDomainDataSet domainDataSet, int linkId, int startNodeId, int stopNodeId,
			ref string startNodeInfo, ref string stopNodeInfo)
		{
			startNodeInfo = NodeInfo(domainDataSet, startNodeId);
			stopNodeInfo = NodeInfo(domainDataSet, stopNodeId);
		}

		/// <summary>
		/// The flap gates of the active conduits, which the sewer engine's solvers do not model (its callers are
		/// 098's GVF pressure options broker and 101's engine, among their checks of unsupported
		/// elements): each active conduit with a flap gate gets the warning that its flap gate is not supported.
		/// </summary>
		public static void ValidateFlapgate(IDomainDataSet domainDataSet, int scenarioId, IList userNotifications)
		{
			IDomainElementManager conduitManager = domainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
			Syrofen.Support.Support.IField activeField = conduitManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			Syrofen.Support.Support.IField hasFlapGateField = conduitManager.DomainElementField("Physical_HasFlapGate", "Physical");
			foreach (int conduitId in conduitManager.ElementIDs())
			{
				if (true.Equals(activeField.GetValue(conduitId)) && true.Equals(hasFlapGateField.GetValue(conduitId)))
				{
					userNotifications.Add(new CalculationUserNotification((int)DomainElementType.ConduitElementManager, NotificationLevel.Warning,
						MessageKeys.STMFlapgateNotSupported.ToString(), "PreCalculationSource", conduitId, string.Empty, scenarioId));
				}
			}
		}

		/// <summary>
		/// Shapes the designer can size from a design catalog.
		/// </summary>
		protected virtual bool IsDesignablePipeShape(ConduitShapeEnum shape)
		{
			return shape == ConduitShapeEnum.CircularConduitType || shape == ConduitShapeEnum.BoxConduitType
				|| shape == ConduitShapeEnum.EllipseConduitType || shape == ConduitShapeEnum.PipeArchConduitType;
		}

		private static bool IsChannelWithStations(ConduitShapeEnum shape)
		{
			return shape == ConduitShapeEnum.IrregularChannel || shape == ConduitShapeEnum.IrregularClosedSectionType
				|| shape == ConduitShapeEnum.TrapezoidalConduitType;
		}

		private static string NodeInfo(IDomainDataSet domainDataSet, int nodeId)
		{
			if (nodeId <= 0 || !domainDataSet.Exists(nodeId))
				return string.Empty;
			object label = domainDataSet.DomainElementManager(domainDataSet.DomainElementTypeID(nodeId)).ModelingElementField("Label").GetValue(nodeId);
			return nodeId.ToString(System.Globalization.CultureInfo.InvariantCulture) + ":" + label;
		}
	}
}
