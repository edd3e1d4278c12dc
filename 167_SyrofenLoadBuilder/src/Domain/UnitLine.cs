/*
 * Holds the settings of the unit line load method: whether known demands are included, a demand
 * alternative, a K factor field name, a set of node element type IDs, and unaccounted-for demands
 * per selection set. The demands are kept twice: as paired arrays, which Save and the engine use,
 * and as elements of UnaccountedForDemandsManager. Initialize fills both from the same child rows.
 * Initialize and Save move the settings between a UnitLineModel row and its two child tables.
 * NewInitializedLoadBuildEngine passes the settings to a UnitLineEngine, with results always in
 * gallons per minute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using Syrofen.Framework.Manager;

using Syrofen.Domain;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Calculations;

namespace Syrofen.LoadBuilder.Domain
{
    /// <summary> 
    /// The class contains the logic for Unit Line demands.
    /// </summary>
    [DataElementTypeAttribute(DataElementTypes.UnitLine)]
    public class UnitLine : LoadBuildMethodBase
    {
        #region Constructors

        public UnitLine(int id, IElementListManager manager)
            : base(id, manager)
        {
        }

        #endregion Constructors

        #region LoadBuildMethodBase Region

        public override UnitConversionManager.UnitIndex FlowResultUnit
        {
            get { return UnitConversionManager.UnitIndex.GallonsPerMinute; }
        }

        public override LoadBuilderMethods LoadBuilderMethod
        {
            get { return LoadBuilderMethods.UnitLine; }
        }

        public bool IncludeKnownDemandsInResults
        {
            get { return m_includeKnownDemandsInResults; }
            set { m_includeKnownDemandsInResults = value; }
        }

        public int DemandAlternativeID
        {
            get { return m_demandAlternativeID; }
            set { m_demandAlternativeID = value; }
        }

        public string KFactorFieldName
        {
            get { return m_kFactorFieldName; }
            set { m_kFactorFieldName = value; }
        }

        /// <summary>
        /// Used as a set: the keys are the type IDs and each value is true.
        /// </summary>
        public IDictionary NodeDomainElementTypeIDs
        {
            // Lazy initialization for the IDictionary.
            get
            {
                if (m_nodeDomainElementTypeIDs == null)
                {
                    m_nodeDomainElementTypeIDs = new System.Collections.Hashtable();
                }
                return m_nodeDomainElementTypeIDs;
            }
        }

        /// <summary>
        /// Created empty on first access.
        /// </summary>
        public UnaccountedForDemandsManager UnaccountedForDemandsManager
        {
            get
            {
                if (m_unaccountedForDemandsManager == null)
                {
                    m_unaccountedForDemandsManager = new UnaccountedForDemandsManager();
                }
                return m_unaccountedForDemandsManager;
            }
        }

        /// <summary>
        /// Returns copies, so callers can change the arrays without touching the stored ones.
        /// </summary>
        public void GetUnaccountedForDemands(out int[] selectionSetIDs, out double[] demands)
        {
            selectionSetIDs = new int[m_selectionSetIDs.Length];
            demands = new double[m_demands.Length];
            Array.Copy(m_selectionSetIDs, selectionSetIDs, m_selectionSetIDs.Length);
            Array.Copy(m_demands, demands, m_demands.Length);
        }

        /// <summary>
        /// Stores copies of both arrays. They are expected to be the same length, since Save and
        /// the engine pair them by index.
        /// </summary>
        public void SetUnaccountedForDemands(int[] selectionSetIDs, double[] demands)
        {
            m_selectionSetIDs = new int[selectionSetIDs.Length];
            m_demands = new double[demands.Length];
            Array.Copy(selectionSetIDs, this.m_selectionSetIDs, selectionSetIDs.Length);
            Array.Copy(demands, this.m_demands, demands.Length);
        }

        public override ILoadBuildEngineMethod NewInitializedLoadBuildEngine(InputDataContext context)
        {
            // Reading Count through the property creates the dictionary if needed, so the field
            // read on the next line is not null.
            int[] nodeDomainElementTypeIDs = new int[NodeDomainElementTypeIDs.Count];

            IDictionaryEnumerator nodeTypesDictionaryEnumerator = m_nodeDomainElementTypeIDs.GetEnumerator();
            int i = 0;
            while (nodeTypesDictionaryEnumerator.MoveNext())
            {
                // Only the keys are taken, in the hashtable's enumeration order rather than
                // insertion order.
                nodeDomainElementTypeIDs[i++] = (int)nodeTypesDictionaryEnumerator.Key;
            }

            UnitLineEngine engine = new UnitLineEngine();
            engine.InitializeDataSet(context.ActiveDomainDataSet, IncludeKnownDemandsInResults);
            engine.InitializeDemandData(DemandAlternativeID, nodeDomainElementTypeIDs, m_selectionSetIDs,
                m_demands, this.FlowResultUnit);
            // The link data gets the K factor from the named element field and the pipe length
            // from a result field.
            engine.InitializeLinkData(69, new FieldDescriptor(DomainFieldType.DomainElementField,
                    KFactorFieldName, "HMIUserDefinedExtensions", "IdahoPipe"), new FieldDescriptor(DomainFieldType.ResultField,
                    "IdahoPipeLengthResults_PipeUnifiedLength", "EpaNetEngine", "IdahoPipeLengthResults"));
            return engine;
        }

        public override void Initialize(DataSet ds, DataRow dr)
        {
            base.Initialize(ds, dr);

            DataTable tbl = ds.Tables["UnitLineModel"];
            DataRow row = tbl.Rows.Find(dr["LoadID"]);

            // Each cell falls back to a default (false, 0 or empty) when it holds DBNull or a
            // value of another type.
            this.IncludeKnownDemandsInResults = row["IncludeKnownDemandsInResults"] is bool ? 
                (bool)row["IncludeKnownDemandsInResults"] : false;

            this.DemandAlternativeID = row["DemandAlternativeID"] is int ?
                (int)row["DemandAlternativeID"] : 0;

            this.KFactorFieldName = row["KFactorFieldName"] is string ?
                (string)row["KFactorFieldName"] : string.Empty;

            // One child row per demand. For example, two rows with selection sets 5 and 8 give the
            // array [5, 8], a matching demand array, and two manager elements.
            DataRow[] childRows = row.GetChildRows("UnitLineModel_UnaccountedForDemands");
            int[] selectionSetIDs = new int[childRows.Length];
            double[] demands = new double[childRows.Length];
            for (int i = 0; i < childRows.Length; i++)
            {
                selectionSetIDs[i] = childRows[i]["SelectionSetID"] is int ? (int)childRows[i]["SelectionSetID"] : 0;
                demands[i] = childRows[i]["UnaccountedForDemand"] is double ? (double)childRows[i]["UnaccountedForDemand"] : 0.0;
                // The entry is built from the row index and the selection set ID, which is the
                // shape UnaccountedForDemandsManager.NewElement unpacks.
                this.UnaccountedForDemandsManager.Add(new object[] { new DictionaryEntryEx(i, selectionSetIDs[i], DictionaryEntryExStringType.Key), demands[i] });
            }
            SetUnaccountedForDemands(selectionSetIDs, demands);

            // Rows without an int ID are skipped, and repeated IDs collapse into one key.
            childRows = row.GetChildRows("UnitLineModel_NodeDomainElementTypes");
            foreach (DataRow nodeTypesRow in childRows)
            {
                if (nodeTypesRow["NodeDomainElementTypeID"] is int)
                {
                    NodeDomainElementTypeIDs[(int)nodeTypesRow["NodeDomainElementTypeID"]] = true;
                }
            }
        }

        public override void Save(DataSet ds)
        {
            // The base writes its data first. The parent row is then added before the child rows
            // that point to it.
            base.Save(ds);

            DataTable tbl = ds.Tables["UnitLineModel"];
            DataRow row = tbl.NewRow();

            row["LoadID"] = this.ID;
            row["IncludeKnownDemandsInResults"] = this.IncludeKnownDemandsInResults;
            row["DemandAlternativeID"] = this.DemandAlternativeID;
            row["KFactorFieldName"] = this.KFactorFieldName;

            tbl.Rows.Add(row);


            // Adds one child row per demand pair, linked to the new UnitLineModel row;
            // AcceptChanges then marks that table's rows as unchanged.
            DataTable demandsTable = ds.Tables["UnaccountedForDemands"];
            for (int i = 0; i < this.m_selectionSetIDs.Length; i++)
            {
                DataRow newRow = demandsTable.NewRow();
                newRow["SelectionSetID"] = this.m_selectionSetIDs[i];
                newRow["UnaccountedForDemand"] = this.m_demands[i];
                newRow.SetParentRow(row);
                demandsTable.Rows.Add(newRow);
            }
            demandsTable.AcceptChanges();

            DataTable nodeTypesTable = ds.Tables["NodeDomainElementTypes"];
            // Writes one child row per key in the type ID set.
            IDictionaryEnumerator nodeTypesDictionaryEnumerator = this.NodeDomainElementTypeIDs.GetEnumerator();
            while (nodeTypesDictionaryEnumerator.MoveNext())
            {
                DataRow newRow = nodeTypesTable.NewRow();
                newRow["NodeDomainElementTypeID"] = nodeTypesDictionaryEnumerator.Key;
                newRow.SetParentRow(row);
                nodeTypesTable.Rows.Add(newRow);
            }
            nodeTypesTable.AcceptChanges();
        }

        #endregion

        #region Private Variables

        private UnaccountedForDemandsManager m_unaccountedForDemandsManager;
        private System.Collections.IDictionary m_nodeDomainElementTypeIDs;
        private bool m_includeKnownDemandsInResults;
        private string m_kFactorFieldName;
        private int m_demandAlternativeID;
        /// <summary>
        /// Both arrays start empty, so Save and the engine still work when no demands were ever
        /// set.
        /// </summary>
        private int[] m_selectionSetIDs = new int[0];
        private double[] m_demands = new double[0];

        #endregion Private Variables
    }
}
