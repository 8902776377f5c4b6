/*
 * Modal dialog that edits a CADCParams object in place. The constructor copies the object's Name,
 * Max, Min and Interval into text boxes. Each box's TextChanged handler writes the parsed text
 * straight back to that same object, so edits take effect while typing, and OK or Cancel only set
 * the dialog result. Empty or unparsable entries fall back to defaults of Max 5, Min 0 and
 * Interval 1.
 */
using System;
using System.Windows.Forms;


namespace StoreAnalogValues002 {
  public class SetADCParams : System.Windows.Forms.Form {
    private System.Windows.Forms.Button button_ok_adc_settings;
    private System.Windows.Forms.Button button_cancel_adc_settings;
    private System.Windows.Forms.Label label_value_name;
    public System.Windows.Forms.TextBox textBox_value_name;
    private System.Windows.Forms.Label label_max_real_value;
    public System.Windows.Forms.TextBox textBox_max_real_value;
    private System.Windows.Forms.Label label_min_real_value;
    public System.Windows.Forms.TextBox textBox_min_real_value;
    private System.Windows.Forms.Label label_interval;
    public System.Windows.Forms.TextBox textBox_interval;
    private System.Windows.Forms.Button button_clear_table;

    // fields
    public CADCParams mo_params;
    private System.ComponentModel.Container components;


    public SetADCParams(CADCParams o_params) {
      this.mo_params = o_params;

      // InitializeComponent wires the TextChanged handlers before the Text assignments below, so
      // filling each box also runs its handler, which parses the string back into mo_params.
      try {
        this.InitializeComponent();
        this.textBox_value_name.Text = mo_params.Name;
        this.textBox_max_real_value.Text = mo_params.Max.ToString();
        this.textBox_min_real_value.Text = mo_params.Min.ToString();
        this.textBox_interval.Text = mo_params.Interval.ToString();
        // The Clear Table button is enabled only if the database is open when the dialog is built;
        // it is not re-checked later.
        if (CSqlDataBase.IsOpen) {
          this.button_clear_table.Enabled = true;
        }

      }
      catch {
        // If building the form fails, controls created so far are released before the exception is
        // rethrown.
        base.Dispose(true);
        throw;
      }
    }

    public SetADCParams() {
      try {
        this.InitializeComponent();
      }
      catch {
        base.Dispose(true);
        throw;
      }
    }

    private void DisposeComponents() {
      if (this.components != null) {
        this.components.Dispose();
      }
    }

    private void InitializeComponent() {
      this.button_ok_adc_settings = new System.Windows.Forms.Button();
      this.button_cancel_adc_settings = new System.Windows.Forms.Button();
      this.label_value_name = new System.Windows.Forms.Label();
      this.textBox_value_name = new System.Windows.Forms.TextBox();
      this.label_max_real_value = new System.Windows.Forms.Label();
      this.textBox_max_real_value = new System.Windows.Forms.TextBox();
      this.label_min_real_value = new System.Windows.Forms.Label();
      this.textBox_min_real_value = new System.Windows.Forms.TextBox();
      this.label_interval = new System.Windows.Forms.Label();
      this.textBox_interval = new System.Windows.Forms.TextBox();
      this.button_clear_table = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // button_ok_adc_settings
      // 
      this.button_ok_adc_settings.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.button_ok_adc_settings.Location = new System.Drawing.Point(33, 164);
      this.button_ok_adc_settings.Name = "button_ok_adc_settings";
      this.button_ok_adc_settings.Size = new System.Drawing.Size(75, 23);
      this.button_ok_adc_settings.TabIndex = 0;
      this.button_ok_adc_settings.Text = "OK";
      this.button_ok_adc_settings.UseVisualStyleBackColor = true;
      // 
      // button_cancel_adc_settings
      // 
      this.button_cancel_adc_settings.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.button_cancel_adc_settings.Location = new System.Drawing.Point(308, 164);
      this.button_cancel_adc_settings.Name = "button_cancel_adc_settings";
      this.button_cancel_adc_settings.Size = new System.Drawing.Size(75, 23);
      this.button_cancel_adc_settings.TabIndex = 1;
      this.button_cancel_adc_settings.Text = "Cancel";
      this.button_cancel_adc_settings.UseVisualStyleBackColor = true;
      // 
      // label_value_name
      // 
      this.label_value_name.AutoSize = true;
      this.label_value_name.Location = new System.Drawing.Point(12, 9);
      this.label_value_name.Name = "label_value_name";
      this.label_value_name.Size = new System.Drawing.Size(85, 17);
      this.label_value_name.TabIndex = 2;
      this.label_value_name.Text = "Value Name";
      // 
      // textBox_value_name
      // 
      this.textBox_value_name.Location = new System.Drawing.Point(191, 9);
      this.textBox_value_name.Name = "textBox_value_name";
      this.textBox_value_name.Size = new System.Drawing.Size(217, 22);
      this.textBox_value_name.TabIndex = 3;
      this.textBox_value_name.TextChanged += new System.EventHandler(this.textBox_value_name_TextChanged);
      // 
      // label_max_real_value
      // 
      this.label_max_real_value.AutoSize = true;
      this.label_max_real_value.Location = new System.Drawing.Point(12, 44);
      this.label_max_real_value.Name = "label_max_real_value";
      this.label_max_real_value.Size = new System.Drawing.Size(169, 17);
      this.label_max_real_value.TabIndex = 4;
      this.label_max_real_value.Text = "Max. Real Value = 5 Volts";
      // 
      // textBox_max_real_value
      // 
      this.textBox_max_real_value.Location = new System.Drawing.Point(191, 44);
      this.textBox_max_real_value.Name = "textBox_max_real_value";
      this.textBox_max_real_value.Size = new System.Drawing.Size(100, 22);
      this.textBox_max_real_value.TabIndex = 5;
      this.textBox_max_real_value.TextChanged += new System.EventHandler(this.textBox_max_real_value_TextChanged);
      // 
      // label_min_real_value
      // 
      this.label_min_real_value.AutoSize = true;
      this.label_min_real_value.Location = new System.Drawing.Point(12, 79);
      this.label_min_real_value.Name = "label_min_real_value";
      this.label_min_real_value.Size = new System.Drawing.Size(166, 17);
      this.label_min_real_value.TabIndex = 6;
      this.label_min_real_value.Text = "Min. Real Value = 0 Volts";
      // 
      // textBox_min_real_value
      // 
      this.textBox_min_real_value.Location = new System.Drawing.Point(191, 79);
      this.textBox_min_real_value.Name = "textBox_min_real_value";
      this.textBox_min_real_value.Size = new System.Drawing.Size(100, 22);
      this.textBox_min_real_value.TabIndex = 7;
      this.textBox_min_real_value.TextChanged += new System.EventHandler(this.textBox_min_real_value_TextChanged);
      // 
      // label_interval
      // 
      this.label_interval.AutoSize = true;
      this.label_interval.Location = new System.Drawing.Point(12, 114);
      this.label_interval.Name = "label_interval";
      this.label_interval.Size = new System.Drawing.Size(121, 17);
      this.label_interval.TabIndex = 8;
      this.label_interval.Text = "Interval (seconds)";
      // 
      // textBox_interval
      // 
      this.textBox_interval.Location = new System.Drawing.Point(191, 114);
      this.textBox_interval.Name = "textBox_interval";
      this.textBox_interval.Size = new System.Drawing.Size(100, 22);
      this.textBox_interval.TabIndex = 9;
      this.textBox_interval.TextChanged += new System.EventHandler(this.textBox_interval_TextChanged);
      // 
      // button_clear_table
      // 
      this.button_clear_table.BackColor = System.Drawing.Color.Red;
      this.button_clear_table.Enabled = false;
      this.button_clear_table.Location = new System.Drawing.Point(328, 44);
      this.button_clear_table.Name = "button_clear_table";
      this.button_clear_table.Size = new System.Drawing.Size(75, 52);
      this.button_clear_table.TabIndex = 10;
      this.button_clear_table.Text = "Clear Table";
      this.button_clear_table.UseVisualStyleBackColor = false;
      this.button_clear_table.Click += new System.EventHandler(this.button_clear_table_Click);
      // 
      // SetADCParams
      // 
      this.AcceptButton = this.button_ok_adc_settings;
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.button_cancel_adc_settings;
      this.ClientSize = new System.Drawing.Size(417, 194);
      this.Controls.Add(this.button_clear_table);
      this.Controls.Add(this.textBox_interval);
      this.Controls.Add(this.label_interval);
      this.Controls.Add(this.textBox_min_real_value);
      this.Controls.Add(this.label_min_real_value);
      this.Controls.Add(this.textBox_max_real_value);
      this.Controls.Add(this.label_max_real_value);
      this.Controls.Add(this.textBox_value_name);
      this.Controls.Add(this.label_value_name);
      this.Controls.Add(this.button_cancel_adc_settings);
      this.Controls.Add(this.button_ok_adc_settings);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "SetADCParams";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "AD Channel Settings";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private void textBox_value_name_TextChanged(object sender, EventArgs e) {

      if (string.IsNullOrEmpty(this.textBox_value_name.Text)) {

        mo_params.Name = "";
      }
      else {
        mo_params.Name = this.textBox_value_name.Text;    
      }

    }

    private void textBox_max_real_value_TextChanged(object sender, EventArgs e) {
      // This runs on every keystroke, so an intermediate entry such as "-" throws FormatException:
      // Max is reset to 5 and a message box appears.
      try {

        if (string.IsNullOrEmpty(this.textBox_max_real_value.Text)) {

          mo_params.Max = 5;
        }
        else {
          // Convert.ToSingle parses with the current culture's decimal separator.
          mo_params.Max = System.Convert.ToSingle(this.textBox_max_real_value.Text);          
        }

      }
      catch (Exception ex) when (ex is FormatException || ex is OverflowException) {
        mo_params.Max = 5;
        MessageBox.Show(ex.Message, "Error Set Max. Realvalue Parameter");
      }

    }

    private void textBox_min_real_value_TextChanged(object sender, EventArgs e) {
      try {

        if (string.IsNullOrEmpty(this.textBox_min_real_value.Text)) {

          mo_params.Min = 0;
        }
        else {
          // Parsing follows the same current-culture rules as Max; a failure resets Min to 0.
          mo_params.Min = System.Convert.ToSingle(this.textBox_min_real_value.Text);   
        }
               

      }
      catch (Exception ex) when (ex is FormatException || ex is OverflowException) {
        mo_params.Min = 0;
        MessageBox.Show(ex.Message, "Error Set Min. Realvalue Parameter");
      }

    }

    private void textBox_interval_TextChanged(object sender, EventArgs e) {
      try {

        if (string.IsNullOrEmpty(this.textBox_interval.Text)) {

          mo_params.Interval = 1;//muss größer 0 sein.
        }
        else {
          // "-1" throws OverflowException and "1.5" throws FormatException; both reset Interval to
          // 1.
          mo_params.Interval = System.Convert.ToUInt32(this.textBox_interval.Text);  
        }
        

      }
      catch (Exception ex) when (ex is FormatException || ex is OverflowException) {
        mo_params.Interval = 1;//muss größer 0 sein.
        MessageBox.Show(ex.Message, "Error Set Interval Parameter");
      }
      finally {
        // "0" parses without error, so this check raises it to 1 as well.
        if (mo_params.Interval < 1)
        {
          // 1 second is the calculation base next to getting and storing values.
          mo_params.Interval = 1;//muss größer 0 sein.
        }
      }

    }

    private void button_clear_table_Click(object sender, EventArgs e) {
      string retval = null;

      if (DialogResult.Yes == MessageBox.Show(
        this,
        "You really want to delete the contents of the table?",
        "Clear Table",
        MessageBoxButtons.YesNo)) {

        // ClearTable returns "OK" on success; any other string is shown to the user as the error
        // text.
        retval = CSqlDataBase.ClearTable(this.mo_params.Channel);
        if (retval != "OK") {
          MessageBox.Show(retval, "The table data could not be deleted.");
        }
      }
    }

    //**
    // Summary:
    //     Clean up any resources being used.
    //
    // Parameters:
    //   disposing:
    //     true if managed resources should be disposed; otherwise, false.
    protected override void Dispose(bool disposing) {
      if (disposing) {
        try {
          // The finally block makes sure the base form is disposed even if disposing the
          // components throws.
          this.DisposeComponents();
        }
        finally {
          base.Dispose(true);
        }
      }
      else {
        base.Dispose(false);
      }
    }
  }
}
