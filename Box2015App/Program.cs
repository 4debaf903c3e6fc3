/*
 * Runs MainForm with a new presenter on an STA thread, as WinForms requires, until the form
 * closes.
 */
using System;
using System.Windows.Forms;

namespace Box2015App
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm(new MainFormPresenter()));
        }
    }
}
