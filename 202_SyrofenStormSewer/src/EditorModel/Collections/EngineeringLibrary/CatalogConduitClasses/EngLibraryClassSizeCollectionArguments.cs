using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.CatalogConduitClasses
{
	/// <summary>
	/// The arguments contain all the information needed to create and
	/// retrieve the collection of class size editor models.
	/// </summary>
	public class EngLibraryClassSizeCollectionArguments : CollectionEventArgs
	{
        #region Constructors (1) 

        /// <summary>
        /// constructs an EngLibraryClassSizeCollectionArguments type 
        /// with the supplied library and collection data
        /// </summary>
		public EngLibraryClassSizeCollectionArguments(IApplicationModel aapplicationModel,
			IEngineeringLibrary reference,
            ElementIdDelegate catalogConduitClassID)
            : base(aapplicationModel)
		{
			EngineeringLibrary = reference;	
			// The delegate is stored rather than the id, so the id is read whenever it is needed,
			// not when these arguments are built.
			CatalogConduitClassReferenceID = catalogConduitClassID;
		}

        #endregion Constructors 

        #region Properties (2) 

        public IEngineeringLibrary EngineeringLibrary { get; private set; }

        public ElementIdDelegate CatalogConduitClassReferenceID { get; private set; }

        #endregion Properties 
    }
}
