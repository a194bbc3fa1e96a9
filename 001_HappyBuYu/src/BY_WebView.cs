/*
 * Opens a web page through an external helper process, passing the url with any width and height
 * appended as extra space-separated arguments, then waits for the helper to write a result file.
 * Every 0.3 seconds it checks for that file; once the file appears, its first line goes to the
 * IWebViewClose callback, the file is deleted and all pending invokes on this component are
 * cancelled.
 */
using System;
using UnityEngine;
using System.Diagnostics;
using System.IO;

public class BY_WebView : MonoBehaviour
{
    /// <summary>
    /// The helper exe and its result file sit in the working directory.
    /// </summary>
    public static string run_path = Path.Combine(Environment.CurrentDirectory, "ActiForm.exe");
    public static string check_path = Path.Combine(Environment.CurrentDirectory, "result.dat");

    private IWebViewClose m_webViewClose;

    public void OpenWeb(string url, int width, int hight, IWebViewClose webViewClose)
    {
        url += " " + width + " " + hight;
        OpenWeb(url, webViewClose);
    }

    public void OpenWeb(string url, IWebViewClose webViewClose)
    {
        Process.Start(run_path, url);
        // Removing a leftover result file before polling starts keeps an old result from being
        // reported as this page's.
        if (File.Exists(check_path))
        {
            File.Delete(check_path);
        }
        InvokeRepeating("CheckResultDatFile", 0.3f, 0.3f);
        m_webViewClose = webViewClose;
        m_webViewClose.HandleWebStart();
    }

    private void CheckResultDatFile()
    {
        if (!File.Exists(check_path))
        {
            return;
        }
        FileStream fe = new FileStream(check_path, FileMode.Open);
        StreamReader lines = new StreamReader(fe);
        string money = lines.ReadLine();
        lines.Close();
        fe.Close();
        File.Delete(check_path);
        m_webViewClose.HandleWebClose(money);
        CancelInvoke();
    }
}
