/*
 * Field map for a reference field copied under its own name, keeping only ids found in a supplied
 * set. Ids outside the set are written as DBNull. A null source writes nothing.
 * SetValidControlStructureIDs must be called before SetValue sees a non-null value.
 */
using System;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    /// <summary>
    /// Alternator for conduit control structures with shared reference ids.
    /// </summary>
    public class ConduitControlStructureReferenceMap : DynamicAlternatorFieldMap
    {
        #region Private Fields

        /// <summary>
        /// Set only through SetValidControlStructureIDs; the set is kept by reference.
        /// </summary>
        Hashset _ValidConduitControlStructureIDs;
        #endregion

        #region Constructors: Public
        /// <summary>
        /// Constructor: Initializes a field map instance.
        /// </summary>
        public ConduitControlStructureReferenceMap(string field)
            : base(field, field)
        {
        }
        #endregion

        /// <summary>
        /// ValidConduitControlStructureIDs
        /// </summary>
        /// <param name="validIDs"></param>
        public void SetValidControlStructureIDs(Hashset validIDs)
        {
            _ValidConduitControlStructureIDs = validIDs;
        }


        protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
        {
            // A null source skips the write entirely, leaving the target as it was.
            if (sourceVal != null)
            {
                // Ids found in the set are copied through the base map; all other ids are written
                // as DBNull, which clears the reference.
                if (_ValidConduitControlStructureIDs.Contains(sourceVal))
                {
                    base.SetValue(sourceVal, fromElementID, toElementID, toField, altID);
                }
                else
                {
                    base.SetValue(DBNull.Value, fromElementID, toElementID, toField, altID);
                }
            }
        }
    }
}
