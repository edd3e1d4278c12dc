/*
 * Shows a pump station's pumps by reading a table model from the element editor model's
 * "PumpStationPumpIDs" field. Adding and deleting are left to a subclass through AddPump and
 * DeletePump. Add passes the station id. Delete passes the id read from the selected row. After
 * either call, the table model is read from the field again and reassigned to the grid, so the
 * grid shows the collection as the subclass left it. If the field is missing, is not a binding
 * field, or does not hold a table model, the grid gets null and delete does nothing.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Forms.Alternatives
{
    /// <summary>
    /// Lists the pumps of one pump station (its "PumpStationPumpIDs" collection) with buttons to
    /// add a pump to the station and to delete the selected one. How a pump is added or deleted
    /// belongs to the product: its editor form overrides AddPump and DeletePump.
    /// </summary>
    public abstract class PumpStationPumpCollectionEditorForm : SyrofenForm
    {
        /// <summary>
        /// Name of the field on the element editor model whose value is the table of pump ids.
        /// </summary>
        private const string PumpIDsFieldName = "PumpStationPumpIDs";

        private FlexGridControl flexGridControlPumps;
        private Button buttonAdd;
        private Button buttonDelete;
        private Button buttonClose;

        /// <summary>
        /// The editor model and feature manager are stored before InitializeComponent runs; the
        /// form model is created here under the fixed name "PumpStationPumpCollectionEditorForm".
        /// </summary>
        protected PumpStationPumpCollectionEditorForm(IApplicationModel iapplicationModel, IElementEditorModel aeditormodel, IFeatureManager featureManager)
            : base(new SyrofenFormModel("PumpStationPumpCollectionEditorForm", iapplicationModel))
        {
            ElementEditorModel = aeditormodel;
            FeatureManager = featureManager;
            InitializeComponent();
        }

        protected IElementEditorModel ElementEditorModel { get; private set; }

        protected IFeatureManager FeatureManager { get; private set; }

        /// <summary>The id of the pump station whose pumps are listed.</summary>
        protected int PumpStationId
        {
            // The cast throws if the editor model passed to the constructor is not an
            // IDomainElementEditorModel.
            get { return ((IDomainElementEditorModel)ElementEditorModel).ElementId; }
        }

        private ITableEditorModel PumpsTableModel
        {
            get
            {
                // The "as" casts give null instead of throwing when the field is absent or of
                // another kind, and when its value is not a table model.
                IBindingFieldDefinition pumpIDs = ElementEditorModel.FieldDefinitionNamed(PumpIDsFieldName) as IBindingFieldDefinition;
                return pumpIDs == null ? null : pumpIDs.Value as ITableEditorModel;
            }
        }

        /// <summary>Adds a pump to the pump station with the given id.</summary>
        protected abstract void AddPump(int id);

        /// <summary>Deletes the pump with the given id from the pump station.</summary>
        protected abstract void DeletePump(int id);

        /// <summary>
        /// The buttons sit at y 276, below the 260-pixel-high grid that starts at y 8; Close is
        /// also the CancelButton, so Esc closes with DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            flexGridControlPumps = new FlexGridControl();
            buttonAdd = new Button();
            buttonDelete = new Button();
            buttonClose = new Button();
            SuspendLayout();

            flexGridControlPumps.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            flexGridControlPumps.Location = new System.Drawing.Point(8, 8);
            flexGridControlPumps.Name = "flexGridControlPumps";
            flexGridControlPumps.Size = new System.Drawing.Size(360, 260);

            buttonAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonAdd.Location = new System.Drawing.Point(8, 276);
            buttonAdd.Name = "buttonAdd";
            buttonAdd.Size = new System.Drawing.Size(80, 23);
            buttonAdd.Click += buttonAdd_Click;

            buttonDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonDelete.Location = new System.Drawing.Point(96, 276);
            buttonDelete.Name = "buttonDelete";
            buttonDelete.Size = new System.Drawing.Size(80, 23);
            buttonDelete.Click += buttonDelete_Click;

            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.OK;
            buttonClose.Location = new System.Drawing.Point(288, 276);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new System.Drawing.Size(80, 23);
            buttonClose.Click += delegate { Close(); };

            CancelButton = buttonClose;
            ClientSize = new System.Drawing.Size(376, 307);
            Controls.Add(flexGridControlPumps);
            Controls.Add(buttonAdd);
            Controls.Add(buttonDelete);
            Controls.Add(buttonClose);
            Name = "PumpStationPumpCollectionEditorForm";
            ResumeLayout(false);
        }

        protected override void InitializeBindings()
        {
            // May assign null, which leaves the grid without a table.
            flexGridControlPumps.TableModel = PumpsTableModel;
        }

        protected override void InitializeText()
        {
            Text = TextManager.Current["PumpStationPumpCollectionEditorForm"];
            buttonAdd.Text = TextManager.Current[buttonAdd.Name];
            buttonDelete.Text = TextManager.Current[buttonDelete.Name];
            buttonClose.Text = TextManager.Current[buttonClose.Name];
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            AddPump(PumpStationId);
            // Reassigned rather than refreshed, so that a table model replaced by AddPump is the
            // one shown.
            flexGridControlPumps.TableModel = PumpsTableModel;
        }

        /// <summary>The selected row holds the pump's id in the collection's first field.</summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            ITableEditorModel pumps = PumpsTableModel;
            // Position below 0 means no row is selected; position at or past Count is not a row.
            // In either case, as with no table, nothing is deleted.
            if (pumps == null || pumps.Position < 0 || pumps.Position >= pumps.Count)
            {
                return;
            }
            // The pump id is taken from the table's first field definition; if that field cannot
            // be read by position, nothing is deleted.
            IPositioningFieldDefinition pumpIdField = ((IElementEditorModel)pumps).FieldDefinitions[0] as IPositioningFieldDefinition;
            if (pumpIdField == null)
            {
                return;
            }
            // Convert.ToInt32 turns a null value into 0 and throws on a value that cannot be
            // converted.
            DeletePump(Convert.ToInt32(pumpIdField.GetValueAt(pumps.Position)));
            flexGridControlPumps.TableModel = PumpsTableModel;
        }
    }
}
