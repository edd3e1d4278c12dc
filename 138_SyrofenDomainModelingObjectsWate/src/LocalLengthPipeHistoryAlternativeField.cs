/*
 * Reads a local-length pipe history field under a chosen alternative. Callers set
 * ActiveAlternativeID, and each read override copies that ID onto the UseLocalHistoryLengthField
 * dependency before handing off to the base class, so the base computation reads that dependency
 * under the same alternative. The base gets the alternative through AlternativeID(), while
 * InitializeDependentFields looks up the dependent fields using the ID current at that moment.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class LocalLengthPipeHistoryAlternativeField : LocalLengthPipeHistoryField, IAlternativeField
	{
		#region Constructors

		public LocalLengthPipeHistoryAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{ }

		#endregion Constructors

		#region IDataField methods	

		/// <summary>
		/// The ID is copied on every read rather than in the setter, so a later change to
		/// ActiveAlternativeID reaches the dependency at the next read.
		/// </summary>
		public override object GetValue(int elementID)
		{
			((IAlternativeField)UseLocalHistoryLengthField).ActiveAlternativeID = this.ActiveAlternativeID;
			return base.GetValue(elementID);
		}

		public override double GetDoubleValue(int id)
		{
			((IAlternativeField)UseLocalHistoryLengthField).ActiveAlternativeID = this.ActiveAlternativeID;
			return base.GetDoubleValue(id);
		}

		public override IDictionary GetValues()
		{
			((IAlternativeField)UseLocalHistoryLengthField).ActiveAlternativeID = this.ActiveAlternativeID;
			return base.GetValues();
		}

		public override IDictionary GetValues(HmIDCollection ids)
		{
			((IAlternativeField)UseLocalHistoryLengthField).ActiveAlternativeID = this.ActiveAlternativeID;
			return base.GetValues(ids);
		}

		#endregion IDataField methods

		#region IAlternativeField methods

		public int ActiveAlternativeID
		{
			get { return this.m_intAlternativeID; }
			set { this.m_intAlternativeID = value; }
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Supplies the base class with the stored alternative, which stays 0 until assigned.
		/// </summary>
		protected override int AlternativeID()
		{
			return this.ActiveAlternativeID;
		}

		protected override void InitializeDependentFields()
		{	
			this.m_fieldUseLocalHistoryLength = this.DomainDataSet.FieldManager.AlternativeField("PipeBreak_UseLocalLengthPipeHistory", "PipeBreak", "IdahoPipe", this.ActiveAlternativeID);
			this.m_fieldSystemHistoryLength = this.DomainDataSet.FieldManager.SystemRecordField("SystemLengthPipeHistory", "PipeBreak") as IUnitizedField;
			// Keeps the system history length in this field's working unit.
			this.SystemHistoryLengthField.WorkingUnitIndex = this.WorkingUnitIndex;
		}

		#endregion Protected methods

		#region private members

		/// <summary>
		/// Backing store for ActiveAlternativeID; the setter does not check its value.
		/// </summary>
		private int m_intAlternativeID;
		
		#endregion private members
	}
}
