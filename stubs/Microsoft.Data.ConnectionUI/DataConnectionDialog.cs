// Stand-in for the data connection dialog of the SCADA forms (190): the kinds of data source and
// provider it offers, and a plain dialog in which the connection string is typed and accepted.
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace Microsoft.Data.ConnectionUI
{
    public class DataProvider
    {
        public static readonly DataProvider SqlDataProvider = new DataProvider("System.Data.SqlClient");
        public static readonly DataProvider OleDBDataProvider = new DataProvider("System.Data.OleDb");
        public static readonly DataProvider OdbcDataProvider = new DataProvider("System.Data.Odbc");

        public DataProvider(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class DataSource
    {
        public static readonly DataSource SqlDataSource = new DataSource("MicrosoftSqlServer", "Microsoft SQL Server");
        public static readonly DataSource AccessDataSource = new DataSource("MicrosoftAccess", "Microsoft Access Database File");
        public static readonly DataSource OdbcDataSource = new DataSource("OdbcDsn", "Microsoft ODBC Data Source");

        public DataSource(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
            Providers = new Collection<DataProvider>();
        }

        public string Name { get; private set; }

        public string DisplayName { get; private set; }

        public Collection<DataProvider> Providers { get; private set; }
    }

    public class DataConnectionDialog : Form
    {
        private readonly TextBox m_connectionString = new TextBox();

        public DataConnectionDialog()
        {
            DataSources = new Collection<DataSource>();
            UnspecifiedDataSource = new DataSource("<other>", "<other>");
            Text = "Connection";
            ClientSize = new System.Drawing.Size(420, 70);
            m_connectionString.SetBounds(8, 8, 404, 20);
            m_connectionString.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(256, 38, 75, 23);
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(337, 38, 75, 23);
            Controls.AddRange(new Control[] { m_connectionString, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public Collection<DataSource> DataSources { get; private set; }

        public DataSource UnspecifiedDataSource { get; private set; }

        /// <summary>
        /// These two properties are only stored in this stub. It offers no choice of source or
        /// provider, so they keep whatever the caller set, whereas the real dialog sets them from
        /// the user's choice.
        /// </summary>
        public DataSource SelectedDataSource { get; set; }

        public DataProvider SelectedDataProvider { get; set; }

        public string ConnectionString
        {
            get { return m_connectionString.Text; }
            set { m_connectionString.Text = value; }
        }

        public static DialogResult Show(DataConnectionDialog dialog)
        {
            return dialog.ShowDialog();
        }
    }
}
