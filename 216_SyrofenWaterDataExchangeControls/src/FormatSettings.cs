/*
 * FileFormat names the Default and TabDelimited layouts, and IFormatSettings exposes read-only
 * layout options for separator, comment column, indentation and AND in actions.
 */
namespace Syrofen.Water.DataExchange.Controls
{
    public enum FileFormat
    {
        Default,
        TabDelimited
    };

    public interface IFormatSettings
    {
        FileFormat FileFormat
        {
            get;
        }

        char TokenSeparator
        {
            get;
        }

        int CommentColumn
        {
            get;
        }

        int Indentation
        {
            get;
        }

        bool OmitANDInActions
        {
            get;
        }
    }
}
