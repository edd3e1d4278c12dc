/*
 * Stores two global ribbon flags, whether the ribbon is minimized and whether the quick access
 * toolbar sits above it, as one element in a list owned by a RibbonGlobalUserSettingsManager.
 * Write saves the flags as boolean attributes and Read restores them, and AddClone has the manager
 * create a sibling element and copies both flags into it. The element reports an empty Label and
 * Name.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.UI.Integration
{
    public class RibbonGlobalUserSettingsElement : ElementListManagerElementBase, IStorageAtom, INamable, ICloneableElement
    {
        #region Constructors

        public RibbonGlobalUserSettingsElement(int id, RibbonGlobalUserSettingsManager manager): base(id, manager)
        {}
        
        #endregion

        #region Properties

        public Boolean IsRibbonMinimized { get; set; }
        public Boolean IsQuickAccessToolBarAboveRibbon { get; set; }
        
        #endregion

        #region IStorageAtom Members

        private struct RibbonGlobalUserSettingsElementNames
        {
            public const String IsRibbonMinimized    = "IsRibbonMinimized";
            public const String IsQuickAccessToolBarAboveRibbon          = "IsQuickAccessToolBarAboveRibbon";
        }
        
        /// <summary>
        /// The flags are read only when the version is 1 or higher; older data leaves both at their
        /// current values, which are false for a freshly constructed element.
        /// </summary>
        public virtual void Read(IStorageReadStream stream, Int32 version)
        {
            if (version >= 1)
            {
                IsRibbonMinimized = stream.ReadBooleanAttribute("IsRibbonMinimized");
                IsQuickAccessToolBarAboveRibbon = stream.ReadBooleanAttribute("IsQuickAccessToolBarAboveRibbon");
            }
        }

        /// <summary>
        /// Both flags are written on every call under the same keys Read expects, so a Write
        /// followed by a Read with version 1 restores them.
        /// </summary>
        public virtual void Write(IStorageWriteStream stream)
        {
            stream.WriteAttribute("IsRibbonMinimized", IsRibbonMinimized);
            stream.WriteAttribute("IsQuickAccessToolBarAboveRibbon", IsQuickAccessToolBarAboveRibbon);
        }

        #endregion
        #region ICloneableElement Members

        /// <summary>
        /// Manager.Add creates the new element and its result is passed to ElementAt to retrieve
        /// it; the two flags are copied only after the element exists in the manager's list.
        /// </summary>
        public void AddClone()
        {
            Int32 count = Manager.Add();

            RibbonGlobalUserSettingsElement clone = Manager.ElementAt(count) as RibbonGlobalUserSettingsElement;
            CloneProperties(clone);

        }
        
        private void CloneProperties(RibbonGlobalUserSettingsElement clone)
        {
            clone.IsRibbonMinimized = IsRibbonMinimized;
            clone.IsQuickAccessToolBarAboveRibbon = IsQuickAccessToolBarAboveRibbon;
        }

        #endregion
        #region INameable Members

        /// <summary>
        /// The empty setter drops any assignment, and the getter always returns an empty string.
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
                return String.Empty; ;
            }
        }

        #endregion
    }
}
