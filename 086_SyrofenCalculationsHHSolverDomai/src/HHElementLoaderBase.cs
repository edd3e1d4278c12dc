/*
 * Base for loaders that read one element on demand, cache it, and turn collected fatal messages
 * into an exception. ReadData calls the subclass's ReadDataImpl until a non-null element is
 * cached, then returns the cached Element. Validate sets IsValidating around ValidateImpl, which
 * stops ReadData from caching and makes CheckFatalErrors return without throwing. When
 * CacheElement finds fatal messages, it throws EngineFatalErrorException with the fatal messages
 * first and then the warnings.
 */
using System.Collections.Generic;
using Syrofen.Calculations.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain
{
    public abstract class HHElementLoaderBase: HHElementBase, IHHDataLoader
    {
        /// <summary>
        /// The empty loader behind NULL returns no headers and NULLELEMENT; its validation only
        /// reads, passing isComputing as the single argument.
        /// </summary>
        private class NullHHElementLoader : HHElementLoaderBase
        {
            #region CTORS
            public NullHHElementLoader() : this(0, 0) { }

            public NullHHElementLoader(int ownerId, int id)
                : base(DataType.FRMNONE, ownerId, id)
            {
            }
            #endregion
            #region METHODS
            public override IList<IDataHeader> ReadHeaders(params object [] args)
            {
                return new List<IDataHeader>();
            }

            protected override IHHElement ReadDataImpl(params object [] args)
            {
                return NULLELEMENT;
            }

            protected override void ValidateImpl(bool isComputing)
            {
                this.ReadDataImpl(isComputing);
            }
            #endregion
        }

        #region CTORS
        public HHElementLoaderBase(DataType fType, int ownerId, int id)
            : base(fType, ownerId, id)
        {
            FatalErrorMessages = new List<IUserNotification>();
            WarningMessages = new List<IUserNotification>();
        }
        #endregion
        #region PROPERTIES
        public bool HasData { get; private set; }
        public IHHElement Element { get; private set; }
        public IList<IUserNotification> FatalErrorMessages { get; private set; }
        public IList<IUserNotification> WarningMessages { get; private set; }
        protected bool IsValidating { get; set; }
        /// <summary>
        /// Null object!
        /// </summary>
        public static IHHDataLoader NULL
        {
            get
            {
                // A new instance on every access, so two reads of NULL are different objects with
                // no shared cache.
                return new NullHHElementLoader();
            }
        }
        #endregion
        #region METHODS
        public IHHElement ReadData(params object [] args)
        {
            IHHElement element = Element;

            // A null result leaves HasData false, so the next call reads again; during validation
            // the element is returned but not stored.
            if (!HasData)
            {
                element = this.ReadDataImpl(args);

                if (!IsValidating)
                    this.CacheElement(element);
            }

            return element;
        }

        public abstract IList<IDataHeader> ReadHeaders(params object [] args);

        public void Validate(bool isComputing)
        {
            // Reset in finally, so an exception from ValidateImpl cannot leave later ReadData
            // calls uncached.
            this.IsValidating = true;
            try
            {
                this.ValidateImpl(isComputing);
                this.CheckFatalErrors();
            }
            finally
            {
                this.IsValidating = false;
            }
        }
        #endregion
        #region IMPLEMENTATION
        protected void CacheElement(IHHElement element)
        {
            this.SetElement(element);
            // The element is stored before the fatal check, so it stays in Element even when the
            // check throws.
            this.HasData = element != null;
            this.CheckFatalErrors();
        }

        protected abstract IHHElement ReadDataImpl(params object [] args);
        protected abstract void ValidateImpl(bool isComputing);

        protected void SetElement(IHHElement element)
        {
            this.Element = element;
        }

        protected void CheckFatalErrors()
        {
            if (this.IsValidating) return;

            if (FatalErrorMessages.Count > 0)
            {
                // Neither list is cleared here, so a later check throws again with the same
                // messages.
                List<IUserNotification> notifications =
                    new List<IUserNotification>(FatalErrorMessages);
                notifications.AddRange(WarningMessages);

                throw new EngineFatalErrorException(notifications.ToArray());
            }
        }
        #endregion
    }
}
