/*
 * Stores unaccounted-for demand entries, each pairing a selection set ID with a demand value, in a
 * list manager that exposes both as typed fields. The manager builds its two field descriptions
 * once, on construction. It keeps them both in an ordered collection and in a name-keyed table
 * that Field reads. New elements are built from an argument array: the first item wraps the
 * selection set ID and the second is the demand.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.LoadBuilder.Support;

namespace Syrofen.LoadBuilder.Domain
{
    /// <summary>
    /// Plain value pair held as an element by the manager below.
    /// </summary>
    public class UnaccountedForDemand
    {
        #region Constructors

        public UnaccountedForDemand(int selectionSetID, double demand)
        {
            m_selectionSetID = selectionSetID;
            m_demand = demand;
        }

        #endregion Constructors

        #region Public Properties

        public int SelectionSetID
        {
            get { return m_selectionSetID; }
            set { m_selectionSetID = value; }
        }

        public double Demand
        {
            get { return m_demand; }
            set { m_demand = value; }
        }

        #endregion Public Properties

        #region Private Variables

        private int m_selectionSetID;
        private double m_demand;

        #endregion Private Variables
    }

    [DataElementTypeAttribute(DataElementTypes.UnaccountedForDemand)]
    public class UnaccountedForDemandsManager : ObjectListManagerBase
    {
        /// <summary>
        /// Calling SupportedFields here fills the field tables up front, so Field finds both names
        /// without anyone calling SupportedFields first.
        /// </summary>
        public UnaccountedForDemandsManager()
        {
            this.SupportedFields();
        }

        public override FieldCollection SupportedFields()
        {
            // The count guard builds the fields only on the first call; later calls return the
            // same collection.
            if (FieldCollection.Count == 0)
            {
                DisconnectedAttributeDefinition attributeDefinition =
                    new DisconnectedAttributeDefinition(LoadBuilderFieldNames.UnaccountedForDemand_SelectionSetID,
                    typeof(int), null, Unit.None, null, LoadBuilderFieldNames.UnaccountedForDemand_SelectionSetID,
                    null, null, string.Empty);

                IField fieldSelectionSetID = new Syrofen.Framework.Manager.ObjectListAttributeModel(
                    attributeDefinition, this, "SelectionSetID");
                this.FieldCollection.Add(fieldSelectionSetID);
                this.Fields.Add(fieldSelectionSetID.Name, fieldSelectionSetID);

                // The demand field is a double with a GPM unit and a positive range validator.
                attributeDefinition = new DisconnectedAttributeDefinition(LoadBuilderFieldNames.UnaccountedForDemand_Demand,
                    typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Number), Unit.GPM,
                    NumericRangeValidater.Positive(), LoadBuilderFieldNames.UnaccountedForDemand_Demand, null, null, 0.0);

                IField fieldDemand = new Syrofen.Framework.Manager.ObjectListAttributeModel(
                    attributeDefinition, this, "Demand");
                this.FieldCollection.Add(fieldDemand);
                this.Fields.Add(fieldDemand.Name, fieldDemand);
            }

            return FieldCollection;

        }

        /// <summary>
        /// Returns null for any name other than the two fields added by SupportedFields.
        /// </summary>
        public IField Field(string astringName)
        {
            if (Fields.Contains(astringName))
            {
                return (IField)Fields[astringName];
            }
            return null;
        }

        public void Clear()
        {
            Elements().Clear();
        }

        public override Type ElementType
        {
            get { return typeof(UnaccountedForDemand); }
        }

        protected override object NewElement(object[] aarrayArgs)
        {
            // The first argument must be a DictionaryEntryEx whose Value is an int, and the second
            // must be a boxed double; any other types make these casts throw.
            return new UnaccountedForDemand((int)((DictionaryEntryEx)aarrayArgs[0]).Value, (double)aarrayArgs[1]);
        }

        protected override void SetDefaultValues(int aiPosition)
        {
        }

        #region Private Variables

        private System.Collections.IDictionary Fields
        {
            get { return m_hashtableFields; }
        }
        private FieldCollection FieldCollection
        {
            get { return m_collectionFields; }
        }

        /// <summary>
        /// Capacity two matches the two fields that SupportedFields adds.
        /// </summary>
        private System.Collections.IDictionary m_hashtableFields = new System.Collections.Hashtable(2);
        private FieldCollection m_collectionFields = new FieldCollection(2);

        #endregion Private Variables
    }
}
