/*
 * Entry point that runs the main window's message loop until it closes.
 */
using System;
using System.Windows.Forms;

namespace fetionBackUp
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new mainFrm());
        }
    }
}
