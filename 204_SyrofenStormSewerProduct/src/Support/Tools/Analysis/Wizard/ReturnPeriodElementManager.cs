/*
 * Holds the return periods offered for selection, one ReturnPeriodElement per column of an IDF
 * collection, with ReturnPeriod and Use as its fields. Load empties the list, adds a row for each
 * column and then raises ManagerReloaded so listeners can refresh. ReturnEvent is stored on each
 * element but is not exposed as a field here.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Library;
using UnitsSupport = Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard
{
    public class ReturnPeriodElementManager : ObjectListManagerBase
    {
        #region Constructors

        public ReturnPeriodElementManager()
        {
            InitializeFields();

	        // Starts true; nothing in this class resets it.
	        SettingsChanged = true;
        }

        #endregion Constructors

        #region Public Methods

        public void Load(IIDFCollectionFieldListManager idfCollection)
        {
            // Clear out the Return Periods collection
            while (Count > 0)
            {
                // Removing index 0 until Count reaches 0 empties the list whatever its size.
                Delete(0);
            }

            LoadReturnPeriods(idfCollection);

            OnManagerReloaded();
        }

	    public override FieldCollection SupportedFields()
	    {
		    return Fields;
	    }

	    #endregion Public Methods

        public IField Field(string name)
        {
            // Throws KeyNotFoundException for any name other than ReturnPeriod or Use.
            return FieldMap[name];
        }

	    #region Public Properties

        public override Type ElementType { get { return typeof(ReturnPeriodElement); } }
        public bool SettingsChanged { get; set; }
        #endregion Public Properties

        #region Protected Methods

        protected override object NewElement(object[] aarrayArgs)
        {
            return new ReturnPeriodElement();
        }

        protected override void SetDefaultValues(int aiPosition) { }

        #endregion Protected Methods

        #region Private Methods
        /// <summary>
        /// Private, so only Load raises ManagerReloaded; nothing happens when no handler is
        /// attached.
        /// </summary>
        void OnManagerReloaded()
        {
            if (ManagerReloaded != null)
            {
                ManagerReloaded();
            }
        }
        private void InitializeFields()
        {
            if (Fields == null)
            {
                Fields = new FieldCollection();

                FieldMap = new System.Collections.Generic.Dictionary<string, IField>(1);

                IAttributeDefinition newAD = new DisconnectedAttributeDefinition("ReturnPeriod", typeof(string), string.Empty, UnitsSupport.Unit.None, ChoiceValidaterFactory.Current.None(), "ScenarioCreator_ReturnPeriod", string.Empty, string.Empty, string.Empty);
                IField newField = new UnitizedObjectListAttributeModel(newAD, this, "ReturnPeriod");
                Fields.Add(newField);
                FieldMap.Add(newField.Name, newField);

                newAD = new DisconnectedAttributeDefinition("Use", typeof(bool), string.Empty, UnitsSupport.Unit.None, ChoiceValidaterFactory.Current.None(), "ScenarioCreator_Use", string.Empty, string.Empty, false);
                newField = new ObjectListAttributeModel(newAD, this, "Use");
                Fields.Add(newField);
                FieldMap.Add(newField.Name, newField);
            }
        }

        private void LoadReturnPeriods(IIDFCollectionFieldListManager idfCollection)
        {
            // Rows come from the collection's columns, not its rows, with each column standing for
            // one return period.
            FieldCollection fields = idfCollection.Columns();

            for (int i = 0; i < fields.Count; i++)
            {
                ReturnPeriodElement newElement = (ReturnPeriodElement)Add(new object[0]);

                // Each column must be an IIDFUnitizedCollectionField, because the result of the as
                // cast is used without a null check. Its Label becomes ReturnPeriod and its
                // ReturnEvent is copied across unchanged.
                IIDFUnitizedCollectionField idfField = fields[i] as IIDFUnitizedCollectionField;
                newElement.ReturnPeriod = idfField.Label; 
                newElement.ReturnEvent = idfField.ReturnEvent;
            }
        }
        #endregion Private Methods

        #region Private Properties
        private FieldCollection Fields { get; set; }
        private IDictionary<string, IField> FieldMap { get; set; }
        public event ManagerReloadedDelegate ManagerReloaded;
        #endregion Private Properties
    }
}
