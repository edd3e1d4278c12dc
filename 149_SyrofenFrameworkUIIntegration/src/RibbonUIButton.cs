/*
 * Extends the base ribbon element with a button size and style. These are stored as integers after
 * the base element's attributes and copied along with the base fields when the element is cloned.
 */
using System;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.UI.Integration
{
    public class RibbonUIButton : RibbonUIElementBase, IRibbonUIButton
    {
        #region Constructors

        public RibbonUIButton(int id, RibbonUIElementManagerBase manager)
            : base(id, manager)
        { }

        #endregion

        #region Properties
        public ButtonSize ButtonSize { get; set; }
        public ButtonStyle ButtonStyle { get; set; }

        #endregion

        #region IStorageAtom Members

        /// <summary>
        /// The base attributes are read first, then ButtonSize and ButtonStyle as integers cast
        /// back to their enums, in the same order Write uses.
        /// </summary>
        public override void Read(IStorageReadStream stream, int version)
        {
            base.Read(stream, version);

            if (version >= 1)
            {
                ButtonSize = (ButtonSize)stream.ReadIntAttribute("ButtonSize");
                ButtonStyle = (ButtonStyle)stream.ReadIntAttribute("ButtonStyle");
            }
        }

        private struct RibbonUIButtonNames
        {
            public const String ButtonSize = "ButtonSize";
            public const String ButtonStyle = "ButtonStyle";
        }

        public override void Write(IStorageWriteStream stream)
        {
            base.Write(stream);

            // Enums are written as their integer values, so renumbering ButtonSize or ButtonStyle
            // members changes how stored data is read back.
            stream.WriteAttribute("ButtonSize", (int)ButtonSize);
            stream.WriteAttribute("ButtonStyle", (int)ButtonStyle);
        }

        #endregion

        #region ICloneableElement Members
        /// <summary>
        /// The base AddClone reaches this override; it sets the two button fields and then lets the
        /// base copy the shared fields.
        /// </summary>
        protected override void CloneProperties(RibbonUIElementBase clone)
        {
            (clone as RibbonUIButton).ButtonSize = ButtonSize;
            (clone as RibbonUIButton).ButtonStyle = ButtonStyle;

            base.CloneProperties(clone);
        }
        #endregion



    }
}
