/*
 * Builds the default hydrograph field map for three element type IDs, keyed by integer ID. Each
 * value is a two-item list: the first item holds result field names and the second holds the
 * matching table names at the same positions. Each type here gets one total-flow-out or flow
 * field.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.StormSewerProduct.Support.Application.Graphing
{
    public class HydrographDefaultsManager : GraphDefaultsManager
    {
        public HydrographDefaultsManager()
            :base()
        {
            // The map is created after the base constructor has run. PopulateMap registers keys
            // with Hashtable.Add, which throws ArgumentException on a key already present, so it
            // needs this empty map.
            m_ElementTypeToFieldNamesMap = new Hashtable();
        }

        protected override void PopulateMap()
        {
            IList stormNodes = new ArrayList();
            
            IList junctionFields = new ArrayList();
            IList junctionTables = new ArrayList();
            junctionFields.Add("FlowOutResults_TotalFlowOut");
            junctionTables.Add("FlowOutResults");
            stormNodes.Add(junctionFields);
            stormNodes.Add(junctionTables);
            
            IList outfallList = new ArrayList();

            IList outfallFields = new ArrayList();
            IList outfallTables = new ArrayList();
            outfallFields.Add("FlowOutResults_TotalFlowOut");
            outfallTables.Add("FlowOutResults");
            outfallList.Add(outfallFields);
            outfallList.Add(outfallTables);

            IList conduitList = new ArrayList();
            
            IList conduitFields = new ArrayList();
            IList conduitTables = new ArrayList();
            conduitFields.Add("BasicFlowResults_Flow");
            conduitTables.Add("BasicFlowResults");
            conduitList.Add(conduitFields);
            conduitList.Add(conduitTables);

            //The mapping between element type and the fields reported on them.
            m_ElementTypeToFieldNamesMap.Add(1, stormNodes); //junction
            m_ElementTypeToFieldNamesMap.Add(5, outfallList); //outfall
            m_ElementTypeToFieldNamesMap.Add(3, conduitList); //pipe
        }
    }
}
