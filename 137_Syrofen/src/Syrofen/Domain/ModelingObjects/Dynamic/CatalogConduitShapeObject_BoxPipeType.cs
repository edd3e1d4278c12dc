/*
 * Gives the box pipe shape a BoxRise and a BoxSpan as doubles, each read and written through a
 * field resolved from the manager and indexed by this object's Id.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogConduitShapeObject_BoxPipeType : CatalogConduitShapeObject
	{
		IEditField boxpipetype_boxrisefield;
		IEditField boxpipetype_boxspanfield;

		public CatalogConduitShapeObject_BoxPipeType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

		public double BoxPipeType_BoxRise
		{
			get
			{
				return (double)boxpipetype_boxrisefield.GetValue(Id);
			}
			set
			{
				boxpipetype_boxrisefield.SetValue(Id, value);
			}
		}

		public double BoxPipeType_BoxSpan
		{
			get
			{
				return (double)boxpipetype_boxspanfield.GetValue(Id);
			}
			set
			{
				boxpipetype_boxspanfield.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Runs from the base constructor and again from this constructor; both runs assign the
		/// same two fields.
		/// </summary>
		protected override void AssignFields()
		{
			boxpipetype_boxrisefield = (IEditField)((ISupportElementManager)Manager).SupportElementField("BoxPipeType_BoxRise");
			boxpipetype_boxspanfield = (IEditField)((ISupportElementManager)Manager).SupportElementField("BoxPipeType_BoxSpan");
		}
	}
}
