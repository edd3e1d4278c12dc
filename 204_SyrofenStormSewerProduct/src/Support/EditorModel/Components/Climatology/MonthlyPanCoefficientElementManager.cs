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

	public class MonthlyPanCoefficientElementManager : ObjectListManagerBase
	{

		//'*******************************************************************
		//'*******************************************************************
		#region Private members variables

		private Syrofen.Domain.IDomainDataSet m_domainDataSet;
		/// <summary>
		/// Passed unchanged to each element; the manager only passes it along and never calls it.
		/// </summary>
		private ElementIdDelegate m_elementId;

		/// <summary>
		/// Null until SupportedFields first fills it.
		/// </summary>
		private FieldCollection m_collectionFields;
		/// <summary>
		/// Holds the twelve resolved fields keyed by name; an unknown name looks up as null.
		/// </summary>
		private IDictionary m_dictionaryFields = new Hashtable(12);

		#endregion


		//'*******************************************************************
		//'*******************************************************************
		#region Construction/Destruction/Cloning

		public MonthlyPanCoefficientElementManager(IDomainDataSet domainDataSet, ElementIdDelegate elementId)
		{
			m_domainDataSet = domainDataSet;
			m_elementId = elementId;

			// Must precede Load so each name Load passes resolves through Fields.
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

			// Read once so the array size and loop bound agree; after Load the array holds 12
			// coefficients, index 0 for January and index 11 for December.
			int count = Count;

			arrayReturn = new double[count];
			for (int ii = 0; ii < count; ii++)
			{
				MonthlyPanCoefficientElement element =
					(MonthlyPanCoefficientElement)(Elements()[ii]);
				// Read through the element's getter, so a row whose id is zero or below yields the
				// field default.
				arrayReturn[ii] = element.PanCoefficient;
			}

			return arrayReturn;
		}

		#endregion //Public methods


		//'*******************************************************************
		//'*******************************************************************
		#region Public Overrides
		public override int Add()
		{
			// Returns -1 and adds nothing once twelve rows exist, as they do after Load.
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
		/// The empty body keeps all twelve rows, whatever index is given.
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
		/// Builds the one editor column on the first call and reuses it afterward.
		/// </summary>
		public override FieldCollection SupportedFields() 
		{
			if (m_collectionFields == null) 
			{
				// Assigned before the Add call because the FieldCollection property reads this
				// field.
				m_collectionFields = new FieldCollection(1);
				FieldCollection.Add(new ObjectListAttributeModel(NewPanCoefficientAttributeDefinition(), 
					this, "PanCoefficient"));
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
				return typeof(MonthlyPanCoefficientElement);
			}
		}

		#endregion //Public Properties


		//'*******************************************************************
		//'*******************************************************************
		#region Protected Overrides

		protected override object NewElement(object[] aarrayArgs) 
		{
			// Reads only the first entry of aarrayArgs as the field name; an empty array throws
			// IndexOutOfRangeException, and a non-string entry throws InvalidCastException.
			return (new MonthlyPanCoefficientElement((IEditField)Fields[(string)aarrayArgs[0]],
				ElementIdDelegate));
		}

		/// <summary>
		/// Empty, so a new row gets no values here.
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
		private IAttributeDefinition NewPanCoefficientAttributeDefinition() 
		{
			// Defines the column as a unitless double, formatted with NumericDecimal1, with no
			// choice validation and a final argument of 0.0.
			return new DisconnectedAttributeDefinition("PanCoefficient",
				typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1),
				Unit.UnitlessUnit,
				ChoiceValidaterFactory.Current.None(),
				"PanCoefficient",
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
			// Registers the twelve monthly names; Load must pass the identical strings.
			AddField("ClimateFileType_JanPanCoefficient");
			AddField("ClimateFileType_FebPanCoefficient");
			AddField("ClimateFileType_MarPanCoefficient");
			AddField("ClimateFileType_AprPanCoefficient");
			AddField("ClimateFileType_MayPanCoefficient");
			AddField("ClimateFileType_JunPanCoefficient");
			AddField("ClimateFileType_JulPanCoefficient");
			AddField("ClimateFileType_AugPanCoefficient");
			AddField("ClimateFileType_SepPanCoefficient");
			AddField("ClimateFileType_OctPanCoefficient");
			AddField("ClimateFileType_NovPanCoefficient");
			AddField("ClimateFileType_DecPanCoefficient");
		}

		private void AddField(string fieldName) 
		{
			// Resolves a rainfall-runoff alternative system record field by name and stores it
			// under that key, replacing any earlier entry.
			Fields[fieldName] = DomainDataSet.FieldManager.SystemRecordField(fieldName,
				(int)AlternativeType.RainfallRunoffAlternative);
		}

		private void Load() 
		{
			// Calendar order sets the row order, so row index equals month number minus one.
			Add(new object[] {"ClimateFileType_JanPanCoefficient"});
			Add(new object[] {"ClimateFileType_FebPanCoefficient"});
			Add(new object[] {"ClimateFileType_MarPanCoefficient"});
			Add(new object[] {"ClimateFileType_AprPanCoefficient"});
			Add(new object[] {"ClimateFileType_MayPanCoefficient"});
			Add(new object[] {"ClimateFileType_JunPanCoefficient"});
			Add(new object[] {"ClimateFileType_JulPanCoefficient"});
			Add(new object[] {"ClimateFileType_AugPanCoefficient"});
			Add(new object[] {"ClimateFileType_SepPanCoefficient"});
			Add(new object[] {"ClimateFileType_OctPanCoefficient"});
			Add(new object[] {"ClimateFileType_NovPanCoefficient"});
			Add(new object[] {"ClimateFileType_DecPanCoefficient"});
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
