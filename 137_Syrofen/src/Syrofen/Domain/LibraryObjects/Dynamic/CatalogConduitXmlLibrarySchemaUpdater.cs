/*
 * Upgrades a catalog conduit engineering library held as XML to the current schema for one
 * product. UpdateSchema looks up the target schema version by the library type name and reads the
 * old XML into a source library. A translator then copies it into a second, empty library at the
 * target version, and that library's XML is returned. Whether the user is asked first depends only
 * on whether a question handler was supplied.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.LibraryObjects.LibraryUpdaters;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.User;

namespace Syrofen.Domain.LibraryObjects.Dynamic
{
	public class CatalogConduitXmlLibrarySchemaUpdater : IXmlEngineeringLibrarySchemaUpdater
	{
		public CatalogConduitXmlLibrarySchemaUpdater(IMessageQuestionHandler questionHandler, HmiProductBeta product)
		{
            Product = product;
            MessageHandler = questionHandler;
		}

		#region IXmlEngineeringLibrarySchemaUpdater Members
        
		public bool PromptUserBeforeUpdateSchema(System.Version schemaVersion, string fileName)
		{
			// Ignore the passed in schemaVersion for now.
			// If the schemaVersion has changed we need to udate the library
			// When updating the library we always update to the latest version.
			return MessageHandler != null;
		}

		public string UpdateSchema(System.Version schemaVersion, System.Guid libraryGuid, string xmlLibraryContent)
		{
			SchemaVersion toLibraryVersion = EngineeringLibraryService.GetEngineeringLibraryTypeSchema(EngineeringLibraryTypeName,Product);
            var fromLibrary = new GenericDisconnectedXmlEngineeringLibrary(libraryGuid, EngineeringLibraryTypeName,xmlLibraryContent,toLibraryVersion);

            // Starts with empty content so the translated output is all it holds. It shares the
            // source GUID and the target schema version.
            var intermediateLibrary = new GenericDisconnectedXmlEngineeringLibrary(libraryGuid, EngineeringLibraryTypeName,string.Empty,toLibraryVersion);
			ILibraryTranslater translater = new SS3CatalogConduitToSS4CatalogConduitTranslater();
            translater.TranslateFile(fromLibrary,intermediateLibrary);

            string xmlString = intermediateLibrary.GetXmlContent();

			return xmlString;
		}

		/// <summary>
		/// The same name keys the schema lookup in UpdateSchema and is the type name of both
		/// libraries built there.
		/// </summary>
		public string EngineeringLibraryTypeName
		{
			get
			{ 
				return "CatalogConduitLibrary"; 
			}
		}

        private HmiProductBeta Product { get; set;}
        private IMessageQuestionHandler MessageHandler { get; set;}

		#endregion
	}
}
