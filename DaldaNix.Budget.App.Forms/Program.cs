/*
 * Starts the app on a single-threaded apartment thread, showing the password vault form.
 */
using System;
using System.Windows.Forms;

namespace DaldaNix.Budget.App.Forms
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new frmPasswordVault());
        }
    }
}
