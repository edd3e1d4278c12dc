/*
 * Builds the DataTables that back DataTableComboBoxControl lists, and reorders hydrograph curves
 * stored inside inflow and sanitary-load collection fields. The table builders share one layout:
 * an invariant-culture table tagged through ExtendedProperties as a collection table, an
 * auto-incrementing integer key named ItemID, and a hidden integer column named after the table.
 * Each builder then adds its own value column, or none. The two sort families each run a chain of
 * overloads that resolve the collection field from a domain or prototype manager and read the
 * element's collection. A final overload rewrites every hydrograph curve in ascending time order
 * and stores the collection back.
 */
using System.Data;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Library
{
	/// <summary>
	/// Holds only static helpers, and no state is kept between calls.
	/// </summary>
	public class DataTableLibrary
	{
		#region Static Methods

		/// <summary>
		/// Get an IDF DataTable for DataTableComboBoxControl.
		/// </summary>
		public static DataTable NewIDFDataTable()
		{
			// IDFCurve is used both as the table name and, through NewDataTable, as the name of
			// the hidden integer column; IDFCurve_IDFTime becomes the double value column.
			return NewDataTable(
					"IDFCurve",
					"IDFCurve_IDFTime");
		}

		/// <summary>
		/// Get a Generic DataTable for DataTableComboBoxControl.
		/// </summary>
		public static DataTable NewDataTable(string dataTableName, string fieldName)
		{
			DataTable table = new DataTable(dataTableName);

			// The invariant locale keeps string comparisons, sorting and filtering inside the
			// table independent of the user's regional settings.
			table.Locale = CultureInfo.InvariantCulture;
			// These markers tag the table as a collection table whose collection field name equals
			// the table name and whose field type ID is 0; every builder in this class sets the
			// same three.
			table.ExtendedProperties["HmiIsCollectionTable"] = true;
			table.ExtendedProperties["HmiCollectionFieldName"]	= dataTableName;
			table.ExtendedProperties["HmiFieldTypeID"]			= 0;

			DataColumn keyColumn = table.Columns.Add("RowID", typeof(int));

			keyColumn.AutoIncrement				= true;
			// The chained assignment sets both seed and step to 1, so added rows get keys 1, 2, 3
			// and so on.
			keyColumn.AutoIncrementSeed			=
			keyColumn.AutoIncrementStep			= 1;
			keyColumn.ExtendedProperties.Add("HmiInternal", true);
			// The column is made the primary key while still named RowID; renaming it afterwards
			// keeps it as the key, because the key holds the column object rather than its name.
			table.PrimaryKey = new DataColumn [] {keyColumn};

			DataColumn newCol = null;

			keyColumn.ColumnName = "ItemID";

			// This integer column takes the table's own name, so for NewIDFDataTable it is
			// IDFCurve, and it is marked HmiInternal like the key.
			newCol = table.Columns.Add(dataTableName, typeof(int));
			newCol.ExtendedProperties.Add("HmiInternal", true);

			DataColumn column = table.Columns.Add(fieldName, typeof(double));

			// New rows start with 0.0 in the value column instead of DBNull, so reading it back as
			// a double needs no null check.
			column.DefaultValue = 0.0;

			return table;
		}

		/// <summary>
		/// Get a Generic DataTable for DataTableComboBoxControl.
		/// </summary>
		public static DataTable NewEmptyDataTable(string dataTableName)
		{
			// Same layout as NewDataTable up to the hidden table-named column, but no value column
			// is added, leaving only ItemID and that column.
			DataTable table = new DataTable(dataTableName);

			table.Locale = CultureInfo.InvariantCulture;
			table.ExtendedProperties["HmiIsCollectionTable"] = true;
			table.ExtendedProperties["HmiCollectionFieldName"]	= dataTableName;
			table.ExtendedProperties["HmiFieldTypeID"]			= 0;

			DataColumn keyColumn = table.Columns.Add("RowID", typeof(int));

			keyColumn.AutoIncrement				= true;
			keyColumn.AutoIncrementSeed			=
			keyColumn.AutoIncrementStep			= 1;
			keyColumn.ExtendedProperties.Add("HmiInternal", true);
			table.PrimaryKey = new DataColumn [] {keyColumn};

			DataColumn newCol = null;

			keyColumn.ColumnName = "ItemID";
			newCol = table.Columns.Add(dataTableName, typeof(int));
			newCol.ExtendedProperties.Add("HmiInternal", true);

			return table;
		}
        /// <summary>
		/// Get an IDF DataTable for DataTableComboBoxControl.
		/// </summary>
		public static DataTable NewStandardDataTable()
		{
			// Defaults the table name to IDFCurve.
			return NewStandardDataTable("IDFCurve");
		}

		/// <summary>
		/// Get an IDF DataTable for DataTableComboBoxControl.
		/// </summary>
		public static DataTable NewStandardDataTable(string dataTableName)
		{
			DataTable table = new DataTable(dataTableName);

			table.Locale = CultureInfo.InvariantCulture;
			table.ExtendedProperties["HmiIsCollectionTable"] = true;
			table.ExtendedProperties["HmiCollectionFieldName"]	= dataTableName;
			table.ExtendedProperties["HmiFieldTypeID"]			= 0;

			DataColumn keyColumn = table.Columns.Add("RowID", typeof(int));

			keyColumn.AutoIncrement				= true;
			keyColumn.AutoIncrementSeed			=
			keyColumn.AutoIncrementStep			= 1;
			keyColumn.ExtendedProperties.Add("HmiInternal", true);
			table.PrimaryKey = new DataColumn [] {keyColumn};

			DataColumn newCol = null;

			keyColumn.ColumnName = "ItemID";

			newCol = table.Columns.Add(dataTableName, typeof(int));
			newCol.ExtendedProperties.Add("HmiInternal", true);
			
			// ElementID is unique, so adding a row whose ElementID already appears in the table
			// throws a ConstraintException.
			DataColumn column = table.Columns.Add("ElementID", typeof(int));
			column.Unique = true;

			return table;
		}



		/// <summary>
		/// Sort the Collection Field on an Element that contains an Inflow Collection
		/// </summary>
		/// <param name="amanagerPtototypeDomain"></param>
		/// <param name="aintElementId"></param>
		public static void SortInflowCollection(IPrototypeDomainElementManager amanagerPtototypeDomain, int aintElementId)
		{
			// Looks up the InflowList field in the InfiltrationAndInflow group on the prototype
			// manager, then defers to the field-based overload.
			IField inflowCollectionField = amanagerPtototypeDomain.PrototypeDomainElementField("InflowList", "InfiltrationAndInflow");
			SortInflowCollection(inflowCollectionField, aintElementId);
		}

		/// <summary>
		/// Sort the Collection Field on an Element that contains an Inflow Collection
		/// </summary>
		/// <param name="amanagerDomain"></param>
		/// <param name="aintElementId"></param>
		public static void SortInflowCollection(IDomainElementManager amanagerDomain, int aintElementId)
		{
			// Same lookup as the prototype overload, but made through the domain element manager.
			IField inflowCollectionField = amanagerDomain.DomainElementField("InflowList", "InfiltrationAndInflow");
			SortInflowCollection(inflowCollectionField, aintElementId);
		}

		/// <summary>
		/// Sort the Collection Field on an Element that contains an Inflow Collection
		/// </summary>
		/// <param name="inflowCollectionField"></param>
		/// <param name="aintElementId"></param>
		public static void SortInflowCollection(IField inflowCollectionField, int aintElementId)
		{
			// The field's value for the element is cast to a collection list manager; a value of
			// another type throws InvalidCastException here.
			ICollectionFieldListManager inflowCollection =
				(ICollectionFieldListManager) inflowCollectionField.GetValue(aintElementId);

			SortInflowCollection(inflowCollectionField, inflowCollection, aintElementId);
		}

		/// <summary>
		/// Sort the Collection Field on an Element that contains an Inflow Collection
		/// </summary>
		/// <param name="inflowCollectionField"></param>
		/// <param name="inflowCollection"></param>
		/// <param name="aintElementId"></param>
		public static void SortInflowCollection(
							IField inflowCollectionField,
							ICollectionFieldListManager inflowCollection,
							int aintElementId)
		{
			// An empty collection is left untouched and is not written back.
			if (inflowCollection.Count > 0 )
			{
				IField inflowTypeField = inflowCollection.Field("InflowType");
				IField hydrographLoadTypeIndexField = inflowCollection.Field("HydrographLoadType_HydrographIndex");

				for (int i = 0; i < inflowCollection.Count; i++)
				{
					// Only HydrographLoadType rows own a hydrograph curve, so rows of any other
					// inflow type are skipped.
					InflowTypeEnum type  = (InflowTypeEnum) inflowTypeField.GetValue(i);

					if (type == InflowTypeEnum.HydrographLoadType)
					{
						int hydrographLoadTypeInflowIndex = (int) hydrographLoadTypeIndexField.GetValue(i);

						// The index stored on the row selects which of the element's hydrograph
						// curves to fetch; the collection field must implement
						// IInflowListCollectionField or this cast throws.
						IField hydrographListField =
							((IInflowListCollectionField) inflowCollectionField).GetHydrographFieldFor(aintElementId, hydrographLoadTypeInflowIndex);

						ICollectionFieldListManager hydrographData =
							(ICollectionFieldListManager) hydrographListField.GetValue(aintElementId);

						IField timeField = hydrographData.Field("InflowHydrographList_HydrographTime");
						IField flowField = hydrographData.Field("InflowHydrographList_HydrographFlow");

						// Selecting IDs with one ascending time sort and an empty filter yields
						// every row of the curve, ordered by time.
						SortContext timeSortContext = new SortContext(timeField, SortOrder.Ascending);
						SortContextCollection sortContextCollection = new SortContextCollection(1);
						sortContextCollection.Add(timeSortContext);

						using(IHmIDDelayedCollection timeSortedCollection = ((ISelectableManager) hydrographData).SelectElementIDs(
							sortContextCollection,
							new FilterContextCollection()))
						{
							// All values are copied out before any are written, because writing in
							// place would overwrite rows not yet read. Example: times 3, 1, 2 with
							// flows 30, 10, 20 are written back as times 1, 2, 3 and flows 10, 20,
							// 30, so each flow stays paired with its time.
							double [] timeValues = new double[timeSortedCollection.Count];
							double [] flowValues = new double[timeSortedCollection.Count];

							for (int j = 0; j < timeSortedCollection.Count; j++)
							{
								timeValues[j] = (double) timeField.GetValue(timeSortedCollection[j]);
								flowValues[j] = (double) flowField.GetValue(timeSortedCollection[j]);
							}

							// Set new values
							for (int j = 0; j < timeSortedCollection.Count; j++)
							{
								((IEditField) timeField).SetValue(j, timeValues[j]);
								((IEditField) flowField).SetValue(j, flowValues[j]);
							}

							((IEditField) hydrographListField).SetValue(aintElementId, hydrographData);
						}
					}
				}

				// Save twice just to be sure
				((IEditField) inflowCollectionField).SetValue(aintElementId, inflowCollection);
			}
		}



		/// <summary>
		/// Sort the Collection Field on an Element that contains an Inflow Collection
		/// </summary>
		/// <param name="amanagerPtototypeDomain"></param>
		/// <param name="aintElementId"></param>
		public static void SortSanitaryLoadsCollection(IPrototypeDomainElementManager amanagerPtototypeDomain, int aintElementId)
		{
			// Same flow as the inflow sort, but for the SanitaryLoads field of the SanitaryLoading
			// group.
			IField inflowCollectionField = amanagerPtototypeDomain.PrototypeDomainElementField("SanitaryLoads", "SanitaryLoading");
			SortSanitaryLoadsCollection(inflowCollectionField, aintElementId);
		}

		/// <summary>
		/// Sort the Collection Field on an Element that contains an Inflow Collection
		/// </summary>
		/// <param name="amanagerDomain"></param>
		/// <param name="aintElementId"></param>
		public static void SortSanitaryLoadsCollection(IDomainElementManager amanagerDomain, int aintElementId)
		{
			IField inflowCollectionField = amanagerDomain.DomainElementField("SanitaryLoads", "SanitaryLoading");
			SortSanitaryLoadsCollection(inflowCollectionField, aintElementId);
		}

		/// <summary>
		/// Sort the Collection Field on an Element that contains an Inflow Collection
		/// </summary>
		/// <param name="inflowCollectionField"></param>
		/// <param name="aintElementId"></param>
		public static void SortSanitaryLoadsCollection(IField inflowCollectionField, int aintElementId)
		{
			ICollectionFieldListManager inflowCollection =
				(ICollectionFieldListManager) inflowCollectionField.GetValue(aintElementId);

			SortSanitaryLoadsCollection(inflowCollectionField, inflowCollection, aintElementId);
		}

		/// <summary>
		/// Sort the Collection Field on an Element that contains an Inflow Collection
		/// </summary>
		/// <param name="inflowCollectionField"></param>
		/// <param name="inflowCollection"></param>
		/// <param name="aintElementId"></param>
		public static void SortSanitaryLoadsCollection(
			IField inflowCollectionField,
			ICollectionFieldListManager inflowCollection,
			int aintElementId)
		{
			// Mirrors the inflow overload: only rows whose LoadDefinition is
			// SanitaryHydrographType are sorted, using the sanitary curve's time and flow fields,
			// and an empty collection is left as is.
			if (inflowCollection.Count > 0 )
			{
				IField inflowTypeField = inflowCollection.Field("LoadDefinition");
				IField hydrographLoadTypeIndexField = inflowCollection.Field("SanitaryHydrographType_HydrographIndex");

				for (int i = 0; i < inflowCollection.Count; i++)
				{
					LoadDefinitionEnum type  = (LoadDefinitionEnum) inflowTypeField.GetValue(i);

					if (type == LoadDefinitionEnum.SanitaryHydrographType)
					{
						int hydrographLoadTypeInflowIndex = (int) hydrographLoadTypeIndexField.GetValue(i);

						// The collection field must implement ISanitaryLoadsCollectionField or
						// this cast throws.
						IField hydrographListField =
							((ISanitaryLoadsCollectionField) inflowCollectionField).GetHydrographFieldFor(aintElementId, hydrographLoadTypeInflowIndex);

						ICollectionFieldListManager hydrographData =
							(ICollectionFieldListManager) hydrographListField.GetValue(aintElementId);

						IField timeField = hydrographData.Field("SanitaryInflowHydrographCurve_SanitaryHydTime");
						IField flowField = hydrographData.Field("SanitaryInflowHydrographCurve_SanitaryHydFlow");

						SortContext timeSortContext = new SortContext(timeField, SortOrder.Ascending);
						SortContextCollection sortContextCollection = new SortContextCollection(1);
						sortContextCollection.Add(timeSortContext);

						using(IHmIDDelayedCollection timeSortedCollection = ((ISelectableManager) hydrographData).SelectElementIDs(
								  sortContextCollection,
								  new FilterContextCollection()))
						{
							// Reading every pair before writing any keeps each time and flow
							// together, as in the inflow sort.
							double [] timeValues = new double[timeSortedCollection.Count];
							double [] flowValues = new double[timeSortedCollection.Count];

							for (int j = 0; j < timeSortedCollection.Count; j++)
							{
								timeValues[j] = (double) timeField.GetValue(timeSortedCollection[j]);
								flowValues[j] = (double) flowField.GetValue(timeSortedCollection[j]);
							}

							// Set new values
							for (int j = 0; j < timeSortedCollection.Count; j++)
							{
								((IEditField) timeField).SetValue(j, timeValues[j]);
								((IEditField) flowField).SetValue(j, flowValues[j]);
							}

							((IEditField) hydrographListField).SetValue(aintElementId, hydrographData);
						}
					}
				}

				// Save twice just to be sure
				((IEditField) inflowCollectionField).SetValue(aintElementId, inflowCollection);
			}
		}

		#endregion

	}
}
