/*
 * Shows a button that opens a context menu of fields grouped by category; picking an entry raises
 * SelectionEnded with the chosen field and the item's text. The model, which is the loaded
 * UserControlModel, supplies the category-to-field-collection map and the Allow flags and include
 * test that filter it, so LoadUserControl must run before the menu is built. BuildFlyoutMenu
 * builds the menu lazily. It clears and rebuilds the menu when the model is dynamic or marked
 * dirty, and changing FilterFieldsByActiveSolver marks it dirty. FlyoutMenuBuilt is raised only
 * after a rebuild, so subscribers can adjust the new items.
 */
namespace Syrofen.Framework.Windows.Forms.Forms.Components
{
	#region Using Directives;

	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Data;
	using System.Windows.Forms;

	using Syrofen.Domain;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms.Application;
	using Syrofen.Framework.Windows.Forms.Components;
	using Syrofen.Support.Support;
	using Syrofen.Domain.ModelingObjects;

	#endregion

	/// <summary>
	/// Summary description for QuickAttributeSelectionUserControl.
	/// </summary>
	public class QuickAttributeSelectionUserControl : SyrofenUserControl
	{
		#region Windows Form Designer generated code

		// Required designer variable.
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button buttonSelector;
		/// <summary>
		/// Emptied when a rebuild is needed and refilled only when empty, so its item count is what
		/// decides whether a rebuild happens.
		/// </summary>
		private System.Windows.Forms.ContextMenu contextMenuFields;

		public QuickAttributeSelectionUserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();


		}
		/// <summary>
		/// The base load runs first because the model accessor reads UserControlModel. Copying the
		/// flag before building makes the first menu follow the designer setting.
		/// </summary>
		public override void LoadUserControl(Syrofen.Framework.Application.SyrofenContainerControlModel amodelUserControl)
		{
			base.LoadUserControl (amodelUserControl);
			
			QuickAttributeSelectionUserControlModel.FilterFieldsByActiveSolver = FilterFieldsByActiveSolver;

			BuildFlyoutMenu ();
		
		}
		/// <summary>
		/// Lets callers trigger the same path as a real button click: rebuild the menu if needed,
		/// then show it.
		/// </summary>
		public void PerformClick(object sender, EventArgs e)
		{
			buttonSelector_Click(sender, e);
		}

		[Category("Syrofen")]
		public string QuickAttributeButtonText
		{
			get
			{
				return this.buttonSelector.Text;
			}
			set
			{
				this.buttonSelector.Text = value;
			}
		}

		/*************************************************************/
		#region Public Event Declarations

		public event QuickAttributeSelectionEndedEventHandler	SelectionEnded;

		public event QuickAttributeSelectionFlyoutMenuBuiltEventHandler FlyoutMenuBuilt;

		#endregion
		/*************************************************************/

		bool m_boolFilterFieldsByActiveSolver = false;
		/// <summary>
		/// Acts only on a real change. Marking the model dirty makes the next BuildFlyoutMenu clear
		/// and rebuild the menu; before a model is loaded the value is only stored, and
		/// LoadUserControl pushes it later.
		/// </summary>
		public bool		FilterFieldsByActiveSolver
		{
			get
			{
				return m_boolFilterFieldsByActiveSolver;
			}
			set
			{
				if (m_boolFilterFieldsByActiveSolver != value)
				{
					m_boolFilterFieldsByActiveSolver = value;
					if (QuickAttributeSelectionUserControlModel != null)
					{
						QuickAttributeSelectionUserControlModel.IsDirty = true;
					}
				}
			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region private void InitializeComponent()
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(QuickAttributeSelectionUserControl));
			this.buttonSelector = new System.Windows.Forms.Button();
			this.contextMenuFields = new System.Windows.Forms.ContextMenu();
			this.SuspendLayout();
			// 
			// buttonSelector
			// 
			this.buttonSelector.AccessibleDescription = resources.GetString("buttonSelector.AccessibleDescription");
			this.buttonSelector.AccessibleName = resources.GetString("buttonSelector.AccessibleName");
			this.buttonSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonSelector.Anchor")));
			this.buttonSelector.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonSelector.BackgroundImage")));
			this.buttonSelector.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonSelector.Dock")));
			this.buttonSelector.Enabled = ((bool)(resources.GetObject("buttonSelector.Enabled")));
			this.buttonSelector.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonSelector.FlatStyle")));
			this.buttonSelector.Font = ((System.Drawing.Font)(resources.GetObject("buttonSelector.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this.buttonSelector, resources.GetString("buttonSelector.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this.buttonSelector, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonSelector.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this.buttonSelector, resources.GetString("buttonSelector.HelpString"));
			this.buttonSelector.Image = ((System.Drawing.Image)(resources.GetObject("buttonSelector.Image")));
			this.buttonSelector.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonSelector.ImageAlign")));
			this.buttonSelector.ImageIndex = ((int)(resources.GetObject("buttonSelector.ImageIndex")));
			this.buttonSelector.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonSelector.ImeMode")));
			this.buttonSelector.Location = ((System.Drawing.Point)(resources.GetObject("buttonSelector.Location")));
			this.buttonSelector.Name = "buttonSelector";
			this.buttonSelector.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonSelector.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonSelector, ((bool)(resources.GetObject("buttonSelector.ShowHelp"))));
			this.buttonSelector.Size = ((System.Drawing.Size)(resources.GetObject("buttonSelector.Size")));
			this.buttonSelector.TabIndex = ((int)(resources.GetObject("buttonSelector.TabIndex")));
			this.buttonSelector.Text = resources.GetString("buttonSelector.Text");
			this.buttonSelector.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonSelector.TextAlign")));
			this.buttonSelector.Visible = ((bool)(resources.GetObject("buttonSelector.Visible")));
			this.buttonSelector.Click += new System.EventHandler(this.buttonSelector_Click);
			// 
			// contextMenuFields
			// 
			this.contextMenuFields.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenuFields.RightToLeft")));
			// 
			// QuickAttributeSelectionUserControl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.buttonSelector);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "QuickAttributeSelectionUserControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);
		}
		#endregion

		#endregion

		/*************************************************************/
		#region Model Implemented Properties

		private QuickAttributeSelectionUserControlModel QuickAttributeSelectionUserControlModel
		{
			get 
			{
				// Null before LoadUserControl. A model of any other type throws
				// InvalidCastException here.
				return (QuickAttributeSelectionUserControlModel)this.UserControlModel;
			}
		}

		#endregion
		/*************************************************************/

		#region Flyout Menu Code

		public void BuildFlyoutMenu()
		{
			// A dynamic model rebuilds on every call; otherwise the menu is rebuilt only when the
			// model is dirty. The flag is copied again before the items are cleared.
			if (( QuickAttributeSelectionUserControlModel.IsDynamicMenu ) ||
				( QuickAttributeSelectionUserControlModel.IsDirty ))
			{
				QuickAttributeSelectionUserControlModel.FilterFieldsByActiveSolver = FilterFieldsByActiveSolver;

				this.contextMenuFields.MenuItems.Clear ();
			}

			// True on the first build and after a clear. A fresh map is fetched from the model
			// each time.
			if ( this.contextMenuFields.MenuItems.Count == 0 )
			{
				this.m_CategoryToFieldCollectionMap = QuickAttributeSelectionUserControlModel.InitializeMap();
				this.contextMenuFields.MenuItems.AddRange(GetMenuItemsFromMap());
				OnFlyoutMenuBuilt(new QuickAttributeSelectionFlyoutMenuBuiltEventArgs(this.contextMenuFields));
			}
		}

		#region GetMenuItemsFromMap
		/// <summary>
		/// This method build the Menu Items from the Map
		/// </summary>
		public MenuItem[] GetMenuItemsFromMap()
		{
			// Category names are sorted as strings. Each category with at least one accepted field
			// becomes a submenu of sorted field labels, and categories with none are left out.
			ArrayList menuItemList = new ArrayList ( this.CategoryToFieldCollectionMap.Count );

			IDictionaryEnumerator fieldDictionaryEnumerator = this.CategoryToFieldCollectionMap.GetEnumerator();

			ArrayList categoryList = new ArrayList ( this.CategoryToFieldCollectionMap.Count );
			while(fieldDictionaryEnumerator.MoveNext())
			{
				categoryList.Add(fieldDictionaryEnumerator.Key.ToString());
			}

			categoryList.Sort();
			for(int i = 0 ; i < categoryList.Count; i++)
			{
				MenuItem categoryMenuItem = null;
				FieldCollection fieldCollection = (FieldCollection)this.CategoryToFieldCollectionMap[(string)categoryList[i]];
				FieldCollection.IFieldCollectionEnumerator fieldEnumerator = fieldCollection.GetEnumerator();
				ArrayList fieldNames = new ArrayList ( fieldCollection.Count );
				// Recreated for each category, so it only ever holds the current category's
				// labels. Menu items keep their field directly, so losing earlier entries does no
				// harm.
				this.m_FieldLabelToFieldMap = new Hashtable ( 100 );

				while(fieldEnumerator.MoveNext())
				{
					// The branches are tested in order, and only the first match applies:
					// collection, geometry, non-reference modeling element, int or double
					// reference, then everything else.
					if(fieldEnumerator.Current is ICollectionField)
					{
						if (( QuickAttributeSelectionUserControlModel.AllowCollectionFields) &&  
							( QuickAttributeSelectionUserControlModel.IsFieldInIncluded(fieldEnumerator.Current)))
						{
							fieldNames.Add(fieldEnumerator.Current.Label);

							if( !this.FieldLabelToFieldMap.Contains(fieldEnumerator.Current.Label) )
							{
								this.FieldLabelToFieldMap.Add(fieldEnumerator.Current.Label,fieldEnumerator.Current);
							}

						}
					}
					else if(fieldEnumerator.Current is IGeometryField)
					{
						if (( QuickAttributeSelectionUserControlModel.AllowGeometryFields) &&  
							( QuickAttributeSelectionUserControlModel.IsFieldInIncluded(fieldEnumerator.Current)))
						{
							fieldNames.Add(fieldEnumerator.Current.Label);

							if( !this.FieldLabelToFieldMap.Contains(fieldEnumerator.Current.Label) )
							{
								this.FieldLabelToFieldMap.Add(fieldEnumerator.Current.Label,fieldEnumerator.Current);
							}

						}
					}
					else if((fieldEnumerator.Current is IModelingElementField) &&
						(fieldEnumerator.Current.FieldDataType != FieldDataType.IntReference) &&
						(fieldEnumerator.Current.FieldDataType != FieldDataType.DoubleReference))
					{
						if (( QuickAttributeSelectionUserControlModel.AllowModelingElementFields) &&  
							( QuickAttributeSelectionUserControlModel.IsFieldInIncluded(fieldEnumerator.Current)))
						{
							fieldNames.Add(fieldEnumerator.Current.Label);

							if( !this.FieldLabelToFieldMap.Contains(fieldEnumerator.Current.Label) )
							{
								this.FieldLabelToFieldMap.Add(fieldEnumerator.Current.Label,fieldEnumerator.Current);
							}

						}
					}
					else if((fieldEnumerator.Current.FieldDataType == FieldDataType.IntReference )||(fieldEnumerator.Current.FieldDataType == FieldDataType.DoubleReference))
					{
						// Reference fields appear only when int fields are allowed. In the
						// double-representation case below, IsFieldInIncluded is not consulted.
						if( QuickAttributeSelectionUserControlModel.AllowIntFields )
						{
							if( QuickAttributeSelectionUserControlModel.HasDoubleReferenceFieldRepresentation )
							{

								#region ( "Reference Id"/"Reference"
								// Two entries are added, an integer-identifier label and a
								// string-identifier label, both formatted from text resources
								// around the field label and both mapped to the same field; the
								// item text is what tells a handler which one was picked.
								string FieldIntegerName = TextManager.Current["IntegerIdentifierForIndirectField",fieldEnumerator.Current.Label];
								fieldNames.Add(FieldIntegerName);

								if( !this.FieldLabelToFieldMap.Contains(FieldIntegerName) )
								{
									this.FieldLabelToFieldMap.Add(FieldIntegerName,fieldEnumerator.Current);
								}
								string FieldStringName = TextManager.Current["StringIdentifierForIndirectField",fieldEnumerator.Current.Label];
								fieldNames.Add(FieldStringName);

								if( !this.FieldLabelToFieldMap.Contains(FieldStringName) )
								{
									this.FieldLabelToFieldMap.Add(FieldStringName,fieldEnumerator.Current);
								}
								#endregion
							}
							else
							{
								if (( QuickAttributeSelectionUserControlModel.AllowIntFields) &&  
									( QuickAttributeSelectionUserControlModel.IsFieldInIncluded(fieldEnumerator.Current)))
								{
									fieldNames.Add(fieldEnumerator.Current.Label);

									if( !this.FieldLabelToFieldMap.Contains(fieldEnumerator.Current.Label) )
									{
										this.FieldLabelToFieldMap.Add(fieldEnumerator.Current.Label,fieldEnumerator.Current);
									}
								}
							}
						}
					}
					else 
					{
						// When int fields are allowed, any other field needs only the include
						// test. Otherwise only unitized fields are added, and with no include
						// check.
						if( QuickAttributeSelectionUserControlModel.AllowIntFields )
						{
							if (( QuickAttributeSelectionUserControlModel.AllowIntFields) &&  
								( QuickAttributeSelectionUserControlModel.IsFieldInIncluded(fieldEnumerator.Current)))
							{
								fieldNames.Add(fieldEnumerator.Current.Label);

								if( !this.FieldLabelToFieldMap.Contains(fieldEnumerator.Current.Label) )
								{
									this.FieldLabelToFieldMap.Add(fieldEnumerator.Current.Label,fieldEnumerator.Current);
								}
							}
						}
						else if( fieldEnumerator.Current is IUnitizedField )
						{
							// If two fields in one category share a label, the label is listed
							// twice but the map keeps the first field, so both items carry that
							// field.
							fieldNames.Add(fieldEnumerator.Current.Label);

							if( !this.FieldLabelToFieldMap.Contains(fieldEnumerator.Current.Label) )
							{
								this.FieldLabelToFieldMap.Add(fieldEnumerator.Current.Label,fieldEnumerator.Current);
							}
						}
					}
				}

				// Sorting after collection makes the item order independent of the order in which
				// the collection enumerates.
				fieldNames.Sort();
				if(fieldNames.Count > 0 )
				{
					categoryMenuItem = new MenuItem((string)categoryList[i]);

					for(int j = 0 ; j < fieldNames.Count ; j++)
					{
						QuickAttributeSelectionMenuItem fieldMenuItem = 
							new QuickAttributeSelectionMenuItem((string)fieldNames[j],(IField)this.FieldLabelToFieldMap[(string)fieldNames[j]]);
						fieldMenuItem.Click += new EventHandler(this.fieldMenuItem_Click);
						categoryMenuItem.MenuItems.Add(fieldMenuItem);
					}
					menuItemList.Add(categoryMenuItem);
				}
			}
	
			// Copied into a typed array because the menu's AddRange needs MenuItem[].
			MenuItem[] retMenuItems = new MenuItem[menuItemList.Count];
	
			for(int i = 0 ; i < menuItemList.Count ; i++)
			{
				retMenuItems[i] = (MenuItem)menuItemList[i];
			}
			return retMenuItems;
		}
		#endregion
		private void buttonSelector_Click(object sender, EventArgs e)
		{
			BuildFlyoutMenu();
			// Rebuilds first if needed, then opens the menu at the button's top-right corner,
			// Point(Width, 0) relative to the button.
			this.contextMenuFields.Show( buttonSelector, new Point(buttonSelector.Width,0));
		}

		private void fieldMenuItem_Click(object sender, EventArgs e)
		{
			// Sender is always a QuickAttributeSelectionMenuItem, since only those items get this
			// handler.
			OnSelectionEnded(new QuickAttributeSelectionEventArgs(((QuickAttributeSelectionMenuItem)sender).Field,((QuickAttributeSelectionMenuItem)sender).Text));
		}

		#region Helper Events

		private void OnSelectionEnded(QuickAttributeSelectionEventArgs e)
		{
			// The null check avoids a NullReferenceException when nothing has subscribed.
			if (SelectionEnded != null)
				SelectionEnded(this,e);
		}

		private void OnFlyoutMenuBuilt(QuickAttributeSelectionFlyoutMenuBuiltEventArgs e)
		{
			if (FlyoutMenuBuilt != null)
				FlyoutMenuBuilt(this,e);
		}
		#endregion

		#endregion

		#region Data Members

		private IDictionary m_FieldLabelToFieldMap = null;
		/// <summary>
		/// Replaced with the model's fresh map on every menu rebuild.
		/// </summary>
		private IDictionary m_CategoryToFieldCollectionMap = null;

		#endregion

		#region Accessors - Private

		private IDictionary FieldLabelToFieldMap
		{
			get
			{
				return m_FieldLabelToFieldMap;
			}
		}

		private IDictionary CategoryToFieldCollectionMap
		{
			get
			{
				return m_CategoryToFieldCollectionMap;
			}
		}

		#endregion
	}

}
