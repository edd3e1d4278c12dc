/*
 * Finds custom attributes by exact name: the wanted name is stored in a field first, then
 * List.Find calls MatchesName, which compares each attribute's Name to that field.
 */
using System.Collections.Generic;
using Bentley.Map.Mobile.Shared;

namespace Bentley.Map.Mobile.DgnECPlugin
{
    class CustomAttributeHelper
    {
        private string m_searchString = null;

        public bool MatchesName(Bentley.Map.Mobile.Shared.CustomAttribute customAttrib)
        {
            return customAttrib.Name == m_searchString;
        }

        public Bentley.Map.Mobile.Shared.CustomAttribute FindByName(List<Bentley.Map.Mobile.Shared.CustomAttribute> attribs, string name)
        {
            m_searchString = name;
            return attribs.Find(MatchesName);
        }

        public static bool ContainsName(List<Bentley.Map.Mobile.Shared.CustomAttribute> attribs, string name)
        {
            // Static callers share one lazily created instance, so each call overwrites its search
            // string before searching; an empty list gives false.
            if (s_instance == null) s_instance = new CustomAttributeHelper();
            CustomAttributeHelper me = s_instance;
            me.m_searchString = name;
            return (attribs.Find(me.MatchesName) != null);
        }

        private static CustomAttributeHelper s_instance = null;
    }
}
