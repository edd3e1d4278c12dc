/*
 * Base for loaders of support elements. A subclass names its SupportElementType and the field
 * labels it needs. The base fetches those fields from the data set into a map keyed by label
 * during construction, and reads every value through that map.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
    public abstract class SupportElementDataLoaderBase<T> : ElementDataLoaderBase<T>
    {
        IDictionary<String, IField> _FieldMap;
        protected abstract SupportElementType SupportType               { get; }
        protected abstract string[] FieldsToInitialize                  { get; }

        public SupportElementDataLoaderBase(LoaderReadMethod method, DataLoaderFactoryBase factory)
            : base(method, factory, true)
        {
            // This runs inside the base constructor, so overrides of SupportType and
            // FieldsToInitialize must not depend on the subclass constructor having already run.
            InitializeFields();
        }


        protected override int ElementType 
        { 
            get 
            { 
                return (int)SupportType; 
            } 
        }

        /// <summary>
        /// Only labels listed in FieldsToInitialize are in the map, and the dictionary indexer
        /// throws for any other label.
        /// </summary>
        protected override object GetFieldValue(string fieldLabel, int id)
        {
            return _FieldMap[fieldLabel].GetValue(id);
        }

        protected override void InitializeFields()
        {
            _FieldMap = Data.GetSupportElementFields(SupportType, FieldsToInitialize);
        }
    }

}
