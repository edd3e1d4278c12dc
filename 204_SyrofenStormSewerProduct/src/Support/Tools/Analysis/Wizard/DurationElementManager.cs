/*
 * Holds the storm durations offered for selection, one DurationElement per row of an IDF
 * collection, with a Duration field in minutes and a Use flag. Load empties the list, refills it
 * from the collection's IDFCurve_IDFTime column and then raises ManagerReloaded so listeners can
 * refresh. The NumericPresentationManager given to the constructor is where the three-decimal
 * formatter is looked up while loading.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using UnitsSupport = Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard
{
    public class DurationElementManager : ObjectListManagerBase
    {
        #region Constructors

        public DurationElementManager(NumericPresentationManager npm)
        {
            InitializeFields();
            NumericPresentationManager = npm;

            // Starts true; nothing in this class resets it.
            SettingsChanged = true;
        }

        #endregion Constructors

        #region Public Methods

        public void Load(IIDFCollectionFieldListManager idfCollection)
        {
            // Clear out the Durations collection
            while (Count > 0)
            {
                // Removing index 0 until Count reaches 0 empties the list whatever its size.
                Delete(0);
            }

            LoadDurations(idfCollection);

            OnManagerReloaded();
        }

	    public override FieldCollection SupportedFields()
	    {
		    return Fields;
	    }

        public IField Field(string name)
        {
            // Throws KeyNotFoundException for any name other than Duration or Use.
            return FieldMap[name];
        }

        /// <summary>
        /// Raises ManagerReloaded only when a handler is attached; Load calls it after the rows are
        /// rebuilt.
        /// </summary>
        public void OnManagerReloaded()
        {
            if (ManagerReloaded != null)
            {
                ManagerReloaded();
            }
        }

        #endregion Public Methods

        #region Public Properties

        public override Type ElementType { get { return typeof(DurationElement); } }
        public bool SettingsChanged { get; set; }
        #endregion Public Properties

        #region Protected Methods

        protected override object NewElement(object[] aarrayArgs)
        {
            return new DurationElement();
        }

        protected override void SetDefaultValues(int aiPosition) { }

        #endregion Protected Methods

        #region Private Methods

        private void InitializeFields()
        {
            if (Fields == null)
            {
                Fields = new FieldCollection();

                FieldMap = new System.Collections.Generic.Dictionary<string, IField>();

                IAttributeDefinition newAD = new DisconnectedAttributeDefinition("Duration", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RawThreeDecimals), UnitsSupport.Unit.Minutes, ChoiceValidaterFactory.Current.None(), "ScenarioCreator_Duration", string.Empty, string.Empty, 0d);
                IField newField = new UnitizedObjectListAttributeModel(newAD, this, "Duration");
                Fields.Add(newField);
                FieldMap.Add(newField.Name, newField);

                newAD = new DisconnectedAttributeDefinition("Use", typeof(bool), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ScenarioCreator_Use", string.Empty, string.Empty, false);
                newField = new ObjectListAttributeModel(newAD, this, "Use");
                Fields.Add(newField);
                FieldMap.Add(newField.Name, newField);
            }
        }

        private void LoadDurations(IIDFCollectionFieldListManager idfCollection)
        {
            IUnitizedField durationsField = idfCollection.Field("IDFCurve_IDFTime") as IUnitizedField;
            // With the working unit set to minutes, GetDoubleValue returns minutes, matching the
            // Duration field's unit; the setting is left in place after loading.
            durationsField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;

            NumericFormatter sourceFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RawThreeDecimals)];
            NumericFormatter resultFormatter = new NumericFormatter(sourceFormatter.NumericFormatterId, sourceFormatter.Name, Unit.Minutes, "f", 2);
            resultFormatter.InitializeFrom(sourceFormatter);

            NumericConversionHandler nch = new NumericConversionHandler(Unit.Minutes, resultFormatter);

            // One element per collection row: row i's time becomes element i's Duration, and Use
            // stays false.
            for (int i = 0; i < idfCollection.Count; i++)
            {
                DurationElement newElement = (DurationElement)Add(new object[0]);
                double duration = durationsField.GetDoubleValue(i);
                newElement.Duration = duration;
            }
        }

        #endregion Private Methods

        #region Private Properties
        private FieldCollection Fields { get; set; }
        private IDictionary<string, IField> FieldMap { get; set; }
        private NumericPresentationManager NumericPresentationManager { get; set; }
        public event ManagerReloadedDelegate ManagerReloaded;
        #endregion Private Properties
    }
}
