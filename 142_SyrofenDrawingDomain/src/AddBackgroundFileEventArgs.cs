/*
 * Carries the file name of a background to add as the data of an event; the name is set once in
 * the constructor and only read after that.
 */
using System;

namespace Syrofen.Drawing.Domain
{
    public class AddBackgroundFileEventArgs : EventArgs
    {
        private string m_BackgroundFilename;

        public AddBackgroundFileEventArgs(string backgroundFilename)            
        {
            m_BackgroundFilename = backgroundFilename;           
        }

        public string BackgroundFilename
        {
            get
            {
                return m_BackgroundFilename;
            }
        }
    }    
}
