/*
 * Wraps the InRoads IDF importer for a domain data set; its library-write override only passes the
 * name to the base, so importing works the same as in the base.
 */
using Syrofen.StormSewer;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Import;
using Syrofen.Domain;

namespace Syrofen.InRoads.Import
{
    public class SyrofenIdfFileImporter: InRoadsIDFImporter
    {
        public SyrofenIdfFileImporter(IDomainDataSet pDomainDataSet)
            : base(pDomainDataSet)
        {
            
        }

        override public bool WriteToLibrary( string name )
        {
            return base.WriteToLibrary  ( name );
        }

    }
}
