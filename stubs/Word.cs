// Stand-in for Microsoft Word (Microsoft.Office.Interop.Word): Word is the host program that loads
// the add-in and no registry serves its interop assembly. It holds only the members that the add-in
// and its example call: documents kept in memory, with Word's events raised as Word raises them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public enum WdWindowState
    {
        wdWindowStateNormal = 0,
        wdWindowStateMinimize = 2
    }

    public delegate void ApplicationEvents4_DocumentOpenEventHandler(Document Doc);
    public delegate void ApplicationEvents4_NewDocumentEventHandler(Document Doc);
    public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler(Document Doc, ref bool Cancel);
    public delegate void ApplicationEvents4_DocumentChangeEventHandler();

    public class Application
    {
        public event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        public event ApplicationEvents4_NewDocumentEventHandler NewDocument;
        public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        public event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;

        private Document FActiveDocument;

        public Application()
        {
            this.Documents = new Documents(this);
        }

        public Documents Documents { get; private set; }

        /// <summary>
        /// As in Word, asking for it while no document is open fails.
        /// </summary>
        public Document ActiveDocument
        {
            get
            {
                if (this.FActiveDocument == null)
                    throw new COMException("This command is not available because no document is open.");
                return this.FActiveDocument;
            }
        }

        internal void Activate(Document doc)
        {
            if (doc != this.FActiveDocument)
            {
                this.FActiveDocument = doc;
                this.DocumentChange?.Invoke();
            }
        }

        internal void Opened(Document doc, bool isNew)
        {
            if (isNew)
                this.NewDocument?.Invoke(doc);
            else
                this.DocumentOpen?.Invoke(doc);
            this.Activate(doc);
        }

        internal bool BeforeClose(Document doc)
        {
            bool cancel = false;
            this.DocumentBeforeClose?.Invoke(doc, ref cancel);
            return !cancel;
        }

        /// <summary>
        /// When the active document closes, the most recently opened of those left becomes active.
        /// </summary>
        internal void Closed(Document doc)
        {
            if (doc == this.FActiveDocument)
                this.FActiveDocument = this.Documents.Last();
            this.DocumentChange?.Invoke();
        }
    }

    public class Documents : IEnumerable
    {
        private Application FApp;
        private List<Document> FList = new List<Document>();
        private Int32 FNewCount = 0;

        internal Documents(Application app)
        {
            this.FApp = app;
        }

        public Int32 Count
        {
            get { return this.FList.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return this.FList.GetEnumerator();
        }

        /// <summary>
        /// A new document has no file, so its FullName is its Name: Document1, Document2, ...
        /// </summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            this.FNewCount++;
            string name = "Document" + this.FNewCount;
            return this.Put(new Document(this.FApp, name, name), true);
        }

        /// <summary>
        /// A file that is open already is only activated, as Word does.
        /// </summary>
        public Document Open(ref object FileName)
        {
            string path = System.IO.Path.GetFullPath((string)FileName);
            if (!System.IO.File.Exists(path))
                throw new COMException("Sorry, we couldn't find your file: " + path);
            foreach (Document doc in this.FList)
            {
                if (doc.FullName == path)
                {
                    this.FApp.Activate(doc);
                    return doc;
                }
            }
            return this.Put(new Document(this.FApp, System.IO.Path.GetFileName(path), path), false);
        }

        private Document Put(Document doc, bool isNew)
        {
            this.FList.Add(doc);
            this.FApp.Opened(doc, isNew);
            return doc;
        }

        internal bool Remove(Document doc)
        {
            return this.FList.Remove(doc);
        }

        internal Document Last()
        {
            return this.FList.Count > 0 ? this.FList[this.FList.Count - 1] : null;
        }
    }

    public class Document
    {
        private Application FApp;

        internal Document(Application app, string name, string fullName)
        {
            this.FApp = app;
            this.Name = name;
            this.FullName = fullName;
            this.ActiveWindow = new Window(app, this);
        }

        public string Name { get; private set; }
        public string FullName { get; private set; }
        public Window ActiveWindow { get; private set; }

        /// <summary>
        /// Documents hold no text here, so there is nothing to save and the arguments are not read.
        /// </summary>
        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            if (this.FApp.BeforeClose(this) && this.FApp.Documents.Remove(this))
                this.FApp.Closed(this);
        }
    }

    public class Window
    {
        private Application FApp;
        private Document FDocument;

        internal Window(Application app, Document doc)
        {
            this.FApp = app;
            this.FDocument = doc;
            this.WindowState = WdWindowState.wdWindowStateNormal;
        }

        public WdWindowState WindowState { get; set; }

        public void Activate()
        {
            this.FApp.Activate(this.FDocument);
        }
    }
}
