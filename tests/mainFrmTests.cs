/*
 * Drives the main form end to end against a temporary SQLite history file filled from two SQL
 * scripts, checking the contact list, the message query, the text, CSV and HTML exports, column
 * sorting and the zip backup. xUnit makes a new instance for each test, so the constructor builds
 * a fresh account folder and opens it in the shown form, and Dispose closes the form and deletes
 * the folder. Exports run through the real menu items, with a timer clicking OK on the forms they
 * open. Results are then read back from the folder each command wrote into. Parallel runs are off
 * because Application.OpenForms is shared by the whole process, and Run would click through other
 * tests' forms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace fetionBackUp.Tests
{
    public class mainFrmTests : IDisposable
    {
        /// <summary>
        /// A random name under the temp folder, so no test sees another's files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly string history;
        readonly mainFrm form = new mainFrm();
        /// <summary>
        /// Type names of the forms that the timer in Run answered, so a test can check which
        /// prompts appeared.
        /// </summary>
        readonly List<string> answered = new List<string>();

        public mainFrmTests()
        {
            // The sample account laid out as the Fetion client keeps it: <number>/history.dat.
            history = Path.Combine(dir, "900000001", "history.dat");
            // SQLite creates only the file, so the account folder has to exist first.
            Directory.CreateDirectory(Path.GetDirectoryName(history));
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + history))
            {
                c.Open();
                // The schema script must run before the sample rows can be inserted.
                foreach (string sql in new[] { "history.sql", "sample.sql" })
                    new SQLiteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sql)), c).ExecuteNonQuery();
            }
            form.Show();
            form.OpenHistory(history);
        }

        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(dir, true);
        }

        ListView List
        {
            // Looked up by control name, since the list view field is private to the form.
            get { return (ListView)form.Controls["listView1"]; }
        }

        // Selects the contacts with these numbers and runs a 文件 menu command, answering its folder
        // dialog with a new folder and its message box with OK, noting the forms answered; returns that folder.
        string Run(string item, params string[] tels)
        {
            // Named after the menu item; CreateDirectory doesn't fail on an existing folder, so
            // calling Run twice with one item reuses it.
            string outDir = Directory.CreateDirectory(Path.Combine(dir, item)).FullName;
            // Every item is set, so any item whose number isn't given ends up deselected; with no
            // numbers, nothing is selected.
            foreach (ListViewItem i in List.Items)
                i.Selected = tels.Contains(i.Tag);
            // The dialog is a private field, so reflection sets the path the command receives as
            // the chosen folder.
            FieldInfo dialog = typeof(mainFrm).GetField("folderBrowserDialog", BindingFlags.NonPublic | BindingFlags.Instance);
            ((FolderBrowserDialog)dialog.GetValue(form)).SelectedPath = outDir;
            // A WinForms timer ticks on this thread, so it fires only while a modal form opened by
            // the command pumps messages, and the using block stops it once the click returns.
            using (Timer timer = new Timer { Interval = 300 })
            {
                timer.Tick += delegate
                {
                    // The list is copied first, because clicking OK closes a form and would change
                    // OpenForms during the loop; the main form itself is skipped.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        answered.Add(f.GetType().Name);
                        foreach (Button ok in f.Controls.OfType<Button>().Where(b => b.Text == "OK").ToList())
                            ok.PerformClick();
                    }
                };
                timer.Start();
                ((ToolStripMenuItem)form.MainMenuStrip.Items[0]).DropDownItems[item].PerformClick();
            }
            return outDir;
        }

        // Adds a contact with one message from it and lists the history again.
        void AddContact(string sid, string name)
        {
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + history))
            {
                c.Open();
                // The new contact sends one message to the account's own number, so it has a
                // message to be listed by.
                SQLiteCommand cmd = new SQLiteCommand("INSERT INTO Contact VALUES (@sid, @name); INSERT INTO History (SenderSid, SenderName, Content, ReceiverSid, ReceiverName, MessageTime) VALUES (@sid, @name, '你好', '900000001', '我', '2026-04-01 10:00:00')", c);
                cmd.Parameters.AddWithValue("@sid", sid);
                cmd.Parameters.AddWithValue("@name", name);
                cmd.ExecuteNonQuery();
            }
            form.OpenHistory(history);
        }

        static string Rows(DataTable dt)
        {
            // Columns 6, 2 and 3 are MessageTime, SenderName and Content, so each row reads as
            // time, sender, colon and content, with rows joined by a bar.
            return string.Join("|", dt.Rows.Cast<DataRow>().Select(dr => dr[6] + " " + dr[2] + ":" + dr[3]));
        }

        [Fact]
        public void OpenListsEachContactWithMessages()
        {
            // The constructor already opened the file, so exactly three rows here shows that
            // reopening replaces the list instead of appending to it.
            form.OpenHistory(history);
            // Each row is its four cells plus the Tag, which holds the contact's number; ordering
            // by that field keeps the check independent of the list's own order.
            Assert.Equal(new[] { "安琪 900000011 3 2026-03-05 08:02:30 900000011", "李明 900000012 10 2026-01-20 09:15:00 900000012", "王芳 900000013 2 2026-02-11 20:05:00 900000013" },
                List.Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)) + " " + i.Tag).OrderBy(s => s.Split(' ')[1]));
        }

        [Fact]
        public void GetMymsgReturnsOneContactsMessagesOldestFirst()
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + history))
            {
                conn.Open();
                // One DataSet is reused: getMymsg clears its tables, so Tables[0] is always the
                // latest result.
                DataSet ds = new DataSet();
                Assert.Equal(3, FeitionBackupClass.getMymsg(conn, ds, "900000011").Rows.Count);
                // Messages in both directions come back, ordered by MessageTime.
                Assert.Equal("2026-02-11 20:00:00 王芳:生日快乐|2026-02-11 20:05:00 我:谢谢你", Rows(FeitionBackupClass.getMymsg(conn, ds, "900000013")));
            }
        }

        [Fact]
        public void ExportTxtWritesBothContactsMessages()
        {
            string txt = File.ReadAllText(Path.Combine(Run("ExportTxtItem", "900000012", "900000013"), "李明.txt"));
            // Each section is a dashed rule, the contact line and another rule; each message is
            // then a time and sender line, a content line and a blank line, all ending in CRLF.
            Assert.StartsWith("--------------------------------------------------\r\n消息对象：李明\r\n--------------------------------------------------\r\n2026-01-01 00:00:05 李明\r\n新年快乐\r\n\r\n", txt);
            Assert.EndsWith("消息对象：王芳\r\n--------------------------------------------------\r\n2026-02-11 20:00:00 王芳\r\n生日快乐\r\n\r\n2026-02-11 20:05:00 我\r\n谢谢你\r\n\r\n", txt);
            Assert.Contains("2026-01-20 09:15:00 我\r\n去！\r\n\r\n", txt);
            // A name that a file name can't hold as it is.
            AddContact("900000015", "张伟/销售部");
            // The slash becomes an underscore in the file name only; the text keeps the name as
            // stored.
            Assert.Contains("张伟/销售部\r\n你好", File.ReadAllText(Path.Combine(Run("ExportTxtItem", "900000015"), "张伟_销售部.txt")));
        }

        [Fact]
        public void ExportCsvQuotesFieldsThatHoldSeparators()
        {
            // Splitting on line feed alone means a break inside a quoted field spreads one record
            // over two pieces.
            string[] csv = File.ReadAllText(Path.Combine(Run("ExportCsvItem", "900000011", "900000012"), "安琪.csv")).Split('\n');
            Assert.Equal(16, csv.Length);
            Assert.Equal("联系人,时间,发送人,内容", csv[0]);
            // A field holding a comma or quote is wrapped in quotes with its inner quotes doubled,
            // and its line break stays inside them.
            Assert.Equal("安琪,2026-03-05 08:02:30,我,\"好的,\"\"明天\"\"见", csv[3]);
            Assert.Equal("不见不散\"", csv[4]);
            // Fields with no separators stay bare, markup included.
            Assert.Equal("李明,2026-01-09 10:00:00,李明,<b>重要</b>：周五开会", csv[7]);
            Assert.Equal("李明,2026-01-20 09:15:00,我,去！", csv[14]);
        }

        [Fact]
        public void ExportHtmlLinksCountsToEncodedMessages()
        {
            string outDir = Run("ExportHtmItem", "900000012", "900000013");
            string date = DateTime.Now.ToString("yyyy-MM-dd");
            string messages = File.ReadAllText(Path.Combine(outDir, "feixinBackUp" + date + ".html"));
            string counts = File.ReadAllText(Path.Combine(outDir, "feixinBackUpOfContents" + date + ".html"));
            // The messages page anchors each contact by number and HTML-encodes the content, so
            // markup shows as text.
            Assert.Contains("<a name='900000013'></a>", messages);
            Assert.Contains("&lt;b&gt;", messages);
            Assert.DoesNotContain("<b>重要", messages);
            // The contents page links each contact to that anchor; for the ten-message contact,
            // its counts read five, five and ten.
            Assert.Contains("href='feixinBackUp" + date + ".html#900000013'>", counts);
            Assert.Contains("<td class='B' align='right'>5</td><td class='B' align='right'>5</td><td class='B' align='right'>10</td>", counts);
        }

        [Fact]
        public void ExportsWithNoContactSelectedWriteNothing()
        {
            foreach (string item in new[] { "ExportTxtItem", "ExportCsvItem", "ExportHtmItem" })
                Assert.Empty(Directory.GetFiles(Run(item)));
            // No message box was answered, so nothing prompts when nothing is selected.
            Assert.DoesNotContain("MessageBoxForm", answered);
        }

        [Fact]
        public void ColumnClickSortsNumbersDatesAndTextBothWays()
        {
            // OnColumnClick is protected, and invoking it raises ColumnClick just as a header
            // click would.
            MethodInfo onColumnClick = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);
            Func<int, string> click = column =>
            {
                onColumnClick.Invoke(List, new object[] { new ColumnClickEventArgs(column) });
                return string.Join(",", List.Items.Cast<ListViewItem>().Select(i => i.Text));
            };
            // Counts 2, 3 and 10 sort as numbers, where text order would put 10 first; a second
            // click on the same column reverses the order.
            Assert.Equal("王芳,安琪,李明", click(2));
            Assert.Equal("李明,安琪,王芳", click(2));
            // A click on a different column starts ascending again; the last-time column sorts as
            // dates.
            Assert.Equal("李明,王芳,安琪", click(3));
            Assert.Equal("安琪,王芳,李明", click(3));
            Assert.Equal("安琪,李明,王芳", click(0));
            Assert.Equal("王芳,李明,安琪", click(0));
            // A number beyond Int32, and names that read as a number and a date beside plain text.
            AddContact("3000000015", "10086");
            AddContact("3000000016", "2008-08-08");
            Assert.Equal("安琪,李明,王芳,10086,2008-08-08", click(1));
            Assert.Equal("2008-08-08,10086,王芳,李明,安琪", click(1));
            Assert.Equal("10086,2008-08-08,安琪,李明,王芳", click(0));
            Assert.Equal("王芳,李明,安琪,2008-08-08,10086", click(0));
        }

        [Fact]
        public void ZipBackupKeepsRelativeNamesAndPassword()
        {
            string account = Path.GetDirectoryName(history);
            // A nested file checks that entries keep their subfolder path.
            Directory.CreateDirectory(Path.Combine(account, "sub"));
            File.WriteAllText(Path.Combine(account, "sub", "note.txt"), "备份");
            foreach (string password in new[] { "pw", "" })
            {
                string zip = Path.Combine(dir, "backup" + password + ".zip");
                // dlZipDir takes the source folder, the zip path and the password in one array.
                new Myzip().dlZipDir(new[] { account, zip, password });
                ZipFile zf = new ZipFile(zip);
                // Entry names are relative to the account folder and use forward slashes.
                Assert.Equal(new[] { "history.dat", "sub/note.txt" }, zf.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n));
                ZipEntry note = zf.GetEntry("sub/note.txt");
                // An empty password must leave the entries unencrypted.
                Assert.Equal(password != "", note.IsCrypted);
                zf.Password = password;
                Assert.Equal("备份", new StreamReader(zf.GetInputStream(note)).ReadToEnd());
                zf.Close();
            }
        }
    }
}
