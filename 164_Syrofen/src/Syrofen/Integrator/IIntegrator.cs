/*
 * Declares the contract for platform integrators (integrate, uninstall, platform executable
 * details, validity) and two version enums, each starting with None.
 */
namespace Syrofen.Integrator
{
	public interface IIntegrator
	{
		void Integrate(string CurrentPath, string iconPath, bool bCreateDesktopShortcut);
		void Uninstall();

		string PlatformExecutablePath{get;}
		string PlatformExecutableName{get;}
		string PlatformName{get;}

		bool Valid{get;}

	}

	public enum MicrostationVersion
	{
		None,
		v0811,
		v08117,
		v0821
	}

	public enum PowerCivilUSVersion
	{
		None,
		v0811,
		v08117
	}
}
