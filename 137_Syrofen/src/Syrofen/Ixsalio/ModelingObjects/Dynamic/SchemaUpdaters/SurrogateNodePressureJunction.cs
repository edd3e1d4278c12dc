/*
 * Surrogate node for pressure junctions that also sets a ground elevation in each physical
 * alternative it writes. InitializeFields resolves the ground elevation field once.
 * SetPhysicalData uses that field after the base has written its own physical data, so
 * InitializeFields must run first.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;
using Syrofen.Support.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
	public class SurrogateNodePressureJunction : SurrogateNode
	{
		#region Fields

		/// <summary>
		/// Resolved in InitializeFields and null until then.
		/// </summary>
		private IAlternativeField _GroundElevationField;

		#endregion // Fields

		#region Constructor

		public SurrogateNodePressureJunction(PumpStationData data, IDomainDataSet dataSet)
			: base(data, dataSet, DomainElementType.PressureJunctionElementManager)
		{ }

		#endregion // Constructor

		#region Override

		protected override void InitializeFields()
		{
			base.InitializeFields();
			_GroundElevationField = (IAlternativeField)DataSet.FieldManager.AlternativeField("Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative, 1, 0);
		}

		protected override void SetPhysicalData(int altID, Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents.PumpStationPhysicalAlternativeData data)
		{
			base.SetPhysicalData(altID, data);

			//This sets the ground elevation a set amount above the junction elevation
			_GroundElevationField.ActiveAlternativeID = altID;
			// For example, a junction elevation of 100.0 gives a ground elevation of 110.0.
			double groundElevation = data.Elevation + 10.0;
			((IEditField)_GroundElevationField).SetValue(ID, groundElevation);
		}

		/// <summary>
		/// Supplies the pressure junction elevation label, the same field PressureJunctionMap's
		/// alternator copies.
		/// </summary>
		protected override string ElevationFieldLabel
		{
			get { return "Physical_PressureJunctionElevation"; }
		}

		#endregion // Override
	}
}
