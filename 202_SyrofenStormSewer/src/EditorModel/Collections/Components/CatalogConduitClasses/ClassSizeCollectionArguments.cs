/*
 * Holds the arguments for collection events about one catalog conduit class. The constructor
 * passes the application model to the CollectionEventArgs base and keeps the ElementIdDelegate
 * value. The read-only property returns that same value without changing it.
 */
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects; 
using Syrofen.Domain.ModelingObjects.Water; 
using Syrofen.Domain.StormSewer;

using Syrofen.StormSewer.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.Components.CatalogConduitClasses
{
	/// <summary>
	/// Collection arguments identifying the catalog conduit class whose sizes are edited.
	/// </summary>
	public class ClassSizeCollectionArguments : CollectionEventArgs
	{
		
		#region Private Data Fields
		// Private data fields
		private ElementIdDelegate m_intCatalogConduitClassID;
		#endregion

		public ClassSizeCollectionArguments( IApplicationModel aapplicationModel, ElementIdDelegate catalogConduitClassID ) : base( aapplicationModel )
		{
			// Stored as given, with no null check, so callers read back exactly what was supplied.
			m_intCatalogConduitClassID = catalogConduitClassID;
		}

		public ElementIdDelegate CatalogConduitClassID
		{
			get
			{
				return m_intCatalogConduitClassID;
			}
		}
	}
}
