/*
 * Keeps the ordered list of annotation table field elements and stores it as a storage atom. Each
 * element it creates gets the manager's GetCanvasAnnotationTableFieldDescriptorManager method as
 * its delegate. Elements therefore see whatever descriptor manager was last passed to
 * SetAnnotationTableFieldDescriptorList. That call must come before elements are created without a
 * template or asked for their descriptors. LoadPredefinedFields fills the list from a per-user XML
 * file, first copying that file in from the common settings directory when the user copy is
 * absent.
 */
using System;
using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.User;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
    public class CanvasAnnotationTableFieldElementManager : ObjectListManagerBase, ICanvasAnnotationTableFieldElementManager
    {
        #region ICanvasAnnotationTableFieldElementManager Members

        public void SetAnnotationTableFieldDescriptorList(ICanvasAnnotationTableFieldDescriptorManager fieldDescriptorManager)
        {
            m_fieldDescriptorManager = fieldDescriptorManager;
        }

        #endregion

        #region IStorageAtom Members

        public int Id
        {
            get { return 65; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        public int Version
        {
            get { return 2; }
        }

        public string Name
        {
            get { return "CanvasAnnotationTableFieldElementManager"; }
        }

        #endregion

        #region IListManager Members
        public override Type ElementType
        {
            get { return typeof(CanvasAnnotationTableFieldElement); }

        }

        #endregion

        public override FieldCollection SupportedFields()
        {
            return new FieldCollection();
        }

        #region IStorageAtom Members

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;
            // The list is emptied first, so every read replaces the previous contents, even when
            // the stored element is empty.
            Elements().Clear();
            if (aiVersion > 1)
            {
                if (xmlStream.IsEmptyElement)
                {
                    return;
                }

                // Each content node before the closing element named by Name yields one new
                // element. That element reads itself from the current node and is appended in file
                // order.
                while (xmlStream.NextContentNode())
                {
                    if (xmlStream.NodeType == System.Xml.XmlNodeType.EndElement && xmlStream.Name == this.Name)
                    {
                        break;
                    }

                    ICanvasAnnotationTableFieldElement annotationTableFieldElement = new CanvasAnnotationTableFieldElement(GetCanvasAnnotationTableFieldDescriptorManager);
                    annotationTableFieldElement.Read(astream, aiVersion);
                    this.Add(annotationTableFieldElement);
                 }
                return;
            }
            // For aiVersion 1 or lower no elements are built. The loop only moves the stream to
            // this atom's closing element, so the list stays empty after the Clear above.
            if (xmlStream.IsEmptyElement)
            {
                return;
            }

            do
            {
                if (xmlStream.NodeType == System.Xml.XmlNodeType.EndElement && xmlStream.Name == this.Name)
                {
                    break;
                }
            }
            while (xmlStream.NextContentNode());
        }

        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)astream;
            // Only the child elements are written, in list order; Read expects to find them inside
            // an element named by Name.
            for(int i = 0; i < Count; i++)
            {
                ICanvasAnnotationTableFieldElement annotationTableFieldElement = (ICanvasAnnotationTableFieldElement)Elements()[i];
                annotationTableFieldElement.Write(astream);
            }
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            CanvasAnnotationTableFieldElementManager newManager = new CanvasAnnotationTableFieldElementManager();
            // The new manager gets the same descriptor manager reference before copying, so calls
            // to NewElement without a template also work on the clone.
            newManager.SetAnnotationTableFieldDescriptorList(m_fieldDescriptorManager);
            ((ICanvasAnnotationTableFieldElementManager)newManager).CopyFrom(this);
            return newManager;
        }

        public void CopyFrom(object canvasAnnotationTableOptions)
        {
            CanvasAnnotationTableFieldElementManager option = (CanvasAnnotationTableFieldElementManager)canvasAnnotationTableOptions;
            IList elements = option.Elements();

            this.Elements().Clear();
            for (int i = 0; i < elements.Count; i++)
            {
                CanvasAnnotationTableFieldElement drawingAnnotationTable = elements[i] as CanvasAnnotationTableFieldElement;
                // Each element is cloned, not shared. A clone keeps its source's delegate, which
                // reads the descriptor manager field of the manager it came from, not this one.
                this.Elements().Add(drawingAnnotationTable.Clone());
            }
        }

        public void PostRead() {}

        #endregion

        #region Read Default
        readonly string DEFAULT_ANNOTATIONTABLEFIELDS_FILE = "PredefinedAnnotationTableFields.xml";

        public void LoadPredefinedFields(IApplicationDescription applicationDescription)
        {
            // The per-user copy is read when present. Otherwise the common copy is copied in
            // first, and if neither file exists the list is left untouched.
            string defaultFile = System.IO.Path.Combine(applicationDescription.LocalUserSettingsDirectory, DEFAULT_ANNOTATIONTABLEFIELDS_FILE);
            
            if (!System.IO.File.Exists(defaultFile))
            {
                if (!CopyPredefinedFieldsFile(applicationDescription, defaultFile))
                {
                    return;
                }
            }

            IStorageFile file = new XmlStorageFileBase(Name, defaultFile);
            IStorageManager manager = new StorageManagerBase(file);
            // Registering before Read lets the storage manager reach this atom's Read, which
            // clears and refills the list. Unregistering before Close detaches the atom again.
            manager.Register(this);
            manager.Read();
            manager.Unregister(this);
            manager.Close();
        }

        protected override object NewElement(object[] arrayArgs)
        {
            CanvasAnnotationTableFieldElement element = null;
            if (arrayArgs != null && arrayArgs.Length > 0)
            {
                // A template argument must be a CanvasAnnotationTableFieldElement, and the new
                // element is its clone.
                CanvasAnnotationTableFieldElement tableElement = (CanvasAnnotationTableFieldElement)arrayArgs[0];
                element = (CanvasAnnotationTableFieldElement)tableElement.Clone();
            }
            else
            {
                element = new CanvasAnnotationTableFieldElement(GetCanvasAnnotationTableFieldDescriptorManager);
                // This needs a descriptor manager holding at least one descriptor. The first
                // descriptor supplies the new element's name, label and type.
                ICanvasAnnotationTableFieldDescriptor fieldDescriptor = FieldDescriptorManager.AnnotationTableFieldDescriptors[0];
                element.FieldName = fieldDescriptor.FieldName;
                element.Label = fieldDescriptor.Label;
                element.FieldDescriptorType = fieldDescriptor.FieldDescriptorType;
            }
            return element;
        }
        ICanvasAnnotationTableFieldDescriptorManager GetCanvasAnnotationTableFieldDescriptorManager()
        {
            // Returns the field's value at call time, so elements created earlier see a descriptor
            // manager set later.
            return m_fieldDescriptorManager;
        }

        bool CopyPredefinedFieldsFile(IApplicationDescription applicationDescription, string path)
        {
            string fromDirectory = System.IO.Path.Combine(applicationDescription.CommonApplicationSettingsDirectory, DEFAULT_ANNOTATIONTABLEFIELDS_FILE);
            if (System.IO.File.Exists(fromDirectory))
            {
                // File.Copy without overwrite throws if the destination exists; the caller only
                // reaches this point when it does not. The copied file is then made read-write.
                System.IO.File.Copy(fromDirectory, path);
                FileLibrary.SetReadWriteSafely(path);
            }
            else
            {
                // Returns false after a debug trace when the common file is absent, which makes
                // LoadPredefinedFields return without reading.
                TraceLibrary.WriteLine(HmTraceLevel.Debug, string.Format("File {0} does not exists.", fromDirectory));
                return false;
            }
            return true;
        }
        #endregion

        #region Fields
        ICanvasAnnotationTableFieldDescriptorManager m_fieldDescriptorManager;
        ICanvasAnnotationTableFieldDescriptorManager FieldDescriptorManager
        {
            get { return m_fieldDescriptorManager; }
        }
        #endregion
    }
}
