// Stand-in for DevExpress.XtraReports.UI.XRControl: the base of every report element (bands,
// labels, tables...). Position and size are in hundredths of an inch. Style values (font, colours,
// borders, padding, alignment) not set on a control come from its parent. Data bindings set a
// property from the report's current data row before BeforePrint is raised.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public class XRControl : Component, ISupportInitialize
    {
        static Font s_defaultFont;

        string m_name = string.Empty;
        string m_text = string.Empty;
        object m_tag;
        Point m_location;
        Size m_size = new Size(100, 23);
        Font m_font;
        Color? m_foreColor;
        Color? m_backColor;
        Color? m_borderColor;
        BorderSide? m_borders;
        int? m_borderWidth;
        PaddingInfo? m_padding;
        TextAlignment? m_textAlignment;
        bool m_visible = true;
        bool m_canGrow = true;
        bool m_canShrink;
        bool m_keepTogether;
        bool m_multiline;
        bool m_wordWrap = true;
        VerticalAnchorStyles m_anchorVertical;
        string m_bookmark = string.Empty;
        readonly StylePriority m_stylePriority = new StylePriority();
        readonly StylePriority m_parentStyleUsing = new StylePriority();
        readonly XRBindingCollection m_dataBindings = new XRBindingCollection();
        XRControlCollection m_controls;
        XRControl m_parent;

        public event PrintEventHandler BeforePrint;
        public event EventHandler AfterPrint;

        public XRControl()
        {
        }

        protected static Font DefaultFont
        {
            get
            {
                if (s_defaultFont == null)
                {
                    s_defaultFont = new Font("Times New Roman", 9.75f);
                }
                return s_defaultFont;
            }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value ?? string.Empty; }
        }

        public virtual string Text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }

        public object Tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }

        public virtual Point Location
        {
            get { return m_location; }
            set { m_location = value; }
        }

        public virtual Size Size
        {
            get { return new Size(Width, Height); }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        public int Left
        {
            get { return Location.X; }
            set { Location = new Point(value, Location.Y); }
        }

        public int Top
        {
            get { return Location.Y; }
            set { Location = new Point(Location.X, value); }
        }

        public virtual int Width
        {
            get { return m_size.Width; }
            set { m_size.Width = value; }
        }

        public virtual int Height
        {
            get { return m_size.Height; }
            set { m_size.Height = value; }
        }

        public int Right
        {
            get { return Left + Width; }
        }

        public int Bottom
        {
            get { return Top + Height; }
        }

        public Rectangle Bounds
        {
            get { return new Rectangle(Location, Size); }
            set
            {
                Location = value.Location;
                Size = value.Size;
            }
        }

        public Font Font
        {
            get { return m_font ?? (m_parent != null ? m_parent.Font : DefaultFont); }
            set { m_font = value; }
        }

        public Color ForeColor
        {
            get { return m_foreColor ?? (m_parent != null ? m_parent.ForeColor : Color.Black); }
            set { m_foreColor = value; }
        }

        public Color BackColor
        {
            get { return m_backColor ?? (m_parent != null ? m_parent.BackColor : Color.Transparent); }
            set { m_backColor = value; }
        }

        public Color BorderColor
        {
            get { return m_borderColor ?? (m_parent != null ? m_parent.BorderColor : Color.Black); }
            set { m_borderColor = value; }
        }

        public BorderSide Borders
        {
            get { return m_borders ?? (m_parent != null ? m_parent.Borders : BorderSide.None); }
            set { m_borders = value; }
        }

        /// <summary>
        /// Border width in pixels.
        /// </summary>
        public int BorderWidth
        {
            get { return m_borderWidth ?? (m_parent != null ? m_parent.BorderWidth : 1); }
            set { m_borderWidth = value; }
        }

        public PaddingInfo Padding
        {
            get { return m_padding ?? (m_parent != null ? m_parent.Padding : new PaddingInfo(0, 0, 0, 0)); }
            set { m_padding = value; }
        }

        public TextAlignment TextAlignment
        {
            get { return m_textAlignment ?? (m_parent != null ? m_parent.TextAlignment : TextAlignment.TopLeft); }
            set { m_textAlignment = value; }
        }

        public virtual bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; }
        }

        public bool CanGrow
        {
            get { return m_canGrow; }
            set { m_canGrow = value; }
        }

        public bool CanShrink
        {
            get { return m_canShrink; }
            set { m_canShrink = value; }
        }

        public bool KeepTogether
        {
            get { return m_keepTogether; }
            set { m_keepTogether = value; }
        }

        public bool Multiline
        {
            get { return m_multiline; }
            set { m_multiline = value; }
        }

        public bool WordWrap
        {
            get { return m_wordWrap; }
            set { m_wordWrap = value; }
        }

        public VerticalAnchorStyles AnchorVertical
        {
            get { return m_anchorVertical; }
            set { m_anchorVertical = value; }
        }

        /// <summary>
        /// The text this control shows in the document map and the index; empty for none.
        /// </summary>
        public string Bookmark
        {
            get { return m_bookmark; }
            set { m_bookmark = value ?? string.Empty; }
        }

        public StylePriority StylePriority
        {
            get { return m_stylePriority; }
        }

        public StylePriority ParentStyleUsing
        {
            get { return m_parentStyleUsing; }
        }

        public XRBindingCollection DataBindings
        {
            get { return m_dataBindings; }
        }

        public XRControlCollection Controls
        {
            get
            {
                if (m_controls == null)
                {
                    m_controls = new XRControlCollection(this);
                }
                return m_controls;
            }
        }

        internal bool HasControls
        {
            get { return m_controls != null && m_controls.Count > 0; }
        }

        /// <summary>
        /// The container of this control; setting it moves the control into the new container.
        /// </summary>
        public XRControl Parent
        {
            get { return m_parent; }
            set
            {
                if (value == m_parent)
                {
                    return;
                }
                if (value == null)
                {
                    m_parent.Controls.Remove(this);
                }
                else
                {
                    value.Controls.Add(this);
                }
            }
        }

        internal void SetParent(XRControl parent)
        {
            m_parent = parent;
        }

        /// <summary>
        /// The report this control belongs to.
        /// </summary>
        public XtraReport Report
        {
            get
            {
                XRControl control = this;
                while (control != null && !(control is XtraReport))
                {
                    control = control.m_parent;
                }
                return control as XtraReport;
            }
        }

        public Font GetEffectiveFont()
        {
            // This returns only the control's own or inherited Font, because this stub has no
            // styles. In XtraReports the effective font also takes the control's style into
            // account.
            return Font;
        }

        public int GetEffectiveBorderWidth()
        {
            return Borders == BorderSide.None ? 0 : BorderWidth;
        }

        /// <summary>
        /// Moves the control to the top of its container's drawing order.
        /// </summary>
        public void BringToFront()
        {
            if (m_parent != null)
            {
                m_parent.Controls.SetChildIndex(this, m_parent.Controls.Count - 1);
            }
        }

        public void SendToBack()
        {
            if (m_parent != null)
            {
                m_parent.Controls.SetChildIndex(this, 0);
            }
        }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }

        /// <summary>
        /// Raises BeforePrint; returns false when a handler cancelled printing this control.
        /// </summary>
        internal bool RaiseBeforePrint()
        {
            PrintEventArgs e = new PrintEventArgs();
            OnBeforePrint(e);
            return !e.Cancel;
        }

        internal void RaiseAfterPrint()
        {
            OnAfterPrint(EventArgs.Empty);
        }

        protected virtual void OnBeforePrint(PrintEventArgs e)
        {
            PrintEventHandler handler = BeforePrint;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnAfterPrint(EventArgs e)
        {
            EventHandler handler = AfterPrint;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public override string ToString()
        {
            return GetType().Name + " " + m_name;
        }
    }

    /// <summary>
    /// Which of a control's own style values take priority over its style sheet and parent.
    /// </summary>
    public class StylePriority
    {
        /// <summary>
        /// No property getter reads these flags, and the stub has no styles to choose between, so
        /// setting them changes nothing here. In XtraReports each flag decides whether a control's
        /// own value or its style's value applies.
        /// </summary>
        bool m_useBackColor = true;
        bool m_useBorderColor = true;
        bool m_useBorders = true;
        bool m_useBorderWidth = true;
        bool m_useFont = true;
        bool m_useForeColor = true;
        bool m_usePadding = true;
        bool m_useTextAlignment = true;

        public bool UseBackColor { get { return m_useBackColor; } set { m_useBackColor = value; } }
        public bool UseBorderColor { get { return m_useBorderColor; } set { m_useBorderColor = value; } }
        public bool UseBorders { get { return m_useBorders; } set { m_useBorders = value; } }
        public bool UseBorderWidth { get { return m_useBorderWidth; } set { m_useBorderWidth = value; } }
        public bool UseFont { get { return m_useFont; } set { m_useFont = value; } }
        public bool UseForeColor { get { return m_useForeColor; } set { m_useForeColor = value; } }
        public bool UsePadding { get { return m_usePadding; } set { m_usePadding = value; } }
        public bool UseTextAlignment { get { return m_useTextAlignment; } set { m_useTextAlignment = value; } }
    }

    public class XRControlCollection : IEnumerable
    {
        readonly XRControl m_owner;
        readonly List<XRControl> m_controls = new List<XRControl>();

        public XRControlCollection(XRControl owner)
        {
            m_owner = owner;
        }

        public int Count
        {
            get { return m_controls.Count; }
        }

        public XRControl this[int index]
        {
            get { return m_controls[index]; }
        }

        public XRControl this[string name]
        {
            get
            {
                foreach (XRControl control in m_controls)
                {
                    if (control.Name == name)
                    {
                        return control;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Adds the control (taking it out of its former container); adding a control twice
        /// keeps one.
        /// </summary>
        public virtual void Add(XRControl control)
        {
            if (control == null || m_controls.Contains(control))
            {
                return;
            }
            if (control.Parent != null)
            {
                control.Parent.Controls.Remove(control);
            }
            m_controls.Add(control);
            control.SetParent(m_owner);
        }

        public void AddRange(XRControl[] controls)
        {
            foreach (XRControl control in controls)
            {
                Add(control);
            }
        }

        public void Remove(XRControl control)
        {
            if (m_controls.Remove(control))
            {
                control.SetParent(null);
            }
        }

        public void Clear()
        {
            foreach (XRControl control in m_controls)
            {
                control.SetParent(null);
            }
            m_controls.Clear();
        }

        public bool Contains(XRControl control)
        {
            return m_controls.Contains(control);
        }

        public int IndexOf(XRControl control)
        {
            return m_controls.IndexOf(control);
        }

        public void SetChildIndex(XRControl control, int index)
        {
            if (!m_controls.Remove(control))
            {
                return;
            }
            index = Math.Max(0, Math.Min(m_controls.Count, index));
            m_controls.Insert(index, control);
        }

        internal List<XRControl> ToList()
        {
            return new List<XRControl>(m_controls);
        }

        public IEnumerator GetEnumerator()
        {
            return m_controls.GetEnumerator();
        }
    }

    /// <summary>
    /// Binds a property of a control to a data member: a column of the report's data row
    /// ("Table.Column" or "Column") when the data source is null, else a property path of the
    /// given object.
    /// </summary>
    public class XRBinding
    {
        readonly string m_propertyName;
        readonly object m_dataSource;
        readonly string m_dataMember;
        readonly string m_formatString;

        public XRBinding(string propertyName, object dataSource, string dataMember)
            : this(propertyName, dataSource, dataMember, string.Empty)
        {
        }

        public XRBinding(string propertyName, object dataSource, string dataMember, string formatString)
        {
            m_propertyName = propertyName;
            m_dataSource = dataSource;
            m_dataMember = dataMember ?? string.Empty;
            m_formatString = formatString ?? string.Empty;
        }

        public string PropertyName { get { return m_propertyName; } }
        public object DataSource { get { return m_dataSource; } }
        public string DataMember { get { return m_dataMember; } }
        public string FormatString { get { return m_formatString; } }
    }

    public class XRBindingCollection : IEnumerable
    {
        readonly List<XRBinding> m_bindings = new List<XRBinding>();

        public int Count
        {
            get { return m_bindings.Count; }
        }

        public XRBinding this[int index]
        {
            get { return m_bindings[index]; }
        }

        public XRBinding this[string propertyName]
        {
            get
            {
                foreach (XRBinding binding in m_bindings)
                {
                    if (binding.PropertyName == propertyName)
                    {
                        return binding;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Adds the binding, replacing an earlier binding of the same property.
        /// </summary>
        public void Add(XRBinding binding)
        {
            XRBinding existing = this[binding.PropertyName];
            if (existing != null)
            {
                m_bindings.Remove(existing);
            }
            m_bindings.Add(binding);
        }

        public void Remove(XRBinding binding)
        {
            m_bindings.Remove(binding);
        }

        public void Clear()
        {
            m_bindings.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return m_bindings.GetEnumerator();
        }
    }
}
