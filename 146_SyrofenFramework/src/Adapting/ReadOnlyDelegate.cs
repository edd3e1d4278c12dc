/*
 * Declares callback types for table editing: a read-only test per field and ID or position, a
 * validation returning a string, a notice taking a message, selection edits, and setup of new and
 * copied elements by ID.
 */
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
    public delegate bool ReadOnlyDelegate(IFieldDefinition aifd, int aintIdOrPosition);
    public delegate string ValidateDelegate(int position, object aobject);
    public delegate void ValidatedDelegate(string message);
    public delegate void SelectionEditedEventHandler(object aobject, SelectionEditedEventArgs e);
    public delegate void InitializeNewElementDelegate(int id);
    public delegate void InitializeCopiedElementDelegate(int id);
}
