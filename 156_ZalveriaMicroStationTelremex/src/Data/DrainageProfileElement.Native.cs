namespace Zalveria.MicroStation.Telremex.Data
{
	// The half of DrainageProfileElement that reads the native profile's members for Initialize:
	// the names of the profile's nodes and links; a profile
	// without any is not usable.
	public partial class DrainageProfileElement
	{
		private unsafe bool AddNodes(PROFILEORIGIN* pProfile)
		{
			int count = TelremexDrg.gpkDrgProfile_getNumberOfNodes(pProfile);
			for (int i = 0; i < count; i++)
			{
				sbyte* pName = TelremexDrg.gpkDrgProfile_getNodeName(pProfile, i);
				if (pName == null)
					return false;
				Nodes.Add(new string(pName));
			}
			return count > 0;
		}

		private unsafe bool AddLinks(PROFILEORIGIN* pProfile)
		{
			int count = TelremexDrg.gpkDrgProfile_getNumberOfLinks(pProfile);
			for (int i = 0; i < count; i++)
			{
				sbyte* pName = TelremexDrg.gpkDrgProfile_getLinkName(pProfile, i);
				if (pName == null)
					return false;
				Links.Add(new string(pName));
			}
			return count > 0;
		}
	}
}
