/*
 * Holds messages produced by a calculation, each tied to a time step and an element ID, and
 * exposes a list of them through an ObjectListManagerBase subclass.
 * CalculationResultsMessageElement is a plain mutable holder. Its manager creates instances from
 * positional arguments in NewElement. It describes the three columns once, lazily, in
 * SupportedFields, pairing each disconnected attribute definition with the element property of the
 * same name.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.Support.Scenarios
{
    public class CalculationResultsMessageElement
    {
        private int m_intTimeStep;
        private int m_intElementID;
        private string m_stringMessage;

        public CalculationResultsMessageElement(int timeStep, int elementID, string message)
        {
            m_intTimeStep = timeStep;
            m_intElementID = elementID;
            m_stringMessage = message;
        }

        public int TimeStep
        {
            get { return m_intTimeStep; }
            set { m_intTimeStep = value; }
        }

        public int ElementID
        {
            get { return m_intElementID; }
            set { m_intElementID = value; }
        }

        public string Message
        {
            get { return m_stringMessage; }
            set { m_stringMessage = value; }
        }
    }

    public class CalculationResultsMessageElementManager : ObjectListManagerBase
    {
        private FieldCollection m_SupportedFields = null;

        public CalculationResultsMessageElementManager() : base() { }

        /// <summary>
        /// Removes every element from the inherited list but keeps the cached column set in
        /// m_SupportedFields, which is built only from the attribute definitions and this manager,
        /// never from the elements.
        /// </summary>
        public void Clear()
        {
            base.ListManager.Clear();
        }

        /// <summary>
        /// Builds the field collection on the first call and returns that same instance on every
        /// later call. The string given to each ObjectListAttributeModel is spelled exactly like
        /// the matching property on CalculationResultsMessageElement. The columns are added in the
        /// order TimeStep, ElementID, Message.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            if (m_SupportedFields == null)
            {
                m_SupportedFields = new FieldCollection();

                m_SupportedFields.Add(new ObjectListAttributeModel(NewTimeStepAttributeDefinition(), this, "TimeStep"));
                m_SupportedFields.Add(new ObjectListAttributeModel(NewElementIDAttributeDefinition(), this, "ElementID"));
                m_SupportedFields.Add(new ObjectListAttributeModel(NewMessageAttributeDefinition(), this, "Message"));
            }

            return m_SupportedFields;
        }

        public override Type ElementType
        {
            get
            {
                return typeof(CalculationResultsMessageElement);
            }
        }

        /// <summary>
        /// Reads the arguments by position and casts them without checks. Indexes 0 and 1 must be
        /// boxed ints (time step, then element ID) and index 2 a string. A wrong type throws
        /// InvalidCastException, a null at index 0 or 1 throws NullReferenceException on unboxing,
        /// and fewer than three arguments throws IndexOutOfRangeException.
        /// </summary>
        protected override object NewElement(params object[] aarrayArgs)
        {
            return new CalculationResultsMessageElement((int)aarrayArgs[0], (int)aarrayArgs[1], (string)aarrayArgs[2]);
        }

        /// <summary>
        /// Left empty because a new element gets all of its values from the arguments passed to
        /// NewElement.
        /// </summary>
        protected override void SetDefaultValues(int aiPosition)
        { }

        private IAttributeDefinition NewTimeStepAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("TimeStep",
                typeof(int),
                string.Empty,
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "TimeStep",
                "domainStandardFieldsCategory",
                string.Empty,
                1);
        }
        private IAttributeDefinition NewElementIDAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("ElementID",
                typeof(int),
                string.Empty,
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "ElementID",
                "domainStandardFieldsCategory",
                string.Empty,
                0);
        }
        private IAttributeDefinition NewMessageAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("Message",
                typeof(string),
                string.Empty,
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "Message",
                "domainStandardFieldsCategory",
                string.Empty,
                string.Empty);
        }
    }
}
