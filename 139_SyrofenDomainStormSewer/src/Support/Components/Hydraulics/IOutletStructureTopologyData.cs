/*
 * Cloneable topology that ties an outlet structure to a link, a pond, and start and stop nodes.
 */
using System;

namespace Syrofen.Domain.StormSewer.Support.Components.Hydraulics
{
	public interface IOutletStructureTopologyData : ICloneable
	{
		// Public Properties
		bool HasTopology { get; }
		bool IsCulvertOnly { get; }
		int PondOutletStructureNodeId { get; }
		int CompositeOutletStructureId { get; }

		int LinkId { get; set; }
		DomainElementType LinkType { get; set; }
		int PondId { get; set; }
		int StartNodeID { get; set; }
		int StopNodeID { get; set; }
		/// <summary>
		/// Held as object, so any reader must cast it before use.
		/// </summary>
		object OutletStructureData { get; set; }
   }
}
