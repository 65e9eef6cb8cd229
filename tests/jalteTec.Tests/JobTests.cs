/*
 * Runs the jalteTec program end to end. ServerFixture starts the print server at the configured
 * serverUrl on a fresh temp data folder holding one user. Each test starts this test exe as a
 * child process under mono, whose Main fills in the login dialog with a timer and prints one line
 * for each thing the program shows. Tests set up queue files and the login-mark cache in the data
 * folder, then check stdout, printed.log, error.log, mail.log and the d: folders. Dispose kills
 * the children and removes what they left, so each test starts clean.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using Stubs.Server;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace jalteTec.Tests
{
    public class ServerFixture : IDisposable
    {
        /// <summary>
        /// A GUID makes the folder unique to each fixture, so runs never share server data.
        /// </summary>
        public readonly string Data = Path.Combine(Path.GetTempPath(), "jalteTec.Tests." + Guid.NewGuid().ToString("N"));
        private readonly PrintServer server;

        public ServerFixture()
        {
            Directory.CreateDirectory(Data);
            // The server matches each trimmed line against "unitCode userId password", so this
            // lets device dev01 of unit 2002 log in with pw01.
            File.WriteAllText(Path.Combine(Data, "users.txt"), "2002 dev01 pw01\n");
            // the test runner's AppDomain has no entry assembly, so its AppSettings stay empty: read the file itself
            server = new PrintServer(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["serverUrl"].Value, Data);
            server.Start();
        }

        public void Dispose()
        {
            // Closing the listener makes the blocked GetContext throw, which ends the serving
            // thread before the data folder is deleted.
            server.Stop();
            Directory.Delete(Data, true);
        }
    }

    // Every job runs in a child process that starts the program through its entry point, as a user would,
    // since the program ends its own process and reads its settings as an exe.
    public class JobTests : IClassFixture<ServerFixture>, IDisposable
    {
        /// <summary>
        /// This is the folder of jalteTec.Tests.exe, which the children also run from, so it is
        /// where they write printed.log and error.log.
        /// </summary>
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        private readonly List<Process> children = new List<Process>();
        private readonly string data;

        public JobTests(ServerFixture server)
        {
            data = server.Data;
        }

        public void Dispose()
        {
            // Each running child is waited for after Kill, so the files it holds are released
            // before the deletes below.
            foreach (Process child in children.Where(c => !c.HasExited))
            {
                child.Kill();
                child.WaitForExit();
            }
            // The Directory.Exists filter is needed because Directory.Delete throws on a missing
            // folder; d: holds the program's jalteTecFiles and jalteTecFilesEnd trees.
            foreach (string dir in new[] { "d:", Path.Combine(data, "queue"), Path.Combine(data, "sent") }.Where(Directory.Exists))
            {
                Directory.Delete(dir, true);
            }
            File.Delete(Path.Combine(Bin, "printed.log"));
            File.Delete(Path.Combine(Bin, "error.log"));
        }

        /// <summary>
        /// This is where the server's loginCheck stores the login mark for dev01 of unit 2002.
        /// Tests read it, overwrite it or delete it to change what the program finds there.
        /// </summary>
        private string CacheFile
        {
            get { return Path.Combine(data, "cache", "Get_Print_Login", "2002", "dev01.html"); }
        }

        /// <summary>
        /// Puts a file where getPrintToFile.php lists it as "folder#file" for dev01, and returns
        /// the file's full path.
        /// </summary>
        private string Queue(string folder, string file, string text)
        {
            string path = Path.Combine(data, "queue", "2002", "dev01", folder, file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void GoodLoginStartsTheProgramHiddenWithTheDeviceAndItsLoginMark()
        {
            // The expected line holds the main form's user, a mark equal to the one the server
            // cached, unit 2002, and a hidden window.
            string started = ReadLine(Child("pw01"));
            Assert.Equal("started dev01 " + File.ReadAllText(CacheFile) + " 2002 hidden", started);
            RegistryKey run = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
            Assert.EndsWith("jalteTec.Tests.exe", (string)run.GetValue("jalteTec.Tests"));
        }

        [Fact]
        public void RefusedLoginShowsTheErrorAndClosingTheDialogEndsTheProgram()
        {
            Process child = Child("wrong");
            // "open" shows the dialog stays up after a refusal. The child then closes it, the
            // program kills itself without OK, and stdout ends, so ReadLine gives null.
            Assert.Equal("refused: 设备编号或密码错误, open", ReadLine(child));
            Assert.True(child.WaitForExit(20000));
            Assert.Null(ReadLine(child));
        }

        [Fact]
        public void QueuedFilesAreDownloadedThenPrintedOrMoved()
        {
            // a.docx and c.DOC are expected to be printed, with the extension matched regardless
            // of case, while b.txt is only moved. All three end in jalteTecFilesEnd, and the
            // server moves each downloaded original out of the queue.
            string doc = Queue("f1", "a.docx", "word document");
            Queue("f1", "b.txt", "plain text");
            Queue("f1", "c.DOC", "upper-case extension");
            Assert.StartsWith("started", ReadLine(Child("pw01")));
            string printed = Path.Combine(Bin, "printed.log");
            string end = Path.GetFullPath("d:/jalteTecFilesEnd/2002/dev01/f1/");
            // The work runs on the program's own timer, so the test polls until both prints and
            // the moved text file are there.
            Assert.True(WaitFor(() => File.Exists(printed) && File.ReadAllLines(printed).Length == 2 && File.Exists(end + "b.txt")));
            // The lines are sorted because print order isn't fixed. They are full paths under the
            // End folder, so the moved copies are the ones opened.
            Assert.Equal(new[] { end + "a.docx", end + "c.DOC" }, File.ReadAllLines(printed).OrderBy(line => line));
            Assert.Equal("word document", File.ReadAllText(end + "a.docx"));
            Assert.Equal("plain text", File.ReadAllText(end + "b.txt"));
            Assert.Empty(Directory.GetFiles("d:/jalteTecFiles", "*", SearchOption.AllDirectories));
            Assert.False(File.Exists(doc));
        }

        [Fact]
        public void AnUnreachableLoginMarkDoesNotStopThePrinting()
        {
            // as if 300 checks had failed here and there in a long run before this one
            Assert.StartsWith("started", ReadLine(Child("pw01", "300")));
            Queue("f3", "c.txt", "checked");
            Assert.True(WaitFor(() => File.Exists("d:/jalteTecFilesEnd/2002/dev01/f3/c.txt")));
            // With the cache gone, the server answers 404 for the mark, yet the next queued file
            // must still come through.
            File.Delete(CacheFile);
            Queue("f3", "d.txt", "later");
            Assert.True(WaitFor(() => File.Exists("d:/jalteTecFilesEnd/2002/dev01/f3/d.txt")));
        }

        [Fact]
        public void AnotherLoginOfTheDeviceEndsTheProgramWithALog()
        {
            Process child = Child("pw01");
            Assert.StartsWith("started", ReadLine(child));
            // A different mark in the cache stands for a later login of the device. The program
            // must exit and write error.log naming the device and the new mark, and the same text
            // must reach mail.log through sendMailToSys.php.
            File.WriteAllText(CacheFile, "another");
            Assert.True(child.WaitForExit(20000));
            string log = File.ReadAllText(Path.Combine(Bin, "error.log"));
            Assert.Contains("设备dev01", log);
            Assert.Contains("认证登录标识another", log);
            Assert.Contains(log, File.ReadAllText(Path.Combine(data, "mail.log")));
        }

        [Fact]
        public void ClosingTheMainWindowHidesIt()
        {
            Process child = Child("pw01", "close");
            Assert.StartsWith("started", ReadLine(child));
            // Closing the main window must only hide it: it is not disposed and the process keeps
            // running.
            Assert.Equal("closed: kept, hidden", ReadLine(child));
            Assert.False(child.HasExited);
        }

        [Fact]
        public void AnErrorInATickIsShownAndEndsTheProgram()
        {
            // A plain file sits where folder f2 must be created for the download. The program is
            // expected to show some other window, which the child closes, and then exit.
            Queue("f2", "c.txt", "blocked");
            Directory.CreateDirectory("d:/jalteTecFiles/2002/dev01");
            File.WriteAllText("d:/jalteTecFiles/2002/dev01/f2", "a file where the folder must go");
            Process child = Child("pw01");
            Assert.StartsWith("started", ReadLine(child));
            Assert.StartsWith("shown: ", ReadLine(child));
            Assert.True(child.WaitForExit(20000));
        }

        private Process Child(params string[] args)
        {
            // The path is quoted so that spaces survive. dev01 becomes args[0] of the child's
            // Main, followed by the password and an optional third argument.
            Process child = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "jalteTec.Tests.exe") + "\" dev01 " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            children.Add(child);
            return child;
        }

        private static string ReadLine(Process child)
        {
            // The 30-second wait makes a silent child fail the test instead of hanging it; at end
            // of output the result is null.
            Task<string> line = child.StandardOutput.ReadLineAsync();
            Assert.True(line.Wait(30000), "the child process said nothing");
            return line.Result;
        }

        private static bool WaitFor(Func<bool> done)
        {
            // Polls up to 200 times, 100 ms apart (about 20 s), then checks once more so a
            // condition met during the last sleep still counts.
            for (int i = 0; i < 200 && !done(); i++)
            {
                Thread.Sleep(100);
            }
            return done();
        }

        // The child process: a timer logs in as args[0] with password args[1] in the dialog that the program
        // shows, and reports on standard output what the program shows; a third argument closes the main window,
        // or, as a number, sets the count of failed checks.
        [STAThread]
        private static void Main(string[] args)
        {
            // Stays null until the first Form1 with a unitCode is seen, so "started" is printed
            // only once.
            Form1 main = null;
            // A Forms timer ticks on this thread once the program's Application.Run pumps
            // messages, so the handler may touch the forms directly.
            Timer watcher = new Timer { Interval = 100 };
            watcher.Tick += (s, e) =>
            {
                // OpenForms is copied because closing a form inside the loop changes it.
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                {
                    Form3 login = form as Form3;
                    // An empty textBox1 means this dialog hasn't been filled yet, so each dialog
                    // is filled and submitted once; the controls are found by their designer
                    // names.
                    if (login != null && login.Controls["textBox1"].Text == "")
                    {
                        login.Controls["textBox1"].Text = args[0];
                        login.Controls["textBox2"].Text = args[1];
                        ((Button)login.Controls["button1"]).PerformClick();
                    }
                    else if (login != null && login.Controls["label3"].Text != "")
                    {
                        // Text in label3 is taken as a refusal; the line records whether the
                        // dialog is still visible before it is closed.
                        Console.WriteLine("refused: " + login.Controls["label3"].Text + (login.Visible ? ", open" : ", closed"));
                        login.Close();
                    }
                    else if (form is Form1 && main == null && ((Form1)form).unitCode != "")
                    {
                        main = (Form1)form;
                        Console.WriteLine(string.Join(" ", "started", main.userId, main.rndstr, main.unitCode, main.Visible ? "shown" : "hidden"));
                        int failed;
                        // A numeric third argument becomes errcount, for example "300"; any other
                        // third argument closes the main window instead.
                        if (args.Length > 2 && int.TryParse(args[2], out failed))
                        {
                            main.errcount = failed;
                        }
                        else if (args.Length > 2)
                        {
                            main.Close();
                            Console.WriteLine("closed: " + (main.IsDisposed ? "disposed" : "kept") + (main.Visible ? ", shown" : ", hidden"));
                        }
                    }
                    else if (!(form is Form1) && login == null)
                    {
                        // Any window other than Form1 or Form3 is reported by its type name and
                        // then closed.
                        Console.WriteLine("shown: " + form.GetType().Name);
                        form.Close();
                    }
                }
            };
            watcher.Start();
            // Runs jalteTec's own Main through reflection, so the program's Application.Run blocks
            // here on this STA thread.
            typeof(Form1).Assembly.EntryPoint.Invoke(null, null);
        }
    }
}
