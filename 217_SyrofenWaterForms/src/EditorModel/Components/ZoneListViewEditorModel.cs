/*
 * Lists zones and selects in the drawing the elements that belong to the chosen zones. For each
 * selected row, SelectInDrawing gathers ids of four domain element types whose Physical_Zone field
 * equals the zone id, plus customer nodes whose zone result field equals it. It groups those ids
 * by element type and hands one selection item per type to the selection interaction. The two
 * filter helpers run the same equality query against different managers and copy the delayed
 * result before it is disposed.
 */
#region Using directives

using System.Collections.Generic;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Domain;
using Syrofen.Water.Forms.Library;
using Syrofen.Framework.Application;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Units;
using Syrofen.Drawing.Control;
using Syrofen.Framework.Manager;
using Syrofen.Domain.DataObjects;
#endregion

namespace Syrofen.Water.Forms.EditorModel.Components
{
    public class ZoneListViewEditorModel : ZoneEditorModel, ISelectableInDrawingListViewEditorModel
    {
        #region Constructors


        public ZoneListViewEditorModel(IModelingElementManager amanager,
                                NumericPresentationManager anpm,
                                SupportElementEventChannel achannel,
                                UndoManager aundomanager,
                                IDomainProject aprojectDomain,
                                IApplicationModel aapplicationModel)
        : base(amanager, anpm, achannel, aundomanager, aprojectDomain, aapplicationModel)
        {
        }

        #endregion Constructors

        /// <summary>
        /// Every row uses image index 0, whatever its position.
        /// </summary>
        public override int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        #region ISelectableInDrawingListViewEditorModel Members

        public int SelectInDrawing(IList<int> collection, ISelectionInteraction selectionInteraction)
        {
            IDictionary<int, HmIDCollection> selectedIdCollectionDictionary = new Dictionary<int, HmIDCollection>();
            // idList is never cleared between zones; each pass groups only the ids added for the
            // current zone, and the returned count counts ids across all zones gathered so far.
            HmIDCollection idList = new HmIDCollection();

            foreach (int position in collection)
            {
                // The list position is converted to the zone id used in every filter. firstNewId
                // records where this zone's ids begin in idList.
                int index = ElementIdAt(position);
                int firstNewId = idList.Count;

                // The four type numbers are queried in this order, followed by the customer query.
                // Each appends its matches to idList.
                idList.AddRange(FilterDomainElementsByZone(50, index));
                idList.AddRange(FilterDomainElementsByZone(57, index));
                idList.AddRange(FilterDomainElementsByZone(71, index));
                idList.AddRange(FilterDomainElementsByZone(69, index));
                idList.AddRange(FilterCustomersByZone(index));

                for (int i = firstNewId; i < idList.Count; i++)
                {
                    int elementID = idList[i];
                    // Each id's type comes from the domain data set, and a dictionary entry is
                    // created the first time a type appears. Example: ids of types A, B, A give
                    // two keys, holding two ids and one id.
                    int typeID = Manager.DomainDataSet.DomainElementTypeID(elementID);

                    if (!selectedIdCollectionDictionary.ContainsKey(typeID))
                    {
                        selectedIdCollectionDictionary.Add(typeID, new HmIDCollection());
                    }

                    selectedIdCollectionDictionary[typeID].Add(elementID);
                }
            }

            SelectionSetItemCollection selectionCollection = new SelectionSetItemCollection();
            foreach(int typeID in selectedIdCollectionDictionary.Keys)
            {
                // One selection item is built per element type, carrying every id gathered for
                // that type.
                selectionCollection.Add(new SelectionSetItem(typeID, selectedIdCollectionDictionary[typeID]));
            }

            // The selection is created against the current Project in a single call, after all
            // zones have been processed.
            selectionInteraction.CreateSelection(selectionCollection, Project);

            return idList.Count;
        }

        #endregion

        protected override string NextElementLabel()
        {
            // New zones get the next untitled label based on the localized "new zone" text.
            return UntitledNameLibrary.NewElementLabel(TextManager.Current[TextEnum.NewZone], Manager);
        }

        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(StandardSupportElementFieldID.Label), 15));
        }

        /// <summary>
        /// Asks the manager for the given element type for ids whose "Physical_Zone" field (looked
        /// up with "Physical") equals zoneID, with no sort order. The ids are copied into a new
        /// HmIDCollection inside the using block, so the caller keeps them after the delayed
        /// collection is disposed. The cast requires the returned object to be an HmIDCollection.
        /// </summary>
        private HmIDCollection FilterDomainElementsByZone(int elementTypeID, int zoneID)
        {
            IDomainElementManager manager = Manager.DomainDataSet.DomainElementManager(elementTypeID);
            IField field = manager.DomainElementField("Physical_Zone", "Physical");

            FilterContextCollection filters = new FilterContextCollection();
            filters.Add(field, ComparisonOperator.EqualTo, zoneID);
            using (IHmIDDelayedCollection idCollection = manager.SelectElementIDs(new SortContextCollection(), filters))
            {               
                return new HmIDCollection((HmIDCollection)idCollection);
            }
        }

        /// <summary>
        /// Runs the same query against the customer node manager, but reads the zone from a result
        /// field instead of a domain element field. The parameter holds the zone id.
        /// </summary>
        private HmIDCollection FilterCustomersByZone(int elementID)
        {
            IDomainElementManager manager = Manager.DomainDataSet.DomainElementManager((int)DomainElementType.CustomerNodeElementManager);
            IField field = manager.ResultField("IdahoCustomerNodeData_Zone", "IdahoCustomerNodeData");

            FilterContextCollection filters = new FilterContextCollection();
            filters.Add(field, ComparisonOperator.EqualTo, elementID);
            using (IHmIDDelayedCollection idCollection = manager.SelectElementIDs(new SortContextCollection(), filters))
            {
                return new HmIDCollection((HmIDCollection)idCollection);
            }
        }
    }
}
