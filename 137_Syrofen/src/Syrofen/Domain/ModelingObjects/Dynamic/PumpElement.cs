/*
 * Pump element that keeps no values of its own: every property reads or writes through a field
 * object held by its PumpElementManager, keyed by this element's Id. The two id properties map a
 * null field value to 0, and X and Y share one geometry point, so setting one rewrites the point
 * with the other's current value.
 */
using System.Data;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    #region Class PumpElement

	public class PumpElement
		: DomainElementBase
	{

		#region Constructors

		public PumpElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
			:base(id, manager, domainElementDataBroker)
		{			
		}

		#endregion

		#region Properties

		#region HMIActiveTopologyIsActive

		public bool HMIActiveTopologyIsActive
		{
			get
			{
				// Unboxing throws if the field yields null, unlike the id properties below.
				return (bool)PumpElementManager.HMIActiveTopologyIsActiveField.GetValue(Id);
			}
			set
			{
				PumpElementManager.HMIActiveTopologyIsActiveField.SetValue(Id, value);
			}
		}


		#endregion

		#region HMITopologyDownstreamLinkID

		public int HMITopologyDownstreamLinkID
		{
			get
			{
				// GetValue runs twice, once for the null test and once for the cast; a missing
				// link reads as 0 rather than failing on unboxing.
				if(PumpElementManager.HMITopologyDownstreamLinkIDField.GetValue(Id) == null) return 0; else return (int)PumpElementManager.HMITopologyDownstreamLinkIDField.GetValue(Id);
			}
			set
			{
				PumpElementManager.HMITopologyDownstreamLinkIDField.SetValue(Id, value);
			}
		}


		#endregion

		#region Physical_PumpElevation

		public double Physical_PumpElevation
		{
			get
			{
				return (double)PumpElementManager.Physical_PumpElevationField.GetValue(Id);
			}
			set
			{
				PumpElementManager.Physical_PumpElevationField.SetValue(Id, value);
			}
		}


		#endregion

		#region Physical_SuctionElementID

		public int Physical_SuctionElementID
		{
			get
			{
				if(PumpElementManager.Physical_SuctionElementIDField.GetValue(Id) == null) return 0; else return (int)PumpElementManager.Physical_SuctionElementIDField.GetValue(Id);
			}
			set
			{
				PumpElementManager.Physical_SuctionElementIDField.SetValue(Id, value);
			}
		}


		#endregion

		#region PumpCollection

		public Syrofen.Domain.ICollectionFieldListManager PumpCollection
		{
			get
			{
				return (ICollectionFieldListManager)PumpElementManager.PumpCollectionField.GetValue(Id);
			}
			set
			{
				PumpElementManager.PumpCollectionField.SetValue(Id, value);
			}
		}


		#endregion

		#region X

		public double X
		{
			get
			{
				return (double)PumpElementManager.GeometryField.GetPoint(Id).X;
			}
			set
			{
				// The point is rebuilt from the new X and the current Y; with a point at (3, 4),
				// setting X to 10 stores (10, 4).
				PumpElementManager.GeometryField.SetPoint(Id, new GeometryPoint(value, Y));
			}
		}

		#endregion

		#region Y

		public double Y
		{
			get
			{
				return (double)PumpElementManager.GeometryField.GetPoint(Id).Y;
			}
			set
			{
				PumpElementManager.GeometryField.SetPoint(Id, new GeometryPoint(X, value));
			}
		}

		#endregion




		#endregion
		#region Simple Properties

		/// <summary>
		/// Casts the base's Manager on each use; a manager of another type makes every property
		/// throw InvalidCastException.
		/// </summary>
		private PumpElementManager PumpElementManager
		{
			get
			{
				return (PumpElementManager)Manager;
			}
		}


		#endregion
	}

	#endregion

}
