/*
 * Ground elevation field that mirrors writes into rim elevation for elements whose
 * set-rim-to-ground flag is true. Each single or bulk write first updates the rim field, then
 * stores the ground value through the base class. The flag and rim fields are looked up by name on
 * first use and cached. Subclasses change how those two fields are found by overriding the two
 * Get...Field methods.
 */
using System;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Units;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Domain.StormSewer
{
	public class GroundElevationDomainElementField : DomainElementUnitizedFieldBase
	{
		IField m_setRimToGroundElevationField;
		IField m_rimElevationField;

		public GroundElevationDomainElementField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
			:
			base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{ }

		public override void SetValue(int elementID, object value)
		{
			// Example: for an element whose flag is true, setting ground to 100 also sets its rim
			// to 100; with the flag false, only ground changes.
			if (GetSetRimToGroundElevation(elementID))
            {
				RimElevationEditableField.SetValue(elementID, value);
			}
			base.SetValue(elementID, value);
		}

		public override void SetValue(int elementID, bool makeLocal, object value)
		{
			if (GetSetRimToGroundElevation(elementID))
			{
				((IEditDomainElementField)RimElevationEditableField).SetValue(elementID, makeLocal, value);
			}
			base.SetValue(elementID, makeLocal, value);
		}

		public override void SetValues(SetValuesOperation operation, object value)
		{
			// Cross section node elements skip the rim write. For other elements, the bulk
			// operation is applied to rim elevation only on rows where the flag equals true.
			if ( DomainElementType.Id != (int)Syrofen.Domain.DomainElementType.CrossSectionNodeElementManager )
			{
                FilterContextCollection filterContextCollection = new FilterContextCollection();
                filterContextCollection.Add(SetRimToGroundElevationField, ComparisonOperator.EqualTo, true );
                var selectableSetManager = this.DomainDataSet.DomainElementManager(DomainElementType.Id);

                ((ISelectableField)RimElevationEditableField).SetValues(operation, value, filterContextCollection);
            }
			base.SetValues(operation, value);
		}

		protected virtual IField GetSetRimToGroundField()
		{
			try
			{
				((StormSewerFieldManager)this.DomainDataSet.FieldManager).UseStandardField = true;
				return this.DomainDataSet.FieldManager.DomainElementField(
					"Physical_SetRimToGroundElevation", this.AlternativeType.Id, DomainElementType.Id);
			}
			finally
			{
				((StormSewerFieldManager)this.DomainDataSet.FieldManager).UseStandardField = false;
			}
		}

		protected virtual IField GetRimElevationField()
		{
			try
			{
				((StormSewerFieldManager)this.DomainDataSet.FieldManager).UseStandardField = true;
				return this.DomainDataSet.FieldManager.DomainElementField(
					"Physical_RimElevation", this.AlternativeType.Id, DomainElementType.Id);
			}
			finally
			{
				((StormSewerFieldManager)this.DomainDataSet.FieldManager).UseStandardField = false;
			}
		}

		protected virtual bool GetSetRimToGroundElevation(int id)
		{
			int domainElementTypeId = this.DomainDataSet.DomainElementTypeID(id);
			// These three element type ids return false without reading the flag field, so their
			// rim is never mirrored.
			switch (domainElementTypeId)
			{
				case 8:
				case 9:
				case 810:
					return false;
			}
			return (bool)SetRimToGroundElevationField.GetValue(id);
		}

		/// <summary>
		/// Cached after the first non-null lookup. The as casts below yield null when the rim field
		/// lacks that interface.
		/// </summary>
		protected IField SetRimToGroundElevationField { get { if (m_setRimToGroundElevationField == null) { m_setRimToGroundElevationField = this.GetSetRimToGroundField();} return m_setRimToGroundElevationField; } }
		protected IField RimElevationField { get { if (m_rimElevationField == null) { m_rimElevationField = this.GetRimElevationField();} return m_rimElevationField; } }
		protected IUnitizedField RimElevationUnitizedField { get { return this.RimElevationField as IUnitizedField; } }
		protected IEditField RimElevationEditableField { get { return this.RimElevationField as IEditField; } }
	}
}
