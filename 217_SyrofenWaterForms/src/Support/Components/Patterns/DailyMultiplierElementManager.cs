using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Components.Patterns
{
	public class DailyMultiplierElementManager : ObjectListManagerBase
	{
		private IDomainDataSet m_domainDataSet;
		private IDictionary m_dictionaryFields = new Hashtable(7);
		private ElementIdDelegate m_elementId;
		private FieldCollection m_collectionFields;

		public DailyMultiplierElementManager(IDomainDataSet domainDataSet, ElementIdDelegate elementId)
		{
			m_domainDataSet = domainDataSet;
			m_elementId = elementId;
			// Fields must be filled before Load, because NewElement finds each element's field by
			// the name passed to Add.
			InitializeFields();
			Load();
		}

		public override int Add()
		{
			if (Count == 7)
			{
				return -1;
			}

			return base.Add();
		}

		public override object Add(object[] aarrayArgs)
		{
			if (Count == 7)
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

		public override Type ElementType
		{
			get
			{
				return typeof(DailyMultiplierElement);
			}
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			// The first argument is the field name; a name missing from Fields gives the element a
			// null field, which only fails once Multiplier is used while the id is positive.
			return new DailyMultiplierElement((IEditField)Fields[(string)aarrayArgs[0]], ElementIdDelegate);
		}

		protected override void SetDefaultValues(int aiPosition)
		{
		}

		public override FieldCollection SupportedFields()
		{
			// Built once and cached; later calls return the same one-field collection describing
			// the unitless Multiplier property.
			if (m_collectionFields == null)
			{
				m_collectionFields = new FieldCollection(1);
				FieldCollection.Add(new ObjectListAttributeModel(NewMultiplierAttributeDefinition(), this, "Multiplier"));
			}

			return m_collectionFields;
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

		public double[] ToDoubleArray()
		{
			double[] multipliers = new double[Count];
			for (int i = 0; i < Count; i++)
			{
				DailyMultiplierElement element = (DailyMultiplierElement)Elements()[i];
				multipliers[i] = element.Multiplier;
			}

			return multipliers;
		}

		private void InitializeFields()
		{
			AddField("IdahoPattern_MondayMultiplier");
			AddField("IdahoPattern_TuesdayMultiplier");
			AddField("IdahoPattern_WednesdayMultiplier");
			AddField("IdahoPattern_ThursdayMultiplier");
			AddField("IdahoPattern_FridayMultiplier");
			AddField("IdahoPattern_SaturdayMultiplier");
			AddField("IdahoPattern_SundayMultiplier");
		}

		private void AddField(string fieldName)
		{
			Fields[fieldName] = DomainDataSet.FieldManager.SupportElementField(fieldName, 50);
		}

		private void Load()
		{
			Add(new object[] { "IdahoPattern_MondayMultiplier" });
			Add(new object[] { "IdahoPattern_TuesdayMultiplier" });
			Add(new object[] { "IdahoPattern_WednesdayMultiplier" });
			Add(new object[] { "IdahoPattern_ThursdayMultiplier" });
			Add(new object[] { "IdahoPattern_FridayMultiplier" });
			Add(new object[] { "IdahoPattern_SaturdayMultiplier" });
			Add(new object[] { "IdahoPattern_SundayMultiplier" });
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
