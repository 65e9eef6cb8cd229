// Stand-in for the word processor, a host program that is not here. Documents open only existing files,
// and PrintOut stands in for the printer: it appends the printed file's full path to printed.log in the
// program's folder.
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public class ApplicationClass : Application
    {
        private readonly DocumentsClass documents = new DocumentsClass();

        public Documents Documents { get { return documents; } }

        public bool Visible { get; set; }

        /// <summary>
        /// SaveChanges and the other arguments are ignored here, and this only forgets the open
        /// documents, whereas Word's own Quit also ends the Word application.
        /// </summary>
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            documents.CloseAll();
        }
    }

    public class DocumentsClass : Documents
    {
        private readonly ArrayList opened = new ArrayList();

        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            return Opened(new DocumentClass(this, "Document" + (opened.Count + 1), null));
        }

        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            string path = Path.GetFullPath((string)FileName);
            if (!File.Exists(path))
            {
                throw new COMException("找不到文件: " + path);
            }
            return Opened(new DocumentClass(this, Path.GetFileName(path), path));
        }

        public IEnumerator GetEnumerator()
        {
            return opened.GetEnumerator();
        }

        private Document Opened(DocumentClass document)
        {
            opened.Add(document);
            return document;
        }

        internal void Closed(DocumentClass document)
        {
            opened.Remove(document);
        }

        internal void CloseAll()
        {
            opened.Clear();
        }
    }

    public class DocumentClass : Document
    {
        private readonly DocumentsClass documents;
        private readonly string path;

        public DocumentClass(DocumentsClass documents, string name, string path)
        {
            this.documents = documents;
            this.path = path;
            Name = name;
        }

        public string Name { get; private set; }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            documents.Closed(this);
        }

        /// <summary>
        /// Every argument, Copies and Range included, is ignored, so each call writes exactly one
        /// line, unlike Word, which prints as those arguments ask.
        /// </summary>
        public void PrintOut(ref object Background, ref object Append, ref object Range, ref object OutputFileName, ref object From, ref object To, ref object Item, ref object Copies, ref object Pages, ref object PageType, ref object PrintToFile, ref object Collate, ref object ActivePrinterMacGX, ref object ManualDuplexPrint, ref object PrintZoomColumn, ref object PrintZoomRow, ref object PrintZoomPaperWidth, ref object PrintZoomPaperHeight)
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printed.log"), (path ?? Name) + Environment.NewLine);
        }
    }
}
