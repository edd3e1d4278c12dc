// Stand-in for the maker's differencing control: a grid of the differences between the host's
// instances and the repository's, with buttons that accept all of them as one change set or
// reject them.
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Bentley.DesignSync.Interfaces;
using Bentley.EC.Persistence;
using Bentley.ECExchange;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync.Controls
{
    public delegate void DifferencingAcceptClickedEventHandler(ChangeSet changeSet, CancelEventArgs cancel);

    public delegate void DifferencingRejectClickedEventHandler();

    public class DifferencingControl : UserControl
    {
        private readonly DataGridView m_grid;
        private readonly DataGridViewTextBoxColumn m_iconColumn;
        private readonly DataGridViewTextBoxColumn m_changeTextColumn;
        private readonly Label m_statusLabel;
        private ISourceObjectSet m_sourceObjectSet;
        private string m_statusBarText = string.Empty;

        public DifferencingControl()
        {
            m_grid = new DataGridView();
            m_grid.Name = "objectGrid";
            m_grid.Dock = DockStyle.Fill;
            m_grid.ReadOnly = true;
            m_grid.AllowUserToAddRows = false;
            m_grid.AllowUserToDeleteRows = false;
            m_grid.RowHeadersVisible = false;
            m_grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            m_iconColumn = new DataGridViewTextBoxColumn { Name = "changeIcon", HeaderText = "", FillWeight = 10 };
            m_changeTextColumn = new DataGridViewTextBoxColumn { Name = "change", HeaderText = "Change", FillWeight = 30 };
            m_grid.Columns.AddRange(new DataGridViewColumn[] {
                m_iconColumn,
                m_changeTextColumn,
                new DataGridViewTextBoxColumn { Name = "objectClass", HeaderText = "Class", FillWeight = 40 },
                new DataGridViewTextBoxColumn { Name = "instance", HeaderText = "Object", FillWeight = 80 },
                new DataGridViewTextBoxColumn { Name = "properties", HeaderText = "Changed properties", FillWeight = 160 } });

            m_statusLabel = new Label { Name = "statusLabel", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
            var acceptButton = new Button { Name = "acceptButton", Text = "Accept", Dock = DockStyle.Right, Width = 90 };
            var rejectButton = new Button { Name = "rejectButton", Text = "Reject", Dock = DockStyle.Right, Width = 90 };
            acceptButton.Click += (sender, e) => OnAcceptButtonClicked();
            rejectButton.Click += (sender, e) => OnRejectButtonClicked();
            var buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 32, Padding = new Padding(4) };
            buttonPanel.Controls.Add(m_statusLabel);
            buttonPanel.Controls.Add(acceptButton);
            buttonPanel.Controls.Add(rejectButton);

            Controls.Add(m_grid);
            Controls.Add(buttonPanel);
            ShowChangeIconColumn = true;
            ShowChangeTextColumn = true;
        }

        public event DifferencingAcceptClickedEventHandler AcceptButtonClicked;
        public event DifferencingRejectClickedEventHandler RejectButtonClicked;

        /// <summary>Whether the grid shows one object type at a time (the stand-in shows all).</summary>
        public bool FilterObjectGridDisplayByObjectType { get; set; }

        public Color RowHighlightColor
        {
            get { return m_grid.DefaultCellStyle.SelectionBackColor; }
            set { m_grid.DefaultCellStyle.SelectionBackColor = value; }
        }

        public bool ShowChangeIconColumn
        {
            get { return m_iconColumn.Visible; }
            set { m_iconColumn.Visible = value; }
        }

        public bool ShowChangeTextColumn
        {
            get { return m_changeTextColumn.Visible; }
            set { m_changeTextColumn.Visible = value; }
        }

        /// <summary>Whether the grid lists items; the stand-in's repositories hold items only.</summary>
        public bool ShowItemsInObjectGrid { get; set; }

        /// <summary>Whether the grid lists relationships; the stand-in's repositories have none.</summary>
        public bool ShowRelationshipsInObjectGrid { get; set; }

        /// <summary>Whether a button previews the changes in the host's view; the stand-in has no view.</summary>
        public bool ShowPreviewButton { get; set; }

        /// <summary>The zoom of a preview in the host's view.</summary>
        public double ZoomFactor { get; set; }

        /// <summary>The status bar's text; when empty it tells the number of differences.</summary>
        public string StatusBarText
        {
            get { return m_statusBarText; }
            set
            {
                m_statusBarText = value ?? string.Empty;
                UpdateStatusBar();
            }
        }

        public IHostAppDifferencingControl HostAppDifferencingControl { get; private set; }

        public DifferencingControlDisplayMode DisplayMode { get; private set; }

        /// <summary>Lists the differences of the source object set.</summary>
        public void InitializeControl(IHostAppDifferencingControl hostAppDifferencingControl, ISourceObjectSet sourceObjectSet, DifferencingControlDisplayMode displayMode)
        {
            HostAppDifferencingControl = hostAppDifferencingControl;
            m_sourceObjectSet = sourceObjectSet;
            DisplayMode = displayMode;

            m_grid.Rows.Clear();
            foreach (InstanceDifference difference in sourceObjectSet.Differences)
            {
                IECInstance instance = difference.Changed ?? difference.Original;
                m_grid.Rows.Add(ChangeIcon(difference.State), ChangeText(difference.State), instance.ClassDefinition.Name,
                    string.Join(", ", instance.Take(2).Select(v => v.AccessString + " " + v.StringValue)),
                    ChangedProperties(difference));
            }
            UpdateStatusBar();
        }

        private static string ChangeIcon(ChangeSetElementState state)
        {
            return state == ChangeSetElementState.InsertNew ? "+" : state == ChangeSetElementState.Modified ? "*" : "-";
        }

        private static string ChangeText(ChangeSetElementState state)
        {
            return state == ChangeSetElementState.InsertNew ? "Added" : state == ChangeSetElementState.Modified ? "Modified" : "Deleted";
        }

        private static string ChangedProperties(InstanceDifference difference)
        {
            if (difference.State != ChangeSetElementState.Modified)
                return string.Empty;
            return string.Join("; ", difference.Original.Concat(difference.Changed).Select(v => v.AccessString).Distinct()
                .Select(name => new { name, from = ValueText(difference.Original, name), to = ValueText(difference.Changed, name) })
                .Where(p => p.from != p.to)
                .Select(p => p.name + ": " + p.from + " -> " + p.to));
        }

        private static string ValueText(IECInstance instance, string name)
        {
            IECPropertyValue value = instance.GetPropertyValue(name);
            return value == null || value.IsNull ? "(null)" : value.StringValue;
        }

        private void UpdateStatusBar()
        {
            m_statusLabel.Text = m_statusBarText.Length > 0 || m_sourceObjectSet == null
                ? m_statusBarText
                : m_sourceObjectSet.Differences.Count + " differences";
        }

        /// <summary>Accepting takes all the differences as one change set.</summary>
        private void OnAcceptButtonClicked()
        {
            if (m_sourceObjectSet == null || AcceptButtonClicked == null)
                return;
            ChangeSet changeSet = m_sourceObjectSet.CreateChangeSet(m_sourceObjectSet.Differences);
            var cancel = new CancelEventArgs();
            AcceptButtonClicked(changeSet, cancel);
            if (cancel.Cancel)
                changeSet.Dispose();
        }

        private void OnRejectButtonClicked()
        {
            if (RejectButtonClicked != null)
                RejectButtonClicked();
        }
    }
}
