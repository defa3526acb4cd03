/*
 * Lets the user open a chat-history SQLite database, list its contacts in a sortable list view,
 * zip the folder holding it, and gather the selected contacts' messages into rows for CSV output.
 * The connection opened by OpenHistory is shared state: backup and PrepareCSVData both use it, so
 * a file must be opened first. Each list item's Tag carries the contact Sid that PrepareCSVData
 * passes on to fetch messages. Column clicks drive ListViewColumnSorter, which compares cells as
 * numbers, dates or text. CSVUtil reads and writes comma-separated rows and quotes fields on
 * write.
 */
using System ;
using System.Collections.Generic ;
using System.IO ;
using DevComponents.DotNetBar ;
using System.Text ;
using System.Windows.Forms ;
using ICSharpCode.SharpZipLib.Zip ;
using System.Data ;
using System.Data.SQLite ;

namespace fetionBackUp
{
    public partial class mainFrm : Form
    {
        /// <summary>
        /// Null until the first OpenHistory call, which BackupItem_Click checks; it then stays open
        /// until the next file replaces it.
        /// </summary>
        private SQLiteConnection conn ;
        /// <summary>
        /// Handed to every getMymsg call in PrepareCSVData.
        /// </summary>
        private DataSet ds = new DataSet () ;
        private ListViewColumnSorter sorter = new ListViewColumnSorter () ;

        public mainFrm ()
        {
            InitializeComponent () ;
            // Column clicks re-sort the list through this comparer.
            listView1.ListViewItemSorter = sorter ;
        }

        private void OpenItem_Click ( object sender, EventArgs e )
        {
            OpenFileDialog dlg = new OpenFileDialog () ;
            dlg.Filter = "飞信聊天记录|history.dat" ;
            if ( dlg.ShowDialog () == DialogResult.OK )
                OpenHistory ( dlg.FileName ) ;
        }

        // Opens a history.dat in place of the one open before and lists one item per contact that has messages.
        internal void OpenHistory ( string fileName )
        {
            // Closing the old connection before replacing it keeps only one history file open at a
            // time.
            if ( conn != null )
                conn.Close () ;
            conn = new SQLiteConnection ( "Data Source=" + fileName ) ;
            conn.Open () ;
            DataTable dt = new DataTable () ;
            // Each contact is joined to every message it sent or received, so COUNT(*) is its
            // message total and MAX(MessageTime) its latest message time; contacts with no
            // messages fall out of the inner join.
            new SQLiteDataAdapter ( "SELECT Name, Sid, COUNT(*), MAX(MessageTime) FROM Contact JOIN History ON Sid IN (SenderSid, ReceiverSid) GROUP BY Sid", conn ).Fill ( dt ) ;
            listView1.Items.Clear () ;
            foreach ( DataRow dr in dt.Rows )
            {
                ListViewItem item = new ListViewItem ( new string [] { dr [ 0 ].ToString (), dr [ 1 ].ToString (), dr [ 2 ].ToString (), dr [ 3 ].ToString () } ) ;
                // The Sid kept in the Tag is what PrepareCSVData looks messages up by, whatever
                // order the list has been sorted into.
                item.Tag = dr [ 1 ].ToString () ;
                listView1.Items.Add ( item ) ;
            }
        }

        // Zips the account folder that holds the open history.dat, with the password box's text.
        private void BackupItem_Click ( object sender, EventArgs e )
        {
            if ( conn == null )
                return ;
            SaveFileDialog dlg = new SaveFileDialog () ;
            dlg.Filter = "zip|*.zip" ;
            if ( dlg.ShowDialog () == DialogResult.OK )
            {
                // The whole folder is archived, not just history.dat; the target path and the
                // password go in as the second and third array elements.
                new Myzip ().dlZipDir ( new string [] { Path.GetDirectoryName ( conn.FileName ), dlg.FileName, passwordTextBox.Text } ) ;
                MessageBox.Show ( "账户备份成功！！" ) ;
            }
        }

        private void listView1_ColumnClick ( object sender, ColumnClickEventArgs e )
        {
            // A second click on a column already sorted ascending flips it to descending; any
            // other click, including one on a descending column, sorts that column ascending.
            if ( e.Column == sorter.SortColumn && sorter.Order == System.Windows.Forms.SortOrder.Ascending )
                sorter.Order = System.Windows.Forms.SortOrder.Descending ;
            else
            {
                sorter.SortColumn = e.Column ;
                sorter.Order = System.Windows.Forms.SortOrder.Ascending ;
            }
            listView1.Sort () ;
        }

        // Title row, then one row per message of each selected contact: contact, time, sender, content.
        private List<string []> PrepareCSVData ()
        {
            List<string []> ls = new List<string []> () ;
            ls.Add ( new string [] { "联系人", "时间", "发送人", "内容" } ) ;
            foreach ( ListViewItem item in listView1.SelectedItems )
            {
                // item.Text is the contact name from the first column; columns 6, 2 and 3 of each
                // returned row fill time, sender and content.
                foreach ( DataRow dr in FeitionBackupClass.getMymsg ( conn, ds, item.Tag.ToString () ).Rows )
                    ls.Add ( new string [] { item.Text, dr [ 6 ].ToString (), dr [ 2 ].ToString (), dr [ 3 ].ToString () } ) ;
            }
            return ls ;
        }
    }

    /// <summary>
    /// Compares two ListViewItems by the text of the subitem at SortColumn, trying numbers, then
    /// dates, then plain text.
    /// </summary>
    public class ListViewColumnSorter : System.Collections.IComparer
    {
        private int ColumnToSort ;
        private System.Windows.Forms.SortOrder OrderOfSort ;
        private System.Collections.CaseInsensitiveComparer ObjectCompare ;

        public ListViewColumnSorter ()
        {
            ColumnToSort = 0 ;
            // With None the comparison runs as ascending, since only Descending negates the
            // result.
            OrderOfSort = System.Windows.Forms.SortOrder.None ;
            ObjectCompare = new System.Collections.CaseInsensitiveComparer () ;
        }
        public int Compare ( object x, object y )
        {
            int compareResult ;
            decimal dec = 0 ;
            // Both cells are tested as a number or a date, so a column mixing numbers or dates
            // with plain text compares those pairs as text.
            bool isNum = Decimal.TryParse ( ( ( System.Windows.Forms.ListViewItem )x ).SubItems [ ColumnToSort ].Text, out dec ) && Decimal.TryParse ( ( ( System.Windows.Forms.ListViewItem )y ).SubItems [ ColumnToSort ].Text, out dec ) ;
            DateTime dt = DateTime.Now ;
            bool isDt = DateTime.TryParse ( ( ( System.Windows.Forms.ListViewItem )x ).SubItems [ ColumnToSort ].Text, out dt ) && DateTime.TryParse ( ( ( System.Windows.Forms.ListViewItem )y ).SubItems [ ColumnToSort ].Text, out dt ) ;
            // Example: counts "9" and "10" both parse as decimals, so 9 sorts before 10, whereas a
            // text comparison would put "10" first.
            if ( isNum && ( OrderOfSort != System.Windows.Forms.SortOrder.Descending ) )
            {
                decimal v1 = Decimal.Parse ( ( ( System.Windows.Forms.ListViewItem )x ).SubItems [ ColumnToSort ].Text ) ;
                decimal v2 = Decimal.Parse ( ( ( System.Windows.Forms.ListViewItem )y ).SubItems [ ColumnToSort ].Text ) ;
                if ( v2 > v1 )
                    compareResult = -1 ;
                else if ( v2 < v1 )
                    compareResult = 1 ;
                else
                    compareResult = 0 ;
            }
            else if ( isDt )
            {
                // Reached for dates, and also for numeric cells in a descending sort, whose result
                // is replaced below.
                DateTime dt1 = DateTime.Parse ( ( ( System.Windows.Forms.ListViewItem )x ).SubItems [ ColumnToSort ].Text ) ;
                DateTime dt2 = DateTime.Parse ( ( ( System.Windows.Forms.ListViewItem )y ).SubItems [ ColumnToSort ].Text ) ;
                compareResult = DateTime.Compare ( dt1, dt2 ) ;
            }
            else
            {
                // Culture-aware, case-sensitive string comparison of the two cells.
                compareResult = System.String.Compare ( ( ( System.Windows.Forms.ListViewItem )x ).SubItems [ ColumnToSort ].Text,
                ( ( System.Windows.Forms.ListViewItem )y ).SubItems [ ColumnToSort ].Text ) ;
            }

            if ( OrderOfSort == System.Windows.Forms.SortOrder.Descending )
            {
                // Numeric cells are compared again here because the first branch skips them when
                // sorting descending.
                if ( isNum )
                {
                    decimal dec1 = Decimal.Parse ( ( ( System.Windows.Forms.ListViewItem )x ).SubItems [ ColumnToSort ].Text ) ;
                    decimal dec2 = Decimal.Parse ( ( ( System.Windows.Forms.ListViewItem )y ).SubItems [ ColumnToSort ].Text ) ;
                    if ( dec1 > dec2 )
                        compareResult = 1 ;
                    else if ( dec1 < dec2 )
                        compareResult = -1 ;
                    else
                        compareResult = 0 ;
                }
                // Example: descending on 9 and 10 gives -1, negated to 1, so 10 comes first.
                compareResult *= -1 ;
            }

            return compareResult ;
        }
        public int SortColumn
        {
            set
            {
                ColumnToSort = value ;
            }
            get
            {
                return ColumnToSort ;
            }
        }
        public System.Windows.Forms.SortOrder Order
        {
            set
            {
                OrderOfSort = value ;
            }
            get
            {
                return OrderOfSort ;
            }
        }

    }

	internal class CSVUtil
	{
		private CSVUtil()
		{ }

		/// <summary>
		/// Each non-empty line becomes one array by splitting at every comma, with quote characters
		/// kept as text; blank lines are skipped and reading stops when ReadLine returns null at
		/// end of file.
		/// </summary>
		public static List<string[]> ReadCSV(string filePathName)
		{
			List<string[]> ls = new List<string[]>();
			StreamReader sr = new StreamReader(filePathName);
			string strline = "";
			while (strline != null)
			{
				strline = sr.ReadLine(); if (strline != null && strline.Length > 0)
					ls.Add(strline.Split(','));
			}
			sr.Close();
			return ls;
		}
		public static void WriteCSV(string filePathName, List<string[]> ls)
		{
			// Overwrites any existing file rather than appending.
			WriteCSV(filePathName, false, ls);
		}
		public static void WriteCSV(string filePathName, bool append, List<string[]> ls)
		{
			// Encoding.Default is the system's ANSI code page, so the Chinese title row from
			// PrepareCSVData is written in that encoding rather than UTF-8.
			StreamWriter sw = new StreamWriter(filePathName, append, Encoding.Default);
			foreach (String[] line in ls)
			{
				// A field holding a comma, a double quote or a line break is quoted, with its
				// quotes doubled (RFC 4180); other fields are written as they are.
				sw.WriteLine(String.Join(",", Array.ConvertAll(line, f => f.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0
					? f : "\"" + f.Replace("\"", "\"\"") + "\"")));
			}

			sw.Flush();
			sw.Close();
		}

		/// <summary>
		/// Holds two ints, a double and a string, each behind a plain get/set property.
		/// </summary>
		public class Row
		{
			private int column1;
			public int Column1
			{
				get { return column1; }
				set { column1 = value; }
			}

			private int column2;
			public int Column2
			{
				get { return column2; }
				set { column2 = value; }
			}

			private double column3;
			public double Column3
			{
				get { return column3; }
				set { column3 = value; }
			}

			private string column4;
			public string Column4
			{
				get { return column4; }
				set { column4 = value; }
			}
		}
	}
}
