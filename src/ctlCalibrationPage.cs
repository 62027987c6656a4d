/*
 * A wizard page control shows one calibration step, taking its title, instructions, photo, button
 * text and check box text from a CalibrationPageDetail, and moves along a linked chain of such
 * details. Every branch depends on comparing the Next button's text with resource strings, so
 * SetCalibrationPageDetail must be called before the page loads or is clicked. A click on the
 * button can start the service when the button reads start, and on ordinary pages it has the
 * CalibrationManager singleton calibrate the axis named by the detail. next_Page then passes
 * visibility to the next detail. On the finish page it instead stores the insensitivity, ends
 * calibration, can schedule a restart and disposes the manager.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace AccelCalibrationWizard
{
	public class ctlCalibrationPage : System.Windows.Forms.UserControl
	{
		#region Designer variables
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label txtInstructions;
		/// <summary>
		/// The text of this button is the page's mode switch: start, finish or any other text for
		/// an axis calibration page.
		/// </summary>
		protected internal System.Windows.Forms.Button btnNext;
		protected internal System.Windows.Forms.PictureBox pbInstructionPhoto;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.NumericUpDown updInsensitivity;
		private System.Windows.Forms.Panel pnlInsensitivity;
		private System.Windows.Forms.Label label_suggestedInsensitivity;
		private System.Windows.Forms.Label lblError;
		/// <summary>
		/// Starts checked but is shown only on the finish page, and only when the OS major version
		/// is 6 or higher.
		/// </summary>
		protected internal CheckBox cb_restart;
		#endregion

		#region Private member vars
		private string msCalibrationPage;
		/// <summary>
		/// Stays null until SetCalibrationPageDetail gets a non-null detail; btnNext_Click and
		/// next_Page dereference it through PageDetail without checking.
		/// </summary>
		private	CalibrationPageDetail	moPageDetail;
		#endregion

		#region Designer generated code
        /// <summary>
        /// Used only at the end of the finish step to launch the shutdown command with the
        /// parameters built from settings.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint="ShellExecute" )]	
        extern static IntPtr ShellExecute ( IntPtr hWnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd );

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.pbInstructionPhoto = new System.Windows.Forms.PictureBox();
            this.btnNext = new System.Windows.Forms.Button();
            this.txtInstructions = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.updInsensitivity = new System.Windows.Forms.NumericUpDown();
            this.pnlInsensitivity = new System.Windows.Forms.Panel();
            this.label_suggestedInsensitivity = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.cb_restart = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbInstructionPhoto)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updInsensitivity)).BeginInit();
            this.pnlInsensitivity.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbInstructionPhoto
            // 
            this.pbInstructionPhoto.BackgroundImage = global::AccelCalibrationWizard.Properties.Resources.axes_small;
            this.pbInstructionPhoto.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbInstructionPhoto.Dock = System.Windows.Forms.DockStyle.Left;
            this.pbInstructionPhoto.Location = new System.Drawing.Point(0, 0);
            this.pbInstructionPhoto.Name = "pbInstructionPhoto";
            this.pbInstructionPhoto.Size = new System.Drawing.Size(400, 440);
            this.pbInstructionPhoto.TabIndex = 0;
            this.pbInstructionPhoto.TabStop = false;
            // 
            // btnNext
            // 
            this.btnNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNext.Location = new System.Drawing.Point(524, 403);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(76, 32);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // txtInstructions
            // 
            this.txtInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.txtInstructions.Location = new System.Drawing.Point(409, 28);
            this.txtInstructions.Name = "txtInstructions";
            this.txtInstructions.Size = new System.Drawing.Size(309, 324);
            this.txtInstructions.TabIndex = 2;
            this.txtInstructions.Text = "Instructions";
            this.txtInstructions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F);
            this.lblTitle.Location = new System.Drawing.Point(406, 5);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(309, 23);
            this.lblTitle.TabIndex = 5;
            this.lblTitle.Text = "Title";
            // 
            // updInsensitivity
            // 
            this.updInsensitivity.Location = new System.Drawing.Point(268, 4);
            this.updInsensitivity.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.updInsensitivity.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updInsensitivity.Name = "updInsensitivity";
            this.updInsensitivity.Size = new System.Drawing.Size(39, 20);
            this.updInsensitivity.TabIndex = 6;
            this.updInsensitivity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.updInsensitivity.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updInsensitivity.Visible = false;
            // 
            // pnlInsensitivity
            // 
            this.pnlInsensitivity.Controls.Add(this.updInsensitivity);
            this.pnlInsensitivity.Controls.Add(this.label_suggestedInsensitivity);
            this.pnlInsensitivity.Location = new System.Drawing.Point(409, 129);
            this.pnlInsensitivity.Name = "pnlInsensitivity";
            this.pnlInsensitivity.Size = new System.Drawing.Size(309, 55);
            this.pnlInsensitivity.TabIndex = 7;
            this.pnlInsensitivity.Visible = false;
            // 
            // label_suggestedInsensitivity
            // 
            this.label_suggestedInsensitivity.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_suggestedInsensitivity.Location = new System.Drawing.Point(-3, 3);
            this.label_suggestedInsensitivity.Name = "label_suggestedInsensitivity";
            this.label_suggestedInsensitivity.Size = new System.Drawing.Size(265, 50);
            this.label_suggestedInsensitivity.TabIndex = 7;
            this.label_suggestedInsensitivity.Text = "Suggested Motion Insensitivity Filter (1-20%):";
            this.label_suggestedInsensitivity.Visible = false;
            // 
            // lblError
            // 
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(403, 342);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(315, 51);
            this.lblError.TabIndex = 9;
            this.lblError.Text = "Calibration error";
            this.lblError.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblError.Visible = false;
            // 
            // cb_restart
            // 
            this.cb_restart.AutoSize = true;
            this.cb_restart.Checked = true;
            this.cb_restart.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_restart.Location = new System.Drawing.Point(412, 355);
            this.cb_restart.Name = "cb_restart";
            this.cb_restart.Size = new System.Drawing.Size(38, 17);
            this.cb_restart.TabIndex = 10;
            this.cb_restart.Text = "cb";
            this.cb_restart.UseVisualStyleBackColor = true;
            this.cb_restart.Visible = false;
            // 
            // ctlCalibrationPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cb_restart);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pbInstructionPhoto);
            this.Controls.Add(this.txtInstructions);
            this.Controls.Add(this.pnlInsensitivity);
            this.Name = "ctlCalibrationPage";
            this.Size = new System.Drawing.Size(725, 440);
            this.Load += new System.EventHandler(this.ctlCalibrationPage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbInstructionPhoto)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updInsensitivity)).EndInit();
            this.pnlInsensitivity.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region public accessors

		//--------------------------------------------------------------------------------------
		public string CalibrationPage
		//--------------------------------------------------------------------------------------
		{
			get { return msCalibrationPage; }
			set { this.msCalibrationPage = value; }
		}

		//----------------------------------------------------------------------------
		public CalibrationPageDetail PageDetail
		//----------------------------------------------------------------------------
		{
			get { return moPageDetail;}
		}

		#endregion

		#region functional methods
		//----------------------------------------------------------------------------
		public ctlCalibrationPage()
		//----------------------------------------------------------------------------
		{
			InitializeComponent();
		}

		//----------------------------------------------------------------------------
		public void SetCalibrationPageDetail(CalibrationPageDetail detail)
		//----------------------------------------------------------------------------
		{
			// A null detail is ignored, so the page keeps whatever text and photo it showed
			// before.
			if (detail != null )
			{
				moPageDetail = detail;
				this.txtInstructions.Text = detail.InstructionText;
				this.pbInstructionPhoto.BackgroundImage = detail.PagePhoto;
				this.lblTitle.Text = detail.TitleText;
				this.btnNext.Text = detail.NextButtonText;
				this.cb_restart.Text = detail.CheckBoxText;
			}

		}

		#region private member methods

		//--------------------------------------------------------------------------------------
		private void btnNext_Click(object sender, System.EventArgs e)
		//--------------------------------------------------------------------------------------
		{
            // This portion will call the start service command if the button label is START.
            // Then it will call the existing CalibrationManager.GetCM() and go 
            // through the calibration procedure.
            if (this.btnNext.Text == global::AccelCalibrationWizard.Properties.Resources.btn_start)
            {
                // First, call start service command
                AlwaysAwareSvcUtility.ServiceControlUtil.InvokeServiceCmd("/AUTORUN");
                new UtilWaitCursor();
                // Blocks the UI thread for five seconds after the /AUTORUN command, before the
                // readiness check below.
                System.Threading.Thread.Sleep(5000);

            }

            // now do normal status checking                
            CalibrationManager oCM = CalibrationManager.GetCM();
            // If the manager is not ready, the user is warned and the page stays where it is,
            // whatever mode the button is in.
            if (!oCM.IsReady) 
            {
                MessageBox.Show(AccelCalibrationWizard.Properties.Resources.err_XLR_Not_Found,
                    AccelCalibrationWizard.Properties.Resources.app_title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);

                System.Console.Beep();
                return;
            }

            // Only axis pages calibrate. A failed calibration shows the red error label and leaves
            // the page in place, so the user can press the button again.
            if (this.btnNext.Text != global::AccelCalibrationWizard.Properties.Resources.btn_finish &&
                this.btnNext.Text != global::AccelCalibrationWizard.Properties.Resources.btn_start)
            {
                if (oCM.CalibrateAxis(this.PageDetail.CalibrationAxis))
                {
                    next_Page();
                }
                else
                {
                    System.Console.Beep();
                    this.lblError.Text = AccelCalibrationWizard.Properties.Resources.label_calibration_error.ToString();
                    this.lblError.Visible = true;
                    return;
                }
            }
            else
            {
                next_Page();
            }
		}

		//--------------------------------------------------------------------------------------
        private void next_Page()
		//--------------------------------------------------------------------------------------
		{
			// A detail with no successor is the end of the chain; it only acts when its button
			// reads finish.
			if (this.PageDetail.NextPageDetail != null)
			{
                // On the start page, a false result or an exception from StartCalibration keeps
                // the wizard on this page.
                if (this.btnNext.Text == global::AccelCalibrationWizard.Properties.Resources.btn_start)
                {
                    try
                    {
                        new UtilWaitCursor();
                        if (CalibrationManager.GetCM().StartCalibration() == false)
                            return;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("FATAL ERROR: Failed to stop services - Please restart system:" + ex.Message);
                        return;
                    }
                }
                else if (this.PageDetail.CalibrationAxis == "Y") 
				{
					// Leaving the Y-axis page hides the insensitivity panel and puts the spinner
					// back to the user's DefaultInsensitivity setting.
					this.pnlInsensitivity.Visible = false;
					this.label_suggestedInsensitivity.Text = AccelCalibrationWizard.Properties.Resources.label_Insensitivity.ToString();
					this.label_suggestedInsensitivity.Visible = false;
					this.updInsensitivity.Value = AccelCalibrationWizard.Properties.Settings.Default.DefaultInsensitivity;
				}
				// Hiding the current detail and showing the next one is how pages advance; the
				// flags are handled by CalibrationPageDetail, not by this control.
				this.PageDetail.PageVisible = false;
				this.PageDetail.NextPageDetail.PageVisible = true;
			}
            else if (this.btnNext.Text == global::AccelCalibrationWizard.Properties.Resources.btn_finish)
			{
                try
                {
                    new UtilWaitCursor();
                    int insensitivity;
                    // Only OS version 6.0 uses the spinner value. Every other version uses
                    // DefaultOtherInsensitivity, and the cast drops any fraction, so 2.9 becomes
                    // 2.
                    if (System.Environment.OSVersion.Version.Major == 6 && System.Environment.OSVersion.Version.Minor == 0)
                    {
                        insensitivity = Convert.ToInt32(updInsensitivity.Value);
                    }
                    else
                    {
                        insensitivity = (int)AccelCalibrationWizard.Properties.Settings.Default.DefaultOtherInsensitivity;
                    }
                    CalibrationManager.GetCM().SetInsensitivity(insensitivity);

                    // Wake insensitivity is always written as 0 here; the DefaultWakeInsensitivity
                    // setting is not read in this control.
                    CalibrationManager.GetCM().SetWakeInsensitivity(0);
                    CalibrationManager.GetCM().EndCalibration();

                    if (this.cb_restart.Checked == true)
                    {
                        // The decimal setting is truncated by the cast, so a restart time of 15.8
                        // gives 15 seconds.
                        int secdelay = (int)AccelCalibrationWizard.Properties.Settings.Default.DefaultRestartTime; 
 
                        string paramSD = AccelCalibrationWizard.Properties.Settings.Default.ShutDownParam;
                        // With the default settings this gives "-f -r -t " plus "15", that is "-f
                        // -r -t 15".
                        paramSD += secdelay.ToString();
                        ShellExecute(IntPtr.Zero, "open", "shutdown", paramSD, String.Empty, 10);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("WARNING: Failed to complete the calibration, please recalibrate again! Cause:" + ex.Message);
                }
                // The manager is disposed even when storing the settings threw, which ends the
                // program.
                CalibrationManager.GetCM().Dispose();
            }
        }

		//--------------------------------------------------------------------------------------
        private void ctlCalibrationPage_Load(object sender, System.EventArgs e)
		//--------------------------------------------------------------------------------------
		{
			// ParentForm must already be set when Load fires, so pressing Enter on the form clicks
			// the Next button.
			this.ParentForm.AcceptButton = this.btnNext;
			this.btnNext.Focus();
            if (this.btnNext.Text == global::AccelCalibrationWizard.Properties.Resources.btn_finish)
            {
                // The check box appears on version 6 and later, while the spinner value is only
                // used on 6.0; later versions show the spinner but store
                // DefaultOtherInsensitivity.
                if (System.Environment.OSVersion.Version.Major >= 6)
                {
                    cb_restart.Visible = true;
                }
                else
                {
                    cb_restart.Visible = false;
                }
                this.pnlInsensitivity.Visible = true;
                this.label_suggestedInsensitivity.Text = AccelCalibrationWizard.Properties.Resources.label_Insensitivity.ToString();
                // The finish page's spinner starts at the saved DefaultInsensitivity, which must
                // lie within the spinner's range of 1 to 20.
                this.updInsensitivity.Value = AccelCalibrationWizard.Properties.Settings.Default.DefaultInsensitivity;
            }
		}

		#endregion 
		#endregion
	}
}
