/*
 * Base for managers that show scenarios as rows of a DataTable while passing element operations to
 * the domain data set's scenario manager. The table starts with ElementID, Label and IsChecked
 * columns; subclasses add their own columns and fill the rows, and ReQuery refreshes them. Adding,
 * copying and deleting act on scenarios, not on table rows, so the table shows such changes only
 * after ReQuery.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Manager
{
	public abstract class ScenarioBatchRunManagerBase : IDataTableManager, IDisconnectedElementManager, IListManager, IModelingElementManager, ITreeElementManager, ISelectableManager
	{
		public ScenarioBatchRunManagerBase(IDomainDataSet domainDataSet)
		{
			// FieldMap must exist before ReQuery, because the constructor already calls the
			// subclass's AddColumns and ReloadDataTable, and these run before the subclass
			// constructor body has set any of its own fields.
			this.FieldMap = new Dictionary<string, IField>();

			this.DomainDataSet = domainDataSet;
			this.ReQuery();
		}

		public DataTable DataTable { get; private set; }
		public Type ElementType { get { return typeof(DataRow); } }
		public int Count
		{
			get
			{
				if (this.DataTable != null)
				{
					return this.DataTable.Rows.Count;
				}
				else
				{
					return 0;
				}
			}
		}

		public IDomainDataSet DomainDataSet { get; private set; }

		public abstract FieldCollection SupportedFields();	
		protected abstract void AddColumns(DataTable dt);
		protected abstract void ReloadDataTable();

		public object Add(object[] aarrayArgs)
		{
			// Rows cannot be added from argument arrays; Add() creates a scenario instead.
			throw new NotSupportedException();
		}

		public int Add()
		{
			return ScenarioManager.Add();
		}

		public int Commit()
		{
			// Marks current row edits as accepted; it does not write them to the scenarios.
			this.DataTable.AcceptChanges();
			return this.Count;
		}

		public void ReQuery()
		{
			// The table and its columns are built only once; later calls only reload the rows.
			if (this.DataTable == null)
			{
				this.DataTable = NewDataTable();
			}

			this.ReloadDataTable();
		}

		protected DataTable NewDataTable()
		{
			DataTable dt = new DataTable("BatchRunScenarioManager");

			dt.Locale = System.Globalization.CultureInfo.InvariantCulture;

			dt.Columns.Add(new DataColumn("ElementID", typeof(Int32)));
			dt.Columns[dt.Columns.Count - 1].AllowDBNull = false;
			dt.Columns[dt.Columns.Count - 1].Unique = true;

			dt.Columns.Add(new DataColumn("Label", typeof(String)));
			dt.Columns[dt.Columns.Count - 1].DefaultValue = String.Empty;

			dt.Columns.Add(new DataColumn("IsChecked", typeof(Boolean)));
			dt.Columns[dt.Columns.Count - 1].DefaultValue = false;

			// Subclass columns are added before the primary key is set, so they follow the three
			// base columns.
			this.AddColumns(dt);

			// The key lets Rows.Find locate a row by element id, as
			// ScenarioBatchRunManagerAttributeModel does.
			dt.PrimaryKey = new DataColumn[]{dt.Columns["ElementID"]};

			return dt;
		}

		#region IModelingElementManager

		public int Copy(int id)
		{
			return ScenarioManager.Copy(id);
		}

		public void Delete(int id)
		{
			ScenarioManager.Delete(id);
		}

		public IModelingElement Element(int id)
		{
			return ScenarioManager.Element(id);
		}

		public HmIDCollection ElementIDs()
		{
			return ScenarioManager.ElementIDs();
		}

		public ModelingElementCollection Elements()
		{
			return ScenarioManager.Elements();
		}

		public bool Exists(int id)
		{
			return ScenarioManager.Exists(id);
		}

		public IField ModelingElementField(string fieldName)
		{
			// An empty map is taken to mean SupportedFields has not run yet, which is expected to
			// fill it; an unknown name then throws KeyNotFoundException.
			if (this.FieldMap.Count == 0)
			{
				this.SupportedFields();
			}

			return this.FieldMap[fieldName];
		}

		public void Restore(int id)
		{
			ScenarioManager.Restore(id);
		}

		#endregion

		#region ITreeElementManager

		public ModelingElementCollection BaseElements()
		{
			return ScenarioManager.BaseElements();
		}

		public ModelingElementCollection ChildrenOfElement(int parentID)
		{
			return ScenarioManager.ChildrenOfElement(parentID);
		}

		#endregion

		#region ISelectableManager

		/// <summary>
		/// Filter and sort.
		/// </summary>
		public virtual Syrofen.Domain.IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
		{
			// With no ids given, every scenario id is filtered; the ids are written into the
			// caller's filterContextCollection.
			if (filterContextCollection.IdsToFilter == null || filterContextCollection.IdsToFilter.Count == 0)
			{
				filterContextCollection.IdsToFilter = this.ElementIDs();
			}

			FilterSortLibrary library = new FilterSortLibrary();
			return library.SelectElementIDsWithDataView(filterContextCollection, sortContextCollection);
		}

		public void Validate(FilterContextCollection filterContextCollection)
		{
			throw new NotSupportedException();
		}

		public IFieldCollectionDataReader GetDataReader(string queryName, FieldTypeCollection fields, System.Collections.IDictionary parametersMap)
		{
			throw new NotSupportedException();
		}

		#endregion

		/// <summary>
		/// Looked up on each use, so it follows whatever scenario manager the data set currently
		/// returns.
		/// </summary>
		protected IScenarioManager ScenarioManager { get { return this.DomainDataSet.ScenarioManager; } }
		protected IDictionary<string, IField> FieldMap { get; private set; }
		protected FieldCollection Fields { get; set; }
	}
}
