/*
 * Supplies the single field definition and the element factory for a list of DurationElement
 * objects, each holding one duration value. The field collection is built once on first request
 * and then reused. New elements start at a duration of zero because SetDefaultValues leaves them
 * untouched.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// An ObjectListManagerBase subclass to manage the range of DurationElement objects corresponding given duration
    /// </summary>
    public class DurationElementManager : ObjectListManagerBase
    {
        #region Vars

        private FieldCollection m_fields = null;

        #endregion // Vars

        public DurationElementManager() { }

        public override FieldCollection SupportedFields()
        {
            // The collection is built lazily on the first call, and later calls return the same
            // collection, so the field is created only once per manager.
            if (m_fields == null)
            {
                DisconnectedAttributeDefinition ada;

                IField managerField;

                m_fields = new FieldCollection();
                //add in modeled duration field
                ada = new DisconnectedAttributeDefinition("Duration", typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ConvertingMinutes),
                                                                Unit.Minutes, Syrofen.Framework.Support.ChoiceValidaterFactory.Current.None(),
                                                                 "DurationLabel", string.Empty, string.Empty, 0.0);
                // The model binds the definition to the Duration property of each DurationElement,
                // stored in minutes and shown through the converting-minutes formatter.
                managerField = new ObjectListAttributeModel(ada, this, "Duration");
                m_fields.Add(managerField);
            }
            return m_fields;
        }

        public override System.Type ElementType
        {
            get { return typeof(DurationElement); }
        }

        protected override object NewElement(object[] aarrayArgs)
        {
            return new DurationElement();
        }

        protected override void SetDefaultValues(int aiPosition)
        {
        }
    }
}
