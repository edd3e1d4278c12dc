/*
 * Builds an ExternalToolArgumentParser around a path model for the given project, so callers can
 * turn an argument string into tool arguments with one call.
 */
using Syrofen.Framework.Support.ExternalTools;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.Control.Support
{
	public class ExternalToolArgumentHelper
	{
		#region Fields

		private ExternalToolArgumentParser m_externalToolArgumentParser;

		#endregion

		#region constructor

		public ExternalToolArgumentHelper(IProject project)
		{
			ExternalToolApplicationPathModel pathModel = new ExternalToolApplicationPathModel(project);
			m_externalToolArgumentParser = new ExternalToolArgumentParser(pathModel);
		}

		#endregion

		public string GetExternalToolArguments(string args)
		{
			return m_externalToolArgumentParser.GetExternalToolArguments(args);
		}
	}
}
