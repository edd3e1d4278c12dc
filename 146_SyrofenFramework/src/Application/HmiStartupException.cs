/*
 * Exception carrying a title alongside its message.
 */
using System;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Summary description for HmiStartupException.
    /// </summary>
    public class HmiStartUpException : ApplicationException
    {
        /// <summary>
        /// Message goes to the base exception; title is stored separately and returned unchanged by
        /// TitleMessage.
        /// </summary>
        public HmiStartUpException(string title, string message)
            : base(message)
        {
            m_title = title;
        }
        public string TitleMessage
        {
            get
            {
                return m_title;
            }
        }
        private string m_title;
    }
}
