/*
 * Holds the settings of one wizard page: texts, photo, axis, visibility flags and links to the
 * previous and next pages. Most properties only store a value, but four setters (PageVisible,
 * NextVisible, PagePhoto and CheckBoxVisible) also push the value to the bound page control when
 * PageCtl is set. Values set before PageCtl are kept but are not replayed to the control when it
 * is assigned later, so PageCtl has to be set first.
 */
using System;
using System.Windows.Forms;

namespace AccelCalibrationWizard
{
    /// <summary>
    /// Describe the CalibrationPageDetail information
    /// </summary>
    public class CalibrationPageDetail
    {
        private String msPageId;
        private ctlCalibrationPage moPageCtl;
        private String msInstructionText;
        private String msPageTitle;
        private int mnPageOrder;
        private bool mbCompleted;
        private System.Drawing.Image moPagePhoto;
        private String msPositionPrefix;
        private String msTitleText;
        private bool mbNextVisible;
        private bool mbPageVisible;
        /// <summary>
        /// Next and Prev links form a doubly linked chain of pages; in the wizard built by
        /// CalibrationForm, null marks the start's previous page and the finish's next page.
        /// </summary>
        private CalibrationPageDetail moNextPageDetail;
        private CalibrationPageDetail moPrevPageDetail;
        /// <summary>
        /// Starts as an empty string, which the start and finish pages keep because no axis is
        /// assigned to them.
        /// </summary>
        private string msCalibrationAxis = String.Empty;
        private String msNextButtonText;

        private String msCBRestartText;
        private bool mbCBVisible;

        public String NextButtonText
        {
            get { return msNextButtonText; }
            set { msNextButtonText = value; }
        }

        public String CalibrationAxis
        {
            get { return msCalibrationAxis; }
            set { msCalibrationAxis = value; }
        }
        public ctlCalibrationPage PageCtl
        {
            get { return moPageCtl; }
            set { moPageCtl = value; }
        }

        public String PageId
        {
            get { return msPageId; }
            set { msPageId = value; }
        }

        public CalibrationPageDetail PrevPageDetail
        {
            get { return moPrevPageDetail; }
            set { moPrevPageDetail = value; }
        }

        public CalibrationPageDetail NextPageDetail
        {
            get { return moNextPageDetail; }
            set { moNextPageDetail = value; }
        }

        /// <summary>
        /// The control's Visible follows this flag only while PageCtl is set.
        /// </summary>
        public bool PageVisible
        {
            get { return mbPageVisible; }
            set 
            {
                mbPageVisible = value;
                if (PageCtl != null)
                {
                    PageCtl.Visible = mbPageVisible;
                }
            }
        }

        public bool NextVisible
        {
            get
            {
                return mbNextVisible;
            }
            set
            {
                mbNextVisible = value;
                if (PageCtl != null)
                {
                    // Only the control's Next button is shown or hidden; the flag itself is kept
                    // even when no control is bound.
                    PageCtl.btnNext.Visible = mbNextVisible;
                }
            }
        }
        public String TitleText
        {
            get
            {
                return msTitleText;
            }
            set
            {
                msTitleText = value;
            }
        }

        public String PositionPrefix
        {
            get
            {
                return msPositionPrefix;
            }
            set
            {
                msPositionPrefix = value;
            }
        }

        public System.Drawing.Image PagePhoto
        {
            get
            {
                return moPagePhoto;
            }
            set
            {
                moPagePhoto = value;
                if (PageCtl != null)
                {
                    // The photo is set as the picture box's background image, not as its Image.
                    PageCtl.pbInstructionPhoto.BackgroundImage = value;
                }
            }
        }

        public bool Completed
        {
            get
            {
                return mbCompleted;
            }
            set
            {
                mbCompleted = value;
            }
        }

        public int PageOrder
        {
            get
            {
                return mnPageOrder;
            }
            set
            {
                mnPageOrder = value;
            }
        }

        public String PageTitle
        {
            get
            {
                return msPageTitle;
            }
            set
            {
                msPageTitle = value;
            }
        }

        public String InstructionText
        {
            get
            {
                return msInstructionText;
            }
            set
            {
                msInstructionText = value;
            }
        }
        public CalibrationPageDetail()
        {
        }

        /// <summary>
        /// Only stored; unlike CheckBoxVisible, this setter does not reach the control's checkbox.
        /// </summary>
        public String CheckBoxText
        {
            get { return msCBRestartText; }
            set { msCBRestartText = value; }
        }

        public bool CheckBoxVisible
        {
            get
            {
                return mbCBVisible;
            }
            set
            {
                mbCBVisible = value;
                if (PageCtl != null)
                {
                    // Shows or hides the control's restart checkbox without changing whether it is
                    // checked.
                    PageCtl.cb_restart.Visible = mbCBVisible;
                }
            }
        }
    }
}
