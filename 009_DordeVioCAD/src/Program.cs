using System;
using System.IO;
using System.Windows.Forms;

namespace DordeVio
{
    static class Program
    {
        /// <summary>
        /// Opens the InciseFrameworkOutput.xml named by the first argument in the CAD designer; the
        /// case is read by its full path, from which its data directory and return file follow.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new DesignerForm(Path.GetFullPath(args[0])));
        }
    }
}
