/*
 * Converts between tab-separated text and a table of string cells. Import splits each line on tabs
 * into one row, and Export joins each non-empty row with tabs. Neither method closes the caller's
 * stream.
 */
using System;
using System.Collections.Generic;
using FilterInterface;
using System.IO;

namespace TXTFilter
{
    public class TXTFilterClass : IFileFilter
    {
        public List<List<string>> Import(Stream FileStream)
        {
            List<List<string>> ReturnTable = new List<List<string>>();

            StreamReader txtStreamReader = new StreamReader(FileStream);
            while (!txtStreamReader.EndOfStream)
            {
                string srcLine = txtStreamReader.ReadLine();
                // Split keeps empty fields, so "a\t\tb" yields three cells "a", "", "b", and a
                // blank line yields one empty cell.
                string[] srcArray = srcLine.Split('\t');
                List<string> dstRow = new List<string>();
                foreach(string str in srcArray)
                    dstRow.Add(str);
                ReturnTable.Add(dstRow);
            }

            return ReturnTable;
        }
        public void Export(Stream FileStream, List<List<string>> ExportTable)
        {
            StreamWriter txtStreamWriter = new StreamWriter(FileStream);
            
            foreach (List<string> dstLine in ExportTable)
            {
                // Empty rows produce no output line, which also keeps the last-cell index below
                // from being -1.
                if (dstLine.Count <= 0) continue;
                for (int i = 0; i < dstLine.Count - 1; i++)
                {
                    txtStreamWriter.Write(dstLine[i]);
                    txtStreamWriter.Write('\t');
                }
                txtStreamWriter.Write(dstLine[dstLine.Count - 1]);
                txtStreamWriter.WriteLine();
            }


            // The writer is never disposed, so this flush is what pushes buffered text into the
            // stream.
            txtStreamWriter.Flush();
        }

        public bool CanImport()
        {
            return true;
        }

        public bool CanExport()
        {
            return true;
        }
    }
}
