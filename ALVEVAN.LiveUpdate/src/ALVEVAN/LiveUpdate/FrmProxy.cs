/*
 * The proxy dialog FrmUpdator shows first for a mode other than 0 and 1: host, port, user name
 * and password, filled with the values given; OK hands them back, Cancel leaves them.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ALVEVAN.LiveUpdate
{
    public class FrmProxy : Form
    {
        private readonly TextBox tbHost = new TextBox();
        private readonly TextBox tbPort = new TextBox();
        private readonly TextBox tbUser = new TextBox();
        private readonly TextBox tbPassword = new TextBox();

        public FrmProxy(string hostName, string hostPort, string userName, string password)
        {
            Text = "代理设置";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(260, 160);
            AddRow(0, "代理服务器", tbHost, hostName);
            AddRow(1, "端口", tbPort, hostPort);
            AddRow(2, "用户名", tbUser, userName);
            AddRow(3, "密码", tbPassword, password);
            tbPassword.UseSystemPasswordChar = true;
            Button btnOk = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new Point(90, 125), Size = new Size(75, 25) };
            Button btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(175, 125), Size = new Size(75, 25) };
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private void AddRow(int row, string label, TextBox box, string value)
        {
            Controls.Add(new Label { Text = label, Location = new Point(10, 13 + row * 28), Size = new Size(75, 20) });
            box.Location = new Point(90, 10 + row * 28);
            box.Size = new Size(160, 20);
            box.Text = value;
            Controls.Add(box);
        }

        public string GetProxyHostName()
        {
            return tbHost.Text;
        }

        public int GetProxyHostPort()
        {
            int port;
            int.TryParse(tbPort.Text, out port);
            return port;
        }

        public string GetProxyUserName()
        {
            return tbUser.Text;
        }

        public string GetProxyPassword()
        {
            return tbPassword.Text;
        }
    }
}
