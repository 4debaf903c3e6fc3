// The program's start with the stand-in pedal box in place of a serial port.
using System;
using System.Windows.Forms;
using Box2015App;

namespace PedalBox
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            var presenter = new MainFormPresenter();
            var form = new MainForm(presenter);
            form.Shown += (sender, e) => presenter.Connect(new StandInBox());
            Application.Run(form);
        }
    }
}
