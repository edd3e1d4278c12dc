/*
 * Gives a dictionary entry a Key computed on every read, by calling the stored delegate with null
 * and the entry's Value, which must be a boxed int. Key ignores the key passed to the constructor.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    public class VirtualDictionaryEntryEx : DictionaryEntryEx
    {
        public VirtualDictionaryEntryEx(object key, object value, GetValueDelegate getValueDelegate, DictionaryEntryExStringType stringType)
            : base(key, value, stringType)
        {
            GetValue = getValueDelegate;
        }

        public override object Key
        {
            get { return GetValue(null, (int)Value); }
        }
        
        private GetValueDelegate GetValue
        {
            get;
            set;
        }
    }
}
