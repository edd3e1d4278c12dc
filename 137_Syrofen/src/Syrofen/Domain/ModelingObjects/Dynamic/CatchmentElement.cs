using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// A catchment of a dynamic model. It keeps no state of its own: each property reads or writes
	/// the store for this Id through the fields that CatchmentElementManager caches, as the engine
	/// input builders read them.
	/// </summary>
	public class CatchmentElement : DomainElementBase
	{
		public CatchmentElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
			: base(id, manager, domainElementDataBroker)
		{
		}

		public bool HMIActiveTopologyIsActive
		{
			get { return (bool)CatchmentElementManager.HMIActiveTopologyIsActiveField.GetValue(Id); }
			set { CatchmentElementManager.HMIActiveTopologyIsActiveField.SetValue(Id, value); }
		}

		/// <summary>
		/// The node the catchment drains to; 0 when none is set.
		/// </summary>
		public int Hydrologic_OutflowNode
		{
			get
			{
				object value = CatchmentElementManager.Hydrologic_OutflowNodeField.GetValue(Id);
				return value == null ? 0 : (int)value;
			}
			set { CatchmentElementManager.Hydrologic_OutflowNodeField.SetValue(Id, value); }
		}

		public RunoffMethodTypeEnum RunoffMethodType
		{
			get { return (RunoffMethodTypeEnum)CatchmentElementManager.RunoffMethodTypeField.GetValue(Id); }
			set { CatchmentElementManager.RunoffMethodTypeField.SetValue(Id, value); }
		}

		public LossMethodTypeEnum LossMethodType
		{
			get { return (LossMethodTypeEnum)CatchmentElementManager.LossMethodTypeField.GetValue(Id); }
			set { CatchmentElementManager.LossMethodTypeField.SetValue(Id, value); }
		}

		private CatchmentElementManager CatchmentElementManager
		{
			get { return (CatchmentElementManager)Manager; }
		}
	}
}
