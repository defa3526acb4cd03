using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace fetionBackUp
{
    partial class mainFrm
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.bar1 = new Bar();
            this.fileButton = new ButtonItem("fileButton", "文件");
            this.OpenItem = new ButtonItem("OpenItem", "打开");
            this.BackupItem = new ButtonItem("BackupItem", "备份");
            this.ExportTxtItem = new ButtonItem("ExportTxtItem", "导出为TXT");
            this.ExportCsvItem = new ButtonItem("ExportCsvItem", "导出为CSV");
            this.ExportHtmItem = new ButtonItem("ExportHtmItem", "导出为HTML");
            this.exitButton = new ButtonItem("exitButton", "退出");
            this.helpButton = new ButtonItem("helpButton", "帮助");
            this.buttonItem4 = new ButtonItem("buttonItem4", "论坛帖子 1764");
            this.buttonItem2 = new ButtonItem("buttonItem2", "论坛帖子 5722");
            this.listView1 = new ListView();
            this.pictureBox4 = new PictureBox();
            this.linkLabel2 = new LinkLabel();
            this.textBox4 = new TextBox();
            this.passwordTextBox = new TextBox();
            this.folderBrowserDialog = new FolderBrowserDialog();
            // bar1
            this.bar1.Items.AddRange(new ToolStripItem[] { this.fileButton, this.helpButton });
            this.fileButton.SubItems.AddRange(new ToolStripItem[] { this.OpenItem, this.BackupItem, this.ExportTxtItem, this.ExportCsvItem, this.ExportHtmItem, this.exitButton });
            this.OpenItem.Click += new System.EventHandler(this.OpenItem_Click);
            this.BackupItem.Click += new System.EventHandler(this.BackupItem_Click);
            this.ExportTxtItem.Click += new System.EventHandler(this.ExportTxtItem_Click);
            this.ExportCsvItem.Click += new System.EventHandler(this.ExportCsvItem_Click);
            this.ExportHtmItem.Click += new System.EventHandler(this.ExportHtmItem_Click);
            this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
            this.helpButton.SubItems.AddRange(new ToolStripItem[] { this.buttonItem4, this.buttonItem2 });
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            this.buttonItem4.Click += new System.EventHandler(this.buttonItem4_Click);
            this.buttonItem2.Click += new System.EventHandler(this.buttonItem2_Click);
            // listView1
            this.listView1.Name = "listView1";
            this.listView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listView1.Location = new Point(12, 32);
            this.listView1.Size = new Size(560, 300);
            this.listView1.View = View.Details;
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.Columns.Add("联系人", 140);
            this.listView1.Columns.Add("飞信号", 120);
            this.listView1.Columns.Add("消息数", 80);
            this.listView1.Columns.Add("最后时间", 160);
            this.listView1.ColumnClick += new ColumnClickEventHandler(this.listView1_ColumnClick);
            // pictureBox4
            this.pictureBox4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.pictureBox4.Location = new Point(12, 342);
            this.pictureBox4.Size = new Size(88, 31);
            this.pictureBox4.Click += new System.EventHandler(this.pictureBox4_Click);
            // linkLabel2
            this.linkLabel2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.linkLabel2.Location = new Point(110, 350);
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.Text = "访问论坛";
            this.linkLabel2.Click += new System.EventHandler(this.linkLabel2_Click);
            // textBox4
            this.textBox4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.textBox4.Location = new Point(180, 346);
            this.textBox4.Size = new Size(200, 21);
            this.textBox4.ReadOnly = true;
            this.textBox4.Text = "http://forum.example";
            this.textBox4.MouseDoubleClick += new MouseEventHandler(this.textBox4_MouseDoubleClick);
            // passwordTextBox
            this.passwordTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.passwordTextBox.Location = new Point(432, 346);
            this.passwordTextBox.Size = new Size(140, 21);
            this.passwordTextBox.UseSystemPasswordChar = true;
            // mainFrm
            this.ClientSize = new Size(584, 385);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.linkLabel2);
            this.Controls.Add(this.textBox4);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.bar1);
            this.MainMenuStrip = this.bar1;
            this.Text = "飞信聊天记录备份";
        }

        private Bar bar1;
        private ButtonItem fileButton;
        private ButtonItem OpenItem;
        private ButtonItem BackupItem;
        private ButtonItem ExportTxtItem;
        private ButtonItem ExportCsvItem;
        private ButtonItem ExportHtmItem;
        private ButtonItem exitButton;
        private ButtonItem helpButton;
        private ButtonItem buttonItem4;
        private ButtonItem buttonItem2;
        private ListView listView1;
        private PictureBox pictureBox4;
        private LinkLabel linkLabel2;
        private TextBox textBox4;
        private TextBox passwordTextBox;
        private FolderBrowserDialog folderBrowserDialog;
    }
}
