/*
 * Holds one named view node: a label, a rectangle given by its lower-left and upper-right corners,
 * a node type, a parent ID that links nodes into a tree, and an expanded flag. Write stores these
 * as attributes on the XML element the caller has open. Read loads them back and falls back to
 * defaults when an attribute is missing.
 */
using System;
using System.Runtime.CompilerServices;
using Syrofen.Domain;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public class NamedViewElement : IStorageElement, IStorageAtom, INamable
    {
        #region Members

        private double m_doubleLowerLeftX;
        private double m_doubleLowerLeftY;
        private double m_doubleUpperRightX;
        private double m_doubleUpperRightY;
        private bool m_boolExpanded;

        private string m_stringLabel = string.Empty;

        /// <summary>
        /// Set and read only through Index; Write does not store it.
        /// </summary>
        private int m_index;

        private NamedViewNodeType m_typeNamedViewNode = NamedViewNodeType.View;

        /// <summary>
        /// -1 is both the starting value and the Read default for ParentId.
        /// </summary>
        private int m_intParentId = -1;
        private int m_intId = -1;
        /// <summary>
        /// Read checks this property, not its aiVersion argument, to decide whether Expanded is
        /// loaded.
        /// </summary>
        private int m_intVersion = 1;

        #endregion

        public NamedViewElement()
        {
            
        }

        #region Properties

        public string Label
        {
            get { return m_stringLabel; }
            set { m_stringLabel = value; }
        }

        public double LowerLeftX
        {
            get { return m_doubleLowerLeftX; }
            set { m_doubleLowerLeftX = value; }
        }

        public double LowerLeftY
        {
            get { return m_doubleLowerLeftY; }
            set { m_doubleLowerLeftY = value; }
        }

        public double UpperRightX
        {
            get { return m_doubleUpperRightX; }
            set { m_doubleUpperRightX = value; }
        }

        public double UpperRightY
        {
            get { return m_doubleUpperRightY; }
            set { m_doubleUpperRightY = value; }
        }

        public NamedViewNodeType NamedViewNodeType
        {
            get { return m_typeNamedViewNode; }
            set { m_typeNamedViewNode = value; }
        }

        public int ParentId
        {
            get { return m_intParentId; }
            set { m_intParentId = value; }
        }

        public bool Expanded
        {
            get { return m_boolExpanded; }
            set { m_boolExpanded = value; }
        }

        #endregion

        #region IStorageElement Members

        public int Id
        {
            get { return m_intId; }
            set { m_intId = value; }
        }

        public void PostRead()
        {
        	
        }

        public int Version
        {
            get { return m_intVersion; }
            set { m_intVersion = value; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        /// <summary>
        /// Writes attributes only, with no start or end element of its own. Index and Version are
        /// not stored.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream writeStream = (IStorageXmlWriteStream)astream;

            writeStream.WriteAttribute("Id", this.Id);
            writeStream.WriteAttribute("Label", this.Label);

            writeStream.WriteAttribute("ParentId",this.ParentId);

            writeStream.WriteAttribute("NamedViewNodeType", (int)this.NamedViewNodeType);

            writeStream.WriteAttribute("LowerLeftX", this.LowerLeftX);
            writeStream.WriteAttribute("LowerLeftY", LowerLeftY);
            writeStream.WriteAttribute("UpperRightX", UpperRightX);
            writeStream.WriteAttribute("UpperRightY", this.UpperRightY);
            writeStream.WriteAttribute("Expanded",this.Expanded);
        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream readStream = (IStorageXmlReadStream)astream;

            // Id and the four coordinates default to their current values, so a missing attribute
            // keeps what the object already had. Label, ParentId and NamedViewNodeType fall back
            // to fixed defaults instead.
            int defaultId = this.Id;
            this.Id = readStream.ReadIntAttribute("Id", defaultId);

            this.Label = readStream.ReadStringAttribute("Label", string.Empty);

            this.ParentId = readStream.ReadIntAttribute("ParentId", -1);

            this.NamedViewNodeType = (NamedViewNodeType)readStream.ReadIntAttribute("NamedViewNodeType", (int)NamedViewNodeType.View);

            double defaultDouble;

            defaultDouble = this.LowerLeftX;
            this.LowerLeftX = readStream.ReadDoubleAttribute("LowerLeftX", defaultDouble);

            defaultDouble = this.LowerLeftY;
            this.LowerLeftY = readStream.ReadDoubleAttribute("LowerLeftY", defaultDouble);

            defaultDouble = this.UpperRightX;
            this.UpperRightX = readStream.ReadDoubleAttribute("UpperRightX", defaultDouble);

            defaultDouble = this.UpperRightY;
            this.UpperRightY = readStream.ReadDoubleAttribute("UpperRightY", defaultDouble);

            // With the default Version of 1, Expanded is set to false whatever the file holds.
            if (this.Version > 1)
            {
                this.Expanded = readStream.ReadBooleanAttribute("Expanded", false);
            }
            else
            {
                this.Expanded = false;
            }
        }

        public string Name
        {
            get { return "NamedViewElement"; }
        }

        #endregion
    }
}
