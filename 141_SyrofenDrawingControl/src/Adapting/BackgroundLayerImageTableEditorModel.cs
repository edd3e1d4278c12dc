/*
 * Table model for the four image-to-world control points of a background image, shown in a fixed
 * grid with no reordering, sorting, adding or removing. Each row is one point with image X and Y
 * and world X and Y, taken from fields the manager supports. Rows 0 to 3 are labeled lower left,
 * upper left, upper right and lower right. UpdateElements writes the image corners from an image
 * size into those same four rows, then raises an items-modified event so the grid redraws them.
 * Columns are derived from the field definitions, so the fields must be built first.
 */
using System;
using System.Collections;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using System.Collections;
using System.Globalization;

namespace Syrofen.Drawing.Control.Adapting
{
    public class BackgroundLayerImageTableEditorModel : ListManagerEditorModelBase, IFlexGridTableEditorModel
    {
        #region MemberVariables

        /// <summary>
        /// Column list returned through ColumnDefinitions; the constructor creates it before any
        /// column is added.
        /// </summary>
        private IList m_columnDefinitions;

        #endregion

        #region Constructors

        public BackgroundLayerImageTableEditorModel(string aname, BackgroundLayerImageManager amanager, NumericPresentationManager anpm)
            : base(amanager, aname, anpm)
        {
            m_columnDefinitions = new ArrayList();

            //attributes to be shown have to be mapped in BackgroundLayerImageManager
            InitializeFieldDefinitions();
            // Must follow InitializeFieldDefinitions, because each column wraps one field
            // definition.
            InitializeColumnDefinitions();
        }

        #endregion

        #region IFlexGridTableEditorModel Members

        #region Properties

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Maps a row index to a label: 0 to 3 give the corner names, in the same order
        /// UpdateElements writes them. Any other index is shown as its number in invariant culture,
        /// so index 5 gives "5".
        /// </summary>
        public string GetRowLabelAt(int aindex)
        {
            String lstrLabel;
            switch (aindex)
            {
                case 0:
                    lstrLabel = TextManager.Current["lowerLeft"];
                    break;
                case 1:
                    lstrLabel = TextManager.Current["upperLeft"];
                    break;
                case 2:
                    lstrLabel = TextManager.Current["upperRight"];
                    break;
                case 3:
                    lstrLabel = TextManager.Current["lowerRight"];
                    break;
                default:
                    lstrLabel = aindex.ToString(CultureInfo.InvariantCulture);
                    break;
            }

            return lstrLabel;
        }

        public bool SupportsSorting
        {
            get { return false; }
        }

        public IList ColumnDefinitions
        {
            get { return m_columnDefinitions; }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        public int RowHeaderColumnWidthInCharacters
        {
            get { return 15; }
        }

        public override bool AllowRemove
        {
            get { return false; }
        }


        public override bool AllowNew
        {
            get { return false; }
        }


        #endregion

        #region FieldDefinitions

        protected override void InitializeFieldDefinitions()
        {
            FieldDefinitions.Clear();
            Hashtable lhashAttributes = SupportedAttributeMap();
            // Each field is looked up by its qualified name in the map; a name the manager does
            // not support yields null from the Hashtable.
            IField lifieldData = (IField)lhashAttributes["IImagePointMap.ImageX"];
            IFieldDefinition lifdImageX = new TablePositioningFieldDefinition(this, lifieldData, true);
            FieldDefinitions.Add(lifdImageX);

            lifieldData = (IField)lhashAttributes["IImagePointMap.ImageY"];
            IFieldDefinition lifdImageY = new TablePositioningFieldDefinition(this, lifieldData, true);
            FieldDefinitions.Add(lifdImageY);

            lifieldData = (IField)lhashAttributes["IImagePointMap.WorldX"];
            IFieldDefinition lifdWorldX = new TablePositioningFieldDefinition(this, lifieldData, false);
            FieldDefinitions.Add(lifdWorldX);

            lifieldData = (IField)lhashAttributes["IImagePointMap.WorldY"];
            IFieldDefinition lifdWorldY = new TablePositioningFieldDefinition(this, lifieldData, false);
            FieldDefinitions.Add(lifdWorldY);
        }

        public override int ElementTypeID
        {
            get
            {
                return 0;
            }
        }

        #endregion

        #region Custom Updates

        public void UpdateElements(ImageSize imageSize)
        {
            // Expects at least four elements, ordered lower left, upper left, upper right, lower
            // right; fewer raises an index error.
            IList list = BackgroundLayerImageManager.Elements();

            IImagePointMap image = (IImagePointMap)list[0]; //lower left
            image.ImageX = 0;
            image.ImageY = 0;

            image = (IImagePointMap)list[1];    // upper left
            image.ImageX = 0;
            // Pixel coordinates run from 0 to size minus one, so for a 640 by 480 image the upper
            // left gets (0, 479) and the upper right (639, 479).
            image.ImageY = imageSize.Height - 1;

            image = (IImagePointMap)list[2];   // upper right
            image.ImageX = imageSize.Width - 1;
            image.ImageY = imageSize.Height - 1;

            image = (IImagePointMap)list[3];    // lower right
            image.ImageX = imageSize.Width - 1;
            image.ImageY = 0;

            // Lists the four row indexes whose image coordinates were just rewritten, for the
            // change event.
            ArrayList rows = new ArrayList(4);
            rows.Add(0);
            rows.Add(1);
            rows.Add(2);
            rows.Add(3);

            //update flexgrid
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, rows));
        }


        #endregion


        #endregion

        protected void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            for (int i = 0; i < FieldDefinitions.Count; i++)
            {
                // The first two fields, image X and Y, get width 10; the world coordinate fields
                // get 12.
                int width = i < 2 ? 10 : 12;
                ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition((IFieldDefinition)FieldDefinitions[i], width));
            }
        }

        /// <summary>
        /// Maps each supported field's name to the field; if two fields share a name, the later one
        /// wins.
        /// </summary>
        protected Hashtable SupportedAttributeMap()
        {
            Hashtable lhashAttributes = new Hashtable();
            foreach (Syrofen.Support.Support.IField lifield in ListManager.SupportedFields())
                lhashAttributes[lifield.Name] = lifield;

            return lhashAttributes;
        }

        /// <summary>
        /// Typed view of the list manager, which the constructor takes as a
        /// BackgroundLayerImageManager.
        /// </summary>
        private BackgroundLayerImageManager BackgroundLayerImageManager
        {
            get { return (BackgroundLayerImageManager)ListManager; }
        }


    }
}
