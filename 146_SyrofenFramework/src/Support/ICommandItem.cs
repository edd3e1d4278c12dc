/*
 * A command with the display state of an item: ID, image index, tooltip, shortcut, and checked,
 * enabled, default and radio-check flags.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    public interface ICommandItem : ICommand
    {
        Int32 Id { get; }

        Int32 ImageIndex { get; }
        String ToolTip { get; }

        Boolean Checked { get; }
        Boolean Enabled { get; }
        Boolean DefaultItem { get; }
        Boolean RadioCheck { get; }

        Int32 Shortcut { get; }
    }
}
