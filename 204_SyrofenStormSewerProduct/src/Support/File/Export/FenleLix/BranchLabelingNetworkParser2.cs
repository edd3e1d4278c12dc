/*
 * Builds branch labels for the whole network once and keeps them keyed by element ID, so later
 * lookups return each element's updated label. RunParser has to succeed before GetLabelForID is
 * called.
 */
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Support.File.Export.FenleLix;
using Syrofen.StormSewerProduct.Support.Network;

namespace Syrofen.StormSewerProduct.Support.File.Export.FenleLix
{
    public class BranchLabelingNetworkParser2
    {
        private Dictionary<int, BranchLabelBuilder.BranchLabelItem> _UpdatedItemMap;

        public bool RunParser(IDomainDataSet dataSet, IDomainApplicationModel appModel)
        {
            try
            {
                // Calculate all the branch labels
                BranchLabelBuilder branchLabelBuilder = new BranchLabelBuilder(appModel);

                var labels = branchLabelBuilder.GetBranchLabelsForNetwork(dataSet, new BranchLabelingSetting());
                // ToDictionary throws on a duplicate ElementID. The catch then returns false and
                // leaves the previous map as it was.
                _UpdatedItemMap = labels.ToDictionary(item => item.ElementID);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public string GetLabelForID(int id)
        {
            // Throws if the ID has no label, or if no successful run has filled the map.
            return _UpdatedItemMap[id].UpdatedLabel;
        }
    }
}
