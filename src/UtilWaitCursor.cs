/*
 * Sets the wait cursor on construction and restores the default in Dispose, so a using block
 * covers a slow UI operation.
 */
using System;
using System.Windows.Forms;

namespace AccelCalibrationWizard
{
    public class UtilWaitCursor : IDisposable
    {
        public UtilWaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }
        #region IDisposable Members

        public void Dispose()
        {
            Cursor.Current = Cursors.Default;
        }

        #endregion
    }
}
