using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Climatology
{

	public class MonthlyEvaporationElementManager : ObjectListManagerBase
	{

		//'*******************************************************************
		//'*******************************************************************
		#region Private members variables

		private Syrofen.Domain.IDomainDataSet m_domainDataSet;
		/// <summary>
		/// Handed unchanged to each element; the manager only passes it along and never calls it.
		/// </summary>
		private ElementIdDelegate m_elementId;

		/// <summary>
		/// Stays null until SupportedFields first builds it.
		/// </summary>
		private FieldCollection m_collectionFields;
		/// <summary>
		/// Sized for the twelve fields InitializeFields stores; looking up an unknown name gives
		/// null.
		/// </summary>
		private IDictionary m_dictionaryFields = new Hashtable(12);

		#endregion


		//'*******************************************************************
		//'*******************************************************************
		#region Construction/Destruction/Cloning

		public MonthlyEvaporationElementManager(IDomainDataSet domainDataSet, ElementIdDelegate elementId)
		{
			m_domainDataSet = domainDataSet;
			m_elementId = elementId;

			// Must run before Load so each name Load passes resolves to a field in Fields.
			InitializeFields();
			Load();
		}

		#endregion


		//'*******************************************************************
		//'*******************************************************************
		#region Public helper methods

		public double[] ToDoubleArray()
		{
			double[] arrayReturn;

			// Read once so the array size and loop bound agree; after Load the result has 12
			// entries, index 0 for January and index 11 for December.
			int count = Count;

			arrayReturn = new double[count];
			for (int ii = 0; ii < count; ii++)
			{
				MonthlyEvaporationElement element =
					(MonthlyEvaporationElement)(Elements()[ii]);
				// Goes through the element's getter, so a row whose id is zero or below yields the
				// field default.
				arrayReturn[ii] = element.Evaporation;
			}

			return arrayReturn;
		}

		#endregion //Public methods


		//'*******************************************************************
		//'*******************************************************************
		#region Public Overrides
		public override int Add()
		{
			// Reports -1 instead of adding once twelve rows exist, which Load already ensures.
			if (Count == 12)
			{
				return -1;
			}

			return base.Add();
		}

		public override object Add(object[] aarrayArgs)
		{
			// Load's calls see Count 0 through 11 and all pass; a thirteenth call returns null.
			if (Count == 12)
			{
				return null;
			}

			return base.Add(aarrayArgs);
		}

		/// <summary>
		/// The empty body keeps every month row, whatever index is given.
		/// </summary>
		public override void Delete(int aiIndex)
		{
			//'*****
			//'Cannot delete these.
			//'*****
		}

		/// <summary>
		/// Always returns null, so a null result means nothing was inserted.
		/// </summary>
		public override object Insert(int position, object[] aarrayArgs)
		{
			//'*****
			//'Cannot insert these.
			//'*****
			return null;
		}

		/// <summary>
		/// Creates the one editor column on the first call and returns that same collection
		/// afterward.
		/// </summary>
		public override FieldCollection SupportedFields() 
		{
			if (m_collectionFields == null) 
			{
				// Set before the Add call because the FieldCollection property reads this field.
				m_collectionFields = new FieldCollection(1);
				FieldCollection.Add(new ObjectListAttributeModel(NewEvaporationAttributeDefinition(), 
					this, "Evaporation"));
			}
			
			return m_collectionFields;
		}
		#endregion //Public Overrides
		
		
		//'*******************************************************************
		//'*******************************************************************
		#region Public Properties

		public override Type ElementType 
		{
			get 
			{
				return typeof(MonthlyEvaporationElement);
			}
		}

		#endregion //Public Properties


		//'*******************************************************************
		//'*******************************************************************
		#region Protected Overrides

		protected override object NewElement(object[] aarrayArgs) 
		{
			// Takes the first entry of aarrayArgs as the field name; an empty array throws
			// IndexOutOfRangeException, and a non-string entry throws InvalidCastException.
			return (new MonthlyEvaporationElement((IEditField)Fields[(string)aarrayArgs[0]],
				ElementIdDelegate));
		}

		/// <summary>
		/// Left empty, so no values are written for a new row.
		/// </summary>
		protected override void SetDefaultValues(int aiPosition)
		{

		}

		#endregion //Protected Overrides


		//'*******************************************************************
		//'*******************************************************************
		#region Protected helper methods

		//'*******************************************************************
		//'*******************************************************************
		private IAttributeDefinition NewEvaporationAttributeDefinition() 
		{
			// Defines the column as a double in InfiltrationRateInchesPerDay units, formatted with
			// DecimalNumber4, with no choice validation and a final argument of 0.0.
			return new DisconnectedAttributeDefinition("Evaporation",
				typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DecimalNumber4),
				Unit.InfiltrationRateInchesPerDay,
				ChoiceValidaterFactory.Current.None(),
				"Evaporation",
				"coefficient",
				null,
				0.0);
		}

		#endregion //Protected helper methods


		//'*******************************************************************
		//'*******************************************************************
		#region Private helper methods

		private void InitializeFields() 
		{
			// The twelve names are used exactly as written, and Load must repeat each string
			// character for character for its lookup to succeed.
			AddField("MonthlyEvaporationType_January");
			AddField("MonthlyEvaporationType_Feburary");
			AddField("MonthlyEvaporationType_March");
			AddField("MonthlyEvaporationType_April");
			AddField("MonthlyEvaporationType_May");
			AddField("MonthlyEvaporationType_June");
			AddField("MonthlyEvaporationType_July");
			AddField("MonthlyEvaporationType_August");
			AddField("MonthlyEvaporationType_September");
			AddField("MonthlyEvaporationType_October");
			AddField("MonthlyEvaporationType_November");
			AddField("MonthlyEvaporationType_December");
		}

		private void AddField(string fieldName) 
		{
			// Resolves a rainfall-runoff alternative system record field and keys it by its name,
			// replacing any earlier entry with that key.
			Fields[fieldName] = DomainDataSet.FieldManager.SystemRecordField(fieldName,
				(int)AlternativeType.RainfallRunoffAlternative);
		}

		private void Load() 
		{
			// Calendar order here fixes the row order, so row index equals month number minus one.
			Add(new object[] {"MonthlyEvaporationType_January"});
			Add(new object[] {"MonthlyEvaporationType_Feburary"});
			Add(new object[] {"MonthlyEvaporationType_March"});
			Add(new object[] {"MonthlyEvaporationType_April"});
			Add(new object[] {"MonthlyEvaporationType_May"});
			Add(new object[] {"MonthlyEvaporationType_June"});
			Add(new object[] {"MonthlyEvaporationType_July"});
			Add(new object[] {"MonthlyEvaporationType_August"});
			Add(new object[] {"MonthlyEvaporationType_September"});
			Add(new object[] {"MonthlyEvaporationType_October"});
			Add(new object[] {"MonthlyEvaporationType_November"});
			Add(new object[] {"MonthlyEvaporationType_December"});
		}

		#endregion //Private helper methods


		//'*******************************************************************
		//'*******************************************************************
		#region Private properties

		private FieldCollection FieldCollection
		{
			get
			{
				return (m_collectionFields);
			}
		}

		private IDictionary Fields
		{
			get
			{
				return (m_dictionaryFields);
			}
		}

		private Syrofen.Domain.IDomainDataSet DomainDataSet
		{
			get
			{
				return (m_domainDataSet);
			}
		}

		private ElementIdDelegate ElementIdDelegate
		{
			get
			{
				// Returns the delegate itself rather than calling it.
				return (m_elementId);
			}
		}


		#endregion


	}
}
