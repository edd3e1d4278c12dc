/*
 * Base for ribbon UI elements kept in a manager's element list, each tied to a command by name.
 * AssociatedCommand looks up the command object through an injected factory whenever it is read,
 * while the name, visibility and separator flag are persisted as attributes. AddClone creates a
 * new element through the manager and calls the virtual CloneProperties, so subclasses such as
 * RibbonUIButton extend both persistence and cloning by overriding these methods and calling the
 * base.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.UI.Integration
{
    public abstract class RibbonUIElementBase : ElementListManagerElementBase, IRibbonUIElement, IStorageAtom, INamable, ICloneableElement
    {
        #region Constructors

        public RibbonUIElementBase(int id, RibbonUIElementManagerBase manager)
            : base(id, manager)
        {}
        
        #endregion

        #region Properties

        public String AssociatedCommandName { get; set; }

        /// <summary>
        /// Nothing is cached: each get asks the factory again using the current
        /// AssociatedCommandName, so RibbonUICommandFactory must be assigned before this is read.
        /// </summary>
        public IRibbonUICommand AssociatedCommand
        {
            get
            {
                return RibbonUICommandFactory.GetUICommand(AssociatedCommandName);
            }
        }
        /// <summary>
        /// Only the setter is public, and inside this class the value is used only to resolve
        /// AssociatedCommand.
        /// </summary>
        public IRibbonUICommandFactory RibbonUICommandFactory { private get; set; }
        public System.Windows.UIElement AssociatedUIElement { get; set; }        
        public Boolean IsVisible { get; set; }
        public Boolean SeparatorAfter { get; set; }
        
        #endregion

        #region IStorageAtom Members

        private struct RibbonUIElementBaseNames
        {
            public const String AssociatedCommandName    = "AssociatedCommandName";
            public const String IsVisible         = "IsVisible";
            public const String SeparatorAfter = "SeparatorAfter";
        }
        
        /// <summary>
        /// Virtual so that subclasses can call this first and then read their own attributes; for a
        /// version below 1 nothing is read.
        /// </summary>
        public virtual void Read(IStorageReadStream stream, Int32 version)
        {
            if (version >= 1)
            {
                AssociatedCommandName = stream.ReadStringAttribute("AssociatedCommandName");
                IsVisible = stream.ReadBooleanAttribute("IsVisible");
                SeparatorAfter = stream.ReadBooleanAttribute("SeparatorAfter");
            }
        }

        public virtual void Write(IStorageWriteStream stream)
        {
            // Name returns AssociatedCommandName, so this writes the value Read later loads into
            // AssociatedCommandName; AssociatedUIElement and the factory are not persisted.
            stream.WriteAttribute("AssociatedCommandName", this.Name);
            stream.WriteAttribute("IsVisible", IsVisible);
            stream.WriteAttribute("SeparatorAfter", SeparatorAfter);
        }

        #endregion
        #region ICloneableElement Members

        public void AddClone()
        {
            Int32 count = Manager.Add();

            RibbonUIElementBase clone = Manager.ElementAt(count) as RibbonUIElementBase;
            CloneProperties(clone);

        }
        
        /// <summary>
        /// RibbonUICommandFactory is not copied, so the clone needs its own factory assigned before
        /// its AssociatedCommand is read.
        /// </summary>
        protected virtual void CloneProperties(RibbonUIElementBase clone)
        {
            clone.AssociatedCommandName     = AssociatedCommandName;
            // Only the reference is copied, so the clone and the original point to the same
            // UIElement instance.
            clone.AssociatedUIElement       = AssociatedUIElement;
            clone.IsVisible                 = IsVisible;
            clone.SeparatorAfter            = SeparatorAfter;
        }

        #endregion
        #region INameable Members

        /// <summary>
        /// The setter ignores its value and the getter always returns an empty string.
        /// </summary>
        public override string Label
        {
            get
            {
                return String.Empty;
            }
            set
            {}
        }

        #endregion
        #region INamable Members

        public string Name
        {
            get 
            {
                return AssociatedCommandName;
            }
        }

        #endregion
    }
}
