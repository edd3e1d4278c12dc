/*
 * Shows a checkable list of features to publish, with three views chosen in a combo box: a
 * user-ordered priority view, a view grouped by icon, and an alphabetical view. SetFeatures builds
 * one ItemsControlItem per feature. Each view is rebuilt from those same item objects, so checks
 * and the current selection carry over when the view changes. In the priority view, the row order
 * can be changed by drag and drop or from the context menu, and it is written back to each feature
 * as a Priority value in a custom attribute. Rows are owner-drawn, and the control raises events
 * when checks or the selection change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Bentley.Map.Mobile.Shared;
using Bentley.Geospatial.MapQuery;

namespace Bentley.Map.Mobile.Publisher.UI
{
    ///<summary>Form control used to input and manage features.</summary>
    public class FeatureList : UserControl
    {
        /// <summary>EventHandler used to check the features.</summary>
        public event EventHandler CheckedFeaturesChanged;

        /// <summary>Occurs when the checked feature changes.</summary>
        public event EventHandler<CheckedFeatureArgs> CheckedFeatureChanged;

        /// <summary>
        /// Returns the selected feature.
        /// </summary>
        public Feature SelectedFeature
        {
            get
            {
                // The result is null unless exactly one row is selected and that row's Tag holds
                // an ItemsControlItem.
                if (1 == m_featuresListView.SelectedIndices.Count)
                {
                    ItemsControlItem<Feature> item = m_featuresListView.SelectedItems[0].Tag as ItemsControlItem<Feature>;
                    if (null != item)
                        return item.Value;
                }
                return null;
            }
        }

        #region private member variables

        /// <summary>FeatureList Column name</summary>
        private const string FEATURE_COLUMN_1 = "Column1";

        /// <summary>
        /// These three values are combo-box indices, so they must match the order in which
        /// InitializeUI adds the mode names.
        /// </summary>
        private const int PriorityMode = 0;

        private const int GisMode = 1;

        private const int AlphabeticMode = 2;

        /// <summary>
        /// A value of -1 means no view is showing yet. ListMode_SelectedIndexChanged reads this
        /// field to tell whether it is leaving the priority view.
        /// </summary>
        private int m_lastModeIndex = -1;

        /// <summary>
        /// Holds one item per feature, sorted by display name. The other two collections hold these
        /// same item objects, and their Checked flags are what CheckedFeatures reports.
        /// </summary>
        private List<ItemsControlItem<Feature>> m_allFeatures;

        /// <summary>
        /// Holds the priority view's row order. Null means the order must be worked out again from
        /// the features' stored priorities the next time that view opens.
        /// </summary>
        private List<ItemsControlItem<Feature>> m_prioritizedFeatures;

        /// <summary>
        /// A lazily built cache that maps an icon key to its features. SetFeatures resets it to
        /// null.
        /// </summary>
        private Dictionary<string, List<ItemsControlItem<Feature>>> m_groupedFeatures;

        private System.ComponentModel.IContainer components = null;
        private DraggableListView m_featuresListView;
        private ComboBox m_listMode;
        private ContextMenuStrip m_featureContextMenu;
        private ToolStripMenuItem m_publishAllMenuItem;
        private ToolStripMenuItem m_publishNoneMenuItem;
        private ToolStripMenuItem m_bringForwardMenuItem;
        private ToolStripMenuItem m_bringToFrontMenuItem;
        private ToolStripMenuItem m_sendBackwardMenuItem;
        private ToolStripMenuItem m_sendToBackMenuItem;
        private ToolStripMenuItem m_browseMenuItem;
        private ToolStripSeparator m_prioritySeparator;
        private ToolStripSeparator m_browseSeparator;
        private TableLayoutPanel tableLayoutPanel1;
        private Label m_publishFeaturesExplanationLabel;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public FeatureList()
        {
            InitializeComponent();
            InitializeUI();
        }

        private void m_featuresListView_SizeChanged ( object sender, EventArgs e )
            {
            // Keeps the single column just narrower than the list. For example, with a width of
            // 194 and a 17-pixel scroll bar, the column becomes 194 - 17 - 5 = 172.
            if (m_featuresListView.Columns.Count > 0)
                {
                // Maintains one columns as full width by adjusting column width when panel size changes.
                m_featuresListView.Columns[0].Width = m_featuresListView.Width - SystemInformation.VerticalScrollBarWidth - 5;
                }
            }

        /// <summary>
        /// Sets the text strings for the UI.
        /// </summary>
        private void InitializeUI()
            {
            m_publishFeaturesExplanationLabel.Text = Res.Please_choose_features;

            // The -2 width asks the ListView to size the column to its header. It is replaced by
            // the control's width further down.
            m_featuresListView.Columns.Add(FEATURE_COLUMN_1, null, -2);

            // The order of these items defines the indices PriorityMode, GisMode and
            // AlphabeticMode.
            m_listMode.Items.Add(Res.Display_Order);
            m_listMode.Items.Add(Res.By_Type);
            m_listMode.Items.Add(Res.Alphabetic);
          
            m_publishAllMenuItem.Text = Res.ContextMenu_Publish_All;
            m_publishNoneMenuItem.Text = Res.ContextMenu_Publish_None;
            m_bringForwardMenuItem.Text = Res.ContextMenu_Bring_Forward;
            m_bringToFrontMenuItem.Text = Res.ContextMenu_Bring_to_Front;
            m_sendBackwardMenuItem.Text = Res.ContextMenu_Send_Backward;
            m_sendToBackMenuItem.Text = Res.ContextMenu_Send_to_Back;
            m_browseMenuItem.Text = Res.ContextMenu_Browse;

            m_featuresListView.SmallImageList = GisTypeImages.GetGisTypeImageList();
            m_featuresListView.FullRowSelect = true;
            m_featuresListView.Columns[0].Width = m_featuresListView.Width;
            }

        /// <summary>
        /// The four move items and their separator are shown only in the priority view, because
        /// only that view has a row order to change.
        /// </summary>
        private void UpdatePriorityContextMenu(bool visible)
        {
            m_bringForwardMenuItem.Visible = visible;
            m_bringToFrontMenuItem.Visible = visible;
            m_sendBackwardMenuItem.Visible = visible;
            m_sendToBackMenuItem.Visible = visible;
            m_prioritySeparator.Visible = visible;
        }

        /// <summary>
        /// Sets the available and selected features.
        /// </summary>
        /// <param name="allFeatures">All features.</param>
        /// <param name="selectedFeatures">Selected features.</param>
        public void SetFeatures(IEnumerable<Feature> allFeatures, IEnumerable<Feature> selectedFeatures)
        {
            // This is reset before ClearPriorities runs. The -1 change sets m_lastModeIndex to -1
            // without copying the old rows into m_prioritizedFeatures, which is then cleared. It
            // also makes sure the later change to 0 really fires SelectedIndexChanged.
            m_listMode.SelectedIndex = -1;

            //clear the priority custom attribute stored locally. 
            ClearPriorities(allFeatures, selectedFeatures);

            // When there is no selection, every feature starts checked. The short-circuit in the
            // lambda below also means selectedFeatures.Contains is never called while it is null.
            bool defaultCheck = false;
            // New items are ordered by display name. The alphabetical view relies on this order as
            // it stands.
            if (selectedFeatures == null || selectedFeatures.Count() == 0)
            {
                //by default, all features are checked by the order
                defaultCheck = true;
            }

            //Initiate all features.
            if (allFeatures != null)
                m_allFeatures = new List<ItemsControlItem<Feature>>(allFeatures.Select(feature => new ItemsControlItem<Feature>(feature.DisplayName, feature, defaultCheck || selectedFeatures.Contains(feature))).ToList()).OrderBy(item => item.DisplayName).ToList();
            else
                m_allFeatures = new List<ItemsControlItem<Feature>>();
            
            //Load the default feature list view.
            m_listMode.SelectedIndex = 0;

            //Reset the grouped features.
            m_groupedFeatures = null;
        }

        /// <summary>
        /// Clear the priority custom attribute stored locally.
        /// </summary>
        /// <param name="allFeatures"></param>
        /// <param name="selectedFeatures"></param>
        private void ClearPriorities(IEnumerable<Feature> allFeatures, IEnumerable<Feature> selectedFeatures)
        {
            // On the first call there is no earlier list, so no cached order or attributes are
            // cleared.
            if (m_allFeatures == null)
                return;

            //clear the priority.
            m_prioritizedFeatures = null;

            // Only features left out of the selection lose their ClassPriority attribute, so
            // selected features keep whatever priority they had.
            IEnumerable<Feature> priorityFeaturesToClear = allFeatures.Except(selectedFeatures ?? Enumerable.Empty<Feature>());
            string key = "ClassPriority";
            foreach (var feature in priorityFeaturesToClear)
            {
                Util.CustomAttributesHelper.RemoveCustomAttribute(feature, key);
            }
        }

        /// <summary>
        /// Returns all the checked features
        /// </summary>
        public List<Feature> CheckedFeatures
        {
            get
            {
                // The features come back in m_allFeatures order, which is alphabetical, not in the
                // order shown on screen.
                return m_allFeatures.Where(controlItem => controlItem.Checked)
                    .Select(controlItem => controlItem.Value)
                    .ToList();
            }
        }

        /// <summary>
        /// Returns the number of selected list view items.
        /// </summary>
        public int SelectedIndicesCount
        {
            get
            {
                return m_featuresListView.SelectedIndices.Count;
            }
        }

        /// <summary>
        /// Raises the event that the checked features have changed.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnSelectedFeaturesChanged(EventArgs e)
        {
            // The delegate is copied to a local so that a handler removed after the null test
            // cannot cause a null call.
            EventHandler handler = CheckedFeaturesChanged;
            if (handler != null)
            {
                handler( this, e );
            }
        }

        /********************************************/

        #region priority mode
        private void ToPriorityMode()
        {
            // The selection is captured before the rows are cleared, so the same features can be
            // selected again once the rows are rebuilt.
            var selectedItems = GetSelectedItems();

            // Only this view accepts drops, because only here does row order mean anything.
            m_featuresListView.AllowDrop = true;

            bool usingDefaultPriority = false;

            Counters.Reset("PrioritizedFeatures");

            // When no order is cached, it is built from the stored priorities. In that case the
            // row positions must be written back afterwards, at the usingDefaultPriority step.
            if (m_prioritizedFeatures == null)
            {
                m_prioritizedFeatures = SortFeatures( m_allFeatures );
                usingDefaultPriority = true;
            }

            // put the features in priority order
            m_featuresListView.Items.Clear();
            // Groups are removed so that rows left over from the grouped view are not shown under
            // group headers.
            m_featuresListView.Groups.Clear();

            Counters.Reset("PrioritizedFeatures");
            // The index starts at 1 and only appears in the row text in debug mode.
            int index = 1;
            foreach (var item in m_prioritizedFeatures)
            {
                var listViewItem = CreateListViewItem(item, index++);

                m_featuresListView.Items.Add(listViewItem);
                Counters.Increment("PrioritizedFeatures");

                // This works because every view uses the same ItemsControlItem instances, so items
                // found in the old rows match items in the new lists.
                if (selectedItems.Contains(item))
                {
                    listViewItem.Selected = true;
                }
            }

            // This renumbers every row as 0..n-1 from its position. Features with no stored
            // priority get one, and gaps between stored values close up.
            if ( usingDefaultPriority )
                UpdatePriority();

            //Set the context menu for feature list as priority mode.
            UpdatePriorityContextMenu(true);            
        }

        /// <summary>
        /// The other views pass -1 here, because the index is only meaningful in the priority view.
        /// </summary>
        private ListViewItem CreateListViewItem(ItemsControlItem<Feature> item)
            {
            return CreateListViewItem(item, -1);
            }

        private ListViewItem CreateListViewItem(ItemsControlItem<Feature> item, int index)
        {
            ListViewItem listViewItem;
            if (Util.ConfigVar.GetDebugMode())
                listViewItem = new ListViewItem(string.Format("{0} - {1}", item.DisplayName, index));
            else
                listViewItem = new ListViewItem(item.DisplayName);
            // The Tag links the row back to its shared item. Every handler casts it back to
            // ItemsControlItem<Feature>, so it must always be set.
            listViewItem.Checked = item.Checked;
            listViewItem.Tag = item;
            listViewItem.ImageKey = item.Value.Icon;
            return listViewItem;
        }

        private List<ItemsControlItem<Feature>> GetSelectedItems()
        {
            var selectedItems = new List<ItemsControlItem<Feature>>();
            if (m_featuresListView.SelectedItems.Count > 0)
            {
                foreach (ListViewItem selectedItem in m_featuresListView.SelectedItems)
                {
                    // The cast assumes that every row was made by CreateListViewItem.
                    selectedItems.Add((ItemsControlItem<Feature>)selectedItem.Tag);
                }
            }
            return selectedItems;
        }
        #endregion

        /********************************************/

        #region Gis type mode

        private void ToGisTypeMode()
        {
            var selectedItems = GetSelectedItems();

            // Drops are turned off here, so dragging cannot reorder rows outside the priority
            // view.
            m_featuresListView.AllowDrop = false;

            m_featuresListView.Items.Clear();

            
            // The grouping is built only once per SetFeatures call, then reused each time this
            // view opens.
            if (m_groupedFeatures == null)
            {
                LoadGroups();
            }

            // enqueue the list view groups
            ListViewGroup[] groups = new ListViewGroup[m_groupedFeatures.Count];
            int groupCount = 0;
            foreach (var pair in m_groupedFeatures)
            {
                // The icon key itself is used as the group header text.
                var group = new ListViewGroup(pair.Key, HorizontalAlignment.Left);
                foreach (var item in pair.Value)
                {
                    
                    var listViewItem = CreateListViewItem(item);
                    listViewItem.Group = group;
                    m_featuresListView.Items.Add(listViewItem);

                    if (selectedItems.Contains(item))
                    {
                        listViewItem.Selected = true;
                    }
                }
                groups[groupCount] = group;
                groupCount++;
            }

            // All groups are added in one call, after every row has been given a group.
            m_featuresListView.Groups.AddRange(groups);

            //Clear the context menu
            UpdatePriorityContextMenu(false);
        }

        /// <summary>
        /// Groups the features by their icon
        /// </summary>
        private void LoadGroups()
        {
             // This groups all features by their icon key, then re-inserts the groups in ascending
             // key order. The features inside each group are then ordered by display name.
             m_groupedFeatures = new Dictionary<string, List<ItemsControlItem<Feature>>>();
            //iterate over all the features and create a new category if it does not exist
             foreach (var item in m_allFeatures)
            {
                string featureIcon = item.Value.Icon;
                // A group is created the first time its icon key appears.
                if (!m_groupedFeatures.ContainsKey(featureIcon))
                {
                    m_groupedFeatures.Add(featureIcon, new List<ItemsControlItem<Feature>>());
                }
                m_groupedFeatures[featureIcon].Add(item);
            }
            
            // order by category 
            m_groupedFeatures = m_groupedFeatures.OrderBy(featureWithCategory => featureWithCategory.Key)
                .ToDictionary(featureWithCategory => featureWithCategory.Key,
                                        featureWithCategory => featureWithCategory.Value);

            // order the features of each category by display name
            foreach (var featuresInCategory in m_groupedFeatures)
            {
                var orderedList = featuresInCategory.Value.OrderBy(item => item.DisplayName).ToList();
                // The list is sorted in place, not replaced in the dictionary, because changing
                // dictionary entries while enumerating it would throw.
                featuresInCategory.Value.Clear();
                featuresInCategory.Value.AddRange(orderedList);
            }
        }

        #endregion

        /********************************************/
        #region Events

        private void PriorityListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // The row's Tag gives the shared item. Copying the check state onto it keeps
            // CheckedFeatures in step with the checkboxes in every view.
            var item = (ItemsControlItem<Feature>)e.Item.Tag;
            //item.Value is the corresponding Item
            var args = CreateSelectedFeatureArgs(item.Value);

            // the ItemChecked event occurs after the change has been performed, therefore the item will
            // already contain the correct value
            item.Checked = e.Item.Checked;
            // This raises CheckedFeaturesChanged and passes CheckedFeatureArgs as the event's
            // EventArgs.
            OnSelectedFeaturesChanged(args);
        }
        
        /// <summary>
        /// If the user CTRL+A's select all the items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PriorityListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.A && e.Control)
            {
                foreach (ListViewItem item in m_featuresListView.Items)
                {
                    item.Selected = true;
                }
                // Suppressing the key press stops the ListView from also handling Ctrl+A itself.
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Priority is the ordering of the m_PriorityListView ordered by priority.
        /// 0 is the highest priority and priority increases by 1.
        /// </summary>
        private void UpdatePriority()
        {
            // first ensure that all features have a priority attribute
            var customAttributeFactory = new PublishAPI.PriorityCustomAttributeFactory();
            // This attribute is used only for its Name, which is how each feature's existing
            // priority attribute is found.
            CustomAttribute defaultCustomAttribute = customAttributeFactory.CreateCustomAttribute();

            // Each row's position becomes its priority, so the top row gets 0. For example, rows
            // C, A, B get 0, 1 and 2.
            for (int i = 0; i < m_featuresListView.Items.Count; i++)
            {
                var listViewItem = (ItemsControlItem<Feature>) m_featuresListView.Items[i].Tag;
                var feature = listViewItem.Value;
                CustomAttribute attribute = feature.CustomAttributes.Find(attr => attr.Name.Equals(defaultCustomAttribute.Name));
                if (attribute == null)
                {
                    // priority does not exist, so create it
                    attribute = customAttributeFactory.CreateCustomAttribute();
                    // A new attribute is created when the feature has none. Later calls only
                    // overwrite its Priority value.
                    attribute.AttributeProperties.Add("Priority", new PropertyValue(i, PropertyValue.PropertyType.Long));
                    feature.CustomAttributes.Add(attribute);
                }
                else 
                {
                    // priority exists, so update it
                    attribute.AttributeProperties["Priority"].Value = i;
                }
            }
        }

        /// <summary>Prioritize the input features list</summary>
        /// <param name="list">Features to sort</param>
        /// <returns>Sorted list of features.</returns>
        private List<ItemsControlItem<Feature>> SortFeatures(List<ItemsControlItem<Feature>> list)
        {
            // Each item is paired with its stored priority, or null if it has none, so that
            // PriorityComparer can order them.
            var featuresWithPriority = new Dictionary<ItemsControlItem<Feature>, int?>();
            foreach (var feature in list)
            {
                featuresWithPriority.Add(feature, GetFeaturePriority(feature.Value));
            }

            // For example, A(2), B(null), C(0) and D(null) sort to C, A, B, D: features with a
            // priority come first in ascending order, and the rest follow by name.
            var ls = featuresWithPriority.OrderBy(featureWithPriority => featureWithPriority, new PriorityComparer()).Select(featureWithPriority => featureWithPriority.Key).ToList();

            return ls;
        }

        /// <summary>
        /// Gets the priority custom attribute from the feature.
        /// </summary>
        /// <param name="feature">The <see cref="Feature"/> to search a custom attribute.</param>
        /// <returns>The priority custom attribute if found; otherwise null.</returns>
        private int? GetFeaturePriority(Feature feature)
        {
            var customAttributeFactory = new PublishAPI.PriorityCustomAttributeFactory();
            CustomAttribute defaultCustomAttribute = customAttributeFactory.CreateCustomAttribute();
            CustomAttribute attribute = feature.CustomAttributes.Find(attr => attr.Name.Equals(defaultCustomAttribute.Name));
            if (attribute != null)
            {
                // The cast unboxes the value, so the stored Priority value must be a boxed int,
                // such as the ints that UpdatePriority assigns.
                return (int)attribute.AttributeProperties["Priority"].Value;
            }

            return null;
        }

        /// <summary>
        /// If a feature in the list is selected,
        /// this event will update the FeatureTree to show the selected feature
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PriorityListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            Feature feature = null;
            // A null feature is sent unless exactly one row is selected, so selecting several
            // rows, or clearing the selection, reports no feature.
            if (1 == m_featuresListView.SelectedIndices.Count)
            {
                ListViewItem item = m_featuresListView.SelectedItems[0];
                feature = ((ItemsControlItem<Feature>)item.Tag).Value;
            }

            // These args go out through CheckedFeatureChanged, even though the trigger here is a
            // change of selection.
            CheckedFeatureArgs selectedFeatureArgs = CreateSelectedFeatureArgs( feature );
            var handler = CheckedFeatureChanged;
            if (handler != null)
            {
                handler(this, selectedFeatureArgs);
            }
        }

        private CheckedFeatureArgs CreateSelectedFeatureArgs( Feature feature )
        {
            return new CheckedFeatureArgs()
            {
                CheckedFeature = feature
            };
        }

        /// <summary>
        /// Update the priority each time a item is dropped with the drag & drop code
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PriorityListView_DragDropped(object sender, EventArgs e)
        {
            // After a drop, all priorities are rewritten from the new row order.
            UpdatePriority();
        }

        private void ListMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When the user leaves the priority view, the on-screen order is copied into
            // m_prioritizedFeatures, so drag and move changes survive switching views. The -1
            // reset from SetFeatures skips this step.
            if (m_lastModeIndex == PriorityMode && m_listMode.SelectedIndex != -1)
            {
                // When leaving the default priority mode, need to store the priorities
                m_prioritizedFeatures.Clear();
                foreach (ListViewItem item in m_featuresListView.Items)
                {
                    m_prioritizedFeatures.Add((ItemsControlItem<Feature>)item.Tag);
                }
            }
            // This must be stored before the switch below, so the next change knows which view it
            // is leaving.
            m_lastModeIndex = m_listMode.SelectedIndex;

            // Index -1 matches no case, so resetting the combo leaves the rows as they are.
            switch (m_listMode.SelectedIndex) // gets selected index of mum box
            {
                case PriorityMode:
                    ToPriorityMode();
                    break;
                case GisMode:
                    ToGisTypeMode();
                    break;
                case AlphabeticMode:
                    ToAlphabeticMode();
                    break;
            }
        }
       
        private void ToAlphabeticMode()
        {
            // The selection is captured before the rows are cleared, as in the other views.
            var selectedItems = GetSelectedItems();

            m_featuresListView.AllowDrop = false;
            m_featuresListView.Items.Clear();
            m_featuresListView.Groups.Clear();

            // m_allFeatures is already sorted by display name, so no sorting is needed here.
            foreach (var item in m_allFeatures)
            {
                var listViewItem = CreateListViewItem(item);

                m_featuresListView.Items.Add(listViewItem);

                if (selectedItems.Contains(item))
                {
                    listViewItem.Selected = true;
                }
            }

            //Clear the context menu
            UpdatePriorityContextMenu(false);
        }

        private void FeaturesListView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The menu opens only when the right-click falls on the focused row. The menu is
                // not attached to the list, so it is shown by hand at the cursor.
                if (m_featuresListView.FocusedItem.Bounds.Contains(e.Location))
                {
                    m_featureContextMenu.Show(Cursor.Position);
                }
            }
        }

        private void CheckAll(bool check)
        {
            // Setting Checked fires ItemChecked for each row that changes, so the shared items and
            // the CheckedFeaturesChanged event stay in step.
            foreach (var item in m_featuresListView.Items)
            {
                (item as ListViewItem).Checked = check;
            }
        }

        private void PublishAllMenuItem_Click(object sender, EventArgs e)
        {
            CheckAll(true);
        }

        private void PublishNoneMenuItem_Click(object sender, EventArgs e)
        {
            CheckAll(false);
        }

        /// <summary>
        /// The move items are visible only in the priority view. The moving itself is done by
        /// DraggableListView.
        /// </summary>
        private void BringForwardMenuItem_Click(object sender, EventArgs e)
        {
            m_featuresListView.MoveSelectedItems(true);
        }

        private void BringToFrontMenuItem_Click(object sender, EventArgs e)
        {
            m_featuresListView.MoveSelectedItems(0);
        }

        private void SendBackwardMenuItem_Click(object sender, EventArgs e)
        {
            m_featuresListView.MoveSelectedItems(false);
        }

        private void SendToBackMenuItem_Click(object sender, EventArgs e)
        {
            // Passing the item count as the target position means the end of the list.
            m_featuresListView.MoveSelectedItems(m_featuresListView.Items.Count);
        }

        private void BrowseMenuItem_Click(object sender, EventArgs e)
        {
            // Features are passed to the browse call by display name, one per selected row.
            List<string> featureNames = new List<string>();
            foreach (ListViewItem selectedItem in m_featuresListView.SelectedItems)
                featureNames.Add( (selectedItem.Tag as ItemsControlItem<Feature>).Value.DisplayName );

            MapQueryAddIn.Instance.BrowseFeature(featureNames);
        }

        /// <summary>Leaves the drawing to the sub-item handler.</summary>
        /// <param name="sender">Event Source.</param>
        /// <param name="e">Event Arguments.</param>
        private void FeaturesListView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {

        }

        /// <summary>
        /// A feature is incomplete when any of its properties has a Searchable attribute and the
        /// feature itself has no InstanceLabelSpecification attribute. FeaturesListView_DrawSubItem
        /// draws incomplete checked features in red.
        /// </summary>
        private bool IsComplete(Feature feature)
        {
            if (feature.Properties.Any(prop => prop.CustomAttributes.Any(attribute => attribute.Name == "Searchable")) 
                && !feature.CustomAttributes.Any(attribute => attribute.Name == "InstanceLabelSpecification"))
                return false;

            return true;
        }

        /// <summary>Draws individual list view sub-items.</summary>
        /// <param name="sender">Event Source.</param>
        /// <param name="e">Event Arguments.</param>
        private void FeaturesListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            #region set up header

            // Event args with an index of -1 are ignored.
            if (e.ItemIndex == -1)
                return; //workaround: Selecting an item fires a DrawLisViewItem event but with -1

            // after a move operation, the listview sometimes passes the item index of -1
            // when this event is fired....

            #endregion

            #region check and calculate text metrics

            // measure text to determine out how much highlight background
            // should be displayed in selected rows
            float sizeLength = TextRenderer.MeasureText(e.SubItem.Text, m_featuresListView.Font).Width;

            #endregion

            #region draw background

            // Only the text area is highlighted, starting past the checkbox and icon and as wide
            // as the text plus 5. For example, with a row height of 17 at X = 0, the highlight
            // starts at 34.
            if (e.Item.Selected)
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds.X + (2 * e.Bounds.Height), e.Bounds.Top, sizeLength + 5, e.Bounds.Height);
            }
            else
            {
                e.DrawBackground();
            }
            #endregion

            #region draw checkbox

            // The checkbox is drawn by hand because the default item drawing is skipped, since the
            // DrawItem handler is empty.
            var state = e.Item.Checked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
            CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(e.Bounds.X + 1, e.Bounds.Top + 1), state);

            #endregion

            #region draw icon
            // The icon sits one row-height in from the left, between the checkbox and the text.
            Image icon = e.Item.ImageList.Images[e.Item.ImageKey];
            if (null != icon)
                e.Graphics.DrawImage(icon, e.Bounds.X + e.Bounds.Height, e.Bounds.Top);
            #endregion

            #region setup text colors

            // A disabled control draws its text in gray.
            Color textColor = Enabled ? m_featuresListView.ForeColor : SystemColors.GrayText;

            #endregion

            #region draw text

            var item = (ItemsControlItem<Feature>)e.Item.Tag;
            var feature = item.Value;
            // Red marks a feature that is checked but incomplete. Otherwise the text is white on a
            // selected row, or the normal text color. CheckedFeatures rebuilds its list on every
            // call.
            Brush brush = (IsComplete(feature) || !CheckedFeatures.Contains(feature)) ? (e.Item.Selected ? Brushes.White : new SolidBrush(textColor)) : Brushes.Red;
            StringFormat stringFormat = new StringFormat();
            using (stringFormat)
                e.Graphics.DrawString(e.SubItem.Text, m_featuresListView.Font, brush, e.Bounds.X + (2 * e.Bounds.Height), e.Bounds.Top + 1, stringFormat);
            #endregion  
        }

        #endregion

        #region component designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's container is disposed here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This creates the child controls, lays them out in a single-column table, and wires the
        /// list view's handlers. The texts set here are overwritten by InitializeUI, which the
        /// constructor calls afterwards. OwnerDraw makes the list rely on the DrawItem and
        /// DrawSubItem handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_listMode = new ComboBox();
            this.m_featureContextMenu = new ContextMenuStrip(this.components);
            this.m_publishAllMenuItem = new ToolStripMenuItem();
            this.m_publishNoneMenuItem = new ToolStripMenuItem();
            this.m_prioritySeparator = new ToolStripSeparator();
            this.m_bringForwardMenuItem = new ToolStripMenuItem();
            this.m_bringToFrontMenuItem = new ToolStripMenuItem();
            this.m_sendBackwardMenuItem = new ToolStripMenuItem();
            this.m_sendToBackMenuItem = new ToolStripMenuItem();
            this.m_browseSeparator = new ToolStripSeparator();
            this.m_browseMenuItem = new ToolStripMenuItem();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.m_publishFeaturesExplanationLabel = new Label();
            this.m_featuresListView = new DraggableListView();
            this.m_featureContextMenu.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_listMode
            // 
            this.m_listMode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_listMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_listMode.FormattingEnabled = true;
            this.m_listMode.Location = new Point(3, 21);
            this.m_listMode.Name = "m_listMode";
            this.m_listMode.Size = new Size(194, 21);
            this.m_listMode.TabIndex = 7;
            this.m_listMode.SelectedIndexChanged += new EventHandler(this.ListMode_SelectedIndexChanged);
            // 
            // m_featureContextMenu
            // 
            this.m_featureContextMenu.Items.AddRange(new ToolStripItem[] {
                this.m_publishAllMenuItem,
                this.m_publishNoneMenuItem,
                this.m_prioritySeparator,
                this.m_bringForwardMenuItem,
                this.m_bringToFrontMenuItem,
                this.m_sendBackwardMenuItem,
                this.m_sendToBackMenuItem,
                this.m_browseSeparator,
                this.m_browseMenuItem});
            this.m_featureContextMenu.Name = "contextMenuStrip1";
            this.m_featureContextMenu.Size = new Size(163, 170);
            // 
            // m_publishAllMenuItem
            // 
            this.m_publishAllMenuItem.Name = "m_publishAllMenuItem";
            this.m_publishAllMenuItem.Size = new Size(162, 22);
            this.m_publishAllMenuItem.Text = "~Publish All";
            this.m_publishAllMenuItem.Click += new EventHandler(this.PublishAllMenuItem_Click);
            // 
            // m_publishNoneMenuItem
            // 
            this.m_publishNoneMenuItem.Name = "m_publishNoneMenuItem";
            this.m_publishNoneMenuItem.Size = new Size(162, 22);
            this.m_publishNoneMenuItem.Text = "~Publish None";
            this.m_publishNoneMenuItem.Click += new EventHandler(this.PublishNoneMenuItem_Click);
            // 
            // m_prioritySeparator
            // 
            this.m_prioritySeparator.Name = "m_prioritySeparator";
            this.m_prioritySeparator.Size = new Size(159, 6);
            // 
            // m_bringForwardMenuItem
            // 
            this.m_bringForwardMenuItem.Name = "m_bringForwardMenuItem";
            this.m_bringForwardMenuItem.Size = new Size(162, 22);
            this.m_bringForwardMenuItem.Text = "~Bring Forward";
            this.m_bringForwardMenuItem.Click += new EventHandler(this.BringForwardMenuItem_Click);
            // 
            // m_bringToFrontMenuItem
            // 
            this.m_bringToFrontMenuItem.Name = "m_bringToFrontMenuItem";
            this.m_bringToFrontMenuItem.Size = new Size(162, 22);
            this.m_bringToFrontMenuItem.Text = "~Bring to Front";
            this.m_bringToFrontMenuItem.Click += new EventHandler(this.BringToFrontMenuItem_Click);
            // 
            // m_sendBackwardMenuItem
            // 
            this.m_sendBackwardMenuItem.Name = "m_sendBackwardMenuItem";
            this.m_sendBackwardMenuItem.Size = new Size(162, 22);
            this.m_sendBackwardMenuItem.Text = "~Send Backward";
            this.m_sendBackwardMenuItem.Click += new EventHandler(this.SendBackwardMenuItem_Click);
            // 
            // m_sendToBackMenuItem
            // 
            this.m_sendToBackMenuItem.Name = "m_sendToBackMenuItem";
            this.m_sendToBackMenuItem.Size = new Size(162, 22);
            this.m_sendToBackMenuItem.Text = "~Send to Back";
            this.m_sendToBackMenuItem.Click += new EventHandler(this.SendToBackMenuItem_Click);
            // 
            // m_browseSeparator
            // 
            this.m_browseSeparator.Name = "m_browseSeparator";
            this.m_browseSeparator.Size = new Size(159, 6);
            // 
            // m_browseMenuItem
            // 
            this.m_browseMenuItem.Name = "m_browseMenuItem";
            this.m_browseMenuItem.Size = new Size(162, 22);
            this.m_browseMenuItem.Text = "~Browse";
            this.m_browseMenuItem.Click += new EventHandler(this.BrowseMenuItem_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.m_publishFeaturesExplanationLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_listMode, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_featuresListView, 0, 2);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new Size(200, 300);
            this.tableLayoutPanel1.TabIndex = 8;
            // 
            // m_publishFeaturesExplanationLabel
            // 
            this.m_publishFeaturesExplanationLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_publishFeaturesExplanationLabel.Location = new Point(0, 0);
            this.m_publishFeaturesExplanationLabel.Margin = new Padding(0);
            this.m_publishFeaturesExplanationLabel.Name = "m_publishFeaturesExplanationLabel";
            this.m_publishFeaturesExplanationLabel.Size = new Size(200, 18);
            this.m_publishFeaturesExplanationLabel.TabIndex = 4;
            this.m_publishFeaturesExplanationLabel.Text = "~Features";
            // 
            // m_featuresListView
            // 
            this.m_featuresListView.AllowDrop = true;
            this.m_featuresListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_featuresListView.CheckBoxes = true;
            this.m_featuresListView.FullRowSelect = true;
            this.m_featuresListView.HeaderStyle = ColumnHeaderStyle.None;
            this.m_featuresListView.HideSelection = false;
            this.m_featuresListView.Location = new Point(3, 48);
            this.m_featuresListView.Name = "m_featuresListView";
            this.m_featuresListView.OwnerDraw = true;
            this.m_featuresListView.Size = new Size(194, 249);
            this.m_featuresListView.TabIndex = 6;
            this.m_featuresListView.UseCompatibleStateImageBehavior = false;
            this.m_featuresListView.View = View.Details;
            this.m_featuresListView.DragDropped += new EventHandler(this.PriorityListView_DragDropped);
            this.m_featuresListView.DrawItem += new DrawListViewItemEventHandler(this.FeaturesListView_DrawItem);
            this.m_featuresListView.DrawSubItem += new DrawListViewSubItemEventHandler(this.FeaturesListView_DrawSubItem);
            this.m_featuresListView.ItemChecked += new ItemCheckedEventHandler(this.PriorityListView_ItemChecked);
            this.m_featuresListView.SelectedIndexChanged += new EventHandler(this.PriorityListView_SelectedIndexChanged);
            this.m_featuresListView.KeyDown += new KeyEventHandler(this.PriorityListView_KeyDown);
            this.m_featuresListView.MouseClick += new MouseEventHandler(this.FeaturesListView_MouseClick);
            this.m_featuresListView.SizeChanged += new EventHandler(this.m_featuresListView_SizeChanged);
            // 
            // FeatureList
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FeatureList";
            this.Size = new Size(200, 300);
            this.m_featureContextMenu.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Carries the feature that an event refers to. It is null when no single feature applies.
        /// </summary>
        public class CheckedFeatureArgs : EventArgs
        {
            public Feature CheckedFeature { get; set; }
        }

        /// <summary>
        /// Orders item-priority pairs so that items with a priority come first in ascending order.
        /// Items without a priority follow, ordered by display name.
        /// </summary>
        private class PriorityComparer : IComparer<KeyValuePair<ItemsControlItem<Feature>, int?>>
        {
            public int Compare(KeyValuePair<ItemsControlItem<Feature>, int?> x, KeyValuePair<ItemsControlItem<Feature>, int?> y)
            {
                if (x.Value.HasValue && y.Value.HasValue)
                {
                    return x.Value.Value.CompareTo(y.Value.Value);
                }
                else if (x.Value.HasValue)
                {
                    // Only x has a priority, so it sorts ahead of y.
                    return -1;
                }
                else if (y.Value.HasValue)
                {
                    return 1;
                }
                else
                {
                    // Neither item has a priority, so they fall back to display-name order.
                    return x.Key.Value.DisplayName.CompareTo(y.Key.Value.DisplayName);
                }
            }
        }
    }
}
