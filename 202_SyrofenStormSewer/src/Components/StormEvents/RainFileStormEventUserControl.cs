/*
 * Edits a rain-file storm event through three bound fields (rain file, data file type, units) and
 * a grid of storm events, all bound to field definitions of the rain file editor model. Refresh
 * reloads that model for a storm event group id, does a full reload when ForceFullRefresh is set,
 * stores the id and redraws the bound controls. Commit flushes the grid and then commits the
 * model. The rain file's extra edit button opens a file dialog, writes the chosen path into the
 * field, commits it and redraws. The toolbar's New and Delete buttons act on the grid.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Hydraulics;
using Syrofen.ProjectWiseFacade;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;
using System.Windows.Forms;

namespace Syrofen.StormSewer.Components.StormEvents
{
	public partial class RainFileStormEventUserControl : IDFStormEventUserControlBase
	{
		public RainFileStormEventUserControl()
		{
			InitializeComponent();
		}

		public override void Compute()
		{
		}

		public override void Refresh(int id)
		{
			// The model is reloaded only once the control is loaded, but the id is stored either
			// way, so InitializeBindings can load that group later.
			if (ForceFullRefresh && IsLoaded)
			{
                RainFileUserControlModel.FullRefresh(id, CommitData);
			}
			else if (IsLoaded)
			{
                RainFileUserControlModel.Refresh(id);
			}

			StormEventGroupID = id;
			RefreshBoundControls();
		}

		public override void Commit()
		{
			if (CommitData && IsLoaded)
			{
				// The grid's leave handling runs before the model commit.
				collectionFieldDefinitionControl.HandleLeave();
                RainFileUserControlModel.Commit();
			}
		}

		protected override void InitializeBindings()
		{
            // The model is refreshed before the field definitions are read from it, so the
            // controls bind to the current group's data.
            RainFileUserControlModel.Refresh(StormEventGroupID);
            fieldDefinitionControlRainFile.FieldDefinition = RainFileUserControlModel.RainFileEditorModel.BindingFieldDefinitionNamed("RainDataFileType_RainFile");
			fieldDefinitionControlRainDataFileType.FieldDefinition = RainFileUserControlModel.RainFileEditorModel.BindingFieldDefinitionNamed("RainDataFileType");
			fieldDefinitionControlRainUnits.FieldDefinition = RainFileUserControlModel.RainFileEditorModel.BindingFieldDefinitionNamed("RainUnits");
			// The cast throws if the "StormEventsCollection" definition is not a
			// CollectionDomainFieldDefinition.
			collectionFieldDefinitionControl.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition) RainFileUserControlModel.RainFileEditorModel.BindingFieldDefinitionNamed("StormEventsCollection");
		}

		protected override void InitializeEvents()
		{
			fieldDefinitionControlRainFile.ExtraEditButton.Click += new EventHandler(ExtraEditButton_Click);
		}

		protected override void DisposeEvents()
		{
		}

		protected override void RefreshBoundControls()
		{
			fieldDefinitionControlRainFile.RefreshControls();
			// This is set after RefreshControls, so the file picker button ends up enabled
			// whatever state the refresh left it in.
			fieldDefinitionControlRainFile.ExtraEditButton.Enabled = true;
			fieldDefinitionControlRainDataFileType.RefreshControls();
			fieldDefinitionControlRainUnits.RefreshControls();
			collectionFieldDefinitionControl.RefeshControls();

			if (IsLoaded)
			{
				// Once loaded, graph listeners receive a NullIDFCollectionFieldListManager with
				// fixed minutes and inches-per-hour units.
				OnGraphRefreshed(new NullIDFCollectionFieldListManager(), UnitConversionManager.UnitIndex.Minutes, UnitConversionManager.UnitIndex.InchesPerHour);
			}
		}

		protected override void InitializeText()
		{
			toolStripButtonNew.ToolTipText = TextManager.Current["NewStormEvent"];
			toolStripButtonDelete.ToolTipText = TextManager.Current["DeleteStormEvent"];
			groupBoxStormEvents.Text = TextManager.Current["groupBoxStormEvents"];
		}

		protected override void InitializeVisually()
		{
			ImageList imageList = new ImageList();
			// The order images are added in fixes the indexes 0 (new) and 1 (delete) used below.
			imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["new"]);
			imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["delete"]);

			toolStripStormEvents.ImageList = imageList;
			toolStripButtonNew.ImageIndex = 0;
			toolStripButtonDelete.ImageIndex = 1;
		}

		private RainFileUserControlModel RainFileUserControlModel
		{
			get
			{
                // The as-cast yields null when UserControlModel is some other type, and every
                // caller would then fail on member access.
                return UserControlModel as RainFileUserControlModel;
			}
		}

		private void fieldDefinitionControlRainFile_ExtraEditCommandExecuted(object sender, EventArgs e)
		{
		}

		private void ExtraEditButton_Click(object sender, EventArgs e)
		{
			using (OpenFileWrapper openFileWrapper = new OpenFileWrapper())
			{
				openFileWrapper.AddExtension = true;
				openFileWrapper.DefaultExt = "dat";
				openFileWrapper.CheckFileExists = true;
				openFileWrapper.CheckPathExists = true;
				// The filter pairs the localized label with a pattern that accepts both .dat and
				// .txt files.
				openFileWrapper.Filter = TextManager.Current["SWMMRainFile"] + "(*.dat, *.txt)|*.dat;*.txt";
				openFileWrapper.Multiselect = false;
				openFileWrapper.ReadOnlyChecked = false;
				openFileWrapper.ShowHelp = false;
				openFileWrapper.ShowReadOnly = false;
				openFileWrapper.Title = TextManager.Current["SWMMRainFile_Title"];

				if (openFileWrapper.ShowPrompt(this, false) == DialogResult.OK)
				{
					// Commit only acts when CommitData and IsLoaded are set. Otherwise the chosen
					// path stays in the field definition alone.
					fieldDefinitionControlRainFile.FieldDefinition.Value = openFileWrapper.FileProxy.LocalFileName;
					Commit();
					RefreshBoundControls();
				}
			}
		}

		private void RainFileEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			RefreshBoundControls();
		}

		private void toolStripStormEvents_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Dispatch uses the Tag strings set in the designer. A button with any other Tag, or
			// none, matches no case and does nothing.
			switch ((string)e.ClickedItem.Tag)
			{
				case "New":
                    this.collectionFieldDefinitionControl.AddNew();
					break;
				case "Delete":
                    this.collectionFieldDefinitionControl.FlexGridControl.DeleteSelectedItems();
					break;
			}
		}
    }
}
