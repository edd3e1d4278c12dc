/*
 * Three settings-file types store global user options in one XML file under a caller-given
 * directory, passing the element name "GlobalUserOptions" and the combined path to
 * SimpleSettingsFile. The two derived types reuse that path and override only NewStorageElement,
 * so the type chosen decides which options class is created; the argument array is ignored by
 * every override.
 */
using Syrofen.Support.Storage;
using System.IO;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Application
{
	public class GlobalUserOptionsSettingsFile : SimpleSettingsFile
	{
		public static readonly string FILE_NAME = @"Syrofen.Framework.Application.GlobalUserOptions.xml";

		/// <summary>
		/// Path.Combine throws ArgumentNullException if astringDirectory is null.
		/// </summary>
		public GlobalUserOptionsSettingsFile( string astringDirectory ) :
			base( "GlobalUserOptions" , Path.Combine( astringDirectory , FILE_NAME ) )
		{
		}

		protected override IStorageElement NewStorageElement( object[] aarrayArg )
		{
			return new GlobalUserOptionsBase();
		}
	}

	public class DomainGlobalUserOptionsSettingsFile : GlobalUserOptionsSettingsFile
	{
		public DomainGlobalUserOptionsSettingsFile( string astringDirectory ) :
			base( astringDirectory )
		{
		}

		protected override IStorageElement NewStorageElement( object[] aarrayArg )
		{
			return new DomainGlobalUserOptions();
		}
	}

	public class GraphicalDomainGlobalUserOptionsSettingsFile : GlobalUserOptionsSettingsFile
	{
		public GraphicalDomainGlobalUserOptionsSettingsFile( string astringDirectory )
			: base( astringDirectory )
		{
		}

		protected override IStorageElement NewStorageElement( object[] aarrayArg )
		{
			return new GraphicalDomainGlobalUserOptions();
		}
	}
}
