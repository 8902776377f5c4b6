/*
 * Polls up to eight analog channels over a serial port and stores each accepted reading in a
 * database, behind a Windows Forms window. Settings come from an XML file through CXMLParams at
 * construction and are written back when the form closes. The user, or auto-start, opens the
 * serial port, which must answer a handshake, and then a database file; CheckIsReady enables the
 * Start/Stop buttons and the one-second timer only while both are open. On each timer tick, every
 * active channel whose interval divides the tick count sends a one-byte command, reads a two-byte
 * reply and inserts it as a row. All channel state lives in the mao_adc_params array, indexed 0 to
 * 7, which the timer, the settings dialog and the Start/Stop buttons read and replace.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace StoreAnalogValues002
{
    public class Form1 : Form
    {
        /// <summary>
        /// Status texts shared by the serial-port and database labels, so both show the same
        /// wording for open and closed.
        /// </summary>
        const string ms_status_closed = "Status: closed";
        const string ms_status_open = "Status: open";

        /// <summary>
        /// Counts timer ticks and is compared against each channel's Interval to decide which
        /// channels are sampled on a tick. It is static, so every Form1 instance shares it. It also
        /// advances on ticks where polling is skipped because the port or database is closed.
        /// </summary>
        static uint mui_tick_count = 0;

        /// <summary>
        /// Set from the command line. It makes the constructor open the port and database without
        /// user input. The database handler clears it after one use, so later clicks show the file
        /// dialog.
        /// </summary>
        bool mbo_auto_start;
        /// <summary>
        /// Command bytes indexed by channel; the timer sends mauc_cmd[i] as the single byte that
        /// requests channel i.
        /// </summary>
        byte[] mauc_cmd;

        CSqlDataBase msql_data_base;
        /// <summary>
        /// One parameter object per channel, index equals channel number. Entries may be replaced
        /// wholesale by ADCSettings, so code must always read through the array rather than keep
        /// references.
        /// </summary>
        CADCParams[] mao_adc_params;
        /// <summary>
        /// Holds the port name, baud rate and database path. It loads and saves the channel
        /// parameters against the XML file given to the constructor.
        /// </summary>
        CXMLParams mo_xml_params;

        private System.IO.Ports.SerialPort serialPort1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label label_com_port;
        private System.Windows.Forms.ComboBox comboBox_com_port;
        private System.Windows.Forms.Label label_baud_rate;
        private System.Windows.Forms.ComboBox comboBox_baud_rate;
        private System.Windows.Forms.Label label_status_com_port;
        private System.Windows.Forms.Button button_open_com_port;
        private System.Windows.Forms.GroupBox groupBox_messages;
        private System.Windows.Forms.TextBox textBox_messages;
        private System.Windows.Forms.Label label_status_data_base;
        private System.Windows.Forms.Button button_open_data_base;
        private System.Windows.Forms.Button button_clear_messages;
        private System.Windows.Forms.GroupBox groupBox_adc0;
        private System.Windows.Forms.GroupBox groupBox_adc1;
        private System.Windows.Forms.GroupBox groupBox_adc2;
        private System.Windows.Forms.GroupBox groupBox_adc3;
        private System.Windows.Forms.GroupBox groupBox_adc4;
        private System.Windows.Forms.GroupBox groupBox_adc5;
        private System.Windows.Forms.GroupBox groupBox_adc6;
        private System.Windows.Forms.GroupBox groupBox_adc7;
        private System.Windows.Forms.Label label_adc0_count;
        private System.Windows.Forms.Label label_adc1_count;
        private System.Windows.Forms.Label label_adc2_count;
        private System.Windows.Forms.Label label_adc3_count;
        private System.Windows.Forms.Label label_adc4_count;
        private System.Windows.Forms.Label label_adc5_count;
        private System.Windows.Forms.Label label_adc6_count;
        private System.Windows.Forms.Label label_adc7_count;
        private System.Windows.Forms.Button button_adc0_settings;
        private System.Windows.Forms.Button button_adc1_settings;
        private System.Windows.Forms.Button button_adc2_settings;
        private System.Windows.Forms.Button button_adc3_settings;
        private System.Windows.Forms.Button button_adc4_settings;
        private System.Windows.Forms.Button button_adc5_settings;
        private System.Windows.Forms.Button button_adc6_settings;
        private System.Windows.Forms.Button button_adc7_settings;
        private System.Windows.Forms.Button button_adc0_start_stop;
        private System.Windows.Forms.Button button_adc1_start_stop;
        private System.Windows.Forms.Button button_adc2_start_stop;
        private System.Windows.Forms.Button button_adc3_start_stop;
        private System.Windows.Forms.Button button_adc4_start_stop;
        private System.Windows.Forms.Button button_adc5_start_stop;
        private System.Windows.Forms.Button button_adc6_start_stop;
        private System.Windows.Forms.Button button_adc7_start_stop;
        private System.Windows.Forms.Button button_app_exit;
        private System.Windows.Forms.Label label_scaled_adc0;
        private System.Windows.Forms.Label label_scaled_adc1;
        private System.Windows.Forms.Label label_scaled_adc2;
        private System.Windows.Forms.Label label_scaled_adc3;
        private System.Windows.Forms.Label label_scaled_adc4;
        private System.Windows.Forms.Label label_scaled_adc5;
        private System.Windows.Forms.Label label_scaled_adc6;
        private System.Windows.Forms.Label label_scaled_adc7;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Builds the controls, then loads settings. Order matters: the controls must exist before
        /// the combo boxes and labels are filled, and the eight CADCParams must exist before
        /// LoadProperties fills them.
        /// </summary>
        public Form1(string s_xml_file_name, bool bo_auto_start)
        {
            mbo_auto_start = bo_auto_start;
            mauc_cmd = new byte[8];
            msql_data_base = new CSqlDataBase();
            mao_adc_params = new CADCParams[8];
            mo_xml_params = new CXMLParams(s_xml_file_name);

            try
            {
                string s_error_message_load_xml = null;

                InitializeComponent();

                // Each combo box is seeded with the one saved value so that SelectedIndex 0 is
                // valid and the open handler can read SelectedItem. The full choice list is only
                // loaded when the drop-down opens.
                comboBox_com_port.Items.Add(mo_xml_params.PortName);
                comboBox_com_port.SelectedIndex = 0;

                comboBox_baud_rate.Items.Add(mo_xml_params.BaudRate.ToString());
                comboBox_baud_rate.SelectedIndex = 0;

                for (int i = 0; i < 8; i++)
                {
                    mao_adc_params[i] = new CADCParams(i);
                }
                // LoadProperties reports success with the literal string "OK"; any other string is
                // an error text shown to the user, and the channels keep whatever values were set
                // before the failure.
                s_error_message_load_xml = mo_xml_params.LoadProperties(mao_adc_params);
                if ("OK" != s_error_message_load_xml)
                {
                    textBox_messages.AppendText(s_error_message_load_xml + "\n");
                }

                string s_start = "Start";
                string s_stop = "Stop";

                // Button captions mirror the loaded Status. The buttons stay disabled until
                // CheckIsReady sees both the port and the database open.
                button_adc0_start_stop.Text = mao_adc_params[0].Status ? s_stop : s_start;
                button_adc1_start_stop.Text = mao_adc_params[1].Status ? s_stop : s_start;
                button_adc2_start_stop.Text = mao_adc_params[2].Status ? s_stop : s_start;
                button_adc3_start_stop.Text = mao_adc_params[3].Status ? s_stop : s_start;
                button_adc4_start_stop.Text = mao_adc_params[4].Status ? s_stop : s_start;
                button_adc5_start_stop.Text = mao_adc_params[5].Status ? s_stop : s_start;
                button_adc6_start_stop.Text = mao_adc_params[6].Status ? s_stop : s_start;
                button_adc7_start_stop.Text = mao_adc_params[7].Status ? s_stop : s_start;

                for (int i = 0; i < 8; i++)
                {
                    SetGroupBoxText(i);
                }

                mauc_cmd[0] = 100;
                mauc_cmd[1] = 101;
                mauc_cmd[2] = 102;
                mauc_cmd[3] = 103;
                mauc_cmd[4] = 104;
                mauc_cmd[5] = 105;
                mauc_cmd[6] = 106;
                mauc_cmd[7] = 107;

                // Frames are fixed at 8 data bits, no parity, one stop bit; only the port name and
                // baud rate come from the user.
                serialPort1.Parity = System.IO.Ports.Parity.None;
                serialPort1.DataBits = 8;
                serialPort1.StopBits = System.IO.Ports.StopBits.One;

                // Port first, then database. Each handler ends with CheckIsReady, so the timer
                // starts after the second call when both opened.
                if (mbo_auto_start)
                {
                    button_open_com_port_Click(button_open_com_port, null);
                    button_open_data_base_Click(button_open_data_base, null);
                }
            }
            catch
            {
                // Releases the partly built form before rethrowing, so a failed construction does
                // not leave controls or the port component alive.
                base.Dispose(true);
                throw;
            }
        }

        /// <summary>
        /// Stops the timer first so no tick can poll a port or database that is being closed, then
        /// closes each resource only if it is open.
        /// </summary>
        private void CloseAll()
        {
            timer1.Stop();
            if (serialPort1.IsOpen) serialPort1.Close();
            if (CSqlDataBase.IsOpen) CSqlDataBase.Close();
            if (components != null) components.Dispose();
        }

        /// <summary>
        /// On disposing, CloseAll runs inside try/finally so the base form is still disposed if
        /// closing the port or database throws. The finalizer path only calls the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    CloseAll();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Creates and places all controls. It also sets the serial-port defaults (57600 baud, 200
        /// ms read and write timeouts) and the 1000 ms timer interval. It wires every event handler
        /// in this class. Start/Stop buttons start disabled and the count labels show "?".
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label_com_port = new System.Windows.Forms.Label();
            this.comboBox_com_port = new System.Windows.Forms.ComboBox();
            this.label_baud_rate = new System.Windows.Forms.Label();
            this.comboBox_baud_rate = new System.Windows.Forms.ComboBox();
            this.label_status_com_port = new System.Windows.Forms.Label();
            this.button_open_com_port = new System.Windows.Forms.Button();
            this.groupBox_messages = new System.Windows.Forms.GroupBox();
            this.button_clear_messages = new System.Windows.Forms.Button();
            this.textBox_messages = new System.Windows.Forms.TextBox();
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.label_status_data_base = new System.Windows.Forms.Label();
            this.button_open_data_base = new System.Windows.Forms.Button();
            this.groupBox_adc0 = new System.Windows.Forms.GroupBox();
            this.button_adc0_start_stop = new System.Windows.Forms.Button();
            this.button_adc0_settings = new System.Windows.Forms.Button();
            this.label_adc0_count = new System.Windows.Forms.Label();
            this.groupBox_adc1 = new System.Windows.Forms.GroupBox();
            this.button_adc1_start_stop = new System.Windows.Forms.Button();
            this.button_adc1_settings = new System.Windows.Forms.Button();
            this.label_adc1_count = new System.Windows.Forms.Label();
            this.groupBox_adc2 = new System.Windows.Forms.GroupBox();
            this.button_adc2_start_stop = new System.Windows.Forms.Button();
            this.button_adc2_settings = new System.Windows.Forms.Button();
            this.label_adc2_count = new System.Windows.Forms.Label();
            this.groupBox_adc3 = new System.Windows.Forms.GroupBox();
            this.button_adc3_start_stop = new System.Windows.Forms.Button();
            this.button_adc3_settings = new System.Windows.Forms.Button();
            this.label_adc3_count = new System.Windows.Forms.Label();
            this.groupBox_adc4 = new System.Windows.Forms.GroupBox();
            this.button_adc4_start_stop = new System.Windows.Forms.Button();
            this.button_adc4_settings = new System.Windows.Forms.Button();
            this.label_adc4_count = new System.Windows.Forms.Label();
            this.groupBox_adc5 = new System.Windows.Forms.GroupBox();
            this.button_adc5_start_stop = new System.Windows.Forms.Button();
            this.button_adc5_settings = new System.Windows.Forms.Button();
            this.label_adc5_count = new System.Windows.Forms.Label();
            this.groupBox_adc6 = new System.Windows.Forms.GroupBox();
            this.button_adc6_start_stop = new System.Windows.Forms.Button();
            this.button_adc6_settings = new System.Windows.Forms.Button();
            this.label_adc6_count = new System.Windows.Forms.Label();
            this.groupBox_adc7 = new System.Windows.Forms.GroupBox();
            this.button_adc7_start_stop = new System.Windows.Forms.Button();
            this.button_adc7_settings = new System.Windows.Forms.Button();
            this.label_adc7_count = new System.Windows.Forms.Label();
            this.button_app_exit = new System.Windows.Forms.Button();
            this.label_scaled_adc0 = new System.Windows.Forms.Label();
            this.label_scaled_adc1 = new System.Windows.Forms.Label();
            this.label_scaled_adc2 = new System.Windows.Forms.Label();
            this.label_scaled_adc3 = new System.Windows.Forms.Label();
            this.label_scaled_adc4 = new System.Windows.Forms.Label();
            this.label_scaled_adc5 = new System.Windows.Forms.Label();
            this.label_scaled_adc6 = new System.Windows.Forms.Label();
            this.label_scaled_adc7 = new System.Windows.Forms.Label();
            this.groupBox_messages.SuspendLayout();
            this.groupBox_adc0.SuspendLayout();
            this.groupBox_adc1.SuspendLayout();
            this.groupBox_adc2.SuspendLayout();
            this.groupBox_adc3.SuspendLayout();
            this.groupBox_adc4.SuspendLayout();
            this.groupBox_adc5.SuspendLayout();
            this.groupBox_adc6.SuspendLayout();
            this.groupBox_adc7.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_com_port
            // 
            this.label_com_port.AutoSize = true;
            this.label_com_port.Location = new System.Drawing.Point(9, 16);
            this.label_com_port.Name = "label_com_port";
            this.label_com_port.Size = new System.Drawing.Size(75, 17);
            this.label_com_port.TabIndex = 0;
            this.label_com_port.Text = "COMx Port";
            // 
            // comboBox_com_port
            // 
            this.comboBox_com_port.FormattingEnabled = true;
            this.comboBox_com_port.Location = new System.Drawing.Point(126, 9);
            this.comboBox_com_port.Name = "comboBox_com_port";
            this.comboBox_com_port.Size = new System.Drawing.Size(121, 24);
            this.comboBox_com_port.TabIndex = 1;
            this.comboBox_com_port.SelectedIndexChanged += new System.EventHandler(this.comboBox_com_port_SelectedIndexChanged);
            this.comboBox_com_port.DropDown += new System.EventHandler(this.comboBox_com_port_DropDown);
            // 
            // label_baud_rate
            // 
            this.label_baud_rate.AutoSize = true;
            this.label_baud_rate.Location = new System.Drawing.Point(9, 55);
            this.label_baud_rate.Name = "label_baud_rate";
            this.label_baud_rate.Size = new System.Drawing.Size(75, 17);
            this.label_baud_rate.TabIndex = 2;
            this.label_baud_rate.Text = "Baud Rate";
            // 
            // comboBox_baud_rate
            // 
            this.comboBox_baud_rate.FormattingEnabled = true;
            this.comboBox_baud_rate.Location = new System.Drawing.Point(126, 48);
            this.comboBox_baud_rate.Name = "comboBox_baud_rate";
            this.comboBox_baud_rate.Size = new System.Drawing.Size(121, 24);
            this.comboBox_baud_rate.TabIndex = 3;
            this.comboBox_baud_rate.SelectedIndexChanged += new System.EventHandler(this.comboBox_baud_rate_SelectedIndexChanged);
            this.comboBox_baud_rate.DropDown += new System.EventHandler(this.comboBox_baud_rate_DropDown);
            // 
            // label_status_com_port
            // 
            this.label_status_com_port.AutoSize = true;
            this.label_status_com_port.Location = new System.Drawing.Point(9, 96);
            this.label_status_com_port.Name = "label_status_com_port";
            this.label_status_com_port.Size = new System.Drawing.Size(97, 17);
            this.label_status_com_port.TabIndex = 4;
            this.label_status_com_port.Text = "Status: closed";
            // 
            // button_open_com_port
            // 
            this.button_open_com_port.Location = new System.Drawing.Point(126, 87);
            this.button_open_com_port.Name = "button_open_com_port";
            this.button_open_com_port.Size = new System.Drawing.Size(145, 35);
            this.button_open_com_port.TabIndex = 5;
            this.button_open_com_port.Text = "Open COMx Port";
            this.button_open_com_port.UseVisualStyleBackColor = true;
            this.button_open_com_port.Click += new System.EventHandler(this.button_open_com_port_Click);
            // 
            // groupBox_messages
            // 
            this.groupBox_messages.Controls.Add(this.button_clear_messages);
            this.groupBox_messages.Controls.Add(this.textBox_messages);
            this.groupBox_messages.Location = new System.Drawing.Point(278, 2);
            this.groupBox_messages.Name = "groupBox_messages";
            this.groupBox_messages.Size = new System.Drawing.Size(518, 235);
            this.groupBox_messages.TabIndex = 6;
            this.groupBox_messages.TabStop = false;
            this.groupBox_messages.Text = "Messages";
            // 
            // button_clear_messages
            // 
            this.button_clear_messages.Location = new System.Drawing.Point(186, 185);
            this.button_clear_messages.Name = "button_clear_messages";
            this.button_clear_messages.Size = new System.Drawing.Size(145, 35);
            this.button_clear_messages.TabIndex = 1;
            this.button_clear_messages.Text = "Clear Messages";
            this.button_clear_messages.UseVisualStyleBackColor = true;
            this.button_clear_messages.Click += new System.EventHandler(this.button_clear_messages_Click);
            // 
            // textBox_messages
            // 
            this.textBox_messages.Location = new System.Drawing.Point(18, 21);
            this.textBox_messages.Multiline = true;
            this.textBox_messages.Name = "textBox_messages";
            this.textBox_messages.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox_messages.Size = new System.Drawing.Size(485, 153);
            this.textBox_messages.TabIndex = 0;
            this.textBox_messages.WordWrap = false;
            // 
            // serialPort1
            // 
            this.serialPort1.BaudRate = 57600;
            this.serialPort1.ReadTimeout = 200;
            this.serialPort1.WriteTimeout = 200;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // label_status_data_base
            // 
            this.label_status_data_base.AutoSize = true;
            this.label_status_data_base.Location = new System.Drawing.Point(9, 146);
            this.label_status_data_base.Name = "label_status_data_base";
            this.label_status_data_base.Size = new System.Drawing.Size(97, 17);
            this.label_status_data_base.TabIndex = 7;
            this.label_status_data_base.Text = "Status: closed";
            // 
            // button_open_data_base
            // 
            this.button_open_data_base.Location = new System.Drawing.Point(126, 137);
            this.button_open_data_base.Name = "button_open_data_base";
            this.button_open_data_base.Size = new System.Drawing.Size(145, 35);
            this.button_open_data_base.TabIndex = 8;
            this.button_open_data_base.Text = "Open Data Base";
            this.button_open_data_base.UseVisualStyleBackColor = true;
            this.button_open_data_base.Click += new System.EventHandler(this.button_open_data_base_Click);
            // 
            // groupBox_adc0
            // 
            this.groupBox_adc0.Controls.Add(this.label_scaled_adc0);
            this.groupBox_adc0.Controls.Add(this.button_adc0_start_stop);
            this.groupBox_adc0.Controls.Add(this.button_adc0_settings);
            this.groupBox_adc0.Controls.Add(this.label_adc0_count);
            this.groupBox_adc0.Location = new System.Drawing.Point(12, 240);
            this.groupBox_adc0.Name = "groupBox_adc0";
            this.groupBox_adc0.Size = new System.Drawing.Size(94, 194);
            this.groupBox_adc0.TabIndex = 9;
            this.groupBox_adc0.TabStop = false;
            this.groupBox_adc0.Text = "ADC0";
            // 
            // button_adc0_start_stop
            // 
            this.button_adc0_start_stop.Enabled = false;
            this.button_adc0_start_stop.Location = new System.Drawing.Point(10, 149);
            this.button_adc0_start_stop.Name = "button_adc0_start_stop";
            this.button_adc0_start_stop.Size = new System.Drawing.Size(75, 35);
            this.button_adc0_start_stop.TabIndex = 2;
            this.button_adc0_start_stop.Text = "Start";
            this.button_adc0_start_stop.UseVisualStyleBackColor = true;
            this.button_adc0_start_stop.Click += new System.EventHandler(this.button_adc0_start_stop_Click);
            // 
            // button_adc0_settings
            // 
            this.button_adc0_settings.Location = new System.Drawing.Point(10, 105);
            this.button_adc0_settings.Name = "button_adc0_settings";
            this.button_adc0_settings.Size = new System.Drawing.Size(75, 35);
            this.button_adc0_settings.TabIndex = 1;
            this.button_adc0_settings.Text = "Settings";
            this.button_adc0_settings.UseVisualStyleBackColor = true;
            this.button_adc0_settings.Click += new System.EventHandler(this.button_adc0_settings_Click);
            // 
            // label_adc0_count
            // 
            this.label_adc0_count.AutoSize = true;
            this.label_adc0_count.Location = new System.Drawing.Point(10, 79);
            this.label_adc0_count.Name = "label_adc0_count";
            this.label_adc0_count.Size = new System.Drawing.Size(16, 17);
            this.label_adc0_count.TabIndex = 0;
            this.label_adc0_count.Text = "?";
            // 
            // groupBox_adc1
            // 
            this.groupBox_adc1.Controls.Add(this.label_scaled_adc1);
            this.groupBox_adc1.Controls.Add(this.button_adc1_start_stop);
            this.groupBox_adc1.Controls.Add(this.button_adc1_settings);
            this.groupBox_adc1.Controls.Add(this.label_adc1_count);
            this.groupBox_adc1.Location = new System.Drawing.Point(109, 240);
            this.groupBox_adc1.Name = "groupBox_adc1";
            this.groupBox_adc1.Size = new System.Drawing.Size(94, 194);
            this.groupBox_adc1.TabIndex = 10;
            this.groupBox_adc1.TabStop = false;
            this.groupBox_adc1.Text = "ADC1";
            // 
            // button_adc1_start_stop
            // 
            this.button_adc1_start_stop.Enabled = false;
            this.button_adc1_start_stop.Location = new System.Drawing.Point(9, 149);
            this.button_adc1_start_stop.Name = "button_adc1_start_stop";
            this.button_adc1_start_stop.Size = new System.Drawing.Size(75, 35);
            this.button_adc1_start_stop.TabIndex = 2;
            this.button_adc1_start_stop.Text = "Start";
            this.button_adc1_start_stop.UseVisualStyleBackColor = true;
            this.button_adc1_start_stop.Click += new System.EventHandler(this.button_adc1_start_stop_Click);
            // 
            // button_adc1_settings
            // 
            this.button_adc1_settings.Location = new System.Drawing.Point(9, 108);
            this.button_adc1_settings.Name = "button_adc1_settings";
            this.button_adc1_settings.Size = new System.Drawing.Size(75, 35);
            this.button_adc1_settings.TabIndex = 1;
            this.button_adc1_settings.Text = "Settings";
            this.button_adc1_settings.UseVisualStyleBackColor = true;
            this.button_adc1_settings.Click += new System.EventHandler(this.button_adc1_settings_Click);
            // 
            // label_adc1_count
            // 
            this.label_adc1_count.AutoSize = true;
            this.label_adc1_count.Location = new System.Drawing.Point(9, 82);
            this.label_adc1_count.Name = "label_adc1_count";
            this.label_adc1_count.Size = new System.Drawing.Size(16, 17);
            this.label_adc1_count.TabIndex = 0;
            this.label_adc1_count.Text = "?";
            // 
            // groupBox_adc2
            // 
            this.groupBox_adc2.Controls.Add(this.label_scaled_adc2);
            this.groupBox_adc2.Controls.Add(this.button_adc2_start_stop);
            this.groupBox_adc2.Controls.Add(this.button_adc2_settings);
            this.groupBox_adc2.Controls.Add(this.label_adc2_count);
            this.groupBox_adc2.Location = new System.Drawing.Point(207, 240);
            this.groupBox_adc2.Name = "groupBox_adc2";
            this.groupBox_adc2.Size = new System.Drawing.Size(94, 194);
            this.groupBox_adc2.TabIndex = 11;
            this.groupBox_adc2.TabStop = false;
            this.groupBox_adc2.Text = "ADC2";
            // 
            // button_adc2_start_stop
            // 
            this.button_adc2_start_stop.Enabled = false;
            this.button_adc2_start_stop.Location = new System.Drawing.Point(9, 149);
            this.button_adc2_start_stop.Name = "button_adc2_start_stop";
            this.button_adc2_start_stop.Size = new System.Drawing.Size(75, 35);
            this.button_adc2_start_stop.TabIndex = 2;
            this.button_adc2_start_stop.Text = "Start";
            this.button_adc2_start_stop.UseVisualStyleBackColor = true;
            this.button_adc2_start_stop.Click += new System.EventHandler(this.button_adc2_start_stop_Click);
            // 
            // button_adc2_settings
            // 
            this.button_adc2_settings.Location = new System.Drawing.Point(9, 108);
            this.button_adc2_settings.Name = "button_adc2_settings";
            this.button_adc2_settings.Size = new System.Drawing.Size(75, 35);
            this.button_adc2_settings.TabIndex = 1;
            this.button_adc2_settings.Text = "Settings";
            this.button_adc2_settings.UseVisualStyleBackColor = true;
            this.button_adc2_settings.Click += new System.EventHandler(this.button_adc2_settings_Click);
            // 
            // label_adc2_count
            // 
            this.label_adc2_count.AutoSize = true;
            this.label_adc2_count.Location = new System.Drawing.Point(9, 82);
            this.label_adc2_count.Name = "label_adc2_count";
            this.label_adc2_count.Size = new System.Drawing.Size(16, 17);
            this.label_adc2_count.TabIndex = 0;
            this.label_adc2_count.Text = "?";
            // 
            // groupBox_adc3
            // 
            this.groupBox_adc3.Controls.Add(this.label_scaled_adc3);
            this.groupBox_adc3.Controls.Add(this.button_adc3_start_stop);
            this.groupBox_adc3.Controls.Add(this.button_adc3_settings);
            this.groupBox_adc3.Controls.Add(this.label_adc3_count);
            this.groupBox_adc3.Location = new System.Drawing.Point(305, 240);
            this.groupBox_adc3.Name = "groupBox_adc3";
            this.groupBox_adc3.Size = new System.Drawing.Size(94, 194);
            this.groupBox_adc3.TabIndex = 12;
            this.groupBox_adc3.TabStop = false;
            this.groupBox_adc3.Text = "ADC3";
            // 
            // button_adc3_start_stop
            // 
            this.button_adc3_start_stop.Enabled = false;
            this.button_adc3_start_stop.Location = new System.Drawing.Point(9, 149);
            this.button_adc3_start_stop.Name = "button_adc3_start_stop";
            this.button_adc3_start_stop.Size = new System.Drawing.Size(75, 35);
            this.button_adc3_start_stop.TabIndex = 2;
            this.button_adc3_start_stop.Text = "Start";
            this.button_adc3_start_stop.UseVisualStyleBackColor = true;
            this.button_adc3_start_stop.Click += new System.EventHandler(this.button_adc3_start_stop_Click);
            // 
            // button_adc3_settings
            // 
            this.button_adc3_settings.Location = new System.Drawing.Point(9, 108);
            this.button_adc3_settings.Name = "button_adc3_settings";
            this.button_adc3_settings.Size = new System.Drawing.Size(75, 35);
            this.button_adc3_settings.TabIndex = 1;
            this.button_adc3_settings.Text = "Settings";
            this.button_adc3_settings.UseVisualStyleBackColor = true;
            this.button_adc3_settings.Click += new System.EventHandler(this.button_adc3_settings_Click);
            // 
            // label_adc3_count
            // 
            this.label_adc3_count.AutoSize = true;
            this.label_adc3_count.Location = new System.Drawing.Point(9, 82);
            this.label_adc3_count.Name = "label_adc3_count";
            this.label_adc3_count.Size = new System.Drawing.Size(16, 17);
            this.label_adc3_count.TabIndex = 0;
            this.label_adc3_count.Text = "?";
            // 
            // groupBox_adc4
            // 
            this.groupBox_adc4.Controls.Add(this.label_scaled_adc4);
            this.groupBox_adc4.Controls.Add(this.button_adc4_start_stop);
            this.groupBox_adc4.Controls.Add(this.button_adc4_settings);
            this.groupBox_adc4.Controls.Add(this.label_adc4_count);
            this.groupBox_adc4.Location = new System.Drawing.Point(403, 240);
            this.groupBox_adc4.Name = "groupBox_adc4";
            this.groupBox_adc4.Size = new System.Drawing.Size(94, 194);
            this.groupBox_adc4.TabIndex = 13;
            this.groupBox_adc4.TabStop = false;
            this.groupBox_adc4.Text = "ADC4";
            // 
            // button_adc4_start_stop
            // 
            this.button_adc4_start_stop.Enabled = false;
            this.button_adc4_start_stop.Location = new System.Drawing.Point(9, 149);
            this.button_adc4_start_stop.Name = "button_adc4_start_stop";
            this.button_adc4_start_stop.Size = new System.Drawing.Size(75, 35);
            this.button_adc4_start_stop.TabIndex = 2;
            this.button_adc4_start_stop.Text = "Start";
            this.button_adc4_start_stop.UseVisualStyleBackColor = true;
            this.button_adc4_start_stop.Click += new System.EventHandler(this.button_adc4_start_stop_Click);
            // 
            // button_adc4_settings
            // 
            this.button_adc4_settings.Location = new System.Drawing.Point(9, 108);
            this.button_adc4_settings.Name = "button_adc4_settings";
            this.button_adc4_settings.Size = new System.Drawing.Size(75, 35);
            this.button_adc4_settings.TabIndex = 1;
            this.button_adc4_settings.Text = "Settings";
            this.button_adc4_settings.UseVisualStyleBackColor = true;
            this.button_adc4_settings.Click += new System.EventHandler(this.button_adc4_settings_Click);
            // 
            // label_adc4_count
            // 
            this.label_adc4_count.AutoSize = true;
            this.label_adc4_count.Location = new System.Drawing.Point(9, 82);
            this.label_adc4_count.Name = "label_adc4_count";
            this.label_adc4_count.Size = new System.Drawing.Size(16, 17);
            this.label_adc4_count.TabIndex = 0;
            this.label_adc4_count.Text = "?";
            // 
            // groupBox_adc5
            // 
            this.groupBox_adc5.Controls.Add(this.label_scaled_adc5);
            this.groupBox_adc5.Controls.Add(this.button_adc5_start_stop);
            this.groupBox_adc5.Controls.Add(this.button_adc5_settings);
            this.groupBox_adc5.Controls.Add(this.label_adc5_count);
            this.groupBox_adc5.Location = new System.Drawing.Point(501, 240);
            this.groupBox_adc5.Name = "groupBox_adc5";
            this.groupBox_adc5.Size = new System.Drawing.Size(94, 194);
            this.groupBox_adc5.TabIndex = 14;
            this.groupBox_adc5.TabStop = false;
            this.groupBox_adc5.Text = "ADC5";
            // 
            // button_adc5_start_stop
            // 
            this.button_adc5_start_stop.Enabled = false;
            this.button_adc5_start_stop.Location = new System.Drawing.Point(9, 149);
            this.button_adc5_start_stop.Name = "button_adc5_start_stop";
            this.button_adc5_start_stop.Size = new System.Drawing.Size(75, 35);
            this.button_adc5_start_stop.TabIndex = 2;
            this.button_adc5_start_stop.Text = "Start";
            this.button_adc5_start_stop.UseVisualStyleBackColor = true;
            this.button_adc5_start_stop.Click += new System.EventHandler(this.button_adc5_start_stop_Click);
            // 
            // button_adc5_settings
            // 
            this.button_adc5_settings.Location = new System.Drawing.Point(9, 108);
            this.button_adc5_settings.Name = "button_adc5_settings";
            this.button_adc5_settings.Size = new System.Drawing.Size(75, 35);
            this.button_adc5_settings.TabIndex = 1;
            this.button_adc5_settings.Text = "Settings";
            this.button_adc5_settings.UseVisualStyleBackColor = true;
            this.button_adc5_settings.Click += new System.EventHandler(this.button_adc5_settings_Click);
            // 
            // label_adc5_count
            // 
            this.label_adc5_count.AutoSize = true;
            this.label_adc5_count.Location = new System.Drawing.Point(9, 82);
            this.label_adc5_count.Name = "label_adc5_count";
            this.label_adc5_count.Size = new System.Drawing.Size(16, 17);
            this.label_adc5_count.TabIndex = 0;
            this.label_adc5_count.Text = "?";
            // 
            // groupBox_adc6
            // 
            this.groupBox_adc6.Controls.Add(this.label_scaled_adc6);
            this.groupBox_adc6.Controls.Add(this.button_adc6_start_stop);
            this.groupBox_adc6.Controls.Add(this.button_adc6_settings);
            this.groupBox_adc6.Controls.Add(this.label_adc6_count);
            this.groupBox_adc6.Location = new System.Drawing.Point(599, 240);
            this.groupBox_adc6.Name = "groupBox_adc6";
            this.groupBox_adc6.Size = new System.Drawing.Size(94, 194);
            this.groupBox_adc6.TabIndex = 15;
            this.groupBox_adc6.TabStop = false;
            this.groupBox_adc6.Text = "ADC6";
            // 
            // button_adc6_start_stop
            // 
            this.button_adc6_start_stop.Enabled = false;
            this.button_adc6_start_stop.Location = new System.Drawing.Point(10, 149);
            this.button_adc6_start_stop.Name = "button_adc6_start_stop";
            this.button_adc6_start_stop.Size = new System.Drawing.Size(75, 35);
            this.button_adc6_start_stop.TabIndex = 2;
            this.button_adc6_start_stop.Text = "Start";
            this.button_adc6_start_stop.UseVisualStyleBackColor = true;
            this.button_adc6_start_stop.Click += new System.EventHandler(this.button_adc6_start_stop_Click);
            // 
            // button_adc6_settings
            // 
            this.button_adc6_settings.Location = new System.Drawing.Point(10, 108);
            this.button_adc6_settings.Name = "button_adc6_settings";
            this.button_adc6_settings.Size = new System.Drawing.Size(75, 35);
            this.button_adc6_settings.TabIndex = 1;
            this.button_adc6_settings.Text = "Settings";
            this.button_adc6_settings.UseVisualStyleBackColor = true;
            this.button_adc6_settings.Click += new System.EventHandler(this.button_adc6_settings_Click);
            // 
            // label_adc6_count
            // 
            this.label_adc6_count.AutoSize = true;
            this.label_adc6_count.Location = new System.Drawing.Point(10, 82);
            this.label_adc6_count.Name = "label_adc6_count";
            this.label_adc6_count.Size = new System.Drawing.Size(16, 17);
            this.label_adc6_count.TabIndex = 0;
            this.label_adc6_count.Text = "?";
            // 
            // groupBox_adc7
            // 
            this.groupBox_adc7.Controls.Add(this.label_scaled_adc7);
            this.groupBox_adc7.Controls.Add(this.button_adc7_start_stop);
            this.groupBox_adc7.Controls.Add(this.button_adc7_settings);
            this.groupBox_adc7.Controls.Add(this.label_adc7_count);
            this.groupBox_adc7.Location = new System.Drawing.Point(697, 240);
            this.groupBox_adc7.Name = "groupBox_adc7";
            this.groupBox_adc7.Size = new System.Drawing.Size(94, 194);
            this.groupBox_adc7.TabIndex = 16;
            this.groupBox_adc7.TabStop = false;
            this.groupBox_adc7.Text = "ADC7";
            // 
            // button_adc7_start_stop
            // 
            this.button_adc7_start_stop.Enabled = false;
            this.button_adc7_start_stop.Location = new System.Drawing.Point(9, 149);
            this.button_adc7_start_stop.Name = "button_adc7_start_stop";
            this.button_adc7_start_stop.Size = new System.Drawing.Size(75, 35);
            this.button_adc7_start_stop.TabIndex = 2;
            this.button_adc7_start_stop.Text = "Start";
            this.button_adc7_start_stop.UseVisualStyleBackColor = true;
            this.button_adc7_start_stop.Click += new System.EventHandler(this.button_adc7_start_stop_Click);
            // 
            // button_adc7_settings
            // 
            this.button_adc7_settings.Location = new System.Drawing.Point(9, 108);
            this.button_adc7_settings.Name = "button_adc7_settings";
            this.button_adc7_settings.Size = new System.Drawing.Size(75, 35);
            this.button_adc7_settings.TabIndex = 1;
            this.button_adc7_settings.Text = "Settings";
            this.button_adc7_settings.UseVisualStyleBackColor = true;
            this.button_adc7_settings.Click += new System.EventHandler(this.button_adc7_settings_Click);
            // 
            // label_adc7_count
            // 
            this.label_adc7_count.AutoSize = true;
            this.label_adc7_count.Location = new System.Drawing.Point(9, 82);
            this.label_adc7_count.Name = "label_adc7_count";
            this.label_adc7_count.Size = new System.Drawing.Size(16, 17);
            this.label_adc7_count.TabIndex = 0;
            this.label_adc7_count.Text = "?";
            // 
            // button_app_exit
            // 
            this.button_app_exit.Location = new System.Drawing.Point(126, 187);
            this.button_app_exit.Name = "button_app_exit";
            this.button_app_exit.Size = new System.Drawing.Size(145, 35);
            this.button_app_exit.TabIndex = 17;
            this.button_app_exit.Text = "Exit";
            this.button_app_exit.UseVisualStyleBackColor = true;
            this.button_app_exit.Click += new System.EventHandler(this.button_app_exit_Click);
            // 
            // label_scaled_adc0
            // 
            this.label_scaled_adc0.AutoSize = true;
            this.label_scaled_adc0.Location = new System.Drawing.Point(10, 53);
            this.label_scaled_adc0.Name = "label_scaled_adc0";
            this.label_scaled_adc0.Size = new System.Drawing.Size(16, 17);
            this.label_scaled_adc0.TabIndex = 3;
            this.label_scaled_adc0.Text = "?";
            // 
            // label_scaled_adc1
            // 
            this.label_scaled_adc1.AutoSize = true;
            this.label_scaled_adc1.Location = new System.Drawing.Point(9, 53);
            this.label_scaled_adc1.Name = "label_scaled_adc1";
            this.label_scaled_adc1.Size = new System.Drawing.Size(16, 17);
            this.label_scaled_adc1.TabIndex = 3;
            this.label_scaled_adc1.Text = "?";
            // 
            // label_scaled_adc2
            // 
            this.label_scaled_adc2.AutoSize = true;
            this.label_scaled_adc2.Location = new System.Drawing.Point(9, 53);
            this.label_scaled_adc2.Name = "label_scaled_adc2";
            this.label_scaled_adc2.Size = new System.Drawing.Size(16, 17);
            this.label_scaled_adc2.TabIndex = 3;
            this.label_scaled_adc2.Text = "?";
            // 
            // label_scaled_adc3
            // 
            this.label_scaled_adc3.AutoSize = true;
            this.label_scaled_adc3.Location = new System.Drawing.Point(9, 53);
            this.label_scaled_adc3.Name = "label_scaled_adc3";
            this.label_scaled_adc3.Size = new System.Drawing.Size(16, 17);
            this.label_scaled_adc3.TabIndex = 3;
            this.label_scaled_adc3.Text = "?";
            // 
            // label_scaled_adc4
            // 
            this.label_scaled_adc4.AutoSize = true;
            this.label_scaled_adc4.Location = new System.Drawing.Point(9, 53);
            this.label_scaled_adc4.Name = "label_scaled_adc4";
            this.label_scaled_adc4.Size = new System.Drawing.Size(16, 17);
            this.label_scaled_adc4.TabIndex = 3;
            this.label_scaled_adc4.Text = "?";
            // 
            // label_scaled_adc5
            // 
            this.label_scaled_adc5.AutoSize = true;
            this.label_scaled_adc5.Location = new System.Drawing.Point(9, 53);
            this.label_scaled_adc5.Name = "label_scaled_adc5";
            this.label_scaled_adc5.Size = new System.Drawing.Size(16, 17);
            this.label_scaled_adc5.TabIndex = 3;
            this.label_scaled_adc5.Text = "?";
            // 
            // label_scaled_adc6
            // 
            this.label_scaled_adc6.AutoSize = true;
            this.label_scaled_adc6.Location = new System.Drawing.Point(10, 53);
            this.label_scaled_adc6.Name = "label_scaled_adc6";
            this.label_scaled_adc6.Size = new System.Drawing.Size(16, 17);
            this.label_scaled_adc6.TabIndex = 3;
            this.label_scaled_adc6.Text = "?";
            // 
            // label_scaled_adc7
            // 
            this.label_scaled_adc7.AutoSize = true;
            this.label_scaled_adc7.Location = new System.Drawing.Point(9, 53);
            this.label_scaled_adc7.Name = "label_scaled_adc7";
            this.label_scaled_adc7.Size = new System.Drawing.Size(16, 17);
            this.label_scaled_adc7.TabIndex = 3;
            this.label_scaled_adc7.Text = "?";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(810, 444);
            this.Controls.Add(this.button_app_exit);
            this.Controls.Add(this.groupBox_adc7);
            this.Controls.Add(this.groupBox_adc6);
            this.Controls.Add(this.groupBox_adc5);
            this.Controls.Add(this.groupBox_adc4);
            this.Controls.Add(this.groupBox_adc3);
            this.Controls.Add(this.groupBox_adc2);
            this.Controls.Add(this.groupBox_adc1);
            this.Controls.Add(this.groupBox_adc0);
            this.Controls.Add(this.button_open_data_base);
            this.Controls.Add(this.label_status_data_base);
            this.Controls.Add(this.groupBox_messages);
            this.Controls.Add(this.button_open_com_port);
            this.Controls.Add(this.label_status_com_port);
            this.Controls.Add(this.comboBox_baud_rate);
            this.Controls.Add(this.label_baud_rate);
            this.Controls.Add(this.comboBox_com_port);
            this.Controls.Add(this.label_com_port);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Form1";
            this.Text = "Store Analog Values V-0.02";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.groupBox_messages.ResumeLayout(false);
            this.groupBox_messages.PerformLayout();
            this.groupBox_adc0.ResumeLayout(false);
            this.groupBox_adc0.PerformLayout();
            this.groupBox_adc1.ResumeLayout(false);
            this.groupBox_adc1.PerformLayout();
            this.groupBox_adc2.ResumeLayout(false);
            this.groupBox_adc2.PerformLayout();
            this.groupBox_adc3.ResumeLayout(false);
            this.groupBox_adc3.PerformLayout();
            this.groupBox_adc4.ResumeLayout(false);
            this.groupBox_adc4.PerformLayout();
            this.groupBox_adc5.ResumeLayout(false);
            this.groupBox_adc5.PerformLayout();
            this.groupBox_adc6.ResumeLayout(false);
            this.groupBox_adc6.PerformLayout();
            this.groupBox_adc7.ResumeLayout(false);
            this.groupBox_adc7.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Polls on each one-second tick. It returns early unless both the port and the database
        /// are open. For a channel with Interval 3, sampling happens on ticks 3, 6, 9 and so on;
        /// Interval must be non-zero, since the modulo runs outside the try.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            int ui_byte_high;
            int ui_byte_low;
            string error_message = null;

            mui_tick_count++;

            if (!serialPort1.IsOpen) return;

            if (!CSqlDataBase.IsOpen) return;

            // Clears stale bytes so each two-byte reply is paired with the command just sent, not
            // with a late answer from an earlier request.
            serialPort1.DiscardInBuffer();
            serialPort1.DiscardOutBuffer();

            for (int i = 0; i < 8; i++)
            {
                if (mao_adc_params[i].Status)
                {
                    if ((0 == (mui_tick_count % mao_adc_params[i].Interval)))
                    {
                        try
                        {
                            // Sends one byte starting at offset i, that is mauc_cmd[i]. The reply
                            // is read low byte first. Example: low 255, high 3 gives (3 << 8) |
                            // 255 = 1023.
                            serialPort1.Write(mauc_cmd, i, 1);
                            ui_byte_low = serialPort1.ReadByte();
                            ui_byte_high = serialPort1.ReadByte();
                            // Both bytes are 0 to 255, so the combined value always fits ushort
                            // range 0 to 65535.
                            mao_adc_params[i].Value = Convert.ToUInt16((ui_byte_high << 8) | ui_byte_low);
                        }
                        catch (System.IO.IOException ex_io)
                        {
                            // Any failure ends the whole tick, so channels after the failing one
                            // are not polled until the next tick.
                            textBox_messages.AppendText(ex_io.Message + "\n");
                            return;
                        }
                        catch (System.TimeoutException ex_timeout)
                        {
                            textBox_messages.AppendText(ex_timeout.Message + "\n");
                            return;
                        }
                        catch (System.Exception ex)
                        {
                            textBox_messages.AppendText(ex.Message + "\n");
                            return;
                        }

                        // Only values 0 to 1023 are stored. A reply such as high 4, low 0 gives
                        // 1024 and is dropped without a message or a count change.
                        if (1024 > mao_adc_params[i].Value)
                        {
                            // Writes the channel number, name, raw value and scaled value as
                            // strings. Labels and the in-memory count change only when InsertRow
                            // returns "OK", so the count tracks rows actually written.
                            error_message = CSqlDataBase.InsertRow(i.ToString(), mao_adc_params[i].Name, mao_adc_params[i].Value.ToString(), mao_adc_params[i].Scaled.ToString());

                            if ("OK" == error_message)
                            {
                                SetLabelScaled(i);
                                mao_adc_params[i].Count++;
                                SetLabelCount(i);
                            }
                            else
                            {
                                textBox_messages.AppendText(error_message + "\n");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows at most 10 characters of the channel name as the group caption. For example,
        /// "Temperature1" (12 chars) becomes "Temperatur".
        /// </summary>
        private void SetGroupBoxText(int i_channel)
        {
            string s_name = null;

            if (10 < mao_adc_params[i_channel].Name.Length)
            {
                s_name = mao_adc_params[i_channel].Name.Substring(0, 10);
            }
            else
            {
                s_name = mao_adc_params[i_channel].Name;
            }

            switch (i_channel)
            {
                case 0:
                    groupBox_adc0.Text = s_name;
                    break;
                case 1:
                    groupBox_adc1.Text = s_name;
                    break;
                case 2:
                    groupBox_adc2.Text = s_name;
                    break;
                case 3:
                    groupBox_adc3.Text = s_name;
                    break;
                case 4:
                    groupBox_adc4.Text = s_name;
                    break;
                case 5:
                    groupBox_adc5.Text = s_name;
                    break;
                case 6:
                    groupBox_adc6.Text = s_name;
                    break;
                case 7:
                    groupBox_adc7.Text = s_name;
                    break;
            }
        }

        /// <summary>
        /// Copies the channel's Scaled value into its label. Channels outside 0 to 7 match no case
        /// and change nothing.
        /// </summary>
        private void SetLabelScaled(int i_channel)
        {
            switch (i_channel)
            {
                case 0:
                    label_scaled_adc0.Text = mao_adc_params[0].Scaled.ToString();
                    break;
                case 1:
                    label_scaled_adc1.Text = mao_adc_params[1].Scaled.ToString();
                    break;
                case 2:
                    label_scaled_adc2.Text = mao_adc_params[2].Scaled.ToString();
                    break;
                case 3:
                    label_scaled_adc3.Text = mao_adc_params[3].Scaled.ToString();
                    break;
                case 4:
                    label_scaled_adc4.Text = mao_adc_params[4].Scaled.ToString();
                    break;
                case 5:
                    label_scaled_adc5.Text = mao_adc_params[5].Scaled.ToString();
                    break;
                case 6:
                    label_scaled_adc6.Text = mao_adc_params[6].Scaled.ToString();
                    break;
                case 7:
                    label_scaled_adc7.Text = mao_adc_params[7].Scaled.ToString();
                    break;
            }
        }

        /// <summary>
        /// Shows the channel's stored-row count. The count comes from the database on open or after
        /// settings, and is then incremented per inserted row.
        /// </summary>
        private void SetLabelCount(int i_channel)
        {
            switch (i_channel)
            {
                case 0:
                    label_adc0_count.Text = mao_adc_params[0].Count.ToString();
                    break;
                case 1:
                    label_adc1_count.Text = mao_adc_params[1].Count.ToString();
                    break;
                case 2:
                    label_adc2_count.Text = mao_adc_params[2].Count.ToString();
                    break;
                case 3:
                    label_adc3_count.Text = mao_adc_params[3].Count.ToString();
                    break;
                case 4:
                    label_adc4_count.Text = mao_adc_params[4].Count.ToString();
                    break;
                case 5:
                    label_adc5_count.Text = mao_adc_params[5].Count.ToString();
                    break;
                case 6:
                    label_adc6_count.Text = mao_adc_params[6].Count.ToString();
                    break;
                case 7:
                    label_adc7_count.Text = mao_adc_params[7].Count.ToString();
                    break;
            }
        }

        /// <summary>
        /// Replaces the single seeded entry with the fixed list of rates each time the list opens.
        /// The list is bound as DataSource, so SelectedItem is an int.
        /// </summary>
        private void comboBox_baud_rate_DropDown(object sender, EventArgs e)
        {
            int[] auiValue = new int[] { 300, 600, 1200, 2400, 9600, 14400, 19200, 38400, 57600, 115200, 128000 };
            comboBox_baud_rate.DataSource = auiValue;
        }

        /// <summary>
        /// Writes the chosen rate back into the XML settings; the open port keeps its old rate
        /// until it is reopened.
        /// </summary>
        private void comboBox_baud_rate_SelectedIndexChanged(object sender, EventArgs e)
        {
            mo_xml_params.BaudRate = Convert.ToInt32(comboBox_baud_rate.SelectedItem.ToString());
        }

        /// <summary>
        /// Lists the ports present at the moment the drop-down opens.
        /// </summary>
        private void comboBox_com_port_DropDown(object sender, EventArgs e)
        {
            comboBox_com_port.DataSource = SerialPort.GetPortNames();
        }

        /// <summary>
        /// The null check covers rebinding with no selection, for example when no ports are found.
        /// </summary>
        private void comboBox_com_port_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox_com_port.SelectedItem != null)
            {
                mo_xml_params.PortName = comboBox_com_port.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// One-byte buffer reused for the connect handshake byte.
        /// </summary>
        byte[] mby_port_cmd = new byte[1];

        /// <summary>
        /// Reopens the port with the current selections. Any open port is closed first and the
        /// label reset, so a failed open leaves the status closed. The new name and rate are taken
        /// from SelectedItem of both combo boxes.
        /// </summary>
        private void button_open_com_port_Click(object sender, EventArgs e)
        {
            try
            {
                if (serialPort1.IsOpen)
                {
                    serialPort1.Close();
                }
                label_status_com_port.Text = ms_status_closed;
            }
            catch (System.IO.IOException ex_io_port_close)
            {
                textBox_messages.AppendText(ex_io_port_close.Message + "\n");
            }
            catch (System.ObjectDisposedException ex_io_disposed)
            {
                textBox_messages.AppendText(ex_io_disposed.Message + "\n");
            }

            serialPort1.PortName = comboBox_com_port.SelectedItem.ToString();
            serialPort1.BaudRate = Convert.ToInt32(comboBox_baud_rate.SelectedItem.ToString());

            try
            {
                serialPort1.Open();
            }
            catch (System.IO.IOException ex_io)
            {
                textBox_messages.AppendText("Error open COMx-Port " + ex_io.Message + "\n");
                label_status_com_port.Text = ms_status_closed;
            }
            catch (System.UnauthorizedAccessException ex_io_not_alowed)
            {
                textBox_messages.AppendText("Error open COMx-Port " + ex_io_not_alowed.Message + "\n");
                label_status_com_port.Text = ms_status_closed;
            }
            // The port counts as connected only if the device answers byte 1 with byte 2 within
            // the 200 ms read timeout. A wrong reply or a timeout closes the port again.
            if (serialPort1.IsOpen)
            {
                mby_port_cmd[0] = 1; // programm is connected
                serialPort1.DiscardInBuffer();
                serialPort1.DiscardOutBuffer();
                serialPort1.Write(mby_port_cmd, 0, 1);
                try
                {
                    if (2 == serialPort1.ReadByte())
                    {
                        label_status_com_port.Text = ms_status_open;
                    }
                    else
                    {
                        serialPort1.Close();
                        label_status_com_port.Text = ms_status_closed;
                        textBox_messages.AppendText("No connection to the installation\n");
                    }
                }
                catch (System.TimeoutException ex_timeout)
                {
                    serialPort1.Close();
                    label_status_com_port.Text = ms_status_closed;
                    textBox_messages.AppendText(ex_timeout.Message + "\n");
                }
            }
            // Called on every path, so the buttons and timer follow the final port state.
            CheckIsReady();
        }

        /// <summary>
        /// Closes any open database first, then picks a file. With auto-start it uses the saved XML
        /// path and quietly does nothing if that file is missing. Otherwise it shows a dialog that
        /// starts in the saved file's folder, or in the current directory.
        /// </summary>
        private void button_open_data_base_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1;
            string s_error_message = null;
            string s_file_name = null;

            if (CSqlDataBase.IsOpen)
            {
                s_error_message = CSqlDataBase.Close();
                if ("OK" != s_error_message)
                {
                    textBox_messages.AppendText(s_error_message + "\n");
                }
                else
                {
                    label_status_data_base.Text = ms_status_closed;
                }
            }

            if (mbo_auto_start)
            {
                mbo_auto_start = false;
                if (System.IO.File.Exists(mo_xml_params.DataBase))
                {
                    // load data base from file xml if file was found in path form xml file
                    s_file_name = mo_xml_params.DataBase;
                }
                else
                {
                    return;
                }
            }
            else
            {
                openFileDialog1 = new OpenFileDialog();
                openFileDialog1.DefaultExt = "mdf";
                openFileDialog1.Filter = "SQL Data Base files (*.mdf)|*.mdf|All files (*.*)|*.*";

                if (System.IO.File.Exists(mo_xml_params.DataBase))
                {
                    openFileDialog1.InitialDirectory = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(mo_xml_params.DataBase));
                }
                else
                {
                    openFileDialog1.InitialDirectory = Environment.CurrentDirectory;
                }

                if (DialogResult.OK == openFileDialog1.ShowDialog())
                {
                    s_file_name = openFileDialog1.FileName;
                }
                else
                {
                    return;
                }
            }

            // On success the path is saved to the XML settings and each channel's count is
            // reloaded from the rows already in the file.
            s_error_message = CSqlDataBase.Open(s_file_name);
            if ("OK" == s_error_message)
            {
                label_status_data_base.Text = ms_status_open;
                mo_xml_params.DataBase = s_file_name;
                for (int i = 0; i < 8; i++)
                {
                    mao_adc_params[i].Count = (uint)CSqlDataBase.GetRowsCount(i);
                    SetLabelCount(i);
                }
            }
            else
            {
                textBox_messages.AppendText(s_error_message + "\n");
            }
            CheckIsReady();
        }

        /// <summary>
        /// The single gate for acquisition: both the database and the port must be open for the
        /// Start/Stop buttons to be enabled and the timer to run. Either one closed disables
        /// everything and stops polling.
        /// </summary>
        private void CheckIsReady()
        {
            if (CSqlDataBase.IsOpen && serialPort1.IsOpen)
            {
                button_adc0_start_stop.Enabled = true;
                button_adc1_start_stop.Enabled = true;
                button_adc2_start_stop.Enabled = true;
                button_adc3_start_stop.Enabled = true;
                button_adc4_start_stop.Enabled = true;
                button_adc5_start_stop.Enabled = true;
                button_adc6_start_stop.Enabled = true;
                button_adc7_start_stop.Enabled = true;
                timer1.Start();
            }
            else
            {
                button_adc0_start_stop.Enabled = false;
                button_adc1_start_stop.Enabled = false;
                button_adc2_start_stop.Enabled = false;
                button_adc3_start_stop.Enabled = false;
                button_adc4_start_stop.Enabled = false;
                button_adc5_start_stop.Enabled = false;
                button_adc6_start_stop.Enabled = false;
                button_adc7_start_stop.Enabled = false;
                timer1.Stop();
            }
        }

        private void button_clear_messages_Click(object sender, EventArgs e)
        {
            textBox_messages.Clear();
        }

        /// <summary>
        /// The dialog receives the current parameters. On OK the array entry is replaced by the
        /// dialog's object, the count is re-read from the database, and the caption is refreshed in
        /// case the name changed.
        /// </summary>
        private void ADCSettings(ushort ui_channel)
        {
            SetADCParams dlb_settings = new SetADCParams(mao_adc_params[ui_channel]);
            dlb_settings.Text = "Set Parametres AD-Channel: " + ui_channel.ToString();
            if (System.Windows.Forms.DialogResult.OK == dlb_settings.ShowDialog())
            {
                mao_adc_params[ui_channel] = dlb_settings.mo_params;
                mao_adc_params[ui_channel].Count = (uint)CSqlDataBase.GetRowsCount(ui_channel);
                SetGroupBoxText(ui_channel);
                SetLabelCount(ui_channel);
            }
        }

        private void button_adc0_settings_Click(object sender, EventArgs e)
        {
            ADCSettings(0);
        }

        private void button_adc1_settings_Click(object sender, EventArgs e)
        {
            ADCSettings(1);
        }

        private void button_adc2_settings_Click(object sender, EventArgs e)
        {
            ADCSettings(2);
        }

        private void button_adc3_settings_Click(object sender, EventArgs e)
        {
            ADCSettings(3);
        }

        private void button_adc4_settings_Click(object sender, EventArgs e)
        {
            ADCSettings(4);
        }

        private void button_adc5_settings_Click(object sender, EventArgs e)
        {
            ADCSettings(5);
        }

        private void button_adc6_settings_Click(object sender, EventArgs e)
        {
            ADCSettings(6);
        }

        private void button_adc7_settings_Click(object sender, EventArgs e)
        {
            ADCSettings(7);
        }

        /// <summary>
        /// Flips the channel's Status, which the next timer tick reads, and sets the caption to the
        /// action now available. The sender must be the channel's Button.
        /// </summary>
        private void StartStop(object sender, int i_channel)
        {
            if (mao_adc_params[i_channel].Status)
            {
                mao_adc_params[i_channel].Status = false;
                (sender as Button).Text = "Start";
            }
            else
            {
                mao_adc_params[i_channel].Status = true;
                (sender as Button).Text = "Stop";
            }
        }

        private void button_adc0_start_stop_Click(object sender, EventArgs e)
        {
            StartStop(sender, 0);
        }

        private void button_adc1_start_stop_Click(object sender, EventArgs e)
        {
            StartStop(sender, 1);
        }

        private void button_adc2_start_stop_Click(object sender, EventArgs e)
        {
            StartStop(sender, 2);
        }

        private void button_adc3_start_stop_Click(object sender, EventArgs e)
        {
            StartStop(sender, 3);
        }

        private void button_adc4_start_stop_Click(object sender, EventArgs e)
        {
            StartStop(sender, 4);
        }

        private void button_adc5_start_stop_Click(object sender, EventArgs e)
        {
            StartStop(sender, 5);
        }

        private void button_adc6_start_stop_Click(object sender, EventArgs e)
        {
            StartStop(sender, 6);
        }

        private void button_adc7_start_stop_Click(object sender, EventArgs e)
        {
            StartStop(sender, 7);
        }

        /// <summary>
        /// Persists all channel parameters, including Status, on every close path. Port and
        /// database cleanup happens later in Dispose.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            mo_xml_params.SaveProperties(mao_adc_params);
        }

        /// <summary>
        /// Goes through Close so FormClosing runs and settings are saved.
        /// </summary>
        private void button_app_exit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
