/*
 * Gives read-only access to a record's fields, with both indexers and both GetField overloads
 * offering lookup by position or by name.
 */
namespace Syrofen.Support.Cad
{
    public interface ICADFieldCollection
    {
        #region Properties

        int Count
        {
            get;
        }

        ICADField this[int index]
        {
            get;
        }

        ICADField this[string name]
        {
            get;
        }
        #endregion

        #region  Methods

        ICADField GetField(int index);

        ICADField GetField(string name);


        #endregion


    }

}
