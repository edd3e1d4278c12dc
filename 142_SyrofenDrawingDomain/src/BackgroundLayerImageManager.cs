/*
 * Keeps an ordered list of image-to-world point pairs for a background layer image and exposes
 * them as four double-typed fields (ImageX, ImageY, WorldX, WorldY). The constructors seed one
 * pair per image corner, in the order top left, bottom left, bottom right, top right. The same
 * four values per pair are used throughout: Read and Write use them for binary storage, NewElement
 * and the column creators use them in that order, and mementos carry them too. Mementos hold
 * cloned elements, so a snapshot is not changed by later edits to the list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;



namespace Syrofen.Drawing.Domain
{
    public class BackgroundLayerImageManager
            : ObjectListManagerBase, IStorageElement, IMementoable
	{
		#region Data Members
		FieldCollection m_fieldcollection;
		#endregion

        #region Construction

        public BackgroundLayerImageManager()
        {
        }

        public BackgroundLayerImageManager(ImageSize imageResolution)
            : this(imageResolution, null)
        {
        }
        

        /// <summary>
        /// When worldCoords is null, each corner maps to itself. For a 640x480 image the pairs are
        /// (0,0), (0,479), (639,479) and (639,0), each used as both image and world position.
        /// Otherwise worldCoords is read as eight values, an x/y pair per corner in the same corner
        /// order, so it needs at least eight entries.
        /// </summary>
        public BackgroundLayerImageManager(ImageSize imageResolution, List<double> worldCoords)
        {
            // top left
            if (worldCoords == null)
            {
                this.Add(0.0, 0.0, 0.0, 0.0);

                // bottom left
                this.Add(0.0, imageResolution.Height - 1.0, 0.0, imageResolution.Height - 1.0);

                // bottom right
                this.Add(imageResolution.Width - 1.0, imageResolution.Height - 1.0, imageResolution.Width - 1.0, imageResolution.Height - 1.0);

                // top right
                this.Add(imageResolution.Width - 1.0, 0.0, imageResolution.Width - 1.0, 0.0);
            }
            else
            {
                // top left
                Add(0.0, 0.0, worldCoords[0], worldCoords[1]);

                // bottom left
                Add(0.0, imageResolution.Height - 1.0, worldCoords[2], worldCoords[3]);

                // bottom right
                Add(imageResolution.Width - 1.0, imageResolution.Height - 1.0, worldCoords[4], worldCoords[5]);

                // top right
                Add(imageResolution.Width - 1.0, 0.0, worldCoords[6], worldCoords[7]);
            }
        }
        #endregion


        #region ObjectListManagerBase Implementations

        /// <summary>
        /// Casts the stored element at the given index to IImagePointMap. Write and the memento
        /// code depend on every element supporting that interface.
        /// </summary>
        public IImagePointMap ElementAt(int position)
        {
            return ((IImagePointMap)Elements()[position]);
        }
        

		/// <summary>
		/// SupportedFields
		/// </summary>
		/// <returns></returns>
		public override FieldCollection SupportedFields()
		{
			// The field collection is built on the first call and cached in m_fieldcollection.
			// Later calls return the same instance.
			if (FieldCollection == null)
			{
                // The four fields are added in the same order as the values in each stored pair.
                FieldCollection = new FieldCollection(4); // ImageX, ImageY, World X, Y

				FieldCollection.Add(NewImageXAttributeModel());
				FieldCollection.Add(NewImageYAttributeModel());
				FieldCollection.Add(NewWorldXAttributeModel());
				FieldCollection.Add(NewWorldYAttributeModel());
			}
			return FieldCollection;
		}


        /// <summary>
        /// Removes every point pair. SetMemento calls it before rebuilding the list.
        /// </summary>
        public void Clear()
        {
            Elements().Clear();
        }

        #endregion

        #region Properties

		/// <summary>
		/// Gets the ElementType.  The ElementType is the type of element (ImagePointMap in this case) that this list contains.
		/// </summary>
		public override Type ElementType
		{
            get { return typeof(ImagePointMap); }
        }

        #endregion 


        #region IStorageElement Members
        /// <summary>
        /// Fixed storage identity values: Id 3, Name and Version 1. LazyRead false means the
        /// element is read right away rather than on demand.
        /// </summary>
        public int Id
        {
            get { return 3; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        public string Name
        {
            get { return "BackgroundLayerImageManager"; }
        }

        public int Version
        {
            get { return 1; }
        }

        public void PostRead()
        {
        }

        /// <summary>
        /// Reads an int count and then four doubles per pair, in the order Write emits them. Pairs
        /// are appended to whatever the list already holds; the list is not cleared first.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            int count = ((IStorageBinaryReadStream)astream).ReadInt();
            for (int i = 0; i < count; i++)
            {
                double ImageX = ((IStorageBinaryReadStream)astream).ReadDouble();
                double ImageY = ((IStorageBinaryReadStream)astream).ReadDouble();
                double WorldX = ((IStorageBinaryReadStream)astream).ReadDouble();
                double WorldY = ((IStorageBinaryReadStream)astream).ReadDouble();

                Add(ImageX, ImageY, WorldX, WorldY);
            }
        }

        /// <summary>
        /// Writes the pair count first so Read knows how many groups of four doubles follow.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            ((IStorageBinaryWriteStream)astream).Write(this.Count);

            for (int i = 0; i < this.Count; i++)
            {
                IImagePointMap pt = ElementAt(i);

                ((IStorageBinaryWriteStream)astream).Write(pt.ImageX);
                ((IStorageBinaryWriteStream)astream).Write(pt.ImageY);
                ((IStorageBinaryWriteStream)astream).Write(pt.WorldX);
                ((IStorageBinaryWriteStream)astream).Write(pt.WorldY);
            }
        }

        #endregion

        #region IMementoable Members

        /// <summary>
        /// Create a new memento.
        /// </summary>
        /// <returns></returns>
        public IMemento CreateMemento()
        {
            // Each element is cast to ICloneable and cloned, so every element type stored here
            // must implement it or the cast fails.
            IList aList = Elements();
            int count = aList.Count;
            IList newList = new ArrayList(count);

            for (int i = 0; i < count; i++)
            {
                ICloneable cloneable = (ICloneable)aList[i];
                newList.Add(cloneable.Clone());
            }

            DefaultMemento memento = new DefaultMemento();
            memento.State = newList;
            return memento;
        }

        /// <summary>
        /// Restore the elements from the given memento.
        /// </summary>
        /// <returns></returns>
        public bool SetMemento(IMemento amemento)
        {
            // If the state is not an IList, false is returned and the current points are left as
            // they were.
            IList amementoList = amemento.State as IList;
            if (amementoList == null)
                return false;

            // The list is emptied, then each stored pair is rebuilt by passing its four
            // coordinates to Add. The memento's own objects are not placed in the list, so the
            // same memento can be restored again later.
            this.Clear();
            for (int i = 0; i < amementoList.Count; i++)
            {
                IImagePointMap imagePointMap = (IImagePointMap)amementoList[i];
                this.Add(imagePointMap.ImageX, imagePointMap.ImageY, imagePointMap.WorldX, imagePointMap.WorldY);

            }

            return true;
        }
        #endregion

        #region Implementations

		/// <summary>
		/// Create a new instance of the ElementType.
		/// </summary>
		/// <param name="aarrayArgs"></param>
		/// <returns></returns>
		protected override object NewElement(params object[] aarrayArgs)
		{
			ImagePointMap afeature = null;

			// Zero arguments, or any count other than four, gives a default ImagePointMap. With
			// four arguments each one is unboxed as a double, so each must be a boxed double; a
			// boxed int would fail the cast.
			switch (aarrayArgs.Length)
			{
                case 0:
                    afeature = new ImagePointMap();
				    break;

                case 4:  // order is image x/y, world x/y.
                    afeature = new ImagePointMap((double)aarrayArgs[0], (double)aarrayArgs[1], (double)aarrayArgs[2], (double)aarrayArgs[3]);
				    break;

				default:
                    afeature = new ImagePointMap();
				    break;
			}
			return afeature;
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Set the default value at the given position.
		/// </summary>
		/// <param name="aiPosition"></param>
		protected override void SetDefaultValues(int aiPosition)
		{
		}
		#endregion

		#region Column Creators

		IField NewImageXAttributeModel()
		{
			// Each column creator pairs a double-typed definition with the element property of the
			// same name. That lets the list expose each coordinate as an editable attribute.
			DisconnectedAttributeDefinition definition = new DisconnectedAttributeDefinition("IImagePointMap.ImageX", typeof(double), "imageX");
			return new ObjectListAttributeModel(definition, this, "ImageX");
		}
		IField NewImageYAttributeModel()
		{
			DisconnectedAttributeDefinition definition = new DisconnectedAttributeDefinition("IImagePointMap.ImageY", typeof(double), "imageY");
			return new ObjectListAttributeModel(definition, this, "ImageY");
		}

        IField NewWorldXAttributeModel()
        {
            DisconnectedAttributeDefinition definition = new DisconnectedAttributeDefinition("IImagePointMap.WorldX", typeof(double), "worldX");
            return new ObjectListAttributeModel(definition, this, "WorldX");
        }
        IField NewWorldYAttributeModel()
        {
            DisconnectedAttributeDefinition definition = new DisconnectedAttributeDefinition("IImagePointMap.WorldY", typeof(double), "worldY");
            return new ObjectListAttributeModel(definition, this, "WorldY");
        }
		private FieldCollection FieldCollection
		{
			get { return m_fieldcollection; }
			set { m_fieldcollection = value; }
		}
		#endregion
    }
}
