using System;

namespace Example
{
    // The host example arrives with a later issue: it will start the host stand-in and load the add-in.
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Console.WriteLine("Manufacturing_v25r1: the host example is not written yet.");
        }
    }
}
