using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	/// <summary>
	/// Common base for every outlet structure. It carries identity, linking ids and direction.
	/// </summary>
	public abstract class OutletStructureBase : HHElementBase, IOutletStructure
	{
		public OutletStructureBase( DataType fType, int ownerId, int id, int counter, H.OutletStructureType outletStructureType )
			: base( fType, ownerId, id )
		{
			this.OutletStructureType = outletStructureType;
			// Counter distinguishes structures of the same owner and id, and it becomes the header
			// label.
			this.Counter = counter;
		}

		public IDataHeader GetHeader()
		{
			// The header is built from the current field values on each call. Later changes to
			// OutletID or Counter are not reflected in a header already returned.
			IDataHeader header = new DataHeader( FormType, 4, 2, OwnerID, ID, OutletID, Counter.ToString() );
			header.Tag = Tag;
			return header;
		}

		/// <summary>
		/// Gets the type of the structure.
		/// </summary>
		/// <value>The type of the structure.</value>
		public H.OutletStructureType OutletStructureType
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		public string OutletID
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the downstream id.
		/// </summary>
		/// <value>The downstream id.</value>
		public string DownstreamOutletID
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the direction.
		/// </summary>
		/// <value>The direction.</value>
		public H.OutletDirectionType Direction
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the count.
		/// </summary>
		/// <value>The count.</value>
		public int Counter
		{
			get;
			set;
		}

		public object Tag
		{
			get;
			set;
		}

		public double E1
		{
			get;
			set;
		}

		public double E2
		{
			get;
			set;
		}
	}
}
