/*
 * Turns a tool's raw command-line text into its final argument string. It splits the text into
 * arguments and replaces %(...) placeholders in each with values from the path model. It then
 * rejoins them with single spaces and wraps any argument that contains a space in double quotes.
 */
#region Imports

using System;
using System.Text;

using Syrofen.Support.Library;

#endregion

namespace Syrofen.Framework.Support.ExternalTools
{
    public class ExternalToolArgumentParser
    {
        #region Constructor

        public ExternalToolArgumentParser(IExternalToolApplicationPathModel applicationPathModel)
        {
            m_applicationPathModel = applicationPathModel;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Example: the raw argument %(ProjDir)out, with ProjDir set to C:\My Files\, expands to
        /// C:\My Files\out. That contains a space, so it is emitted as "C:\My Files\out".
        /// </summary>
        public string GetExternalToolArguments(string rawCommandLineArguments)
        {
            // The raw length is only a starting capacity; the builder grows if expansion makes the
            // result longer.
            StringBuilder sb = new StringBuilder(rawCommandLineArguments.Length);
            string[] parsedArgs = StringLibrary.GetCommandLineArguments(rawCommandLineArguments);
            foreach (var arg in parsedArgs)
            {
                // Adds a separator before every argument except the first.
                if (sb.Length > 0)
                {
                    sb.Append(" ");
                }
                string expandedArg = GetExpandedArgument(arg);
                // Only spaces trigger quoting; tabs or embedded quotes in an expanded value are
                // appended as they are.
                var needsSpecialHandling = expandedArg.Contains(" ");
                if (needsSpecialHandling)
                {
                    sb.Append('"');
                }

                sb.Append(expandedArg);
                if (needsSpecialHandling)
                {
                    //We are using the same approach as the one described here:
                    //http://msdn.microsoft.com/en-us/library/17w5ykft%28v=VS.80%29.aspx
                    if (sb[sb.Length - 1] == '\\')
                    {
                        // The closing quote overwrites a trailing backslash instead of following
                        // it, so a parser never sees \" as an escaped quote. For example, C:\My
                        // Files\ becomes "C:\My Files" and loses its final separator.
                        sb[sb.Length - 1] = '"';
                    }
                    else
                    {
                        sb.Append('"');
                    }
                }
            }
            return sb.ToString();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Replaces every occurrence of each placeholder in a fixed order. Each path-model getter
        /// is called once per argument, whether or not its placeholder appears. Unknown %(...)
        /// tokens are left as they are.
        /// </summary>
        private string GetExpandedArgument(string currentArgument)
        {
            StringBuilder modifiedArgument = new StringBuilder(currentArgument);
            modifiedArgument.Replace("%(ProjDir)", ApplicationPathModel.GetProjectDirectory());
            modifiedArgument.Replace("%(ProjFileName)", ApplicationPathModel.GetProjectFileName());
            modifiedArgument.Replace("%(ProjStoreFileName)", ApplicationPathModel.GetProjectStoreFileName());
            modifiedArgument.Replace("%(ProjWorkDir)", ApplicationPathModel.GetProjectWorkDir());
            modifiedArgument.Replace("%(ProjWorkingDir)", ApplicationPathModel.GetProjectWorkingDir());
            modifiedArgument.Replace("%(ProjWorkingFileName)", ApplicationPathModel.GetProjectWorkingFilename());
            modifiedArgument.Replace("%(ProjWorkingStoreFileName)", ApplicationPathModel.GetProjectWorkingStoreFilename());

            return modifiedArgument.ToString();
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// The path model is fixed at construction, so every expansion reflects its current
        /// project.
        /// </summary>
        IExternalToolApplicationPathModel ApplicationPathModel { get { return m_applicationPathModel; } }

        #endregion

        #region Private Fields

        private IExternalToolApplicationPathModel m_applicationPathModel;

        #endregion

    }
}
