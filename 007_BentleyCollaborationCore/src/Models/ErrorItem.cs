/*
 * Wraps an XMPP error element, exposing its condition, text and type with change notification.
 * Setters write straight into the wrapped error, and ToMatrix returns that same error object to
 * internal code.
 */
using System;
using System.ComponentModel;
using Matrix.Xmpp.Client;

namespace Bentley.Collaboration.Core.Models
{
    public class ErrorItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Every property reads and writes this error directly.
        /// </summary>
        private Error m_error;

        internal ErrorItem(Error error)
        {
            m_error = error;
        }

        public ErrorItem()
        {
            m_error = new Error();
        }

        /// <summary>
        /// Error condition
        /// </summary>
        public ErrorItemCondition Condition
        {
            get
            {
                // Enum values convert by number in both directions, so ErrorItemCondition and the
                // library's ErrorCondition must keep the same numbering.
                return (ErrorItemCondition)m_error.Condition;
            }
            set
            {
                m_error.Condition = (Matrix.Xmpp.ErrorCondition)value;
                OnPropertyChanged("Condition");
            }
        }

        /// <summary>
        /// Error text (description)
        /// </summary>
        public string Text
        {
            get
            {
                return m_error.Text;
            }
            set
            {
                m_error.Text = value;
                OnPropertyChanged("Text");
            }
        }

        /// <summary>
        /// Error type
        /// </summary>
        public ErrorItemType Type
        {
            get
            {
                // Converted by numeric value, so ErrorItemType must match the library's ErrorType
                // numbering.
                return (ErrorItemType)m_error.Type;
            }
            set
            {
                m_error.Type = (Matrix.Xmpp.ErrorType)value;
                OnPropertyChanged("Type");
            }
        }

        internal Error ToMatrix()
        {
            return m_error;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            // The local copy guards against the last handler unsubscribing after the null check.
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
