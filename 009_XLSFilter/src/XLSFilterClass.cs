/*
 * Reads and writes spreadsheet files through the C1Excel library as lists of string rows, for the
 * IFileFilter contract. Import and Export use the given FileStream only to learn its file path,
 * close it, and then let C1XLBook load or save that path directly. Import goes through GetExcel,
 * which copies the first sheet into a DataTable of string columns, then ConvertDataTableToList
 * turns that table into rows of strings. Export writes each list row into the first sheet of a new
 * workbook at matching row and column indexes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;

using FilterInterface;
using C1.C1Excel;

namespace XLSFilter
{
    public class XLSFilterClass : FilterInterface.IFileFilter
    {
        public List<List<string>> Import(Stream theStream)
        {
            List<List<string>> theDataTable = new List<List<string>>(); 

            
            // The stream must be a FileStream, because only its path is used, and any other Stream
            // type makes this cast throw InvalidCastException. The stream is closed before loading
            // so the workbook library can open the file by name.
            FileStream theStreamObject = (FileStream)theStream;
            string strFileName = theStreamObject.Name;

            if(theStreamObject != null)
            {
                theStreamObject.Close();
                theStreamObject.Dispose();
            }
             
            DataTable dtData = GetExcel(strFileName);

            theDataTable = ConvertDataTableToList(dtData);

            return theDataTable;
        }

        private List<List<string>> ConvertDataTableToList(DataTable dtData)
        {
            List<List<string>> myList = new List<List<string>>(); 
            try
            {
                for (int i = 0; i < dtData.Rows.Count; i++)
                {
                    List<string> row = new List<string>();

                    // Every row gets one string per DataTable column, so all returned rows have
                    // the same length, the sheet's column count.
                    for (int j = 0; j < dtData.Columns.Count; j++)
                    {
                        row.Add(dtData.Rows[i][j].ToString());
                    }
                    myList.Add(row);
                }                
            }
            catch (System.Exception)
            {
                throw;
            }

            return myList;

        }


        public void Export(Stream theStream, List<List<string>> ExportTable)
        {
            try
            {
                // As in Import, the caller's stream is closed and only its path survives, so
                // Export2Excel recreates the file at that path.
                FileStream theStreamObject = (FileStream)theStream;
                string strFileName = theStreamObject.Name;

                if(theStreamObject != null)
                {
                    theStreamObject.Close();
                    theStreamObject.Dispose();
                }
                Export2Excel(strFileName, ExportTable);

            }
            catch (System.Exception)
            {
                throw;
            }
        }
 

        private void Export2Excel(string strFileName, List<List<string>> ExportTable)
        {
            C1XLBook theBook = null;

            try
            {
                theBook = new C1XLBook();

                int i = 0;

                int j;

                // Each row is written with as many cells as it holds.
                List<string> styleRow = ExportTable[0];

                for (j = 0; j < ExportTable.Count; j++)
                {
                    if (i <= ExportTable.Count)
                        i++;

                    for (int ColIndex = 0; ColIndex < ExportTable[j].Count; ColIndex++)
                        theBook.Sheets[0][j, ColIndex].Value = ExportTable[j][ColIndex].ToString();

                }

                theBook.Save(strFileName);
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                // The workbook is disposed even when writing or saving fails, and the catch only
                // rethrows, so callers see the original exception.
                if (theBook != null)
                {
                    theBook.Dispose();
                }
            }
        }

 
       
        public DataTable GetExcel(string fileName)
        {
            C1XLBook theBook = null;
            XLSheet theSheet = null;
            DataTable autoMapDT = null;

            try
            {

                theBook = new C1XLBook();
                theBook.Load(fileName);
                theSheet = theBook.Sheets[0];

                autoMapDT = new DataTable("dtExcel");

                DataRow thisDataRow;

                System.Text.StringBuilder str = new System.Text.StringBuilder(string.Empty);

                int colCnt = theSheet.Columns.Count;
                int rowCnt = theSheet.Rows.Count;

                for (int i = 0; i < colCnt; i++)
                {
                    // Columns are named by index, so a sheet reporting 3 columns gives column0,
                    // column1 and column2, and the cell loop below builds the same names to fill
                    // them.
                    autoMapDT.Columns.Add("column" + i, Type.GetType("System.String"));
                }

                for (int x = 0; x < rowCnt; x++)
                {
                    thisDataRow = autoMapDT.NewRow();

                    for (int y = 0; y < colCnt; y++)
                    {
                        thisDataRow["column" + y] = theSheet[x, y].Value;
                    }
                    autoMapDT.Rows.Add(thisDataRow);
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                // Disposal happens whether loading succeeds or throws, and the table is returned
                // only after the book is released.
                if (theBook != null)
                {
                    theBook.Dispose();
                }
            }
            return autoMapDT;
        }



        public bool CanImport()
        {
            // Both capabilities are reported unconditionally, with no check on the file or its
            // format.
            return true;
        }

        public bool CanExport()
        {
            return true;
        }
    }
}
