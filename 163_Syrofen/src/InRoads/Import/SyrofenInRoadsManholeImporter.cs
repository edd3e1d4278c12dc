/*
 * Imports manholes on top of the base manhole importer. After the shared data is written, a
 * positive injection flow taken from the structure is handed to the import project. The headloss
 * method is then chosen by whether the headloss was user specified, and user-defined fields are
 * copied last. Elements come from the project's manhole map, and the status field reported is the
 * design structure elevation.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Import;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.Support.InRoads;

namespace Syrofen.InRoads.Import
{
    public class SyrofenInRoadsManholeImporter : InRoadsManholeImporter
    {
        // InRoadsImporter.GetManholeImporter builds this one
        // with the import project and the manhole processor.
        public SyrofenInRoadsManholeImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData)
            : base(pProj, processorData)
        {
        }

        protected override void SetData(InRoadsElement pElement)
        {
            base.SetData(pElement);
            var pStructure = pElement as InRoadsManhole;

            IDomainElementManager pElementManager;
            double injectionStormFlow;

            pElementManager = ImportProject.DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);

            //set the injection flow
            injectionStormFlow = pStructure.InjSanitaryFlow;
            // Zero or negative values are skipped, so an injection entry is added for CurrentId
            // only when the value read from InjSanitaryFlow is positive.
            if (injectionStormFlow > 0.0)
            {
                ImportProject.AddInjStormFlow(injectionStormFlow, pElementManager, CurrentId);
            }

            // The user-defined method is paired with the imported headloss value, while the
            // structure method writes no value of its own.
            if (pStructure.UserSpecifiedHeadloss)
            {
                //for user specified headloss, a value entered in inroads is used
                SetValue("HeadlossMethod", CurrentId, HeadlossMethodType.UserDefined);
                SetValue("AbsoluteType_AbsoluteHeadloss", CurrentId, pStructure.HeadlossValue);
            }
            else
            {
                //for structure specific headloss, the headloss from the structure library must be used
                SetValue("HeadlossMethod", CurrentId, HeadlossMethodType.Structure);
            }

            ImportUDXFields(pElement);
        }

        protected override IDictionaryEnumerator GetEnumerator()
        {
            return (ImportProject.ManholeMap.GetEnumerator());
        }

        protected override string StatusFieldName
        {
            get { return "Design_DesignStructureElevation"; }
        }
    }
}
