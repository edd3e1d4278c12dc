/*
 * Adds Melrevik-specific conduit checks to the conduit validator: catalog pipe selection,
 * design-catalog availability per conduit, and fatal notifications for a missing station-elevation
 * pair and an unset link end node. The design check changes the GVFConduit objects it receives by
 * clearing DesignConduit on conduits that cannot be designed. Code that reads that flag afterwards
 * therefore sees the reduced set.
 */
using System.Collections;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Validation;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.Melrevik.Validation
{
	public class MelrevikConduitValidation : ConduitValidation
	{
		/// <summary>
		/// The base constructor takes the notification list before the element manager, the reverse
		/// of this constructor's order.
		/// </summary>
		public MelrevikConduitValidation(int scenarioId, IDomainElementManager conduitElementManager, IList userNotificationList) :
			base(scenarioId, userNotificationList, conduitElementManager)
		{
		}

		public void CreateNoStationElevationCurveNotification(int linkId, bool isValidating)
		{
			string messageKey = MessageKeys.IrregularStationElevationCurveNoPair.ToString();
			CreateUserNotification(NotificationLevel.FatalError, linkId, messageKey, isValidating);
		}

		/// <summary>
		/// Reports fatally and returns false when the catalog id is 0 or unknown to the reader;
		/// otherwise returns true so the caller can go on using the catalog entry.
		/// </summary>
		public bool ValidateCatalogConduitSelected(int conduitId, int catalogConduitId, CatalogConduitDataReader catalogConduitDataReader, bool isValidating)
		{
			if (catalogConduitId == 0 || !catalogConduitDataReader.ContainsCatalogConduit(catalogConduitId))
			{
				CreateUserNotification(NotificationLevel.FatalError, conduitId, MessageKeys.STMConduitCatalogPipeNotSelected.ToString(), isValidating);
				return false;
			}
			return true;
		}

		/// <summary>
		/// This method verifies that a material is set and a non-empty design catalog exists for each conduit
		/// to be designed. Conduits that fail are excluded from designing; the missing catalog is fatal for
		/// conduits whose shape is not designable.
		/// </summary>
		public void ValidateDesignConduitShapeAndMaterialInConduitCatalog(ArrayList conduitList, IList[,] designCatalogPipeLists, bool isValidating)
		{
			foreach (GVFConduit conduit in conduitList)
			{
				// Conduits not flagged for design are not checked at all.
				if (!conduit.LocalConstraint.DesignConduit) continue;
				int intConType = (int)conduit.ConduitShape;
				int intMaterialID = conduit.MaterialType;
				IList designPipeList;
				// A negative material id means none is selected; the conduit only gets a warning
				// and is dropped from design.
				if (intMaterialID < 0)
				{
					conduit.LocalConstraint.DesignConduit = false;
					CreateUserNotification(NotificationLevel.Warning, conduit.HmiID, MessageKeys.STMConduitMaterialNotSelected.ToString(), isValidating);
				}
				else
				{
					// The catalog array is indexed by material id and then shape enum value, so
					// both must lie inside its bounds or this throws IndexOutOfRangeException.
					designPipeList = designCatalogPipeLists[intMaterialID, intConType];
					if (designPipeList == null || designPipeList.Count == 0)
					{
						NotificationLevel level = NotificationLevel.Warning;
						// An empty or missing catalog list is only a warning for a designable
						// shape; for any other shape it is fatal.
						if (!IsDesignablePipeShape(conduit.ConduitShape))
							level = NotificationLevel.FatalError;
						CreateUserNotification(level, conduit.HmiID, MessageKeys.STMNoAvailableDesignPipeInPipeCatalog.ToString(), isValidating);
						conduit.LocalConstraint.DesignConduit = false;
						// When not validating, the conduit's current section dimensions are
						// checked instead. The section casts assume that ConduitSection matches
						// ConduitShape, and shapes other than these three get no dimension check.
						if (isValidating) continue;
						switch (conduit.ConduitShape)
						{
							case ConduitShapeEnum.CircularConduitType:
								ValidateDiameter(conduit.HmiID,
									((CircularSection)conduit.ConduitSection).Diameter, isValidating);
								break;
							case ConduitShapeEnum.BoxConduitType:
								ValidateRise(conduit.HmiID,
									((BoxSection)conduit.ConduitSection).Rise, isValidating);
								ValidateSpan(conduit.HmiID,
									((BoxSection)conduit.ConduitSection).Span, isValidating);
								break;
							case ConduitShapeEnum.EllipseConduitType:
								ValidateRise(conduit.HmiID,
									((EllipseSection)conduit.ConduitSection).Rise, isValidating);
								ValidateSpan(conduit.HmiID,
									((EllipseSection)conduit.ConduitSection).Span, isValidating);
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// endNodeStr is the single format value, and no help id is given.
		/// </summary>
		public void CreateLinkEndNodeNotSetUserNotification(int linkId, string endNodeStr, bool isValidating)
		{
			CreateUserNotification(NotificationLevel.FatalError, linkId, MessageKeys.STMLinkEndNodeNotSet.ToString(),
				string.Empty, new object[] { endNodeStr }, isValidating);
		}
	}
}
