/*
 * Abstract base for solver elements, carrying a form type, an owner id, an id and a label. It uses
 * a disposable pattern that subclasses extend by overriding Dispose(bool), and it offers a factory
 * property that builds a placeholder element.
 */
using System;

namespace Syrofen.Calculations.HHSolver.Domain
{
    public abstract class HHElementBase : IHHElement
    {
        /// <summary>
        /// One id serves as both owner id and id, and the form type falls to FRMNONE through the
        /// next constructor.
        /// </summary>
        public HHElementBase(int id) : this(id, id) { }

        public HHElementBase(int ownerId, int id) : this(DataType.FRMNONE, ownerId, id) { }

        public HHElementBase(DataType fType, int ownerId, int id)
        {
            FormType = fType;
            SetOwnerId(ownerId);
            SetId(id);

            this.Label = string.Empty;
        }

        public void Dispose()
        {
            // The public method always passes true, so subclasses put their cleanup in the
            // Dispose(bool) override.
            GC.SuppressFinalize(this);

            //Dispose of managed and unmanaged resources
            Dispose(true);
        }

        public void SetFormType(DataType fType)
        {
            this.FormType = fType;
        }

        public void SetOwnerId(int ownerId)
        {
            OwnerID = ownerId;
        }

        public void SetId(int id)
        {
            ID = id;
        }

        public DataType FormType { get; protected set; }

        public int OwnerID { get; private set; }

        public int ID { get; private set; }

        public virtual string Label { get; set; }

        /// <summary>
        /// Each access builds a new NullHHElement with owner id 0, id 0 and label NULL, so two
        /// reads never return the same instance.
        /// </summary>
        public static IHHElement NULLELEMENT { get { return new NullHHElement(); } }

        protected virtual void Dispose(bool disposing)
        {
            //Currently no implementation required
        }

        private class NullHHElement : HHElementBase
        {
            public NullHHElement() : base(0) { Label = "NULL"; } //NOREF
        }
    }
}
