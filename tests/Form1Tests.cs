/*
 * Drives Form1 through its controls, finding them by name and reaching private members by
 * reflection. Each test checks what one job leaves on screen, in the data base or in the settings
 * file. Each test writes its own settings file with NewSettings and starts the window with or
 * without auto start. Tests that need the port start a CBoard first so s_link exists; the others
 * use s_no_port. Dialogs and message boxes are answered through AnswerModal.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using Xunit;
using static StoreAnalogValues002.TestSupport;

namespace StoreAnalogValues002
{
    // the jobs of the program's window, one test each, with the board stand-in where a job talks to the board
    public class Form1Tests
    {
        /// <summary>
        /// No device exists at this path, so any attempt to open it as the port fails.
        /// </summary>
        const string s_no_port = "/dev/ttyUSBmissing";

        [Fact]
        public void StartShowsSavedNamesAndStatus()
        {
            // Only channel 3 is named and started. Its group box is expected to show just the
            // first ten characters, Temperatur, and its button Stop, while channel 2 keeps ADC2
            // and Start.
            CADCParams[] ao_params = NewChannels();
            ao_params[3].Name = "Temperature 1";
            ao_params[3].Status = true;

            using (Form1 o_form = Start(NewSettings("/dev/ttyACM0", "none.mdf", ao_params), false))
            {
                Assert.Equal("Temperatur", Get<GroupBox>(o_form, "groupBox_adc3").Text);
                Assert.Equal("ADC2", Get<GroupBox>(o_form, "groupBox_adc2").Text);
                Assert.Equal("Stop", Get<Button>(o_form, "button_adc3_start_stop").Text);
                Assert.Equal("Start", Get<Button>(o_form, "button_adc2_start_stop").Text);
                Assert.Equal("/dev/ttyACM0", Get<ComboBox>(o_form, "comboBox_com_port").Text);
                Assert.Equal("", Get<TextBox>(o_form, "textBox_messages").Text);
            }
        }

        [Fact]
        public void LoadErrorIsShownAndClearMessagesRemovesIt()
        {
            // The messages box must name the missing file, and the channels keep their defaults;
            // the clear button then empties the box.
            using (Form1 o_form = Start(Path.Combine(NewFolder(), "missing.xml"), false))
            {
                TextBox o_messages = Get<TextBox>(o_form, "textBox_messages");
                Assert.Contains("missing.xml", o_messages.Text);
                Assert.Equal("ADC3", Get<GroupBox>(o_form, "groupBox_adc3").Text);

                Get<Button>(o_form, "button_clear_messages").PerformClick();
                Assert.Equal("", o_messages.Text);
            }
        }

        [Fact]
        public void DropDownsPickPortAndBaudRate()
        {
            using (CBoard o_board = new CBoard())
            using (Form1 o_form = Start(NewSettings("/dev/ttyACM0", "none.mdf", NewChannels()), false))
            {
                // Calling the DropDown handlers fills the lists as opening them would.
                // SelectedItem can then pick s_link, present while o_board runs, and 115200, and
                // the choice is expected to reach the form's CXMLParams at once.
                Call(o_form, "comboBox_com_port_DropDown");
                Get<ComboBox>(o_form, "comboBox_com_port").SelectedItem = CBoard.s_link;
                Call(o_form, "comboBox_baud_rate_DropDown");
                Get<ComboBox>(o_form, "comboBox_baud_rate").SelectedItem = 115200;

                CXMLParams o_xml_params = (CXMLParams)Field(o_form, "mo_xml_params");
                Assert.Equal(CBoard.s_link, o_xml_params.PortName);
                Assert.Equal(115200, o_xml_params.BaudRate);
            }
        }

        [Fact]
        public void OpenPortHandshakesWithTheBoard()
        {
            using (CBoard o_board = new CBoard())
            using (Form1 o_form = Start(NewSettings(CBoard.s_link, "none.mdf", NewChannels()), false))
            {
                // With the board process running, the open must succeed with no message; the
                // second window, on s_no_port, must stay closed and report the error.
                Get<Button>(o_form, "button_open_com_port").PerformClick();
                Assert.Equal("Status: open", Get<Label>(o_form, "label_status_com_port").Text);
                Assert.Equal("", Get<TextBox>(o_form, "textBox_messages").Text);
            }

            using (Form1 o_form = Start(NewSettings(s_no_port, "none.mdf", NewChannels()), false))
            {
                Get<Button>(o_form, "button_open_com_port").PerformClick();
                Assert.Equal("Status: closed", Get<Label>(o_form, "label_status_com_port").Text);
                Assert.StartsWith("Error open COMx-Port", Get<TextBox>(o_form, "textBox_messages").Text);
            }
        }

        [Fact]
        public void OpenDataBaseShowsRowsPerChannel()
        {
            // Auto start opens the data base named in the settings, where channel 1 holds two rows
            // and channel 0 none.
            using (Form1 o_form = Start(NewSettings(s_no_port, NewDataBase(2, 1), NewChannels()), true))
            {
                Assert.Equal("Status: open", Get<Label>(o_form, "label_status_data_base").Text);
                Assert.Equal("2", Get<Label>(o_form, "label_adc1_count").Text);
                Assert.Equal("0", Get<Label>(o_form, "label_adc0_count").Text);
            }
        }

        [Fact]
        public void SettingsDialogSetsTheChannelAndABadNumberTakesTheDefault()
        {
            List<string> as_message_boxes = new List<string>();

            using (Form1 o_form = Start(NewSettings(s_no_port, NewDataBase(2, 2), NewChannels()), true))
            {
                // One more row makes three in channel 2, so a count label of 3 shows that closing
                // the dialog reads the count again from the data base.
                CSqlDataBase.InsertRow("2", "ADC2", "1", "0");
                // DialogResult is set first, but it closes the dialog only after this handler
                // returns, so the text changes below still reach the open dialog. Every message
                // box they cause is handed back to this same delegate, which records its title and
                // closes it with OK.
                AnswerModal(() => Get<Button>(o_form, "button_adc2_settings").PerformClick(), o_modal =>
                {
                    SetADCParams o_dialog = o_modal as SetADCParams;
                    if (null == o_dialog)
                    {
                        as_message_boxes.Add(o_modal.Text);
                        o_modal.DialogResult = DialogResult.OK;
                        return;
                    }
                    o_dialog.DialogResult = DialogResult.OK;
                    o_dialog.textBox_value_name.Text = "Flow";
                    // "ten" does not parse and 1e39 lies beyond float, giving two Max messages
                    // while Max stays at its default 5. -1e39 gives the Min message before -1 is
                    // kept. Of 0 and -1 only one message is expected, and Interval ends at 1.
                    o_dialog.textBox_max_real_value.Text = "ten";
                    o_dialog.textBox_max_real_value.Text = "1e39";
                    o_dialog.textBox_min_real_value.Text = "-1e39";
                    o_dialog.textBox_min_real_value.Text = "-1";
                    o_dialog.textBox_interval.Text = "0";
                    o_dialog.textBox_interval.Text = "-1";
                });

                CADCParams o_params = ((CADCParams[])Field(o_form, "mao_adc_params"))[2];
                Assert.Equal(new[] { "Error Set Max. Realvalue Parameter", "Error Set Max. Realvalue Parameter",
                    "Error Set Min. Realvalue Parameter", "Error Set Interval Parameter" }, as_message_boxes);
                Assert.Equal(5f, o_params.Max);
                Assert.Equal(-1f, o_params.Min);
                Assert.Equal(1u, o_params.Interval);
                Assert.Equal("Flow", Get<GroupBox>(o_form, "groupBox_adc2").Text);
                Assert.Equal("3", Get<Label>(o_form, "label_adc2_count").Text);
            }
        }

        [Fact]
        public void ClearTableEmptiesTheChannelAfterYes()
        {
            // The first confirmation is answered No and the second Yes, so the two clicks must
            // leave 2 and then 0 rows in channel 2, while channel 5, filled the same way, keeps
            // its 2.
            Queue<DialogResult> ao_answers = new Queue<DialogResult>(new[] { DialogResult.No, DialogResult.Yes });
            List<long> al_rows = new List<long>();

            using (Form1 o_form = Start(NewSettings(s_no_port, NewDataBase(2, 2, 5), NewChannels()), true))
            {
                AnswerModal(() => Get<Button>(o_form, "button_adc2_settings").PerformClick(), o_modal =>
                {
                    SetADCParams o_dialog = o_modal as SetADCParams;
                    if (null == o_dialog)
                    {
                        o_modal.DialogResult = ao_answers.Dequeue();
                        return;
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        Get<Button>(o_dialog, "button_clear_table").PerformClick();
                        al_rows.Add(CSqlDataBase.GetRowsCount(2));
                    }
                    o_dialog.DialogResult = DialogResult.OK;
                });

                Assert.Equal(new long[] { 2, 0 }, al_rows);
                Assert.Equal("0", Get<Label>(o_form, "label_adc2_count").Text);
                Assert.Equal(2, CSqlDataBase.GetRowsCount(5));
            }
        }

        [Fact]
        public void StartedChannelStoresTheBoardsReadings()
        {
            // The board process gets 512 and 1024, which the assertions below read as the values
            // of channels 0 and 1.
            using (CBoard o_board = new CBoard(512, 1024))
            using (Form1 o_form = Start(NewSettings(CBoard.s_link, NewDataBase(0), NewChannels()), true))
            {
                Assert.Equal("Status: open", Get<Label>(o_form, "label_status_com_port").Text);
                Get<Button>(o_form, "button_adc0_start_stop").PerformClick();
                Get<Button>(o_form, "button_adc1_start_stop").PerformClick();
                Assert.Equal("Stop", Get<Button>(o_form, "button_adc0_start_stop").Text);

                // Waits up to five seconds for the first row of channel 0, at the default interval
                // of one second.
                Pump(() => 0 < CSqlDataBase.GetRowsCount(0), 5000);

                long l_rows = CSqlDataBase.GetRowsCount(0);
                Assert.NotEqual(0, l_rows);
                Assert.Equal(l_rows.ToString(), Get<Label>(o_form, "label_adc0_count").Text);
                // 512 on the default range 0..5 gives 5 × 512 / 1023 ≈ 2.5024.
                Assert.Equal(2.5024f, float.Parse(Get<Label>(o_form, "label_scaled_adc0").Text), 3);
                // 1024 lies beyond 1023. The test expects it kept in Value, with no row stored for
                // channel 1 and a ? shown in place of the scaled value.
                Assert.Equal(1024, ((CADCParams[])Field(o_form, "mao_adc_params"))[1].Value);
                Assert.Equal(0, CSqlDataBase.GetRowsCount(1));
                Assert.Equal("0", Get<Label>(o_form, "label_adc1_count").Text);
                Assert.Equal("?", Get<Label>(o_form, "label_scaled_adc1").Text);

                Get<Button>(o_form, "button_adc0_start_stop").PerformClick();
                l_rows = CSqlDataBase.GetRowsCount(0);
                // 1.5 seconds, longer than the one-second interval, must pass after Stop without a
                // new row in channel 0.
                Pump(() => false, 1500);
                Assert.Equal("Start", Get<Button>(o_form, "button_adc0_start_stop").Text);
                Assert.Equal(l_rows, CSqlDataBase.GetRowsCount(0));
            }
        }

        [Fact]
        public void ExitSavesSettingsAndClosesPortAndDataBase()
        {
            using (CBoard o_board = new CBoard())
            {
                string s_xml_file_name = NewSettings(CBoard.s_link, NewDataBase(0), NewChannels());
                // No using block here, because the exit button is expected to dispose the form.
                Form1 o_form = Start(s_xml_file_name, true);
                SerialPort o_port = (SerialPort)Field(o_form, "serialPort1");
                Assert.True(o_port.IsOpen && CSqlDataBase.IsOpen);
                // Starting channel 4 changes only its Status, which the saved file must hold
                // afterwards while channel 3 stays false.
                Get<Button>(o_form, "button_adc4_start_stop").PerformClick();

                Get<Button>(o_form, "button_app_exit").PerformClick();

                Assert.True(o_form.IsDisposed);
                Assert.False(o_port.IsOpen);
                Assert.False(CSqlDataBase.IsOpen);
                CADCParams[] ao_params = NewChannels();
                Assert.Equal("OK", new CXMLParams(s_xml_file_name).LoadProperties(ao_params));
                Assert.True(ao_params[4].Status);
                Assert.False(ao_params[3].Status);
            }
        }
    }
}
