/*
 * Generates the next unused label by appending a two-digit counter to a prefix and checking each
 * candidate against the labels of the elements in the manager.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
	public struct LogicalControlsNewElementLabelLibrary
	{
        public static string NewElementLabel(string label, IModelingElementManager manager)
		{
			return CalcNextUntitledName(manager,label);
		}

        /// <summary>
        /// Counting starts at 1. With prefix "LC" and existing labels LC01 and LC02, it tries LC01
        /// and LC02 and then returns LC03. Past 99, the format gives three digits, as in LC100.
        /// </summary>
        private static string CalcNextUntitledName(IModelingElementManager manager, string startLabel)
		{
			int count = 1;
			string strRetVal = startLabel + count.ToString("00");
			HmIDCollection elementids = manager.ElementIDs();
            while (DoesNameExist(manager, strRetVal, elementids))
			{
				strRetVal = startLabel + (++count).ToString("00");
			}
			return strRetVal;
        }

        /// <summary>
        /// Goes on scanning after a match, so each check reads the label of every element counted
        /// by manager.Count.
        /// </summary>
        private static bool DoesNameExist(IModelingElementManager manager, string label, HmIDCollection elementids)
		{
            int count = 0;
			bool retVal = false;
			int elementCount = manager.Count;
			while (count < elementCount)
			{
                if (manager.Element(elementids[count++]).Label == label)
				{
					retVal = true;
				}
			}
			return retVal;
		}
	}
}
