/*
 * Exposes a Matrix service-discovery item as an object that bindings can observe. Its Jid, Name
 * and Node read and write directly on the wrapped Item and raise PropertyChanged by property name.
 * ToMatrix returns that same Item, so edits made here show up in it.
 */
using System.ComponentModel;
using Matrix.Xmpp.Disco;

namespace Bentley.Collaboration.Core.Models
{
    public class DiscoItem : INotifyPropertyChanged
    {
        Item m_item;

        internal DiscoItem(Item item)
        {
            m_item = item;
        }


        public JidItem Jid
        {
            // Each read wraps the item's Jid in a new JidItem, so two reads give separate objects.
            get { return new JidItem(m_item.Jid); }
            set
            {
                // Converted back to the library's Jid type before it is stored.
                m_item.Jid = value.ToMatrix();
                OnPropertyChanged("Jid");
            }
        }

        public string Name
        {
            get { return m_item.Name; }
            set
            {
                m_item.Name = value;
                OnPropertyChanged("Name");
            }
        }

        public string Node
        {
            get { return m_item.Node; }
            set
            {
                m_item.Node = value;
                OnPropertyChanged("Node");
            }
        }

        internal Item ToMatrix()
        {
            return m_item;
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
