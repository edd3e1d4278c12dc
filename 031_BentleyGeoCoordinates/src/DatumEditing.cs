/*
 * Provides the Windows Forms pieces for choosing a coordinate system and for viewing or editing a
 * geodetic datum. BaseSelectorForm wraps a selection panel in a fixed-size dialog and gives it
 * bare, overridable forms for the related property and editing dialogs. EditDatumFormContents
 * fills a form with a GeoDatumPropertiesPanel and OK/Cancel buttons, handing the OK button down to
 * the panel. In editing mode a GeoDatumStatusPanel listens to property changes on the datum's
 * instances and enables OK only while the datum name is its original name or unique. DatumTreeNode
 * and its subclasses carry per-node permissions and image keys for a datum library tree.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Bentley.GeoCoordinates.Interop;
using Bentley.ECObjects.Instance;

namespace Bentley.GeoCoordinates
{
#region GeoDatumEnumerator

    public class GeoDatumEnumerator
    {
        /// <summary>
        /// Starts at -1, the usual position before the first element of an enumeration.
        /// </summary>
        private int m_currentIndex;
        /// <summary>
        /// Name of the datum at the current position; Current builds a fresh GeoDatum from it on
        /// every read.
        /// </summary>
        private string m_currentDatumName;

#region constructors

        public GeoDatumEnumerator ()
        {
            m_currentIndex = -1;
	    }

#endregion
	
#region accessors
		
        public GeoDatum Current
        {
            get 
            { 
                // Each access constructs a new GeoDatum, so two reads of Current give two separate
                // objects even when the name has not changed.
                return new GeoDatum (m_currentDatumName);
            }
        }

#endregion
    }

#endregion

#region BaseSelectorForm

    /// <summary>
    /// Passes itself to the selection panel as its host, so the panel obtains its secondary dialogs
    /// through the virtual Get*Form methods and ShowModal below.
    /// </summary>
    public class BaseSelectorForm : IHostFormProvider2, IDisposable
    {
        private GCSSelectionPanel    m_selectionPanel;
        private Form  m_form;

#region constructors

        public BaseSelectorForm (string title, BaseGeoCoordinateSystem initialCoordSys, string favoritesFileList)
        {
        	m_form = new Form();
        	// The panel is created with this same form as its parent form and with this object as
        	// its host provider.
        	m_selectionPanel = new GCSSelectionPanel (initialCoordSys, favoritesFileList, m_form, null, true, false, false, this, null);
        	
	     	m_selectionPanel.Dock = DockStyle.Fill;
            m_form.Name = "GCSDialog";
            m_form.Text = title;
            m_form.SuspendLayout ();

		    m_form.Controls.Add (m_selectionPanel);
        
	        // Fixed starting size of 750 by 700 pixels; the panel fills it because it is docked to
	        // Fill.
	        Size size = new Size (750, 700);
            m_form.Size = size;

    	    m_form.ResumeLayout ();
        }

#endregion

#region public methods

        /// <summary>
        /// Reads straight through to the panel, so the value reflects whatever the user picked
        /// before the dialog closed.
        /// </summary>
        public BaseGeoCoordinateSystem SelectedGCS {get {return m_selectionPanel.SelectedGCS;}}

        public void SaveFavorites ()
        {
            // Writes the panel's organization (favorites) files; call it after the dialog closes
            // if the user's changes should persist.
            m_selectionPanel.WriteOrganizationFiles ();
        }

        public System.Windows.Forms.DialogResult ShowDialog ()
        {
            return m_form.ShowDialog();
        }

        private void DisposeForm ()
        {
            if (null != m_form)
	            m_form.Dispose ();
        }
#endregion public methods
#region virtual methods

        /// <summary>
        /// The base class returns null here; a host that wants an edit-properties dialog must
        /// override this method.
        /// </summary>
        public virtual System.Windows.Forms.Form GetEditPropertiesForm ()
        {
            return null;
        }

        /// <summary>
        /// Returns an empty form with only a name and a localized title; the caller fills and shows
        /// it.
        /// </summary>
        public virtual System.Windows.Forms.Form GetShowPropertiesForm ()
        {
            Form form = new Form();
            form.Name = "GCSProperties";
            form.Text = GeoCoordinateLocalization.GetLocalizedString ("GCSProperties");
            return form;
        }

        public virtual System.Windows.Forms.Form GetGroupPropertiesForm ()
        {
            Form form = new Form();
            form.Name = "GCSGroupProperties";
            form.Text = GeoCoordinateLocalization.GetLocalizedString ("GCSGroupProperties");
            return form;
        }

        public virtual System.Windows.Forms.Form GetEditDatumsForm()
        {
            Form form = new Form();
            form.Name = "EditDatums";
            form.Text = GeoCoordinateLocalization.GetLocalizedString ("EditDatums");
            return form;
        }

        public virtual System.Windows.Forms.Form GetEditDatumForm()
        {
            Form form = new Form();
            form.Name = "EditDatum";
            form.Text = GeoCoordinateLocalization.GetLocalizedString ("EditDatums");
            return form;
        }

        public virtual System.Windows.Forms.Form GetEditEllipsoidsForm()
        {
            Form form = new Form();
            form.Name = "EditEllipsoids";
            form.Text = GeoCoordinateLocalization.GetLocalizedString ("EditEllipsoids");
            return form;
        }
        
        public virtual System.Windows.Forms.Form GetEditEllipsoidForm()
        {
            Form form = new Form();
            form.Name = "EditEllipsoid";
            form.Text = GeoCoordinateLocalization.GetLocalizedString ("EditEllipsoid");
            return form;
        }
        
	    /// <summary>
	    /// Virtual so a host can show the form in its own way; the base version simply blocks until
	    /// the form closes.
	    /// </summary>
	    public virtual System.Windows.Forms.DialogResult ShowModal (System.Windows.Forms.Form form)
        {
            return form.ShowDialog();
        }
#endregion virtual methods
        /// <summary>
        /// Only a call with disposing true releases the form; a call with false leaves it alone.
        /// </summary>
        protected virtual void Dispose (bool disposing)
        {
            if (disposing)
                DisposeForm ();
        }
        public void Dispose ()
        {
            Dispose (true);
            GC.SuppressFinalize (this);
        }
    }

#endregion BaseSelectorForm

#region GeoDatumStatusPanel

    /// <summary>
    /// Shows up to two lines of warning text beneath the datum property pane and controls whether
    /// the dialog's OK button is enabled.
    /// </summary>
    internal class GeoDatumStatusPanel : System.Windows.Forms.Panel
    {
        private System.Windows.Forms.Label[]   m_lines;
        private System.Drawing.Font            m_font;
        private System.Drawing.Size            m_size;
        private System.Drawing.Color           m_bgColor;
        private GeoDatum                m_datum;
        private ECInstanceList          m_instanceList;
        private System.Windows.Forms.Button    m_okButton;
        private string                         m_originalName;

        private static int  LINE_X = 2;
        private static int  LINE_H = 14;
        private static int  LINE_W = 400;
        private static int  LINE_Y = 0;
        /// <summary>
        /// Number of labels created; the array built in the constructor has a fixed length of 2, so
        /// this count must not exceed it.
        /// </summary>
        private static int  NUMLINES = 2;

        /// <summary>
        /// Every label shares the panel's font, size and background and is anchored left and right
        /// so it stretches when the panel widens.
        /// </summary>
        private System.Windows.Forms.Label CreateLine (int yPosition)
        {
            System.Windows.Forms.Label label = new System.Windows.Forms.Label();
            label.Font = m_font;
            label.Size = m_size;
            label.Location = new System.Drawing.Point (2, yPosition);
            label.BackColor = m_bgColor;
            label.Anchor = ((System.Windows.Forms.AnchorStyles.Top
                            | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right);
            return label;
        }
        public GeoDatumStatusPanel (GeoDatum datum, System.Windows.Forms.Button okButton)
        {
            try
            {
                m_datum = datum;
                m_instanceList = null;
                m_okButton = okButton;
                m_originalName = datum.Name;

                this.SuspendLayout();
                this.Dock = System.Windows.Forms.DockStyle.Fill;
                this.Size = new System.Drawing.Size (400, 25);
                int yPosition = 0;
                // Each label is 400 by 14 pixels, and the loop below steps 14 pixels per label, so
                // the two lines sit at y = 0 and y = 14 without overlapping.
                m_size = new System.Drawing.Size (400, 14);
                m_font = new System.Drawing.Font ("Microsoft Sans Serif", 12, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
                m_bgColor = System.Drawing.Color.FromArgb (245, 245, 245);
                m_lines = new System.Windows.Forms.Label[2];
                
                for (int i=0; i<GeoDatumStatusPanel.NUMLINES; i++)
                {
                    m_lines[i] = CreateLine (yPosition);
                    yPosition += GeoDatumStatusPanel.LINE_H;
                }
                this.Controls.AddRange (m_lines);
                this.ResumeLayout();   
            }
            catch
            {
                // Releases any controls already created before the exception propagates to the
                // caller.
                Dispose (true);
                throw;
            }
        }

//##############################################################################################
// Hook into ECPropertyValueChanged event...
//##############################################################################################

        public void SetListeners (ECInstanceList instanceList)
        {
            // Subscribes the handler on every instance, so an edit to any property of the datum
            // re-runs the name check.
            foreach (IECInstance instance in instanceList)
                instance.ECPropertyValueChanged += new ECPropertyValueChangedHandler (PropertyValueChangedHandler);
        }
        
        public void RemoveListeners (ECInstanceList instanceList)
        {
            // Removing a newly constructed delegate works because delegates compare equal when
            // their target and method match.
            foreach (IECInstance instance in instanceList)
                instance.ECPropertyValueChanged -= new ECPropertyValueChangedHandler (PropertyValueChangedHandler);
        }
        /// <summary>
        /// Detaches from the previous list before attaching to the new one, so passing the same
        /// list twice still leaves one subscription per instance. A null list only detaches.
        /// </summary>
        public void SetInstanceList (ECInstanceList instanceList)
        {
          
            ECInstanceList oldList = m_instanceList;
            if (null != oldList)
                RemoveListeners (oldList);
            
            if (null != instanceList)
                SetListeners (instanceList);
        
            m_instanceList = instanceList;
        }
        

       /// <summary>
       /// Validates the datum name after any property change and shows the result in the two
       /// labels.
       /// </summary>
       public void PropertyValueChangedHandler (object sender, ECPropertyValueChangedEventArgs args)
        {
            // A case-insensitive match with the starting name counts as unchanged and is always
            // accepted. For example, if the original is "MyDatum" and the user types "mydatum",
            // Compare returns 0, the messages clear and OK is enabled without a uniqueness check.
            if (null != m_originalName && 0 == String.Compare (m_datum.Name, m_originalName, true))
            {
                m_lines[0].Text = String.Empty;
                m_lines[1].Text = String.Empty;
                if (null != m_okButton)
                    m_okButton.Enabled = true;
                return;
            }
            
            bool fromSystemLib;
            // fromSystemLib reports which library already holds the name, and the first message
            // line is chosen from it.
            bool isUnique = m_datum.NameUnique (out fromSystemLib);
            
            if (!isUnique)
            {
                string locString;

                if (fromSystemLib)
                    locString = "DatumInSystemLibrary";
                else
                    locString = "DatumInUserLibrary";

                m_lines[0].Text = GeoCoordinateLocalization.GetLocalizedString (locString);
                m_lines[1].Text = GeoCoordinateLocalization.GetLocalizedString ("SelectAnotherDatumName");
            }
            else
            {
                m_lines[0].Text = String.Empty;
                m_lines[1].Text = String.Empty;
            }
            // OK tracks the result, so a duplicate name disables it until the user picks another
            // name.
            System.Windows.Forms.Button closeButton = m_okButton;
            if (null != closeButton)
                    closeButton.Enabled = isUnique;
       }
    }

#endregion

#region GeoDatumPropertyPane

    /// <summary>
    /// Property grid that shows the EC instances for one datum and passes the same instance list to
    /// an optional status panel.
    /// </summary>
    internal class GeoDatumPropertyPane : Bentley.ECObjects.UI.ECPropertyPane
    {
#region Member Variables

        private GeoDatum              m_datum; 
        private GCSECObjectModel      m_gcsECObjectModel;
        private GeoDatumStatusPanel   m_statusPanel;

#endregion Member Variables

#region Construction/Initialization

        /// <summary>
        /// Starts with no instance lists, filters or menus; the content appears only when
        /// ReloadInstanceLists runs.
        /// </summary>
        public GeoDatumPropertyPane (GeoDatum datum, GCSECObjectModel gcsECObjectModel, string stateFileName)
            : base ((Bentley.ECObjects.Instance.ECInstanceListSet)null, (Bentley.ECObjects.UI.ECFilterList)null, (Bentley.ECObjects.UI.ECMenuProviderList)null,  "DatumProps", false, false, /*mainToolbarShown */ true,
                    stateFileName, /*doc width */ 1000)
        {
            try
            {
                m_datum = datum;
                m_gcsECObjectModel = gcsECObjectModel;
                m_statusPanel = null;
            }
            catch
            {
                Dispose (true);
                throw;
            }
        }
#endregion Construction/Initialization

#region Public Properties and Methods
        /// <summary>
        /// With no datum an empty set is installed, and the status panel receives null, which drops
        /// its old listeners without adding new ones.
        /// </summary>
        protected override void ReloadInstanceLists()
        {
            ECInstanceList instanceList = null;
            ECInstanceListSet datumSet = new ECInstanceListSet();

            GeoDatum datum = m_datum;

            if (null != datum)
            {
                // Asks the object model for the datum's property instances; this list both fills
                // the grid and feeds the status panel's listeners.
                instanceList = m_gcsECObjectModel.GetDatumProperties (datum);
                datumSet.Add (instanceList);
            }
            SetInstanceListSet (datumSet);

            GeoDatumStatusPanel statusPanel = m_statusPanel;
            if (null != statusPanel)
                statusPanel.SetInstanceList (instanceList);
        }

        /// <summary>
        /// Assigning a datum reloads the grid at once, so the assignment is what wires the status
        /// panel to the new instances.
        /// </summary>
        public GeoDatum Datum
        {
            set
            { 
                m_datum = value; 
                ReloadInstanceLists ();
            }
            get
            { 
                return m_datum; 
            }
        }
        
        /// <summary>
        /// Setting this does not reload, so it must be assigned before Datum for the status panel
        /// to receive the instance list.
        /// </summary>
        public GeoDatumStatusPanel StatusPanel
        {
            set
            { 
                m_statusPanel = value; 
            }
            get
            { 
                return m_statusPanel; 
            }
        }
#endregion
    }

#endregion

#region GeoDatumPropertiesPanel

    /// <summary>
    /// Panel holding the datum property pane and, when editing, a status strip along its bottom
    /// edge.
    /// </summary>
    public class GeoDatumPropertiesPanel : System.Windows.Forms.Panel
    {
        private GeoDatumPropertyPane       m_propertyPane;
        private GeoDatumStatusPanel        m_statusPanel;

        private static int  TOPPANEL_W = 400;
        private static int  TOPPANEL_H = 400;
        private static int  STATUS_H = 35;
    
        public GeoDatumPropertiesPanel (GeoDatum datum, bool forEditing, System.Windows.Forms.Button okButton)
        {
            try
            {
                Init (datum, forEditing, okButton);
            }
            catch
            {
                // Disposes any partly built child controls before rethrowing.
                this.Dispose (true);
                throw;
            }
        }

        public void Init (GeoDatum datum, bool editData, System.Windows.Forms.Button okButton)
        {
    		GCSECObjectModel gcsECObjectModel = new GCSECObjectModel (false, false);
            // The pane is created with no datum; the datum is supplied at the end of Init, after
            // the status panel is in place.
            m_propertyPane = new GeoDatumPropertyPane (null, gcsECObjectModel, "GCSProperty");
            m_propertyPane.LayoutPreset = Bentley.UI.Controls.WinForms.GroupPanel.GroupLayoutPreset.TwoColumnLayout;

            // When the datum is only viewed, the pane fills the panel, no status panel exists and
            // the OK button is never disabled.
            if (!editData)
                m_propertyPane.Dock = System.Windows.Forms.DockStyle.Fill;
            else
            {
                this.Size = new System.Drawing.Size (400, 400);
                // The pane takes 400 - 35 = 365 pixels of height, leaving the bottom 35 pixels for
                // the status panel placed at y = 365.
                m_propertyPane.Size = new System.Drawing.Size (400, 400 - 35);
                m_propertyPane.Location = new System.Drawing.Point (0, 0);
                // Anchored on all four sides, so the pane grows with the panel while the status
                // panel, anchored only to the bottom, keeps its 35-pixel strip.
                m_propertyPane.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                    | System.Windows.Forms.AnchorStyles.Left) 
                    | System.Windows.Forms.AnchorStyles.Right;

                m_statusPanel = new GeoDatumStatusPanel (datum, okButton);
                m_statusPanel.Location = new System.Drawing.Point (0, 400-GeoDatumPropertiesPanel.STATUS_H);
                m_statusPanel.Size = new System.Drawing.Size (400, GeoDatumPropertiesPanel.STATUS_H);
                m_statusPanel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right;
                // Must come before the Datum assignment below; the Datum setter's reload is what
                // hands the instance list to this status panel.
                this.m_propertyPane.StatusPanel = m_statusPanel;
            }

            // Triggers ReloadInstanceLists, which fills the grid and, when editing, starts the
            // name validation listeners.
            this.m_propertyPane.Datum = datum;
            this.SuspendLayout();
            this.Controls.Add (m_propertyPane);
            if (editData)
                this.Controls.Add (m_statusPanel);
            this.ResumeLayout();     
        }
    }    

#endregion

#region EditDatumFormContents

    /// <summary>
    /// Fills a caller-supplied form with the datum panel and a bottom button strip; the form itself
    /// belongs to the caller.
    /// </summary>
    public class EditDatumFormContents
    {
        private System.Windows.Forms.Button m_okButton;
        private System.Windows.Forms.Button m_cancelButton;
        private System.Windows.Forms.Panel m_bottomPanel;
        private GeoDatumPropertiesPanel    m_propertiesPanel;

        public EditDatumFormContents (System.Windows.Forms.Form form, GeoDatum datum, bool forEditing)
        {
            InitializeComponent (form, datum, forEditing);
        }
	    private void InitializeComponent (System.Windows.Forms.Form form, GeoDatum datum, bool forEditing)
	    {
		    // The OK button is created first because the properties panel needs it in order to
		    // enable or disable it.
		    this.m_okButton = new System.Windows.Forms.Button();
            this.m_propertiesPanel = new GeoDatumPropertiesPanel (datum, forEditing, m_okButton);
            this.m_propertiesPanel.Dock = System.Windows.Forms.DockStyle.Fill; 

		    // Setting DialogResult makes a click on OK close a modal form and return OK to the
		    // caller of ShowDialog.
		    this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.Location = new System.Drawing.Point (20, 12);
            this.m_okButton.Size = new System.Drawing.Size (96, 24);
            this.m_okButton.TabIndex = 10;
            this.m_okButton.Text = GeoCoordinateLocalization.GetLocalizedString ("Ok");


		    // A Cancel button is added only in editing mode; a view-only form offers just OK.
		    if (forEditing)
            {
                this.m_cancelButton = new System.Windows.Forms.Button();
                this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.m_cancelButton.Location = new System.Drawing.Point (130, 12);
                this.m_cancelButton.Size = new System.Drawing.Size (96, 24);
                this.m_cancelButton.TabIndex = 11;
                this.m_cancelButton.Text = GeoCoordinateLocalization.GetLocalizedString ("Cancel");
            }

            this.m_bottomPanel = new System.Windows.Forms.Panel();
            // A 40-pixel strip docked to the bottom; the buttons sit 12 pixels from its top.
            this.m_bottomPanel.Size = new System.Drawing.Size (300, 40);
		    this.m_bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
		    this.m_bottomPanel.SuspendLayout();

		    this.m_bottomPanel.Controls.Add (this.m_okButton);
		    if (forEditing)
		        this.m_bottomPanel.Controls.Add (this.m_cancelButton);
		    this.m_bottomPanel.ResumeLayout();

            form.SuspendLayout();
            form.Controls.Add (this.m_propertiesPanel);
            form.Controls.Add (this.m_bottomPanel);
		    form.ResumeLayout();
	    }

        private static int  PANELWIDTH = 300;
        private static int  PANELHEIGHT = 40;
        private static int  BTN_Y = 12;
    }

#endregion

#region DatumTreeNode Stuff

    /// <summary>
    /// Base tree node that defaults every capability to false and lets each subclass choose its
    /// images.
    /// </summary>
    public class DatumTreeNode : System.Windows.Forms.TreeNode
    {
        internal DatumTreeNode (string name, System.Windows.Forms.ContextMenu contextMenu) 
            : base (name)
        {
            ContextMenu = contextMenu;
            // This virtual call runs from the base constructor, before any subclass constructor
            // body, so overrides must not depend on fields that the subclass sets.
            InitializeImageKeys();
        }

        internal virtual bool CanRename             {get {return false;}}
        internal virtual bool CanDeleteFromLibrary  {get {return false;}}
        internal virtual bool CanPasteFromClipboard {get {return false;}}
        internal virtual bool CanCopyToClipboard    {get {return false;}}
        internal virtual bool CanEdit               {get {return false;}}
        
        internal virtual void InitializeImageKeys()
        {
        }
    }

#region DatumNode

    /// <summary>
    /// Node for a single datum; editing permissions depend on whether the datum came from the user
    /// library.
    /// </summary>
    public class DatumNode : DatumTreeNode
    {
        private GeoDatum   m_datum;
        private bool       m_fromUserLib;

        internal DatumNode (string name, System.Windows.Forms.ContextMenu contextMenu, GeoDatum datum, bool fromUserLib)
            : base (name, contextMenu)
        {
            m_fromUserLib = fromUserLib;
            m_datum = datum;
        }

        internal GeoDatum Datum
        {
            get  {return m_datum;}
            set {m_datum = value;}
        }

        /// <summary>
        /// Datums from the system library can be copied and pasted but not renamed, deleted or
        /// edited.
        /// </summary>
        internal override bool CanRename             {get {return m_fromUserLib;}}
        internal override bool CanDeleteFromLibrary  {get {return m_fromUserLib;}}
        internal override bool CanPasteFromClipboard {get {return true;}}
        internal override bool CanCopyToClipboard    {get {return true;}}
        internal override bool CanEdit               {get {return m_fromUserLib;}}

        internal override void InitializeImageKeys()
        {
            // Uses only a static key, which is why calling it from the base constructor is
            // acceptable.
            ImageKey = DatumEditingPanel.DatumImageKey;
            SelectedImageKey = DatumEditingPanel.DatumImageKey;
        }

        /// <summary>
        /// Reads the name from the datum rather than the node text, so Datum must be set before
        /// this is read.
        /// </summary>
        internal string KeyName
        {
            get
            {           
                return m_datum.Name;
            }
        }
    }
#endregion

#region DatumLibraryNode

    public partial class DatumLibraryNode : DatumTreeNode
    {
        /// <summary>
        /// Distinguishes the user library from the system library for this node.
        /// </summary>
        private bool            m_isUserLib;
        private unsafe Library* m_library;

        internal override void InitializeImageKeys()
        {
            // Library nodes share the image key defined by GCSSelectionPanel, both for the normal
            // and the selected state.
            string imageKey = GCSSelectionPanel.LibraryImageKey;
            ImageKey = imageKey;
            SelectedImageKey = imageKey;
        }
        
         internal void DoPaste (System.Windows.Forms.IDataObject dataObject)
        {
        }
    }

#endregion

#endregion
}
