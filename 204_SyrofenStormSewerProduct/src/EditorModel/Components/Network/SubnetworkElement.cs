using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Network
{
	/// <summary>
	/// One disconnected subnetwork found by the subnetworks viewer: its label, colour, the node and
	/// link ids it holds and its bounding box.
	/// </summary>
	public class SubnetworkElement : ElementListManagerElementBase
	{
		public SubnetworkElement(int id, SubnetworkElementManager manager)
			: base(id, manager)
		{
		}

		public override string Label
		{
			get { return m_label; }
			set { m_label = value; }
		}

		public int ColorIndex { get; set; }
		public HmIDCollection NodeIds { get; set; } = new HmIDCollection();
		public HmIDCollection LinkIds { get; set; } = new HmIDCollection();
		public int NumOfLinks { get; set; }
		public double MinX { get; set; }
		public double MaxX { get; set; }
		public double MinY { get; set; }
		public double MaxY { get; set; }

		private string m_label = string.Empty;
	}
}
