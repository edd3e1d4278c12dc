/*
 * A generic list that also carries element identity (form type, owner id, id and label), so a
 * collection of points can stand where an element is expected. Every constructor sets form type
 * FRMNONE and an empty label. They differ only in list capacity or initial contents and in the ids
 * they set.
 */
using System;
using System.Collections.Generic;

using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
    public class Series<T> : List<T>, ISeries<T>
    {
        #region Construction

        public Series()
        {
            FormType = DataType.FRMNONE;
            OwnerID = 0;
            ID = 0;
            Label = string.Empty;
        }

        public Series(int ownerId, int id)
        {
            FormType = DataType.FRMNONE;
            OwnerID = ownerId;
            ID = id;
            Label = string.Empty;
        }

        public Series(int capacity, int ownerId, int id) : base(capacity)
        {
            FormType = DataType.FRMNONE;
            OwnerID = ownerId;
            ID = id;
            Label = string.Empty;
        }

        /// <summary>
        /// Items from collection are copied into the list, while the ids come from the arguments
        /// rather than from the source.
        /// </summary>
        public Series(IEnumerable<T> collection, int ownerId, int id) : base(collection)
        {
            FormType = DataType.FRMNONE;
            OwnerID = ownerId;
            ID = id;
            Label = string.Empty;
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Virtual so that derived series can drop cached data; the base holds nothing to release.
        /// </summary>
        public virtual void Dispose()
        {
            //No-op
        }

        #endregion

        #region ISeries<T> implementation

        public void SetOwnerID(int id)
        {
            OwnerID = id;
        }

        public void SetID(int id)
        {
            ID = id;
        }

        #region IEditLabeled implementation

        public string Label { get; set; }

        #endregion

        #region IHHElement implementation

        /// <summary>
        /// No method sets this, so every series keeps FRMNONE.
        /// </summary>
        public DataType FormType { get; private set; }

        public int OwnerID { get; private set; }

        public int ID { get; private set; }

        #endregion

        #endregion
    }
}
