/*
 * Storm sewer version of the load builder methods page. It adds to the inherited page by
 * overriding its initialization hooks and its data hook. Each hook calls the base version first,
 * so the base image list, radio button list and text are in place before this class changes them.
 * The page adds a sewer icon, renames the last allocation option, and appends a flow monitoring
 * distribution option. Its internal data is a single property connection group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.LoadBuilder.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Domain;

namespace Syrofen.LoadBuilder.StormSewer.UserControls
{
    /// <summary>
    /// Page for defining methods for Storm Sewer
    /// </summary>
    public class LoadBuilderSewerMethodsPageControl : LoadBuilderMethodsPageControl
    {
        #region Private Member Variables
        private Container components;
        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Constructor
        /// </summary>
        public LoadBuilderSewerMethodsPageControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Dispose
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only on an explicit dispose, not during
            // finalization.
            if( disposing )
            {
                if( components != null )
                {
                    components.Dispose();
                }
            }
            // The base dispose always runs, whether or not any components were created.
            base.Dispose( disposing );
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new Container();
        }
        #endregion

        #region Inherited Initializers
        
        protected override void InitializeVisually()
        {
            base.InitializeVisually();

            // The icon is appended, so its index is one past whatever images the base class
            // already added.
            imageListLoadBuildTypes.Images.Add( ( Icon )GraphicResourceManager.Current[ "loadtype4" ] );
        }

        protected override void InitializeBindings()
        {
            base.InitializeBindings();

            // Flow monitoring distribution
            ListViewItem flowMonitoringDistItem =
                new ListViewItem( new string[] { 
                    TextManager.Current[ LoadBuilderFieldNames.FlowMonitoringDistribution ] }, 8 );

            // Get the current list of radio button list items
            ListViewItem[] radioButtonItems =
                ( ListViewItem[] )RadioButtonAllocation.Tag;

            // This renames the last item that was already in the list, before the new item is
            // appended after it.
            radioButtonItems[ radioButtonItems.Length - 1 ].Text =
                TextManager.Current[ LoadBuilderFieldNames.NearestConduitMethod ];

            // Arrays have a fixed size, so the list grows by copying. For example, 3 existing
            // items become a 4-element array with the new item at index 3.
            ListViewItem[] newRadioButtonItems =
                new ListViewItem[ radioButtonItems.Length + 1 ];

            Array.Copy( radioButtonItems, newRadioButtonItems, radioButtonItems.Length );
            newRadioButtonItems[ newRadioButtonItems.Length - 1 ] = flowMonitoringDistItem;

            // The old array is left unchanged, so the new array must be stored back on Tag to take
            // effect.
            RadioButtonAllocation.Tag = newRadioButtonItems;

            // Visual refreshing hack
            RadioButtonAllocation.Checked = false;
            // The button always ends up checked, whatever its earlier state.
            RadioButtonAllocation.Checked = true;

            // Set the default in the LB project list
            listViewLoadBuildTypes.Items[ 0 ].Selected = true;
        }

        protected override void InitializeText()
        {
            base.InitializeText();

            groupBoxLoadMethods.Text =
                TextManager.Current[ LoadBuilderFieldNames.SewerLoadDemandTypes ];
        }
        #endregion
        
        /// <summary>
        /// Returns a new list with one entry each time it is called.
        /// </summary>
        protected override IList<LoadBuilderData> GetInternalData()
        {
            IList<LoadBuilderData> data = new List<LoadBuilderData>();
            
            data.Add( GetCustomerMetersData() );

            return data;
        }

        private LoadBuilderData GetCustomerMetersData()
        {
            ListViewItem customerMeters =
                new ListViewItem( new string[] {
                TextManager.Current[ LoadBuilderFieldNames.PropertyConnectionNearestLinkMethod ] }, 11 );
            // The item carries its allocation method in Tag alongside its display text.
            customerMeters.Tag = LoadBuilderMethods.PropertyConnectionNearestLink;
            ListViewItem[] custDemandMethodTypes =
                new ListViewItem[]{ customerMeters };

            return new LoadBuilderData( LoadBuilderFieldNames.PropertyConnectionLoadData, custDemandMethodTypes );
        }
    }
}
