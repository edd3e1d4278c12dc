// Stand-in for Bentley.Internal.MicroStation.Environment (CAD host, not rebuilt): the host's
// configuration variables are the process's environment variables.
namespace Bentley.Internal.MicroStation
{
    public static class Environment
    {
        /// <summary>Whether the variable is defined (set in the process environment).</summary>
        public static bool IsVariableDefined(string name)
        {
            return System.Environment.GetEnvironmentVariable(name) != null;
        }

        /// <summary>The variable's value, or an empty string when it is not defined.</summary>
        public static string ExpandVariable(string name)
        {
            return System.Environment.GetEnvironmentVariable(name) ?? string.Empty;
        }
    }
}
