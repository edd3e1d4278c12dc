using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Components.Patterns
{
	public class MonthlyMultiplierElementManager : ObjectListManagerBase
	{
		IDomainDataSet m_domainDataSet;
		private IDictionary m_dictionaryFields = new Hashtable(12);
		private ElementIdDelegate m_elementId;
		private FieldCollection m_collectionFields;

		public MonthlyMultiplierElementManager(IDomainDataSet domainDataSet, ElementIdDelegate elementId)
		{
			m_domainDataSet = domainDataSet;
			m_elementId = elementId;
			InitializeFields();
			// Load depends on InitializeFields, since each Add looks its field up by name;
			// reversing the two calls would give elements with null fields.
			Load();
		}

		public double[] ToDoubleArray()
		{
			// With the full list the array has twelve entries, index 0 for January through 11 for
			// December; each value is read through its element, so it is 1.0 while the id delegate
			// returns zero or less.
			double[] multipliers = new double[Count];
			for (int i = 0; i < Count; i++)
			{
				MonthlyMultiplierElement element = (MonthlyMultiplierElement)Elements()[i];
				multipliers[i] = element.Multiplier;
			}

			return multipliers;
		}

		public override int Add()
		{
			// Caps the list at twelve, so further Add calls return -1 instead of creating a
			// thirteenth element.
			if (Count == 12)
			{
				return -1;
			}

			return base.Add();
		}

		public override object Add(object[] aarrayArgs)
		{
			if (Count == 12)
			{
				return null;
			}

			return base.Add(aarrayArgs);
		}

		public override void Delete(int aiIndex)
		{
		}

		public override object Insert(int position, object[] aarrayArgs)
		{
			return null;
		}

		public override FieldCollection SupportedFields()
		{
			if (m_collectionFields == null)
			{
				m_collectionFields = new FieldCollection(1);
				FieldCollection.Add(new ObjectListAttributeModel(NewMultiplierAttributeDefinition(), this, "Multiplier"));
			}

			return m_collectionFields;
		}

		public override Type ElementType
		{
			get
			{
				return typeof(MonthlyMultiplierElement);
			}
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			return new MonthlyMultiplierElement((IEditField)Fields[(string)aarrayArgs[0]], ElementIdDelegate);
		}

		protected override void SetDefaultValues(int aiPosition)
		{
		}

		private IAttributeDefinition NewMultiplierAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition(
			 "Multiplier",
			 typeof(double),
			 "coefficient",
			 Unit.UnitlessUnit,
			 Framework.Support.ChoiceValidaterFactory.Current.None(),
			 "Multiplier",
			 "coefficient",
			 null,
			 1.0);
		}

		private void InitializeFields()
		{
			AddField("IdahoPattern_JanuaryMultiplier");
			// This string must stay identical to the one passed in Load, because NewElement finds
			// the field by exact key.
			AddField("IdahoPattern_FeburaryMultiplier");
			AddField("IdahoPattern_MarchMultiplier");
			AddField("IdahoPattern_AprilMultiplier");
			AddField("IdahoPattern_MayMultiplier");
			AddField("IdahoPattern_JuneMultiplier");
			AddField("IdahoPattern_JulyMultiplier");
			AddField("IdahoPattern_AugustMultiplier");
			AddField("IdahoPattern_SeptemberMultiplier");
			AddField("IdahoPattern_OctoberMultiplier");
			AddField("IdahoPattern_NovemberMultiplier");
			AddField("IdahoPattern_DecemberMultiplier");
		}

		private void AddField(string fieldName)
		{
			Fields[fieldName] = DomainDataSet.FieldManager.SupportElementField(fieldName, 50);
		}

		private void Load()
		{
			Add(new object[] { "IdahoPattern_JanuaryMultiplier" });
			Add(new object[] { "IdahoPattern_FeburaryMultiplier" });
			Add(new object[] { "IdahoPattern_MarchMultiplier" });
			Add(new object[] { "IdahoPattern_AprilMultiplier" });
			Add(new object[] { "IdahoPattern_MayMultiplier" });
			Add(new object[] { "IdahoPattern_JuneMultiplier" });
			Add(new object[] { "IdahoPattern_JulyMultiplier" });
			Add(new object[] { "IdahoPattern_AugustMultiplier" });
			Add(new object[] { "IdahoPattern_SeptemberMultiplier" });
			Add(new object[] { "IdahoPattern_OctoberMultiplier" });
			Add(new object[] { "IdahoPattern_NovemberMultiplier" });
			Add(new object[] { "IdahoPattern_DecemberMultiplier" });
		}

		private FieldCollection FieldCollection
		{
			get { return m_collectionFields; }
		}

		private IDictionary Fields
		{
			get { return m_dictionaryFields; }
		}

		private IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet; }
		}

		private ElementIdDelegate ElementIdDelegate
		{
			get { return m_elementId; }
		}
	}
}
