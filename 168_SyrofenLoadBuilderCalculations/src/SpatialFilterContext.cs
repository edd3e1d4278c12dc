/*
 * Groups the inputs of a spatial filter: a referenced layer and relation type, plus an optional
 * where clause, point value field names, ring index and ID check callback. Every constructor sets
 * the layer and relation type. RingIndex is -1 unless the ring constructor supplies it, and
 * IsValidID is null unless a delegate is passed. Members a constructor does not take stay null.
 * All members are public fields, so callers can still change any of them after construction.
 */
using System.Collections;
using System.Collections.Generic;



namespace Syrofen.LoadBuilder.Calculations
{
    public class SpatialFilterContext
    {
        public IDataLayer ReferencedLayer;
        public IList<string> ListRangeTreePointValueField;
        public SpatialFilterRelationType RelationType;
        /// <summary>
        /// Only the constructor that takes a ring index sets a value other than -1.
        /// </summary>
        public int RingIndex;
        public IsValidIDDelegate IsValidID;
        public string WhereClause;

        /// <summary>
        /// The where clause stays null here.
        /// </summary>
        public SpatialFilterContext(IDataLayer referencedLayer, SpatialFilterRelationType relationType,
            IList<string> listPointValueFields)
        {
            ReferencedLayer = referencedLayer;
            RelationType = relationType;
            ListRangeTreePointValueField = listPointValueFields;
           
            RingIndex = -1;
            IsValidID = null;
        }

        public SpatialFilterContext(IDataLayer referencedLayer, SpatialFilterRelationType relationType,
            string whereClause, IList<string> listPointValueFields)
        {
            ReferencedLayer = referencedLayer;
            RelationType = relationType;
            WhereClause = whereClause;
            ListRangeTreePointValueField = listPointValueFields;
           

            RingIndex = -1;
            IsValidID = null;
        }

        /// <summary>
        /// No point value field list is taken, so ListRangeTreePointValueField stays null.
        /// </summary>
        public SpatialFilterContext(IDataLayer referencedLayer, SpatialFilterRelationType relationType,
            string whereClause)
        {
            ReferencedLayer = referencedLayer;
            RelationType = relationType;
            WhereClause = whereClause;
            RingIndex = -1;
            IsValidID = null;
        }

        /// <summary>
        /// The only constructor that supplies an ID check callback; the where clause and field list
        /// stay null.
        /// </summary>
        public SpatialFilterContext(IDataLayer referencedLayer, SpatialFilterRelationType relationType, 
            IsValidIDDelegate isValidDelegate)
        {
            ReferencedLayer = referencedLayer;
            RelationType = relationType;
            RingIndex = -1;
            IsValidID = isValidDelegate;
        }

        public SpatialFilterContext(IDataLayer referencedLayer, SpatialFilterRelationType relationType)
        {
            ReferencedLayer = referencedLayer;
            RelationType = relationType;
            RingIndex = -1;
            IsValidID = null;
        }

        /// <summary>
        /// The only constructor that sets RingIndex; the where clause and field list stay null.
        /// </summary>
        public SpatialFilterContext(IDataLayer referencedLayer, int ringIndex, SpatialFilterRelationType relationType)
        {
            RingIndex = ringIndex;
            RelationType = relationType;
            ReferencedLayer = referencedLayer;
            IsValidID = null;
        }
    }
}
