/*
 * Round-trips one small table through the CSV, TXT and XLS filters via IFileFilter. RoundTrip
 * exports Rows to a uniquely named temp file, reopens it, imports, and deletes the file in
 * finally, even when a call throws. The CSV filter is also checked byte by byte on a MemoryStream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FilterInterface;
using Xunit;

namespace CoreSuite.Tests
{
    public class FileFilterTests
    {
        /// <summary>
        /// A header and three data rows. The empty Sample ID, the decimal 12.5 and the 0 test that
        /// blanks and points survive every format.
        /// </summary>
        private static readonly List<List<string>> Rows = new List<List<string>>
        {
            new List<string> { "Method", "Sample ID", "Volume" },
            new List<string> { "Assay", "S-001", "10" },
            new List<string> { "Assay", "", "12.5" },
            new List<string> { "Blank", "S-003", "0" },
        };

        private static List<List<string>> RoundTrip(IFileFilter filter, string extension)
        {
            // The Guid in N format, with no hyphens, keeps each call's file name unique; the
            // extension is passed per filter.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            try
            {
                using (var stream = new FileStream(file, FileMode.Create))
                    filter.Export(stream, Rows);
                using (var stream = new FileStream(file, FileMode.Open))
                    return filter.Import(stream);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void CsvExportThenImportGivesTheSameRows()
        {
            Assert.Equal(Rows, RoundTrip(new CSVFilter.CSVFilterClass(), ".csv"));
        }

        [Fact]
        public void TxtExportThenImportGivesTheSameRows()
        {
            Assert.Equal(Rows, RoundTrip(new TXTFilter.TXTFilterClass(), ".txt"));
        }

        [Fact]
        public void XlsExportThenImportGivesTheSameRows()
        {
            Assert.Equal(Rows, RoundTrip(new XLSFilter.XLSFilterClass(), ".xls"));
        }

        [Fact]
        public void CsvExportSkipsEmptyRowsAndImportSplitsOnCommas()
        {
            var filter = new CSVFilter.CSVFilterClass();
            var stream = new MemoryStream();
            filter.Export(stream, new List<List<string>> { new List<string> { "a", "b" }, new List<string>(), new List<string> { "c", "d" } });
            // The expected text uses the platform newline and has no line for the empty middle
            // row. A leading byte order mark (U+FEFF) is trimmed before the comparison.
            Assert.Equal("a,b\r\nc,d\r\n".Replace("\r\n", Environment.NewLine), System.Text.Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF'));
            // Import must read from the start, so the same stream is rewound after writing.
            stream.Position = 0;
            Assert.Equal(new List<List<string>> { new List<string> { "a", "b" }, new List<string> { "c", "d" } }, filter.Import(stream));
        }
    }
}
