/*
 * Carries collection event data for an application model. The element id is not stored; it is read
 * on demand through a delegate supplied at construction.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.StormSewerProduct;
using Syrofen.StormSewerProduct.Support.EditorModel;
using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polygons;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Collections
{
	public class StormSewerProductCollectionArgs : CollectionEventArgs
	{
		public StormSewerProductCollectionArgs(IApplicationModel applicationModel, ElementIdDelegate elementIDDelegate) : base(applicationModel)
		{
			this.ElementIDDelegate = elementIDDelegate;
		}

		/// <summary>
		/// Each read calls the delegate again, so the id reflects the state at the time of reading.
		/// A null delegate gives 0.
		/// </summary>
		public int ElementID
		{
			get
			{
				if (this.ElementIDDelegate != null)
				{
					return this.ElementIDDelegate();
				}
				return 0;
			}
		}

		private ElementIdDelegate ElementIDDelegate
		{
			get;
			set;
		}
	}
}
