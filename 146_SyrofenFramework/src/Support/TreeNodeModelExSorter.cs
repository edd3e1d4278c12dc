/*
 * Orders tree node models by comparing the strings StringLibrary.GetSmartLabel returns for their
 * labels, using string CompareTo.
 */
using System;
using System.Collections.Generic;

using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;

namespace Syrofen.Framework.Support
{
    [Serializable]
	public class TreeNodeModelExSorter : IComparer<TreeNodeModelBaseEx>
	{ 
		#region IComparer<TreeNodeModelBaseEx> Members

		public int Compare( TreeNodeModelBaseEx x, TreeNodeModelBaseEx y )
		{
			return StringLibrary.GetSmartLabel(x.Label).CompareTo( StringLibrary.GetSmartLabel(y.Label) );
		}

		#endregion
	}
}
