/*
 * Orders the root's children by domain element type. Each node that exposes a domain element type
 * id gets the manager's order index as its sort key. Every other node, folders included, gets -1.
 * Array.Sort then reorders the nodes to match their keys.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;


namespace Syrofen.Framework.EditorModel
{
    public class FlexTableRootPredefinedTreeNodeModelBase : FlexTableRootTreeNodeModel
    {
        public FlexTableRootPredefinedTreeNodeModelBase(int atype, object aidentifier, string label,
                FlexTableManager flexTableManager)
            : base(atype, aidentifier, label, flexTableManager)
        {
        }

        #region Methods

        public override ITreeNodeModel[] GetChildTreeNodeModels()
        {
            ITreeNodeModel[] atreenodemodel = base.GetChildTreeNodeModels();

            // Sort the items in the array
            int[] aikeys = new int[atreenodemodel.Length];
            for (int i = 0; i < atreenodemodel.Length; i++)
            {
                // -1 sorts before any larger key, so nodes without a domain element type come
                // first when the manager's indexes are non-negative.
                int orderIndex = -1;
                if (atreenodemodel[i] is IDomainElementTypeIdentifiable)
                {
                    IDomainElementTypeIdentifiable ce = (IDomainElementTypeIdentifiable)atreenodemodel[i];
                    int domainElementTypeId = ce.DomainElementTypeId;
                    orderIndex = ((FlexTableManager)FlexTableManager).GetOrderIndex(domainElementTypeId);
                }
                aikeys[i] = orderIndex;
            }

            // Sorts the nodes in step with the keys. For keys [5, -1, 2], the order becomes node
            // 1, node 2, node 0. Array.Sort is not stable, so nodes with equal keys may come out
            // in any order.
            Array.Sort(aikeys, atreenodemodel);
            return atreenodemodel;
        }

        #endregion

    }
}
