/*
 * Extends the drainage project base for export with a list of network outfall element IDs. The
 * list is filled through AddNetworkOutfall and handed out as the same collection by
 * OutfallCollection, and a node's label can be looked up by ID.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.ExceptionHandling;
using Syrofen.Domain.ModelingObjects;


namespace Zalveria.MicroStation.Telremex.Export
{
	public class DrainageExporterProject : DrainageProjectBase
	{
		public DrainageExporterProject(IDomainDataSet pDomainDataSet)
			: base(pDomainDataSet)
		{
			_NetworkOutfalls = new HmIDCollection();
		}

		public HmIDCollection OutfallCollection()
		{
			return _NetworkOutfalls;
		}

		public void AddNetworkOutfall(int id)
		{
			_NetworkOutfalls.Add(id);
		}

		public string OutfallName(int id)
		{
			// Reads the Label field of node elements and returns null when the value is not a
			// string.
			return DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Node, 20).GetValue(id) as string;
		}

		private HmIDCollection _NetworkOutfalls;
	}
}
