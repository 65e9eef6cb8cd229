/*
 * Runs a hidden tray agent that prints files for one unit and user. On each timer tick it checks
 * that the server's login token still matches the one obtained at startup, asks the server for
 * pending file names, and downloads each file under localPath. It then walks that folder and
 * prints or moves every file it finds. The constructor must finish the Form3 dialog before
 * InitializeComponent creates the timer, because serverUrl, userId and rndstr come from that
 * dialog, while unitCode is read later from config in Form1_Load. A token mismatch or any uncaught
 * error in a tick ends the process.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Configuration;
using System.Collections.Specialized;
using System.Net;
using System.IO;

using KProtectProcess;

using System.Diagnostics;
using Microsoft.Win32;
using Microsoft.Office.Interop.Word;
using System.Drawing.Printing;

namespace jalteTec
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Blocks on the Form3 dialog, then copies its userId, rndstr and serverUrl; downUrl is
        /// derived here once and stays fixed for the life of the form.
        /// </summary>
        public Form1()
        {
            // Paired with KProcess.UnLoadProtection, which is called before each self-kill in
            // timer1_Tick.
            KProcess.SelfProtection();

            Form3 f3 = new Form3();
            f3.ShowDialog();
            userId = f3.userId;
            rndstr = f3.rndstr;
            serverUrl = f3.serverUrl;
            downUrl = serverUrl + "/printDownFile.php";
            InitializeComponent();
            this.WindowState = FormWindowState.Minimized;
        }

        public string userId = "";
        public string unitCode = "";
        public string rndstr = "";
        public string serverUrl = "";
        public string downUrl = "";
        public string curfileName = "";
        public string curdownUrl = "";
        public string curLocalPath = "";
        public string localPath = "d:/jalteTecFiles/";
        public string localEndPath = "d:/jalteTecFilesEnd/";
        /// <summary>
        /// Consecutive ticks on which the server token differed from rndstr; reset to 0 whenever
        /// they match.
        /// </summary>
        public int errcount = 0;
        /// <summary>  
        /// 读取数据  
        /// </summary>  
        private void LoadData()
        {
            // An empty value makes every tick do nothing, since timer1_Tick only works when
            // unitCode is not "".
            unitCode = ConfigurationManager.AppSettings["unitCode"];
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            LoadData();
            // Polling starts only after LoadData, because every tick builds its URLs from
            // unitCode.
            timer1.Enabled = true;
            this.ShowInTaskbar = false;
            myIcon.Icon = this.Icon;
            autoStart(true);
            // Hide is queued with BeginInvoke so it runs after Load returns and the form has been
            // shown, leaving the window hidden.
            this.BeginInvoke(new MethodInvoker(this.Hide));
        }

        //设置开机自动启动
        private void autoStart(bool isAutoStart = true)
        {
            // Writes the executable path under the machine-wide Run key, named after the product,
            // so Windows starts it at logon; passing false removes that value, and DeleteValue's
            // false argument ignores a missing value.
            string path = System.Windows.Forms.Application.StartupPath + "\\" + System.Windows.Forms.Application.ProductName + ".exe";
            string name = System.Windows.Forms.Application.ProductName;
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            if (isAutoStart)
            {
                if (rk == null)
                {
                    rk = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
                }
                rk.SetValue(name, path); //修改键值            
            }
            else
            {
                if (rk == null)
                {
                    rk = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
                }
                rk.DeleteValue(name, false); //修改键值  
            }
            rk.Close();
        }

        /// <summary>
        /// The timer is turned off during the slow download and print steps, so no further Tick
        /// fires until they finish.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (unitCode != "")
                {
                    // The server publishes the current login token for this unit and user at this
                    // cache URL; it is compared with rndstr from Form3.
                    string netUrl = serverUrl+ "/cache/Get_Print_Login/"+ unitCode + "/"+ userId + ".html";
                    WebHandle f = new WebHandle();
                    string netRndstr = f.GetHtmlStr(netUrl, "UTF-8");

                    if (netRndstr != rndstr)
                    {
                        errcount++;
                        // A different non-empty token ends the process at once; an empty reply is
                        // tolerated until errcount passes 300, which at the 3000 ms interval is
                        // 301 ticks, about 15 minutes of consecutive failures.
                        if ((netRndstr == "" && errcount > 300) || netRndstr != "")
                        {
                            string path = AppDomain.CurrentDomain.BaseDirectory + "/error.log";
                            // Reads the whole log, appends the new entry and writes everything
                            // back from offset 0; the new text always begins with the old content,
                            // so it is never shorter and no stale bytes remain.
                            FileStream errorLog = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                            byte[] buffer = new byte[errorLog.Length];
                            errorLog.Read(buffer, 0, buffer.Length);
                            //将字节数组解码成字符串   
                            string earlierLog = Encoding.Default.GetString(buffer);
                            string errstr = earlierLog + "\n时间" + DateTime.Now.ToString() + "单位" + unitCode + "设备" + userId + "当前登录标识" + rndstr + "认证登录标识" + netRndstr;
                            // Posts the full log text, earlier entries included; sendLogToSys
                            // swallows its own errors, so a failed post does not stop the
                            // shutdown.
                            sendLogToSys(serverUrl +"/sendMailToSys.php", errstr);
                            byte[] w = Encoding.Default.GetBytes(errstr);
                            errorLog.Seek(0, SeekOrigin.Begin);
                            errorLog.Write(w, 0, w.Length);
                            errorLog.Close();
                            timer1.Enabled = false;
                            KProcess.UnLoadProtection();
                            Process.GetCurrentProcess().Kill();
                        }
                    }
                    else
                    {
                        errcount = 0;
                    }

                    // getToPrintFiles returns "error" on any request failure and "" when nothing
                    // is pending; both skip the download loop, but the local print pass below
                    // still runs.
                    string allFiles = this.getToPrintFiles(serverUrl + "/getPrintToFile.php");
                    if (allFiles != "error" && allFiles != "")
                    {
                        timer1.Enabled = false;
                        string[] toPrintFileNames = allFiles.Split(new[] { "[dothing]" }, StringSplitOptions.None);
                        for (int i1 = 0; i1 < toPrintFileNames.Length; i1++)
                        {
                            curfileName = toPrintFileNames[i1];
                            String[] fileNames = curfileName.Split('#');
                            curdownUrl = downUrl;
                            curLocalPath = localPath + unitCode + "/" + userId + "/" + fileNames[0] + "/" + fileNames[1];
                            // Server-supplied names may contain ".." segments, so any item whose
                            // resolved path leaves localPath is skipped rather than written.
                            if (!IsInsideFolder(localPath, curLocalPath))
                            {
                                continue;
                            }

                            // The token is seconds since the Unix epoch plus a fixed offset,
                            // joined with "###" to the user, unit and both name parts, then Base64
                            // of its UTF-8 bytes; the other requests use the same scheme without
                            // the name parts.
                            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                            Int64 stamp = Convert.ToInt64(ts.TotalSeconds);
                            stamp += 19761007;
                            string keystr = Convert.ToString(stamp)+"###"+ userId + "###"+unitCode + "###" + fileNames[0] + "###"+ fileNames[1];
                            byte[] keyvals = Encoding.UTF8.GetBytes(keystr);
                            string key = Convert.ToBase64String(keyvals);

                            DownloadFile(curdownUrl + "?token="+ key, curLocalPath);
                        }
                        timer1.Enabled = true;
                    }
                    // The timer stays off for the whole print pass, which can block for a long
                    // time inside Word or the PDF handler.
                    timer1.Enabled = false;
                    printAllToPrint(localPath);
                    timer1.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the tick, including download and file errors, is shown and,
                // once the box is dismissed, ends the process.
                MessageBox.Show(ex.Message);
                timer1.Enabled = false;
                KProcess.UnLoadProtection();
                Process.GetCurrentProcess().Kill();
            }
        }
        /// <summary>
        /// Posts unitCode, userId and the time-based token as a form and returns the response
        /// decoded as UTF-8; any exception, including a WebClient error for a failing HTTP status,
        /// becomes the string "error".
        /// </summary>
        public string getToPrintFiles(string url)
        {
            NameValueCollection sParams = new NameValueCollection();
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            Int64 stamp = Convert.ToInt64(ts.TotalSeconds);
            stamp += 19761007;
            string keystr = Convert.ToString(stamp) + "###" + userId + "###" + unitCode;
            byte[] keyvals = Encoding.UTF8.GetBytes(keystr);
            string key = Convert.ToBase64String(keyvals);

            sParams.Add("unitCode", unitCode);
            sParams.Add("userId", userId);
            sParams.Add("token", key);
            try
            {
                using (WebClient client = new WebClient())
                {
                    Byte[] response = client.UploadValues(url, "POST", sParams);
                    return Encoding.UTF8.GetString(response);
                }
            }
            catch (Exception)
            {
                return "error";
            }
        }

        /// <summary>
        /// Uses the same token scheme plus the log text and a fixed "print" flag; the response is
        /// ignored and every exception is swallowed, so callers cannot tell whether the log
        /// arrived.
        /// </summary>
        public void sendLogToSys(string url, string logStr)
        {
            NameValueCollection sParams = new NameValueCollection();
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            Int64 stamp = Convert.ToInt64(ts.TotalSeconds);
            stamp += 19761007;
            string keystr = Convert.ToString(stamp) + "###" + userId + "###" + unitCode;
            byte[] keyvals = Encoding.UTF8.GetBytes(keystr);
            string key = Convert.ToBase64String(keyvals);

            sParams.Add("unitCode", unitCode);
            sParams.Add("userId", userId);
            sParams.Add("token", key);
            sParams.Add("logStr", logStr);
            sParams.Add("flag", "print");
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.UploadValues(url, "POST", sParams);
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// A user close only hides the window; closes for other reasons, such as Windows shutting
        /// down, proceed normally.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.ShowInTaskbar = false;
                myIcon.Icon = this.Icon;
                this.Hide();
            }
        }

        /// <summary>
        /// GetFullPath resolves ".." and normalizes separators before the comparison, and the added
        /// trailing separator keeps a sibling such as d:/jalteTecFilesEnd from matching a base of
        /// d:/jalteTecFiles.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string candidate)
        {
            string basePath = Path.GetFullPath(baseFolder);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(candidate);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private static void DownloadFile(string serviceUrl, string localFile)
        {
            //创建本地目录从网络获取数据放到该目录下  
            string localDirectory = Path.GetDirectoryName(localFile);
            // Creates every missing parent and does nothing if the folder already exists.
            Directory.CreateDirectory(localDirectory);

            WebClient wc = new WebClient();
            //先删除本地文件，后创建  
            if (File.Exists(Path.GetFullPath(localFile)))
            {
                // The existing file must go first because the stream below opens with CreateNew,
                // which throws if the file is present.
                File.Delete(Path.GetFullPath(localFile));
            }
            byte[] data = wc.DownloadData(serviceUrl);//通过远程地址获取对象  
            wc.Dispose();

            using (FileStream fs = new FileStream(localFile, FileMode.CreateNew))
            {
                fs.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Depth-first: every subfolder is handled before this folder's files, and each level
        /// creates its own mirror under jalteTecFilesEnd. An exception is caught at the level where
        /// it occurs, so a parent call continues with its remaining folders and files.
        /// </summary>
        public void printAllToPrint(string path)
        {
            Directory.CreateDirectory(path);
            DirectoryInfo theFolder = new DirectoryInfo(path);

            string toFolder = path.Replace("jalteTecFiles", "jalteTecFilesEnd");
            Directory.CreateDirectory(toFolder);

            try
            {
                foreach (DirectoryInfo NextFolder in theFolder.GetDirectories())
                {
                    if (NextFolder.FullName != "." && NextFolder.FullName != "..")
                    {
                        printAllToPrint(NextFolder.FullName);
                    }
                }
                foreach (FileInfo NextFile in theFolder.GetFiles())
                {
                    string toPrintFile = NextFile.FullName;//被打印原始文件名
                    // The extension is the text after the last dot, lower-cased, so "Report.DOCX"
                    // gives "docx".
                    string lastExt = toPrintFile.Substring(toPrintFile.LastIndexOf(".") + 1,
                    toPrintFile.Length - toPrintFile.LastIndexOf(".") - 1).ToLower();
                    string endFileName = toPrintFile.Replace("jalteTecFiles", "jalteTecFilesEnd");
                    if (lastExt != "doc" && lastExt != "docx" && lastExt != ".docx" && lastExt != ".doc" && lastExt != "pdf" && lastExt != ".pdf")
                    {
                        // A file that is neither Word nor PDF is moved only if nothing of that
                        // name is already in the finished tree; otherwise it stays in place and is
                        // checked again on the next pass.
                        if (!File.Exists(endFileName))
                        {
                            File.Copy(toPrintFile, endFileName, true);
                            File.Delete(toPrintFile);
                        }
                    }
                    else if (lastExt == "doc" || lastExt == "docx" || lastExt == ".docx" || lastExt == ".doc")
                    {
                        printWord(NextFile.FullName, endFileName);
                    }
                    else if (lastExt == "pdf" || lastExt == ".pdf")
                    {
                        printPdf(NextFile.FullName, endFileName);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        /// Prints the copy in the finished tree and deletes the source only after Word has quit, so
        /// if printing throws, the source remains to be retried on the next pass.
        /// </summary>
        public void printWord(string toPrintFile, string endFileName)
        {
            File.Copy(toPrintFile, endFileName, true);

            Microsoft.Office.Interop.Word.Application wordApp = new Microsoft.Office.Interop.Word.Application();
            wordApp.Visible = false;

            //新建一个object坐标记参数的占位符
            object missing = System.Reflection.Missing.Value;

            Document wordDoc = wordApp.Documents.Add(missing, missing, missing, missing);

            wordDoc = wordApp.Documents.Open(endFileName,
                missing, missing, missing, missing, missing,
                missing, missing, missing, missing
                , missing, missing, missing, missing, missing, missing);

            object background = false;
            // With background false, PrintOut returns only after Word has finished spooling, so
            // closing the document and quitting straight afterwards does not cut the job short.
            wordDoc.PrintOut(background, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            wordDoc.Close(missing, missing, missing);
            object saveChanges = false;
            wordApp.Quit(saveChanges, missing, missing);

            File.Delete(toPrintFile);
        }

        /// <summary>
        /// Prints through the shell "print" verb of whatever application is registered for the
        /// copied file; the PrintDocument is used only to read the default printer's name.
        /// </summary>
        public void printPdf(string toPrintFile, string endFileName)
        {
            File.Copy(toPrintFile, endFileName, true);
            PrintDocument pd = new PrintDocument();

            Process p = new Process();
            ProcessStartInfo info = new ProcessStartInfo();
            info.CreateNoWindow = true;
            info.WindowStyle = ProcessWindowStyle.Hidden;
            info.UseShellExecute = true;
            info.FileName = endFileName;
            info.Verb = "print";

            //这里的PrinterName属性如果为空，就使用本机默认的打印机
            info.Arguments = "/p /h " + "\"" + endFileName + "\"" + " \"" + pd.PrinterSettings.PrinterName + "\"";

            p.StartInfo = info;

            p.Start();
            //打印程序打印后可能不退出，最多等待10秒
            p.WaitForExit(10000);
            File.Delete(toPrintFile);
        }
    }
}
