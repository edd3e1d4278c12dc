/*
 * Exposes a Matrix XMPP stream error as an object that bindings can observe. Text and Condition
 * write straight to the wrapped Error and raise PropertyChanged, and ToMatrix returns that same
 * Error.
 */
using System.ComponentModel;
using Matrix.Xmpp.Stream;

namespace Bentley.Collaboration.Core.Models
{
    public class StreamErrorItem : INotifyPropertyChanged
    {
        Error m_error;

        internal StreamErrorItem(Error error)
        {
            m_error = error;
        }


        public string Text
        {
            get { return m_error.Text; }
            set
            {
                m_error.Text = value;
                OnPropertyChanged("Text");
            }
        }

        public ErrorConditionType Condition
        {
            // Cast by underlying integer value, so ErrorConditionType must number its members the
            // same way as the library's ErrorCondition in both directions.
            get { return (ErrorConditionType)m_error.Condition; }
            set
            {
                m_error.Condition = (Matrix.Xmpp.Stream.ErrorCondition)value;
                OnPropertyChanged("Condition");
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
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
