// Stand-in for the MX Drainage COM type library's scheme list (SchemeList / SchemeListClass), the
// object that opens a drainage scheme (.drn) through the outside MX Drainage program. That program
// is not part of this tree: no scheme is ever opened. Add answers with a COMException saying so;
// ExistsScheme reports whether the program holds the scheme (it holds none).
using System;
using System.Runtime.InteropServices;

namespace Bentley.Civil.MX.Interop.MXDrainage
{
	public interface SchemeList
	{
		bool ExistsScheme(string fileName);
		void SetSecurityKey(string key);
		void SetPPPPaths(string publicPath, string projectPath, string privatePath);
		void GetPPPPaths(string fileName, ref string publicPath, ref string projectPath, ref string privatePath);
		SchemeItem Add(string fileName, ref bool created);
	}

	public class SchemeListClass : SchemeList
	{
		/// <summary>The HRESULT a COM server gives for a class that is not registered.</summary>
		public const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

		private string m_publicPath;
		private string m_projectPath;
		private string m_privatePath;

		public bool ExistsScheme(string fileName)
		{
			// The program holds no open scheme.
			return false;
		}

		public void SetSecurityKey(string key)
		{
			// No key is accepted or checked here: without the program nothing is opened anyway.
		}

		public void SetPPPPaths(string publicPath, string projectPath, string privatePath)
		{
			m_publicPath = publicPath;
			m_projectPath = projectPath;
			m_privatePath = privatePath;
		}

		public void GetPPPPaths(string fileName, ref string publicPath, ref string projectPath, ref string privatePath)
		{
			// Hands back the paths that were set; the scheme's own paths live in the program.
			if (m_publicPath != null) publicPath = m_publicPath;
			if (m_projectPath != null) projectPath = m_projectPath;
			if (m_privatePath != null) privatePath = m_privatePath;
		}

		public SchemeItem Add(string fileName, ref bool created)
		{
			created = false;
			throw new COMException("MX Drainage is not installed: the drainage scheme '" + fileName + "' was not opened, and no MX Drainage project was read.", REGDB_E_CLASSNOTREG);
		}
	}
}
