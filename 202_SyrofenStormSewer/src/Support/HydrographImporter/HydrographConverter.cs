/*
 * Writes imported hydrographs into a domain data set. Subclasses choose the alternative, the field
 * names and the element types that are accepted. Each hydrograph label must resolve to exactly one
 * element of a supported type. Unknown or unsupported labels go to MissingElements, and labels
 * that match several elements go to DuplicateElements. For a matched element, a new row is added
 * to its load list and stamped with the load type. The hydrograph index that this row reports is
 * then used to tag the time-flow rows appended to the element's hydrograph collection. Both
 * collections are read, edited and written back through the field manager, and the two lists build
 * up across calls to feed GetOutputMessage.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Syrofen.Domain;
using Syrofen.Support.Units;
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.StormSewer.Support.HydrographImporter
{
    public abstract class HydrographConverter
    {
        IDomainDataSet _DataSet;

        List<string> _MissingDomainElements;
        List<string> _DupeDomainElements;

        /// <summary>
        /// This value is written as is into the load type field of each new load row.
        /// </summary>
        protected abstract int HydrographLoadTypeIndex { get; }
        protected abstract AlternativeType LoadAlternativeType { get; }
        protected abstract string LoadListFieldName { get; }
        protected abstract string LoadListHydrographIndexFieldName { get; }
        protected abstract string HydrographListFieldName { get; }
        protected abstract string HydrographIndexFieldName { get; }
        protected abstract string HydrographTimeFieldName { get; }
        protected abstract string HydrographFlowFieldName { get; }
        protected abstract string LoadTypeFieldName { get; }

        public HydrographConverter(IDomainDataSet dataSet)
        {
            _DataSet = dataSet;
        }

        protected abstract bool IsSupportedDomainElementType(DomainElementType domType);

        /// <summary>
        /// Labels that do not resolve are recorded by the lookup and skipped here, so nothing is
        /// written for them.
        /// </summary>
        public void ApplyHydrographToElement(IImporterHydrograph hyd)
        {
            int? elementID;
            DomainElementType domType;
            GetElementIDAndDomainType(hyd.ElementLabel, out elementID, out domType);

            if (elementID.HasValue && IsSupportedDomainElementType(domType))
            {
                int hydrographIndex = InsertHydrographLoad(elementID.Value, domType);
                LoadHydrographData(hyd, elementID.Value, domType, hydrographIndex);
            }
        }

        /// <summary>
        /// The list is created on first use and is never cleared in this class, so it grows with
        /// each imported hydrograph that fails to match.
        /// </summary>
        public IList<string> MissingElements
        {
            get 
            {
                if (_MissingDomainElements == null)
                {
                    _MissingDomainElements = new List<string>(); 
                }
                return _MissingDomainElements;
            }
        }

        public IList<string> DuplicateElements
        {
            get
            {
                if (_DupeDomainElements == null)
                {
                    _DupeDomainElements = new List<string>();
                }
                return _DupeDomainElements;
            }
        }

        /// <summary>
        /// Adds a load row, sets its load type, then reads that row's hydrograph index field. The
        /// collection is written back, and the index is returned so the hydrograph rows can be tied
        /// to this load.
        /// </summary>
        int InsertHydrographLoad(int elementID, DomainElementType domType)
        {
            ICollectionFieldListManager loadListManager = GetCollectionFieldListManager(elementID, domType, LoadListFieldName);
            int newRowIndex = loadListManager.Add();
            ((IEditField)loadListManager.Field(LoadTypeFieldName)).SetValue(newRowIndex, HydrographLoadTypeIndex);
            int hydIndex = (int)loadListManager.Field(LoadListHydrographIndexFieldName).GetValue(newRowIndex);
            SetCollectionFieldListManager(elementID, domType, LoadListFieldName, loadListManager);
            return hydIndex;
        }

        void LoadHydrographData(IImporterHydrograph hydrograph, int elementID, DomainElementType domType, int hydIndex)
        {
            Unit flowUnit = UnitConversionManager.Current.UnitAt(hydrograph.FlowUnit);
            Unit timeUnit = UnitConversionManager.Current.UnitAt(hydrograph.TimeUnit);

            ICollectionFieldListManager hydrographListManager = GetCollectionFieldListManager(elementID, domType, HydrographListFieldName);

            // The cast reaches the underlying DataTable so rows can be appended directly. A
            // collection of another kind would throw InvalidCastException.
            var mem = (InMemoryCollectionFieldListManagerBase)hydrographListManager;
            DataTable data = mem.DataTable;

            foreach (var point in hydrograph)
            {
                DataRow row = data.NewRow();
                row[HydrographIndexFieldName] = hydIndex;
                // This column ties each appended row to its element, alongside the hydrograph
                // index.
                row["DomainElementID"] = elementID;
                // Values are stored in seconds and cubic feet per second, whatever the file units
                // were. For example, a time of 2 in minutes is stored as 120.
                row[HydrographTimeFieldName] = Unit.Seconds.ConvertFrom(point.Time, timeUnit);
                row[HydrographFlowFieldName] = Unit.CFS.ConvertFrom(point.Flow, flowUnit);
                data.Rows.Add(row);
            }

            // Writing the collection back through the field is what commits the new rows to the
            // element.
            SetCollectionFieldListManager(elementID, domType, HydrographListFieldName, hydrographListManager);
        }

        /// <summary>
        /// The field is looked up for this converter's alternative type and the element's domain
        /// type. The 'as' cast yields null if the value is not a collection list manager.
        /// </summary>
        ICollectionFieldListManager GetCollectionFieldListManager(int elementID, DomainElementType domType, string fieldName)
        {
            ICollectionFieldListManager collection = _DataSet.FieldManager
                .DomainElementField(fieldName, (int)LoadAlternativeType, (int)domType)
                .GetValue(elementID) as ICollectionFieldListManager;
            return collection;
        }

        void SetCollectionFieldListManager(int elementID, DomainElementType domType, string fieldName, ICollectionFieldListManager collection)
        {
            ((IEditField)_DataSet.FieldManager.DomainElementField(fieldName, (int)LoadAlternativeType, (int)domType))
                .SetValue(elementID, collection);
        }

        void GetElementIDAndDomainType(string elementLabel, out int? id, out DomainElementType domType)
        {
            HmIDCollection ids = ((IDomainDataSetSearch)_DataSet).GetDomainElementIDsForLabel(elementLabel, false);

            // There are three outcomes. One match of a supported type gives an id. A single match
            // of another type, or no match, counts as missing. Two or more matches count as
            // duplicate.
            if (ids.Count == 1)
            {
                int tmpID = ids[0];
                domType = GetDomainElementType(tmpID);
                if (IsSupportedDomainElementType(domType))
                {
                    id = tmpID;
                    return;
                }
                else
                {
                    id = null;
                    MissingElements.Add(elementLabel);
                    return;
                }
            }
            else if (ids.Count > 1)
            {
                id = null;
                domType = DomainElementType.None;
                DuplicateElements.Add(elementLabel);
                return;
            }

            id = null;
            domType = DomainElementType.None;
            MissingElements.Add(elementLabel);
        }

        DomainElementType GetDomainElementType(int id)
        {
            return (DomainElementType)_DataSet.DomainElementTypeID(id);
        }

        /// <summary>
        /// Each list shows at most 10 labels. For example, with 12 missing labels the first 10 are
        /// listed, followed by the etc line. Only the missing list gets that etc line.
        /// </summary>
        public string GetOutputMessage()
        {
            int maxToShow = 10;

            StringBuilder sb = new StringBuilder();

            if (MissingElements.Count > 0)
            {
                sb.AppendLine(TextManager.Current["HydrographImportMessageoMissingOrInvalidElements"]);
                sb.Append(string.Join("\n", MissingElements.Take(maxToShow).ToArray()));
                // AppendLine("\n") leaves a blank line before the next section.
                sb.AppendLine("\n");

                if (MissingElements.Count > maxToShow)
                {
                    sb.AppendLine(TextManager.Current["HydrographImportMessageEtc"]);
                }
            }

            if (DuplicateElements.Count > 0)
            {
                sb.AppendLine(TextManager.Current["HydrographImportMessagesDuplicateElements"]);
                sb.Append(string.Join("\n", DuplicateElements.Take(maxToShow).ToArray()));
                sb.AppendLine("\n");
            }

            return sb.ToString();
        }
    }
}
