/*
 * Presents a stored elevation-flow-tailwater table as an editable grid: each row is a headwater
 * elevation, Fields[0] is the headwater column, and every later field is one tailwater column
 * holding flows. Load reads the EQTWInputTable collection, one entry per tailwater with an inner
 * headwater/flow curve. From it, Load rebuilds the DataTable, view, field list and name map. Most
 * edits change the grid and then call Commit, which clears the stored collection and writes every
 * tailwater and curve back. The AddingRange, IsLoading, DeletingRange and BatchEdit flags let
 * callers group edits so that Commit runs once at the end.
 */
using System;
using System.Collections;
using System.Data;
using Syrofen.Domain.ModelingObjects.Montana.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Montana.Support.Components.Hydraulics
{
    #region ElevationFlowTailwaterCollectionFieldListManager

    public class ElevationFlowTailwaterCollectionFieldListManager : IElevationFlowTailwaterCollectionFieldListManager, Syrofen.Domain.ICollectionFieldListManager
    {
        #region Constructors

        /// <summary>
        /// The table must be built before the default field, since that field binds to the table's
        /// headwater column and view.
        /// </summary>
        public ElevationFlowTailwaterCollectionFieldListManager(string name, IDomainDataSet domainDataSet, NumericFormatter elevationFormatter, NumericFormatter flowFormatter, int eqtwID, IMessageHandler messageHandler)
        {
            m_stringName = name;
            m_messageHandler = messageHandler;
            m_intEQTWID = eqtwID;
            m_domainDataSet = domainDataSet;
            m_elevationFormatter = elevationFormatter;
            m_flowFormatter = flowFormatter;

            InitializeDataTable();
            InitializeDefaultFields();
        }

        #endregion

        #region IElevationFlowTailwaterCollectionFieldListManager Members

        /// <summary>
        /// Passes true, so an invalid or duplicate tailwater both warns and throws.
        /// </summary>
        public void HandleTailwaterElevationValidation(double tw)
        {
            HandleTailwaterElevationValidation(tw, true);
        }

        #endregion

        #region CollectionFieldListManager Members

        /// <summary>
        /// Returns an empty string when the elevation is valid. A NaN elevation throws only when
        /// showMessage is true and otherwise returns the message, while a duplicate always throws.
        /// </summary>
        public string HandleTailwaterElevationValidation(double tw, bool showMessage)
        {
            string sMessage = string.Empty;
            //No valid values.
            if (double.IsNaN(tw))
            {
                sMessage = TextManager.Current["eqtw_InvalidTailwater", new string[0]];

                if (showMessage)
                {
                    ShowWarning(sMessage);
                    throw new ApplicationException(sMessage);
                }
            }
            else
            {
                //Need to convert and round to avoid floating-point errors.
                double dElevation = (Unit.Feet.ConvertFrom(Math.Round(tw, SIGNIFICANTDIGITS), ElevationFormatter.DisplayUnit));
                //Duplicate elevation check.
                FieldCollection fc = Columns();
                // The comparison is in feet. The input was rounded to SIGNIFICANTDIGITS and
                // converted from the display unit (e.g. 100.12345678 becomes 100.123457 before
                // conversion), and stored tailwater elevations are in feet because Load reads them
                // in feet.
                for (int i = 0; i < fc.Count; i++)
                {
                    IEQTWCollectionField currentField = (IEQTWCollectionField)fc[i];
                    if (MathLibrary.EqualsWithinAbsoluteTolerance(currentField.TailwaterElevation,
                        dElevation, 1e-08))
                    {
                        sMessage = TextManager.Current["eqtw_DuplicateTailwater", new string[] {
                            ElevationFormatter.StringFromDoubleUnit(dElevation, Unit.Feet),
                            ElevationFormatter.DisplayUnit.Label }];

                        if (showMessage)
                        {
                            ShowWarning(sMessage);
                        }
                        // This throw is outside the showMessage test, so a duplicate is rejected
                        // even when no warning is shown.
                        throw new ApplicationException(sMessage);
                    }
                }
            }            
            return sMessage;
        }

        /// <summary>
        /// Unlike the tailwater check, every failure here throws whatever showMessage is; the
        /// message is only shown when it is true. Headwaters are rejected until at least one
        /// tailwater column exists.
        /// </summary>
        public string HandleHeadwaterElevationValidation(double hw, bool showMessage)
        {
            string sMessage = String.Empty;
            //No valid values.
            if (double.IsNaN(hw))
            {
                sMessage = TextManager.Current["eqtw_InvalidHeadwater", new string[0]];

                if (showMessage)
                {
                    ShowWarning(sMessage);
                }
                throw new ApplicationException(sMessage);
            }

            //If no tailwater columns, no need to add a row yet.
            if (Columns().Count == 0)
            {
                sMessage = TextManager.Current["eqtw_NoTailwaterElevationsDefined", new string[0]];

                if (showMessage)
                {
                    ShowWarning(sMessage);
                }
                throw new ApplicationException(sMessage);
            }

            //Need to convert and round to avoid floating-point errors.
            double dElevation = (Unit.Feet.ConvertFrom(Math.Round(hw, SIGNIFICANTDIGITS), ElevationFormatter.DisplayUnit));

            //Duplicate elevation check.
            IUnitizedField hwField = (IUnitizedField)Field("PondElevationFlowCurve_PondElevation");
            // This setting stays on the shared headwater field after the call, so later reads
            // through it are also in feet.
            hwField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            for (int i = 0; i < Count; i++)
            {
                double existingHeadwater = hwField.GetDoubleValue(i);
                // Precision 8 is used here rather than the absolute tolerance used for tailwaters.
                if (MathLibrary.EqualsWithinPrecision(existingHeadwater, dElevation, 8))
                {
                    sMessage = TextManager.Current["eqtw_DuplicateHeadwater", new string[] {
                        ElevationFormatter.StringFromDoubleUnit(existingHeadwater, Unit.Feet), 
                        ElevationFormatter.DisplayUnit.Label }];

                    if (showMessage)
                    {
                        ShowWarning(sMessage);
                    }
                    throw new ApplicationException(sMessage);
                }
            }

            return sMessage;
        }

        /// <summary>
        /// Always starts from a fresh table, field list and map, so any grid state not yet
        /// committed is discarded. An id below 1 leaves just the empty headwater column. The
        /// finally block clears IsLoading and raises LoadingCompleted even on the early return or
        /// an exception.
        /// </summary>
        public void Load(int eqtwID)
        {
            IsLoading = true;
            OnLoadingStarted();
            try
            {
                Fields.Clear();
                FieldMap.Clear();

                // InitializeDataTable also replaces the field collection, so the default headwater
                // field must be added after it.
                InitializeDataTable();

                InitializeDefaultFields();

                if (eqtwID < 1)
                {
                    return;
                }

                //Load the whole EQTWInputTable Collection:
                if (m_intEQTWID != eqtwID)
                {
                    m_intEQTWID = eqtwID;
                }
                // Each stored tailwater entry gives its elevation, a GUID string and an inner
                // curve list of headwater and flow values.
                ISupportElementManager eqtwMgr = DomainDataSet.SupportElementManager((int)SupportElementType.EQTWTableElementManager);

                //Get the label:
                IField labelField = eqtwMgr.ModelingElementField("Label");
                string label = (string)labelField.GetValue(eqtwID);

                IField tableField = eqtwMgr.SupportElementField("EQTWInputTable");
                ICollectionFieldListManager tablecflm = (ICollectionFieldListManager)tableField.GetValue(eqtwID);

                IUnitizedField twElevationField =
                    tablecflm.Field("EQTWInputTable_TailwaterElevation") as IUnitizedField;
                // Reading in feet keeps the column names and TailwaterElevation values in the same
                // unit Commit writes them in.
                twElevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

                NumericFormatter elevFormatter = ElevationFormatter;

                IField guidField =
                    tablecflm.Field("EQTWInputTable_Guid");
                IField pondElevationFlowCurveField = tablecflm.Field("PondElevationFlowCurve");

                // Set to i + 1 whenever entry i has an empty curve; headwater rows are added only
                // while reading the entry whose index matches. Example: if entries 0 and 1 have no
                // curve rows and entry 2 has 4, the 4 rows are added while reading entry 2.
                int guidOfCurvesToAddHeadwater = 0;

                for (int i = 0; i < tablecflm.Count; i++)
                {
                    double elev = twElevationField.GetDoubleValue(i);

                    string strGuid = ((string)guidField.GetValue(i));
                    Guid tailwaterGuid = Guid.Empty;
                    // An empty or unparseable GUID string gets a new GUID, so every loaded column
                    // has one to write back on Commit.
                    if (strGuid != String.Empty)
                    {
                        try
                        {
                            tailwaterGuid = new Guid(strGuid);
                        }
                        catch
                        {
                            tailwaterGuid = Guid.NewGuid();
                        }
                    }
                    else
                    {
                        tailwaterGuid = Guid.NewGuid();
                    }

                    // AddTailwater returns null when a column for the same rounded elevation
                    // already exists; a non-empty curve for that entry then ends in
                    // InvalidOperationException.
                    IEQTWCollectionField currentTW = (IEQTWCollectionField)AddTailwater(Math.Round(elev, SIGNIFICANTDIGITS), tailwaterGuid);

                    //Retrieving Table - One
                    ICollectionFieldListManager innerTablecflm = (ICollectionFieldListManager)pondElevationFlowCurveField.GetValue(i);

                    IUnitizedField hwField = innerTablecflm.Field("PondElevationFlowCurve_PondElevation") as IUnitizedField;
                    IUnitizedField flowField = innerTablecflm.Field("PondElevationFlowCurve_Flow") as IUnitizedField;

                    // The grid is in feet and CFS, as Commit stores it.
                    hwField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                    flowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;
                    SortContextCollection sortOrder = new SortContextCollection();
                    sortOrder.Add(hwField, SortOrder.Ascending);
                    // Curve rows are read in ascending headwater order, so the rows added from the
                    // matching entry are sorted.
                    HmIDCollection hws = (HmIDCollection)((ISelectableManager)innerTablecflm).SelectElementIDs(sortOrder, new FilterContextCollection());
                    
                    for (int j = 0; j < hws.Count; j++)
                    {
                        double headwater = hwField.GetDoubleValue(hws[j]);

                        //Only add a headwater elevation/row if we are pulling elements from the 
                        //first tailwater column.
                        if (i == guidOfCurvesToAddHeadwater && currentTW != null)
                        {
                            AddHeadwater(Math.Round(headwater, SIGNIFICANTDIGITS));
                        }

                        // If grid row j already holds this headwater to 8-digit precision, row j
                        // is used. Otherwise the first row with an equal headwater is searched
                        // for, and position j is kept when none matches. This puts flows from
                        // curves with differing headwater lists on matching rows.
                        bool riskyValue = CheckHeadwater(headwater, j);
                        int rowID = j;
                        if (!riskyValue)
                        {
                            rowID = FindIndex(headwater);
                            if (rowID < 0)
                            {
                                rowID = j;
                            }
                        }

                        double flow = flowField.GetDoubleValue(hws[j]);

                        if (currentTW != null)
                        {
                            // currentTW was just created with CFS storage and working units, so
                            // the CFS flow is stored unconverted.
                            currentTW.SetValue(rowID, flow);
                        }
                        else
                        { throw new InvalidOperationException(); }
                    }

                    if (hws.Count == 0)
                    {
                        guidOfCurvesToAddHeadwater = i + 1;
                    }
                }
            }
            finally
            {
                IsLoading = false;
                OnLoadingCompleted();
            }
        }

        /// <summary>
        /// Rounds to SIGNIFICANTDIGITS and uses the result in the column name, so 12.3456789 and
        /// 12.34567891 both map to the same column, and the second call returns null without
        /// changing anything.
        /// </summary>
        public IField AddTailwater(double tw, Guid rowGuid)
        {
            tw = Math.Round(tw, SIGNIFICANTDIGITS);
            NumericFormatter elevFormatter = ElevationFormatter;
            string colName = "Tailwater" + tw.ToString();
            if (!DataTable.Columns.Contains(colName))
            {
                DataColumn colFlow = DataTable.Columns.Add(colName, typeof(double));
                // Flow columns store and start working in CFS. The DataColumn is always appended
                // to the table; only the field list below is kept in elevation order.
                IField eqtwField = new EQTWUnitizedCollectionField(rowGuid, colFlow, MainDataView, UnitConversionManager.UnitIndex.CFS, "flow", this);

                ((IEQTWCollectionField)eqtwField).TailwaterElevation = Math.Round(tw, SIGNIFICANTDIGITS);
                eqtwField.Label = TextManager.Current["eqtw_TailwaterWithSuffix", new string[] {
                    elevFormatter.StringFromDoubleUnit(tw, Unit.Feet),
                    elevFormatter.DisplayUnit.Label }];

                // Finds the first tailwater with a higher elevation; i + 1 is used because
                // Fields[0] is the headwater field. Example: with tailwaters 10 and 20, adding 15
                // stops at i = 1 and inserts at Fields index 2, giving headwater, 10, 15, 20;
                // adding 25 finds none and appends.
                int newIndex = -1;
                FieldCollection fieldCol = Columns();
                for (int i = 0; i < fieldCol.Count; i++)
                {
                    IEQTWCollectionField field = (IEQTWCollectionField)fieldCol[i];
                    if (tw < field.TailwaterElevation)
                    {
                        newIndex = i + 1;
                        break;
                    }
                }
                ((EQTWUnitizedCollectionField)eqtwField).Id = newIndex;
                if (newIndex == -1)
                {
                    Fields.Add(eqtwField);
                }
                else
                {
                    Fields.Insert(newIndex, eqtwField);
                }

                FieldMap[colFlow.ColumnName] = eqtwField;
                return eqtwField;
            }
            return null;
        }

        /// <summary>
        /// columnIndex counts tailwater columns only, hence Fields[columnIndex + 1]. BatchEdit
        /// makes Commit return at once during the edit; the finally block clears both flags,
        /// commits once and reloads, so the grid is rebuilt from what was written.
        /// </summary>
        public void EditTailwater(int columnIndex, double tw)
        {
            IEQTWCollectionField oldField = Fields[columnIndex + 1] as IEQTWCollectionField;

            AddingRange = true;
            BatchEdit = true;
            try
            {
                //Add new column:
                IField newField = AddTailwater(tw, Guid.NewGuid());

                // If the new elevation equals another existing column, nothing is copied, but the
                // old column is still removed.
                if (newField != null)
                {
                    //Copy values from old to new column:
                    for (int j = 0; j < Count; j++)
                    {
                        ((IEditField)newField).SetValue(j, oldField.GetDoubleValue(j));
                    }
                }

                //Delete old tailwater:
                double roundedTw = Math.Round(tw, SIGNIFICANTDIGITS);
                // When the new elevation sorts before the old one, it is inserted ahead of it,
                // shifting the old column right by one. Example: with tailwaters 10 and 20,
                // editing index 1 from 20 to 5 puts 5 first, so 20 is now at index 2.
                if (newField != null && roundedTw < oldField.TailwaterElevation)
                {
                    columnIndex++;
                }
                // When AddTailwater returned null because the rounded elevation equals the old
                // one, nothing is removed and the column keeps its values.
                if (newField != null || roundedTw != oldField.TailwaterElevation)
                {
                    RemoveTailwater(columnIndex);
                }
            }
            finally
            {
                AddingRange = false;
                BatchEdit = false;
                Commit();
                Load(EQTWID);
            }
        }

        //Field (Tailwater) collection.
        public FieldCollection Columns()
        {
            // Returns a new collection holding Fields[1] onward, so indexes into it are tailwater
            // indexes, and adding to it does not change Fields.
            FieldCollection fc = new FieldCollection(Fields.Count);
            //start at 1 to not count the headwater field
            for (int i = 1; i < Fields.Count; i++)
            {
                fc.Add(Fields[i]);
            }
            return fc;
        }


        public int AddHeadwater(double headwater)
        {
            return AddHeadwater(headwater, UnitConversionManager.UnitIndex.Feet);
        }

        //Add row (headwater)
        public int AddHeadwater(double hw, UnitConversionManager.UnitIndex workingUnit)
        {
            // EndEdit commits the new view row to the table, where ItemID gets its next
            // auto-increment value; the headwater is then written at the last view position, Count
            // - 1.
            DataRowView newRow = MainDataView.AddNew();
            newRow.EndEdit();
            IEditField hwCol = (IEditField)Field("PondElevationFlowCurve_PondElevation");

            // The value goes through the headwater field, so it is converted from that field's
            // current working unit.
            hwCol.SetValue(Count - 1, hw);
            DataTable.AcceptChanges();

            // While loading or adding a range, storage is left unchanged until a later Commit.
            if (!AddingRange && !IsLoading)
            {
                Commit();
            }
            return Count - 1;
        }

        /// <summary>
        /// Returns (true, i) for the first row whose headwater is larger than hw, which is the
        /// position a new row would sort into. Returns (false, -1) when no row is larger or there
        /// are no rows. The comparison uses the headwater field's current working unit.
        /// </summary>
        public Pair NewHeadwaterInserted(double hw)
        {
            IUnitizedField hwCol = Field("PondElevationFlowCurve_PondElevation") as IUnitizedField;

            int index = -1;
            for (int i = 0; i < Count; i++)
            {
                double existingHw = hwCol.GetDoubleValue(i);
                if (hw < existingHw)
                {
                    index = i;
                    break;
                }
            }

            if (index == -1)
            {
                return new Pair(false, index);
            }

            return new Pair(true, index);
        }

        /// <summary>
        /// index is a table row position, and the new row takes its headwater from NewHeadwater,
        /// which callers set beforehand. Unlike AddHeadwater, IsLoading does not stop the commit
        /// here.
        /// </summary>
        public int Insert(int index)
        {
            DataRow newRow = DataTable.NewRow();
            DataTable.Rows.InsertAt(newRow, index);
            DataTable.AcceptChanges();

            IUnitizedField hwCol = Field("PondElevationFlowCurve_PondElevation") as IUnitizedField;

            ((IEditField)hwCol).SetValue(index, NewHeadwater);
            DataTable.AcceptChanges();

            if (!AddingRange)
            {
                Commit();
            }
            return index;
        }

        public int Add()
        {
            //Should not be used directly
            throw new ApplicationException("Do not use this Add() method directly.");
        }

        /// <summary>
        /// id is a view position; the row is deleted and the change accepted at once, then stored
        /// unless DeletingRange is set.
        /// </summary>
        public void Delete(int id)
        {
            MainDataView.Delete(id);
            DataTable.AcceptChanges();

            if (!DeletingRange)
            {
                Commit();
            }
        }

        //Returns ALL fields, the first one (headwater) as well as the following tailwater fields.
        public FieldCollection SupportedFields()
        {
            return Fields;
        }

        /// <summary>
        /// Tailwater 0 is removed repeatedly until only the headwater field is left, then row 0
        /// until the view is empty. Each removal writes to storage unless DeletingRange is set.
        /// </summary>
        public void Clear()
        {
            while (Fields.Count > 1)
            {
                RemoveTailwater(0);
            }
            while (Count > 0)
            {
                RemoveHeadwater(0);
            }
        }

        /// <summary>
        /// Keys are the headwater column name and each tailwater column name; unknown names give
        /// null.
        /// </summary>
        public IField Field(string name)
        {
            if (FieldMap.Contains(name))
            {
                return (IField)FieldMap[name];
            }
            return null;
        }

        ////////////////////////////////helper methods////////////////////////////////
        public void RemoveTailwater(int columnIndex)
        {
            // columnIndex is a tailwater index, and the DataColumn is found again from the
            // elevation-based name AddTailwater built. The stored entry at the same index is
            // deleted, which relies on storage listing tailwaters in Columns() order, as Commit
            // writes them. An out-of-range index skips that step.
            NumericFormatter elevFormatter = ElevationFormatter;

            //The collection method Columns() only returns tailwater fields.
            FieldCollection fc = Columns();
            IEQTWCollectionField field = (IEQTWCollectionField)fc[columnIndex];

            string colName = "Tailwater" + field.TailwaterElevation.ToString();
            MainDataView.Table.Columns.Remove(colName);
            FieldMap.Remove(colName);

            ISupportElementManager eqtwManager =
                DomainDataSet.SupportElementManager((int)SupportElementType.EQTWTableElementManager);

            IEditField eqtwField =
                eqtwManager.SupportElementField("EQTWInputTable") as IEditField;

            ICollectionFieldListManager eqtwFieldList =
                (ICollectionFieldListManager)eqtwField.GetValue(m_intEQTWID);

            if ((columnIndex > -1) && (columnIndex < eqtwFieldList.Count))
            {
                eqtwFieldList.Delete(columnIndex);
            }

            if (!DeletingRange)
            {
                // With DeletingRange set, the changed list is not written back here and is left
                // for a later write.
                eqtwField.SetValue(m_intEQTWID, eqtwFieldList);
            }

            Fields.RemoveAt(columnIndex + 1);
        }

        public void RemoveHeadwater(int row)
        {
            Delete(row);
        }

        /// <summary>
        /// Nothing happens during a batch edit or when the id is below 1. Otherwise the stored list
        /// is cleared and rebuilt with one entry per tailwater, in Columns() order. Each entry gets
        /// its elevation, curve type 0, its GUID string, and an inner curve holding every grid
        /// row's headwater in feet and flow in CFS.
        /// </summary>
        public void Commit()
        {
            if (BatchEdit)
            { return; }
            if (m_intEQTWID < 1)
            { return; }

            IField hwField = Field("PondElevationFlowCurve_PondElevation");
            ((IUnitizedField)hwField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            ISupportElementManager eqtwManager =
                DomainDataSet.SupportElementManager((int)SupportElementType.EQTWTableElementManager);

            IEditField eqtwField =
                eqtwManager.SupportElementField("EQTWInputTable") as IEditField;

            ICollectionFieldListManager eqtwFieldList =
                (ICollectionFieldListManager)eqtwField.GetValue(m_intEQTWID);

            //Delete everything first.
            eqtwFieldList.Clear();

            //Stage new values for each tailwater.
            IEditField twElevationField =
                eqtwFieldList.Field("EQTWInputTable_TailwaterElevation") as IEditField;
            ((IUnitizedField)twElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            IEditField guidField =
                eqtwFieldList.Field("EQTWInputTable_Guid") as IEditField;

            IEditField curveTypeField =
                eqtwFieldList.Field("TWCurveType") as IEditField;

            FieldCollection fc = Columns();
            //Foreach tailwater:
            for (int i = 0; i < fc.Count; i++)
            {
                IUnitizedField field = (fc[i] as IUnitizedField);
                IEQTWCollectionField tw = (fc[i] as IEQTWCollectionField);
                int addedID = eqtwFieldList.Add();

                //EQTWInputTable_TailwaterElevation:
                twElevationField.SetValue(addedID, tw.TailwaterElevation);
                //TWCurveType:
                curveTypeField.SetValue(addedID, 0);
                //EQTWInputTable_Guid:
                guidField.SetValue(addedID, tw.Guid.ToString());

                //Get PondElevationFlowCurveList
                IEditField eqtwPEFCurveField = eqtwFieldList.Field("PondElevationFlowCurve") as IEditField;
                IField eqtwPEFCountField = eqtwFieldList.Field("PondElevationFlowCurveCount");

                ICollectionFieldListManager eqtwPEFCurve = (ICollectionFieldListManager)eqtwPEFCurveField.GetValue(addedID);

                IEditField hwListField = eqtwPEFCurve.Field("PondElevationFlowCurve_PondElevation") as IEditField;
                IEditField flowListField = eqtwPEFCurve.Field("PondElevationFlowCurve_Flow") as IEditField;

                ((IUnitizedField)hwListField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                ((IUnitizedField)flowListField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;

                //Foreach headwater value:
                for (int j = 0; j < Count; j++)
                {
                    double headwater = ((IUnitizedField)hwField).GetDoubleValue(j);
                    double tailwater = tw.GetDoubleValue(j);

                    int eqtwPEFCurveAddedID = eqtwPEFCurve.Add();

                    hwListField.SetValue(eqtwPEFCurveAddedID, headwater);
                    flowListField.SetValue(eqtwPEFCurveAddedID, tailwater);

                    // LoadingRefresh fires at 0, 100, 200 and so on, so listeners can update
                    // during long writes.
                    if (j % 100 == 0)
                    {
                        OnLoadingRefresh();
                    }
                }

                // The filled curve list is written back to its entry explicitly after its rows are
                // added.
                eqtwPEFCurveField.SetValue(addedID, eqtwPEFCurve);

                int count = (int)eqtwPEFCountField.GetValue(addedID);

                if (i % 100 == 0)
                {
                    OnLoadingRefresh();
                }
            }

            OnEQTWCommitted(eqtwField, eqtwFieldList);
        }

        /// <summary>
        /// Headwater used by Insert for the new row.
        /// </summary>
        public double NewHeadwater
        {
            get { return m_doubleNewHeadwater; }
            set { m_doubleNewHeadwater = value; }
        }

        /// <summary>
        /// Together with IsLoading, DeletingRange and BatchEdit, these flags decide which edits
        /// reach storage: BatchEdit stops Commit itself, while the others stop particular callers
        /// from calling it.
        /// </summary>
        public bool AddingRange
        {
            get { return m_boolAddingRange; }
            set { m_boolAddingRange = value; }
        }

        public bool IsLoading
        {
            get { return m_boolIsLoading; }
            set { m_boolIsLoading = value; }
        }

        public bool DeletingRange
        {
            get { return m_boolDeletingRange; }
            set { m_boolDeletingRange = value; }
        }

        public bool BatchEdit
        {
            get { return m_boolBatchEdit; }
            set { m_boolBatchEdit = value; }
        }
        #endregion

        #region IOrderedListManager Members

        /// <summary>
        /// Number of headwater rows visible in the view.
        /// </summary>
        public int Count
        {
            get { return MainDataView.Count; }
        }
        #endregion

        #region INamable Members
        
        public string Name
        {
            get { return m_stringName; }
        }
        #endregion

        #region Event Handlers
        private void OnLoadingStarted()
        {
            if (LoadingStarted != null)
            {
                LoadingStarted(this, EventArgs.Empty);
            }
        }
        private void OnLoadingRefresh()
        {
            if (LoadingRefresh != null)
            {
                LoadingRefresh(this, EventArgs.Empty);
            }
        }

        private void OnLoadingCompleted()
        {            
            if (LoadingCompleted != null)
            {
                LoadingCompleted(this, EventArgs.Empty);
            }          

        }

        public event EventHandler LoadingStarted;
        public event EventHandler LoadingRefresh;
        public event EventHandler LoadingCompleted;

        public event EventHandler EQTWCommitted;

        /// <summary>
        /// When a handler is attached, the EQTWID and the field/list pair are passed as the sender
        /// argument and the handler decides what to store. Only when no handler is attached does
        /// this write the list itself.
        /// </summary>
        private void OnEQTWCommitted(IEditField editField, ICollectionFieldListManager cflm)
        {
            if (EQTWCommitted != null)
            {
                EQTWCommitted(new Pair(EQTWID, new Pair(editField, cflm)), EventArgs.Empty);
            }
            else
            {
                editField.SetValue(EQTWID, cflm);
            }
        }
        #endregion Event Handlers

        #region Helper Methods
        /// <summary>
        /// Returns the first row whose headwater equals hw to 8-digit precision, or -1; it sets the
        /// shared headwater field to feet first.
        /// </summary>
        private int FindIndex(double hw)
        {
            IUnitizedField field = (IUnitizedField)Field("PondElevationFlowCurve_PondElevation");
            field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            int index = -1;
            for (int i = 0; i < Count; i++)
            {
                double existingHw = field.GetDoubleValue(i);
                if (MathLibrary.EqualsWithinPrecision(existingHw, hw, 8))
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// True only when row index already holds hw to 8-digit precision; a read that throws
        /// counts as no match.
        /// </summary>
        private bool CheckHeadwater(double hw, int index)
        {
            IUnitizedField field = (IUnitizedField)Field("PondElevationFlowCurve_PondElevation");
            field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            double existingHw = double.NaN;
            try
            {
                existingHw = field.GetDoubleValue(index);
            }
            catch
            {
                existingHw = double.NaN;
            }

            return (!double.IsNaN(existingHw) && MathLibrary.EqualsWithinPrecision(existingHw, hw, 8));
        }


        /// <summary>
        /// Without a message handler, warnings are dropped; callers still throw where they would.
        /// </summary>
        private void ShowWarning(string msg)
        {
            if (m_messageHandler != null)
            {
                m_messageHandler.ShowWarning(msg);
            }
        }

        #region Initializers

        private void InitializeDataTable()
        {
            // Gives columns ItemID (the auto-increment key), PondElevationFlowCurve (int) and the
            // headwater double column defaulting to 0.0; tailwater columns are added later by
            // AddTailwater. The field list is replaced but FieldMap is not, so Load clears the map
            // itself.
            m_dataTable = DataTableLibrary.NewDataTable("PondElevationFlowCurve", "PondElevationFlowCurve_PondElevation");

            m_dataView = new DataView(DataTable);
            m_fields = new FieldCollection();
        }

        private void InitializeDefaultFields()
        {            
            DataColumn hwColumn = DataTable.Columns["PondElevationFlowCurve_PondElevation"];
            EQTWUnitizedCollectionField eqtw = new EQTWUnitizedCollectionField(Guid.NewGuid(), hwColumn, MainDataView, UnitConversionManager.UnitIndex.Feet, "elevation", this);
            // double.MinValue puts the headwater field below any real tailwater elevation, and
            // Columns() leaves it out of tailwater scans.
            eqtw.TailwaterElevation = double.MinValue;
            Fields.Add(eqtw);
            // Registered under its column name so Field can find it like the tailwater fields.
            FieldMap["PondElevationFlowCurve_PondElevation"] = Fields[Fields.Count - 1];

            eqtw.Label = TextManager.Current["PondElevationFlowCurve_PondElevation", new string[0]];
        }
        #endregion Initializers
        #endregion Helper Methods

        #region Properties
        private DataView MainDataView
        {
            get { return m_dataView; }
        }

        private DataTable DataTable
        {
            get { return m_dataTable; }
        }

        private FieldCollection Fields
        {
            get { return m_fields; }
        }

        /// <summary>
        /// Created on first use, so it exists before InitializeDefaultFields registers the
        /// headwater field.
        /// </summary>
        private IDictionary FieldMap
        {
            get
            {
                if (m_fieldMap == null)
                {
                    m_fieldMap = new Hashtable();
                }
                return m_fieldMap;
            }
        }

        private int EQTWID
        {
            get { return m_intEQTWID; }
        }

        private NumericFormatter ElevationFormatter
        {
            get { return m_elevationFormatter; }
        }

        private NumericFormatter FlowFormatter
        {
            get { return m_flowFormatter; }
        }
        
        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }
        #endregion

        #region Private Data Members
        /// <summary>
        /// Digits kept by Math.Round for elevations, e.g. 101.23456789 becomes 101.234568.
        /// </summary>
        private const int SIGNIFICANTDIGITS = 6;
        private DataTable m_dataTable;
        private DataView m_dataView;

        private string m_stringName;

        private FieldCollection m_fields;
        private IDictionary m_fieldMap;

        private IDomainDataSet m_domainDataSet;

        private NumericFormatter m_elevationFormatter;
        private NumericFormatter m_flowFormatter;

        private int m_intEQTWID;

        private IMessageHandler m_messageHandler;
        private double m_doubleNewHeadwater;

        private bool m_boolAddingRange;
        private bool m_boolIsLoading;
        private bool m_boolDeletingRange;
        private bool m_boolBatchEdit;
        #endregion
    }
    #endregion ElevationFlowTailwaterCollectionFieldListManager
}
