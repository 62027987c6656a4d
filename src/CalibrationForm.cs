/*
 * Runs the calibration wizard window. It picks the UI language, builds one page detail for each of
 * the five designer-made page controls, and links the details into a chain from the start page
 * through the Z, X and Y positions to the finish page. Each detail gets localized texts, a photo
 * taken from image files beside the program or from embedded resources, and a reference to its
 * control, so that visibility changes reach the screen. ActivatePage then shows only the page with
 * a given id and may be called from any thread. The constructor must call InitializeComponent
 * before SetupCalibrationDetail, because the details bind to controls that InitializeComponent
 * creates.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;


namespace AccelCalibrationWizard
{
    /// <summary>
    /// 
    /// Class name: CalibrationForm
    /// 
    /// </summary>

    public partial class CalibrationForm : Form
    {
        /// <summary>
        /// Matches the private two-argument ActivatePage overload, which Invoke calls back on the
        /// UI thread.
        /// </summary>
        delegate void ActivatePageDelegate(object sender, CalibrationPageDetail page);

        public CalibrationForm(string strInputSystemName)
        {
            // Only for these two cultures is the UI culture aligned with the regional culture.
            // This happens before InitializeComponent and any resource lookup, so resource texts
            // come from that culture.
            if (System.Threading.Thread.CurrentThread.CurrentCulture.Name == "zh-TW" ||
                System.Threading.Thread.CurrentThread.CurrentCulture.Name == "es-MX")
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            }
            InitializeComponent();
            SetupCalibrationDetail(strInputSystemName);
            // Set after InitializeComponent, so the localized title replaces the designer's fixed
            // text.
            this.Text = AccelCalibrationWizard.Properties.Resources.app_title.ToString();
        }

        /// <summary>
        /// Builds the five page details and links them in the order start, Z, X, Y, finish, binding
        /// each to its control. Calling it again replaces moPageCollection with fresh details.
        /// </summary>
        public void SetupCalibrationDetail(string strInputSystemName)
        {
            string strPhotoPrefix="";
            // ActivatePage scans this list to show and hide pages; the Next and Prev links set
            // below carry the page order separately.
            this.moPageCollection = new ArrayList();

            CalibrationPageDetail startPageDetail = new CalibrationPageDetail();
            CalibrationPageDetail page1PageDetail = new CalibrationPageDetail();
            CalibrationPageDetail page2PageDetail = new CalibrationPageDetail();
            CalibrationPageDetail page3PageDetail = new CalibrationPageDetail();
            CalibrationPageDetail finishPageDetail = new CalibrationPageDetail();

            this.moPageCollection.Add(startPageDetail);
            this.moPageCollection.Add(page1PageDetail);
            this.moPageCollection.Add(page2PageDetail);
            this.moPageCollection.Add(page3PageDetail);
            this.moPageCollection.Add(finishPageDetail);
            //---------------------------------------------
            //
            // StartPage detail
            //
            //---------------------------------------------
            startPageDetail.PageId = "start_page";
            // PageCtl is set before the visibility and photo properties because their setters push
            // values to the control only when it is already set.
            startPageDetail.PageCtl = ctlCalibrateStartPage;
            startPageDetail.Completed = false;
            startPageDetail.NextVisible = true;
            // Title, instruction and button texts are only stored in the detail; none of these
            // setters touches the control.
            startPageDetail.TitleText = AccelCalibrationWizard.Properties.Resources.pos_start_title.ToString();
            startPageDetail.InstructionText = AccelCalibrationWizard.Properties.Resources.pos_start_instructions_1.ToString();
            // The five instruction paragraphs are joined with an empty line between each, that is,
            // two newlines before every paragraph after the first.
            startPageDetail.InstructionText += Environment.NewLine;
            startPageDetail.InstructionText +=
                            Environment.NewLine
                            + AccelCalibrationWizard.Properties.Resources.pos_start_instructions_2.ToString();
            startPageDetail.InstructionText += Environment.NewLine;
            startPageDetail.InstructionText +=
                            Environment.NewLine
                            + AccelCalibrationWizard.Properties.Resources.pos_start_instructions_3.ToString();
            startPageDetail.InstructionText += Environment.NewLine;
            startPageDetail.InstructionText +=
                            Environment.NewLine
                            + AccelCalibrationWizard.Properties.Resources.pos_start_instructions_4.ToString();
            startPageDetail.InstructionText += Environment.NewLine;
            startPageDetail.InstructionText +=
                            Environment.NewLine
                            + AccelCalibrationWizard.Properties.Resources.pos_start_instructions_5.ToString();
            startPageDetail.NextButtonText = AccelCalibrationWizard.Properties.Resources.btn_start.ToString();

            // The default image prefix comes from settings. A system name replaces it only if that
            // system has its own overview image (prefix plus Xyz), and the chosen prefix is then
            // used for all five photos.
            strPhotoPrefix = AccelCalibrationWizard.Properties.Settings.Default.SystemImagePrefix;
            // strInputSystemName must not be null; Program passes string.Empty when it knows no
            // name.
            if (strInputSystemName.Length > 0)
            {
                // Paths join StartupPath, a backslash, ImageFilePath, the prefix and a per-page
                // suffix with nothing in between, so any separator before the prefix must be part
                // of ImageFilePath. For example, a name SysA is checked as StartupPath\ +
                // ImageFilePath + SysA + Xyz.
                string strSystemPictureFile = System.Windows.Forms.Application.StartupPath
                                                + "\\"
                                                + AccelCalibrationWizard.Properties.Settings.Default.ImageFilePath
                                                + strInputSystemName
                                                + AccelCalibrationWizard.Properties.Settings.Default.Xyz;
                if (File.Exists(strSystemPictureFile))
                {
                    strPhotoPrefix = strInputSystemName;
                }
            }
            string strPictureFile = System.Windows.Forms.Application.StartupPath
                                        + "\\"
                                        + AccelCalibrationWizard.Properties.Settings.Default.ImageFilePath
                                        + strPhotoPrefix
                                        + AccelCalibrationWizard.Properties.Settings.Default.Xyz;
            if (File.Exists(strPictureFile))
            {
                // Each page checks for its own file, so a system that has only some of its images
                // gets a mix of its own files and embedded defaults.
                startPageDetail.PagePhoto = Image.FromFile(strPictureFile);
            }
            else
            {
                startPageDetail.PagePhoto = Properties.Resources.axes_small;
            }
            // Only the start page starts visible; the others are hidden both here and in the
            // designer.
            startPageDetail.PageVisible = true;
            startPageDetail.NextPageDetail = page1PageDetail;
            startPageDetail.PrevPageDetail = null;
            ctlCalibrateStartPage.SetCalibrationPageDetail(startPageDetail);

            //---------------------------------------------
            //
            // Page 1 detail
            //
            //---------------------------------------------
            page1PageDetail.PageId = "position_page_1";
            page1PageDetail.PageCtl = ctlCalibrationPage1;
            page1PageDetail.Completed = false;
            page1PageDetail.NextVisible = true;
            page1PageDetail.TitleText = AccelCalibrationWizard.Properties.Resources.pos_1_title.ToString();
            page1PageDetail.InstructionText = AccelCalibrationWizard.Properties.Resources.pos_1_instructions.ToString();
            page1PageDetail.NextButtonText = AccelCalibrationWizard.Properties.Resources.btn_next.ToString();

            strPictureFile = System.Windows.Forms.Application.StartupPath
                                        + "\\"
                                        + AccelCalibrationWizard.Properties.Settings.Default.ImageFilePath
                                        + strPhotoPrefix
                                        + AccelCalibrationWizard.Properties.Settings.Default.Position1;
            if (File.Exists(strPictureFile))
            {
                page1PageDetail.PagePhoto = Image.FromFile(strPictureFile);
            }
            else
            {
                page1PageDetail.PagePhoto = Properties.Resources.pos_1_Photo;
            }
            page1PageDetail.PageVisible = false;
            page1PageDetail.NextPageDetail = page2PageDetail;
            page1PageDetail.PrevPageDetail = startPageDetail;
            // Page 1 is paired with axis Z, page 2 with X and page 3 with Y, the same order in
            // which AccelerometerUtils maps Calibrate1, Calibrate2 and Calibrate3.
            page1PageDetail.CalibrationAxis = "Z";
            ctlCalibrationPage1.SetCalibrationPageDetail(page1PageDetail);

            //---------------------------------------------
            //
            // Page 2 detail
            //
            //---------------------------------------------
            page2PageDetail.PageId = "position_page_2";
            page2PageDetail.PageCtl = ctlCalibrationPage2;
            page2PageDetail.Completed = false;
            page2PageDetail.NextVisible = true;
            page2PageDetail.TitleText = AccelCalibrationWizard.Properties.Resources.pos_2_title.ToString();
            page2PageDetail.InstructionText = AccelCalibrationWizard.Properties.Resources.pos_2_instructitons.ToString();
            page2PageDetail.NextButtonText = AccelCalibrationWizard.Properties.Resources.btn_next.ToString();

            strPictureFile = System.Windows.Forms.Application.StartupPath
                                        + "\\"
                                        + AccelCalibrationWizard.Properties.Settings.Default.ImageFilePath
                                        + strPhotoPrefix
                                        + AccelCalibrationWizard.Properties.Settings.Default.Position2;
            if (File.Exists(strPictureFile))
            {
                page2PageDetail.PagePhoto = Image.FromFile(strPictureFile);
            }
            else
            {
                page2PageDetail.PagePhoto = Properties.Resources.pos_2_Photo;
            }
            page2PageDetail.PageVisible = false;
            page2PageDetail.NextPageDetail = page3PageDetail;
            page2PageDetail.PrevPageDetail = page1PageDetail;
            page2PageDetail.CalibrationAxis = "X";
            ctlCalibrationPage2.SetCalibrationPageDetail(page2PageDetail);

            //---------------------------------------------
            //
            // Page 3 detail
            //
            //---------------------------------------------
            page3PageDetail.PageId = "position_page_3";
            page3PageDetail.PageCtl = ctlCalibrationPage3;
            page3PageDetail.Completed = false;
            page3PageDetail.NextVisible = true;
            page3PageDetail.TitleText = AccelCalibrationWizard.Properties.Resources.pos_3_title.ToString();
            page3PageDetail.InstructionText = AccelCalibrationWizard.Properties.Resources.pos_3_instructions.ToString();
            page3PageDetail.NextButtonText = AccelCalibrationWizard.Properties.Resources.btn_next.ToString();

            strPictureFile = System.Windows.Forms.Application.StartupPath
                                        + "\\"
                                        + AccelCalibrationWizard.Properties.Settings.Default.ImageFilePath
                                        + strPhotoPrefix
                                        + AccelCalibrationWizard.Properties.Settings.Default.Position3;
            if (File.Exists(strPictureFile))
            {
                page3PageDetail.PagePhoto = Image.FromFile(strPictureFile);
            }
            else
            {
                page3PageDetail.PagePhoto = Properties.Resources.pos_3_Photo;
            }
            page3PageDetail.PageVisible = false;
            page3PageDetail.NextPageDetail = finishPageDetail;
            page3PageDetail.PrevPageDetail = page2PageDetail;
            page3PageDetail.CalibrationAxis = "Y";
            ctlCalibrationPage3.SetCalibrationPageDetail(page3PageDetail);
            //---------------------------------------------
            //
            // Last page - success
            //
            //---------------------------------------------
            finishPageDetail.PageId = "finish_page";
            finishPageDetail.PageCtl = ctlCalibrationPageFinish;
            finishPageDetail.Completed = false;
            finishPageDetail.NextVisible = true;
            finishPageDetail.TitleText = AccelCalibrationWizard.Properties.Resources.pos_finish_title.ToString();
            finishPageDetail.InstructionText = AccelCalibrationWizard.Properties.Resources.pos_finish_instructions.ToString();
            finishPageDetail.NextButtonText = AccelCalibrationWizard.Properties.Resources.btn_finish.ToString();
			finishPageDetail.CheckBoxText = AccelCalibrationWizard.Properties.Resources.cb_restart.ToString();
			// When the OS major version is below 6, the restart checkbox is unchecked and hidden;
			// otherwise its checked state stays as the control has it.
			if (Environment.OSVersion.Version.Major < 6)
			{
				// PageCtl was assigned just above, so the control's checkbox can be reached
				// through the detail here.
				finishPageDetail.PageCtl.cb_restart.Checked = false;
				finishPageDetail.CheckBoxVisible = false;
			}
			
            // The finish page reuses the start page's overview image and the same embedded
            // fallback.
            strPictureFile = System.Windows.Forms.Application.StartupPath
                                        + "\\"
                                        + AccelCalibrationWizard.Properties.Settings.Default.ImageFilePath
                                        + strPhotoPrefix
                                        + AccelCalibrationWizard.Properties.Settings.Default.Xyz;
            if (File.Exists(strPictureFile))
            {
                finishPageDetail.PagePhoto = Image.FromFile(strPictureFile);
            }
            else
            {
                finishPageDetail.PagePhoto = Properties.Resources.axes_small;
            }
            finishPageDetail.PageVisible = false;
            finishPageDetail.NextPageDetail = null; // last page, do not have next page
            finishPageDetail.PrevPageDetail = page3PageDetail;
            ctlCalibrationPageFinish.SetCalibrationPageDetail(finishPageDetail);
        }

        /// <summary>
        /// May be called from any thread. Off the UI thread, it blocks in Invoke until the private
        /// overload has run on the UI thread, with the form passed as sender.
        /// </summary>
        public void ActivatePage(CalibrationPageDetail page)
        {
            if (this.InvokeRequired)
            {
                // The delegate's signature selects the two-argument private overload, not this
                // public one.
                ActivatePageDelegate d = new ActivatePageDelegate(ActivatePage);
                this.Invoke(d, new object[] { this, page });
            }
            else
            {
                ActivatePage(this, page);
            }
        }
        private void ActivatePage(object sender, CalibrationPageDetail page)
        {
            // show only the requested page, hide all others
            foreach (CalibrationPageDetail pgDetail in moPageCollection)
            {
                // Pages are matched by PageId rather than by reference, so a detail from an
                // earlier SetupCalibrationDetail call still matches by its id. An id that matches
                // no page hides every page.
                if (pgDetail.PageId == page.PageId)
                {
                    // Setting PageVisible also sets the bound control's Visible.
                    pgDetail.PageVisible = true;
                }
                else
                {
                    pgDetail.PageVisible = false;
                }
            }
        }

        public void ShowMessage(string strMsg)
        {
            // Shows a modal box titled with the app title; unlike ActivatePage, it is not
            // marshalled to the UI thread.
            MessageBox.Show(strMsg, AccelCalibrationWizard.Properties.Resources.app_title);
        }
    }
}
