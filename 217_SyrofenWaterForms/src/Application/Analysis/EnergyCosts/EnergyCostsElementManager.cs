/*
 * Keeps an in-memory list of EnergyCostsElement rows and exposes it through the framework's list,
 * object-list and disconnected-manager interfaces. The base class stores the rows and calls
 * NewElement and InitializeNewElement when rows are added. An Add through the disconnected
 * interface returns the new row so the caller can fill in its scenario data. Field lookups use a
 * collection built on first use that describes a single ScenarioId column.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;


namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
    public class EnergyCostsElementManager : Syrofen.Framework.Manager.ElementListManagerBase, Syrofen.Framework.Manager.IObjectListManager, Syrofen.Framework.Manager.IDisconnectedElementManager, IListManager
	{
		#region Fields

        /// <summary>
        /// Maps a field name to its index in m_SupportedFields and is filled by
        /// InitializeSupportedFields.
        /// </summary>
        private IDictionary m_hashtableFields = new Hashtable(11);
        private FieldCollection m_SupportedFields;

		#endregion

		#region Methods

		public EnergyCostsElementManager(int capacity)
            : base(capacity)
		{
        }


        /// <summary>
        /// Builds the field collection on the first call, then resolves the name through the index
        /// map. Any name other than "ScenarioId" is not registered and yields null.
        /// </summary>
        public Syrofen.Support.Support.IField Field(string astringName)
        {
            if (m_SupportedFields == null)
            { this.InitializeSupportedFields(); }

            if (this.Fields.Contains(astringName))
            {
                return m_SupportedFields[(int)this.Fields[astringName]];
            }
            else { return null; }
        }


        System.Collections.IList Syrofen.Framework.Manager.IObjectListManager.Elements()
        {
            return base.Elements();
        }


        public int Commit() { return 0; }


        public Type ElementType
        {
            get
            {
                return typeof(EnergyCostsElement);
            }
        }


        #region IDisconnectedElementManager Members

        /// <summary>
        /// The argument array is not read. A blank row is added through the base Add, which returns
        /// its position, and the element at that position is cast back and returned.
        /// </summary>
        object Syrofen.Framework.Manager.IDisconnectedElementManager.Add(object[] aarrayArgs)
        {
            int intIndex = this.Add();
            EnergyCostsElement curElement = (EnergyCostsElement)(this.ElementAt(intIndex));
            
            return curElement;
        }

        #endregion

        #endregion


        #region ElementCollectionBase Members

        protected override void InitializeNewElement(int position)
        {
        }


        protected override Syrofen.Framework.Manager.IElementListManagerElement NewElement()
        {
            return new EnergyCostsElement();
        }


        protected override void InitializeSupportedFields()
        {
            m_SupportedFields = new FieldCollection();

            // The index stored under "ScenarioId" must match this entry's position in
            // m_SupportedFields, so Field("ScenarioId") returns element 0. Adding a field means
            // keeping both collections in step.
            m_SupportedFields.Add(new ObjectAttributeModel(NewScenarioIdAttribute(), this, "ScenarioId"));
            this.Fields["ScenarioId"] = 0;
        }

        #endregion


        #region Common PropertyEngine support members.




        private IAttributeDefinition NewScenarioIdAttribute()
        {
            return new DisconnectedAttributeDefinition(
                "ScenarioId",
                typeof(int),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "ScenarioId",
                TextManager.Current["GeneralCategory"],
                null,
                -1);
        }
       

        private IDictionary Fields
        {
            get { return m_hashtableFields; }
        }


        #endregion
    }
}
