using System;
using System.IO;
using System.Windows.Forms;
using DordeVio.Mixed;
using DordeVio.Model;

namespace DordeVio
{
    static class Program
    {
        /// <summary>
        /// Opens the InciseFrameworkOutput.xml named by the first argument in the CAD designer; the
        /// case is read by its full path, from which its data directory and return file follow. A
        /// case that cannot be opened is reported and the designer ends.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            DesignerForm form;
            try
            {
                form = new DesignerForm(Path.GetFullPath(args[0]));
            }
            catch (Exception e)
            {
                MessageBox.Show(e is InciseException ? ((InciseException)e).GetReason().ToString()
                    : e is GeneralException ? ((GeneralException)e).Type.ToString() : e.Message, "DordeVio CAD");
                return;
            }
            Application.Run(form);
        }
    }
}
