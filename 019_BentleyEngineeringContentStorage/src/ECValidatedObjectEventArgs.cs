/*
 * Event data pairing one instance with a list of validation messages, both taken as given by the
 * constructor; the list reference is stored as passed and may be null.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.Storage
{
    public class ECValidatedObjectEventArgs : EventArgs
    {
        private IECInstance m_instance;
        private IList<ECValidationMessage> m_messages;

        public IECInstance Instance
        {
            get { return m_instance; }
        }

        public IList<ECValidationMessage> Messages
        {
            get { return m_messages; }
        }

        public ECValidatedObjectEventArgs(IECInstance instance, IList<ECValidationMessage> messages)
        {
            m_instance = instance;
            m_messages = messages;
        }
    }
}
