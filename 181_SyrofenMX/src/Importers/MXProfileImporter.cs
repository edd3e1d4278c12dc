using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.MX.Base;
using Syrofen.MX.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.MX.Import;

namespace Syrofen.MX.Importers
{
	/// <summary>
	/// Builds one domain profile for each profile element, in project map order.
	/// </summary>
	public class MXProfileImporter : MXElementProcessor
	{
		//Constructors
		//-------------------------------------
		public MXProfileImporter( MXProjectImporter proj ):base(proj)
		{
		}

		//Methods
		//--------------------------------
		public bool CreateAllProfiles ()
		{
			IDictionaryEnumerator profileElements = ProjectData.ProfileMap.GetEnumerator();

			if(profileElements == null) return false;

            ISelectionSetManager profileManager = DomainDataSet.ProfileManager;

            while (profileElements.MoveNext())
			{
				MXProfileElement profEl = profileElements.Value as MXProfileElement;

				if (profEl != null)
				{
                    // A profile slot is added before the null check, so if no element comes back
                    // an empty profile remains.
                    int listIndex = profileManager.Add();

                    IModelingElement element = profileManager.Element(listIndex);

                    

                    if (element != null)
                    {
                        ISelectionSet profile = element as ISelectionSet;

                        // The IDs are stored as a chain: first downstream node, then pipe,
                        // upstream node, pipe, upstream node, and so on.
                        HmIDCollection pipeIds = new HmIDCollection();

                        for (int j = 0; j < profEl.Links.Count; j++)
                        {
                            BuildProfileFromLinkIndex(profEl, pipeIds, j);
                        }

                        IField elementIDsField = profile.SelectionSetField("SelectionSetElementIDs");
                        SetValue(elementIDsField,listIndex,pipeIds);

                        IField labelField = profile.SelectionSetField("Label");
                        SetValue(labelField, listIndex, profEl.Name);
                    }
                }
			}
			return true;
		}

		//Method to return the id of the node with the given name
		public int NodeId (string nodeName)
		{
			if (nodeName != null)
			{
				MXNetworkNode node = (ProjectData as MXProjectImporter).Node(nodeName);

				if (node != null)
				{
					return node.HMId;
				}

			}

			// -1 means the node name was null or not found. It is added to profiles as is.
			return -1;
		}

		///<summary>
		///Adds the nodes and the pipe of the link at the given index to the collection.
		///Returns false if there is no link at that index.
		///</summary>
		public bool BuildProfileFromLinkIndex (MXProfileElement profile, HmIDCollection collection, int index)
		{
			if (index >= profile.Links.Count)
			{
				return false;
			}

			string linkName = profile.Links[index] as string;

			if (linkName != null)
			{
				MXNetworkPipe pipe = (ProjectData as MXProjectImporter).Pipe(linkName);

				if (pipe == null)
				{
					return false;
				}

				// The downstream node is added only for the first link, so consecutive links share
				// their nodes. A link name that does not resolve is skipped.
				if (collection.Count == 0)
				{
					int u = NodeId(pipe.DownstreamName());
					collection.Add(u);
				}

				collection.Add(pipe.HMId);

				int v = NodeId(pipe.UpstreamName());
				collection.Add(v);

				return true;
			}
			return false;
		}

		//Methods
		public void InitializeFields (bool useUdx)
		{
			base.InitializeFields(useUdx);
		}

		public override int DomainElementRefType()
		{
			return (int)DomainElementType.Profile;
		}
	}
}
