/*
 * A login dialog that sends the typed device number and password as JSON to the server's
 * loginCheck call without blocking, tagged with a fresh login mark. On success it keeps the user,
 * the mark and the server URL in public fields and sets DialogResult to OK. On failure it shows
 * the message in label3. Closing the dialog without OK ends the whole process.
 */
using System;
using System.Configuration;
using System.Windows.Forms;

using KProtectProcess;

using jalteTec.com.dothing;
using jalteTec.Entity;
using Newtonsoft.Json;

namespace jalteTec
{
    public partial class Form3 : Form
    {
        public Form3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These stay empty until a login succeeds, and are read from outside once the dialog
        /// returns OK.
        /// </summary>
        public string userId = "";
        public string rndstr = "";
        public string serverUrl = "";

        //登录：每次登录生成新的登录标识
        private void button1_Click(object sender, EventArgs e)
        {
            Login login = new Login();
            login.userId = textBox1.Text;
            login.passWord = textBox2.Text;
            // The "N" format gives 32 hex digits with no hyphens. The mark is passed both as
            // rndstr and as the call's user state, so the handler gets back the mark of the
            // attempt that actually finished, even after several clicks.
            string newRndstr = Guid.NewGuid().ToString("N");

            Service service = new Service();
            service.Url = ConfigurationManager.AppSettings["serverUrl"] + "/service.php";
            // Each click makes its own Service and handler, so every attempt reports exactly once.
            service.loginCheckCompleted += new loginCheckCompletedEventHandler(service_loginCheckCompleted);
            service.loginCheckAsync(JsonConvert.SerializeObject(login), ConfigurationManager.AppSettings["unitCode"], newRndstr, newRndstr);
        }

        private void service_loginCheckCompleted(object sender, loginCheckCompletedEventArgs e)
        {
            // When Error is set, e.Result must not be read, so the handler stops here after
            // showing the message.
            if (e.Error != null)
            {
                label3.Text = e.Error.Message;
                return;
            }
            LoginResult result = JsonConvert.DeserializeObject<LoginResult>(e.Result);
            // Only the string "1" counts as success; "0" or any other value shows the server's
            // error text.
            if (result.islogin == "1")
            {
                userId = textBox1.Text;
                rndstr = (string)e.UserState;
                serverUrl = ConfigurationManager.AppSettings["serverUrl"];
                // With ShowDialog, setting DialogResult closes the dialog, and the FormClosed
                // check below then lets the program go on.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                label3.Text = result.error;
            }
        }

        //未登录就关闭窗口时退出程序
        private void Form3_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Any close without OK, such as the close box, ends the process. UnLoadProtection is
            // called before the process kills itself.
            if (this.DialogResult != DialogResult.OK)
            {
                KProcess.UnLoadProtection();
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
    }
}
