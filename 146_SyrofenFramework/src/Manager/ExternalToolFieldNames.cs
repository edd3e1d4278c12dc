/*
 * Field names for an external tool entry; note that the command is stored under
 * CommandDisplayString, not Command.
 */
namespace Syrofen.Framework.Manager
{
    public struct ExternalToolFieldNames
    {
        public const string LabelField = "Label";
        public const string CommandField = "CommandDisplayString";
        public const string ArgumentsField = "Arguments";
        public const string InitialDirectoryField = "InitialDirectory";
    }
}
