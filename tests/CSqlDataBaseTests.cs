/*
 * Tests the static data base against fresh files in their own temporary folders. Rows are counted
 * per channel table, clearing one table leaves the others alone, and a closed data base counts
 * zero. A file that is not a data base makes Open return a message while IsOpen stays false.
 */
using System.IO;
using Xunit;

namespace StoreAnalogValues002
{
    public class CSqlDataBaseTests
    {
        [Fact]
        public void RowsAreCountedAndClearedPerChannel()
        {
            string s_file_name = Path.Combine(TestSupport.NewFolder(), "values.mdf");
            try
            {
                Assert.Equal("OK", CSqlDataBase.Open(s_file_name));
                Assert.True(CSqlDataBase.IsOpen);
                Assert.Equal("OK", CSqlDataBase.InsertRow("1", "ADC1", "512", "2.5"));
                Assert.Equal("OK", CSqlDataBase.InsertRow("1", "ADC1", "1023", "5"));
                Assert.Equal("OK", CSqlDataBase.InsertRow("6", "Flow's", "0", "0"));

                Assert.Equal(0, CSqlDataBase.GetRowsCount(0));
                Assert.Equal(2, CSqlDataBase.GetRowsCount(1));
                Assert.Equal(1, CSqlDataBase.GetRowsCount(6));

                Assert.Equal("OK", CSqlDataBase.ClearTable(1));
                Assert.Equal(0, CSqlDataBase.GetRowsCount(1));
                Assert.Equal(1, CSqlDataBase.GetRowsCount(6));
            }
            finally
            {
                // Close runs in finally, so a failed assertion does not leave the shared static
                // connection open for the next test.
                CSqlDataBase.Close();
            }

            Assert.False(CSqlDataBase.IsOpen);
            Assert.Equal(0, CSqlDataBase.GetRowsCount(6));
        }

        [Fact]
        public void FileThatIsNoDataBaseGivesMessage()
        {
            string s_file_name = Path.Combine(TestSupport.NewFolder(), "notes.mdf");
            // The file has to exist so that Open meets a non-SQLite file instead of creating a new
            // data base.
            File.WriteAllText(s_file_name, "These are notes, not a data base, and long enough to fill a header.\n");

            string s_message = CSqlDataBase.Open(s_file_name);

            Assert.NotEqual("OK", s_message);
            Assert.False(CSqlDataBase.IsOpen);
        }
    }
}
