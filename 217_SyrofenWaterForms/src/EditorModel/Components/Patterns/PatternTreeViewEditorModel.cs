using System;
using System.Data;
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
	/// <summary>
	/// Tree view editor model for patterns.
	/// </summary>
	public class PatternTreeViewEditorModel : TreeEditorModelBase, ISynchronizableTreeEditorModel
	{		
		#region Public Methods

		/////////////////////////////////////////////
		//
		// <summary>
		// Constructor sets initial properties.
		// </summary>
		//
		/////////////////////////////////////////////
		public PatternTreeViewEditorModel(ISupportElementManager amanager, PatternEditorModel aeditorModel,
			IMessageHandler ahandler, IApplicationModel aapplicationModel, IDictionary supportedPatternTypes) : base(ahandler)
		{
			m_supportedPatternTypes = supportedPatternTypes;
			m_editorModel = aeditorModel;
			m_managerPattern = amanager;
			m_applicationModel = aapplicationModel;
			// The supported-types dictionary may be keyed by the enum or by its int value, so each
			// category is checked both ways; transient support needs all three transient
			// categories present.
			m_boolSupportsTransientPatterns = (supportedPatternTypes.Contains((int)PatternCategoryEnum.OperationalPump) || 
				supportedPatternTypes.Contains(PatternCategoryEnum.OperationalPump)) &&
				(supportedPatternTypes.Contains((int)PatternCategoryEnum.OperationalTurbine) ||
				supportedPatternTypes.Contains(PatternCategoryEnum.OperationalTurbine)) &&
				(supportedPatternTypes.Contains((int)PatternCategoryEnum.OperationalValve) ||
				supportedPatternTypes.Contains(PatternCategoryEnum.OperationalValve));	
		}

		/// <summary>
		/// Sets the position by id.
		/// </summary>
		/// <param name="id">The id.</param>
		public void SetPositionById(int id)
		{
			// Moves the underlying editor model's current position so later Copy, ElementId and
			// Position-based removal act on this pattern.
			PatternEditorModel.SetPositionById(id);
		}

		/// <summary>
		/// Selects the pattern node model by id.
		/// </summary>
		/// <param name="id">The id.</param>
		public bool SelectPatternNodeModelById(int id)
		{
			// An id of -1 never matches a pattern, so the tree walk is skipped.
			if (id == -1)
			{
				return false;
			}

			// to avoid searching all nodes, might want to add a map from element-id to node object
			foreach (PatternTreeNodeModelBase root in GetRootTreeNodeModels())
			{
				ITreeNodeModel[] childen = root.GetChildTreeNodeModels();

				if (childen != null)
				{
					for (int i = 0; i < childen.Length; i++)
					{
						PatternTreeNodeModelBase child = (PatternTreeNodeModelBase)childen[i];

						// A pattern child with children of its own breaks the two-level assumption
						// the search relies on, so it fails loudly rather than missing nested
						// patterns.
						if (child.GetHasChildren())
						{
							throw new System.InvalidOperationException("Only root pattern-category nodes could have children at the time this was implemented.");
						}

						if (child.ElementID == id)
						{
							this.SelectedNodeModel = child;

							// Selection and editor position are kept in step so commands on the
							// selected node act on the same element.
							SetPositionById(id);
							
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Releases all resources used by this TreeEditorModel
		/// </summary>
		public override void Dispose()
		{
			if (m_listViewSynchronizationDetails != null)
			{
				m_listViewSynchronizationDetails.Dispose();
			}

			// Cleared after disposal so the SynchronizationDetails getter builds a new list model
			// if asked again.
			m_listViewSynchronizationDetails = null;

			base.Dispose();
		}

		public void FullRefresh()
		{
			OnTreeNodeChanged(this.GetRootTreeNodeModels(), TreeNodeChangedType.Reset);
		}

		public void AddPattern(PatternCategoryEnum apatternType)
		{
			// The category must be set before AddNew so the new pattern is created in that
			// category.
			PatternEditorModel.NewPatternCategory = apatternType;

			int position = PatternEditorModel.AddNew();

			// The id is read before Commit, from the position AddNew returned.
			int id = PatternEditorModel.ElementIdAt(position);
			
			PatternEditorModel.Commit();

			// RootNodes is keyed by the category's int value; it is only filled once
			// GetRootTreeNodeModels has run, and an unsupported category gives a null parent.
			base.AddElement(RootNodes[(int) apatternType] as ITreeNodeModel, id);
		}

		/// <summary>
		/// Adds the pattern.
		/// </summary>
		public void AddPattern()
		{
			// The selected node's Type is taken as the category, so this relies on the selection
			// being a category root or a pattern under it.
			PatternCategoryEnum type = (PatternCategoryEnum) base.SelectedNodeModel.Type;
			AddPattern(type);
		}

		/// <summary>
		/// Duplicates the pattern.
		/// </summary>
		public void DuplicatePattern()
		{
			PatternEditorModel.NewPatternCategory = (PatternCategoryEnum) base.SelectedNodeModel.Type;
			// Copy works on the editor model's current element, so the editor position must
			// already be on the selected pattern; ElementId is then read as the new copy's id.
			PatternEditorModel.Copy(PatternEditorModel.ElementId);

			int id = PatternEditorModel.ElementId;

			base.AddElement(RootNodes[base.SelectedNodeModel.Type] as ITreeNodeModel, id);
		}

		/// <summary>
		/// Allows the drop.
		/// </summary>
		/// <param name="asourceNodemodel">The asourcenodemodel.</param>
		/// <param name="atargetNodeModel">The atargetnodemodel.</param>
		public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
		{
			// A drop with either end missing is refused before the target is cast.
			if (null == atargetNodeModel || null == asourceNodemodel)
			{
				return false;
			}

			return ((PatternTreeNodeModelBase) atargetNodeModel).AllowDrop(asourceNodemodel);
		}

		/// <summary>
		/// Allows the edit.
		/// </summary>
		/// <param name="anodeModel">The anodemodel.</param>
		public override bool AllowEdit(ITreeNodeModel anodeModel)
		{
			// NOTE: should eventually implement AllowEdit, but because our
			// very limited windows forms implementations do not implement a notification key for
			// _now mouse button was pressed_ we can't implement effective behavior or tell
			// what was clicked on without being super dependent on winforms.
			// For now, we have defaulted to false, but if AllowLabelEdit is true, we still do the edit as
			// occurs via mouse clicking on winforms implemetnation.

			return false;
		}

		/// <summary>
		/// Allows the label edit.
		/// </summary>
		/// <param name="anodeModel">The anodemodel.</param>
		public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
		{
			if (null == anodeModel)
			{
				return false;
			}

			return ((PatternTreeNodeModelBase) anodeModel).AllowLabelEdit();
		}

		/// <summary>
		/// Determines whether allow new is specified tree node model.
		/// </summary>
		/// <param name="aparentNodeModelOrNull">The parent node model or null.</param>
		public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
		{
			if (null == aparentNodeModelOrNull)
			{
				return false;
			}

			return ((PatternTreeNodeModelBase) aparentNodeModelOrNull).AllowNew();
		}

		/// <summary>
		/// Allows the remove.
		/// </summary>
		/// <param name="anodeModel">The anodemodel.</param>
		public override bool AllowRemove(ITreeNodeModel anodeModel)
		{
			if (null == anodeModel)
			{
				return false;
			}

			return ((PatternTreeNodeModelBase) anodeModel).AllowRemove();
		}

		/// <summary>
		/// Commands the item for add.
		/// </summary>
		/// <param name="aparentNodeModelOrNull">The aparentnodemodelornull.</param>
		public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
		{
			return new CommandItem(TextManager.Current["newPattern"], new SimpleCommand( new CommandDelegate(this.AddPattern)));
		}

		/// <summary>
		/// Commits this instance.
		/// </summary>
		public override int Commit()
		{
			return PatternEditorModel.Commit();
		}

		/// <summary>
		/// Gets the checked.
		/// </summary>
		/// <param name="anodeModel">The anodemodel.</param>
		public override bool GetChecked(ITreeNodeModel anodeModel)
		{
			return ((PatternTreeNodeModelBase)anodeModel).GetChecked();
		}

		/// <summary>
		/// Gets the child tree node models.
		/// </summary>
		/// <param name="aparentNodeModel">The parent node model.</param>
		public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
		{
			return ((PatternTreeNodeModelBase)aparentNodeModel).GetChildTreeNodeModels();
		}

		/// <summary>
		/// Gets whether the node has children.
		/// </summary>
		/// <param name="anodeModel">The anodemodel.</param>
		public override bool GetHasChildren(ITreeNodeModel anodeModel)
		{
			return ((PatternTreeNodeModelBase)anodeModel).GetHasChildren();
		}

		/// <summary>
		/// Gets the index of the expanded image.
		/// </summary>
		/// <param name="anodeModel">The anodemodel.</param>
		public override int GetIndexOfExpandedImage(ITreeNodeModel anodeModel)
		{
			// Images 0 to 3 are their own expanded image; 7 and 8 are also returned unchanged, and
			// every other index falls back to 7.
			if( ((PatternTreeNodeModelBase) anodeModel).ImageIndex <= 3 )
            {
                //1-3 are the enumerated images... any higher images than that will not have an expanded counterpart
				return ((PatternTreeNodeModelBase) anodeModel).ImageIndex;
            }
            else if (((PatternTreeNodeModelBase)anodeModel).ImageIndex == 7) //If valve return the valve index
            {
                return ((PatternTreeNodeModelBase)anodeModel).ImageIndex;
            }
            else if (((PatternTreeNodeModelBase)anodeModel).ImageIndex == 8) //If valve relative closure return the valve index
            {
                return ((PatternTreeNodeModelBase)anodeModel).ImageIndex;
            }
            else
            {
                //For all other categories return the modifier pattern image...
                return 7;
            }
		}

		/// <summary>
		/// Gets the initially expanded.
		/// </summary>
		/// <param name="anodeModel">The anodemodel.</param>
		public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
		{
			return ((PatternTreeNodeModelBase)anodeModel).GetInitiallyExpanded();
		}

		/// <summary>
		/// Gets the label.
		/// </summary>
		/// <param name="anodeModel">The anodemodel.</param>
		public override string GetLabel(ITreeNodeModel anodeModel)
		{
			return ((PatternTreeNodeModelBase)anodeModel).GetLabel();
		}

		/// <summary>
		/// Gets the index of the image.
		/// </summary>
		/// <param name="anodeModel">The anodemodel.</param>
		public override int GetIndexOfImage(ITreeNodeModel anodeModel)
		{
			return ((PatternTreeNodeModelBase) anodeModel).ImageIndex;
		}

		/// <summary>
		/// Gets the root tree node models.
		/// </summary>
		public override ITreeNodeModel[] GetRootTreeNodeModels()
		{
			IList treeNodeModels = new ArrayList();

			// Root nodes are rebuilt from scratch on each call, so RootNodes only holds categories
			// supported now and entries point at the newest node objects.
			RootNodes.Clear();

			if( SupportedPatternTypes.Contains( PatternCategoryEnum.Hydraulic ) )
			{
				treeNodeModels.Add( new HydraulicRootPatternTreeNodeModel( PatternManager ) );
				RootNodes[(int)PatternCategoryEnum.Hydraulic] = treeNodeModels[treeNodeModels.Count - 1];
			}

			if( SupportedPatternTypes.Contains( PatternCategoryEnum.Constituent ) )
			{
				treeNodeModels.Add( new ConstituentRootPatternTreeNodeModel( PatternManager ) );
				RootNodes[(int)PatternCategoryEnum.Constituent] = treeNodeModels[treeNodeModels.Count - 1];
			}
							
			if( SupportedPatternTypes.Contains( PatternCategoryEnum.Pump ) )
			{
				treeNodeModels.Add( new PumpRootPatternTreeNodeModel( PatternManager ) );
				RootNodes[(int)PatternCategoryEnum.Pump] = treeNodeModels[treeNodeModels.Count - 1];
			}
			
			if( SupportedPatternTypes.Contains( PatternCategoryEnum.Reservoir ) )
			{
				treeNodeModels.Add( new ReservoirRootPatternTreeNodeModel( PatternManager ) );
				RootNodes[(int)PatternCategoryEnum.Reservoir] = treeNodeModels[treeNodeModels.Count - 1];
			}
			
			if( SupportedPatternTypes.Contains( PatternCategoryEnum.Valve ) )
			{
				treeNodeModels.Add( new ValveRootPatternTreeNodeModel( PatternManager ) );
				RootNodes[(int)PatternCategoryEnum.Valve] = treeNodeModels[treeNodeModels.Count - 1];
			}

            if (SupportedPatternTypes.Contains(PatternCategoryEnum.ValveRelativeClosure))
            {
                treeNodeModels.Add(new ValveRelativeClosureRootPatternTreeNodeModel(PatternManager));
                RootNodes[(int)PatternCategoryEnum.ValveRelativeClosure] = treeNodeModels[treeNodeModels.Count - 1];
            }
			
			// The three transient (operational) roots are added together, keyed only on the
			// operational valve category being supported, in the order valve, pump, turbine.
			if( SupportedPatternTypes.Contains( PatternCategoryEnum.OperationalValve ) )
			{
				treeNodeModels.Add( new OperationalTransientRootPatternTreeNodeModel( PatternCategoryEnum.OperationalValve, PatternManager ) );
				RootNodes[(int)PatternCategoryEnum.OperationalValve] = treeNodeModels[treeNodeModels.Count - 1];

				treeNodeModels.Add( new OperationalTransientRootPatternTreeNodeModel( PatternCategoryEnum.OperationalPump, PatternManager ) );
				RootNodes[(int)PatternCategoryEnum.OperationalPump] = treeNodeModels[treeNodeModels.Count - 1];

				treeNodeModels.Add( new OperationalTransientRootPatternTreeNodeModel( PatternCategoryEnum.OperationalTurbine, PatternManager ) );
				RootNodes[(int)PatternCategoryEnum.OperationalTurbine] = treeNodeModels[treeNodeModels.Count - 1];
			}

			if( SupportedPatternTypes.Contains( PatternCategoryEnum.EnergyUse ) )
			{
				treeNodeModels.Add( new PowerUsagePatternRootTreeNodeModel( PatternManager ) );
				RootNodes[(int)PatternCategoryEnum.EnergyUse] = treeNodeModels[treeNodeModels.Count - 1];
			}

			if (SupportedPatternTypes.Contains(PatternCategoryEnum.PressureSetting))
			{
				treeNodeModels.Add(new PressureSettingRootPatternTreeNodeModel(PatternManager));
				RootNodes[(int)PatternCategoryEnum.PressureSetting] = treeNodeModels[treeNodeModels.Count - 1];
			}

			// The roots come out in the fixed order of the checks above, not in dictionary order.
			ITreeNodeModel[] treeNodeModelArray = (ITreeNodeModel[]) ((ArrayList)treeNodeModels).ToArray(typeof(ITreeNodeModel));

			return treeNodeModelArray;
		}

		/// <summary>
		/// Determines whether [is category supported] [the specified aengineeringreference].
		/// </summary>
		/// <param name="aengineeringreference">The aengineeringreference.</param>
		/// <returns>
		/// 	<c>true</c> if [is category supported] [the specified aengineeringreference]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsCategorySupported(IEngineeringReference aengineeringreference)
		{
			// The category is read from the reference's PatternCategory field by its element id;
			// the reference must also be an IModelingElement or the cast throws.
			IField patternCategoryField = aengineeringreference.EngineeringReferenceField("PatternCategory");
			
			PatternCategoryEnum patternCategory =
				(PatternCategoryEnum)patternCategoryField.GetValue(aengineeringreference.Id);

			return this.SupportedPatternTypes.Contains(patternCategory);
		}

		/// <summary>
		/// Sets the expanded.
		/// </summary>
		/// <param name="anodeModel">The anodemodel.</param>
		/// <param name="aboolexpanded">if set to <c>true</c> [aboolexpanded].</param>
		public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
		{
			((PatternTreeNodeModelBase)anodeModel).SetExpanded(aboolexpanded);
		}
		#endregion

		#region ISynchronizableTreeEditorModel Members

		public void ImportFromLibrary(IEngineeringReference aengineeringreference)
		{
			// The flag is set for the whole import and cleared in finally, so it resets even when
			// adding or synchronising throws.
			IsSynchronizing = true;

			ISynchronizableTreeNodeModel nodeModel = null;

			try
			{
				IField patternCategoryField = aengineeringreference.EngineeringReferenceField("PatternCategory");
				PatternCategoryEnum patternCategory =
					(PatternCategoryEnum)patternCategoryField.GetValue(aengineeringreference.Id);

				this.AddPattern(patternCategory);
				// AddPattern leaves the new pattern selected through AddElement, so the selection
				// is taken as the imported node.
				nodeModel = (ISynchronizableTreeNodeModel) this.SelectedNodeModel;
                
				if (PatternManager.Exists(nodeModel.ElementID))
				{
					ISupportElement supportElement = (ISupportElement)this.PatternManager.Element(nodeModel.ElementID);
					supportElement.SynchronizeFrom(aengineeringreference);
				}
			}
			finally
			{
				IsSynchronizing = false;
			}

			// The tree is refreshed after the flag is cleared, then the new node is selected again
			// because the refresh may change selection.
			this.OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);

			if (nodeModel != null)
			{
				this.SelectedNodeModel = nodeModel;
			}
		}

		/// <summary>
		/// Exports to library.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="aengineeringlibrary">The aengineeringlibrary.</param>
		/// <param name="folder">The folder.</param>
		/// <param name="astringLibraryReferenceName">Name of the astring library reference.</param>
		public Guid[] ExportToLibrary(ISynchronizableTreeNodeModel node, IEngineeringLibrary
			aengineeringlibrary, ITreeElement folder, string astringLibraryReferenceName)
		{
			// Selection is saved because adding to the library and refreshing can move it; it is
			// put back in finally.
			ITreeNodeModel selectionSave = this.SelectedNodeModel;
			IsSynchronizing = true;

			try
			{
				if (PatternManager.Exists(node.ElementID))
				{
					ISupportElement supportElement =
						(ISupportElement)PatternManager.Element(
						node.ElementID);

					int position = aengineeringlibrary.Add();
					IEngineeringReference reference = (IEngineeringReference)aengineeringlibrary.Element(position);

					if (folder != null)
					{
						reference.ParentID = folder.Id;
					}

					// The order is needed: the reference first takes the pattern's data, then the
					// pattern takes back the reference's link so its library and reference Guids
					// point at the new entry.
					reference.SynchronizeFrom(supportElement);
					supportElement.SynchronizeFrom(reference);

					aengineeringlibrary.Commit();

					// The returned pair is library Guid then reference Guid; both are Guid.Empty
					// when the pattern no longer exists.
					return new Guid[] { supportElement.EngineeringLibraryGuid, supportElement.EngineeringReferenceGuid };
				}

				return new Guid[] { Guid.Empty, Guid.Empty };
			}
			finally
			{
				IsSynchronizing = false;
				OnTreeNodeChanged(new ITreeNodeModel[] { SelectedNodeModel }, TreeNodeChangedType.Reset);
				this.SelectedNodeModel = selectionSave;
			}
		}

		/// <summary>
		/// Connects to library.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="aengineeringreference">The aengineeringreference.</param>
		public void ConnectToLibrary(ISynchronizableTreeNodeModel node, IEngineeringReference aengineeringreference)
		{
			ITreeNodeModel selectionSave = this.SelectedNodeModel;

			if (PatternManager.Exists(node.ElementID))
			{
				ISupportElement supportElement =
					(ISupportElement) PatternManager.Element(
					node.ElementID);

				// Only links the pattern to the reference; no data is copied either way.
				supportElement.ConnectTo(aengineeringreference);

				OnTreeNodeChanged(new ITreeNodeModel[]{SelectedNodeModel}, TreeNodeChangedType.Reset);
				this.SelectedNodeModel = selectionSave;
			}
		}

		/// <summary>
		/// Gets the element id.
		/// </summary>
		/// <param name="anode">The anode.</param>
		public int GetElementID(ITreeNodeModel anode)
		{
			return
				((ISynchronizableTreeNodeModel) anode).ElementID;
		}
		
		/// <summary>
		/// Synchronizes from library.
		/// </summary>
		/// <param name="node">The node.</param>
		public void SynchronizeFromLibrary(ISynchronizableTreeNodeModel node)
		{
			ITreeNodeModel selectionSave = this.SelectedNodeModel;

			IsSynchronizing = true;

			try
			{
				// Unlike the import and export paths, existence of the element is not checked
				// before it is fetched.
				ISupportElement supportElement =
					(ISupportElement)PatternManager.Element(
					node.ElementID);

				if (EngineeringLibraryService.Exists(supportElement.EngineeringLibraryGuid,
					Product))
				{
					IEngineeringLibrary library =
						EngineeringLibraryService.EngineeringLibrary(
						supportElement.EngineeringLibraryGuid,
						Product);

					if (library != null)
					{
						if (library.IsSourceAvailable())
						{
							try
							{
								// A library held in document management is refreshed first so the
								// latest checked-in copy is read.
								if (library.IsInProjectWise)
								{
									IProjectWiseEngineeringLibrary projectWiseEngineeringLibrary =
										library as IProjectWiseEngineeringLibrary;

									projectWiseEngineeringLibrary.Refresh();
								}

								// This flag is always false, so the missing-element message is
								// always shown.
								bool boolNoProblems = false;

								if (library.Exists(supportElement.EngineeringReferenceGuid))
								{
									IEngineeringReference reference =
										library.GetEngineeringObject(
										supportElement.EngineeringReferenceGuid);

									supportElement.SynchronizeFrom(reference);
								}
								else
								{
									if (!boolNoProblems)
									{
										System.Windows.Forms.MessageBox.Show(
											TextManager.Current["sourceElementNotAvailable"],
											this.ApplicationModel.Description.Label);
									}
								}
							}
							catch (Syrofen.ProjectWiseFacade.ProjectWiseException prjWiseExc)
							{
								System.Windows.Forms.MessageBox.Show(prjWiseExc.FriendlyMessage,
									this.ApplicationModel.Description.Label);
							}
						}
						else
						{
							System.Windows.Forms.MessageBox.Show(
								TextManager.Current["sourceNotAvailable", library.Source],
								this.ApplicationModel.Description.Label);
						}
					}
				}
				else
				{
					// An unknown library Guid is only traced, with no message to the user.
					Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Error,
						this, "SynchronizeFromLibrary",
						"Synchronization failed: " + supportElement.Label);
				}
			}
			finally
			{
				IsSynchronizing = false;
			}

			// The flag is cleared before the refresh so handlers see synchronisation as finished.
			OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
			this.SelectedNodeModel = selectionSave;
		}

		/// <summary>
		/// Synchronizes to library.
		/// </summary>
		/// <param name="node">The node.</param>
		public void SynchronizeToLibrary(ISynchronizableTreeNodeModel node)
		{
			ITreeNodeModel selectionSave = this.SelectedNodeModel;
			IsSynchronizing = true;
			try
			{
				ISupportElement supportElement =
					(ISupportElement)
					PatternManager.Element(
					node.ElementID);

				if (EngineeringLibraryService.Exists(supportElement.EngineeringLibraryGuid,
					Product))
				{
					IEngineeringLibrary library =
						EngineeringLibraryService.EngineeringLibrary(
						supportElement.EngineeringLibraryGuid,
						Product);

					if (library != null)
					{
						if(library.IsSourceAvailable())
						{
							try
							{
								if (library.IsInProjectWise)
								{
									IProjectWiseEngineeringLibrary projectWiseEngineeringLibrary =
										library as IProjectWiseEngineeringLibrary;

									// Writing back needs the library checked out; it is checked
									// out only if it is not already, and is not checked in here.
									if (projectWiseEngineeringLibrary.IsCheckedOut() == false)
									{
										projectWiseEngineeringLibrary.CheckOut();
									}
								}

								bool boolNoProblems = false;

								if (library.Exists(supportElement.EngineeringReferenceGuid))
								{
									IEngineeringReference reference =
										library.GetEngineeringObject(
										supportElement.EngineeringReferenceGuid);

									reference.SynchronizeFrom(supportElement);
									// The library is committed only when the reference exists;
									// when it is missing nothing is written.
									library.Commit();
								}
								else
								{
									if (!boolNoProblems)
									{
										System.Windows.Forms.MessageBox.Show(
											TextManager.Current["sourceElementNotAvailable"],
											this.ApplicationModel.Description.Label);
									}
								}

								// The library is disposed only on the success path; a document
								// management exception skips this.
								library.Dispose();
							}
							catch (Syrofen.ProjectWiseFacade.ProjectWiseException prjWiseExc)
							{
								System.Windows.Forms.MessageBox.Show(prjWiseExc.FriendlyMessage,
									this.ApplicationModel.Description.Label);
							}
						}
						else
						{
							System.Windows.Forms.MessageBox.Show(
								TextManager.Current["sourceNotAvailable", library.Source],
								this.ApplicationModel.Description.Label);
						}							
					}
				}
				else
				{
					Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Error,
						this, "SynchronizeFromLibrary",
						"Synchronization failed: " + supportElement.Label);
				}
			}
			finally
			{
				IsSynchronizing = false;
			}

			OnTreeNodeChanged(new ITreeNodeModel[] { SelectedNodeModel }, TreeNodeChangedType.Reset);
			this.SelectedNodeModel = selectionSave;
		}

		/// <summary>
		/// Determines whether [is support element connected] [the specified node].
		/// </summary>
		/// <param name="node">The node.</param>
		/// <returns>
		/// 	<c>true</c> if [is support element connected] [the specified node]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsSupportElementConnected(ISynchronizableTreeNodeModel node)
		{
			int id = node.ElementID;

			// Ids below 1 do not name stored patterns, so they count as not connected.
			if (id < 1)
			{
				return false;
			}

			if (PatternManager.Exists(id))
			{
				ISupportElement supportElement =
					(ISupportElement)PatternManager.Element(id);

				bool sourceAvailable = false;
				bool elementExists = false;

				if (supportElement.EngineeringLibraryGuid != Guid.Empty &&
					supportElement.EngineeringReferenceGuid != Guid.Empty)
				{
					if (EngineeringLibraryService.Exists(supportElement.EngineeringLibraryGuid, Product))
					{
						IEngineeringLibrary library =
							EngineeringLibraryService.EngineeringLibrary(supportElement.EngineeringLibraryGuid,
							Product);

						// Availability and existence are checked in order, so an unreachable
						// source is never asked about the reference.
						sourceAvailable = library.IsSourceAvailable();

						if (sourceAvailable)
						{
							elementExists = library.Exists(supportElement.EngineeringReferenceGuid);
						}
					}
				}

				// Connected means both Guids are set, the library source is reachable and it still
				// holds the reference.
				return supportElement.EngineeringLibraryGuid != Guid.Empty &&
					supportElement.EngineeringReferenceGuid != Guid.Empty &&
					sourceAvailable && elementExists;
			}

			return false;
		}


		/// <summary>
		/// Refreshes this instance.
		/// </summary>
		public void Refresh()
		{
			FullRefresh();
		}

		/// <summary>
		/// Determines whether the specified node is synchronizable.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <returns>
		/// 	<c>true</c> if the specified node is synchronizable; otherwise, <c>false</c>.
		/// </returns>
		public bool IsSynchronizable(ISynchronizableTreeNodeModel node)
		{
			return node.IsSynchronizable;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets a value indicating whether [supports transient patterns].
		/// </summary>
		/// <value><c>true</c> if [supports transient patterns]; otherwise, <c>false</c>.</value>
		public bool SupportsTransientPatterns
		{
			get
			{
				return m_boolSupportsTransientPatterns;
			}
		}

		/// <summary>
		/// Gets the label.
		/// </summary>
		public override string Label
		{
			get
			{
				return TextManager.Current["PatternTreeViewEditorModel"];
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is dirty.
		/// </summary>
		/// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
		public override bool IsDirty
		{
			get
			{
				// Always false: changes go straight into the pattern editor model, which owns the
				// commit.
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether [supports check boxes].
		/// </summary>
		/// <value><c>true</c> if [supports check boxes]; otherwise, <c>false</c>.</value>
		public override bool SupportsCheckBoxes
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether [supports drag drop].
		/// </summary>
		/// <value><c>true</c> if [supports drag drop]; otherwise, <c>false</c>.</value>
		public override bool SupportsDragDrop
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is synchronizing.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is synchronizing; otherwise, <c>false</c>.
		/// 
		/// If we are currently already implementing a synchronization action, subsequent synchronization
		/// calls may occur.  This state allows us to implement a standard notion on when synchronization is currently active.
		/// </value>
		public bool IsSynchronizing
		{
			get
			{
				return m_boolIsSynchronizing;
			}
			set
			{
				m_boolIsSynchronizing = value;
			}
		}

		/// <summary>
		/// Gets the product.
		/// </summary>
		/// <value>The product.</value>
		public HmiProductBeta Product
		{
			get
			{
                return (HmiProductBeta)((ApplicationDescriptionBase)ApplicationModel.Description).HmiProduct;
			}
		}

		/// <summary>
		/// Gets the synchronization details.
		/// </summary>
		/// <value>The synchronization details.</value>
		public IListViewEditorModel SynchronizationDetails
		{
			get
			{
				if (m_listViewSynchronizationDetails == null)
				{
					// Built lazily on first use and released in Dispose.
					m_listViewSynchronizationDetails =
						new Syrofen.Framework.EditorModel.SynchronizationDetailListViewEditorModel(
						PatternManager, PatternEditorModel, ApplicationModel);
				}

				return m_listViewSynchronizationDetails;
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Adds the element basic.
		/// </summary>
		/// <param name="aparentNodeModel">The aparentnodemodel.</param>
		/// <param name="atype">The atype.</param>
		protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
		{
			return ((PatternTreeNodeModelBase)aparentNodeModel).NewChildPatternTreeNode(atype);
		}

		/// <summary>
		/// Drops the element basic.
		/// </summary>
		/// <param name="asourceNodeModel">The asourcenodemodel.</param>
		/// <param name="atargetNodeModel">The atargetnodemodel.</param>
		protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
		{
			PatternTreeNodeModelBase targetNodeModel = (PatternTreeNodeModelBase) atargetNodeModel;

			// The Position value is overwritten at once; the copy is made from the editor model's
			// current element, not from the source node.
			int id = PatternEditorModel.Position;
			id = PatternEditorModel.Copy(PatternEditorModel.ElementId);

			IPositioningFieldDefinition positioningFieldDefinition =
				PatternEditorModel.FieldDefinitionNamed("PatternCategory")
				as IPositioningFieldDefinition;

			// The copy is moved into the target category by setting its PatternCategory field; the
			// original stays where it was.
			positioningFieldDefinition.SetValueAt(id, (PatternCategoryEnum)targetNodeModel.Type);
		}

		/// <summary>
		/// Gets the node model path.
		/// </summary>
		/// <param name="anodeModel">The anodemodel.</param>
		public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
		{
			ArrayList list = new ArrayList(1);

			ITreeNodeModel loopNodeModel = anodeModel;
			list.Insert(0, loopNodeModel);

			// A node with identifier 0 is taken as a root, so its path is only itself; other nodes
			// get their category root put in front.
			if((int)anodeModel.Identifier != 0)
			{
				list.Insert(0, RootNodes[anodeModel.Type]);
			}

			ITreeNodeModel[] path = (ITreeNodeModel[])list.ToArray(typeof(ITreeNodeModel));

			return path;
		}

		/// <summary>
		/// Gets the parent node model path.
		/// </summary>
		/// <param name="anodeModel">The anodemodel.</param>
		protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
		{
			return GetNodeModelPath(anodeModel);
		}

		/// <summary>
		/// Removes the node basic.
		/// </summary>
		/// <param name="anodeModel">The anodemodel.</param>
		protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
		{
			IList indices = new ArrayList(1);
			// The editor model's current position is removed, not an index taken from the node, so
			// the position must be on the node's pattern.
			indices.Add(PatternEditorModel.Position);

			PatternEditorModel.RemoveIndices(indices);

			return true;
		}

		/// <summary>
		/// Sets the checked basic.
		/// </summary>
		/// <param name="anodeModel">The anodemodel.</param>
		/// <param name="aboolchecked">if set to <c>true</c> [aboolchecked].</param>
		protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
		{
		}

		/// <summary>
		/// Sets the label basic.
		/// </summary>
		/// <param name="anodeModel">The anodemodel.</param>
		/// <param name="alabel">The alabel.</param>
		protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
		{
			// The rename goes through an undoable action on the current project's undo manager so
			// it can be undone; the node's Identifier is used as the element id.
			UndoableDomainElementModifyLabelAction action =
				new UndoableDomainElementModifyLabelAction(50,
				PatternManager, (int)anodeModel.Identifier, alabel, (ApplicationModel as IDomainApplicationModel)
				.SupportElementEventChannel, (ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject as
				IDomainProject);

			IProject project = (ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject;
			action.DoAction(project.UndoManager);

			return true;
		}

		/// <summary>
		/// Validates the label.
		/// </summary>
		/// <param name="anodeModel">The anodemodel.</param>
		/// <param name="alabel">The alabel.</param>
		/// <param name="aerror">The aerror.</param>
		protected override bool ValidateLabel( ITreeNodeModel anodeModel, string alabel, ref string aerror )
		{
			// Every label is accepted here.
			return true;
		}
		#endregion

		#region Private Properties

		/// <summary>
		/// Gets the supported pattern types.
		/// </summary>
		/// <value>The supported pattern types.</value>
		private IDictionary SupportedPatternTypes
		{
			get
			{
				return m_supportedPatternTypes;
			}
		}

		/// <summary>
		/// Gets the pattern manager.
		/// </summary>
		private ISupportElementManager PatternManager
		{
			get
			{				
				return m_managerPattern;
			}
		}

		/// <summary> Gets the root nodes. </summary>
		private IDictionary RootNodes
		{
			get
			{
				return m_dictionaryRootNodes;
			}
		}

		private PatternEditorModel PatternEditorModel
		{
			get
			{
				return m_editorModel;
			}
		}

		private IApplicationModel ApplicationModel
		{
			get
			{
				return m_applicationModel;
			}
		}

		#endregion		

		#region Data

		private ISupportElementManager m_managerPattern;
		private IApplicationModel m_applicationModel;
		private PatternEditorModel m_editorModel;
		private bool m_boolIsSynchronizing = false;

		private IListViewEditorModel m_listViewSynchronizationDetails;
		/// <summary>
		/// Keyed by pattern category int value; rebuilt by GetRootTreeNodeModels.
		/// </summary>
		private IDictionary m_dictionaryRootNodes = new Hashtable(4);
		private IDictionary m_supportedPatternTypes;
		private bool m_boolSupportsTransientPatterns;
		#endregion		
	}


    /// <summary>
    /// repTreeModel for the pump category pattern root.
    /// </summary>
    public abstract class PumpPatternTreeNodeModelBase : PatternTreeNodeModelBase
    {
        public PumpPatternTreeNodeModelBase(int id, ISupportElementManager amanager) : base( PatternCategoryEnum.Pump, amanager, id){}
    }
}
