/*
 * An ordered list of SparklineMinMax elements with three supported fields: Min, Max and a
 * symbology label field. The constructor stores the symbology definitions manager and calls Add()
 * once. The base class builds each element through NewElement and InitializeNewElement. FieldNamed
 * looks up one of the supported fields by name.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Forms
{
    public class SparklineDefinitionManager : OrderedElementListManagerBase
    {
        SymbologyDefinitionsManager m_symbologyDefinitionsManager;

        #region Constructors
        public SparklineDefinitionManager(int capacity, SymbologyDefinitionsManager symbologyDefinitionsManager)
            : base(capacity)
        {
            m_symbologyDefinitionsManager = symbologyDefinitionsManager;

            Add();
            
        }
        #endregion

        public int GetNewElementID()
        {
            return GetNextID(); 
        }

        /// <summary>
        /// The search is linear, stops at the first field whose Name matches exactly (ordinal,
        /// case-sensitive Equals), and returns null when nothing matches.
        /// </summary>
        public IField FieldNamed(string aname)
        {
            FieldCollection theFields = SupportedFields();
            for (int i = 0; i < theFields.Count; i++)
            {
                if (theFields[i].Name.Equals(aname))
                {
                    return theFields[i];
                }
            }
            return null;
        }

        #region Implementation of abstract methods

        protected override IElementListManagerElement NewElement()
        {
            // Every element created here gets ID 0.
            SparklineMinMax typicalRange =new SparklineMinMax(0, this);
            return typicalRange;
        }

        protected override void InitializeNewElement(int position)
        {
            IElementListManagerElement newElement = ElementAt(position);
            int newID = newElement.ID + 1;
            newElement.Label = "MinMax";
        }

        protected override void InitializeSupportedFields()
        {
            // Clearing first lets this run again without duplicating fields. The fields are added
            // in the order Min, Max, label.
            SupportedFields().Clear();
            SupportedFields().Add(new SparklineMinField(this));
            SupportedFields().Add(new SparklineMaxField(this));
            SupportedFields().Add(new ElementSymbologyLabelField(this));
        }

        #endregion

        protected SymbologyDefinitionsManager SymbologyDefinitionsManager
        {
            get { return m_symbologyDefinitionsManager; }
        }
    }
}
