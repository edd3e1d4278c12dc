/*
 * Event data carrying a settable Cancel flag, false until a handler sets it, which can be read
 * back afterward.
 */
namespace Bentley.EngineeringContent.Utility
{
    using System;
  
    [Serializable]
    public class ECCancelableEventArgs : EventArgs
    {
        private bool m_cancel;
             
        public bool Cancel
        {
            get { return m_cancel; }
            set { m_cancel = value; }
        }

        public ECCancelableEventArgs()
        {
            m_cancel = false;
        }
    }
}
