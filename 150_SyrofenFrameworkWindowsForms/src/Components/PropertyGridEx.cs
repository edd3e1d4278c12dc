/*
 * Turns Tab and Shift+Tab inside a property grid into moves between grid entries instead of focus
 * changes between controls. Each key press finds a candidate entry through a chain of fallbacks:
 * the children of an expanded entry, then siblings, then siblings of enclosing properties, then
 * entries of the next or previous expanded category, and finally a wrap to the first or last
 * property of the whole grid. The helpers only read the grid tree through Parent, GridItems,
 * Expanded and GridItemType. Only SelectedGridItem is written, and only when the candidate's
 * parent is expanded.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Syrofen.Framework.Windows.Forms.Components
{
    /// <summary>
    /// Property grid in which Tab and Shift+Tab move between grid items.
    /// </summary>
    public class PropertyGridEx : System.Windows.Forms.PropertyGrid
    {
        public PropertyGridEx()
            :
            base()
        {

        }

        #region Base Methods

        /// <summary>
        /// Both branches return true, so the key is always reported as handled and Tab never moves
        /// focus out of the grid, even when the selection does not change.
        /// </summary>
        protected override bool ProcessTabKey(bool forward)
        {
            if (forward)
            {
                SelectNextGridItem();
                return true;
            }
            else
            {
                SelectPreviousGridItem();
                return true;
            }
        }

        #endregion Base Methods

        /// <summary>
        /// Returns false without moving when nothing is selected or the selected entry has no
        /// parent.
        /// </summary>
        private bool SelectNextGridItem()
        {
            GridItem activeItem = SelectedGridItem;
            GridItem pNext = null;

            if (activeItem == null)
            {
                return false;
            }

            if (activeItem.Parent == null)
            {
                return false;
            }

            // Depth-first order: an expanded entry's first child comes before its next sibling.
            if (activeItem.Expanded)
            {
                pNext = GetFirstChildGridItem(activeItem);
            }

            if (pNext == null)
            {
                pNext = GetNextSiblingGridItem(activeItem);
            }

            // At the end of a sibling list, climbs out of nested properties, then tries the next
            // expanded category.
            if (pNext == null)
            {
                pNext = GetNextParentGridItem(activeItem);
            }

            if (pNext == null)
            {
                pNext = GetFirstGridItemForNextCategory(activeItem);
            }

            if (pNext == null)
            {
                pNext = GetFirstGridItem();
            }

            // A candidate whose parent is collapsed is not selected; the method returns false and
            // the selection stays where it is.
            if (pNext.Parent.Expanded)
            {
                //a ChildGridItem is valid

                this.SelectedGridItem = pNext;
                return true;
            }
            else
            {
                //a ParentGridItem is valid .. do Nothing

                return false;
            }
        }
        private bool SelectPreviousGridItem()
        {
            GridItem activeItem = SelectedGridItem;
            GridItem pNext = null;

            if (activeItem == null)
            {
                return false;
            }

            if (activeItem.Parent == null)
            {
                return false;
            }

            // Steps back to the previous sibling and, if that sibling is expanded and has
            // children, on to its last child; only one level is descended.
            pNext = GetPreviousSiblingGridItem(activeItem);
            if (pNext != null && pNext.Expanded && GetLastChildGridItem(pNext) != null)
            {
                pNext = GetLastChildGridItem(pNext);
            }

            if (pNext == null)
            {
                pNext = GetPreviousSiblingGridItem(activeItem);
            }

            if (pNext == null)
            {
                pNext = GetPreviousParentGridItem(activeItem);
            }

            // At the start of a category, moves to the last entry of the nearest expanded earlier
            // category; if there is none, the next step wraps to the last property.
            if (pNext == null)
            {
                pNext = GetLastGridItemForPreviousCategory(activeItem);
            }

            if (pNext == null)
            {
                pNext = GetLastGridItem();
            }

            if (pNext.Parent.Expanded)
            {
                //a ChildGridItem is valid

                this.SelectedGridItem = pNext;
                return true;
            }
            else
            {
                //a ParentGridItem is valid .. do Nothing

                return false;
            }
        }
        private GridItem GetFirstChildGridItem(GridItem agridItem)
        {


            if (agridItem.GridItems.Count > 0)
            {

                return agridItem.GridItems[0]; //get the first child

            }
            else
            {

                return null;
            }


        }
        private GridItem GetLastChildGridItem(GridItem agridItem)
        {


            if (agridItem.GridItems.Count > 0)
            {

                return agridItem.GridItems[agridItem.GridItems.Count - 1]; //get the last child

            }
            else
            {

                return null;
            }


        }
        private GridItem GetNextSiblingGridItem(GridItem agridItem)
        {


            GridItem pParent = agridItem.Parent;
            GridItem pNext = null;

            // The loop stops before the last index, so the last child gets null. Example: for
            // siblings A, B, C, B matches at index 1 and gives C; for C only indices 0 and 1 are
            // checked, so the result is null. The loop does not break, so if equal entries repeat,
            // the last match wins.
            for (int index = 0; index < pParent.GridItems.Count - 1; index++)
            {
                if (pParent.GridItems[index].Equals(agridItem))
                {
                    pNext = pParent.GridItems[index + 1];
                }

            }
            return pNext;


        }
        private GridItem GetPreviousSiblingGridItem(GridItem agridItem)
        {


            GridItem pParent = agridItem.Parent;
            GridItem pNext = null;

            // Starting at index 1 means the first child yields null.
            for (int index = 1; index < pParent.GridItems.Count; index++)
            {
                if (pParent.GridItems[index].Equals(agridItem))
                {
                    pNext = pParent.GridItems[index - 1];
                }

            }
            return pNext;


        }
        /// <summary>
        /// Applies only when the entry is nested in a property. It tries the parent's next sibling,
        /// then recurses up through further property ancestors, then the next category relative to
        /// the parent. It returns null when the parent is a category or the root.
        /// </summary>
        private GridItem GetNextParentGridItem(GridItem agridItem)
        {

            if (agridItem.Parent.GridItemType == GridItemType.Property)
            {
                return this.GetNextSiblingGridItem(agridItem.Parent)
                    ?? this.GetNextParentGridItem(agridItem.Parent)
                    ?? this.GetFirstGridItemForNextCategory(agridItem.Parent);
            }
            else
            {
                return null;
            }


        }
        /// <summary>
        /// Unlike the forward version, this looks only one level up and returns the previous
        /// sibling of the enclosing property, never that property itself.
        /// </summary>
        private GridItem GetPreviousParentGridItem(GridItem agridItem)
        {

            if (agridItem.Parent.GridItemType == GridItemType.Property)
            {
                return this.GetPreviousSiblingGridItem(agridItem.Parent);
            }
            else
            {
                return null;
            }


        }
        /// <summary>
        /// Returns null unless the entry sits directly in a category; collapsed categories are
        /// skipped, and an expanded category with no children also yields null.
        /// </summary>
        private GridItem GetFirstGridItemForNextCategory(GridItem agridItem)
        {


            if (agridItem.Parent.GridItemType == GridItemType.Category)
            {
                GridItem pCategory = GetNextSiblingGridItem(agridItem.Parent);

                while (pCategory != null && !pCategory.Expanded)
                {
                    pCategory = this.GetNextSiblingGridItem(pCategory);
                }
                if (pCategory != null)
                {
                    return GetFirstChildGridItem(pCategory);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }


        }
        private GridItem GetLastGridItemForPreviousCategory(GridItem agridItem)
        {


            if (agridItem.Parent.GridItemType == GridItemType.Category)
            {
                GridItem pCategory = this.GetPreviousSiblingGridItem(agridItem.Parent);

                while (pCategory != null && !pCategory.Expanded)
                {
                    pCategory = this.GetPreviousSiblingGridItem(pCategory);
                }
                if (pCategory != null)
                {
                    return this.GetLastChildGridItem(pCategory);
                }
                else
                {
                    return null;
                }

            }
            else
            {
                return null;
            }


        }
        /// <summary>
        /// Climbs to the root, skips leading collapsed categories as long as a later one exists,
        /// then follows first children down to a property. If every category is collapsed, the last
        /// category is kept and its first child is taken.
        /// </summary>
        private GridItem GetFirstGridItem()
        {

            GridItem item = this.SelectedGridItem;
            GridItem parent = item.Parent;
            while (item.GridItemType != GridItemType.Root)
            {
                parent = item.Parent;
                item = parent;

            }
            GridItem temp = this.GetFirstChildGridItem(parent);
            while (temp.GridItemType == GridItemType.Category && !temp.Expanded && this.GetNextSiblingGridItem(temp) != null)
            {
                temp = this.GetNextSiblingGridItem(temp);
            }
            while (temp.GridItemType != GridItemType.Property)
            {
                temp = this.GetFirstChildGridItem(temp);
            }
            return temp;


        }
        /// <summary>
        /// Mirror of GetFirstGridItem: starts from the root's last child, steps back over collapsed
        /// categories, then follows last children down to a property.
        /// </summary>
        private GridItem GetLastGridItem()
        {
            GridItem item = this.SelectedGridItem;
            GridItem parent = item.Parent;

            while (item.GridItemType != GridItemType.Root)
            {

                parent = item.Parent;
                item = parent;
            }
            GridItem temp = this.GetLastChildGridItem(parent);
            while (temp.GridItemType == GridItemType.Category && !temp.Expanded && this.GetPreviousSiblingGridItem(temp) != null)
            {
                temp = this.GetPreviousSiblingGridItem(temp);
            }
            while (temp.GridItemType != GridItemType.Property)
            {
                temp = this.GetLastChildGridItem(temp);
            }
            return temp;

        }

    }
}
