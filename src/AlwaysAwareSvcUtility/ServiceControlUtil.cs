/*
 * Starts the WizardSvcCmdMgr.exe helper from the application's startup folder with a
 * caller-supplied argument string. The helper runs hidden, and on Windows major version 6 or later
 * it runs with the runas verb, which asks for elevation. The result only tells whether the process
 * could be started.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using System.Windows.Forms;

namespace AlwaysAwareSvcUtility
{
    public class ServiceControlUtil
    {
        public const int ERROR_FILE_NOT_FOUND = 2;
        public const int ERROR_ACCESS_DENIED = 5;

        /// <summary>
        /// Returns true as soon as Start succeeds. It does not wait for the helper or read its exit
        /// code, so true means launched, not that the command worked.
        /// </summary>
        public static bool InvokeServiceCmd(string cmdArg)
        {
            string ServiceMgrPath = System.Windows.Forms.Application.StartupPath + "\\WizardSvcCmdMgr.exe";

            try
            {
                Process mExProcess = new Process();
                mExProcess.StartInfo.FileName = ServiceMgrPath;
                mExProcess.StartInfo.Arguments = cmdArg;
                // The runas verb only takes effect through the shell, so UseShellExecute must stay
                // true.
                mExProcess.StartInfo.UseShellExecute = true;
                mExProcess.StartInfo.CreateNoWindow = true;
                if (Environment.OSVersion.Version.Major >= 6) // Vista & Window 7 Only
                    mExProcess.StartInfo.Verb = "runas"; 
              
                mExProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                mExProcess.Start();
                mExProcess.Dispose();
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // Every Win32Exception code, including the two named ones, ends in false; other
                // exception types reach the caller.
                if (ex.NativeErrorCode == ERROR_FILE_NOT_FOUND)
                {
                    return false;
                }
                else if (ex.NativeErrorCode == ERROR_ACCESS_DENIED)
                {
                    return false;
                }
                return false;
            }
            return true;
        }
    }
}
