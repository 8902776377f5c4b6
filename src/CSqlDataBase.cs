/*
 * Keeps one SQLite connection in a static field that every method shares, so the whole program has
 * at most one data base file open. Open must succeed before InsertRow, ClearTable and GetRowsCount
 * can reach a table, and Close disposes the connection and clears the field. Every method except
 * GetRowsCount reports through its returned string: "OK" on success, or the exception's message
 * instead of throwing.
 */
using System;
using Mono.Data.Sqlite;

namespace StoreAnalogValues002
{
    // the data base file that stores the readings, one table per AD channel
    public class CSqlDataBase
    {
        static SqliteConnection mo_connection = null;

        public static bool IsOpen
        {
            get { return (null != mo_connection); }
        }

        /// <summary>
        /// Creates the tables ADC0 to ADC7 on each Open if they are absent, so a new or an existing
        /// file is ready for channels 0..7. A file that is no SQLite data base fails here, either
        /// in Open or at the first CREATE.
        /// </summary>
        public static string Open(string s_file_name)
        {
            SqliteConnection o_connection = new SqliteConnection("Data Source=" + s_file_name);

            try
            {
                o_connection.Open();
                for (int i = 0; i < 8; i++)
                {
                    Execute(o_connection, "CREATE TABLE IF NOT EXISTS ADC" + i.ToString() +
                        " (Time DATETIME DEFAULT (datetime('now', 'localtime')), Name TEXT, Value INTEGER, Scaled REAL)");
                }
            }
            catch (Exception ex)
            {
                // mo_connection is assigned only after all eight CREATE statements have run, so
                // IsOpen never becomes true for a file whose tables could not be made, and a
                // failed Open leaves the field as it was.
                o_connection.Dispose();
                return ex.Message;
            }
            mo_connection = o_connection;
            return "OK";
        }

        public static string Close()
        {
            try
            {
                mo_connection.Dispose();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                // The field is cleared even when Dispose throws, so IsOpen is false afterwards in
                // every case; calling Close while closed returns the null reference's message
                // instead of OK.
                mo_connection = null;
            }
            return "OK";
        }

        public static long GetRowsCount(int i_channel)
        {
            // A closed data base counts as zero rows rather than throwing. The table name is built
            // from i_channel, so only 0..7 name a table that Open created.
            if (!IsOpen)
            {
                return 0;
            }

            using (SqliteCommand o_command = new SqliteCommand("SELECT COUNT(*) FROM ADC" + i_channel.ToString(), mo_connection))
            {
                return Convert.ToInt64(o_command.ExecuteScalar());
            }
        }

        public static string InsertRow(string s_channel, string s_name, string s_value, string s_scaled)
        {
            try
            {
                // The values go in as parameters, so a name such as Flow's needs no quoting. The
                // strings "512" and "2.5" fall under the INTEGER and REAL column affinity, and
                // Time takes its local-time default.
                using (SqliteCommand o_command = new SqliteCommand("INSERT INTO ADC" + s_channel + " (Name, Value, Scaled) VALUES (@name, @value, @scaled)", mo_connection))
                {
                    o_command.Parameters.AddWithValue("@name", s_name);
                    o_command.Parameters.AddWithValue("@value", s_value);
                    o_command.Parameters.AddWithValue("@scaled", s_scaled);
                    o_command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "OK";
        }

        public static string ClearTable(int i_channel)
        {
            try
            {
                // Deletes every row of one channel but keeps the table, so later inserts need no
                // new Open.
                Execute(mo_connection, "DELETE FROM ADC" + i_channel.ToString());
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "OK";
        }

        static void Execute(SqliteConnection o_connection, string s_sql)
        {
            using (SqliteCommand o_command = new SqliteCommand(s_sql, o_connection))
            {
                o_command.ExecuteNonQuery();
            }
        }
    }
}
