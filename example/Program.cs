using System;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Examples;
using OblaLio.Api.V251.Host;

namespace Example
{
    // The host example: the host stand-in loads the add-in as OblaLio does and shows its main window with the add-in's ribbon.
    static class Program
    {
        [STAThread]
        static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();

            var addIn = new Manufacturing_v25r1();
            if (!addIn.Connect())
                return;
            addIn.Initialize();
            string customUI = addIn.GetCustomUI();

            Document.Create();
            System.Windows.Forms.Application.Run(new MainWindow(customUI));
            addIn.Disconnect();
        }
    }
}
