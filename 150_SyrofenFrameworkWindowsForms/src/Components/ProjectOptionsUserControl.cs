/*
 * Edits project options through field definitions that it looks up by name on the editor model.
 * The options cover 3D pipe length, spatial reference, element ID format, a custom result file
 * location and one label format per conduit shape. InitializeBindings binds each control to
 * whichever definition exists and hides a group when its definition is missing. The refresh
 * methods then redraw the controls when the model's format changes or a watched value is set. All
 * conduit label formats share one field control: a combo box index selects a field name through a
 * map, and flyout menus insert tokens at the caret. Subscriptions made during binding are removed
 * in DisposeEvents, which is guarded by a flag that LoadUserControl clears.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;

// Syrofen
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;

#endregion

namespace Syrofen.Framework.Windows.Forms.Components
{
	public class ProjectOptionsUserControl : SyrofenUserControl
	{

		#region Fields - Private
		/// <summary>
		/// Component container released in Dispose when it is not null.
		/// </summary>
		private System.ComponentModel.Container components;
		/// <summary>
		/// Starts true, so DisposeEvents does nothing until LoadUserControl sets it to false.
		/// DisposeEvents sets it back to true, so a second call neither removes the handlers again
		/// nor calls the base method again.
		/// </summary>
		private bool m_boolFormDisposed = true;
		/// <summary>
		/// One list instance is reused by DirtyFields: each read clears and refills it, so a caller
		/// that keeps the reference sees its contents change on the next read.
		/// </summary>
		private System.Collections.IList m_DirtyFields = new ArrayList();
		/// <summary>
		/// Maps a field definition name to the string value captured when it was bound.
		/// InitializeBindings stores only the circular pipe format here.
		/// </summary>
		private System.Collections.IDictionary m_cachedFieldValues = new System.Collections.Hashtable();
		/// <summary>
		/// Maps a combo box index (boxed int key) to a label format field definition name.
		/// InitializeConduitShapeTypeComboBox fills it with 21 entries or 5, in the same order as
		/// the combo items.
		/// </summary>
		private System.Collections.IDictionary m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap = new System.Collections.Hashtable();
		#endregion


		#region Windows Controls
		private System.Windows.Forms.GroupBox groupBoxGeospacial;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSpatialReferenceSystem;
		private System.Windows.Forms.GroupBox groupBox3dPipeLength;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHmRoundToNearest;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHmUse3DLength;
		private System.Windows.Forms.GroupBox groupBoxElementIdentifier;
		private System.Windows.Forms.GroupBox groupBoxResultFiles;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIsCustomResultFileLocation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCustomResultFileLocation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCustomResultFileLocationRoot;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCustomResultFileLocationFormat;
		/// <summary>
		/// Opens the result file token menu; enabled only while the custom result location flag is
		/// true.
		/// </summary>
		private System.Windows.Forms.Button buttonFormatFlyout;
		/// <summary>
		/// Holds three tokens that UpdateFormatText inserts into the custom result location format.
		/// </summary>
		private System.Windows.Forms.ContextMenu contextMenuFormatFlyout;
		private System.Windows.Forms.MenuItem menuItemProjectDirectory;
		private System.Windows.Forms.MenuItem menuItemProjectFileName;
		private System.Windows.Forms.MenuItem menuItemRootPath;
		/// <summary>
		/// Opens a folder dialog whose choice becomes the custom result location root.
		/// </summary>
		private System.Windows.Forms.Button buttonFolderBrowser;
		private System.Windows.Forms.Button buttonFlyoutSectionSizeLabelFormat;
		/// <summary>
		/// Rebuilt on every flyout click so that it lists only the tokens that fit the selected
		/// shape.
		/// </summary>
		private System.Windows.Forms.ContextMenu contextMenuSectionSizeLabelFormat;
		private System.Windows.Forms.MenuItem menuItemSpan;
		private System.Windows.Forms.MenuItem menuItemShape;
		private System.Windows.Forms.GroupBox groupBoxConduitShapeLabels;
		private System.Windows.Forms.Label labelConduitShapeLabelFormatType;
		/// <summary>
		/// Drop-down list whose selected index is looked up in
		/// m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap to choose the shape's label format
		/// field.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBoxConduitShapeType;
		/// <summary>
		/// A single control that is rebound to a different shape's label format field whenever the
		/// combo selection changes.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlConduitShapeLabelFormat;
		private System.Windows.Forms.MenuItem menuItemLeftSideSlope;
		private System.Windows.Forms.MenuItem menuItemRightSideSlope;
		private System.Windows.Forms.MenuItem menuItemBaseWidth;
		private System.Windows.Forms.MenuItem menuItemCatalogElementLabel;
		private System.Windows.Forms.MenuItem menuItemRise;
		private System.Windows.Forms.MenuItem menuItemDiameter;
		private System.Windows.Forms.MenuItem menuItemDiameterUnit;
		private System.Windows.Forms.MenuItem menuItemSideSlopeUnit;
		private System.Windows.Forms.MenuItem menuItemLengthUnit;
		private System.Windows.Forms.MenuItem menuItemElevationUnit;
		private System.Windows.Forms.MenuItem menuItemMaxDepth;
		private System.Windows.Forms.MenuItem menuItemMaxWidth;
		private System.Windows.Forms.MenuItem menuItemBottomRadius;
		private System.Windows.Forms.MenuItem menuItemTriangleHeight;
		private System.Windows.Forms.MenuItem menuItemExponent;
		/// <summary>
		/// Read-only mirror of the label format with known tokens replaced by localized names.
		/// InitializeBindings shows it only when the UI language is not English.
		/// </summary>
		private System.Windows.Forms.TextBox textBoxConduitShapeLabelFormat;
		private System.Windows.Forms.MenuItem menuItemStationUnit;
		private System.Windows.Forms.MenuItem menuItemWidthUnit;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlElementIDFormat;
		#endregion


		#region Constructors
		/// <summary>
		/// Only builds the child controls. Every FieldDefinition stays null until
		/// InitializeBindings assigns one.
		/// </summary>
		public ProjectOptionsUserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Component Designer generated code
		#region Dispose
		/// <summary>
		/// Standard dispose pattern: the component container is released only on an explicit
		/// dispose (disposing true), and the base class always runs.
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
		#endregion
		#region InitializeComponent
		/// <summary>
		/// Designer setup. Layout and text come from the resource file, and help visibility is set
		/// through the base class's helpProviderSyrofenForm. Each menu item's Index matches its
		/// position in its menu's AddRange array. The Rise item is wired to
		/// menuItemRiseDiameter_Click and the DiameterUnit item to menuItemUnit_Click.
		/// InitializeText later replaces the menu and group text with TextManager strings.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectOptionsUserControl));
			this.groupBoxGeospacial = new System.Windows.Forms.GroupBox();
			this.fieldDefinitionControlSpatialReferenceSystem = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.groupBox3dPipeLength = new System.Windows.Forms.GroupBox();
			this.fieldDefinitionControlHmRoundToNearest = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlHmUse3DLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.groupBoxElementIdentifier = new System.Windows.Forms.GroupBox();
			this.fieldDefinitionControlElementIDFormat = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonFlyoutSectionSizeLabelFormat = new System.Windows.Forms.Button();
			this.groupBoxResultFiles = new System.Windows.Forms.GroupBox();
			this.buttonFolderBrowser = new System.Windows.Forms.Button();
			this.buttonFormatFlyout = new System.Windows.Forms.Button();
			this.fieldDefinitionControlCustomResultFileLocationFormat = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlCustomResultFileLocationRoot = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlCustomResultFileLocation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlIsCustomResultFileLocation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.contextMenuFormatFlyout = new System.Windows.Forms.ContextMenu();
			this.menuItemRootPath = new System.Windows.Forms.MenuItem();
			this.menuItemProjectDirectory = new System.Windows.Forms.MenuItem();
			this.menuItemProjectFileName = new System.Windows.Forms.MenuItem();
			this.contextMenuSectionSizeLabelFormat = new System.Windows.Forms.ContextMenu();
			this.menuItemRise = new System.Windows.Forms.MenuItem();
			this.menuItemSpan = new System.Windows.Forms.MenuItem();
			this.menuItemDiameterUnit = new System.Windows.Forms.MenuItem();
			this.menuItemShape = new System.Windows.Forms.MenuItem();
			this.menuItemLeftSideSlope = new System.Windows.Forms.MenuItem();
			this.menuItemRightSideSlope = new System.Windows.Forms.MenuItem();
			this.menuItemBaseWidth = new System.Windows.Forms.MenuItem();
			this.menuItemCatalogElementLabel = new System.Windows.Forms.MenuItem();
			this.menuItemDiameter = new System.Windows.Forms.MenuItem();
			this.menuItemSideSlopeUnit = new System.Windows.Forms.MenuItem();
			this.menuItemLengthUnit = new System.Windows.Forms.MenuItem();
			this.menuItemElevationUnit = new System.Windows.Forms.MenuItem();
			this.menuItemMaxDepth = new System.Windows.Forms.MenuItem();
			this.menuItemMaxWidth = new System.Windows.Forms.MenuItem();
			this.menuItemBottomRadius = new System.Windows.Forms.MenuItem();
			this.menuItemTriangleHeight = new System.Windows.Forms.MenuItem();
			this.menuItemExponent = new System.Windows.Forms.MenuItem();
			this.menuItemStationUnit = new System.Windows.Forms.MenuItem();
			this.groupBoxConduitShapeLabels = new System.Windows.Forms.GroupBox();
			this.textBoxConduitShapeLabelFormat = new System.Windows.Forms.TextBox();
			this.comboBoxConduitShapeType = new System.Windows.Forms.ComboBox();
			this.labelConduitShapeLabelFormatType = new System.Windows.Forms.Label();
			this.fieldDefinitionControlConduitShapeLabelFormat = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.menuItemWidthUnit = new System.Windows.Forms.MenuItem();
			this.groupBoxGeospacial.SuspendLayout();
			this.groupBox3dPipeLength.SuspendLayout();
			this.groupBoxElementIdentifier.SuspendLayout();
			this.groupBoxResultFiles.SuspendLayout();
			this.groupBoxConduitShapeLabels.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxGeospacial
			// 
			this.groupBoxGeospacial.Controls.Add(this.fieldDefinitionControlSpatialReferenceSystem);
			this.groupBoxGeospacial.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.groupBoxGeospacial, "groupBoxGeospacial");
			this.groupBoxGeospacial.Name = "groupBoxGeospacial";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxGeospacial, ((bool)(resources.GetObject("groupBoxGeospacial.ShowHelp"))));
			this.groupBoxGeospacial.TabStop = false;
			// 
			// fieldDefinitionControlSpatialReferenceSystem
			// 
			this.fieldDefinitionControlSpatialReferenceSystem.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControlSpatialReferenceSystem.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlSpatialReferenceSystem.FieldDefinition = null;
			this.fieldDefinitionControlSpatialReferenceSystem.FieldDefinitionName = null;
			this.fieldDefinitionControlSpatialReferenceSystem.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlSpatialReferenceSystem, "fieldDefinitionControlSpatialReferenceSystem");
			this.fieldDefinitionControlSpatialReferenceSystem.Name = "fieldDefinitionControlSpatialReferenceSystem";
			this.fieldDefinitionControlSpatialReferenceSystem.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSpatialReferenceSystem, ((bool)(resources.GetObject("fieldDefinitionControlSpatialReferenceSystem.ShowHelp"))));
			// 
			// groupBox3dPipeLength
			// 
			this.groupBox3dPipeLength.Controls.Add(this.fieldDefinitionControlHmRoundToNearest);
			this.groupBox3dPipeLength.Controls.Add(this.fieldDefinitionControlHmUse3DLength);
			this.groupBox3dPipeLength.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.groupBox3dPipeLength, "groupBox3dPipeLength");
			this.groupBox3dPipeLength.Name = "groupBox3dPipeLength";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBox3dPipeLength, ((bool)(resources.GetObject("groupBox3dPipeLength.ShowHelp"))));
			this.groupBox3dPipeLength.TabStop = false;
			// 
			// fieldDefinitionControlHmRoundToNearest
			// 
			this.fieldDefinitionControlHmRoundToNearest.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControlHmRoundToNearest.FieldDefinition = null;
			this.fieldDefinitionControlHmRoundToNearest.FieldDefinitionName = null;
			this.fieldDefinitionControlHmRoundToNearest.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlHmRoundToNearest, "fieldDefinitionControlHmRoundToNearest");
			this.fieldDefinitionControlHmRoundToNearest.Name = "fieldDefinitionControlHmRoundToNearest";
			this.fieldDefinitionControlHmRoundToNearest.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlHmRoundToNearest, ((bool)(resources.GetObject("fieldDefinitionControlHmRoundToNearest.ShowHelp"))));
			// 
			// fieldDefinitionControlHmUse3DLength
			// 
			this.fieldDefinitionControlHmUse3DLength.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControlHmUse3DLength.FieldDefinition = null;
			this.fieldDefinitionControlHmUse3DLength.FieldDefinitionName = null;
			this.fieldDefinitionControlHmUse3DLength.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlHmUse3DLength, "fieldDefinitionControlHmUse3DLength");
			this.fieldDefinitionControlHmUse3DLength.Name = "fieldDefinitionControlHmUse3DLength";
			this.fieldDefinitionControlHmUse3DLength.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlHmUse3DLength, ((bool)(resources.GetObject("fieldDefinitionControlHmUse3DLength.ShowHelp"))));
			// 
			// groupBoxElementIdentifier
			// 
			this.groupBoxElementIdentifier.Controls.Add(this.fieldDefinitionControlElementIDFormat);
			this.groupBoxElementIdentifier.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.groupBoxElementIdentifier, "groupBoxElementIdentifier");
			this.groupBoxElementIdentifier.Name = "groupBoxElementIdentifier";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxElementIdentifier, ((bool)(resources.GetObject("groupBoxElementIdentifier.ShowHelp"))));
			this.groupBoxElementIdentifier.TabStop = false;
			// 
			// fieldDefinitionControlElementIDFormat
			// 
			this.fieldDefinitionControlElementIDFormat.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControlElementIDFormat.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlElementIDFormat.FieldDefinition = null;
			this.fieldDefinitionControlElementIDFormat.FieldDefinitionName = null;
			this.fieldDefinitionControlElementIDFormat.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlElementIDFormat, "fieldDefinitionControlElementIDFormat");
			this.fieldDefinitionControlElementIDFormat.Name = "fieldDefinitionControlElementIDFormat";
			this.fieldDefinitionControlElementIDFormat.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlElementIDFormat, ((bool)(resources.GetObject("fieldDefinitionControlElementIDFormat.ShowHelp"))));
			// 
			// buttonFlyoutSectionSizeLabelFormat
			// 
			resources.ApplyResources(this.buttonFlyoutSectionSizeLabelFormat, "buttonFlyoutSectionSizeLabelFormat");
			this.buttonFlyoutSectionSizeLabelFormat.Name = "buttonFlyoutSectionSizeLabelFormat";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonFlyoutSectionSizeLabelFormat, ((bool)(resources.GetObject("buttonFlyoutSectionSizeLabelFormat.ShowHelp"))));
			this.buttonFlyoutSectionSizeLabelFormat.Click += new System.EventHandler(this.buttonFlyoutSectionSizeLabelFormat_Click);
			// 
			// groupBoxResultFiles
			// 
			this.groupBoxResultFiles.Controls.Add(this.buttonFolderBrowser);
			this.groupBoxResultFiles.Controls.Add(this.buttonFormatFlyout);
			this.groupBoxResultFiles.Controls.Add(this.fieldDefinitionControlCustomResultFileLocationFormat);
			this.groupBoxResultFiles.Controls.Add(this.fieldDefinitionControlCustomResultFileLocationRoot);
			this.groupBoxResultFiles.Controls.Add(this.fieldDefinitionControlCustomResultFileLocation);
			this.groupBoxResultFiles.Controls.Add(this.fieldDefinitionControlIsCustomResultFileLocation);
			this.groupBoxResultFiles.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.groupBoxResultFiles, "groupBoxResultFiles");
			this.groupBoxResultFiles.Name = "groupBoxResultFiles";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxResultFiles, ((bool)(resources.GetObject("groupBoxResultFiles.ShowHelp"))));
			this.groupBoxResultFiles.TabStop = false;
			// 
			// buttonFolderBrowser
			// 
			resources.ApplyResources(this.buttonFolderBrowser, "buttonFolderBrowser");
			this.buttonFolderBrowser.Name = "buttonFolderBrowser";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonFolderBrowser, ((bool)(resources.GetObject("buttonFolderBrowser.ShowHelp"))));
			this.buttonFolderBrowser.Click += new System.EventHandler(this.buttonFolderBrowser_Click);
			// 
			// buttonFormatFlyout
			// 
			resources.ApplyResources(this.buttonFormatFlyout, "buttonFormatFlyout");
			this.buttonFormatFlyout.Name = "buttonFormatFlyout";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonFormatFlyout, ((bool)(resources.GetObject("buttonFormatFlyout.ShowHelp"))));
			this.buttonFormatFlyout.Click += new System.EventHandler(this.buttonFormatFlyout_Click);
			// 
			// fieldDefinitionControlCustomResultFileLocationFormat
			// 
			this.fieldDefinitionControlCustomResultFileLocationFormat.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControlCustomResultFileLocationFormat.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlCustomResultFileLocationFormat.FieldDefinition = null;
			this.fieldDefinitionControlCustomResultFileLocationFormat.FieldDefinitionName = null;
			this.fieldDefinitionControlCustomResultFileLocationFormat.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCustomResultFileLocationFormat, "fieldDefinitionControlCustomResultFileLocationFormat");
			this.fieldDefinitionControlCustomResultFileLocationFormat.Name = "fieldDefinitionControlCustomResultFileLocationFormat";
			this.fieldDefinitionControlCustomResultFileLocationFormat.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCustomResultFileLocationFormat, ((bool)(resources.GetObject("fieldDefinitionControlCustomResultFileLocationFormat.ShowHelp"))));
			// 
			// fieldDefinitionControlCustomResultFileLocationRoot
			// 
			this.fieldDefinitionControlCustomResultFileLocationRoot.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControlCustomResultFileLocationRoot.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlCustomResultFileLocationRoot.FieldDefinition = null;
			this.fieldDefinitionControlCustomResultFileLocationRoot.FieldDefinitionName = null;
			this.fieldDefinitionControlCustomResultFileLocationRoot.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCustomResultFileLocationRoot, "fieldDefinitionControlCustomResultFileLocationRoot");
			this.fieldDefinitionControlCustomResultFileLocationRoot.Name = "fieldDefinitionControlCustomResultFileLocationRoot";
			this.fieldDefinitionControlCustomResultFileLocationRoot.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCustomResultFileLocationRoot, ((bool)(resources.GetObject("fieldDefinitionControlCustomResultFileLocationRoot.ShowHelp"))));
			// 
			// fieldDefinitionControlCustomResultFileLocation
			// 
			this.fieldDefinitionControlCustomResultFileLocation.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControlCustomResultFileLocation.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlCustomResultFileLocation.FieldDefinition = null;
			this.fieldDefinitionControlCustomResultFileLocation.FieldDefinitionName = null;
			this.fieldDefinitionControlCustomResultFileLocation.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCustomResultFileLocation, "fieldDefinitionControlCustomResultFileLocation");
			this.fieldDefinitionControlCustomResultFileLocation.Name = "fieldDefinitionControlCustomResultFileLocation";
			this.fieldDefinitionControlCustomResultFileLocation.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCustomResultFileLocation, ((bool)(resources.GetObject("fieldDefinitionControlCustomResultFileLocation.ShowHelp"))));
			// 
			// fieldDefinitionControlIsCustomResultFileLocation
			// 
			this.fieldDefinitionControlIsCustomResultFileLocation.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControlIsCustomResultFileLocation.FieldDefinition = null;
			this.fieldDefinitionControlIsCustomResultFileLocation.FieldDefinitionName = null;
			this.fieldDefinitionControlIsCustomResultFileLocation.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlIsCustomResultFileLocation, "fieldDefinitionControlIsCustomResultFileLocation");
			this.fieldDefinitionControlIsCustomResultFileLocation.Name = "fieldDefinitionControlIsCustomResultFileLocation";
			this.fieldDefinitionControlIsCustomResultFileLocation.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlIsCustomResultFileLocation, ((bool)(resources.GetObject("fieldDefinitionControlIsCustomResultFileLocation.ShowHelp"))));
			// 
			// contextMenuFormatFlyout
			// 
			this.contextMenuFormatFlyout.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemRootPath,
            this.menuItemProjectDirectory,
            this.menuItemProjectFileName});
			// 
			// menuItemRootPath
			// 
			this.menuItemRootPath.Index = 0;
			resources.ApplyResources(this.menuItemRootPath, "menuItemRootPath");
			this.menuItemRootPath.Click += new System.EventHandler(this.menuItemRootPath_Click);
			// 
			// menuItemProjectDirectory
			// 
			this.menuItemProjectDirectory.Index = 1;
			resources.ApplyResources(this.menuItemProjectDirectory, "menuItemProjectDirectory");
			this.menuItemProjectDirectory.Click += new System.EventHandler(this.menuItemProjectDirectory_Click);
			// 
			// menuItemProjectFileName
			// 
			this.menuItemProjectFileName.Index = 2;
			resources.ApplyResources(this.menuItemProjectFileName, "menuItemProjectFileName");
			this.menuItemProjectFileName.Click += new System.EventHandler(this.menuItemProjectFileName_Click);
			// 
			// contextMenuSectionSizeLabelFormat
			// 
			this.contextMenuSectionSizeLabelFormat.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemRise,
            this.menuItemSpan,
            this.menuItemDiameterUnit,
            this.menuItemShape,
            this.menuItemLeftSideSlope,
            this.menuItemRightSideSlope,
            this.menuItemBaseWidth,
            this.menuItemCatalogElementLabel,
            this.menuItemDiameter,
            this.menuItemSideSlopeUnit,
            this.menuItemLengthUnit,
            this.menuItemElevationUnit,
            this.menuItemMaxDepth,
            this.menuItemMaxWidth,
            this.menuItemBottomRadius,
            this.menuItemTriangleHeight,
            this.menuItemExponent,
            this.menuItemStationUnit,
            this.menuItemWidthUnit});
			// 
			// menuItemRise
			// 
			this.menuItemRise.Index = 0;
			resources.ApplyResources(this.menuItemRise, "menuItemRise");
			this.menuItemRise.Click += new System.EventHandler(this.menuItemRiseDiameter_Click);
			// 
			// menuItemSpan
			// 
			this.menuItemSpan.Index = 1;
			resources.ApplyResources(this.menuItemSpan, "menuItemSpan");
			this.menuItemSpan.Click += new System.EventHandler(this.menuItemSpan_Click);
			// 
			// menuItemDiameterUnit
			// 
			this.menuItemDiameterUnit.Index = 2;
			resources.ApplyResources(this.menuItemDiameterUnit, "menuItemDiameterUnit");
			this.menuItemDiameterUnit.Click += new System.EventHandler(this.menuItemUnit_Click);
			// 
			// menuItemShape
			// 
			this.menuItemShape.Index = 3;
			resources.ApplyResources(this.menuItemShape, "menuItemShape");
			this.menuItemShape.Click += new System.EventHandler(this.menuItemShape_Click);
			// 
			// menuItemLeftSideSlope
			// 
			this.menuItemLeftSideSlope.Index = 4;
			resources.ApplyResources(this.menuItemLeftSideSlope, "menuItemLeftSideSlope");
			this.menuItemLeftSideSlope.Click += new System.EventHandler(this.menuItemLeftSideSlope_Click);
			// 
			// menuItemRightSideSlope
			// 
			this.menuItemRightSideSlope.Index = 5;
			resources.ApplyResources(this.menuItemRightSideSlope, "menuItemRightSideSlope");
			this.menuItemRightSideSlope.Click += new System.EventHandler(this.menuItemRightSideSlope_Click);
			// 
			// menuItemBaseWidth
			// 
			this.menuItemBaseWidth.Index = 6;
			resources.ApplyResources(this.menuItemBaseWidth, "menuItemBaseWidth");
			this.menuItemBaseWidth.Click += new System.EventHandler(this.menuItemBaseWidth_Click);
			// 
			// menuItemCatalogElementLabel
			// 
			this.menuItemCatalogElementLabel.Index = 7;
			resources.ApplyResources(this.menuItemCatalogElementLabel, "menuItemCatalogElementLabel");
			this.menuItemCatalogElementLabel.Click += new System.EventHandler(this.menuItemCatalogElementLabel_Click);
			// 
			// menuItemDiameter
			// 
			this.menuItemDiameter.Index = 8;
			resources.ApplyResources(this.menuItemDiameter, "menuItemDiameter");
			this.menuItemDiameter.Click += new System.EventHandler(this.menuItemDiameter_Click);
			// 
			// menuItemSideSlopeUnit
			// 
			this.menuItemSideSlopeUnit.Index = 9;
			resources.ApplyResources(this.menuItemSideSlopeUnit, "menuItemSideSlopeUnit");
			this.menuItemSideSlopeUnit.Click += new System.EventHandler(this.menuItemSideSlopeUnit_Click);
			// 
			// menuItemLengthUnit
			// 
			this.menuItemLengthUnit.Index = 10;
			resources.ApplyResources(this.menuItemLengthUnit, "menuItemLengthUnit");
			this.menuItemLengthUnit.Click += new System.EventHandler(this.menuItemLengthUnit_Click);
			// 
			// menuItemElevationUnit
			// 
			this.menuItemElevationUnit.Index = 11;
			resources.ApplyResources(this.menuItemElevationUnit, "menuItemElevationUnit");
			this.menuItemElevationUnit.Click += new System.EventHandler(this.menuItemElevationUnit_Click);
			// 
			// menuItemMaxDepth
			// 
			this.menuItemMaxDepth.Index = 12;
			resources.ApplyResources(this.menuItemMaxDepth, "menuItemMaxDepth");
			this.menuItemMaxDepth.Click += new System.EventHandler(this.menuItemMaxDepth_Click);
			// 
			// menuItemMaxWidth
			// 
			this.menuItemMaxWidth.Index = 13;
			resources.ApplyResources(this.menuItemMaxWidth, "menuItemMaxWidth");
			this.menuItemMaxWidth.Click += new System.EventHandler(this.menuItemMaxWidth_Click);
			// 
			// menuItemBottomRadius
			// 
			this.menuItemBottomRadius.Index = 14;
			resources.ApplyResources(this.menuItemBottomRadius, "menuItemBottomRadius");
			this.menuItemBottomRadius.Click += new System.EventHandler(this.menuItemBottomRadius_Click);
			// 
			// menuItemTriangleHeight
			// 
			this.menuItemTriangleHeight.Index = 15;
			resources.ApplyResources(this.menuItemTriangleHeight, "menuItemTriangleHeight");
			this.menuItemTriangleHeight.Click += new System.EventHandler(this.menuItemTriangleHeight_Click);
			// 
			// menuItemExponent
			// 
			this.menuItemExponent.Index = 16;
			resources.ApplyResources(this.menuItemExponent, "menuItemExponent");
			this.menuItemExponent.Click += new System.EventHandler(this.menuItemExponent_Click);
			// 
			// menuItemStationUnit
			// 
			this.menuItemStationUnit.Index = 17;
			resources.ApplyResources(this.menuItemStationUnit, "menuItemStationUnit");
			this.menuItemStationUnit.Click += new System.EventHandler(this.menuItemStationUnit_Click);
			// 
			// groupBoxConduitShapeLabels
			// 
			this.groupBoxConduitShapeLabels.Controls.Add(this.textBoxConduitShapeLabelFormat);
			this.groupBoxConduitShapeLabels.Controls.Add(this.comboBoxConduitShapeType);
			this.groupBoxConduitShapeLabels.Controls.Add(this.labelConduitShapeLabelFormatType);
			this.groupBoxConduitShapeLabels.Controls.Add(this.fieldDefinitionControlConduitShapeLabelFormat);
			this.groupBoxConduitShapeLabels.Controls.Add(this.buttonFlyoutSectionSizeLabelFormat);
			this.groupBoxConduitShapeLabels.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.groupBoxConduitShapeLabels, "groupBoxConduitShapeLabels");
			this.groupBoxConduitShapeLabels.Name = "groupBoxConduitShapeLabels";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxConduitShapeLabels, ((bool)(resources.GetObject("groupBoxConduitShapeLabels.ShowHelp"))));
			this.groupBoxConduitShapeLabels.TabStop = false;
			// 
			// textBoxConduitShapeLabelFormat
			// 
			resources.ApplyResources(this.textBoxConduitShapeLabelFormat, "textBoxConduitShapeLabelFormat");
			this.textBoxConduitShapeLabelFormat.Name = "textBoxConduitShapeLabelFormat";
			this.textBoxConduitShapeLabelFormat.ReadOnly = true;
			this.textBoxConduitShapeLabelFormat.ShortcutsEnabled = false;
			// 
			// comboBoxConduitShapeType
			// 
			this.comboBoxConduitShapeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxConduitShapeType, "comboBoxConduitShapeType");
			this.comboBoxConduitShapeType.Name = "comboBoxConduitShapeType";
			this.helpProviderSyrofenForm.SetShowHelp(this.comboBoxConduitShapeType, ((bool)(resources.GetObject("comboBoxConduitShapeType.ShowHelp"))));
			// 
			// labelConduitShapeLabelFormatType
			// 
			resources.ApplyResources(this.labelConduitShapeLabelFormatType, "labelConduitShapeLabelFormatType");
			this.labelConduitShapeLabelFormatType.Name = "labelConduitShapeLabelFormatType";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelConduitShapeLabelFormatType, ((bool)(resources.GetObject("labelConduitShapeLabelFormatType.ShowHelp"))));
			// 
			// fieldDefinitionControlConduitShapeLabelFormat
			// 
			this.fieldDefinitionControlConduitShapeLabelFormat.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControlConduitShapeLabelFormat.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition = null;
			this.fieldDefinitionControlConduitShapeLabelFormat.FieldDefinitionName = null;
			this.fieldDefinitionControlConduitShapeLabelFormat.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlConduitShapeLabelFormat, "fieldDefinitionControlConduitShapeLabelFormat");
			this.fieldDefinitionControlConduitShapeLabelFormat.Name = "fieldDefinitionControlConduitShapeLabelFormat";
			this.fieldDefinitionControlConduitShapeLabelFormat.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlConduitShapeLabelFormat, ((bool)(resources.GetObject("fieldDefinitionControlConduitShapeLabelFormat.ShowHelp"))));
			// 
			// menuItemWidthUnit
			// 
			this.menuItemWidthUnit.Index = 18;
			resources.ApplyResources(this.menuItemWidthUnit, "menuItemWidthUnit");
			this.menuItemWidthUnit.Click += new System.EventHandler(this.menuItemWidthUnit_Click);
			// 
			// ProjectOptionsUserControl
			// 
			this.Controls.Add(this.groupBoxConduitShapeLabels);
			this.Controls.Add(this.groupBoxResultFiles);
			this.Controls.Add(this.groupBoxElementIdentifier);
			this.Controls.Add(this.groupBoxGeospacial);
			this.Controls.Add(this.groupBox3dPipeLength);
			this.Name = "ProjectOptionsUserControl";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			resources.ApplyResources(this, "$this");
			this.groupBoxGeospacial.ResumeLayout(false);
			this.groupBox3dPipeLength.ResumeLayout(false);
			this.groupBoxElementIdentifier.ResumeLayout(false);
			this.groupBoxResultFiles.ResumeLayout(false);
			this.groupBoxConduitShapeLabels.ResumeLayout(false);
			this.groupBoxConduitShapeLabels.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion


		#endregion


		#region Properties - Implementation
		/// <summary>
		/// Casts the base UserControlModel on every read, so a model of another type raises
		/// InvalidCastException. Every field lookup in this control goes through its
		/// ProjectOptionsEditorModel.
		/// </summary>
		private Syrofen.Framework.Application.ProjectOptionsUserControlModel ProjectOptionsUserControlModel
		{
			get
			{
				return( Syrofen.Framework.Application.ProjectOptionsUserControlModel )UserControlModel;
			}
		}

		/// <summary>
		/// Tracks whether event handlers are currently detached; see m_boolFormDisposed.
		/// </summary>
		private bool FormDisposed
		{
			get
			{
				return( m_boolFormDisposed );
			}

			set
			{
				m_boolFormDisposed = value;
			}
		}

		/// <summary>
		/// Returns the dictionary itself, so writes through this property change what DirtyFields
		/// compares against.
		/// </summary>
		private System.Collections.IDictionary CachedFieldValues
		{
			get
			{
				return( m_cachedFieldValues );
			}
		}
		#endregion


		#region Methods - Overridden - Protected

		/// <summary>
		/// Hides and disables the whole conduit label group. InitializeBindings assigns the group's
		/// Visible property again, so a call made before binding can be undone for visibility,
		/// while Enabled stays false.
		/// </summary>
		public void HideConduitDescriptionsOptions()
		{
			this.groupBoxConduitShapeLabels.Visible = false;
			this.groupBoxConduitShapeLabels.Enabled = false;
		}

		/// <summary>
		/// Runs the base load first, then clears the flag so that a later DisposeEvents removes the
		/// subscriptions.
		/// </summary>
		public override void LoadUserControl( Syrofen.Framework.Application.SyrofenContainerControlModel amodelUserControl )
		{
			base.LoadUserControl( amodelUserControl );
			this.FormDisposed = false;
		}

		/// <summary>
		/// Reports the names of label format fields whose cached value differs from the current
		/// value. The check uses string !=, which in C# compares content. For example, if "A" was
		/// cached for the circular format and the field now holds "B", the list holds
		/// "HmCircularPipeLabelFormat". If nothing differs, an empty list is returned.
		/// </summary>
		public IList DirtyFields
		{
			get
			{
				// The list is rebuilt on every read, so it reflects the values as they are now.
				m_DirtyFields.Clear();
				if( m_DirtyFields.Count == 0 )
				{
					// The circular format is compared with its own field's current value; the other
					// cached values with whatever the shared label format control holds now. A key
					// appears only if InitializeBindings cached it.
					if( this.CachedFieldValues.Contains("HmCircularPipeLabelFormat") &&
						(string)this.CachedFieldValues[ "HmCircularPipeLabelFormat" ] != ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed( "HmCircularPipeLabelFormat" ).Value.ToString() )
					{
						m_DirtyFields.Add( "HmCircularPipeLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmBoxPipeLabelFormat") &&
						(string)this.CachedFieldValues[ "HmBoxPipeLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmBoxPipeLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmCatalogPipeLabelFormat") &&
						(string)this.CachedFieldValues[ "HmCatalogPipeLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmCatalogPipeLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmEllipticalPipeLabelFormat") &&
						(string)this.CachedFieldValues[ "HmEllipticalPipeLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmEllipticalPipeLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmIrregularChannelLabelFormat") &&
						(string)this.CachedFieldValues[ "HmIrregularChannelLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmIrregularChannelLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmRectangularChannelLabelFormat") &&
						(string)this.CachedFieldValues[ "HmRectangularChannelLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmRectangularChannelLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmTrapezoidalChannelLabelFormat") &&
						(string)this.CachedFieldValues[ "HmTrapezoidalChannelLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmTrapezoidalChannelLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmTriangularChannelLabelFormat") &&
						(string)this.CachedFieldValues[ "HmTriangularChannelLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmTriangularChannelLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmBasketHandlePipeLabelFormat") &&
						(string)this.CachedFieldValues[ "HmBasketHandlePipeLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmBasketHandlePipeLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmEggPipeLabelFormat") &&
						(string)this.CachedFieldValues[ "HmEggPipeLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmEggPipeLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmSemiEllipsePipeLabelFormat") &&
						(string)this.CachedFieldValues[ "HmSemiEllipsePipeLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmSemiEllipsePipeLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmCatenaryPipeLabelFormat") &&
						(string)this.CachedFieldValues[ "HmCatenaryPipeLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmCatenaryPipeLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmGothicPipeLabelFormat") &&
						(string)this.CachedFieldValues[ "HmGothicPipeLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmGothicPipeLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmModBasketHandlePipeLabelFormat") &&
						(string)this.CachedFieldValues[ "HmModBasketHandlePipeLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmModBasketHandlePipeLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmRectRoundChannelLabelFormat") &&
						(string)this.CachedFieldValues[ "HmRectRoundChannelLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmRectRoundChannelLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmRectTriangleChannelLabelFormat") &&
						(string)this.CachedFieldValues[ "HmRectTriangleChannelLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmRectTriangleChannelLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmPowerChannelLabelFormat") &&
						(string)this.CachedFieldValues[ "HmPowerChannelLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmPowerChannelLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmIrregularClosedSectionLabelFormat") &&
						(string)this.CachedFieldValues[ "HmIrregularClosedSectionLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmIrregularClosedSectionLabelFormat" );
					}
					if( this.CachedFieldValues.Contains("HmHorseshoePipeLabelFormat") &&
						(string)this.CachedFieldValues[ "HmHorseshoePipeLabelFormat" ] != fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString() )
					{
						m_DirtyFields.Add( "HmHorseshoePipeLabelFormat" );
					}
				}

				// Returns the shared list instance, not a copy.
				return( m_DirtyFields );
			}
		}

		/// <summary>
		/// Binds every field control to its definition on the editor model and sets visibility from
		/// which definitions exist. It must run before the refresh methods, the flyout handlers and
		/// DisposeEvents, all of which dereference the bound FieldDefinition values. The four
		/// result file definitions and ElementIdentifierFormat are bound without a null check; the
		/// casts below need the three result file definitions that have ValueSet handlers to be
		/// present.
		/// </summary>
		protected override void InitializeBindings()
		{
			// Tries the dataset-prefixed name first, then the plain name. For example, with
			// DomainDataSetTypeName "X" it looks up "X_HmUse3DLength" before "HmUse3DLength". Each
			// branch repeats the lookup instead of keeping the result.
			if( ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed( ProjectOptionsUserControlModel.DomainDataSetTypeName + "_HmUse3DLength" ) != null )
			{
				fieldDefinitionControlHmUse3DLength.FieldDefinition = ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed( ProjectOptionsUserControlModel.DomainDataSetTypeName + "_HmUse3DLength" );
				// Widens the bound input sixfold, so a 20-pixel input becomes 120 pixels.
				fieldDefinitionControlHmUse3DLength.ActiveInputControl.Width *= 6;
			}
			else if( ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed( "HmUse3DLength" ) != null )
			{
				fieldDefinitionControlHmUse3DLength.FieldDefinition = ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed( "HmUse3DLength" );
				fieldDefinitionControlHmUse3DLength.ActiveInputControl.Width *= 6;
			}
            else
            {
                // Only this control is hidden; the group stays visible if the rounding field
                // exists.
                fieldDefinitionControlHmUse3DLength.Visible = false;
            }

			// Unlike HmUse3DLength, the plain name is tried before the dataset-prefixed one.
			if( ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed( "HmRoundToNearest" ) != null )
			{
				fieldDefinitionControlHmRoundToNearest.FieldDefinition = ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed( "HmRoundToNearest" );
				fieldDefinitionControlHmRoundToNearest.Visible = true;
			}
			else if( ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed( ProjectOptionsUserControlModel.DomainDataSetTypeName + "_HmRoundToNearest" ) != null )
			{
				fieldDefinitionControlHmRoundToNearest.FieldDefinition = ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed( ProjectOptionsUserControlModel.DomainDataSetTypeName + "_HmRoundToNearest" );
				fieldDefinitionControlHmRoundToNearest.Visible = true;
			}
            else
            {
                fieldDefinitionControlHmRoundToNearest.Visible = false;
                // The whole 3D length group is hidden when the rounding field is missing, even if
                // the HmUse3DLength field was found.
                groupBox3dPipeLength.Visible = false;
            }

            // The circular pipe format's presence decides whether the whole conduit label group is
            // shown.
            if (ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed("HmCircularPipeLabelFormat") != null)
            {
                // Starts on the circular format, which matches combo index 0 selected in
                // InitializeConduitShapeTypeComboBox.
                fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition = ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed("HmCircularPipeLabelFormat");
                // Captures the starting text so that DirtyFields can tell whether the user changed
                // it.
                this.CachedFieldValues["HmCircularPipeLabelFormat"] = fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value.ToString();
                ((TextBox)fieldDefinitionControlConduitShapeLabelFormat.ActiveInputControl).TextChanged += new EventHandler(this.ConduitShapeLabelFormat_ValueSet);
                // Called directly so that the mirror text box is filled before any text change
                // happens.
                ConduitShapeLabelFormat_ValueSet(this, EventArgs.Empty);
                // Keeps the mirror box the same width as the editable input, so the two line up.
                this.textBoxConduitShapeLabelFormat.Width = fieldDefinitionControlConduitShapeLabelFormat.ActiveInputControl.Width;
                // Fills the combo box and map after the initial binding; the combo's selection
                // handler is attached only at the end of that method.
                this.InitializeConduitShapeTypeComboBox();

                fieldDefinitionControlConduitShapeLabelFormat.Visible = true;
                // Shown for any non-English UI language, for example "de" shows it and "en" hides
                // it, since there the tokens already read as the localized text.
                textBoxConduitShapeLabelFormat.Visible = CultureInfo.CurrentCulture.TwoLetterISOLanguageName != "en";
                buttonFlyoutSectionSizeLabelFormat.Visible = true;
                groupBoxConduitShapeLabels.Visible = true;
                labelConduitShapeLabelFormatType.Visible = true;
                comboBoxConduitShapeType.Visible = true;
            }
            else
            {
                fieldDefinitionControlConduitShapeLabelFormat.Visible = false;
                textBoxConduitShapeLabelFormat.Visible = false;
                buttonFlyoutSectionSizeLabelFormat.Visible = false;
                groupBoxConduitShapeLabels.Visible = false;
                labelConduitShapeLabelFormatType.Visible = false;
                comboBoxConduitShapeType.Visible = false;
            }

			// Hidden by default; shown and bound only when the model reports spatial reference
			// support.
			groupBoxGeospacial.Visible = false;
			if( ProjectOptionsUserControlModel.SupportsSpatialReference )
			{
				groupBoxGeospacial.Visible = true;
				fieldDefinitionControlSpatialReferenceSystem.FieldDefinition = ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed( "HMIDataSetGeometrySpatialReference" );
			}			
			// Bound with no null check, unlike the 3D length and label format fields.
			fieldDefinitionControlElementIDFormat.FieldDefinition = ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed( "ElementIdentifierFormat" );

			fieldDefinitionControlIsCustomResultFileLocation.FieldDefinition = ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed( "IsCustomResultFileLocation" );
			fieldDefinitionControlCustomResultFileLocation.FieldDefinition = ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed( "CustomResultFileLocation" );
			fieldDefinitionControlCustomResultFileLocationRoot.FieldDefinition = ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed( "CustomResultFileLocationRoot" );
			fieldDefinitionControlCustomResultFileLocationFormat.FieldDefinition = ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed( "CustomResultFileLocationFormat" );

			((FieldDefinitionBase)fieldDefinitionControlIsCustomResultFileLocation.FieldDefinition).ValueSet += new EventHandler( ProjectOptionsUserControl_ValueSet );
			((FieldDefinitionBase)fieldDefinitionControlCustomResultFileLocationRoot.FieldDefinition).ValueSet += new EventHandler( ProjectOptionsUserControl_ValueSet );
			((FieldDefinitionBase)fieldDefinitionControlCustomResultFileLocationFormat.FieldDefinition).ValueSet += new EventHandler( ProjectOptionsUserControl_ValueSet );

			// Unboxes the flag. A null value throws NullReferenceException and a non-bool value
			// throws InvalidCastException, so the definition must hold a bool here.
			bool boolIsCustomResultLocation =  (bool)fieldDefinitionControlIsCustomResultFileLocation.FieldDefinition.Value;
			this.buttonFolderBrowser.Enabled = boolIsCustomResultLocation;
			this.buttonFormatFlyout.Enabled = boolIsCustomResultLocation;
		}


        /// <summary>
        /// Updates the mirror text box from the shared label format input. It replaces each known
        /// token with its localized name, and it runs on every TextChanged of that input.
        /// </summary>
        private void ConduitShapeLabelFormat_ValueSet(object sender, EventArgs e)
        {
            string format = ((TextBox)fieldDefinitionControlConduitShapeLabelFormat.ActiveInputControl).Text;
            // keyList and ValueList are parallel: the entry at index i of one pairs with the entry
            // at index i of the other, so both must be kept in the same order and at the same
            // length (16).
            IList<string> keyList = new List<string>();

            keyList.Add(ConduitShapeLabelFormatParameterNames.BaseWidth);
            keyList.Add(ConduitShapeLabelFormatParameterNames.BottomWidth);
            keyList.Add(ConduitShapeLabelFormatParameterNames.CatalogElementLabel);
            keyList.Add(ConduitShapeLabelFormatParameterNames.Diameter);
            keyList.Add(ConduitShapeLabelFormatParameterNames.DiameterUnit);
            keyList.Add(ConduitShapeLabelFormatParameterNames.ElevationUnit);
            keyList.Add(ConduitShapeLabelFormatParameterNames.IrrMaxDepth);
            keyList.Add(ConduitShapeLabelFormatParameterNames.IrrMaxWidth);
            keyList.Add(ConduitShapeLabelFormatParameterNames.LeftSideSlope);
            keyList.Add(ConduitShapeLabelFormatParameterNames.LengthUnit);
            keyList.Add(ConduitShapeLabelFormatParameterNames.RightSideSlope);
            keyList.Add(ConduitShapeLabelFormatParameterNames.Rise);
            keyList.Add(ConduitShapeLabelFormatParameterNames.Shape);
            keyList.Add(ConduitShapeLabelFormatParameterNames.SideSlopeUnit);
            keyList.Add(ConduitShapeLabelFormatParameterNames.Span);
            keyList.Add(ConduitShapeLabelFormatParameterNames.StationUnit);

            IList<string> ValueList = new List<string>();

            ValueList.Add(ConduitShapeLabelFormatParameterNames.BaseWidth_Localized);            
            ValueList.Add(ConduitShapeLabelFormatParameterNames.BottomWidth_Localized);
            ValueList.Add(ConduitShapeLabelFormatParameterNames.CatalogElementLabel_Localized);
            ValueList.Add(ConduitShapeLabelFormatParameterNames.Diameter_Localized);
            ValueList.Add(ConduitShapeLabelFormatParameterNames.DiameterUnit_Localized);
            ValueList.Add(ConduitShapeLabelFormatParameterNames.ElevationUnit_Localized);
            ValueList.Add(ConduitShapeLabelFormatParameterNames.IrrMaxDepth_Localized);
            ValueList.Add(ConduitShapeLabelFormatParameterNames.IrrMaxWidth_Localized);
            ValueList.Add(ConduitShapeLabelFormatParameterNames.LeftSideSlope_Localized);
            ValueList.Add(ConduitShapeLabelFormatParameterNames.LengthUnit_Localized);
            ValueList.Add(ConduitShapeLabelFormatParameterNames.RightSideSlope_Localized);
            ValueList.Add(ConduitShapeLabelFormatParameterNames.Rise_Localized);
            ValueList.Add(ConduitShapeLabelFormatParameterNames.Shape_Localized);
            ValueList.Add(ConduitShapeLabelFormatParameterNames.SideSlopeUnit_Localized);
            ValueList.Add(ConduitShapeLabelFormatParameterNames.Span_Localized);
            ValueList.Add(ConduitShapeLabelFormatParameterNames.StationUnit_Localized);          
            
            // An empty format skips the loop and leaves the mirror box empty.
            if (format.Length > 0)
            {
                // Tokens are replaced in list order, so if one token's text contained another's,
                // the earlier replacement would decide the result. Exponent, TriangleHeight and
                // BottomRadius are not in the lists and show in the mirror as typed.
                for (int i = 0; i < keyList.Count; i++)
                {
                    // IndexOf with a string argument does a culture-sensitive search, and Replace
                    // then substitutes every occurrence. For example, a format holding the Span
                    // token twice gets both replaced with Span_Localized.
                    if (format.IndexOf(keyList[i]) > -1)
                    {
                        format = format.Replace(keyList[i], ValueList[i]);
                    }
                }
            }

            textBoxConduitShapeLabelFormat.Text = format;

        }

		/// <summary>
		/// Replaces designer text with TextManager lookups, one key per group or menu item.
		/// </summary>
		protected override void InitializeText()
		{
            this.groupBox3dPipeLength.Text = TextManager.Current[ "hdcc.ProjectOptions3dPipeLength" ];
            this.groupBoxGeospacial.Text = TextManager.Current[ "hdcc.GeospacialOptions" ];
            this.groupBoxConduitShapeLabels.Text = TextManager.Current["hfwf.groupBoxConduitShapeLabels"];

			menuItemProjectDirectory.Text = TextManager.Current[ "menuItemProjectDirectory.Text" ];
			menuItemProjectFileName.Text = TextManager.Current[ "menuItemProjectFileName.Text" ];
			menuItemRootPath.Text = TextManager.Current[ "menuItemRootPath.Text" ];
			menuItemRise.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemRise.Text" ];
			menuItemSpan.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemSpan.Text" ];
			menuItemDiameterUnit.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemDiameterUnit.Text" ];
			menuItemShape.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemShape.Text" ];
			menuItemLeftSideSlope.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemLeftSideSlope.Text" ];
			menuItemRightSideSlope.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemRightSideSlope.Text" ];
			menuItemBaseWidth.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemBaseWidth.Text" ];
			menuItemCatalogElementLabel.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemCatalogElementLabel.Text" ];
			menuItemDiameter.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemDiameter.Text" ];
			menuItemSideSlopeUnit.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemSideSlopeUnit.Text" ];
			menuItemLengthUnit.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemLengthUnit.Text" ];
			menuItemElevationUnit.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemElevationUnit.Text" ];
			menuItemMaxDepth.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemMaxDepth.Text" ];
			menuItemMaxWidth.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemMaxWidth.Text" ];
			menuItemBottomRadius.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemBottomRadius.Text" ];
			menuItemTriangleHeight.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemTriangleHeight.Text" ];
			menuItemExponent.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemExponent.Text" ];
			menuItemStationUnit.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemStationUnit.Text" ];
			menuItemWidthUnit.Text = TextManager.Current[ "ProjectOptionUserControl.menuItemWidthUnit.Text" ];

		}

		/// <summary>
		/// Redraws the bound controls from their field definitions. It runs when the model's format
		/// changes and after the combo rebinds the label format control.
		/// </summary>
		protected override void RefreshBoundControls()
		{

			// These four controls are refreshed every time; the rest are gated below.
			fieldDefinitionControlElementIDFormat.RefreshControls();
			fieldDefinitionControlHmRoundToNearest.RefreshControls();
			fieldDefinitionControlHmUse3DLength.RefreshControls();
			fieldDefinitionControlSpatialReferenceSystem.RefreshControls();

			// Result File Options
			if( ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed( "HmCircularPipeLabelFormat" ) != null )
			{
				// The result file controls are refreshed only when the circular label format
				// definition exists.
				fieldDefinitionControlIsCustomResultFileLocation.RefreshControls();
				fieldDefinitionControlCustomResultFileLocation.RefreshControls();
				fieldDefinitionControlCustomResultFileLocationRoot.RefreshControls();
				fieldDefinitionControlCustomResultFileLocationFormat.RefreshControls();
			}

            // The label format control is refreshed only when a definition named
            // HmStructureLossMode exists.
            if (ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed("HmStructureLossMode") != null)
            {

                // Removing the handler before RefreshControls and adding it after keeps exactly
                // one subscription, on whichever input control is active once the refresh ends.
                // Removing a handler that is not attached does nothing.
                if (fieldDefinitionControlConduitShapeLabelFormat.ActiveInputControl is TextBox)
                {
                    ((TextBox)fieldDefinitionControlConduitShapeLabelFormat.ActiveInputControl).TextChanged -= new EventHandler(this.ConduitShapeLabelFormat_ValueSet);
                }
                // If the active input is not a TextBox after the refresh, the hard cast on the
                // next line throws InvalidCastException.
                fieldDefinitionControlConduitShapeLabelFormat.RefreshControls();
                ((TextBox)fieldDefinitionControlConduitShapeLabelFormat.ActiveInputControl).TextChanged += new EventHandler(this.ConduitShapeLabelFormat_ValueSet);
            }
		}

		/// <summary>
		/// Refreshes the result file controls and sets the two buttons from the current flag value.
		/// It runs after any of the three watched values is set, and after the root or format is
		/// changed from this control.
		/// </summary>
		protected void RefreshResultFileOptionsBoundControls()
		{
			// A failure while refreshing or unboxing the flag is written to debug output and does
			// not propagate. The buttons then keep their previous Enabled state.
			try
			{
				fieldDefinitionControlIsCustomResultFileLocation.RefreshControls();

				bool boolIsCustomResultLocation = (bool)fieldDefinitionControlIsCustomResultFileLocation.FieldDefinition.Value;
				this.buttonFolderBrowser.Enabled = boolIsCustomResultLocation;
				this.buttonFormatFlyout.Enabled = boolIsCustomResultLocation;
			}
#pragma warning disable 0168
			catch( System.Exception ex )
			{
                // Debug methods are conditional on the DEBUG symbol, so in other builds the
                // exception is dropped silently.
                System.Diagnostics.Debug.Indent();
                System.Diagnostics.Debug.WriteLine("ProjectOptionsUserControl.RefreshResultFileOptionsBoundControls: " + ex.ToString());
                System.Diagnostics.Debug.Unindent();
            }
#pragma warning restore 0168
			// These three refresh even when the try block failed.
			fieldDefinitionControlCustomResultFileLocation.RefreshControls();
			fieldDefinitionControlCustomResultFileLocationRoot.RefreshControls();
			fieldDefinitionControlCustomResultFileLocationFormat.RefreshControls();
		}
		#endregion


		#region Methods - Overridden - Protected
		/// <summary>
		/// The FormatChanged subscription added here is removed in DisposeEvents.
		/// </summary>
		protected override void InitializeEvents()
		{
			ProjectOptionsUserControlModel.ProjectOptionsEditorModel.FormatChanged += new FormatChangeHandler( ProjectOptionsEditorModel_FormatChanged );
		}

		/// <summary>
		/// Removes the format and ValueSet subscriptions once, guarded by FormDisposed. A new
		/// delegate instance removes the earlier one because delegates compare equal by target and
		/// method.
		/// </summary>
		protected override void DisposeEvents()
		{
			if( !FormDisposed )
			{
				ProjectOptionsUserControlModel.ProjectOptionsEditorModel.FormatChanged -= new FormatChangeHandler( this.ProjectOptionsEditorModel_FormatChanged );
				((FieldDefinitionBase)fieldDefinitionControlIsCustomResultFileLocation.FieldDefinition).ValueSet -= new EventHandler( ProjectOptionsUserControl_ValueSet );
				((FieldDefinitionBase)fieldDefinitionControlCustomResultFileLocationRoot.FieldDefinition).ValueSet -= new EventHandler( ProjectOptionsUserControl_ValueSet );
				((FieldDefinitionBase)fieldDefinitionControlCustomResultFileLocationFormat.FieldDefinition).ValueSet -= new EventHandler( ProjectOptionsUserControl_ValueSet );
				// The base cleanup runs after this class's own handlers are removed and before the
				// flag is set.
				base.DisposeEvents();
				this.FormDisposed = true;
			}
		}		
		#endregion


		#region Event Handlers
		/// <summary>
		/// Any format change on the editor model redraws every bound control.
		/// </summary>
		private void ProjectOptionsEditorModel_FormatChanged( object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea )
		{
			this.RefreshBoundControls();
		}

        /// <summary>
        /// Fills the shape combo box and the index-to-field map in the same order, so that a
        /// selected index leads to its label format field. When the product value equals 12, only
        /// five shapes are offered. For example, in the 21-shape list index 4 maps to
        /// HmArchPipeLabelFormat, and the fifth item added is the pipe arch text.
        /// </summary>
        private void InitializeConduitShapeTypeComboBox()
        {
            bool localized = this.UserControlModel.ApplicationDescription.HmiProduct == 12;

            if (!localized)
            {
			    // ix++ hands out indices 0 to 20 in order of the lines below, so inserting a line
			    // shifts every later index and needs a matching item at the same position in the
			    // Items list.
			    int ix = 0;
			    m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmCircularPipeLabelFormat";
			    m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmBoxPipeLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmEllipticalPipeLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmTriangularChannelLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmArchPipeLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmIrregularChannelLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmTrapezoidalChannelLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmRectangularChannelLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmBasketHandlePipeLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmEggPipeLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmSemiEllipsePipeLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmSemiCircularPipeLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmCatenaryPipeLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmGothicPipeLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmModBasketHandlePipeLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmRectRoundChannelLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmRectTriangleChannelLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmPowerChannelLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmParabolicChannelLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmIrregularClosedSectionLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[ix++] = "HmHorseshoePipeLabelFormat";
            }
            else
            {
                // These five indices must match the order of the five items added in the matching
                // else branch below. For example, index 3 is the rectangular channel field, and the
                // fourth item added is the rectangular channel text.
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[0] = "HmCircularPipeLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[1] = "HmIrregularChannelLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[2] = "HmTrapezoidalChannelLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[3] = "HmRectangularChannelLabelFormat";
                m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[4] = "HmParabolicChannelLabelFormat";
            }

            // Clears old items before adding, so a second call does not append duplicates.
            comboBoxConduitShapeType.Items.Clear();
            if(!localized)
            {
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_circularpipetype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_boxpipetype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_ellipticalpipetype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_triangularchanneltype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_pipearchtype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_irregularchanneltype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_trapezoidalchanneltype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_rectangularchanneltype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_baskethandlepipetype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_eggpipetype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_semiellipsepipetype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_semicircularpipetype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_catenarypipetype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_gothicpipetype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_modbaskethandlepipetype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_rectroundchanneltype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_recttrianglechanneltype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_powerchanneltype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_parabolicchanneltype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_irregularclosedsectiontype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_horseshoepipetype"]);
            }
            else
            {
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_circularpipetype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_irregularchanneltype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_trapezoidalchanneltype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_rectangularchanneltype"]);
                comboBoxConduitShapeType.Items.Add(TextManager.Current["conduitshape_parabolicchanneltype"]);
            }

            // Selects index 0, the circular pipe, which matches the field bound in
            // InitializeBindings.
            comboBoxConduitShapeType.SelectedIndex = 0;
            ComboBoxLibrary.UpdateDropDownWidth(comboBoxConduitShapeType);
            // Attached after the initial selection, so setting index 0 does not trigger a rebind
            // during setup.
            comboBoxConduitShapeType.SelectedIndexChanged += new EventHandler(this.comboBoxConduitShapeType_SelectedIndexChanged);
        }

		/// <summary>
		/// Raised by the three result file definitions wired in InitializeBindings.
		/// </summary>
		private void ProjectOptionsUserControl_ValueSet( object sender, System.EventArgs e )
		{
			RefreshResultFileOptionsBoundControls();
		}

		/// <summary>
		/// Opens the token menu beside the button, and only while a custom result location is on.
		/// </summary>
		private void buttonFormatFlyout_Click( object sender, System.EventArgs e )
		{
			if( (bool)fieldDefinitionControlIsCustomResultFileLocation.FieldDefinition.Value )
			{
				// Converts the button's group-relative position to this control's coordinates. For
				// example, a group at (10, 200) with a button at (300, 20) that is 25 pixels wide
				// gives (335, 220), the button's top-right corner.
				Point point = new Point(
					groupBoxResultFiles.Location.X + buttonFormatFlyout.Location.X + buttonFormatFlyout.Width,
					groupBoxResultFiles.Location.Y + buttonFormatFlyout.Location.Y );
				this.contextMenuFormatFlyout.Show( this, point );
			}
		}

		/// <summary>
		/// Writes the root path to its field definition, then refreshes so that the result file
		/// controls and buttons match it.
		/// </summary>
		private void UpdateRootText( string rootText )
		{
			fieldDefinitionControlCustomResultFileLocationRoot.FieldDefinition.Value = rootText;
			this.RefreshResultFileOptionsBoundControls();
		}

		/// <summary>
		/// Inserts a token at the caret of the format input. For example, value "ab" with the caret
		/// at 1 and token "T" becomes "aTb". The caret index must not exceed the stored value's
		/// length, or Insert throws ArgumentOutOfRangeException; a null value throws
		/// NullReferenceException.
		/// </summary>
		private void UpdateFormatText( string formatStringToInsert )
		{
			string format = (string)fieldDefinitionControlCustomResultFileLocationFormat.FieldDefinition.Value;
			format = format.Insert( ((TextBox)fieldDefinitionControlCustomResultFileLocationFormat.ActiveInputControl).SelectionStart, formatStringToInsert );
			fieldDefinitionControlCustomResultFileLocationFormat.FieldDefinition.Value = format;
			this.RefreshResultFileOptionsBoundControls();
		}

        /// <summary>
        /// Inserts the unlocalized token at the caret of the shared label format input, writes it
        /// to whichever shape's field is bound, then redraws that control. The same caret and
        /// length rules as UpdateFormatText apply.
        /// </summary>
        private void UpdateSectionSizeFormatLabelText(string formatStringToInsert, string localizedFormatStringToInsert)
        {
            string resultString = (string)fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value;
            resultString = resultString.Insert(((TextBox)fieldDefinitionControlConduitShapeLabelFormat.ActiveInputControl).SelectionStart, formatStringToInsert);
            fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition.Value = resultString;
            this.fieldDefinitionControlConduitShapeLabelFormat.RefreshControls();
        }

		/// <summary>
		/// Handles the Rise menu item despite its name.
		/// </summary>
		private void menuItemRiseDiameter_Click( object sender, System.EventArgs e )
		{
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.Rise, ConduitShapeLabelFormatParameterNames.Rise_Localized);
		}

		private void menuItemSpan_Click( object sender, System.EventArgs e )
		{
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.Span, ConduitShapeLabelFormatParameterNames.Span_Localized);
		}

		/// <summary>
		/// Each of these three handlers inserts one dynamic variable token into the result location
		/// format.
		/// </summary>
		private void menuItemRootPath_Click( object sender, System.EventArgs e )
		{
			this.UpdateFormatText( ReportOptionsDynamicVariableTokens.RootPath );
		}

		private void menuItemProjectDirectory_Click( object sender, System.EventArgs e )
		{
			this.UpdateFormatText( ReportOptionsDynamicVariableTokens.ProjDirectory );
		}
	
		private void menuItemProjectFileName_Click( object sender, System.EventArgs e )
		{
			this.UpdateFormatText( ReportOptionsDynamicVariableTokens.ProjFileName );
		}

        private void menuItemLeftSideSlope_Click(object sender, EventArgs e)
        {
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.LeftSideSlope, ConduitShapeLabelFormatParameterNames.LeftSideSlope_Localized);
        }

        private void menuItemRightSideSlope_Click(object sender, EventArgs e)
        {
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.RightSideSlope, ConduitShapeLabelFormatParameterNames.RightSideSlope_Localized);
        }

        private void menuItemBaseWidth_Click(object sender, EventArgs e)
        {
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.BaseWidth, ConduitShapeLabelFormatParameterNames.BaseWidth_Localized);
        }

        private void menuItemCatalogElementLabel_Click(object sender, EventArgs e)
        {
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.CatalogElementLabel, ConduitShapeLabelFormatParameterNames.CatalogElementLabel_Localized);
        }

        private void menuItemDiameter_Click(object sender, EventArgs e)
        {
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.Diameter, ConduitShapeLabelFormatParameterNames.Diameter_Localized);
        }

        /// <summary>
        /// Wired to the DiameterUnit menu item.
        /// </summary>
        private void menuItemUnit_Click(object sender, EventArgs e)
        {
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.DiameterUnit, ConduitShapeLabelFormatParameterNames.DiameterUnit_Localized);
        }

        private void menuItemSideSlopeUnit_Click(object sender, EventArgs e)
        {
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.SideSlopeUnit, ConduitShapeLabelFormatParameterNames.SideSlopeUnit_Localized);
        }

        private void menuItemLengthUnit_Click(object sender, EventArgs e)
        {
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.LengthUnit, ConduitShapeLabelFormatParameterNames.LengthUnit_Localized);
        }

        private void menuItemElevationUnit_Click(object sender, EventArgs e)
        {
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.ElevationUnit, ConduitShapeLabelFormatParameterNames.ElevationUnit_Localized);
        }

        private void menuItemShape_Click(object sender, EventArgs e)
        {
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.Shape, ConduitShapeLabelFormatParameterNames.Shape_Localized);
        }

        private void menuItemMaxDepth_Click(object sender, EventArgs e)
        {
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.IrrMaxDepth, ConduitShapeLabelFormatParameterNames.IrrMaxDepth_Localized);
        }

        private void menuItemMaxWidth_Click(object sender, EventArgs e)
        {
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.IrrMaxWidth, ConduitShapeLabelFormatParameterNames.IrrMaxWidth_Localized);
        }

        private void menuItemExponent_Click(object sender, EventArgs e)
        {
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.Exponent, ConduitShapeLabelFormatParameterNames.Exponent_Localized);
        }

        private void menuItemTriangleHeight_Click(object sender, EventArgs e)
        {
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.TriangleHeight, ConduitShapeLabelFormatParameterNames.TriangleHeight_Localized);
        }

        private void menuItemBottomRadius_Click(object sender, EventArgs e)
        {
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.BottomRadius, ConduitShapeLabelFormatParameterNames.BottomRadius_Localized);
        }

        private void menuItemStationUnit_Click(object sender, EventArgs e)
        {
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.StationUnit, ConduitShapeLabelFormatParameterNames.StationUnit_Localized);
        }

        private void menuItemWidthUnit_Click(object sender, EventArgs e)
        {
            UpdateSectionSizeFormatLabelText(ConduitShapeLabelFormatParameterNames.StationUnit, ConduitShapeLabelFormatParameterNames.StationUnit_Localized);
        }

        /// <summary>
        /// Rebuilds the label token menu for the selected shape and shows it beside the button.
        /// Shape always comes first. For example, the circular pipe gives Shape, Diameter and
        /// DiameterUnit.
        /// </summary>
        private void buttonFlyoutSectionSizeLabelFormat_Click(object sender, EventArgs e)
        {
            // Same coordinate conversion as the result file flyout, relative to the conduit label
            // group.
            Point point = new Point(
                groupBoxConduitShapeLabels.Location.X + buttonFlyoutSectionSizeLabelFormat.Location.X + buttonFlyoutSectionSizeLabelFormat.Width,
                groupBoxConduitShapeLabels.Location.Y + buttonFlyoutSectionSizeLabelFormat.Location.Y);
            // Clearing first keeps items from an earlier shape out of the menu.
            this.contextMenuSectionSizeLabelFormat.MenuItems.Clear();
            this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemShape);

            // With no selection, SelectedIndex is -1; the Hashtable returns null for that key, and
            // switching on a null string goes to the default case.
            string fieldDefinitionName = (string)m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[comboBoxConduitShapeType.SelectedIndex];
            // Every name that InitializeConduitShapeTypeComboBox can put in the map has a case
            // below, so the default case is reached only with no selection or when a name is added
            // to the map without a case.
            switch (fieldDefinitionName)
            {
                case "HmBoxPipeLabelFormat":
                case "HmEllipticalPipeLabelFormat":
                case "HmArchPipeLabelFormat":
                case "HmModBasketHandlePipeLabelFormat":
                case "HmParabolicChannelLabelFormat":
                case "HmTriangularChannelLabelFormat":
                case "HmRectangularChannelLabelFormat":
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemRise);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemSpan);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemLengthUnit);
                    break;

                case "HmBasketHandlePipeLabelFormat":
                case "HmEggPipeLabelFormat":
                case "HmSemiEllipsePipeLabelFormat":
                case "HmSemiCircularPipeLabelFormat":
                case "HmCatenaryPipeLabelFormat":
                case "HmGothicPipeLabelFormat":
                case "HmHorseshoePipeLabelFormat":
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemRise);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemLengthUnit);
                    break;
      
                case "HmRectRoundChannelLabelFormat":
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemRise);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemSpan);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemBottomRadius);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemLengthUnit);
                    break;

                case "HmRectTriangleChannelLabelFormat":
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemRise);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemSpan);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemTriangleHeight);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemLengthUnit);
                    break;

                case "HmPowerChannelLabelFormat":
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemRise);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemSpan);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemExponent);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemLengthUnit);
                    break;

                case "HmIrregularChannelLabelFormat":
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemMaxDepth);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemMaxWidth);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemElevationUnit);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemStationUnit);
                    break;

                case "HmIrregularClosedSectionLabelFormat":
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemMaxDepth);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemMaxWidth);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemElevationUnit);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemWidthUnit);
                    break;

                case "HmCircularPipeLabelFormat":
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemDiameter);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemDiameterUnit);
                    break;

                case "HmTrapezoidalChannelLabelFormat":
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemRise);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemBaseWidth);
                    this.contextMenuSectionSizeLabelFormat.MenuItems.Add(this.menuItemLengthUnit);
                    break;

                default:
                    // Thrown out of the click handler, so the menu is not shown.
                    throw new System.IndexOutOfRangeException("The shape name " + fieldDefinitionName + " was not handled.");
            }

            // Shown relative to this control, with the point computed above.
            this.contextMenuSectionSizeLabelFormat.Show(this, point);
        }

		/// <summary>
		/// Lets the user pick the root folder, but only while a custom result location is on. An OK
		/// result writes the chosen path through UpdateRootText; any other result leaves the root
		/// unchanged.
		/// </summary>
		private void buttonFolderBrowser_Click( object sender, System.EventArgs e )
		{
			if( (bool)fieldDefinitionControlIsCustomResultFileLocation.FieldDefinition.Value )
			{
				FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
				// Lets the user create a folder from inside the dialog.
				folderBrowserDialog.ShowNewFolderButton = true;

				DialogResult result = folderBrowserDialog.ShowDialog( this );
				string rootPath = null;
				try
				{
					rootPath = (string)fieldDefinitionControlCustomResultFileLocationRoot.FieldDefinition.Value;
				}
				catch
				{}
				if( result == DialogResult.OK )
				{
					this.UpdateRootText( folderBrowserDialog.SelectedPath );
				}
			}
		}

        /// <summary>
        /// Attached by InitializeConduitShapeTypeComboBox after the initial selection.
        /// </summary>
        private void comboBoxConduitShapeType_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateConduitShapeLabelFormatFieldDefinitionControl();
        }

        /// <summary>
        /// Rebinds the shared label format control to the field for the selected shape, then
        /// resizes it and refreshes. The map lookup needs a selected index present in the map.
        /// </summary>
        private void UpdateConduitShapeLabelFormatFieldDefinitionControl()
        {
            string fieldDefinitionName = (string)m_ConduitShapeLabelFormatFieldNameByComboBoxIndexMap[comboBoxConduitShapeType.SelectedIndex];
            // A name that is not on the model gives whatever BindingFieldDefinitionNamed returns;
            // the shown code does not check it.
            fieldDefinitionControlConduitShapeLabelFormat.FieldDefinition = ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BindingFieldDefinitionNamed(fieldDefinitionName);
            ((TextBox)fieldDefinitionControlConduitShapeLabelFormat.ActiveInputControl).Width = 206 * (int)ScaleFactor;
            // Keeps the combo box as wide as the format input below it.
            comboBoxConduitShapeType.Width = ((TextBox)fieldDefinitionControlConduitShapeLabelFormat.ActiveInputControl).Width;
            // Refreshing also moves the TextChanged subscription to the newly bound input, but
            // only when HmStructureLossMode exists (see RefreshBoundControls).
            this.RefreshBoundControls();
        }
		#endregion

	}
}
