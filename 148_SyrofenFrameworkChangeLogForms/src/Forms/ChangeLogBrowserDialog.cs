/*
 * Declares two delegate signatures: string to int, and parameterless returning string.
 */
namespace Syrofen.Framework.ChangeLog.Forms.Forms
{
    public delegate int ApplyFilterDelegate(string filter);
    public delegate string GetCustomWhereClauseDelegate();
}
