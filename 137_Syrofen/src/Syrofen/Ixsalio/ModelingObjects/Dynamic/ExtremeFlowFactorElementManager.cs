/*
 * Exposes thirteen editable support-element fields as properties. Each one is fetched by its
 * string key through the base class's SupportElementField and cast to IEditField. Every property
 * caches its field in a private member on first read, so the lookup runs only while that cached
 * value is null. Setters replace the cache directly, so a caller can inject a field without any
 * lookup, and assigning null makes the next read look the key up again. The properties share no
 * state with each other, so they can be read in any order.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
	public class ExtremeFlowFactorElementManager : Syrofen.Domain.ModelingObjects.SupportElementManagerBase
	{
		#region Fields (13) 

		/// <summary>
		/// Each backing member holds the cached field for one property; null means the key has not
		/// been resolved yet or was reset through the setter.
		/// </summary>
		IEditField m_ExtremeFlowFactor_FlowUnitIDField;
		IEditField m_ExtremeFlowFactor_CutOffValueField;
		IEditField m_EffTableCurveField;
		IEditField m_EffTableCurveCountField;
		IEditField m_EffEquationType_EffC1Field;
		IEditField m_EffEquationType_EffC2Field;
		IEditField m_EffEquationType_EffC3Field;
		IEditField m_EffEquationType_EffE1Field;
		IEditField m_EffEquationType_EffE2Field;
		IEditField m_EffEquationType_EffM1Field;
		IEditField m_EffEquationType_EffM2Field;
		IEditField m_EffDataTypeField;
		IEditField m_SourceDataTypeField;

		#endregion Fields 
		#region Constructors (1) 

		/// <summary>
		/// Both arguments are only forwarded to the base class; this class adds no construction
		/// logic of its own.
		/// </summary>
		public ExtremeFlowFactorElementManager(Syrofen.Domain.IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker) { }

		#endregion Constructors 
		#region Properties (13) 

		public IEditField ExtremeFlowFactor_FlowUnitIDField
		{
			get
			{
				// If SupportElementField yields null, the cache stays null and the lookup repeats
				// on every read; a result that is not an IEditField makes the cast throw
				// InvalidCastException.
				if (m_ExtremeFlowFactor_FlowUnitIDField == null)
				{
					m_ExtremeFlowFactor_FlowUnitIDField = (IEditField)SupportElementField("ExtremeFlowFactor_FlowUnitID");
				}
				return m_ExtremeFlowFactor_FlowUnitIDField;
			}
			// The setter bypasses the lookup entirely, so an assigned field is returned as is
			// until it is replaced.
			set { m_ExtremeFlowFactor_FlowUnitIDField = value; }
		}

		public IEditField ExtremeFlowFactor_CutOffValueField
		{
			get
			{
				if (m_ExtremeFlowFactor_CutOffValueField == null)
				{
					m_ExtremeFlowFactor_CutOffValueField = (IEditField)SupportElementField("ExtremeFlowFactor_CutOffValue");
				}
				return m_ExtremeFlowFactor_CutOffValueField;
			}
			set { m_ExtremeFlowFactor_CutOffValueField = value; }
		}

		/// <summary>
		/// From here on the lookup keys drop the ExtremeFlowFactor_ prefix of the property names;
		/// for example, this property resolves "EffTableCurve", so renaming the property does not
		/// change which key is looked up.
		/// </summary>
		public IEditField ExtremeFlowFactor_TableCurveField
		{
			get
			{
				if (m_EffTableCurveField == null)
				{
					m_EffTableCurveField = (IEditField)SupportElementField("EffTableCurve");
				}
				return m_EffTableCurveField;
			}
			set { m_EffTableCurveField = value; }
		}

		public IEditField ExtremeFlowFactor_TableCurveCountField
		{
			get
			{
				if (m_EffTableCurveCountField == null)
				{
					m_EffTableCurveCountField = (IEditField)SupportElementField("EffTableCurveCount");
				}
				return m_EffTableCurveCountField;
			}
			set { m_EffTableCurveCountField = value; }
		}

		/// <summary>
		/// The seven equation-type properties, C1 through M2, each keep their own cache, so
		/// resolving one does not resolve the others.
		/// </summary>
		public IEditField ExtremeFlowFactor_EquationType_EffC1Field
		{
			get
			{
				if (m_EffEquationType_EffC1Field == null)
				{
					m_EffEquationType_EffC1Field = (IEditField)SupportElementField("EffEquationType_EffC1");
				}
				return m_EffEquationType_EffC1Field;
			}
			set { m_EffEquationType_EffC1Field = value; }
		}

		public IEditField ExtremeFlowFactor_EquationType_EffC2Field
		{
			get
			{
				if (m_EffEquationType_EffC2Field == null)
				{
					m_EffEquationType_EffC2Field = (IEditField)SupportElementField("EffEquationType_EffC2");
				}
				return m_EffEquationType_EffC2Field;
			}
			set { m_EffEquationType_EffC2Field = value; }
		}

		public IEditField ExtremeFlowFactor_EquationType_EffC3Field
		{
			get
			{
				if (m_EffEquationType_EffC3Field == null)
				{
					m_EffEquationType_EffC3Field = (IEditField)SupportElementField("EffEquationType_EffC3");
				}
				return m_EffEquationType_EffC3Field;
			}
			set { m_EffEquationType_EffC3Field = value; }
		}

		public IEditField ExtremeFlowFactor_EquationType_EffE1Field
		{
			get
			{
				if (m_EffEquationType_EffE1Field == null)
				{
					m_EffEquationType_EffE1Field = (IEditField)SupportElementField("EffEquationType_EffE1");
				}
				return m_EffEquationType_EffE1Field;
			}
			set { m_EffEquationType_EffE1Field = value; }
		}

		public IEditField ExtremeFlowFactor_EquationType_EffE2Field
		{
			get
			{
				if (m_EffEquationType_EffE2Field == null)
				{
					m_EffEquationType_EffE2Field = (IEditField)SupportElementField("EffEquationType_EffE2");
				}
				return m_EffEquationType_EffE2Field;
			}
			set { m_EffEquationType_EffE2Field = value; }
		}

		public IEditField ExtremeFlowFactor_EquationType_EffM1Field
		{
			get
			{
				if (m_EffEquationType_EffM1Field == null)
				{
					m_EffEquationType_EffM1Field = (IEditField)SupportElementField("EffEquationType_EffM1");
				}
				return m_EffEquationType_EffM1Field;
			}
			set { m_EffEquationType_EffM1Field = value; }
		}

		public IEditField ExtremeFlowFactor_EquationType_EffM2Field
		{
			get
			{
				if (m_EffEquationType_EffM2Field == null)
				{
					m_EffEquationType_EffM2Field = (IEditField)SupportElementField("EffEquationType_EffM2");
				}
				return m_EffEquationType_EffM2Field;
			}
			set { m_EffEquationType_EffM2Field = value; }
		}

		public IEditField ExtremeFlowFactor_DataTypeField
		{
			get
			{
				if (m_EffDataTypeField == null)
				{
					m_EffDataTypeField = (IEditField)SupportElementField("EffDataType");
				}
				return m_EffDataTypeField;
			}
			set { m_EffDataTypeField = value; }
		}

		/// <summary>
		/// Unlike its neighbours, this key carries no Eff prefix: it resolves "SourceDataType".
		/// </summary>
		public IEditField ExtremeFlowFactor_SourceDataTypeField
		{
			get
			{
				if (m_SourceDataTypeField == null)
				{
					m_SourceDataTypeField = (IEditField)SupportElementField("SourceDataType");
				}
				return m_SourceDataTypeField;
			}
			set { m_SourceDataTypeField = value; }
		}

		#endregion Properties 
	}
}
