using System;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Support;

using Syrofen.Support.Library;


namespace Syrofen.Domain.LibraryObjects
{
    #region EngineeringReferenceBase

    /// <summary>
    /// The base class for all items stored in an EngineeringLibrary 
    /// </summary>
    public abstract class EngineeringReferenceBase : TreeEngineeringElementBase, IEngineeringReference
    {
        #region Fields

        IEngineeringLibrary engineeringLibrary;

        #endregion

        #region Properties

        /// <summary>
        /// Guid unique identifier for the asset
        /// </summary>
        public Guid Guid
        {
            // The guid and modification date live in the data broker, keyed by this element's Id,
            // and are not held on the object.
            get { return this.EngineeringLibraryDataBroker.GetGuid(this.Id); }
        }

        /// <summary>
        /// Date the asset was last modified
        /// </summary>
        public DateTime DateModified
        {
            get { return this.EngineeringLibraryDataBroker.GetDateModified(this.Id); }
        }

        /// <summary>
        /// Returns a field corresponding to the text passed in. This method is mostly needed
        /// for hiding fields that are not job specific (like elevation, junck number, etc.) from
        /// the UI.
        /// </summary>
        public IField EngineeringReferenceField(string fieldName)
        {
            // Looks the field up on the library's data broker, not on this element.
            return EngineeringLibraryDataBroker.Field(fieldName);
        }

        public IEngineeringLibrary EngineeringLibrary
        {
            get { return engineeringLibrary; }
        }

        #endregion

        #region Setup

        public EngineeringReferenceBase(int id, IModelingElementManager manager, IEngineeringLibraryDataBroker dataBroker, IEngineeringLibrary engineeringLibrary)
            : base(id, manager, dataBroker)
        {
            this.engineeringLibrary = engineeringLibrary;
        }

        #endregion
        
        #region IEngineeringReference members

        /// <summary>
        /// Updates all shared fields in a ModelingElement from the current values in this library asset.
        /// warning: existing field values in the ProjectObject will be overwritten with values in the LibraryObject
        /// </summary>
        public void SynchronizeFrom(ISupportElement supportElement)
        {
            // Update the fields
            FieldSynchronizationLibrary.SynchronizeFields(
                supportElement.Id, supportElement.SupportedFields(),
                this.Id, SupportedFields()
                );

            // The library item takes the source element's timestamp, so after synchronizing both
            // report the same modification date.
            this.EngineeringLibraryDataBroker.SetDateModified(this.Id, supportElement.DateModified);
        }

        #region ILabeled interface

        /// <summary>
        /// Returns the reference identifier of the asset.  This is the name that should appear in the 
        /// Object Browser.
        /// </summary>
        public override string ToString()
        {
            return Label;
        }

        #endregion

        /// <summary>
        /// Returns a collection containing children of a given reference.  Note that
        /// by default references will not have any children, but some types of objects
        /// will.  For example, AssetGroupReference will have children.
        /// </summary>
        public override ModelingElementCollection Children()
        {
            // A new empty collection is returned on every call; adding to it has no effect on the
            // reference.
            return new ModelingElementCollection();
        }

        #endregion

    }

    #endregion
}
