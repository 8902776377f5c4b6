/*
 * The file helpers write settings and data base files that Start hands to Form1, and Get, Field
 * and Call reach the form's controls and private members. Pump and AnswerModal keep the message
 * loop running while a test waits, either for a condition or for modal windows. CBoard runs
 * adc_board.py for as long as a test holds it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// the data base is static and the forms share one display: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StoreAnalogValues002
{
    static class TestSupport
    {
        public static string NewFolder()
        {
            // A new GUID per call gives every test its own folder; the folders are not deleted.
            string s_folder = Path.Combine(Path.GetTempPath(), "sav-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(s_folder);
            return s_folder;
        }

        public static CADCParams[] NewChannels()
        {
            CADCParams[] ao_params = new CADCParams[8];
            for (int i = 0; i < 8; i++)
            {
                ao_params[i] = new CADCParams(i);
            }
            return ao_params;
        }

        // a data base file holding i_rows rows in each channel given
        public static string NewDataBase(int i_rows, params int[] ai_channels)
        {
            string s_file_name = Path.Combine(NewFolder(), "values.mdf");
            // The static connection is closed again before returning so the form can open the file
            // itself; NewDataBase(2, 2, 5) gives two rows in each of channels 2 and 5.
            Assert.Equal("OK", CSqlDataBase.Open(s_file_name));
            foreach (int i_channel in ai_channels)
            {
                for (int i = 0; i < i_rows; i++)
                {
                    CSqlDataBase.InsertRow(i_channel.ToString(), "ADC", "1", "0");
                }
            }
            CSqlDataBase.Close();
            return s_file_name;
        }

        public static string NewSettings(string s_port_name, string s_data_base, CADCParams[] ao_params)
        {
            string s_file_name = Path.Combine(NewFolder(), "settings.xml");
            CXMLParams o_xml_params = new CXMLParams(s_file_name);
            o_xml_params.PortName = s_port_name;
            o_xml_params.DataBase = s_data_base;
            // The baud rate stays at the constructor default 57600, since the file does not exist
            // yet.
            o_xml_params.SaveProperties(ao_params);
            return s_file_name;
        }

        // Form1 as Program.Main starts it, on screen
        public static Form1 Start(string s_xml_file_name, bool bo_auto_start)
        {
            Form1 o_form = new Form1(s_xml_file_name, bo_auto_start);
            // Show plus one DoEvents lets the form's start-up work and pending messages run before
            // a test reads any control.
            o_form.Show();
            Application.DoEvents();
            return o_form;
        }

        public static T Get<T>(Control o_parent, string s_name) where T : Control
        {
            // Searches all nested controls; a name that is not found throws at [0].
            return (T)o_parent.Controls.Find(s_name, true)[0];
        }

        public static object Field(object o_object, string s_name)
        {
            return o_object.GetType().GetField(s_name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o_object);
        }

        public static void Call(object o_object, string s_name)
        {
            // Calls a private event handler with the object itself as sender and empty EventArgs.
            o_object.GetType().GetMethod(s_name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o_object, new object[] { o_object, EventArgs.Empty });
        }

        // handles the window's events until bo_done or the time is over
        public static void Pump(Func<bool> bo_done, int i_milliseconds)
        {
            DateTime o_end = DateTime.Now.AddMilliseconds(i_milliseconds);
            // Polls every 20 ms and returns when the time is up without failing, so the caller
            // asserts afterwards.
            while (!bo_done() && DateTime.Now < o_end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        // runs a_run and hands each modal window that it opens (a dialog or a message box) to a_answer
        public static void AnswerModal(Action a_run, Action<Form> a_answer)
        {
            List<Form> ao_answered = new List<Form>();
            // A WinForms timer ticks on the UI thread inside whatever message loop is running,
            // including the one a modal window runs, so it sees windows that a_run is blocked on.
            using (System.Windows.Forms.Timer o_timer = new System.Windows.Forms.Timer())
            {
                o_timer.Interval = 50;
                o_timer.Tick += delegate
                {
                    foreach (Form o_form in Application.OpenForms)
                    {
                        // ao_answered stops a window that is still closing from being answered
                        // twice. BeginInvoke runs a_answer after the tick returns, inside that
                        // window's loop, and each tick takes one window.
                        if (o_form.Modal && !ao_answered.Contains(o_form))
                        {
                            ao_answered.Add(o_form);
                            o_form.BeginInvoke(a_answer, o_form);
                            return;
                        }
                    }
                };
                o_timer.Start();
                a_run();
            }
        }
    }

    // the ADC board stand-in, stubs/adc_board.py, at a path that Mono lists as a serial port
    class CBoard : IDisposable
    {
        public const string s_link = "/dev/ttyUSBtest";

        Process mo_process;

        public CBoard(params int[] ai_values)
        {
            string s_folder = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries to the folder holding stubs/adc_board.py. TrimEnd is
            // needed because the base directory ends in a slash, and GetDirectoryName would only
            // strip that slash without going up.
            while (!File.Exists(Path.Combine(s_folder, "stubs", "adc_board.py")))
            {
                s_folder = Path.GetDirectoryName(s_folder.TrimEnd('/'));
            }
            // Each value becomes one argument after the link path, so CBoard(512, 1024) adds "512
            // 1024".
            ProcessStartInfo o_start = new ProcessStartInfo("python3",
                Path.Combine(s_folder, "stubs", "adc_board.py") + " --link " + s_link + " " + string.Join(" ", ai_values));
            o_start.UseShellExecute = false;
            mo_process = Process.Start(o_start);
            // Waits up to 100 × 50 ms = 5 s for s_link to exist, and fails the test if it never
            // does.
            for (int i = 0; i < 100 && !File.Exists(s_link); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(File.Exists(s_link), "the board stand-in did not start");
        }

        public void Dispose()
        {
            // kill sends the default termination signal; both the kill command and the board
            // process are awaited before Dispose returns.
            Process.Start("kill", mo_process.Id.ToString()).WaitForExit();
            mo_process.WaitForExit();
        }
    }
}
