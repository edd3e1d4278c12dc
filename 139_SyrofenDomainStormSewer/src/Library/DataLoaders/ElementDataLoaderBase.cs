/*
 * Builds typed element objects by ID, optionally caching one object per ID. It gives subclasses
 * helpers to read field values for the element being built and to validate them. GetElement stores
 * the ID in CurrentID before calling GetNewElementImpl, so the builder's Val calls read that
 * element's fields. Validation is handed to the factory's ValidationManager.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System;
using System.Collections.Generic;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders {

    public class ElementDataBase {
        public int ID {
            get;
            set;
        }
        public string Label {
            get;
            set;
        }
    }

    public abstract class ElementDataLoaderBase<T> {

        private DataLoaderFactoryBase _Factory;
        private LoaderReadMethod _ReadMethod;

        private DataManager _DataManager;

        /// <summary>
        /// Created on first use, and only filled when caching is on.
        /// </summary>
        private Dictionary<int, T> _ElementMap;

        private bool _CacheElements;

        protected abstract void InitializeFields();
        protected abstract T GetNewElementImpl();
        protected abstract int ElementType { get; }

        protected abstract object GetFieldValue(string fieldLabel, int id);



        public ElementDataLoaderBase(LoaderReadMethod method, DataLoaderFactoryBase factory, bool cacheElements = true) {
            _ReadMethod = method;
            _Factory = factory;
            _DataManager = factory.DataManager;

            _CacheElements = cacheElements;
        }

        /// <summary>
        /// With caching on, the first element built for an ID is returned on every later call for
        /// that ID. With caching off, a new element is built on each call.
        /// </summary>
        public T GetElement(int id) {
            this.CurrentID = id;
            if (!_CacheElements) {
                return GetNewElementImpl();
            }
            if (ElementMap.ContainsKey(CurrentID)) {
                return ElementMap[CurrentID];
            }
            T newEl = GetNewElementImpl();
            ElementMap.Add(id, newEl);
            return newEl;
        }

        /// <summary>
        /// Casts the stored object directly, so a boxed value must match TValueType exactly. For
        /// example, a boxed int read as double throws InvalidCastException.
        /// </summary>
        protected TValueType Val<TValueType>(string fieldName) {
            return (TValueType)GetFieldValue(fieldName, CurrentID);
        }

        protected object GetValidatedFieldValue(int elementID, string fieldLabel, MessageKeys messageKey) {
            var value = GetFieldValue(fieldLabel, elementID);

            Validate(messageKey, elementID, fieldLabel, value);
            return value;
        }

        /// <summary>
        /// Reports against this loader's own ElementType. The overload below lets callers name a
        /// different type.
        /// </summary>
        protected bool Validate(MessageKeys messageKey, int elementID, string fieldLabel, object val) {
            return this.Factory.ValidationManager.Validate(messageKey, elementID, this.ElementType, fieldLabel, val);
        }
        protected bool Validate(MessageKeys messageKey, int elementID, int elementType, string fieldLabel, object val) {
            return this.Factory.ValidationManager.Validate(messageKey, elementID, elementType, fieldLabel, val);
        }

        /// <summary>
        /// Keeps the order of the IDs. With caching on, an ID listed twice returns the same element
        /// object twice.
        /// </summary>
        public List<T> GetElements(HmIDCollection ids) {
            var elList = new List<T>(ids.Count);
            foreach (int id in ids) {
                elList.Add(GetElement(id));
            }
            return elList;
        }


        protected DataLoaderFactoryBase Factory {
            get {
                return _Factory;
            }
        }

        protected DataManager Data {
            get {
                return _DataManager;
            }
        }

        private Dictionary<int, T> ElementMap {
            get {
                if (_ElementMap == null) {
                    _ElementMap = new Dictionary<int, T>();
                }
                return _ElementMap;
            }
        }

        protected LoaderReadMethod ReadMethod {
            get { return _ReadMethod; }
        }


        /// <summary>
        /// Only GetElement sets it, and it keeps the last requested ID until the next call.
        /// </summary>
        protected int CurrentID {
            get;
            private set;
        }
    }
}
