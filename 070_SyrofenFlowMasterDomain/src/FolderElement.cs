/*
 * Represents a folder support element whose parent folder ID and expanded flag are read from and
 * written to fields held by its FolderElementManager, keyed by this element's Id. Both properties
 * cast Manager to FolderElementManager, so an element is only usable under that manager.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain
{
    public class FolderElement : SupportElementBase
    {
        public FolderElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(id, manager, supportElementManagerDataBroker)
        {

        }

        public IList Children
        {
            get { return null; }
        }

        public int ParentFolderID
        {
            get 
            { 
                // Unboxes with (int), so the stored value must be a boxed int; otherwise the cast
                // throws.
                return (int) ((FolderElementManager)Manager).ParentFolderIDField.GetValue(this.Id); 
            }
            set
            {
                ((FolderElementManager)Manager).ParentFolderIDField.SetValue(this.Id, value); 
            }
        }

        /// <summary>
        /// The expanded flag is kept as an Int32, not a bool, and is read and written through the
        /// same per-Id field pattern as ParentFolderID.
        /// </summary>
        public Int32 IsFolderExpanded
        {
            get
            {
                return (int)((FolderElementManager)Manager).IsFolderExpandedField.GetValue(this.Id);
            }
            set
            {
                ((FolderElementManager)Manager).IsFolderExpandedField.SetValue(this.Id, value);
            }
        }
    }
}
