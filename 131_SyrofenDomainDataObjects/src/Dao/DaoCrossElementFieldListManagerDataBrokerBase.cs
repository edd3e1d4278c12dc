/*
 * Serves an indexed list of collection rows that link modeling elements, and supports reading,
 * editing, adding, deleting and computing statistics over those rows. The list rows come from a
 * lazily opened cross-element recordset that subclasses build. Values are read and written through
 * a collection table, or through per-field enum tables, by seeking each row's ItemID. A cache maps
 * each list index to its ItemID and ElementID pair and is filled on first access. Add, Delete,
 * Clear and Initialize keep that cache, the cached count and each element's count field in step
 * with the database. Large ID sets are split into SQL statements of at most MAXIDSPERSQL IDs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
  /// <summary>
  /// Base for data brokers that expose one collection field as a flat list. Subclasses supply the
  /// SQL text, the recordsets, the enum tables and the owning element broker.
  /// </summary>
  public abstract class DaoCrossElementFieldListManagerDataBrokerBase : DaoMetaDataBrokerBase, ICrossElementFieldListManagerDataBroker
  {
    #region Fields

    private Syrofen.Support.Support.SortContextCollection sortContexts;
    private Syrofen.Support.Support.FilterContextCollection filterContexts;
    /// <summary>
    /// Opened by NewCrossElementRecordset. It is disposed and nulled whenever the database is
    /// changed in bulk, so the next access reopens it.
    /// </summary>
    private Syrofen.Domain.DaoInterop.DaoRecordset crossElementRecordset;
    /// <summary>
    /// Opened by NewCollectionTable. Rows are located in it with Seek on ItemID.
    /// </summary>
    private Syrofen.Domain.DaoInterop.DaoRecordset collectionTable;
    /// <summary>
    /// Current row when the recordset is forward-only, where AbsolutePosition is not used.
    /// </summary>
    private int forwardOnlyPos;

    /// <summary>
    /// Holds one Pair slot per list index, either null or (ItemID, ElementID). Slots are filled on
    /// demand by GetItemIDElementIDPair.
    /// </summary>
    private IList indexToItemIDMap;
    /// <summary>
    /// Maps an original ItemID to a replacement ItemID. An entry is applied and removed the first
    /// time GetItemIDElementIDPair returns the matching pair.
    /// </summary>
    private IDictionary<int, int> modifiedItemIDMap;

    /// <summary>
    /// The element field that stores how many collection rows each element has. Add and Delete
    /// adjust it.
    /// </summary>
    private IFieldType countCollFieldType;
    private IFieldType collFieldType;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Only stores the field types. Recordsets and caches are created lazily on first use.
    /// </summary>
    public DaoCrossElementFieldListManagerDataBrokerBase(IDaoDataConnection dataConnection, IFieldType collFieldType, IFieldType countCollFieldType) : base(dataConnection)
    {
      this.collFieldType = collFieldType;
      this.countCollFieldType = countCollFieldType;
    }

    #endregion Constructors

    #region Properties

    protected abstract IModelingElementManagerDataBroker ModelingElementManagerDataBroker
    {
      get;
    }

    protected Syrofen.Domain.DaoInterop.DaoRecordset CrossElementRecordset
    {
      get
      {
        if (crossElementRecordset == null)
        {
          crossElementRecordset = NewCrossElementRecordset();
        }
        return crossElementRecordset;
      }
    }

    /// <summary>
    /// A forward-only recordset is used only while a bulk insert is in progress. Every other state
    /// gets a dynaset, which allows random positioning.
    /// </summary>
    protected Syrofen.Domain.DaoInterop.RecordsetType RecordsetType
    {
      get
      {
        if (DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState != BulkOperationType.Insert)
          return Syrofen.Domain.DaoInterop.RecordsetType.OpenDynaset;

        return Syrofen.Domain.DaoInterop.RecordsetType.OpenForwardOnly;
      }
    }

    protected Syrofen.Domain.DaoInterop.DaoRecordset CollectionTable
    {
      get
      {
        if (collectionTable == null)
        {
          collectionTable = NewCollectionTable();
        }
        return collectionTable;
      }
    }

    /// <summary>
    /// The first access sizes the list to Count, with every slot null. For example, a Count of 4
    /// gives [null, null, null, null], and each slot is filled when its index is first read.
    /// </summary>
    protected IList IndexToItemIDMap
    {
      get
      {
        if (indexToItemIDMap == null)
        {
          indexToItemIDMap = new ArrayList(Count);
          ((ArrayList)indexToItemIDMap).AddRange(new Pair[Count]);
        }
        return indexToItemIDMap;
      }
    }

    protected IDictionary<int, int> ModifiedItemIDMap
    {
      get
      {
        if (modifiedItemIDMap == null)
        {
          modifiedItemIDMap = new Dictionary<int, int>(Count);
        }
        return modifiedItemIDMap;
      }
    }

    /// <summary>
    /// Moves the cross-element recordset to a list index. A dynaset moves with MoveNext for the
    /// next row, or by setting AbsolutePosition otherwise. A forward-only recordset can only step
    /// one row ahead. For example, going from 2 to 3 works, but going from 2 to 5 or back to 1
    /// throws IndexOutOfRangeException.
    /// </summary>
    protected int Position
    {
      get
      {
        if (RecordsetType != Syrofen.Domain.DaoInterop.RecordsetType.OpenForwardOnly)
          return CrossElementRecordset.AbsolutePosition;

        return forwardOnlyPos;
      }
      set
      {
        // Setting the current position again is a no-op, so repeated reads of the same index do
        // not move the recordset.
        if (value == Position)
          return;

        if (RecordsetType != Syrofen.Domain.DaoInterop.RecordsetType.OpenForwardOnly)
        {
          if (value == Position + 1)
            CrossElementRecordset.MoveNext();
          else
            CrossElementRecordset.AbsolutePosition = value;
        }
        else
        {
          if (value == Position + 1)
          {
            CrossElementRecordset.MoveNext();
            // DAO does not report a position for forward-only recordsets, so it is tracked here by
            // hand.
            forwardOnlyPos = value;
          }
          else
          {
            throw new IndexOutOfRangeException();
          }
        }
      }
    }

    protected IFieldType CollectionFieldType
    {
      get
      {
        return collFieldType;
      }
    }

    protected IFieldType CollectionCountFieldType
    {
      get
      {
        return countCollFieldType;
      }
    }

    #endregion Properties

    #region Methods

    public int GetActiveElementID(int index)
    {
      return (int)GetItemIDElementIDPair(index).Value;
    }

    /// <summary>
    /// Returns the collection table's name for any field type id.
    /// </summary>
    public string GetTableName(int fieldTypeId)
    {
      return CollectionTable.Name;
    }

    /// <summary>
    /// Replaces the sort and filter contexts and rebuilds the list. Caches are reset before the
    /// recordset is reopened, so Count and the index map are derived from the new query.
    /// </summary>
    public void Initialize(SortContextCollection sortContexts, FilterContextCollection filterContexts)
    {
      this.sortContexts = sortContexts;
      this.filterContexts = filterContexts;

      if (crossElementRecordset != null)
      {
        CrossElementRecordset.Dispose();
      }

      InitializeCaches();
      forwardOnlyPos = 0;
      crossElementRecordset = NewCrossElementRecordset();
    }

    protected abstract Syrofen.Domain.DaoInterop.DaoRecordset NewCollectionTable();
    protected abstract Syrofen.Domain.DaoInterop.DaoRecordset NewCrossElementRecordset();

    /// <summary>
    /// Lets a subclass supply a known row count, so Count does not have to scan the recordset.
    /// </summary>
    protected void SetCachedCount(int count)
    {
      this.count = count;
    }

    /// <summary>
    /// Reports whether the "Label" field is involved in the current query. This is true if any
    /// filter or sort field is named "Label", or if the additional filter SQL contains the text
    /// "Label" anywhere. Both context collections may be null.
    /// </summary>
    protected bool IncludesLabelCriteria()
    {
      if (ActiveFilterContexts != null) {
        for (int index = 0; index < ActiveFilterContexts.Count; index++)
        {
          if (ActiveFilterContexts[index].Field.Name == "Label")
            return true;
        }

        if (ActiveFilterContexts.AdditionalFilterSQL != null && ActiveFilterContexts.AdditionalFilterSQL.IndexOf("Label") > -1)
          return true;
      }

      if (ActiveSortContexts != null)
      {
        for (int j = 0; j < ActiveSortContexts.Count; j++)
        {
          if (ActiveSortContexts[j].Field.Name == "Label")
            return true;
        }
      }

      return false;
    }

    public SortContextCollection ActiveSortContexts
    {
      get
      {
        return sortContexts;
      }
    }

    public FilterContextCollection ActiveFilterContexts
    {
      get
      {
        return filterContexts;
      }
    }

    /// <summary>
    /// Appends a collection row for an element and returns its new list index. The row's ItemID is
    /// read after AddNew and before Update. The pair is added at the end of the cache, and the
    /// element's count field is incremented. Reading Count before count++ makes sure the -1
    /// sentinel has been replaced by the real count. For example, with 5 rows the method returns
    /// index 5, and Count becomes 6.
    /// </summary>
    public virtual int Add(int elementID)
    {
      CollectionTable.AddNew();

      CollectionTable.SetFieldValue(EnumTableFieldIDName, elementID);
      // The ItemID is autoincremented by the database engine so we can't set it.
      int itemID = (int)CollectionTable.GetFieldValue("ItemID");
      CollectionTable.Update();
      AddItemIDToCache(itemID, elementID);

      int elementCount = (int)ModelingElementManagerDataBroker.GetValue(elementID, CollectionCountFieldType.Id);
      elementCount++;
      ModelingElementManagerDataBroker.SetValue(elementID, CollectionCountFieldType.Id, elementCount);
      int oldCount = Count;
      count++;

      return (count - 1);
    }

    /// <summary>
    /// Deletes the row at one index. The pair is looked up first, because removing the cache slot
    /// shifts every later index down by one. The owning element's count field is then decremented.
    /// </summary>
    public virtual void Delete(int index)
    {
      Pair p = GetItemIDElementIDPair(index);
      int itemID = (int)p.First;
      int elementID = (int)p.Second;

      CollectionTable.Seek(itemID);
      CollectionTable.Delete();
      RemoveItemIDFromCache(index);

      // Subtract one from the pipe count
      int elementCount = (int)ModelingElementManagerDataBroker.GetValue(elementID, CollectionCountFieldType.Id);
      elementCount--;
      ModelingElementManagerDataBroker.SetValue(elementID, CollectionCountFieldType.Id, elementCount);
      int oldCount = Count;
      count--;
    }

    /// <summary>
    /// Deletes many rows at once. BulkDeleteBasic must run first, because it reads pairs from the
    /// cache by index before the cache is changed.
    /// </summary>
    public virtual void Delete(HmIDCollection indices)
    {
      BulkUpdateCachedCountBasic(BulkDeleteBasic(indices));

      // Cache slots are removed from the last index backward. When the indices are in ascending
      // order, this keeps the lower indices valid as each slot is removed.
      for (int i = indices.Count - 1; i >= 0; i--)
      {
        IndexToItemIDMap.RemoveAt(indices[i]);
      }

      int oldCount = Count;
      count -= indices.Count;
    }

    public void Clear()
    {
      // The subclass builds the delete statement from the collection's field types and the current
      // sort and filter contexts.
      using (DaoQueryDef query = NewQuery(ClearQueryText(CollectionFieldType.CollectionFieldTypes(), ActiveSortContexts, ActiveFilterContexts)))
      {
        query.Execute();
      }

      // The caches, the cached count and the recordset are dropped so they rebuild from the
      // database.
      if (crossElementRecordset != null)
      {
        CrossElementRecordset.Dispose();
        crossElementRecordset = null;
      }
      count = -1;
      indexToItemIDMap = null;
      modifiedItemIDMap = null;
    }

    /// <summary>
    /// A value of -1 means the count is not known yet. The next Count read recomputes it from the
    /// recordset.
    /// </summary>
    private int count = -1;
    public int Count
    {
      get
      {
        // A dynaset's RecordCount only covers the rows that have been visited, so MoveLast runs
        // first whenever the recordset is not empty. An empty recordset is at both BOF and EOF,
        // and gives a count of 0.
        if (count == -1)
        {
          if (!CrossElementRecordset.BOF && !CrossElementRecordset.EOF)
            CrossElementRecordset.MoveLast();

          count = CrossElementRecordset.RecordCount;
        }
        return count;
      }
    }

    /// <summary>
    /// Computes aggregates over the filtered rows. Enumerated fields named in the sort or filter
    /// are checked first. When the filter holds MAXIDSPERSQL IDs or more, the work is split into
    /// batches, and a standard deviation request throws NotSupportedException. For example, 7500
    /// IDs are handled as three queries of 3000, 3000 and 1500 IDs.
    /// </summary>
    public double[] GetStatisticValues(int fieldTypeID, string fieldTypeName, StatisticType[] statTypes)
    {
      CheckForLazyInitializedRows(ActiveSortContexts, ActiveFilterContexts);

      // SqlServer only missing StdDev aggregate function
      if (ActiveFilterContexts.IdsToFilter != null && ActiveFilterContexts.IdsToFilter.Count >= MAXIDSPERSQL)
      {
        if (Array.IndexOf(statTypes, StatisticType.StandardDeviation) != -1)
          throw new NotSupportedException();

        return GetStatisticsForLargeSelectionSetNoStdDev(fieldTypeID, fieldTypeName, statTypes);
      }

      return GetStatisticsBasic(statTypes, fieldTypeID, fieldTypeName, ActiveFilterContexts);
    }

    /// <summary>
    /// Runs one SELECT of aggregates and reads column i as the i-th statistic. Integer results are
    /// widened to double. A null, any other type, or an empty result (EOF) gives NaN.
    /// </summary>
    private double[] GetStatisticsBasic(StatisticType[] statTypes, int fieldTypeID, string fieldTypeName, FilterContextCollection filterContexts)
    {
      using (DaoQueryDef query = NewQuery(SelectStatisticValuesQueryText(statTypes, fieldTypeID, fieldTypeName, filterContexts)))
      {
        AssignStatisticsQueryParameters(query);
        using (DaoRecordset rs = query.OpenRecordset(DaoInterop.RecordsetType.OpenForwardOnly))
        {
          double[] stats = new double[statTypes.Length];
          for (short i = 0; i < stats.Length; i++)
          {
            object val = (rs.EOF) ? null : rs.GetFieldValue(i);
            if (val is int)
            {
              val = Convert.ToDouble((int)val);
            }
            else if (!(val is double))
            {
              val = double.NaN;
            }
            stats[i] = (double)val;
          }
          return stats;
        }
      }
    }

    /// <summary>
    /// Runs GetStatisticsBasic once per batch of at most MAXIDSPERSQL filter IDs and merges the
    /// results. A cloned filter is used, so the active filter's ID list is read but never changed.
    /// </summary>
    private double[] GetStatisticsForLargeSelectionSetNoStdDev(int fieldTypeID, string fieldTypeName, StatisticType[] statTypes)
    {
      int startIndex = 0;
      int endIndex;
      // The clone keeps every criterion of the active filter. Only its IdsToFilter list is
      // replaced for each batch.
      Syrofen.Support.Support.FilterContextCollection localFilterContexts = (Syrofen.Support.Support.FilterContextCollection) ActiveFilterContexts.Clone();
      StatisticType[] statTypesToUse = CheckStatTypes(statTypes);

      double[] totalStatValues = new double[statTypesToUse.Length];
      InitializeStatValues(totalStatValues, statTypesToUse);
      double[] localStatValues;
      while (startIndex < ActiveFilterContexts.IdsToFilter.Count)
      {
        int[] optimizedIds = new int[Math.Min(MAXIDSPERSQL, ActiveFilterContexts.IdsToFilter.Count - startIndex)];
        endIndex = startIndex + optimizedIds.Length - 1;
        ActiveFilterContexts.IdsToFilter.CopyTo(optimizedIds, 0, startIndex, optimizedIds.Length);
        localFilterContexts.IdsToFilter.Clear();
        localFilterContexts.IdsToFilter.AddRange(optimizedIds);
        localStatValues = GetStatisticsBasic(statTypesToUse, fieldTypeID, fieldTypeName, localFilterContexts);
        CombineStatValues(totalStatValues, localStatValues, statTypesToUse);
        // The next batch starts right after the last ID copied. For example, the first batch
        // covers 0 to 2999, and the next one starts at 3000.
        startIndex = endIndex + 1;
      } // while

      double[] statsToReturn = totalStatValues;
      if (statTypes.Length < statTypesToUse.Length)
      {
        statsToReturn = new double[statTypes.Length];
        // Drops the trailing slots, which CheckStatTypes appended as Count and/or Average only to
        // compute WeightedAverage.
        Array.Copy(totalStatValues, statsToReturn, statTypes.Length);
      }


      return statsToReturn;
    }

    /// <summary>
    /// Sets the starting value for each slot before any batch is merged. Max starts at
    /// double.MinValue and Min at double.MaxValue, so the first batch's value always replaces them.
    /// Additive slots start at 0. An unlisted type throws IndexOutOfRangeException.
    /// </summary>
    private void InitializeStatValues(double[] statValues, StatisticType[] statTypes)
    {
      for (int i = 0; i < statTypes.Length; i++)
      {
        switch (statTypes[i])
        {
          case StatisticType.Mean:
          case StatisticType.Count:
          case StatisticType.StandardDeviation:
          case StatisticType.Sum:
            statValues[i] = 0;
            break;
          case StatisticType.Maximum:
            statValues[i] = double.MinValue;
            break;
          case StatisticType.Minimum:
            statValues[i] = double.MaxValue;
            break;
          default:
            throw new IndexOutOfRangeException();
        }
      }
    }

    /// <summary>
    /// Merges one batch's results into the running totals. Count is summed, and Min and Max keep
    /// the extreme value. The Mean is updated only after the loop, so the running Count is already
    /// final whatever its position in the list.
    /// </summary>
    private void CombineStatValues(double[] globalStats, double[] localStats, StatisticType[] statTypes)
    {
      bool calcAverage = false;
      double globalWeightTotal = double.NaN;
      double localWeight = double.NaN, localAverage = double.NaN;

      for (int i = 0; i < statTypes.Length; i++)
      {
        switch (statTypes[i])
        {
          case StatisticType.Count:
            globalStats[i] += localStats[i];
            globalWeightTotal = globalStats[i];
            localWeight = localStats[i];
            break;
          case StatisticType.Mean:
            localAverage = localStats[i];
            calcAverage = true;
            break;
          case StatisticType.Minimum:
            globalStats[i] = Math.Min(globalStats[i], localStats[i]);
            break;
          case StatisticType.Maximum:
            globalStats[i] = Math.Max(globalStats[i], localStats[i]);
            break;
          case StatisticType.StandardDeviation:
            globalStats[i] = double.NaN; // Can't do this in Sql Server; obtained in post-processing step
            break;

            calcAverage = true;
            break;
          default:
            throw new IndexOutOfRangeException();
        }
      }

      if (calcAverage)
      {
        for (int i = 0; i < statTypes.Length; i++)
        {
          if (statTypes[i] == StatisticType.Mean)
          {
            // WeightedAverage is Sum(Average * Count) divided by Sum(Count) across batches, e.g.
            // batch averages 4 and 6 with counts 2 and 3 give 26 / 5 = 5.2. It depends on
            // CheckStatTypes having put both Count and Average in the list.
            if (localWeight > 0)
              globalStats[i] = (globalStats[i] * (globalWeightTotal - localWeight) + localAverage * localWeight) / globalWeightTotal;
          }
        }
      }
    }

    /// <summary>
    /// Returns a copy of the requested types. Count is appended at the end when Mean is requested
    /// without it. Appending at the end keeps the requested slots in their original positions, so
    /// the caller can trim the extra slots afterward.
    /// </summary>
    private StatisticType[] CheckStatTypes(StatisticType[] statTypes)
    {
      List<StatisticType> statTypesToUseList = new List<StatisticType>(statTypes);
      if (statTypesToUseList.IndexOf(StatisticType.Mean) > -1)
      {
        if (statTypesToUseList.IndexOf(StatisticType.Count) == -1)
        {
          statTypesToUseList.Add(StatisticType.Count);
        }
        if (statTypesToUseList.IndexOf(StatisticType.Mean) == -1)
        {
          statTypesToUseList.Add(StatisticType.Mean);
        }
      }
      return statTypesToUseList.ToArray();
    }

    protected abstract string ClearQueryText(FieldTypeCollection fieldTypes, SortContextCollection sortContexts, FilterContextCollection filterContexts);
    protected abstract string GetCrossElementFieldQueryText(FieldTypeCollection fieldTypes, SortContextCollection sortContexts, bool addSortFieldsToSelectClause, FilterContextCollection filterContexts);

    #region Statistics

    protected abstract string GetSelectStatisticValuesQueryTextFromAndWhereCause(int fieldTypeId, string fieldName);
    protected abstract void AssignStatisticsQueryParameters(DaoQueryDef query);

    /// <summary>
    /// Builds "SELECT &lt;aggregates&gt; FROM &lt;source&gt;;". The FROM and WHERE text comes from
    /// the subclass, and query parameters are bound separately by AssignStatisticsQueryParameters.
    /// </summary>
    protected virtual string SelectStatisticValuesQueryText(StatisticType[] statTypes, int attributeTypeID, string attributeName, FilterContextCollection filterContexts)
    {
      return string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1};", SelectStatisticValuesQueryTextSelectClauseBasic(statTypes, attributeName),
                                                          GetSelectStatisticValuesQueryTextFromAndWhereCause(attributeTypeID, attributeName));
    }

    /// <summary>
    /// Joins one aggregate expression per statistic type with ", ". The trailing separator is then
    /// removed, so two types give "a, b", and no types give an empty string.
    /// </summary>
    protected virtual string SelectStatisticValuesQueryTextSelectClauseBasic(StatisticType[] statTypes, string attributeName)
    {
      StringBuilder selectClause = new StringBuilder();
      for (int i = 0; i < statTypes.Length; i++)
      {
        selectClause.Append(DaoDataLibrary.StatisticClause(statTypes[i], attributeName));
        selectClause.Append(", ");
      } // for

      if (statTypes.Length != 0)
      {
        selectClause.Remove(selectClause.Length - 2, 2);
      }

      return selectClause.ToString();
    }

    #endregion Statistics

    /// <summary>
    /// With no sort contexts, rows are ordered by element ID. Otherwise each context adds a column
    /// with ASC or DESC. Label becomes SmartLabel when smart labels are on, and ElementID is
    /// qualified with its table. For example, a descending Label sort with smart labels gives
    /// "SmartLabel DESC,  ItemID ASC".
    /// </summary>
    protected virtual string GetOrderByClauseQueryText(SortContextCollection sortContextCollection)
    {
      if (sortContextCollection == null || sortContextCollection.Count == 0)
      {
        return "HMIModelingElement.ElementID";
      }
      else
      {
        StringBuilder orderByClause = new StringBuilder();
        for (int i = 0; i < sortContextCollection.Count; i++)
        {
          ISortContext sortContext = sortContextCollection[i];
          
          if( sortContextCollection.UseSmartLabels && sortContext.Field.Name == "Label")
          {
            orderByClause.Append("SmartLabel");
          }
          else if (sortContext.Field.Name == "ElementID")
          {
            orderByClause.Append("HMIModelingElement.ElementID");
          }
          else
          {
            orderByClause.Append(sortContext.Field.Name);
          }

          orderByClause.Append(sortContext.SortOrder == SortOrder.Ascending ? " ASC, " : " DESC, ");
        }
        orderByClause.Append(" ItemID ASC");  // The ItemID is the key used to recall items from the list when the underlying data changes.  There may be multiple rows in the SQL return with identical metadata.
        return orderByClause.ToString();
      }
    }

    /// <summary>
    /// Resets the cached count and both item ID maps, so they rebuild from the next recordset.
    /// </summary>
    private void InitializeCaches()
    {
      count = -1;
      indexToItemIDMap = null;
      modifiedItemIDMap = null;
    }

    #region ItemID <-> ElementID mapping methods

    /// <summary>
    /// Returns the (ItemID, ElementID) pair for an index. On the first read, the recordset is
    /// positioned on that row and the pair is cached. Any pending ItemID replacement is applied to
    /// the cached pair and then dropped from ModifiedItemIDMap. In forward-only mode, uncached
    /// indices must be read in order, because Position only steps forward.
    /// </summary>
    protected Pair GetItemIDElementIDPair(int index)
    {
      Pair value = (Pair)IndexToItemIDMap[index];
      if (value == null)
      {
        Position = index;
        int itemID = (int)CrossElementRecordset.GetFieldValue("ItemID");
        int elementID = (int)CrossElementRecordset.GetFieldValue("ElementID");
        value = new Pair(itemID, elementID);
        IndexToItemIDMap[index] = value;
      }
      if (ModifiedItemIDMap.Count > 0)
      {
        int newItemID;
        int originalItemID = (int)value.First;
        if (ModifiedItemIDMap.TryGetValue(originalItemID, out newItemID))
        {
          value.First = newItemID;
          ModifiedItemIDMap.Remove(originalItemID);
        }
      }

      return value;
    }

    /// <summary>
    /// Appends a pair at the end of the cache and returns the index it was given.
    /// </summary>
    protected int AddItemIDToCache(int itemID, int elementID)
    {
      Pair pair = new Pair(itemID, elementID);
      return IndexToItemIDMap.Add(pair);
    }

    protected void RemoveItemIDFromCache(int index)
    {
      Pair p = (Pair)IndexToItemIDMap[index];
      IndexToItemIDMap.RemoveAt(index);
    }

    #endregion

    #region Enum Table Handling Methods

    protected abstract DaoRecordset EnumTableForBasic(int fieldTypeId);

    private IDictionary enumTableDic = null;
    /// <summary>
    /// Opens each field type's enum table once and keeps it in a hashtable keyed by field type id.
    /// Dispose releases them all.
    /// </summary>
    protected DaoRecordset EnumTableFor(int fieldTypeId)
    {
      if (enumTableDic == null)
        enumTableDic = new Hashtable();

      DaoRecordset enumTable = (DaoRecordset)enumTableDic[fieldTypeId];
      if (enumTable == null)
      {
        enumTable = EnumTableForBasic(fieldTypeId);
        enumTableDic[fieldTypeId] = enumTable;
      }
      return enumTable;
    }

    protected abstract bool IsSubEnumeratedField(int fieldTypeId);
    protected abstract string EnumTableFieldIDName { get; }

    #endregion

    #region Navigation Methods

    protected void CheckForLazyInitializedRows(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
    {
      CheckForLazyInitializedRows(sortContextCollection, filterContextCollection, new int[0]);
    }

    /// <summary>
    /// Collects the field ids that are enumerated member fields from the sort and filter contexts.
    /// Filter fields also add their parent enumerated type's field id. The extra ids are added as
    /// well. Hashtable keys remove duplicates, and the ids are sorted ascending before being handed
    /// to CheckForLazyInitializedRowsImpl, which is skipped when no ids are found.
    /// </summary>
    protected void CheckForLazyInitializedRows(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection, int[] additionalFieldIdsToCheck)
    {
      IDictionary fieldIdsToCheck = new Hashtable();

      if (sortContextCollection != null)
      {
        for (int i = 0; i < sortContextCollection.Count; i++)
        {
          IDomainField dataField = sortContextCollection[i].Field as IDomainField;
          if (dataField != null && dataField.FieldType.IsEnumeratedMemberField)
          {
            fieldIdsToCheck[dataField.Id] = true;
          }
        } // for
      }
      if (filterContextCollection != null)
      {
        for (int i = 0; i < filterContextCollection.Count; i++)
        {
          IDomainField dataField = filterContextCollection[i].Field as IDomainField;
          if (dataField != null && dataField.FieldType.IsEnumeratedMemberField)
          {
            fieldIdsToCheck[dataField.FieldType.ParentEnumeratedTypeMember.ParentFieldType.Id] = fieldIdsToCheck[dataField.Id] = true;
          }
        } // for
      }
      foreach (int fieldId in additionalFieldIdsToCheck)
      {
        fieldIdsToCheck[fieldId] = true;
      }
      if (fieldIdsToCheck.Count > 0)
      {
        int[] fieldIdsToCheckArray = new int[fieldIdsToCheck.Count];
        int index = 0;
        IDictionaryEnumerator fieldEnum = fieldIdsToCheck.GetEnumerator();
        while (fieldEnum.MoveNext())
        {
          fieldIdsToCheckArray[index++] = (int)fieldEnum.Key;
        }
        Array.Sort(fieldIdsToCheckArray);
        HmIDCollection fieldIDCol = new HmIDCollection(fieldIdsToCheckArray);
        CheckForLazyInitializedRowsImpl(fieldIDCol);
      }
    }

    /// <summary>
    /// Does nothing here. Subclasses override it to prepare rows for the given field ids before a
    /// query.
    /// </summary>
    protected virtual void CheckForLazyInitializedRowsImpl(HmIDCollection fieldIds)
    {
    }

    #endregion

    #region Bulk Operations

    /// <summary>
    /// Deletes the rows at the given indices by ItemID, with up to MAXIDSPERSQL IDs per DELETE
    /// statement. It also counts the deleted rows per element. For example, 7000 indices run three
    /// statements of 3000, 3000 and 1000 IDs. The returned map gives each element id its number of
    /// deleted rows.
    /// </summary>
    private IHmIDToObjectDictionary BulkDeleteBasic(Syrofen.Support.Support.HmIDCollection indices)
    {
      IHmIDToObjectDictionary elementIDToDeleteCountMap = (IHmIDToObjectDictionary)TypeLibrary.NewTypedDictionaryFor(FieldDataType.Integer, indices.Count);
      StringBuilder deleteSql = new StringBuilder();
      string deleteQueryStart = string.Format(CultureInfo.InvariantCulture, "DELETE FROM [{0}] WHERE ItemID IN (", CollectionTable.Name);
      deleteSql.Append(deleteQueryStart);
      int count = 0;
      for (int i = 0; i < indices.Count; i++)
      {
        Pair p = GetItemIDElementIDPair(indices[i]);
        deleteSql.Append(p.First.ToString());
        deleteSql.Append(",");
        int elementID = (int)p.Second;
        object currentDeleteCountObj = elementIDToDeleteCountMap[elementID];
        if (currentDeleteCountObj == null)
        {
          currentDeleteCountObj = 0;
        }
        int currentDeleteCount = (int)currentDeleteCountObj;
        elementIDToDeleteCountMap[elementID] = ++currentDeleteCount;
        count++;
        if (count == MAXIDSPERSQL)
        {
          // Replaces the trailing comma with ")" to close the IN list before the statement runs.
          deleteSql.Remove(deleteSql.Length - 1, 1);
          deleteSql.Append(")");
          Database.Execute(deleteSql.ToString());
          deleteSql = new StringBuilder();
          deleteSql.Append(deleteQueryStart);
          count = 0;
        }
      }
      if (count > 0)
      {
        deleteSql.Remove(deleteSql.Length - 1, 1);
        deleteSql.Append(")");
        Database.Execute(deleteSql.ToString());
      }

      // Database is being mutated; cached result set is now dirty.
      if (crossElementRecordset != null)
      {
        CrossElementRecordset.Dispose();
        crossElementRecordset = null;
      }

      return elementIDToDeleteCountMap;
    }

    protected abstract string UpdateValuesQueryText(SetValuesOperation operation, string fieldTypeName, FilterContextCollection filterContextCollection);

    private void BulkUpdateCachedCountBasic(IHmIDToObjectDictionary elementIDToDeleteCountMap)
    {
      IHmIDToObjectDictionary deleteCountToElementIdsMap = (IHmIDToObjectDictionary)TypeLibrary.NewTypedDictionaryFor(FieldDataType.Integer, elementIDToDeleteCountMap.Count);
      IHmIDToObjectDictionaryEnumerator enumerator1 = elementIDToDeleteCountMap.GetEnumerator();
      while (enumerator1.MoveNext())
      {
        int deleteCount = (int)enumerator1.Value;
        HmIDCollection elementIds = (HmIDCollection)deleteCountToElementIdsMap[deleteCount];
        if (elementIds == null)
        {
          elementIds = new HmIDCollection(elementIDToDeleteCountMap.Count);
          deleteCountToElementIdsMap[deleteCount] = elementIds;
        }
        elementIds.Add(enumerator1.Int32Key);
      }

      string updateQueryStart = this.BulkUpdateCachedCountSQLHeader;
      IHmIDToObjectDictionaryEnumerator enumerator2 = deleteCountToElementIdsMap.GetEnumerator();
      while (enumerator2.MoveNext())
      {
        int deleteCount = enumerator2.Int32Key;
        HmIDCollection elementIds = (HmIDCollection)enumerator2.Value;
        StringBuilder updateSql = new StringBuilder();
        updateSql.Append(updateQueryStart);
        int count = 0;
        for (int i = 0; i < elementIds.Count; i++)
        {
          updateSql.Append(elementIds[i].ToString(CultureInfo.InvariantCulture));
          updateSql.Append(",");
          count++;
          if (count == MAXIDSPERSQL)
          {
            updateSql.Remove(updateSql.Length - 1, 1);
            updateSql.Append(")");
            using (DaoQueryDef query = Database.CreateQueryDef(updateSql.ToString()))
            {
              query.SetParameterValue("[@DeleteCount]", deleteCount);
              query.Execute();
            }
            updateSql = new StringBuilder();
            updateSql.Append(updateQueryStart);
            count = 0;
          }
        } // for

        if (count > 0)
        {
          updateSql.Remove(updateSql.Length - 1, 1);
          updateSql.Append(")");
          using (DaoQueryDef query = Database.CreateQueryDef(updateSql.ToString()))
          {
            query.SetParameterValue("[@DeleteCount]", deleteCount);
            query.Execute();
          }
        }
      }
    }

    protected abstract string BulkUpdateCachedCountSQLHeader { get; }
    /// <summary>
    /// The largest number of IDs placed in a single SQL statement, for deletes, count updates and
    /// statistics batches alike.
    /// </summary>
    protected const int MAXIDSPERSQL = 3000;

    #endregion

    #region Value Accessors - ( Simple and Strongly Typed )

    /// <summary>
    /// During a bulk insert, the value is read straight from the cross-element recordset at the
    /// index, and EOF gives DBNull. Otherwise, ElementID and ItemID come from the cache. Other
    /// fields are read from the enum table or the collection table by ItemID, and DBNull is
    /// returned as null.
    /// </summary>
    public object GetValue(int index, int fieldTypeId, string fieldTypeName)
    {
      if (DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState == BulkOperationType.Insert)
      {
        Position = index;

        if (CrossElementRecordset.EOF)
          return DBNull.Value;

        object val = CrossElementRecordset.GetFieldValue(fieldTypeName);
        if (val != DBNull.Value)
          return val;

        return null;
      }

      switch (fieldTypeName)
      {
        case "ElementID":
          // An ElementID index beyond the cache size gives DBNull, and does not move the
          // recordset.
          if (index < IndexToItemIDMap.Count)
            return GetItemIDElementIDPair(index).Second;
          return DBNull.Value;
        case "ItemID":
          return (GetItemIDElementIDPair(index).First);
      } // switch

      object result = DBNull.Value;
      int itemID = (int)GetItemIDElementIDPair(index).First;

      if (IsSubEnumeratedField(fieldTypeId))
      {
        DaoRecordset enumTable = EnumTableFor(fieldTypeId);
        enumTable.Seek(itemID);
        // A missing enum row is created for this ItemID. Its field value is read before Update, so
        // the value returned is the new row's default.
        if (enumTable.NoMatch)
        {
          enumTable.AddNew();
          enumTable.SetFieldValue(EnumTableFieldIDName, itemID);
          result = enumTable.GetFieldValue(fieldTypeName);
          enumTable.Update();
        }
        else
        {
          result = enumTable.GetFieldValue(fieldTypeName);
        }
      }
      else
      {
        CollectionTable.Seek(itemID);
        result = CollectionTable.GetFieldValue(fieldTypeName);
      }

      if (result != DBNull.Value)
        return result;

      return null;
    }

    /// <summary>
    /// Strongly typed double accessor for retreiving the value of a specific collection member field type
    /// </summary>
    public double GetDoubleValue(int index, int fieldTypeId, string fieldTypeName)
    {
      // Uses the same lookup path as GetValue, but through typed double reads. In bulk insert
      // mode, a read past the end returns NaN.
      if (DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState == BulkOperationType.Insert)
      {
        Position = index;

        if (CrossElementRecordset.EOF)
          return double.NaN;

        return CrossElementRecordset.GetDoubleFieldValue(fieldTypeName);
      }

      int itemID = (int)GetItemIDElementIDPair(index).First;

      if (IsSubEnumeratedField(fieldTypeId))
      {
        DaoRecordset enumTable = EnumTableFor(fieldTypeId);
        enumTable.Seek(itemID);
        if (enumTable.NoMatch)
        {
          enumTable.AddNew();
          enumTable.SetFieldValue(EnumTableFieldIDName, itemID);
          double val = enumTable.GetDoubleFieldValue(fieldTypeName);
          enumTable.Update();
          return val;
        }
        else
        {
          return enumTable.GetDoubleFieldValue(fieldTypeName);
        }
      }

      CollectionTable.Seek(itemID);

      return CollectionTable.GetDoubleFieldValue(fieldTypeName);
    }

    /// <summary>
    /// Sets the value for a collection member at a specific index and field type
    /// </summary>
    /// <param name="index">the collection index/position of the element to be edited</param>
    /// <param name="fieldTypeId">the unique id associated with the field being edited</param>
    /// <param name="fieldTypeName">the name of the field being edited</param>
    /// <param name="value">the value to assign to the specified record and field</param>
    public virtual void SetValue(int index, int fieldTypeId, string fieldTypeName, object value)
    {
      // The pair is resolved before the mode check, so the cache and any ItemID replacement are
      // applied in both paths.
      Pair p = GetItemIDElementIDPair(index);
      int itemID = (int)p.First;
      int elementID = (int)p.Second;

      // During a bulk insert, the value always goes to the collection table, even for
      // sub-enumerated fields.
      if (DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState == BulkOperationType.Insert)
      {
        CollectionTable.Seek(itemID);
        CollectionTable.Edit();
        CollectionTable.SetFieldValue(fieldTypeName, value);
        CollectionTable.Update();
        return;
      }

      if (IsSubEnumeratedField(fieldTypeId))
      {
        DaoRecordset enumTable = EnumTableFor(fieldTypeId);

        enumTable.Seek(itemID);
        // An enum row that does not exist yet is created with this ItemID and the new value, all
        // within one AddNew and Update.
        if (enumTable.NoMatch)
        {
          enumTable.AddNew();
          enumTable.SetFieldValue(EnumTableFieldIDName, itemID);
          enumTable.SetFieldValue(fieldTypeName, value);
          enumTable.Update();
        }
        else
        {
          enumTable.Edit();
          enumTable.SetFieldValue(fieldTypeName, value);
          enumTable.Update();
        }
      }
      else
      {
        CollectionTable.Seek(itemID);
        CollectionTable.Edit();
        CollectionTable.SetFieldValue(fieldTypeName, value);
        CollectionTable.Update();
      }
    }

    /// <summary>
    /// Updates a field on every row matched by the filter with one statement built by the subclass.
    /// It binds the value and the domain data set id parameter.
    /// </summary>
    public virtual void SetValues(string fieldTypeName, SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
    {
      using (DaoQueryDef query = NewQuery(UpdateValuesQueryText(operation, fieldTypeName, filterContextCollection)))
      {
        query.SetParameterValue("[@FieldValue]", value);
        query.SetParameterValue("[@DomainDataSetID]", 1);
        query.Execute();
      }
    }

    #endregion Value Accessors

    #region Disposal

    /// <summary>
    /// Releases the cross-element recordset, the collection table and every cached enum table, then
    /// resets the cached count before the base class disposes.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (crossElementRecordset != null)
      {
        CrossElementRecordset.Dispose();
        crossElementRecordset = null;
      }

      if (collectionTable != null)
      {
        CollectionTable.Dispose();
        collectionTable = null;
      }

      if (enumTableDic != null)
      {
        DisposeDictionary(enumTableDic);
      }

      count = -1;

      base.Dispose(disposing);
    }

    #endregion

    /// <summary>
    /// Does the same as SetCachedCount and replaces the cached row count.
    /// </summary>
    protected void SetCount(int count)
    {
      this.count = count;
    }

    #endregion Methods
  }
}
