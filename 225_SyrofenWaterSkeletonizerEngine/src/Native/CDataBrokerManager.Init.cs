// The rest of CDataBrokerManager: the constructor that the native half's process (CSkeProcess)
// ran, handing the manager the data set and the calculation's friction method and viscosity.
using Syrofen.Domain;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public partial class CDataBrokerManager
	{
		/// <summary>
		/// roughnessType is the friction method (0 Darcy-Weisbach, 1 Hazen-Williams, 2 Manning's).
		/// </summary>
		public CDataBrokerManager(IDomainDataSet dataSet, int roughnessType, double kinematicViscosity)
		{
			this.dataSet = dataSet;
			this.roughnessType = roughnessType;
			this.kinematicViscosity = kinematicViscosity;

			nodeIsActiveField = dataSet.DomainElementManager("IdahoJunction").DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			pipeIsActiveField = dataSet.DomainElementManager("IdahoPipe").DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			junctionIsActiveField = dataSet.DomainElementManager("IdahoJunction").DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			tcvValveIsActiveField = dataSet.DomainElementManager("TCV").DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			gpvValveIsActiveField = dataSet.DomainElementManager("GPV").DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			pbvValveIsActiveField = dataSet.DomainElementManager("PBV").DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
		}

	}
}
