using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using FilterInterface;

namespace CSVFilter
{
    public class CSVFilterClass : IFileFilter
    {
        /// <summary>
        /// Import file to System
        /// </summary>
        /// <param name="FileStream"></param>
        /// <returns></returns>
        public List<List<string>> Import(Stream FileStream)
        {
            List<List<string>> ImportTable = new List<List<string>>();

            // The reader is not disposed, so the caller's stream stays open.
            StreamReader sw = new StreamReader(FileStream);

            while (!sw.EndOfStream)
            {
                string strLine = sw.ReadLine();

                // Every comma separates fields, so "a,,b" gives "a", "" and "b", and an empty line
                // gives one empty field.
                string[] strValues = strLine.Split(',');

                List<string> CurrentRecord = new List<string>();

                foreach (string strField in strValues)
                    CurrentRecord.Add(strField);

                ImportTable.Add(CurrentRecord);
            }

            return ImportTable;
        }

        /// <summary>
        /// Export table into a file
        /// </summary>
        /// <param name="FileStream">Filestream that can be read</param>
        /// <param name="ExportTable">Data to be Exported</param>
        public void Export(Stream FileStream, List<List<string>> ExportTable)
        {
            // The writer is not disposed, so the stream stays open. The Flush at the end pushes
            // out the buffered text.
            StreamWriter sw = new StreamWriter(FileStream);

            foreach (List<string> record in ExportTable)
            {
                // Empty records are skipped, so they produce no blank line.
                if (record.Count <= 0)
                    continue;

                // Commas go only between fields, so "a","b","c" is written as a,b,c.
                for (int i = 0; i < record.Count - 1; i++)
                {
                    sw.Write(record[i]);
                    sw.Write(',');
                }

                //No comma at the end
                sw.Write(record[record.Count - 1]);
                sw.WriteLine();
            }

            sw.Flush();
        }

        /// <summary>
        /// Tells if it can be used to import
        /// </summary>
        /// <returns></returns>
        public bool CanImport()
        {
            return true;
        }

        /// <summary>
        /// Tells if it can be used to export
        /// </summary>
        /// <returns></returns>
        public bool CanExport()
        {
            return true;
        }
    }
}
