/*
 * Imports InRoads outlets as outfall elements, passing the outfall domain type to the base outlet
 * importer. It walks the project's OutfallMap and gives each InRoadsOutlet boundary condition type
 * 0. It then imports user-defined extended fields for every element.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

using Syrofen.Support.Support;

using Syrofen.StormSewer;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Import;

using Syrofen.Support.User;

namespace Syrofen.InRoads.Import
{
    public class SyrofenInRoadsOutfallImporter : InRoadsOutletImporter
    {
        // InRoadsImporter builds this one with the import
        // project and its outfall processor.
        public SyrofenInRoadsOutfallImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData)
            : base(pProj, processorData, Syrofen.Domain.DomainElementType.OutfallElementManager)
        {
        }

        protected override void SetData(InRoadsElement pElement)
        {
            base.SetData(pElement);

            if (pElement is InRoadsOutlet)
            {
                SetValue("BoundaryConditionType", CurrentId, 0); // free out
            }
            ImportUDXFields(pElement);
        }

        /// <summary>
        /// The base importer walks the entries of this map when it imports outlets.
        /// </summary>
        protected override System.Collections.IDictionaryEnumerator GetEnumerator()
        {
            return ImportProject.OutfallMap.GetEnumerator();
        }
    }
}
