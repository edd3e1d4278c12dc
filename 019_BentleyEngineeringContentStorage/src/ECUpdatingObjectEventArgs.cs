/*
 * Cancelable event data around one instance; Instance has a public setter, so whoever holds these
 * arguments can swap in another instance.
 */
using Bentley.ECObjects.Instance;
using Bentley.EngineeringContent.Utility;

namespace Bentley.EngineeringContent.Storage
{
    public class ECUpdatingObjectEventArgs : ECCancelableEventArgs
    {
        private IECInstance m_instance;

        public IECInstance Instance
        {
            get { return m_instance; }
            set { m_instance = value; }
        }

        public ECUpdatingObjectEventArgs(IECInstance instance)
        {
            m_instance =  instance;
        }
    }
}
