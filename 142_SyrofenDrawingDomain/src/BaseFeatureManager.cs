using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Domain
{
	/// <summary>
	/// What the feature managers share: the platform of the program's own OpenGL drawing, which is
	/// the stand-alone platform (StandAloneFeatureManagerBase answers the same).
	/// </summary>
	public static class BaseFeatureManager
	{
		public static PlatformType OpenGLPlatformType
		{
			get { return PlatformType.StandAlone; }
		}
	}
}
