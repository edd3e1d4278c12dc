/*
 * Event data raised before a synchronization involving an engineering reference; it carries that
 * reference and lets handlers veto the import through AllowImport and leave an explanatory
 * Message.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.StormSewer.Support.StormEvents
{
    public class BeforeSynchronizationEventArgs : EventArgs
    {
        private IEngineeringReference m_reference;

        private string m_stringMessage;
        /// <summary>
        /// Starts true, so the import goes ahead unless a handler sets it to false.
        /// </summary>
        private bool m_boolAllowImport = true;
        
        public BeforeSynchronizationEventArgs(IEngineeringReference reference)
        {
            m_reference = reference;
        }

        public IEngineeringReference EngineeringReference
        {
            get
            {
                return m_reference;
            }
        }

        public bool AllowImport
        {
            get
            {
                return m_boolAllowImport;
            }
            set
            {
                m_boolAllowImport = value;
            }
        }

        public string Message
        {
            get
            {
                return m_stringMessage;
            }
            set
            {
                m_stringMessage = value;
            }
        }
    }
}
