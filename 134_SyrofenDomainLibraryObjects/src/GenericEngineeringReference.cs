/*
 * An engineering reference with no behavior of its own: the constructor passes the id, manager,
 * data broker and owning library straight to EngineeringReferenceBase.
 */
using Syrofen.Support.Support;
using Syrofen.SQLite;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.LibraryObjects
{
	//----------------------------------------------------------------------
	// class GenericEngineeringReference
	internal sealed class GenericEngineeringReference : EngineeringReferenceBase
    {
        public GenericEngineeringReference( int id, IModelingElementManager manager, IEngineeringLibraryDataBroker dataBroker, IEngineeringLibrary engineeringLibrary )
            : base(id, manager, dataBroker, engineeringLibrary)
		{ } // gec
	} // end GenericEngineeringReference
}
