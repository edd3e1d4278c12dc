using System;
using System.Drawing;

using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using Bentley.ECObjects.UI;
using Bentley.ECObjects.Instance;

namespace Bentley.GeoCoordinates
{
	/// <summary>
	/// Displays property sheet for supplied coordinate system.
    /// This class is for use in GeoCoordinate LocateSettings.
	/// </summary>
    ///
    /// NOTES
    /// I couldn't get the ECPropertyGridView to listen to changes from this widget and
    /// this widget is a derived type of Groupbox so it can't easily use OnProperty changed.
    /// So the strategy is to reload the PropertyList when we notice it needs reloading.
    /// Reloading the PropertyList is what maps the IECInstance into the PropertyList.
    ///
    ///    1) each line is a Label that is listening for the entire IECInstanceList.propertyChanged event.
    ///    2) If the entire IECInstanceList.propertyChanged event fires, likely all the propertyvalues have been reloaded.
    ///    3) So reload the array of propertyvalues and refresh each label.
    ///    4) However, maybe when a new value gets into a propertyValue, we should reload this info.
    ///    5) Also the PropertyList needs to fire that its instanceList changed to reload.

    // widget containing four lines of multi-line text block
    internal class GCSStatusPanel : Panel
    {
        Label[] m_lines;        // array of Labels, one for each line
        Font    m_font;
        Size    m_size;
        Color   m_bgColor;
        BaseGeoCoordinateSystem m_coordSys;
        static int NUMLINES = 4;
        static int LINE_Y = 0;

        // hard-coded sizes cuz too cranky to get these to work right in the parents
        static int LINE_W = 400;
        static int LINE_H = 14;
        static int LINE_X = 2;

        /// <summary>
        /// Each label has a fixed size, but it is anchored left and right so it stretches with the
        /// panel width.
        /// </summary>
        Label CreateLine (int yPosition)
        {
            Label line = new Label();
            line.Font      = m_font;
            line.Size      = m_size;
            line.Location  = new Point (LINE_X, yPosition);
            line.BackColor = m_bgColor;
            line.Anchor    = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            return line;
            }

        ECInstanceList m_instanceList;

        Button m_okButton;

        /// <summary>
        /// okButton may be null. m_instanceList stays null until SetInstanceList is called, so no
        /// validation runs before that.
        /// </summary>
        public GCSStatusPanel (BaseGeoCoordinateSystem coordSys, Button okButton)
            {
            m_coordSys      = coordSys;
            m_instanceList  = null;      // initialized on SetInstanceList
            m_okButton      = okButton;

            SuspendLayout();
            Dock = DockStyle.Fill;

            Size = new Size (LINE_W, 50);

            int yPosition = 0;
            m_size    = new Size(LINE_W, LINE_H);                 // hard-coded label size; stop trying to get layout work in parent windows, set sizes here.
            // The font size is given in pixels so that it matches the fixed LINE_H of 14 pixels
            // whatever the screen DPI.
            m_font    = new System.Drawing.Font("Microsoft Sans Serif", 12, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            m_bgColor = Color.FromArgb(245,245,245);

            m_lines = new Label[NUMLINES];
            // The labels are stacked LINE_H pixels apart from y = 0, so the four lines sit at y =
            // 0, 14, 28 and 42. They fit inside the 50 pixel panel height only because the last
            // label ends at 56 and is clipped.
            for (int n = 0; n < NUMLINES; ++n)
                {
                m_lines[n] = CreateLine (yPosition);
                yPosition += LINE_H;
                }
            Controls.AddRange (m_lines);

            ResumeLayout();
            }


        /// <summary>
        /// One handler is attached to each instance. A change to any property revalidates the whole
        /// coordinate system, not just the property that changed.
        /// </summary>
        public void SetListeners (ECInstanceList instanceList)
            {
            foreach (IECInstance inst in instanceList)
                inst.ECPropertyValueChanged += new ECPropertyValueChangedHandler (PropertyValueChangedHandler);
            }

        public void RemoveListeners (ECInstanceList instanceList)
            {
            // Removal works with a fresh delegate because delegates to the same method on the same
            // target compare equal.
            foreach (IECInstance inst in instanceList)
                inst.ECPropertyValueChanged -= new ECPropertyValueChangedHandler (PropertyValueChangedHandler);
            }

        public void SetInstanceList (ECInstanceList instanceList)
            {
            // The handlers are detached from the old instances before they are attached to the new
            // ones. Otherwise a reload would leave the old instances still updating these labels,
            // and repeated reloads would stack handlers.
            ECInstanceList oldList = m_instanceList;

            if (null != oldList)
                RemoveListeners (oldList);

            if (null != instanceList)
                SetListeners (instanceList);

            m_instanceList = instanceList;
            }

        /// not sure if this is the best thing to do, but when an ECProperty changes,
        /// we'll update all display lines with new text and make sure there's nothing else in them.
        public void PropertyValueChangedHandler (Object sender, ECPropertyValueChangedEventArgs args)
            {
            string[] textValues  = null;
            // Validate fills textValues with messages. They are shown only when validation fails,
            // so a valid system always clears all four lines. At most NUMLINES messages are shown,
            // and any extra ones are dropped. textValues.Length is read only when okToSave is
            // false.
            bool     okToSave    = m_coordSys.Validate(out textValues);

            for (int n = 0; n < NUMLINES; ++n)
                if (!okToSave && n < textValues.Length)
                    m_lines[n].Text = textValues [n];
                else
                    m_lines[n].Text = String.Empty;

            // okButton may be null. Then validation only updates the labels and the enabled state
            // of any button is left alone.
            Button okButton = m_okButton;
            if (null != okButton)
                okButton.Enabled = okToSave;
            }
        }


	/// <summary>
	/// GCSPropertyPane class: Property pane control displays geographic coordinate system params.
	/// </summary>
	internal class GCSPropertyPane : Bentley.ECObjects.UI.ECPropertyPane
	    {
	    //---------------------------------------------------------------
	    // Data Members
	    //

        private BaseGeoCoordinateSystem m_coordSys;

        private GCSECObjectModel        m_gcsECObjectModel;
		private GCSStatusPanel          m_statusPanel;        // initialized in PropertiesPanel.Init

	    //---------------------------------------------------------------
	    // Methods
	    //

        /// <summary>
        /// Constructs the ECPropertyPane control.
	    /// </summary>
        /// <param name="gcsECObjectModel">not a null ECObjectModel containing all the properities we're editing.</param>
        /// <param name="coordSys">the coordinateSystem we're editing</param>
	    public GCSPropertyPane (BaseGeoCoordinateSystem coordSys, GCSECObjectModel gcsECObjectModel, string stateFileName)
		    :
            // since the IECInstances get changed when reloading, create with no parameters,
		    // then call SetECObjectModel later when we have an ECObjectModel.
		    base (null, null, null, "CSProps", false, false, true, stateFileName, 1000) 
		    {
		    m_coordSys         = coordSys;
            m_gcsECObjectModel = gcsECObjectModel;
            m_statusPanel      = null;
		    }

        // This will always set the instance list containing coordinate system properties.
        protected override void ReloadInstanceLists()
            {
            // A new set is built on every reload, because the property instances are created again
            // for the current m_coordSys each time.
            ECInstanceListSet   instanceListSet     = new ECInstanceListSet();

            // get a list of all the coordinatesystem instances (one for each coordinate system).
            ECInstanceList      coordSysInstances   = m_gcsECObjectModel.GetCoordinateSystemProperties (m_coordSys);
            instanceListSet.Add (coordSysInstances);
            SetInstanceListSet (instanceListSet);

            // Also pass ECInstanceList along to GCSStatusPanel
            GCSStatusPanel statusPanel = m_statusPanel;
            // m_statusPanel is null when CSMap data is not editable. In that case no validation
            // listeners are attached.
            if (null != statusPanel)
                statusPanel.SetInstanceList (coordSysInstances);
            }

        // Setting the coordinate system reloads the instance lists.
        public BaseGeoCoordinateSystem CoordSys
            {
            get { return m_coordSys; }
            // Assigning the property always triggers a full reload, even when the value is the
            // same one.
            set
                {
                m_coordSys = value;
                ReloadInstanceLists();
                }
            }

        public GCSStatusPanel StatusPanel
            {
            get { return m_statusPanel; }
            set { m_statusPanel = value; }
            }
	    }

    /// <summary>
    /// This widget combines GCSPropertyPane with GCSStatusPanel.
    /// </summary>

    public class PropertiesPanel : Panel
    {
        GCSPropertyPane m_propertyPane;              // labels for the property names and property value fields.
        GCSStatusPanel  m_statusPanel;

        static int TOPPANEL_W     = 400;
        static int TOPPANEL_H     = 500;
        static int STATUS_H       = 60;

        // Version of constructor that includes all properties.
        // This window can display SisterFile properties even when cetNoEdit
        public PropertiesPanel
           (
            BaseGeoCoordinateSystem coordSys,             // if coordSys is null, this is the GCS Settings panel
            bool                    editCSMapData,        // true if we want to be able to edit the CSMap portion of the GCS properties
            bool                    showNonCSMapData,     // true if we want to be able to show the SisterFile portion of the properties
            bool                    editNonCSMapData,     // true of we want to be able to edit the SisterFile portion
            Button                  okButton
            )
            {
            Init (coordSys,
		          editCSMapData, showNonCSMapData, editNonCSMapData,
		          okButton);
            }

	    public PropertiesPanel
	       (
		    BaseGeoCoordinateSystem coordSys,                   // if coordSys is null, this is the GCS Settings panel
		    bool                    forEditing,                 // true if the coordinate system will be editable.
		    Button                  okButton
		   )
	  	   {
		   Init (coordSys,
		         forEditing, true, false,
		         okButton);
		   }

        public void Init
           (
            BaseGeoCoordinateSystem coordSys,             // if coordSys is null, this is the GCS Settings panel
            bool                    editCSMapData,        // true if we want to be able to edit the CSMap portion of the GCS properties
            bool                    showNonCSMapData,     // true if we want to be able to show the SisterFile portion of the properties
            bool                    editNonCSMapData,     // true of we want to be able to edit the SisterFile portion
            Button                  okButton              // pass through to status panel; IF OK button enable/disable depends on validity
            )
            {
            GCSECObjectModel gcsECObjectModel   = new GCSECObjectModel(showNonCSMapData, editNonCSMapData);
            // The pane is built with a null coordinate system. The real one is set further down
            // through CoordSys, after StatusPanel is wired, so the first reload already passes the
            // instances to the status panel.
            m_propertyPane = new GCSPropertyPane (null, gcsECObjectModel, "GCSProperty");
            m_propertyPane.LayoutPreset = default(Bentley.UI.Controls.WinForms.GroupPanel.GroupLayoutPreset);
                

             // Editing CSMap data requires display the status panel with error messages
            if (!editCSMapData)
                m_propertyPane.Dock = DockStyle.Fill;
            else
                {
                // The property pane takes the top TOPPANEL_H - STATUS_H pixels, which is 500 - 60
                // = 440. The status panel fills the bottom 60 pixels.
                Size = new Size (TOPPANEL_W, TOPPANEL_H);
                m_propertyPane.Size     = new Size (TOPPANEL_W, TOPPANEL_H - STATUS_H);
                m_propertyPane.Location = new Point (0, 0);
                 m_propertyPane.Anchor   = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

                m_statusPanel       = new GCSStatusPanel (coordSys, okButton);
                m_statusPanel.Location = new Point (0, TOPPANEL_H - STATUS_H);
                m_statusPanel.Size          = new Size (TOPPANEL_W, STATUS_H);
                m_statusPanel.Anchor        = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

                // This must come before CoordSys is assigned. Otherwise the first
                // ReloadInstanceLists would find no status panel, and no property-change listeners
                // would be attached.
                m_propertyPane.StatusPanel = m_statusPanel;
                }

            // this will trigger a full refresh of the GCSParameters pane and its instanceLists.
            m_propertyPane.CoordSys = coordSys;

            SuspendLayout();
            Controls.Add (m_propertyPane);

            // m_statusPanel exists only on the edit path, so it is added only when editCSMapData
            // is true.
            if (editCSMapData)
                Controls.Add (m_statusPanel);

            ResumeLayout();
            }
        }

    /// <summary>
    /// This widget is a widget containing PropertiesPanel and adding two buttons Ok and Cancel.
    /// Pressing Ok passes OK up to form and closes the form.  CANCEL just closes the window.
    /// </summary>

    public class PropertiesFormContents
    {
        System.Windows.Forms.Button   m_okButton;
        System.Windows.Forms.Button   m_cancelButton;
        System.Windows.Forms.Panel    m_bottomPanel;
        PropertiesPanel m_propertiesPanel;

        static int PANELWIDTH  = 300;
        static int PANELHEIGHT = 40;
        static int BTN_Y       = 12;

        public PropertiesFormContents
           (
            Form                    form,
            BaseGeoCoordinateSystem coordSys,
            bool                    editCSMapData,
            bool                    showNonCSMapData,
            bool                    editNonCSMapData
            )
            {
            InitializeComponent (form, coordSys, editCSMapData, showNonCSMapData, editNonCSMapData);
            }

        public PropertiesFormContents
           (
            Form                    form,
            BaseGeoCoordinateSystem coordSys,
            bool                    forEditing
            )
            {
            InitializeComponent (form, coordSys, forEditing, false, false);
            }

        private void InitializeComponent
           (
            Form                    form,
            BaseGeoCoordinateSystem coordSys,             // if coordSys is null, this is the GCS Settings panel
            bool                    editCSMapData,        // true if we want to be able to edit the CSMap portion of the GCS properties
            bool                    showNonCSMapData,     // true if we want to be able to show the SisterFile portion of the properties
            bool                    editNonCSMapData      // true of we want to be able to edit the SisterFile portion
            )
            {
            m_okButton              = new System.Windows.Forms.Button();
            // The OK button is created before the panel so that the status panel can turn it on or
            // off. Its remaining properties are set after the panel has been built.
            m_propertiesPanel       = new PropertiesPanel (coordSys, editCSMapData, showNonCSMapData, editNonCSMapData, m_okButton);
            m_propertiesPanel.Dock  = DockStyle.Fill;

            // Ok button
            m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            m_okButton.Location     = new System.Drawing.Point (20, 12);
            m_okButton.Size         = new System.Drawing.Size (96, 24);
            m_okButton.TabIndex     = 10;
            m_okButton.Text         = GeoCoordinateLocalization.GetLocalizedString ("Ok");

            // The Cancel button exists only when something is editable. A read-only view offers
            // just OK.
            if (editCSMapData || editNonCSMapData)
                {
                // cancel button
                m_cancelButton = new System.Windows.Forms.Button();
                m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                m_cancelButton.Location = new System.Drawing.Point (130, 12);
                m_cancelButton.Size = new System.Drawing.Size (96, 24);
                m_cancelButton.TabIndex = 11;
                m_cancelButton.Text = GeoCoordinateLocalization.GetLocalizedString ("Cancel");
                }

            // bottom panel
            m_bottomPanel = new Panel();
            m_bottomPanel.Size = new Size (PANELWIDTH, PANELHEIGHT);
            m_bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;

            m_bottomPanel.SuspendLayout();
            m_bottomPanel.Controls.Add (m_okButton);
            // This must test the same condition as the block above, because m_cancelButton is null
            // otherwise.
            if (editCSMapData || editNonCSMapData) m_bottomPanel.Controls.Add (m_cancelButton);
            m_bottomPanel.ResumeLayout();

            // window
            form.SuspendLayout();
            // The fill-docked panel is added before the bottom-docked one. WinForms docks the
            // last-added control first, so the bottom panel claims its 40 pixels and the
            // properties panel fills what is left.
            form.Controls.Add (m_propertiesPanel);
            form.Controls.Add (m_bottomPanel);
            form.Size = new System.Drawing.Size (420, 620);
            form.ResumeLayout();
            }
        }


    /// <summary>
    /// Widget for setting the properties in a group.
    /// </summary>

    public class GroupPropertiesFormContents
        {
        System.Windows.Forms.Panel    m_topPanel;
        System.Windows.Forms.Panel    m_bottomPanel;

        System.Windows.Forms.Button   m_okButton;
        System.Windows.Forms.Button   m_cancelButton;

        System.Windows.Forms.TextBox  m_nameField;
        System.Windows.Forms.TextBox  m_descrField;
        System.Windows.Forms.ToolTip  m_toolTip;
        System.Windows.Forms.Label    m_nameLabel;
        System.Windows.Forms.Label    m_descrLabel;

        static int PANELWIDTH  = 300;
        static int PANELHEIGHT = 40;
        static int BTN_Y       = 12;

        static int SPACING_Y   = 2;
        static int SPACING_X   = 10;
        static int LABEL_X     = 20;

        static int LABEL_H     = 20;
        static int LABEL_W     = 120;
        static int FIELD_H     = 20;
        static int FIELD_W     = 280;
        static int FIELD_X     = 150;

        static int NAME_Y      = 10;
        static int DESCR_Y     = 32;

        static int RIGHT_PAD   = 10;
        static int TOPPANEL_W  = 290 + 150;
        static int TOPPANEL_H  = 22 + 32;

        public  GroupPropertiesFormContents (Form form)    { InitializeComponent(form); }

        public void TextChanged (object sender, EventArgs eventArgs)
            {
            // OK is enabled only when the name is non-empty. The description may be empty.
            bool    active  = (m_nameField.Text.Length > 0);
            m_okButton.Enabled = active;

            // A null tooltip removes any tooltip left over from an earlier empty state.
            string  toolTip = null;
            if (!active)
                toolTip = GeoCoordinateLocalization.GetLocalizedString ("NeedGroupName");

            m_toolTip.SetToolTip (m_topPanel, toolTip);
            m_toolTip.SetToolTip (m_bottomPanel, toolTip);
            m_toolTip.SetToolTip (m_nameLabel, toolTip);
            m_toolTip.SetToolTip (m_nameField, toolTip);
            m_toolTip.SetToolTip (m_descrLabel, toolTip);
            m_toolTip.SetToolTip (m_descrField, toolTip);
            m_toolTip.SetToolTip (m_cancelButton, toolTip);
            }

        public void InitializeComponent (Form form)
            {
            m_toolTip = new System.Windows.Forms.ToolTip();
            m_toolTip.AutoPopDelay  = 5000;
            m_toolTip.InitialDelay  = 1000;
            m_toolTip.ReshowDelay   = 500;
            m_toolTip.ShowAlways    = true;

            m_nameLabel             = new System.Windows.Forms.Label();
            m_nameLabel.Text        = GeoCoordinateLocalization.GetLocalizedString ("GroupName");
            m_nameLabel.Size        = new System.Drawing.Size (LABEL_W, LABEL_H);
            m_nameLabel.Location    = new System.Drawing.Point (LABEL_X, NAME_Y);
            m_nameLabel.TextAlign   = System.Drawing.ContentAlignment.MiddleRight;
            m_nameLabel.TabIndex    = 1;

            m_descrLabel            = new System.Windows.Forms.Label();
            m_descrLabel.Text       = GeoCoordinateLocalization.GetLocalizedString ("GroupDescr");
            m_descrLabel.Size       = new System.Drawing.Size (LABEL_W, LABEL_H);
            m_descrLabel.Location   = new System.Drawing.Point (LABEL_X, DESCR_Y);
            m_descrLabel.TextAlign  = System.Drawing.ContentAlignment.MiddleRight;
            m_descrLabel.TabIndex   = 3;

            m_nameField             = new System.Windows.Forms.TextBox();
            // TextChanged fires only on edits, so it is also called once after the buttons are
            // built to set the initial state of OK.
            m_nameField.TextChanged += new EventHandler (this.TextChanged);
            m_nameField.Size        = new System.Drawing.Size (FIELD_W, FIELD_H);
            m_nameField.Location    = new System.Drawing.Point (FIELD_X, NAME_Y);
            m_nameField.TabIndex    = 2;
            m_nameField.Anchor      = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);

            m_descrField            = new System.Windows.Forms.TextBox();
            m_descrField.Size       = new System.Drawing.Size (FIELD_W, FIELD_H);
            m_descrField.Location   = new System.Drawing.Point (FIELD_X, DESCR_Y);
            m_descrField.TabIndex   = 4;
            m_descrField.Anchor     = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);

            m_topPanel              = new Panel();
            m_topPanel.Size         = new Size (TOPPANEL_W, TOPPANEL_H);
            m_topPanel.Dock         = DockStyle.Fill;

            m_topPanel.SuspendLayout();
            m_topPanel.Controls.Add (m_nameLabel);
            m_topPanel.Controls.Add (m_nameField);
            m_topPanel.Controls.Add (m_descrLabel);
            m_topPanel.Controls.Add (m_descrField);
            m_topPanel.ResumeLayout();

            // Ok button
            m_okButton = new System.Windows.Forms.Button();
            m_cancelButton = new System.Windows.Forms.Button();

            m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            m_okButton.Location     = new System.Drawing.Point(20, 12);
            m_okButton.Size         = new System.Drawing.Size(96, 24);
            m_okButton.TabIndex     = 10;
            m_okButton.Text         = GeoCoordinateLocalization.GetLocalizedString("Ok");

            // cancel button
            m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_cancelButton.Location = new System.Drawing.Point(130, 12);
            m_cancelButton.Size     = new System.Drawing.Size(96, 24);
            m_cancelButton.TabIndex = 11;
            m_cancelButton.Text     = GeoCoordinateLocalization.GetLocalizedString("Cancel");

            // bottom panel
            m_bottomPanel           = new Panel();
            m_bottomPanel.Size      = new Size (PANELWIDTH, PANELHEIGHT);
            m_bottomPanel.Dock      = DockStyle.Bottom;

            m_bottomPanel.SuspendLayout();

            m_bottomPanel.Controls.Add (m_okButton);
            m_bottomPanel.Controls.Add (m_cancelButton);

            m_bottomPanel.ResumeLayout();

            TextChanged (m_nameField, EventArgs.Empty);

            // window itself
            form.AcceptButton       = m_okButton;
            form.CancelButton       = m_cancelButton;

            form.SuspendLayout();
            // The top panel fills whatever space the 40 pixel bottom panel leaves.
            form.Controls.Add (m_topPanel);
            form.Controls.Add (m_bottomPanel);
            form.Size               = new System.Drawing.Size (400, 130);
            form.ResumeLayout();
            }

        /// <summary>
        /// Name and Description return the text exactly as typed, with no trimming.
        /// </summary>
        public String Name                  { get { return m_nameField.Text; } }
        public String Description           { get { return m_descrField.Text; } }
	    }

    /// ----------------------------------------------------------------------------
    /// CLASSES RELATED TO THE GCSSelectionPanel.
    /// ----------------------------------------------------------------------------

    [Serializable()]
    internal class MemberNodeInfo
        {
        internal string   m_gcsKeyName;
        internal MemberNodeInfo (string keyName)		{ m_gcsKeyName = keyName; }
        };

    /// <summary>
    /// This is base class for both TreeNodes in the left-side TreeBrowser of the GCS Selector.
    /// </summary>

    class SelectionPanelTreeNode : TreeNode
    {
        internal SelectionPanelTreeNode (string name, ContextMenu contextMenu) : base (name) { ContextMenu = contextMenu; }
        internal SelectionPanelTreeNode (ContextMenu contextMenu) : base() { ContextMenu = contextMenu; }

        /// <summary>
        /// Finds the file if for this groupNode or returns null.
        /// </summary>
        internal FileTreeNode FileNode
    	    {
    	    get 
                {
    	        // The search begins at this node itself, so a FileTreeNode finds itself. It
    	        // returns null when no ancestor is a FileTreeNode, for example a node not yet in a
    	        // tree.
    	        for (TreeNode parent = this; null != parent; parent = parent.Parent) 
    	     	    { 
    	     	    FileTreeNode fileNode = parent as FileTreeNode;
    	     	    if (null != fileNode) 
    	     	 	    return fileNode;
    	         	}

                return null;
                }
    	    }

        /// <summary>
        /// By default every capability is false. Subclasses opt in to each one.
        /// </summary>
        internal virtual bool IsGroupNode            { get { return false; } }
        internal virtual bool CanRename              { get { return false; } }
	    internal virtual bool CanDeleteFromGroup     { get { return false; } }
        internal virtual bool CanDeleteFromLibrary   { get { return false; } }
        internal virtual bool CanCreateSubgroupOf    { get { return false; } }
        internal virtual bool CanPasteFromClipboard  { get { return false; } }
        internal virtual bool CanCopyToClipboard     { get { return false; } }
        internal virtual bool CanAddToFavorites      { get { return false; } }
        internal virtual bool CanEdit                { get { return false; } }
        internal virtual bool CanEditDatums          { get { return false; } }
        };

    /// <summary>
    /// MemberTreeNode describes a leaf-node in a groupNode file which holds information for the leftside TreeBrowser for the GCSSelectionPanel.
    /// </summary>

    partial class MemberTreeNode : SelectionPanelTreeNode, IDisposable
    {
        //--------------------------------------------------------
        // Data Members
        private BaseGeoCoordinateSystem m_gcs;

        //--------------------------------------------------------
        // Methods
	    internal MemberTreeNode (BaseGeoCoordinateSystem gcs, ContextMenu contextMenu) : base (contextMenu)
            {
            m_gcs = gcs;
            SetName();
            InitializeImageKeys();
            }

        /// <summary>
        /// This can be called repeatedly: after the first call m_gcs is null, so later calls do
        /// nothing.
        /// </summary>
        private void ReleaseGCS()
            {
            BaseGeoCoordinateSystem gcs = m_gcs;

            if (null != gcs)
                {
                gcs.Dispose();
                m_gcs = null;
                }
            }

        internal void SetName()
            {
            // The text shows "Name - Description", or the Name alone when the description is
            // empty. SetName requires m_gcs to be non-null.
            if (m_gcs.Description.Length > 0)
                Text = String.Format ("{0} - {1}", m_gcs.Name, m_gcs.Description);
            else
                Text = m_gcs.Name;
            }

        /// <summary>
        /// KeyName is null after the coordinate system has been released.
        /// </summary>
        internal String KeyName                     { get { BaseGeoCoordinateSystem gcs = m_gcs; return (null != gcs) ? gcs.Name : null; } }
        /// <summary>
        /// The setter disposes the previous coordinate system before storing the new one. The node
        /// owns what it holds, so the value assigned must not be disposed elsewhere or shared with
        /// another node.
        /// </summary>
        internal BaseGeoCoordinateSystem GCS           { get { return m_gcs; } set { BaseGeoCoordinateSystem gcs = m_gcs;  if (null != gcs) gcs.Dispose(); m_gcs = value; } }
	    /// <summary>
	    /// Every rights check returns false when the node is not under a file node.
	    /// </summary>
	    internal override bool CanDeleteFromGroup     { get { FileTreeNode fileNode = FileNode; return (null == fileNode) ? false : fileNode.CanModifyOrganization; } }
	    internal override bool CanDeleteFromLibrary     { get { FileTreeNode fileNode = FileNode; return (null == fileNode) ? false : fileNode.CanModifyLibrary; } }
	    internal override bool CanCopyToClipboard       { get { return true; } }
	    internal override bool CanEdit                  { get { FileTreeNode fileNode = FileNode; return (null == fileNode) ? false : fileNode.CanModifyLibrary; } }
	    internal override bool CanAddToFavorites        { get { return true; } }

        void InitializeImageKeys()
            {
            ImageKey            = GCSSelectionPanel.GCSImageKey;
            SelectedImageKey    = GCSSelectionPanel.GCSImageKey;
            }

        /// <summary>
        /// Nothing is released from a finalizer. The coordinate system is disposed only when
        /// Dispose is called explicitly.
        /// </summary>
        protected virtual void Dispose (bool disposing)
            {
            if (disposing)
                ReleaseGCS();
            }


        public void Dispose()
            {
            Dispose (true);
            System.GC.SuppressFinalize (this);
            }
        };
}
