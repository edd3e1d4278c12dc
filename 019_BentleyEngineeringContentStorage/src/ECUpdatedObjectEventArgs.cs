/*
 * Event data carrying one instance, fixed at construction and exposed through a read-only Instance
 * property with no null check.
 */
using System;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.Storage
{
    public class ECUpdatedObjectEventArgs : EventArgs
    {
        private IECInstance m_instance;

        public IECInstance Instance
        {
            get { return m_instance; }
        }

        public ECUpdatedObjectEventArgs(IECInstance instance)
        {
            m_instance = instance;
        }
    }
}
