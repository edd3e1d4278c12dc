/*
 * Stores the fields that every conversation entry shares and raises PropertyChanged with the
 * property's name on each set, even when the value is unchanged, so bound list rows refresh; the
 * call, file, text, status, screenboard and whiteboard entries derive from it.
 */
using System;
using System.ComponentModel;
using Bentley.Collaboration.Core.Models;

namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// One entry of a conversation's list: who it came from, when, and the text and icon it shows.
    /// </summary>
    public class ConversationBaseItem : INotifyPropertyChanged
    {
        private ContactItem m_sender;
        private DateTime m_time;
        private string m_displayText;
        private string m_icon;
        private ConversationIconColor m_iconColor;

        public event PropertyChangedEventHandler PropertyChanged;

        public ContactItem Sender
        {
            get { return m_sender; }
            // The field is stored before the event fires, so a handler that reads Sender sees the
            // new contact.
            set { m_sender = value; RaisePropertyChanged("Sender"); }
        }

        public DateTime Time
        {
            get { return m_time; }
            set { m_time = value; RaisePropertyChanged("Time"); }
        }

        public string DisplayText
        {
            get { return m_displayText; }
            set { m_displayText = value; RaisePropertyChanged("DisplayText"); }
        }

        public string Icon
        {
            get { return m_icon; }
            set { m_icon = value; RaisePropertyChanged("Icon"); }
        }

        public ConversationIconColor IconColor
        {
            get { return m_iconColor; }
            set { m_iconColor = value; RaisePropertyChanged("IconColor"); }
        }

        /// <summary>
        /// Protected so derived entries can notify for their own properties; with no subscriber the
        /// null-conditional call does nothing.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
