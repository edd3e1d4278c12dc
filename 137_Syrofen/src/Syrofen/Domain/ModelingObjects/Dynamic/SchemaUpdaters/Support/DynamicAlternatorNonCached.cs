/*
 * Alternator variant that copies values straight from a second source data set instead of caching
 * them. GetData only records the source element type, which GetAlternativeFields later needs to
 * resolve source fields, so GetData must be called before SetData. SetData keeps the maps whose
 * labels exist in both alternative types. For each element pair, each source alternative and each
 * kept field, it reads the local source value and writes it at once through SetSingleValue. The
 * base overload that takes an alternative dictionary calls the virtual SetData, so id translation
 * also applies here.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using System.Collections.Generic;
using System;


namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
    public class DynamicAlternatorNonCached : DynamicAlternator
    {
        /// <summary>
        /// Data set the values are read from; the inherited DataSet is the one written to.
        /// </summary>
        IDomainDataSet _SourceDataSet;

        public DynamicAlternatorNonCached(IDomainDataSet dataSet, int fromAlternativeType, int toAlternativeType,
            IProgressIndicator progressIndicator, string progressString, IDomainDataSet sourceDataSet)
            :base(dataSet, fromAlternativeType, toAlternativeType, progressIndicator, progressString)
        {
            _SourceDataSet = sourceDataSet;
        }

        int _FromType;
        /// <summary>
        /// Maps whose labels exist on both sides, kept in the same order as the two field lists and
        /// rebuilt on every SetData.
        /// </summary>
        List<DynamicAlternatorFieldMap> _MatchedMaps = new List<DynamicAlternatorFieldMap>();
        public override void GetData(int fromType, HmIDCollection fromIds)
        {
            _FromType = fromType;
        }


        public override void SetData(HmIDCollection fromIds, int toType, HmIDCollection toIds)
        {
            StartCodeTimer();

            List<IAlternativeField> altFields;
            List<IAlternativeField> sourceFields;
            GetAlternativeFields(toType, this.ToAlternativeType, this.FromAlternativeType, out sourceFields, out altFields);
            int altFieldsCount = altFields.Count;

            this.AddTask("Label", fromIds.Count);

            // Alternative ids come from the source data set. The map's alternative dictionary, if
            // one was set, turns them into target ids; otherwise the same ids are used on the
            // target.
            HmIDCollection sourceAlternativeIds = _SourceDataSet.AlternativeManager(FromAlternativeType).ElementIDs();
            for (int cacheCounter = 0; cacheCounter < fromIds.Count; cacheCounter++)
            {
                int fromId = fromIds[cacheCounter];

                int toId = toIds[cacheCounter];

                this.UpdateTask();

                for (int altCounter = 0; altCounter < sourceAlternativeIds.Count; altCounter++)
                {
                    int altID = sourceAlternativeIds[altCounter];

                    for (int fieldCounter = 0; fieldCounter < altFieldsCount; fieldCounter++)
                    {
                        // The matched maps are indexed in step with the field lists.
                        DynamicAlternatorFieldMap map = _MatchedMaps[fieldCounter];

                        IAlternativeField sourceField = sourceFields[fieldCounter];
                        IAlternativeField field = altFields[fieldCounter];

                        // The source field object is shared across alternatives, so the active
                        // alternative is switched before the locality check and the read.
                        sourceField.ActiveAlternativeID = altID;

                        CheckField(sourceField);

                        if (IsLocal(sourceField, fromId))
                        {
                            object val = sourceField.GetValue(fromId);

                            UnitConversionManager.UnitIndex unitIndex = 0;

                            if (sourceField is IUnitizedField)
                            {
                                unitIndex = ((IUnitizedField)sourceField).WorkingUnitIndex;
                            }

                            map.SetSingleValue(fromId, toId, toType, field,  altID, val, unitIndex);
                        }
                    }
                }
            }

            EndTask();

            LogCodeTimer("Setting " + this.FromAlternativeType);
        }


        /// <summary>
        /// Any exception from the record lookup counts as local, so the value is still read and
        /// copied.
        /// </summary>
        private bool IsLocal(IAlternativeField field, int domID)
        {
            //hack for free standing fields
            bool isLocal = true;

            try
            {
                isLocal = field.AlternativeRecord().IsLocal(domID);
            }
            catch
            {
                isLocal = true;
            }

            return isLocal;
        }


        /// <summary>
        /// This returns the fields for both the source dataset and the destination dataset in the same index order
        /// </summary>
        /// <param name="elementType"></param>
        /// <param name="altTypeID"></param>
        /// <param name="sourceAltTypeID"></param>
        /// <param name="sourceFields"></param>
        /// <param name="fields"></param>
        protected void GetAlternativeFields(int elementType, int altTypeID, int sourceAltTypeID, 
            out List<IAlternativeField> sourceFields, out List<IAlternativeField> fields)
        {
            // Unlike the base version, a map missing on either side is left out rather than given
            // a null entry. SetFields switches each kept map to read live from its source field.
            IAlternativeType altTypeObj = this.DataSet.DomainDataSetType().AlternativeType(altTypeID);
            IAlternativeType sourceAltTypeObj = this._SourceDataSet.DomainDataSetType().AlternativeType(sourceAltTypeID);
            
            sourceFields = new List<IAlternativeField>();
            fields = new List<IAlternativeField>();
            _MatchedMaps = new List<DynamicAlternatorFieldMap>();

            //get the field for each lable needed for the type
            for (int i = 0; i < this.MapCount; i++)
            {
                DynamicAlternatorFieldMap map = this.FieldMaps[i];

                if (altTypeObj.FieldTypeExists(map.Field) && sourceAltTypeObj.FieldTypeExists(map.SourceField))
                {
                    IAlternativeField f = (IAlternativeField)DataSet.FieldManager.AlternativeField(map.Field, altTypeID, elementType, 0);
                    IAlternativeField sf = (IAlternativeField)_SourceDataSet.FieldManager.AlternativeField(map.SourceField, sourceAltTypeID, _FromType, 0);
                
                    map.SetFields(sf, f);
                    fields.Add(f);
                    sourceFields.Add(sf);
                    _MatchedMaps.Add(map);
                }
            }
        }

        

    }
}
