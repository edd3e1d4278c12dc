using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32.SafeHandles;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Geospatial.Support;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.Utility;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.Schema;
using Bentley.EngineeringContent.TopologyPosting;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;


namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage {
	#region ECUniqueConstraintInfo
	public class ECUniqueConstraintInfo : IECUniqueConstraintInfo  {
		private string				m_constraintName;
		private int					m_columnOrder;

		public ECUniqueConstraintInfo (string constraintName) {
			m_constraintName = constraintName;
			// Column order starts at 0 until set.
			m_columnOrder = 0;
		}

		public string   ConstraintName {
			get  { return(m_constraintName); }
			set  { m_constraintName = value; }
		}

		public int   ColumnOrder {
			get  { return(m_columnOrder); }
			set  { m_columnOrder = value; }
		}
	}
	#endregion // "ECUniqueConstraintInfo class"	

	#region ECPrimaryKeyInfo
	public class ECPrimaryKeyInfo : ECUniqueConstraintInfo, IECPrimaryKeyInfo  {
        public ECPrimaryKeyInfo(string constraintName) : base(constraintName) { }
	}
	#endregion // "ECPrimaryKeyInfo class"


	#region ECQueryDefinition
	public class ECQueryDefinition : IECQueryDefinition, ICloneable, IECDump, IExtendable {

		private System.Collections.IList		m_tables;
		private System.Collections.IList		m_columns;
		private string							m_orderByClause;
		private IECRowSelectionData				m_rowSelectionData;
		private OptimizedDictionary<object>     m_extendedData;
		/// <summary>
		/// DISTINCT and shallow are linked: setting Distinct on forces Shallow on, and setting
		/// Shallow off forces Distinct off.
		/// </summary>
		private bool							m_distinct;             // If true, this is a SELECT DISTINCT operation, else just a SELECT
		private bool							m_shallow;              // If true, this is a 'shallow' query. In this case NO LOB's are returned. It also means that ONLY the columns/data needed to satisfy the query are returned upon entry

		/// <summary>
		/// Gets the collection of <see cref="IECTableInfo"/> objects that comprise the tables in this query
		/// </summary>
		public virtual System.Collections.IList Tables { 
			get { return(m_tables); }
	   }

		/// <summary>
		/// Gets the collection of <see cref="IECColumnDefinition"/> objects that comprise the columns being selected in this query
		/// </summary>
		public virtual System.Collections.IList Columns { 
			get { return(m_columns); }
	   }

	   /// <summary>
	   /// If true, this is a 'SELECT DISTINCT' query, otherwise its a 'SELECT' query
	   /// </summary>
	   public virtual bool Distinct { 
		  get { return m_distinct; }
		  set {
			  this.m_distinct = value;
			  if (value == true) {
				  this.m_shallow = true;
			  }
		  }
	   }

	   /// <summary>
	   /// If true, this is a 'shallow' query. In this case NO LOB's are returned. It also means that ONLY the columns/data needed to satisfy the query are returned upon entry
	   /// </summary>
	   public virtual bool Shallow { 
		  get { return m_shallow; }
          set {
              this.m_shallow = value;
              if (value == false) {
                  this.m_distinct = false;
              }
          }
	   }




	   /// <summary>
	   /// Dump method used for debug and diagnostic purposes
	   /// </summary>
	   public void Dump(System.IO.TextWriter writer, string preStr) {
			writer.WriteLine (preStr + "IECQueryDefinition.Tables: ");

			for (int x=0; x<Tables.Count; x++) {
				string tableName = (string)Tables[x];
				writer.WriteLine(preStr + "  Table [ " + x + " ] = <" + tableName + ">");
			}

			writer.WriteLine (preStr + "IECQueryDefinition.Columns: ");
			for (int x=0; x<Columns.Count; x++) {
				IECColumnDefinition columnDefinition = (IECColumnDefinition)Columns[x];

				writer.WriteLine(preStr + "  Column [ " + x + " ] = ");
				columnDefinition.Dump(writer,preStr);
			}

			writer.WriteLine (preStr + "IECQueryDefinition.OrderByClause = <" + this.OrderByClause + ">");

			writer.WriteLine (preStr + "IECQueryDefinition.RowSelectionData: ");
			if (RowSelectionData != null) {
				RowSelectionData.Dump(writer,preStr + "  ");
			} else {
				writer.WriteLine(preStr + "  NOT SET");
			}
		}
	   
	    /// <summary>
	    /// The order by clause for the query
	    /// </summary>
	    public virtual string OrderByClause { 
		   get { return m_orderByClause; }
		   set { m_orderByClause = value; }
	    }

	    /// <summary>
	    /// The rows selection data, i.e., 'WHERE' clause, for this query definition
	    /// </summary>
	    public virtual IECRowSelectionData RowSelectionData { 
		   get { return m_rowSelectionData; }
		   set { m_rowSelectionData = value; }
	    }

		/// <summary>
		/// Ctor
		/// </summary>
		public ECQueryDefinition() {
			// Tables is a StringCollection, so it accepts only strings; Dump and Clone cast
			// entries to string.
			this.m_tables = new System.Collections.Specialized.StringCollection();
			this.m_columns = new System.Collections.ArrayList();
			this.m_rowSelectionData = null;
			this.m_orderByClause = string.Empty;
			this.m_distinct = false;
	   }


	   #region ICloneable Members

	   object ICloneable.Clone() {
		   return Clone();
	   }

	   /// <summary>
	   /// Clone function returns a deep copy of the query definition
	   /// </summary>
	   public IECQueryDefinition Clone() {
		   ECQueryDefinition defn = new ECQueryDefinition();
		   foreach (string table in this.Tables) {
			  defn.Tables.Insert(defn.Tables.Count,table);
		   }

		   foreach (IECColumnDefinition col in this.Columns) {
			   // Columns are cloned one by one; the extended data is not copied to the clone.
			   defn.Columns.Insert(defn.Columns.Count,col.Clone());
		   }

		   defn.OrderByClause = this.OrderByClause;

		   if (this.RowSelectionData != null) {
			   defn.RowSelectionData = this.RowSelectionData.Clone();
		   }
		   // Distinct is copied before Shallow, so a source that is shallow but not distinct keeps
		   // both values.
		   defn.Distinct = this.Distinct;
		   defn.Shallow = this.Shallow;
		   return defn;
	   }
	   #endregion

	   public IReadAndRemoveNamedValues<object> ExtendedData {
		  get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData); }
	   }

	   public IAddAndSetNamedValues<object> ExtendedDataValueSetter {
		  get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData); }
	   }
	}
	#endregion // "ECQueryDefinition"

    #region ECRowSelectionData
    public class ECRowSelectionData : IECRowSelectionData, ICloneable, IECDump  {
		private IList										m_tables;
		private string										m_whereClause;
		private IList										m_variables;
		private IList										m_spatialFilters;
		private bool										m_applySpatialFirst;
        private IList<ECTableJoinDefinition>                m_joins;

        public virtual IList<ECTableJoinDefinition> TableJoins {
            get { return m_joins; }
            set { m_joins = value; }
        }

        /// <summary>
        /// Gets the list of tables that define the join in the 'FROM' clause of this query
        /// </summary>
        public virtual System.Collections.IList Tables { 
			get { return(m_tables); }
		}

		/// <summary>
		/// Gets or sets the WHERE clause for this query. This may include placeholders (ie, '?') for bind values.
		/// </summary>
		public virtual string WhereClause { 
			get { return m_whereClause; }
			set { m_whereClause = value;}
	   }

		/// <summary>
		/// Gets the list of bind values to use for placeholders in the WHERE clause
		/// </summary>
	   public virtual System.Collections.IList WhereClauseBindValues { 
		  get { 
				// Created on first read, so a selection that never binds values keeps the field
				// null and Clone skips it.
				if (m_variables == null) { 
					 m_variables = new System.Collections.ArrayList();
				}
				return m_variables;
			}
	   }

	    /// <summary>
	    /// Dump method used for debug and diagnostic purposes
	    /// </summary>
	    public void Dump(System.IO.TextWriter writer, string preStr) {
		   writer.WriteLine (preStr + "IECRowSelectionData.Tables: ");

		   for (int x=0; x<Tables.Count; x++) {
			  string tableName = (string)Tables[x];
			  writer.WriteLine(preStr + "  Table [ " + x + " ] = <" + tableName + ">");
		   }

		   writer.WriteLine (preStr + "IECRowSelectionData.WhereClause = <" + WhereClause + ">");
		   writer.WriteLine (preStr + "IECRowSelectionData.ApplySpatialFirst = <" + ApplySpatialFirst + ">");
		   writer.WriteLine (preStr + "IECRowSelectionData.SpatialFilters: ");
		   if (this.SpatialFilters != null) {
			   for (int x=0; x<this.SpatialFilters.Count; x++) {
				   writer.WriteLine(preStr + "  Filter [ " + x + " ]:");
				   ((IECSpatialFilter)this.SpatialFilters[x]).Dump(writer,preStr + "  ");
			   }
		   } else {
			   writer.WriteLine(preStr + "  NOT SET");
		   }
	   }
	   
	    public virtual System.Collections.IList SpatialFilters { 
		   get { return m_spatialFilters; }
	    }

	    public virtual bool ApplySpatialFirst {
		   get { return m_applySpatialFirst; }
		   set { m_applySpatialFirst = value; }
	    }
	   
	    public ECRowSelectionData () {
		   this.m_tables = new System.Collections.Specialized.StringCollection();
		   this.m_spatialFilters = new System.Collections.ArrayList();
		   this.m_whereClause = string.Empty;
		   this.m_variables = null;
		   // The spatial filter is applied first by default.
		   this.m_applySpatialFirst = true;
	   }


	   #region ICloneable Members

	   object ICloneable.Clone() {
		   return Clone();
	   }

	   /// <summary>
	   /// Clone function returns a deep copy of the query definition
	   /// </summary>
	   public IECRowSelectionData Clone() {
		   ECRowSelectionData ecpc1 = new ECRowSelectionData();
		   ecpc1.ApplySpatialFirst = this.ApplySpatialFirst;
		   ecpc1.WhereClause = this.WhereClause;
		   foreach(string table in this.Tables) {
			   ecpc1.Tables.Insert(ecpc1.Tables.Count,table);
		   }

		   foreach(IECSpatialFilter filter in this.SpatialFilters) {
			   ecpc1.SpatialFilters.Insert(ecpc1.SpatialFilters.Count,filter.Clone());
		   }

		   if (this.m_variables != null) {
			   // The bind list is copied, but the bound values themselves are shared.
			   ecpc1.m_variables = new System.Collections.ArrayList(this.m_variables);
		   }

           // Joins are shared by reference, so changing the list on the clone also changes it on
           // the source.
           ecpc1.TableJoins = this.TableJoins;

		   return ecpc1;
	   }
	   #endregion

	}
	#endregion // "ECRowSelectionData"
}
