/*
 * Exports domain transition elements as InRoads transitions by overriding the node exporter's
 * hooks. The overrides name the element type and the Manholes target table, create each transition
 * and add it to the project's transition map under its label, then set its rim elevation and check
 * its conduit links.
 */
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.Domain;
using Syrofen.StormSewer.Support.InRoads.Export;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Import;

namespace Syrofen.InRoads.Export
{
	public class SyrofenInRoadsTransitionExporter : InRoadsNodeExporter
	{
	    public SyrofenInRoadsTransitionExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, bool syncMode)
	        : base(proj, processor, dataSet, syncMode)
	    {
	    }

		#region InRoadsNodeExporter Overrides

		protected override DomainElementType GetDomainElementType()
		{
			return DomainElementType.Transition;
		}

		protected override InRoadsElement CreateElement(string label)
		{
			InRoadsTransition transition = new InRoadsTransition();

			transition.Name = label;

			ProjectData.TransitionMap.Add(transition.Name, transition);
			return transition;
		}

		protected override void SetData()
		{
			// Base data is set first; the cast below expects CurrentInRoadsElement to be the
			// InRoadsTransition built by CreateElement.
			base.SetData();

			InRoadsTransition currentTransition = CurrentInRoadsElement as InRoadsTransition;

			// The flag picks the rim source: if set, ground elevation is used, otherwise top
			// elevation. For example, with the flag true and ground at 102.5, the rim is 102.5
			// whatever the top value.
			var setToGround = (bool)Processor.GetValue("Physical_SetTopToGroundElevation", CurrentId);
			var rimElevation = (setToGround
				? (double)Processor.GetValue("Physical_GroundElevation", CurrentId)
				: (double)Processor.GetValue("Physical_TopElevation", CurrentId));

			currentTransition.RimElevation = rimElevation;
		}

		protected override string GetElementTable()
		{
			return "Manholes";
		}

		protected override bool CurrentElementIsValid()
		{
			InRoadsTransition currentTransition = CurrentInRoadsElement as InRoadsTransition;

			// A transition with conduits on both its incoming and outgoing sides is reported with
			// the InRoadsLinkTransition error and rejected.
			if (currentTransition.IncomingConduits.Count != 0 && currentTransition.OutgoingConduits.Count != 0)
			{
				ProjectData.AddNotification(
					(int)DomainElementType.Transition,
					CurrentId,
					Support.User.NotificationLevel.Error,
					"InRoadsLinkTransition",
					"InRoads");

				return false;
			}
			else
			{
				ProjectData.AddNotification(
						(int)DomainElementType.Transition,
						CurrentId,
						Support.User.NotificationLevel.Error,
						"InRoadsTransitionExport",
						"InRoads");
				return true;
			}
		}

		protected override string StatusFieldName
		{
			get
			{
				return "Design_DesignStructureElevation";
			}
		}

		#endregion
	}
}
