/*
 * Kinds of ribbon controls a command can be linked to; they pair one to one with the AddLinked
 * methods of the linked-command interface. Values are powers of two, so a caller can ask
 * GetLinkedElements for several kinds at once.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// The enum is not marked [Flags], so ToString of a combination that is not a named member
    /// prints the number, but bitwise tests still work.
    /// </summary>
    public enum RibbonUICommandLinkedElementTypes
    {
        [LabelString("hfui_RibbonUICommandLinkedElementTypes_None")]
        None                = 0,

        [LabelString("hfui_RibbonUICommandLinkedElementTypes_RegularButtons")]
        RegularButtons      = 1,

        [LabelString("hfui_RibbonUICommandLinkedElementTypes_ToggleButtons")]
        ToggleButtons       = 2,

        [LabelString("hfui_RibbonUICommandLinkedElementTypes_DropDownOnlyButtons")]
        DropDownOnlyButtons = 4,

        [LabelString("hfui_RibbonUICommandLinkedElementTypes_DropDownButtons")]
        DropDownButtons     = 8,

        [LabelString("hfui_RibbonUICommandLinkedElementTypes_DropDownToggleButtons")]
        DropDownToggleButtons =16,

        [LabelString("hfui_RibbonUICommandLinkedElementTypes_Menus")]
        Menus               = 32,

        [LabelString("hfui_RibbonUICommandLinkedElementTypes_CheckedMenus")]
        CheckedMenus        = 64,

        [LabelString("hfui_RibbonUICommandLinkedElementTypes_ToggleMenus")]
        ToggleMenus         = 128,

        [LabelString("hfui_RibbonUICommandLinkedElementTypes_RibbonGroups")]
        RibbonGroups        = 256,

        [LabelString("hfui_RibbonUICommandLinkedElementTypes_BackstageItems")]
        BackstageItems      = 512,

        /// <summary>
        /// All adds the ten kinds: 1+2+...+512 = 1023. Because the bits are distinct, this sum
        /// equals their OR. None is left out because it is zero.
        /// </summary>
        All                = RegularButtons
                               +ToggleButtons 
                               +DropDownOnlyButtons
                               +DropDownButtons
                               +DropDownToggleButtons
                               +Menus
                               +CheckedMenus
                               +ToggleMenus
                               +RibbonGroups
                               +BackstageItems
    }
}
