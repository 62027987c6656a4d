using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace AccelCalibrationWizard
{
    public partial class CalibrationForm : Form
    {
        private ctlCalibrationPage ctlCalibrationPage1;
        private ctlCalibrationPage ctlCalibrationPage2;
        private ctlCalibrationPage ctlCalibrationPage3;
        private ctlCalibrationPage ctlCalibrateStartPage;
        public ctlCalibrationPage ctlCalibrationPageFinish;

        private System.ComponentModel.IContainer components = null;
        private ArrayList moPageCollection;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.ctlCalibrationPageFinish = new AccelCalibrationWizard.ctlCalibrationPage();
            this.ctlCalibrationPage3 = new AccelCalibrationWizard.ctlCalibrationPage();
            this.ctlCalibrationPage2 = new AccelCalibrationWizard.ctlCalibrationPage();
            this.ctlCalibrationPage1 = new AccelCalibrationWizard.ctlCalibrationPage();
            this.ctlCalibrateStartPage = new AccelCalibrationWizard.ctlCalibrationPage();
            this.SuspendLayout();
            // 
            // ctlCalibrationPageFinish
            // 
            this.ctlCalibrationPageFinish.CalibrationPage = null;
            this.ctlCalibrationPageFinish.Location = new System.Drawing.Point(0, 0);
            this.ctlCalibrationPageFinish.Margin = new System.Windows.Forms.Padding(4);
            this.ctlCalibrationPageFinish.Name = "ctlCalibrationPageFinish";
            this.ctlCalibrationPageFinish.Size = new System.Drawing.Size(725, 440);
            this.ctlCalibrationPageFinish.TabIndex = 4;
            this.ctlCalibrationPageFinish.Visible = false;
            // 
            // ctlCalibrationPage3
            // 
            this.ctlCalibrationPage3.CalibrationPage = null;
            this.ctlCalibrationPage3.Location = new System.Drawing.Point(0, 0);
            this.ctlCalibrationPage3.Margin = new System.Windows.Forms.Padding(4);
            this.ctlCalibrationPage3.Name = "ctlCalibrationPage3";
            this.ctlCalibrationPage3.Size = new System.Drawing.Size(725, 440);
            this.ctlCalibrationPage3.TabIndex = 2;
            this.ctlCalibrationPage3.Visible = false;
            // 
            // ctlCalibrationPage2
            // 
            this.ctlCalibrationPage2.CalibrationPage = null;
            this.ctlCalibrationPage2.Location = new System.Drawing.Point(0, 0);
            this.ctlCalibrationPage2.Margin = new System.Windows.Forms.Padding(4);
            this.ctlCalibrationPage2.Name = "ctlCalibrationPage2";
            this.ctlCalibrationPage2.Size = new System.Drawing.Size(725, 440);
            this.ctlCalibrationPage2.TabIndex = 1;
            this.ctlCalibrationPage2.Visible = false;
            // 
            // ctlCalibrationPage1
            // 
            this.ctlCalibrationPage1.CalibrationPage = null;
            this.ctlCalibrationPage1.Location = new System.Drawing.Point(0, 0);
            this.ctlCalibrationPage1.Margin = new System.Windows.Forms.Padding(4);
            this.ctlCalibrationPage1.Name = "ctlCalibrationPage1";
            this.ctlCalibrationPage1.Size = new System.Drawing.Size(725, 440);
            this.ctlCalibrationPage1.TabIndex = 0;
            this.ctlCalibrationPage1.Visible = false;
            // 
            // ctlCalibrateStartPage
            // 
            this.ctlCalibrateStartPage.CalibrationPage = null;
            this.ctlCalibrateStartPage.Location = new System.Drawing.Point(0, 0);
            this.ctlCalibrateStartPage.Margin = new System.Windows.Forms.Padding(4);
            this.ctlCalibrateStartPage.Name = "ctlCalibrateStartPage";
            this.ctlCalibrateStartPage.Size = new System.Drawing.Size(725, 440);
            this.ctlCalibrateStartPage.TabIndex = 3;
            // 
            // CalibrationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(726, 440);
            this.Controls.Add(this.ctlCalibrationPageFinish);
            this.Controls.Add(this.ctlCalibrationPage3);
            this.Controls.Add(this.ctlCalibrationPage2);
            this.Controls.Add(this.ctlCalibrationPage1);
            this.Controls.Add(this.ctlCalibrateStartPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalibrationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Accelerometer Calibration Wizard";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
