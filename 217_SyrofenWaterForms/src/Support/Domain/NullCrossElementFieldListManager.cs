/*
 * An inert list manager. Queries return null or 0, and Reload, Clear, Delete and the
 * ActiveElementID setter do nothing. It can be used wherever an ICrossElementFieldListManager is
 * required but no list exists.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Domain
{
    public class NullCrossElementFieldListManager : ICrossElementFieldListManager
    {
        public NullCrossElementFieldListManager()
        { }

        public void Reload(SortContextCollection sortContexts, FilterContextCollection filterContexts)
        { }

        public IField Field(string name)
        {
            return null;
        }

        public void Clear()
        { }

        public int Insert(int position)
        {
            return 0;
        }

        public void Delete(int id)
        { }

        public void Delete(Syrofen.Support.Support.HmIDCollection ids)
        { }

        public FieldCollection SupportedFields()
        {
            // This is null rather than an empty collection, so callers that iterate must check for
            // null first.
            return null;
        }

        public int Add()
        {
            // Add and Insert report id 0 without creating anything, and Count stays 0.
            return 0;
        }

        public SortContextCollection ActiveSortContexts 
        { 
            get
            {
                return null;
            }
        }

        public FilterContextCollection ActiveFilterContexts 
        { 
            get
            {
                return null;
            }
        }

        public int ActiveElementID 
        { 
            get
            {
                return 0;
            }
            // The assigned id is dropped, so ActiveElementID keeps returning 0.
            set
            { }
        }

        public int Count
        {
            get
            {
                return 0;
            }
        }
    }
}
