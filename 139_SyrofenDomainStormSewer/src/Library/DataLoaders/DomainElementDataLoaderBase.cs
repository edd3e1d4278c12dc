/*
 * Specializes the element loader for one domain element type. That type is used for field
 * registration, validation and ID listing, and field reads are routed to the data manager's field
 * map under it. Subclasses register the fields they need in InitializeFields, which runs at the
 * end of the constructor, and then build elements by reading those fields.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
    public abstract class DomainElementDataLoaderBase<T> : ElementDataLoaderBase<T>
    {
        DomainElementType _DomElType;

        /// <summary>
        /// The type is stored before InitializeFields runs, so DomType is already valid inside it.
        /// InitializeFields runs before any derived constructor body, so it must not rely on state
        /// that body sets.
        /// </summary>
        public DomainElementDataLoaderBase(DomainElementType domType, LoaderReadMethod method, DataLoaderFactoryBase factory, bool cacheElements = true)
            : base(method, factory, cacheElements)
        {
            _DomElType = domType;
            InitializeFields();
        }

        #region Public Methods

        /// <summary>
        /// Lists every ID of the loader's type and gets each element through GetElement, so the
        /// element cache applies.
        /// </summary>
        public List<T> GetElements()
        {
            HmIDCollection IDs = Data.GetElementIds(_DomElType);

            return GetElements(IDs);
        }

        #endregion

        #region Protected Methods

        protected void AddFieldToDataMap(AlternativeType altType, DomainElementType domainElementType, UnitConversionManager.UnitIndex unit, String fieldLabel)
        {
            Data.AddFieldToDataMap(altType, domainElementType, unit, fieldLabel);
        }

        protected void AddFieldsToDataMap(AlternativeType altType, DomainElementType domType, params string[] fieldLabels)
        {
            Data.AddFieldsToDataMap(altType, domType, ReadMethod, fieldLabels);
        }

        protected void AddFieldsToDataMap(AlternativeType altType, DomainElementType domType, LoaderReadMethod method, params string[] fieldLabels)
        {
            Data.AddFieldsToDataMap(altType, domType, method, fieldLabels);
        }

        protected void AddResultFieldToDataMap(string fieldLabel, string resultRecord, string engine, DomainElementType domType, UnitConversionManager.UnitIndex workingUnit = default(UnitConversionManager.UnitIndex))
        {
            Data.AddResultFieldToDataMap(fieldLabel, resultRecord, engine, domType, workingUnit);
        }

        #endregion

        #region Protected Properties

        protected DomainElementType DomType
        {
            get
            {
                return _DomElType;
            }
        }

        protected override int ElementType
        {
            get
            {
                return (int)_DomElType;
            }
        }

        #endregion

        #region Data Retrieval


        /// <summary>
        /// Reads only from fields already registered for that type. An unregistered label throws
        /// KeyNotFoundException.
        /// </summary>
        protected virtual object GetFieldValue(int id, DomainElementType domType, string fieldLabel)
        {
            return Data.GetValue(domType, fieldLabel, id);
        }

        /// <summary>
        /// Validation runs after the read and its outcome is not returned. A failure only adds a
        /// notification, and the value is returned unchanged.
        /// </summary>
        protected object GetValidatedFieldValue(int id, DomainElementType domType, string fieldLabel, MessageKeys messageKey)
        {
            object value = GetFieldValue(id, domType, fieldLabel);

            Validate(messageKey, id, (int)domType, fieldLabel, value);

            return value;
        }

        protected override object GetFieldValue(string fieldLabel, int id)
        {
            return GetFieldValue(id, DomType, fieldLabel);
        }

        #endregion
    }
}
