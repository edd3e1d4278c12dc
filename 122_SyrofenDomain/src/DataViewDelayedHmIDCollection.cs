using System.Data;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
    /// <summary>
    /// The ids of the rows of a data view, in the view's sort order, read from one column (the
    /// first unless another is named).
    /// </summary>
    public class DataViewDelayedHmIDCollection : HmIDCollection, IHmIDDelayedCollection
    {
        public DataViewDelayedHmIDCollection(DataView dataView)
            : this(dataView, 0)
        {
        }

        public DataViewDelayedHmIDCollection(DataView dataView, int columnIndex)
            : base(dataView.Count)
        {
            for (int i = 0; i < dataView.Count; i++)
                Add(System.Convert.ToInt32(dataView[i][columnIndex], System.Globalization.CultureInfo.InvariantCulture));
        }

        #region IHmIDDelayedCollection Members

        public void Dispose()
        {
        }

        #endregion
    }
}
