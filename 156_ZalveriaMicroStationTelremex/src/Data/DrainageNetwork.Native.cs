namespace Zalveria.MicroStation.Telremex.Data
{
	// The half of DrainageNetwork that reads the native network's members for Initialize: the names
	// of the network's nodes and links.
	public partial class DrainageNetwork
	{
		private unsafe void AddNodes(NETWORK* pNetwork)
		{
			int count = Module1.gpkDrgNetwork_getNumberOfNodes(pNetwork);
			for (int i = 0; i < count; i++)
			{
				sbyte* pName = Module1.gpkDrgNetwork_getNodeName(pNetwork, i);
				if (pName != null)
					Nodes.Add(new string(pName));
			}
		}

		private unsafe void AddLinks(NETWORK* pNetwork)
		{
			int count = Module1.gpkDrgNetwork_getNumberOfLinks(pNetwork);
			for (int i = 0; i < count; i++)
			{
				sbyte* pName = Module1.gpkDrgNetwork_getLinkName(pNetwork, i);
				if (pName != null)
					Links.Add(new string(pName));
			}
		}
	}
}
