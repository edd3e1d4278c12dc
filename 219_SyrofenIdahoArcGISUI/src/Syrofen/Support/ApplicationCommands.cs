// The core's application commands that the plug-in's tools commands hand the application manager by
// number (Syrofen.Support.ApplicationCommands), with only the names they use. Each name is pointed at
// the core's command (146's CommandType) that does the same, as ParentCommandBase.ExecuteCommand(int)
// reads the number. It sits here, not in 059 (which holds Syrofen.Support), because its numbers are
// 146's.
using Syrofen.Framework.Application;

namespace Syrofen.Support
{
	public static class ApplicationCommands
	{
		/// <summary>The hyperlinks (external references) of the model's elements.</summary>
		public const int ShowHyperlinkForm = (int)CommandType.ExternalReferences;
		public const int ShowOptionsForm = (int)CommandType.Options;
		public const int ShowScadaConnectForm = (int)CommandType.SCADAConnect;
		/// <summary>The terrain extractor (TRex), with the host's client for its terrain sources.</summary>
		public const int ShowTRex = (int)CommandType.TRex;
		/// <summary>The skeletonizer.</summary>
		public const int Skelebrate = (int)CommandType.Skelebrator;
		/// <summary>The user data extensions (UDX) of the element types.</summary>
		public const int ShowUDEAttributes = (int)CommandType.UserDataExtensions;
		public const int ShowUnitDemandControlCenter = (int)CommandType.UnitDemandControlCenter;
		public const int ShowUpdateCaches = (int)CommandType.UpdateDatabaseCaches;
		/// <summary>The load builder, handed the input layers it opens on.</summary>
		public const int LaunchLoadBuilder = (int)CommandType.LoadBuilder;
	}
}
