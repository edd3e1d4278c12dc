/*
 * Common contract for adapters that check a domain element, build SWMM input sections for the held
 * element or a given one, and collect notifications.
 */
using System.Collections;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Domain;
using Syrofen.Support.User;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public interface IElementExporterAdapter
    {
        bool IsValidElement();
        
        IDomainElement IDomainElement { get; set; }
        
        void BuildSwmmInputSections();
        void BuildSwmmInputSection(IDomainElement el);
        
        ArrayList Notifications { get; }
    }
}
