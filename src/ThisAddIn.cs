using System.Windows.Forms.Integration;
using Microsoft.Office.Interop.Word;

namespace WordAddinTabs
{
    /// <summary>
    /// The class that Word calls when it loads the add-in.
    /// </summary>
    public class ThisAddIn
    {
        private Application FWordApp;
        private WPFUserControlTabs FTabs;

        /// <summary>
        /// Fills the bar with the documents already open and keeps it in step with Word's events;
        /// returns the bar for Word to dock at the top of its window.
        /// </summary>
        public ElementHost Startup(Application WordApp)
        {
            this.FWordApp = WordApp;
            this.FTabs = new WPFUserControlTabs();
            this.FTabs.FWordApp = WordApp;
            this.FTabs.FTabColor = System.Windows.Media.Colors.LightSteelBlue;
            this.FTabs.SetBackground();
            // The designer's tabs in the XAML hold no Document.
            this.FTabs.ClearTabPageItems();

            foreach (Document doc in WordApp.Documents)
            {
                this.FTabs.AddTabPage(doc);
            }
            if (WordApp.Documents.Count > 0)
            {
                this.FTabs.SelectTabPage(WordApp.ActiveDocument);
            }

            WordApp.DocumentOpen += new ApplicationEvents4_DocumentOpenEventHandler(this.WordApp_DocumentOpen);
            WordApp.NewDocument += new ApplicationEvents4_NewDocumentEventHandler(this.WordApp_NewDocument);
            WordApp.DocumentBeforeClose += new ApplicationEvents4_DocumentBeforeCloseEventHandler(this.WordApp_DocumentBeforeClose);
            WordApp.DocumentChange += new ApplicationEvents4_DocumentChangeEventHandler(this.WordApp_DocumentChange);

            ElementHost host = new ElementHost();
            host.AutoSize = true;
            host.Child = this.FTabs;
            return host;
        }

        private void WordApp_DocumentOpen(Document Doc)
        {
            this.FTabs.AddTabPage(Doc);
        }

        private void WordApp_NewDocument(Document Doc)
        {
            this.FTabs.AddTabPage(Doc);
        }

        private void WordApp_DocumentBeforeClose(Document Doc, ref bool Cancel)
        {
            this.FTabs.CloseTabPage(Doc);
        }

        private void WordApp_DocumentChange()
        {
            if (this.FWordApp.Documents.Count > 0)
            {
                this.FTabs.ResetTabPage(this.FWordApp.ActiveDocument);
                this.FTabs.SelectTabPage(this.FWordApp.ActiveDocument);
            }
        }
    }
}
