/*
 * Event data for one instance whose constructor always starts a new, empty message list; Messages
 * has no setter, but entries can be added to the list it returns.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.Storage
{
    public class ECValidatingObjectEventArgs : EventArgs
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

        public ECValidatingObjectEventArgs(IECInstance instance)
        {
            m_instance = instance;
            m_messages = new List<ECValidationMessage>();
        }
    }
}
