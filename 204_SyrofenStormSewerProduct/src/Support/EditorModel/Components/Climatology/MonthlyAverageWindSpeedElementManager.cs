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

	public class MonthlyAverageWindSpeedElementManager : ObjectListManagerBase
	{

		//'*******************************************************************
		//'*******************************************************************
		#region Private members variables

		private Syrofen.Domain.IDomainDataSet m_domainDataSet;
		/// <summary>
		/// Passed unchanged to every element NewElement creates; the manager only passes it along
		/// and never calls it.
		/// </summary>
		private ElementIdDelegate m_elementId;

		/// <summary>
		/// Null until the first SupportedFields call builds it.
		/// </summary>
		private FieldCollection m_collectionFields;
		/// <summary>
		/// Initial capacity 12 matches the twelve names InitializeFields stores; a missing name
		/// gives null on lookup.
		/// </summary>
		private IDictionary m_dictionaryFields = new Hashtable(12);

		#endregion


		//'*******************************************************************
		//'*******************************************************************
		#region Construction/Destruction/Cloning

		public MonthlyAverageWindSpeedElementManager(IDomainDataSet domainDataSet, ElementIdDelegate elementId)
		{
			m_domainDataSet = domainDataSet;
			m_elementId = elementId;

			// Must run before Load so the names Load passes can be found in Fields.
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

			// Read once so the array length and loop bound agree; with the loaded rows the array
			// holds 12 values, index 0 for January through index 11 for December.
			int count = Count;

			arrayReturn = new double[count];
			for (int ii = 0; ii < count; ii++)
			{
				MonthlyAverageWindSpeedElement element =
					(MonthlyAverageWindSpeedElement)(Elements()[ii]);
				// Each read goes through the element's getter, so a row whose id is zero or below
				// contributes the field default.
				arrayReturn[ii] = element.AverageWindSpeed;
			}

			return arrayReturn;
		}

		#endregion //Public methods


		//'*******************************************************************
		//'*******************************************************************
		#region Public Overrides
		public override int Add()
		{
			// Returns -1 instead of a position once the twelve monthly rows exist, which is
			// already true after Load.
			if (Count == 12)
			{
				return -1;
			}

			return base.Add();
		}

		public override object Add(object[] aarrayArgs)
		{
			// Load's twelve calls see Count 0 through 11, so each reaches base.Add; a thirteenth
			// gets null.
			if (Count == 12)
			{
				return null;
			}

			return base.Add(aarrayArgs);
		}

		/// <summary>
		/// The empty body keeps all twelve months, whatever index is given.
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
		/// Builds the single editor column on the first call and returns that same collection
		/// afterward.
		/// </summary>
		public override FieldCollection SupportedFields() 
		{
			if (m_collectionFields == null) 
			{
				// Assigned before the Add call because the FieldCollection property reads this
				// field and would otherwise return null.
				m_collectionFields = new FieldCollection(1);
				FieldCollection.Add(new ObjectListAttributeModel(NewAverageWindSpeedAttributeDefinition(), 
					this, "AverageWindSpeed"));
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
				return typeof(MonthlyAverageWindSpeedElement);
			}
		}

		#endregion //Public Properties


		//'*******************************************************************
		//'*******************************************************************
		#region Protected Overrides

		protected override object NewElement(object[] aarrayArgs) 
		{
			// Uses only the first entry of aarrayArgs as a field name; an empty array throws
			// IndexOutOfRangeException, and a non-string entry throws InvalidCastException.
			return (new MonthlyAverageWindSpeedElement((IEditField)Fields[(string)aarrayArgs[0]],
				ElementIdDelegate));
		}

		/// <summary>
		/// Left empty, so nothing is written to a new row here.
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
		private IAttributeDefinition NewAverageWindSpeedAttributeDefinition() 
		{
			// Defines the column as a double in miles per hour, formatted with DecimalNumber2,
			// with no choice validation and a final argument of 0.0.
			return new DisconnectedAttributeDefinition("AverageWindSpeed",
				typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DecimalNumber2),
				Unit.VelocityMilePerHour,
				ChoiceValidaterFactory.Current.None(),
				"AverageWindSpeed",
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
			// Registers the twelve monthly names from January to December; Load must pass the same
			// strings.
			AddField("MonthlyAveragesType_JanWindSpeed");
			AddField("MonthlyAveragesType_FebWindSpeed");
			AddField("MonthlyAveragesType_MarWindSpeed");
			AddField("MonthlyAveragesType_AprWindSpeed");
			AddField("MonthlyAveragesType_MayWindSpeed");
			AddField("MonthlyAveragesType_JunWindSpeed");
			AddField("MonthlyAveragesType_JulWindSpeed");
			AddField("MonthlyAveragesType_AugWindSpeed");
			AddField("MonthlyAveragesType_SepWindSpeed");
			AddField("MonthlyAveragesType_OctWindSpeed");
			AddField("MonthlyAveragesType_NovWindSpeed");
			AddField("MonthlyAveragesType_DecWindSpeed");
		}

		private void AddField(string fieldName) 
		{
			// Resolves a rainfall-runoff alternative system record field by name and stores it
			// under that name, replacing any earlier entry with the same key.
			Fields[fieldName] = DomainDataSet.FieldManager.SystemRecordField(fieldName,
				(int)AlternativeType.RainfallRunoffAlternative);
		}

		private void Load() 
		{
			// Adds rows in calendar order, so the row index equals the month number minus one.
			Add(new object[] {"MonthlyAveragesType_JanWindSpeed"});
			Add(new object[] {"MonthlyAveragesType_FebWindSpeed"});
			Add(new object[] {"MonthlyAveragesType_MarWindSpeed"});
			Add(new object[] {"MonthlyAveragesType_AprWindSpeed"});
			Add(new object[] {"MonthlyAveragesType_MayWindSpeed"});
			Add(new object[] {"MonthlyAveragesType_JunWindSpeed"});
			Add(new object[] {"MonthlyAveragesType_JulWindSpeed"});
			Add(new object[] {"MonthlyAveragesType_AugWindSpeed"});
			Add(new object[] {"MonthlyAveragesType_SepWindSpeed"});
			Add(new object[] {"MonthlyAveragesType_OctWindSpeed"});
			Add(new object[] {"MonthlyAveragesType_NovWindSpeed"});
			Add(new object[] {"MonthlyAveragesType_DecWindSpeed"});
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
