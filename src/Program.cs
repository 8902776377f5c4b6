/*
 * Runs the main form with a settings file path and an auto-start flag taken from the command line.
 */
using System;
using System.Windows.Forms;

namespace StoreAnalogValues002
{
    static class Program
    {
        // StoreAnalogValues002.exe [settings file] [-auto]
        [STAThread]
        static void Main(string[] args)
        {
            string s_xml_file_name = (0 < args.Length) ? args[0] : "StoreAnalogValues.xml";
            // "-auto" counts only as the second argument; given alone, it becomes the file name.
            bool bo_auto_start = (1 < args.Length) && ("-auto" == args[1]);
            Application.Run(new Form1(s_xml_file_name, bo_auto_start));
        }
    }
}
