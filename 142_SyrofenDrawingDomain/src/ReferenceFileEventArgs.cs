/*
 * Carries a reference file name as event data. The name is set once in the constructor and exposed
 * through a read-only property.
 */
using System;

namespace Syrofen.Drawing.Domain
{
    public class ReferenceFileEventArgs : EventArgs
    {
        private string m_ReferenceFilename;

        public ReferenceFileEventArgs(string referenceFilename)            
        {
            m_ReferenceFilename = referenceFilename;           
        }

        public string ReferenceFilename
        {
            get
            {
                return m_ReferenceFilename;
            }
        }
    }    
}
