/*
 * Turns gutter-specific message keys into notifications through the base-class helpers. It also
 * checks gutter end nodes that are outfalls or junction boundaries and whose boundary condition
 * refers to another element. Fatal results throw during a run but only accumulate while
 * validating.
 */
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.Validation;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.GVFSolver;
using DomainElementTypeEnum = Syrofen.Domain.DomainElementType;


namespace Syrofen.Calculations.Melrevik.Validation
{
	public class GutterValidation : ElementValidationBase
	{
		public GutterValidation(int scenarioId, ISupportElementManager gutterElementManager, IList userNotificationList)
			: base(scenarioId, gutterElementManager, userNotificationList)
		{
		}

		public void CreateMultipleGutterComingOutOfCatchbasinUserNotification(int catchbasinId, bool isValidating)
		{
			CreateUserNotification(NotificationLevel.FatalError, catchbasinId, MessageKeys.STMMultipleGutterComingOutOfCatchbasin.ToString(), isValidating);
		}
		
		/// <summary>
		/// Always reported at Warning level, so it never throws.
		/// </summary>
		public void CreateGutterFromLowToHighGroundElevationUserNotification(int gutterId, bool isValidating)
		{
			CreateUserNotification(NotificationLevel.Warning, gutterId, MessageKeys.STMGutterDirectionFromLowToHigh.ToString(), isValidating);
		}
		
		/// <summary>
		/// Only outfall and junction-boundary nodes whose condition type is BoundaryElementType are
		/// checked. A null or unknown linked id is fatal and is reported on the node, not the
		/// gutter. A linked element of catch-basin type gives a warning on the gutter. The linked
		/// id is unboxed as int, so the field must hold an int.
		/// </summary>
		public void ValidateGutterStartStopNode(IDomainDataSet domainDataSet, int nodeId, int gutterId, bool isValidating)
		{
			int nodeTypeId = domainDataSet.DomainElementTypeID(nodeId);
			if (nodeTypeId == (int)DomainElementTypeEnum.OutfallElementManager || nodeTypeId == (int)DomainElementTypeEnum.JunctionBoundary)
			{
				IField boundaryTypeField = domainDataSet.FieldManager.DomainElementField("BoundaryConditionType", (int)AlternativeType.BoundaryConditionAlternative, nodeTypeId);
				if ((BoundaryConditionTypeEnum)boundaryTypeField.GetValue(nodeId) == BoundaryConditionTypeEnum.BoundaryElementType)
				{
					IField boundaryObjectIdField = domainDataSet.FieldManager.DomainElementField("BoundaryElementType_ElementID", (int)AlternativeType.BoundaryConditionAlternative, nodeTypeId);
					object boundaryObjectIdObj = boundaryObjectIdField.GetValue(nodeId);
					if (boundaryObjectIdObj == null || !domainDataSet.Exists((int)boundaryObjectIdObj))
						CreateUserNotification(NotificationLevel.FatalError, nodeId, MessageKeys.STMGutterMustBe1DHydraulicElement.ToString(), isValidating);
					else
					{
						int hmiBoundaryObjectId = (int)boundaryObjectIdObj;
						if (domainDataSet.DomainElementTypeID(hmiBoundaryObjectId) == (int)DomainElementTypeEnum.CatchBasinElementManager)
							CreateUserNotification(NotificationLevel.Warning, gutterId, MessageKeys.STMGutterStartAndStopAtGreenAmptCatchBasin.ToString(), isValidating);
					}
				}
			}
		}
	}
}
