/*
 * Represents a group entry among the symbology children. It keeps its own group ID next to the
 * base ID and sends each symbology definition lookup, add, set and remove to the group-data calls
 * on SymbologyDefinition. ID returns the group ID. That value is set through the ID setter,
 * through FixupIDIfNecessary, or from the GroupID XML attribute on read, and it is written back as
 * the same attribute.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Mapping.Support
{
	public class ElementSymbologyGroup : ElementSymbologyChild
	{
		#region Constructors

			public ElementSymbologyGroup(int id, IElementListManager manager, string defaultLabel, SymbologyDefinitionsManager symbologyDefinitionsManager) 
				: base(id, manager, defaultLabel, symbologyDefinitionsManager)
			{
			}

		#endregion

        public override int ID
        {
            get
            {
                // Returns the separate group ID, not the base value. The two can differ after
                // ReadElement, because SetGroupID updates only m_groupId.
                return this.m_groupId;
            }
            protected set
            {
                base.ID = value;
                this.m_groupId = value;
            }
        }


		#region Methods

			public override SymbologyDefinitionDataBase RemoveFromSymbologyDefinition(SymbologyDefinition symDef)
			{
				return symDef.RemoveGroupData(this.ID);
			}

			public void CopyProperties(ElementSymbologyGroup asourceDefinition)
			{
				this.Label                 = asourceDefinition.Label;
				this.Index                 = asourceDefinition.Index;
				this.Active                = asourceDefinition.Active;
				this.ElementTypeID         = asourceDefinition.ElementTypeID;
				this.Expanded              = asourceDefinition.Expanded;
				this.ParentElementID       = asourceDefinition.ParentElementID;
				this.ParentElementType     = asourceDefinition.ParentElementType;
				this.Visible               = asourceDefinition.Visible;
			}

			public override void ReadElement(IStorageReadStream astream, int aiVersion)
			{
				base.ReadElement(astream, aiVersion);
				IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;
				// If the GroupID attribute is absent, the current ID is kept. The stream must be
				// an IStorageXmlReadStream, or the cast throws.
				SetGroupID(xmlStream.ReadIntAttribute("GroupID", this.ID));
			}

			public override void WriteElement(IStorageWriteStream astream)
			{
				base.WriteElement(astream);
				IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)astream;
				xmlStream.WriteAttribute("GroupID", this.ID);
			}

			public override SymbologyDefinitionDataBase GetSymbologyDefinitionData(SymbologyDefinition symbologyDefinition, int id)
			{
				if (symbologyDefinition == null)
				{
					// A null definition gives null instead of throwing.
					return null;
				}

				return symbologyDefinition.GetGroupData(id);
			}

			public override void SetSymbologyDefinitionData(SymbologyDefinition symbologyDefinition, SymbologyDefinitionDataBase data)
			{
				symbologyDefinition.SetGroupData(this.ID, (SymbologyDefinitionGroupData)data);
			}

			public override bool CollidesWith(ElementSymbologyChild child)
			{
				// Two children collide only when the base rule says so and the other child is also
				// a group. A group never collides with a non-group child here.
				return base.CollidesWith(child) && (child is ElementSymbologyGroup);
			}

		#endregion

		protected override void AddSymbologyDefinitionDataToSymbologyDefinition(SymbologyDefinition symbologyDefinition)
		{
			symbologyDefinition.AddGroupData(this.ID);
		}

		protected override void FixupIDIfNecessary(int id)
		{
			base.FixupIDIfNecessary(id);
			// Keeps m_groupId in step with the fixed-up base ID. Without this, ID would go on
			// returning the old group ID.
			this.m_groupId = id;
		}

		private void SetGroupID(int groupId)
		{
			this.m_groupId = groupId;
		}

		#region Private Data

			private int m_groupId;

		#endregion
	}
}
