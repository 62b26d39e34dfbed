using System;
using System.Windows.Forms;
using OpenNI;

namespace Kinect_viewer
{
    /// <summary>
    /// For testing and explanations' sake, I wrote a very simple viewer.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                Application.Run(new Form1());
            }
            catch (Exception e)
            {
                // Any exception escaping the message loop is shown in a dialog; Main then returns
                // and the application ends.
                MessageBox.Show("Error: " + e.Message, "SimpleViewer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
