/*
 * Presents ten fixed rows to the editor, each an ArealDepletionElement that pairs one impervious
 * and one pervious system record field of the rainfall-runoff alternative. The constructor first
 * resolves twenty fields by name into the Fields dictionary and then calls Load. Load's ten Add
 * calls pass name pairs that NewElement looks up in that dictionary, so InitializeFields has to
 * run first. Every element is handed the same ElementIdDelegate given to the constructor. Delete
 * and Insert are overridden to do nothing, and the public helpers fill either fraction column with
 * preset values or read the impervious column back as an array.
 */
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

	/// <summary>
	/// Overrides the add, delete, insert and field hooks of ObjectListManagerBase so the list keeps
	/// the rows built by Load and cannot grow by insertion or shrink by deletion.
	/// </summary>
	public class ArealDepletionElementManager : ObjectListManagerBase
	{

		//'*******************************************************************
		//'*******************************************************************
		#region Private members variables

		private Syrofen.Domain.IDomainDataSet m_domainDataSet;
		/// <summary>
		/// Stored once and passed unchanged to every element NewElement creates; the manager only
		/// passes it along and never calls it.
		/// </summary>
		private ElementIdDelegate m_elementId;

		/// <summary>
		/// Built lazily by SupportedFields on its first call and null until then; the private
		/// FieldCollection property reads this field directly.
		/// </summary>
		private FieldCollection m_collectionFields;
		/// <summary>
		/// Maps each system record field name to the field AddField resolved for it; NewElement
		/// looks element arguments up here, and a name never added gives null from the Hashtable.
		/// </summary>
		private IDictionary m_dictionaryFields = new Hashtable(12);

		#endregion


		//'*******************************************************************
		//'*******************************************************************
		#region Construction/Destruction/Cloning

		public ArealDepletionElementManager(IDomainDataSet domainDataSet, ElementIdDelegate elementId)
		{
			m_domainDataSet = domainDataSet;
			m_elementId = elementId;

			// Fills Fields with all twenty fields before Load runs; with the order swapped, every
			// lookup in NewElement would find no entry.
			InitializeFields();
			Load();
		}

		#endregion


		//'*******************************************************************
		//'*******************************************************************
		#region Public helper methods

		public void SetImperviousNoDepletion()
		{
			// Sets ImperviousFraction to 1.0 on every current element: ten writes for the rows
			// from Load, and none on an empty list.
			int count = Count;
			for (int ii = 0; ii < count; ii++)
			{

				// Elements() is fetched again on each pass and its entry cast to
				// ArealDepletionElement; an entry of another type would throw
				// InvalidCastException.
				ArealDepletionElement element = (ArealDepletionElement)(Elements()[ii]);
				element.ImperviousFraction = 1.0;
			}
		}

		/// <summary>
		/// Writes a fixed rising series into the impervious column, from 0.1 on row 0 up to 0.98 on
		/// row 9; rows 0 to 9 must exist, which Load provides, and any row past 9 keeps its value.
		/// </summary>
		public void SetImperviousNaturalArea()
		{
			((ArealDepletionElement)(Elements()[0])).ImperviousFraction = 0.1;
			((ArealDepletionElement)(Elements()[1])).ImperviousFraction = 0.35;
			((ArealDepletionElement)(Elements()[2])).ImperviousFraction = 0.53;
			((ArealDepletionElement)(Elements()[3])).ImperviousFraction = 0.66;
			((ArealDepletionElement)(Elements()[4])).ImperviousFraction = 0.75;
			((ArealDepletionElement)(Elements()[5])).ImperviousFraction = 0.82;
			((ArealDepletionElement)(Elements()[6])).ImperviousFraction = 0.87;
			((ArealDepletionElement)(Elements()[7])).ImperviousFraction = 0.92;
			((ArealDepletionElement)(Elements()[8])).ImperviousFraction = 0.95;
			((ArealDepletionElement)(Elements()[9])).ImperviousFraction = 0.98;
		}

		public void SetPerviousNoDepletion()
		{
			// Same loop as SetImperviousNoDepletion but for PerviousFraction; impervious values
			// are left untouched.
			int count = Count;
			for (int ii = 0; ii < count; ii++)
			{

				ArealDepletionElement element = (ArealDepletionElement)(Elements()[ii]);
				element.PerviousFraction = 1.0;
			}
		}

		/// <summary>
		/// Writes the same ten values as SetImperviousNaturalArea into the pervious column, so
		/// after both calls row 3 holds 0.66 in each column.
		/// </summary>
		public void SetPerviousNaturalArea()
		{
			((ArealDepletionElement)(Elements()[0])).PerviousFraction = 0.1;
			((ArealDepletionElement)(Elements()[1])).PerviousFraction = 0.35;
			((ArealDepletionElement)(Elements()[2])).PerviousFraction = 0.53;
			((ArealDepletionElement)(Elements()[3])).PerviousFraction = 0.66;
			((ArealDepletionElement)(Elements()[4])).PerviousFraction = 0.75;
			((ArealDepletionElement)(Elements()[5])).PerviousFraction = 0.82;
			((ArealDepletionElement)(Elements()[6])).PerviousFraction = 0.87;
			((ArealDepletionElement)(Elements()[7])).PerviousFraction = 0.92;
			((ArealDepletionElement)(Elements()[8])).PerviousFraction = 0.95;
			((ArealDepletionElement)(Elements()[9])).PerviousFraction = 0.98;
		}

		/// <summary>
		/// Returns one double per element in list order, taken from ImperviousFraction only; with
		/// the ten loaded rows the array has length 10 and index 0 holds the first row's value.
		/// </summary>
		public double[] ToDoubleArray()
		{
			double[] arrayReturn;

            // Count is read once, so the array length and the loop bound agree.
            int iCount = Count;
			arrayReturn = new double[iCount];
			for (int ii = 0; ii < iCount; ii++)
			{
				ArealDepletionElement element = (ArealDepletionElement)(Elements()[ii]);
				arrayReturn[ii] = element.ImperviousFraction;
			}

			return arrayReturn;
		}

		#endregion //Public methods


		//'*******************************************************************
		//'*******************************************************************
		#region Public Overrides
		public override int Add()
		{
			// Refuses a blank row once ten rows exist, reporting -1 instead of a position; Load's
			// rows already bring the count to ten.
			if (Count == 10)
			{
				return -1;
			}

			return base.Add();
		}

		public override object Add(object[] aarrayArgs)
		{
			// Returns null instead of an element when Count is 12; Load's ten calls see Count 0
			// through 9, so each of them reaches base.Add.
			if (Count == 12)
			{
				return null;
			}

			return base.Add(aarrayArgs);
		}

		/// <summary>
		/// The empty body leaves every row in place, whatever index is given.
		/// </summary>
		public override void Delete(int aiIndex)
		{
			//'*****
			//'Cannot delete these.
			//'*****
		}

		/// <summary>
		/// Always returns null and adds nothing, so a null result means no row was inserted.
		/// </summary>
		public override object Insert(int position, object[] aarrayArgs)
		{
			//'*****
			//'Cannot insert these.
			//'*****
			return null;
		}

		/// <summary>
		/// Builds the two editor columns on the first call and returns that same collection on
		/// every later call.
		/// </summary>
		public override FieldCollection SupportedFields() 
		{
			if (m_collectionFields == null) 
			{
				// Assigned before the Add calls below because the FieldCollection property reads
				// m_collectionFields; with the order reversed it would return null and the Add
				// call would throw NullReferenceException.
				m_collectionFields = new FieldCollection(2);
				// The third argument matches the ArealDepletionElement property name
				// ImperviousFraction, and the definition supplies the column's type, format and
				// unit.
				FieldCollection.Add(new ObjectListAttributeModel(NewImperviousFractionAttributeDefinition(), 
					this, "ImperviousFraction"));
				FieldCollection.Add(new ObjectListAttributeModel(NewPerviousFractionAttributeDefinition(), 
					this, "PerviousFraction"));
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
				// Tells the base class which element type this list holds; it matches the type
				// NewElement returns and the casts in the helper methods.
				return typeof(ArealDepletionElement);
			}
		}

		#endregion //Public Properties


		//'*******************************************************************
		//'*******************************************************************
		#region Protected Overrides

		protected override object NewElement(object[] aarrayArgs) 
		{
			// Expects two names in aarrayArgs, impervious first and then pervious, and resolves
			// each through Fields; fewer than two entries throw IndexOutOfRangeException, and a
			// non-string entry throws InvalidCastException.
			return (new ArealDepletionElement((IEditField)Fields[(string)aarrayArgs[0]],
				(IEditField)Fields[(string)aarrayArgs[1]],
				ElementIdDelegate));
		}

		/// <summary>
		/// Left empty, so no values are set here for a new row at any position.
		/// </summary>
		protected override void SetDefaultValues(int aiPosition)
		{

		}

		#endregion //Protected Overrides


		//'*******************************************************************
		//'*******************************************************************
		#region Protected helper methods

		private IAttributeDefinition NewImperviousFractionAttributeDefinition() 
		{
			// Defines the impervious column as a double in UnitlessPercent, formatted with
			// Decimals0, labelled Impervious, with no choice validation and a final argument of
			// 0.0.
			return new DisconnectedAttributeDefinition("ImperviousFraction",
				typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals0),
				Unit.UnitlessPercent,
				ChoiceValidaterFactory.Current.None(),
				"Impervious",
				"percent",
				null,
				0.0);
		}

		//'*******************************************************************
		//'*******************************************************************
		private IAttributeDefinition NewPerviousFractionAttributeDefinition() 
		{
			// Matches the impervious definition except for its name, the Pervious label and a
			// final argument of 1.0.
			return new DisconnectedAttributeDefinition("PerviousFraction",
				typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals0),
				Unit.UnitlessPercent,
				ChoiceValidaterFactory.Current.None(),
				"Pervious",
				"percent",
				null,
				1.0);
		}
		#endregion //Protected helper methods


		//'*******************************************************************
		//'*******************************************************************
		#region Private helper methods

		private void InitializeFields() 
		{
			// Registers ten impervious fields and then ten pervious fields, twenty in all, under
			// the exact names Load pairs later; a name changed here must also be changed there.
			AddField("RainfallRunoff_ImperviousSnowAreaZeroPercentDepth");
			AddField("RainfallRunoff_ImperviousSnowAreaTenPercentDepth");
			AddField("RainfallRunoff_ImperviousSnowAreaTwentyPercentDepth");
			AddField("RainfallRunoff_ImperviousSnowAreaThirtyPercentDepth");
			AddField("RainfallRunoff_ImperviousSnowAreaFortyPercentDepth");
			AddField("RainfallRunoff_ImperviousSnowAreaFiftyPercentDepth");
			AddField("RainfallRunoff_ImperviousSnowAreaSixtyPercentDepth");
			AddField("RainfallRunoff_ImperviousSnowAreaSeventyPercentDepth");
			AddField("RainfallRunoff_ImperviousSnowAreaEightyPercentDepth");
			AddField("RainfallRunoff_ImperviousSnowAreaNinetyPercentDepth");

			AddField("RainfallRunoff_PerviousSnowAreaZeroPercentDepth");
			AddField("RainfallRunoff_PerviousSnowAreaTenPercentDepth");
			AddField("RainfallRunoff_PerviousSnowAreaTwentyPercentDepth");
			AddField("RainfallRunoff_PerviousSnowAreaThirtyPercentDepth");
			AddField("RainfallRunoff_PerviousSnowAreaFortyPercentDepth");
			AddField("RainfallRunoff_PerviousSnowAreaFiftyPercentDepth");
			AddField("RainfallRunoff_PerviousSnowAreaSixtyPercentDepth");
			AddField("RainfallRunoff_PerviousSnowAreaSeventyPercentDepth");
			AddField("RainfallRunoff_PerviousSnowAreaEightyPercentDepth");
			AddField("RainfallRunoff_PerviousSnowAreaNinetyPercentDepth");
		}

		/// <summary>
		/// Resolves a system record field of the rainfall-runoff alternative through the data set's
		/// field manager and stores it under its own name; a repeated name keeps only the later
		/// result.
		/// </summary>
		private void AddField(string fieldName) 
		{
			Fields[fieldName] = DomainDataSet.FieldManager.SystemRecordField(fieldName,
				(int)AlternativeType.RainfallRunoffAlternative);
		}

		/// <summary>
		/// Adds ten rows in the order the names run from Zero to Ninety, so row 0 holds the Zero
		/// pair and row 9 the Ninety pair, each with its impervious field first.
		/// </summary>
		private void Load() 
		{
			Add(new object[] {"RainfallRunoff_ImperviousSnowAreaZeroPercentDepth",
				"RainfallRunoff_PerviousSnowAreaZeroPercentDepth"});
			Add(new object[] {"RainfallRunoff_ImperviousSnowAreaTenPercentDepth",
				"RainfallRunoff_PerviousSnowAreaTenPercentDepth"});
			Add(new object[] {"RainfallRunoff_ImperviousSnowAreaTwentyPercentDepth",
				"RainfallRunoff_PerviousSnowAreaTwentyPercentDepth"});
			Add(new object[] {"RainfallRunoff_ImperviousSnowAreaThirtyPercentDepth",
				"RainfallRunoff_PerviousSnowAreaThirtyPercentDepth"});
			Add(new object[] {"RainfallRunoff_ImperviousSnowAreaFortyPercentDepth",
				"RainfallRunoff_PerviousSnowAreaFortyPercentDepth"});
			Add(new object[] {"RainfallRunoff_ImperviousSnowAreaFiftyPercentDepth",
				"RainfallRunoff_PerviousSnowAreaFiftyPercentDepth"});
			Add(new object[] {"RainfallRunoff_ImperviousSnowAreaSixtyPercentDepth",
				"RainfallRunoff_PerviousSnowAreaSixtyPercentDepth"});
			Add(new object[] {"RainfallRunoff_ImperviousSnowAreaSeventyPercentDepth",
				"RainfallRunoff_PerviousSnowAreaSeventyPercentDepth"});
			Add(new object[] {"RainfallRunoff_ImperviousSnowAreaEightyPercentDepth",
				"RainfallRunoff_PerviousSnowAreaEightyPercentDepth"});
			Add(new object[] {"RainfallRunoff_ImperviousSnowAreaNinetyPercentDepth",
				"RainfallRunoff_PerviousSnowAreaNinetyPercentDepth"});
		}

		#endregion //Private helper methods


		//'*******************************************************************
		//'*******************************************************************
		#region Private properties

		private FieldCollection FieldCollection
		{
			get
			{
				// Returns null until SupportedFields has run.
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
