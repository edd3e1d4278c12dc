/*
 * Supplies per-element decoration maps for a drawing synchronizer, keyed by element ID and read
 * from a domain element manager. Every getter here returns null, and a subclass overrides the ones
 * its element types need. The Update methods in BatchDrawingSynchronizer take maps of the same
 * shape and return early on null or an empty map.
 */
#region Using directives


using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

#endregion

namespace Syrofen.Drawing.Domain
{
	public abstract class DrawingSynchronizerDecorationSupportBase
	{
		public DrawingSynchronizerDecorationSupportBase()
		{

		}

		public virtual IHmIDToObjectDictionary GetConnectionDecorationIdsFromManager(
			IDomainElementManager amanager, int scenarioId)
		{
			return null;
		}

		public virtual IHmIDToObjectDictionary GetControlStructureDecorationIdsFromManager(
			IDomainElementManager amanager, int scenarioId)
		{
			return null;
		}

		/// <summary>
		/// Takes no scenario ID, matching UpdateDirectedNodeDownstreamLinkIds, which also has none.
		/// </summary>
		public virtual IHmIDToObjectDictionary GetDirectedNodeDownstreamLinkIdsFromManager(
			IDomainElementManager amanager)
		{
			return null;
		}

		public virtual IHmIDToObjectDictionary GetHasCheckValvesFromManager(
			IDomainElementManager amanager, int scenarioId)
		{
			return null;
		}

		public virtual IHmIDToObjectDictionary GetIsConstituentSourcesFromManager(
			IDomainElementManager amanager, int scenarioId)
		{
			return null;
		}


		/// <summary>
		/// The only getter that also receives the project.
		/// </summary>
		public virtual IHmIDToObjectDictionary GetIsControlledElementsFromManager(
			IDomainProject project, IDomainElementManager amanager, int scenarioId)
		{
			return null;
		}


		public virtual IHmIDToObjectDictionary GetIsClosedsFromManager(
			IDomainElementManager amanager, int scenarioId)
		{
			return null;
		}

		public virtual IHmIDToObjectDictionary GetIsDiversionLinksFromManager(
			IDomainElementManager amanager, int scenarioId)
		{
			return null;
		}

	}
}
