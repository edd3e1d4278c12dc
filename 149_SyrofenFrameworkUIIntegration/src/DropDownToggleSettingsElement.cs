/*
 * Holds a drop-down toggle's settings, a button name and a default command name, as one element in
 * a list owned by a DropDownToggleSettingsManager. Read and Write persist both strings as
 * attributes, and AddClone has the manager create a new element and then copies both values into
 * it. Label and Name both yield an empty string.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.UI.Integration
{
    public class DropDownToggleSettingsElement : ElementListManagerElementBase, IStorageAtom, INamable, ICloneableElement
    {
        #region Constructors

        public DropDownToggleSettingsElement(int id, DropDownToggleSettingsManager manager) : base(id, manager)
        { }

        #endregion

        #region Properties

        public String ButtonName { get; set; }
        public String DefaultCommandName { get; set; }
        
        #endregion

        #region IStorageAtom Members

        private struct DropDownToggleSettingsElementNames
        {
            public const String ButtonName    = "ButtonName";
            public const String DefaultCommandName          = "DefaultCommandName";
        }
        
        /// <summary>
        /// Both attributes are read only when the stored version is 1 or higher; for version 0 or
        /// below the properties keep whatever values they already hold.
        /// </summary>
        public virtual void Read(IStorageReadStream stream, Int32 version)
        {
            if (version >= 1)
            {
                ButtonName = stream.ReadStringAttribute("ButtonName");
                DefaultCommandName = stream.ReadStringAttribute("DefaultCommandName");
            }
        }

        /// <summary>
        /// No version is written here, and the two keys must stay equal to those used in Read for
        /// the values to round-trip.
        /// </summary>
        public virtual void Write(IStorageWriteStream stream)
        {
            stream.WriteAttribute("ButtonName", ButtonName);
            stream.WriteAttribute("DefaultCommandName", DefaultCommandName);
        }

        #endregion
        #region ICloneableElement Members

        /// <summary>
        /// The new element comes from Manager.Add, whose result is passed to ElementAt to fetch it;
        /// only after that are the two strings copied across.
        /// </summary>
        public void AddClone()
        {
            Int32 count = Manager.Add();

            DropDownToggleSettingsElement clone = Manager.ElementAt(count) as DropDownToggleSettingsElement;
            CloneProperties(clone);

        }
        
        private void CloneProperties(DropDownToggleSettingsElement clone)
        {
            clone.ButtonName = ButtonName;
            clone.DefaultCommandName = DefaultCommandName;
        }

        #endregion
        #region INameable Members

        public override string Label
        {
            get
            {
                // The setter below discards any assigned value, so Label always reads empty.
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
