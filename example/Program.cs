using System;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;

namespace WordAddinTabs.Example
{
    /// <summary>
    /// Plays Word's part for the add-in: opens the files named on the command line in the stand-in
    /// Word, starts the add-in and docks its bar at the top of a window.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Word.Application wordApp = new Word.Application();
            foreach (string arg in args)
            {
                object fileName = arg;
                wordApp.Documents.Open(ref fileName);
            }

            Form form = new Form();
            form.Text = "Word";
            Control bar = new ThisAddIn().Startup(wordApp);
            bar.Dock = DockStyle.Top;
            form.Controls.Add(bar);
            Application.Run(form);
        }
    }
}
