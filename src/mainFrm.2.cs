using System ;
using System.Collections.Generic ;
using System.IO ;
using DevComponents.DotNetBar ;
using System.Text ;
using System.Windows.Forms ;
using ICSharpCode.SharpZipLib.Zip ;

namespace fetionBackUp
{
    public partial class mainFrm : Form
    {
    }

    public class ListViewColumnSorter : System.Collections.IComparer
    {
        private int ColumnToSort ;
        private System.Windows.Forms.SortOrder OrderOfSort ;
        private System.Collections.CaseInsensitiveComparer ObjectCompare ;

        public ListViewColumnSorter ()
        {
            ColumnToSort = 0 ;
            OrderOfSort = System.Windows.Forms.SortOrder.None ;
            ObjectCompare = new System.Collections.CaseInsensitiveComparer () ;
        }
        public int Compare ( object x, object y )
        {
            int compareResult ;
            decimal dec = 0 ;
            // Only x's cell is tested as a number or a date; y's cell is parsed below with the
            // throwing Parse calls, so a column mixing numbers or dates with plain text throws
            // during sorting.
            bool flag = Decimal.TryParse ( ( ( System.Windows.Forms.ListViewItem )x ).SubItems [ ColumnToSort ].Text, out dec ) ;
            DateTime dt = DateTime.Now ;
            bool isDt = DateTime.TryParse ( ( ( System.Windows.Forms.ListViewItem )x ).SubItems [ ColumnToSort ].Text, out dt ) ;
            if ( flag && ( OrderOfSort != System.Windows.Forms.SortOrder.Descending ) )
            {
                // Decimal.TryParse accepts values Int32.Parse rejects, such as "1.5" or
                // "3000000000", so a column holding them throws FormatException or
                // OverflowException here.
                decimal v1 = ( decimal )Int32.Parse ( ( ( System.Windows.Forms.ListViewItem )x ).SubItems [ ColumnToSort ].Text ) ;
                decimal v2 = ( decimal )Int32.Parse ( ( ( System.Windows.Forms.ListViewItem )y ).SubItems [ ColumnToSort ].Text ) ;
                if ( v2 > v1 )
                    compareResult = -1 ;
                else if ( v2 < v1 )
                    compareResult = 1 ;
                else
                    compareResult = 0 ;
            }
            else if ( isDt )
            {
                // Date text is parsed with the current culture, so the same file can sort
                // differently on machines with other regional settings.
                DateTime dt1 = DateTime.Parse ( ( ( System.Windows.Forms.ListViewItem )x ).SubItems [ ColumnToSort ].Text ) ;
                DateTime dt2 = DateTime.Parse ( ( ( System.Windows.Forms.ListViewItem )y ).SubItems [ ColumnToSort ].Text ) ;
                compareResult = DateTime.Compare ( dt1, dt2 ) ;
            }
            else
            {
                // Text falls back to a culture-sensitive, case-sensitive compare; ObjectCompare is
                // created but never used.
                compareResult = System.String.Compare ( ( ( System.Windows.Forms.ListViewItem )x ).SubItems [ ColumnToSort ].Text,
                ( ( System.Windows.Forms.ListViewItem )y ).SubItems [ ColumnToSort ].Text ) ;
            }

            // For a numeric column the result above is discarded and recomputed in ascending
            // sense, then negated, so every branch ends up reversed the same way.
            if ( OrderOfSort == System.Windows.Forms.SortOrder.Descending )
            {
                if ( flag )
                {
                    Int32 int1 = Int32.Parse ( ( ( System.Windows.Forms.ListViewItem )x ).SubItems [ ColumnToSort ].Text ) ;
                    Int32 int2 = Int32.Parse ( ( ( System.Windows.Forms.ListViewItem )y ).SubItems [ ColumnToSort ].Text ) ;
                    if ( int1 > int2 )
                        compareResult = 1 ;
                    else if ( int1 < int2 )
                        compareResult = -1 ;
                    else
                        compareResult = 0 ;
                }
                // Flipping the sign turns the ascending result into descending order; with
                // SortOrder.None the result is left ascending.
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

		public static List<string[]> ReadCSV(string filePathName)
		{
			List<string[]> ls = new List<string[]>();
			StreamReader sr = new StreamReader(filePathName);
			string strline = "";
			while (strline != null)
			{
				// Empty lines are skipped, so blank rows are not kept.
				strline = sr.ReadLine(); if (strline != null && strline.Length > 0)
					ls.Add(strline.Split(','));
			}
			sr.Close();
			return ls;
		}
		public static void WriteCSV(string filePathName, List<string[]> ls)
		{
			WriteCSV(filePathName, false, ls);
		}
		public static void WriteCSV(string filePathName, bool append, List<string[]> ls)
		{
			// Encoding.Default is the system ANSI code page, so text is written in the machine's
			// local encoding.
			StreamWriter sw = new StreamWriter(filePathName, append, Encoding.Default);
			foreach (String[] line in ls)
			{
				// Fields are joined as they are, without quoting, so a field containing a comma
				// reads back as several cells.
				sw.WriteLine(String.Join(",", line));
			}

			sw.Flush();
			sw.Close();
		}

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
