/*
 * Builds an editable list of logical control rows from a support element manager. Each row shows
 * the label of one control. Load adds a row for each ID the manager reports, and Exclude then
 * removes rows whose IDs are in a given set. All rows share one description field, which is
 * fetched from the manager the first time it is needed. Label is the only column offered.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    public class LogicalControlSetElementManager : ObjectListManagerBase
    {

        private		ISupportElementManager	m_managerLogicalControls;
        private		IField					m_fieldExpandedDescription;
        private		FieldCollection			m_collectionFields;


        public LogicalControlSetElementManager(ISupportElementManager amanagerLogicalControls)
        {
            m_managerLogicalControls	= amanagerLogicalControls;
        }

        /// <summary>
        /// Rows are appended without clearing the existing ones first.
        /// </summary>
        public void Load()
        {

            HmIDCollection ids = LogicalControlsManager.ElementIDs();

            foreach (int intId in ids)
            {
                Add(new object[]{intId});
            }

        }

        public void Exclude(HmIDCollection aids)
        {
            // Matching row positions are collected before anything is deleted, so the positions
            // stay stable while the IDs are being checked.
            IList excludeElements = new ArrayList(Count);

            for (int i = 0; i < Count; i++)
            {
                int intId = ((LogicalControlSetElement)Elements()[i]).ElementId;

                if (aids.IndexOf(intId) > -1)
                    excludeElements.Add(i);
            }

            ((ArrayList)excludeElements).Sort();
            // Deletes from the highest position down so lower positions stay valid. For example,
            // with rows for IDs [5, 7, 9] and aids {5, 9}, position 2 is deleted first and then
            // position 0.
            for (int i = excludeElements.Count - 1; i > -1; i--)
                Delete((int)excludeElements[i]);
        }

        #region IObjectListManager Members

        public override Type ElementType
        {
            get
            {
                return typeof(LogicalControlSetElement);
            }
        }

        /// <summary>
        /// Built on first request and reused afterwards.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            if (FieldCollection == null)
                InitializeFields();

            return FieldCollection;
        }

        #endregion

        #region ObjectListManagerBase Members

        protected override object NewElement(object[] aarrayArgs)
        {
            // aarrayArgs[0] must be a boxed int element ID, as Load passes; every row receives the
            // same cached description field.
            return new LogicalControlSetElement((int)aarrayArgs[0], DescriptionField);
        }

        protected override void SetDefaultValues(int aiPosition)
        {

        }

        #endregion


        private void InitializeFields()
        {
            // Capacity is 1 because Label is the only column.
            m_collectionFields			= new FieldCollection(1);
            FieldCollection.Add(new ObjectListAttributeModel(NewLabelAttributeDefinition(), this, "Label"));
        }

        private IAttributeDefinition NewLabelAttributeDefinition()
        {
            // Defines Label as a string field, with "<General>" as its format and category and
            // "LC01" as its default value.
            return new DisconnectedAttributeDefinition(
                "Label", typeof(string),
                "<General>", Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "LabelField", "<General>",
                null, "LC01");
        }

        private ISupportElementManager LogicalControlsManager
        {
            get
            {
                return m_managerLogicalControls;
            }
        }

        private IField DescriptionField
        {
            get
            {
                // Looked up once from the manager, by name, and cached for every row created
                // afterwards.
                if (m_fieldExpandedDescription == null)
                    m_fieldExpandedDescription = LogicalControlsManager.SupportElementField("IdahoControl_ExpandedDescription");

                return m_fieldExpandedDescription;
            }
        }

        private FieldCollection FieldCollection
        {
            get
            {
                return m_collectionFields;
            }
        }
    }
}
