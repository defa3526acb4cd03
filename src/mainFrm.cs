/*
 * Menu and toolbar handlers of the main form export the message records of the contacts selected
 * in listView1 to a folder the user picks, as plain text, CSV, or a pair of linked HTML pages.
 * Each export first asks for a folder through folderBrowserDialog and stops if the dialog is
 * cancelled or the path is blank. The text and HTML exports pass each selected item's Tag, with
 * the form's conn and ds, to FeitionBackupClass.getMymsg and read the returned rows by column
 * index. The CSV export leaves its content to PrepareCSVData and CSVUtil.WriteCSV. The other
 * handlers copy textBox4 to the clipboard, open web pages, exit the application, and release the
 * form's components.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using System.Net;
using DevComponents.DotNetBar;
using ICSharpCode.SharpZipLib.Zip;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Data;

namespace fetionBackUp 
{
    public partial class mainFrm : System.Windows.Forms.Form
    {
        #region 菜单操作相关

        /// <summary>
        /// Unlike the CSV and HTML exports, this one returns before the folder dialog is shown when
        /// nothing is selected.
        /// </summary>
        private void ExportTxtItem_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                return;
            }
            string strPath = "";
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK && folderBrowserDialog.SelectedPath.Trim() != "")
            {
                strPath = folderBrowserDialog.SelectedPath.Trim();
            }
            else
            {
                return;
            }
            if (listView1.SelectedItems.Count > 0)
            {
                string desktel = listView1.SelectedItems[0].Text;
                // The file is named after the first selected item's Text, with characters a file
                // name can't hold turned into '_', while each item's Tag is the key passed to getMymsg.
                string fileName = strPath + "\\" + string.Join("_", desktel.Split(Path.GetInvalidFileNameChars())) + ".txt";

                // Creating the file here only guarantees that it exists. The StreamWriter below
                // opens it for overwrite, so a file with the same name is replaced rather than
                // appended to.
                if (!File.Exists(fileName))
                {
                    File.Create(fileName).Close();
                }
                StringBuilder msg = new StringBuilder();

                // Each selected item adds a header block with its display Text. Each row then adds
                // two lines: columns 6 and 2 on the first line and column 3 on the next, followed
                // by a blank line. Rows keep the order in which getMymsg returns them.
                for (int jj = 0; jj < listView1.SelectedItems.Count; jj++)
                {
                    // desktel is reused here. From this point it holds the item's Tag, which is
                    // the lookup key, not the display Text used for the file name.
                    desktel = listView1.SelectedItems[jj].Tag.ToString();
                    DataTable dt = FeitionBackupClass.getMymsg(conn, ds, desktel);

                    msg.Append("--------------------------------------------------\r\n");
                    msg.Append("消息对象：" + listView1.SelectedItems[jj].Text + "\r\n");
                    msg.Append("--------------------------------------------------\r\n");

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = dt.Rows[i];
                        msg.Append(dr[6].ToString() + " " + dr[2].ToString() + "\r\n");
                        msg.Append(dr[3].ToString() + "\r\n\r\n");
                    }
                    
                }
                // The whole export is built in memory and written in one pass. StreamWriter(path)
                // writes UTF-8 and truncates any earlier content.
                StreamWriter sw = new StreamWriter(fileName);
                sw.Write(msg.ToString());
                sw.Close();
                MessageBox.Show("记录导出为TXT成功！！");
            }
        }

        /// <summary>
        /// The selection is checked only after the folder dialog, so with nothing selected the
        /// dialog still appears but no file is written.
        /// </summary>
        private void ExportCsvItem_Click(object sender, EventArgs e)
        {
            string strPath = "";
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK && folderBrowserDialog.SelectedPath.Trim() != "")
            {
                strPath = folderBrowserDialog.SelectedPath.Trim();
            }
            else
            {
                return;
            }
            if (listView1.SelectedItems.Count > 0)
            {
                string desktel = listView1.SelectedItems[0].Text;
                // The CSV is named after the first selected item's Text, with characters a file
                // name can't hold turned into '_', and its content comes from PrepareCSVData.
                string fileName = strPath + "\\" + string.Join("_", desktel.Split(Path.GetInvalidFileNameChars())) + ".csv";

                // The empty file is created before CSVUtil.WriteCSV receives the path. Which items
                // and fields end up in it is decided by PrepareCSVData.
                if (!File.Exists(fileName))
                {
                    File.Create(fileName).Close();
                }
                CSVUtil.WriteCSV(fileName, PrepareCSVData());
                MessageBox.Show("记录导出为CSV成功！！");
            }
        }

        /// <summary>
        /// Writes two pages into the chosen folder, both named with today's date: a messages page
        /// with one anchor per contact, and a contents page whose table counts each contact's
        /// messages and links to those anchors. Both writers use append false, so exporting again
        /// to the same folder on the same day overwrites both pages.
        /// </summary>
        private void ExportHtmItem_Click(object sender, EventArgs e)
        {
            string strPath = "";
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK && folderBrowserDialog.SelectedPath.Trim() != "")
            {
                strPath = folderBrowserDialog.SelectedPath.Trim();
            }
            else
            {
                return;
            }
            if (listView1.SelectedItems.Count > 0)
            {
                // This first value is never read, because the file names come from the date and
                // the loop sets desktel to each item's Tag before using it.
                string desktel = listView1.SelectedItems[0].Text;
                string tempDate = System.DateTime.Now.Date.ToString("yyyy-MM-dd");
                string fileName = strPath + "\\feixinBackUp" + tempDate + ".html";
                string contentsFileName = strPath + "\\feixinBackUpOfContents" + tempDate + ".html";

                if (!File.Exists(fileName))
                {
                    File.Create(fileName).Close();
                }
                if (!File.Exists(contentsFileName))
                {
                    File.Create(contentsFileName).Close();
                }
                StringBuilder messagePage = new StringBuilder();
                StringBuilder contentsPage = new StringBuilder();
                // Both pages begin with the same inline style sheet. Classes A, B, C and E are the
                // ones the headers, table rows and links below refer to.
                messagePage.Append("<!--         created by feixinBackUp 2.0           -->\r\n<!--           http://forum.example                 -->\r\n<html><head>\r\n<title>飞信聊天记录--Created by feixinBackUp 2.0</title>\r\n<style type='text/css'>H3 {color:white;background-color:#2255AA;align='center';} .A {color:white;background-color:#2255AA;font-size:12px;} .B {color:white;background-color:#2255CC;font-size:12px;} .C {color:white;background-color:#2255AA;font-size:12px;} .D {color:white;background-color:#E3EBF7;font-size:12px;} .E\t{color:white;text-decoration:underline;text-underline:single;} BODY {font-family:Arial,sans-serif;color:black;background-color:#E3EBF7;} B {font-family:Arial,sans-serif;color:black;background-color:#E3EBF7;} P {font-family:Arial,sans-serif;background:#E3EBF7;color:black;font-size:12px;}A {color : blue;}HR {color : #525D76;}DIV {color:white;background-color:#2255AA;} </style>\r\n</head><body>\r\n<div align='center'> <br/><h2 align='center'>飞信聊天记录</h2><p></p></div><br/>");
                contentsPage.Append("<!--         created by feixinBackUp 2.0           -->\r\n<!--           http://forum.example                 -->\r\n<html><head>\r\n<title>飞信聊天记录统计--Created by feixinBackUp 2.0</title>\r\n<style type='text/css'>H3 {color:white;background-color:#2255AA;align='center';} .A {color:white;background-color:#2255AA;font-size:12px;} .B {color:white;background-color:#2255CC;font-size:12px;} .C {color:white;background-color:#2255AA;font-size:12px;} .D {color:white;background-color:#E3EBF7;font-size:12px;} .E\t{color:white;text-decoration:underline;text-underline:single;} BODY {font-family:Arial,sans-serif;color:black;background-color:#E3EBF7;} B {font-family:Arial,sans-serif;color:black;background-color:#E3EBF7;} P {font-family:Arial,sans-serif;background:#E3EBF7;color:black;font-size:12px;}A {color : blue;}HR {color : #525D76;}DIV {color:white;background-color:#2255AA;} </style>\r\n</head><body>\r\n<div align='center'> <br/><h2 align='center'>飞信聊天记录统计</h2><p></p></div><br/>");

                // The table header has four columns: name, sent to, received from and total. The
                // loop appends one row per selected item.
                contentsPage.Append(@"<table width='100%' cellspacing='0' cellpadding='2'><tr><td class='A' colspan='4' align='center'>短信息数量</td></tr><tr><td class='A' align='left'>姓名</td><td class='A' align='right'>发送到</td><td class='A' align='right'>接收由</td><td class='A' align='right'>总数</td></tr>");
                
                for (int jj = 0; jj < listView1.SelectedItems.Count; jj++)
                {
                    int receivedCount = 0, sentCount = 0;
                    desktel = listView1.SelectedItems[jj].Tag.ToString();
                    DataTable dt = FeitionBackupClass.getMymsg(conn, ds, desktel);

                    // The encoded Tag serves as the anchor name on the messages page and as the
                    // link fragment on the contents page. Both use this same string, so each link
                    // finds its anchor.
                    string htmlTel = WebUtility.HtmlEncode(desktel);
                    messagePage.Append("<a name='" + htmlTel + "'></a>\r\n<div align='center' class='A'><br/>");
                    messagePage.Append("<h3 align='center'>" + WebUtility.HtmlEncode(listView1.SelectedItems[jj].Text) + "</h3><p></p></div>");
                    // i is declared outside the loop so that, once the loop ends, it holds the row
                    // count, which is reused below for sentCount and the total column.
                    int i;
                    for (i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = dt.Rows[i];
                        // Every value taken from the data table goes through HtmlEncode, so
                        // characters such as < or & in a name or message appear as text rather
                        // than being read as markup.
                        messagePage.Append("<p>(" + WebUtility.HtmlEncode(dr[6].ToString()) + ") <b>" + WebUtility.HtmlEncode(dr[2].ToString()) + ":</b><br/>");
                        messagePage.Append(WebUtility.HtmlEncode(dr[3].ToString()) + "<br/></p>");
                        // Rows whose dr[1] equals this item's Tag go into receivedCount, shown in the
                        // third column. The remaining rows go to the second column.
                        if (dr[1].ToString() == desktel)
                            receivedCount++;
                    }
                    string cname;
                    // Alternates row shading by position. Odd jj gives class C and even jj gives
                    // class B, so the first selected item (jj 0) is B and the second is C.
                    if (Convert.ToBoolean(jj % 2))
                    {
                        cname = "C";
                    }
                    else
                        cname = "B";
                    
                    // After the loop, i equals the row count, so sentCount counts the rows whose
                    // dr[1] differs from desktel. For example, 10 rows with 4 matching give
                    // receivedCount 4, sentCount 6 and a total of 10.
                    sentCount = i - receivedCount;
                    // The href is a relative file name built from the same tempDate as fileName.
                    // It resolves only while both pages stay together in one folder under their
                    // generated names.
                    contentsPage.Append("<tr><td class='" + cname + "' align='left'><a class='E' href='feixinBackUp" + WebUtility.HtmlEncode(tempDate) + ".html#" + htmlTel + "'>" + WebUtility.HtmlEncode(listView1.SelectedItems[jj].Text) + "</a></td>");
                    contentsPage.Append("<td class='" + cname + "' align='right'>" + sentCount.ToString() + "</td>");
                    contentsPage.Append("<td class='" + cname + "' align='right'>" + receivedCount.ToString() + "</td>");
                    contentsPage.Append("<td class='" + cname + "' align='right'>" + i.ToString() + "</td></tr>");
                }

                messagePage.Append("<hr/><p align='center'> 示例飞信聊天记录备份 feixinBackUp2.0<br/><a href='http://forum.example'>http://forum.example</a></p></p><p></p></body></html>");
                contentsPage.Append("</table><hr/><p align='center'> 示例飞信聊天记录备份 feixinBackUp1.8.30<br/><a href='http://forum.example'>http://forum.example</a></p></p><p></p></body></html>");

                // Encoding.Default writes in the system's default code page, which differs from
                // the UTF-8 used by the text export.
                StreamWriter sw = new StreamWriter(fileName, false, System.Text.Encoding.Default);
                sw.Write(messagePage.ToString());
                sw.Close();
                StreamWriter sw2 = new StreamWriter(contentsFileName, false, System.Text.Encoding.Default);
                sw2.Write(contentsPage.ToString());
                sw2.Close();
                MessageBox.Show("记录导出为HTML成功!");
            }
        }

        #endregion


        /// <summary>
        /// Runs only when textBox4 already has some selected text. It then selects the whole box
        /// and copies all of its content to the clipboard. With no selection it does nothing.
        /// </summary>
        private void textBox4_MouseDoubleClick(object sender, MouseEventArgs e)
        {

            if (textBox4.SelectedText != "")
            {
                textBox4.SelectAll();
                Clipboard.SetDataObject(textBox4.SelectedText);
            }

        }
        private void linkLabel2_Click(object sender, EventArgs e)
        {
            // Process.Start with a web address hands it to the shell, which opens it in the
            // default browser. The three handlers below work the same way.
            Process.Start("http://forum.example/bbs.php");
        }

        private void pictureBox4_Click(object sender, EventArgs e)
        {
            Process.Start("http://forum.example/bbs.php");
        }

        private void buttonItem4_Click(object sender, EventArgs e)
        {
            Process.Start("http://forum.example/thread-1764-1-1.html");
        }

        private void buttonItem2_Click(object sender, EventArgs e)
        {
            Process.Start("http://forum.example/thread-5722-1-1.html");
        }

        private void helpButton_Click(object sender, EventArgs e)
        {

        }

        private void exitButton_Click(object sender, EventArgs e)
        {
            // Application.Exit closes all of the application's forms and ends its message loop.
            Application.Exit();
        }

        protected override void Dispose(bool disposing)
        {
            // This follows the designer dispose pattern: components is released only when
            // disposing is true, meaning the call came from Dispose() rather than from a
            // finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
