/*
 * Extends CommandItem with a settable ParentForm reference; each of the three constructors passes
 * its arguments unchanged to the matching base constructor.
 */
namespace Syrofen.Framework.Support
{
    public class ShowFormCommandItem : CommandItem, IShowFormCommandItem
    {
        public ShowFormCommandItem(string alabel, SimpleCommand acommand) : base(alabel, acommand) 
        {
        }

        public ShowFormCommandItem(string alabel, string atooltip, int aimageindex, SimpleCommand acommand) : base(alabel, atooltip, aimageindex, acommand) 
        {
        }

        public ShowFormCommandItem(string alabel) : base(alabel) 
        {            
        }

        /// <summary>
        /// Typed as object and not set by any constructor, so it stays null until a caller assigns
        /// it.
        /// </summary>
        public object ParentForm { get; set; }
    }
}
