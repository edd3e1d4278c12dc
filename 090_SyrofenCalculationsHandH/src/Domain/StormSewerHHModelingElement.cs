namespace Syrofen.Calculations.HandH.Domain
{
	using Syrofen.Calculations.HHSolver.Domain;
	using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
	using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
	using Syrofen.Domain;

	/// <summary>
	/// Basic ModelingElement for Storm Sewer
	/// </summary>
	public class StormSewerHHModelingElement : HHModelingElement, IStormSewerHHModelingElement
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public StormSewerHHModelingElement(int id, int elementTypeID, IModelingElementManager manager, string label, string notes, DataType ftype)
			: base(id, elementTypeID, manager, label, notes, ftype)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public StormSewerHHModelingElement(DataType fType, IModelingElementManager manager, int elementTypeID, int ownerId, int id, string label, string notes)
			: base(fType, manager, elementTypeID, ownerId, id, label, notes)
		{
		}

		/// <summary>
		/// new up a data header associate with this element
		/// </summary>
		/// <returns></returns>
		public override IDataHeader NewDataHeader()
		{
			// The header's Tag carries the outlet structure topology data, so it must be set on
			// the element before a header is made; a later change does not update headers already
			// created.
			IDataHeader retVal = base.NewDataHeader();
			retVal.Tag = this.OutletStructureTopologyData;
			return retVal;
		}

		/// <summary>
		/// Gets or sets the outlet structure topology data.
		/// </summary>
		/// <value>The outlet structure topology data.</value>
		public IOutletStructureTopologyData OutletStructureTopologyData
		{
			get;
			set;
		}

	}
}
