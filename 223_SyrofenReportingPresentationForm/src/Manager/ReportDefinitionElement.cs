/*
 * ReportDefinitionElement is the root report element: it has no parent, reports SectionType.Report
 * and carries only a Title. ReportDefinitionStorageElementManager keeps a list of
 * ReportDefinitionStorageElement entries, each created around a new ReportDefinitionElement. It
 * reads them from the "report" children of a "reports" XML element and writes them back in list
 * order.
 */
using System;
using System.Xml;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Storage;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Reporting;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
   public class ReportDefinitionElement : ReportElementBase, IReportDefinitionElement
    {
      public ReportDefinitionElement(IDomainProject domainProject)
         : base(null, domainProject)
        {
         this.Title = string.Empty;
      }

      #region ReportDefinitionElementBase Event Handlers

      public override SectionType SectionType
      {
         get { return SectionType.Report; }
      }

      public string Title { get; set; }

      protected override FieldCollection InitializeAttributes()
      {
         const string strNotes = "Notes";

         FieldCollection fields = new FieldCollection();

         fields.Add(NewField("Title", "Title" + strNotes, typeof(string), string.Empty));

         return fields;
      }

      protected override IReportElement NewCopy()
      {
         return null;
      }

      protected override string GetSectionName()
      {
         return DefaultSectionName;
      }

      #endregion
   }

   public class ReportDefinitionStorageElementManager : ObjectListManagerBase, IStorageElement
   {
      public ReportDefinitionStorageElementManager()
          : base()
      {
      }

      /// <summary>
      /// The parameterless constructor leaves DomainProject null, so elements created later by Read
      /// receive a null project.
      /// </summary>
      public ReportDefinitionStorageElementManager(IDomainProject project)
          : base()
      {
         DomainProject = project;
      }

      public override FieldCollection SupportedFields()
      {
         FieldCollection fields = new FieldCollection();

         return fields;
      }

      #region IStorageElement

      public void Write(IStorageWriteStream astream)
      {
         // Each entry is written in list order; no enclosing "reports" element is written here.
         for (int i = 0; i < this.Count; i++)
         {
            ((IStorageElement)Elements()[i]).Write(astream);
         }
      }

      public void Read(IStorageReadStream astream, int aiVersion)
      {
         // Clears the list first, so a read replaces earlier contents rather than appending to
         // them.
         Elements().Clear();

         IStorageXmlReadStream stream = astream as IStorageXmlReadStream;

         // Reads only when positioned on a non-empty "reports" element; otherwise the list stays
         // empty.
         if (stream.Name == Name && !stream.IsEmptyElement)
         {
            while (stream.NextContentNode())
            {
               if (stream.NodeType != XmlNodeType.Element)
               {
                  // A non-element node named "reports" is the closing tag, which ends the read;
                  // other non-element nodes are skipped.
                  if (stream.Name == Name)
                  {
                     return;
                  }
               }
               else if (stream.NodeType == XmlNodeType.Element && stream.Name == "report")
               {
                  // Every "report" child gets a new ReportDefinitionElement, added with
                  // DomainProject, and the resulting entry reads its own content from the same
                  // stream.
                  ReportDefinitionStorageElement o = Add(new ReportDefinitionElement(DomainProject), DomainProject) as ReportDefinitionStorageElement;
                  o.Read(astream, aiVersion);
               }
            }
         }
      }

      public void PostRead()
      {
      }

      public override Type ElementType
      {
         get { return typeof(ReportDefinitionStorageElement); }
      }

      public int Id { get { return 64; } }
      public bool LazyRead { get { return false; } }
      public int Version { get { return 1; } }
      public string Name { get { return "reports"; } }
      #endregion

      protected override object NewElement(object[] aarrayArgs)
      {
         // Expects the argument order used in Read: the report element first, then the project.
         return new ReportDefinitionStorageElement((IReportDefinitionElement)aarrayArgs[0], (IDomainProject)aarrayArgs[1]);
      }

      private IDomainProject DomainProject
      {
         get;
         set;
      }
   }
}
