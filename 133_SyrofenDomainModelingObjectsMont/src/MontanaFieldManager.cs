/*
 * Decides which field object stands for each attribute when the base field manager asks for one.
 * While UseStandardField is false, a fixed set of attribute names for infiltration, inverts, slope
 * and storage chambers gets specialised field classes, and every other name falls through to the
 * base factory. The infiltration exponent fields take the formatter stored by
 * SetInfiltrationPerDepthFormatter, so that setter should run before those fields are built.
 * Invert and slope alternative fields also take the physical and geometry alternative ids, which
 * must both be positive.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Montana
{
	public class MontanaFieldManager : FieldManagerBase
	{
		#region Private Fields
		/// <summary>
		/// When true, every factory method below skips its special cases and returns the base
		/// class's field.
		/// </summary>
		private bool m_boolUseStandardField = false;
		/// <summary>
		/// Zero, the default, or any negative value makes NewAlternativeField fall back to the base
		/// factory for invert and slope.
		/// </summary>
		private int m_intPhysicalAlternativeId = 0;
		private int m_intGeometryAlternativeId = 0;
		/// <summary>
		/// Null until SetInfiltrationPerDepthFormatter is called; exponent fields get whatever
		/// value it holds when they are built.
		/// </summary>
		private NumericFormatter _InfiltrationPerDepthFormatter;

		#endregion

		#region Constructors
		public MontanaFieldManager(IDomainDataSet domainDataSet, IDataConnection dataConnection) : base(domainDataSet,dataConnection) { }
		#endregion

		#region Public Properties

		public bool UseStandardField
		{
			get { return m_boolUseStandardField; }
			set { m_boolUseStandardField = value; }
		}

		public int PhysicalAlternativeId
		{
			get { return m_intPhysicalAlternativeId; }
			set { m_intPhysicalAlternativeId = value; }
		}

		public int GeometryAlternativeId
		{
			get { return m_intGeometryAlternativeId; }
			set { m_intGeometryAlternativeId = value; }
		}
		#endregion

		#region Protected Methods
		protected override IField NewSupportElementField(ISupportElementFieldType attributeType, ISupportElementManagerDataBroker supportElementManagerDataBroker)
		{
			if (!UseStandardField)
			{
				// Only the two infiltration support attributes are replaced; names must match
				// exactly, case included, or they drop out of the switch to the base call.
				switch (attributeType.Name)
				{
					case "InfiltrationHeadDepthType_InfiltrationRate":
						return new SupportInfiltrationRateField(DomainDataSet, attributeType, supportElementManagerDataBroker);
					case "InfiltrationHeadDepthType_Exponent":
						return new SupportInfiltrationKexpField(_InfiltrationPerDepthFormatter, DomainDataSet, attributeType, supportElementManagerDataBroker);
				}		
			}
			return base.NewSupportElementField(attributeType, supportElementManagerDataBroker);
		}

		protected override IField NewDomainElementField(IDomainElementFieldType attributeType, IDomainElementType deType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
		{
			if (!UseStandardField)
			{
				switch (attributeType.Name)
				{
					case "InfiltrationHeadDepthType_Exponent":
						return new InfiltrationKexpField(_InfiltrationPerDepthFormatter, DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
					case "InfiltrationHeadDepthType_InfiltrationRate":
						return new InfiltrationRateField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
					case "Physical_UpstreamInvert":
						// The invert and slope fields take this manager as their first argument,
						// unlike the infiltration and storage chamber fields.
						return new UpstreamInvertField(this, DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
					case "Physical_DownstreamInvert":
						return new DownstreamInvertField(this, DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
					case "Physical_Slope":
						return new SlopeField(this, DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
					case "StorageChamberSystemType_StorageChamberID":
						return new StorageChamberField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
				}
			}
			return base.NewDomainElementField(attributeType, deType, alternativeRecordDataBroker);
		}
		#endregion

		protected override IField NewAlternativeField(IDomainElementFieldType fieldType, IDomainElementType deType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
		{
			if (!UseStandardField)
			{
				// Both ids must be above zero; for example PhysicalAlternativeId 3 with
				// GeometryAlternativeId 0 skips the switch and returns the base alternative field
				// even for Physical_Slope.
				if ((0 < PhysicalAlternativeId) && (0 < GeometryAlternativeId))
				{
					switch (fieldType.Name)
					{

						case "Physical_DownstreamInvert":
							return new DownstreamInvertAlternativeField(this, DomainDataSet, fieldType, deType, alternativeRecordDataBroker, PhysicalAlternativeId, GeometryAlternativeId);
						case "Physical_UpstreamInvert":
							return new UpstreamInvertAlternativeField(this, DomainDataSet, fieldType, deType, alternativeRecordDataBroker, PhysicalAlternativeId, GeometryAlternativeId);
						case "Physical_Slope":
							return new SlopeAlternativeField(this, DomainDataSet, fieldType, deType, alternativeRecordDataBroker, PhysicalAlternativeId, GeometryAlternativeId);
					}
				}

			}
			return base.NewAlternativeField(fieldType, deType, alternativeRecordDataBroker);
		}

		/// <summary>
		/// Only fields created after this call get the new formatter; fields already built keep the
		/// reference they were given.
		/// </summary>
		public void SetInfiltrationPerDepthFormatter(NumericFormatter infiltrationPerDepthFormatter)
		{
			_InfiltrationPerDepthFormatter = infiltrationPerDepthFormatter;
		}
	}
}
