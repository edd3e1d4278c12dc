/*
 * Manages a list of ReturnPeriodElement objects through the ObjectListManagerBase machinery and
 * exposes one unitless numeric field named ReturnPeriod. The field collection is built on the
 * first SupportedFields call and reused afterwards. New elements are created with no arguments and
 * given no extra defaults.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.StormSewer.Support.StormEvents
{
	/// <summary>
	/// Manages <see cref="ReturnPeriodElement"/> objects.
	/// </summary>
    public class ReturnPeriodElementManager : ObjectListManagerBase
    {
        #region private memeber(s)

        /// <summary>
        /// Null until SupportedFields first runs; after that the same collection is returned on
        /// every call.
        /// </summary>
        private FieldCollection            m_fields   = null;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of <see cref="ReturnPeriodElementManager"/>.
        /// </summary>
        public ReturnPeriodElementManager()
		{}

        #endregion

        #region Public Method(s)

        public override FieldCollection SupportedFields()
        {
            if (m_fields == null)
            {
                m_fields = new FieldCollection();

                IAttributeDefinition definition = null;
                IField modelField = null;

                definition = new DisconnectedAttributeDefinition("ReturnPeriod", typeof(double), StandardNumericFormatters.Length.ToString().ToLowerInvariant(), Unit.UnitlessUnit, ChoiceValidaterFactory.Current.None(), "ReturnPeriodLabel", string.Empty, string.Empty, 0.0);
                // The field is bound to this manager and to the member name ReturnPeriod, which
                // matches the property of the ReturnPeriodElement type that ElementType reports.
                modelField = new ObjectListAttributeModel(definition, this, "ReturnPeriod");
                m_fields.Add(modelField);

            }

            return m_fields;
        }

        #endregion

        #region Public Property(s)

        public override Type ElementType
        {
            get{ return typeof(ReturnPeriodElement); }
        }

        #endregion

        #region Protected Method(s)

        /// <summary>
        /// The argument array is ignored; every new element starts the same way.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            return new ReturnPeriodElement();
        }

        /// <summary>
        /// Left empty, so an inserted element keeps ReturnPeriod at 0.
        /// </summary>
        protected override void SetDefaultValues(int aiPosition)
        {
        }

        #endregion
    }
}
