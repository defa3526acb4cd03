using System.Data;
using System.Data.SQLite;

namespace fetionBackUp
{
    public class FeitionBackupClass
    {
        // Every message sent to or by contact desktel, oldest first, in the History columns:
        // Id, SenderSid, SenderName, Content, ReceiverSid, ReceiverName, MessageTime.
        public static DataTable getMymsg(SQLiteConnection conn, DataSet ds, string desktel)
        {
            SQLiteDataAdapter da = new SQLiteDataAdapter("SELECT * FROM History WHERE SenderSid = @tel OR ReceiverSid = @tel ORDER BY MessageTime, Id", conn);
            da.SelectCommand.Parameters.AddWithValue("@tel", desktel);
            ds.Tables.Clear();
            da.Fill(ds);
            return ds.Tables[0];
        }
    }
}
