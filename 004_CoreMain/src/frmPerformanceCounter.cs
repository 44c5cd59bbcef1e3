using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using BusinessLayer;
using CoreMain.Controls;
using CustomUIControls;

namespace CoreMain
{
	/// <summary>
	/// CoreMain to implement PerformanceCounter Form
	/// </summary>
    public partial class frmPerformanceCounter : Controls.SHForms
    {

        #region Constants

		/// <summary>
		/// Represents performance log file name
		/// </summary>
		const string LOG_FILE_NAME = "PerformanceLog.xml";

        #endregion

        #region Class Level Variables

        private readonly ListViewSorter lvwColumnSorter;
		
		private int failedCount;

       	#endregion

        #region Constructor

		/// <summary>
		/// Constructor to create instance of frmPerformanceCounter class
		/// </summary>
		public frmPerformanceCounter()
		{
			InitializeComponent();

			lvwColumnSorter = new ListViewSorter();
			// The list view exists only after InitializeComponent. From here on, Sort uses this
			// sorter.
			performanceListView.ListViewItemSorter = lvwColumnSorter;	      	    	      	
		}

		#endregion

		#region Event Handlers

		#region FrmPerformanceCounterLoad

		/// <summary>
		/// Frames load event
		/// </summary>
		/// <param name="sender">Object triggers the event</param>
		/// <param name="e">Event data</param>
		private void FrmPerformanceCounterLoad(object sender, EventArgs e)
		{
			ClearMethod();
			
			var strPath = Utils.DataBaseLocation();

			if (!File.Exists(strPath + Path.DirectorySeparatorChar + LOG_FILE_NAME))
				PerformanceLog.InitLogFile();

			// ClearMethod has already filled the list once. This second read runs after the log
			// file is sure to exist.
			var dataView = GetRecordsByDate();
			if(dataView != null)
			{
				lblSampleCount.Text = this.GetNoOfSampleExecuted().ToString(CultureInfo.InvariantCulture);
        		lblFailedCount.Text = this.GetNoOfFailedCount().ToString(CultureInfo.InvariantCulture);                
			}
		}

		#endregion


		#region ButShowClick

		/// <summary>
		/// Show button event
		/// </summary>
		/// <param name="sender">Object triggers the event</param>
		/// <param name="e">Event data</param>
		private void ButShowClick(object sender, EventArgs e)
		{
			var dataView = GetRecordsByDate();
			if (dataView != null)
			{
        		lblSampleCount.Text = this.GetNoOfSampleExecuted().ToString( CultureInfo.InvariantCulture );
        		lblFailedCount.Text = this.GetNoOfFailedCount().ToString( CultureInfo.InvariantCulture );
			}
        }

		#endregion

		#region ButResetClick
		
		/// <summary>
		/// Reset button event
		/// </summary>
		/// <param name="sender">Object triggers the event</param>
		/// <param name="e">Event data</param>
		private void ButResetClick(object sender, EventArgs e)
		{
			ClearMethod();
		}

		#endregion
			
		#region ButExportClick

		/// <summary>
		/// Export button event
		/// </summary>
		/// <param name="sender">Object triggers the event</param>
		/// <param name="e">Event data</param>
		void ButExportClick(object sender, EventArgs e)
		{
			SaveFileDialog saveFileDilog = null;

			// The current culture's list separator is used, so the file splits into columns when
			// opened in that locale.
			string listSeperator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
		
			try
			{
				if(performanceListView.Items.Count > 0)
				{
					saveFileDilog = new SaveFileDialog {Filter = "CSV files (*.csv)|*.csv", DefaultExt = ".xls", AddExtension = true};
					if(saveFileDilog.ShowDialog() == DialogResult.OK)
					{
						string filePath = saveFileDilog.FileName;
					
						if(filePath != String.Empty)
						{	
							var exportLines = new System.Collections.Generic.List<string>();
							exportLines.Add("Date" + listSeperator + "Time" + listSeperator + "Project" + listSeperator + "RuntableName" + listSeperator + "Method" + listSeperator + "SampleID" + listSeperator + "Description");
							foreach(ListViewItem record in performanceListView.Items)
							{
								// Sub-item indexes 1 to 6 follow the order in which
								// AddListviewItems adds Time, Project, RuntableName, Method,
								// SampleID and Description. Newlines in Description become spaces,
								// so each record stays on one CSV line.
								exportLines.Add(record.Text + listSeperator + record.SubItems[1].Text + listSeperator + record.SubItems[2].Text + listSeperator + record.SubItems[3].Text + listSeperator+ record.SubItems[4].Text + listSeperator + record.SubItems[5].Text + listSeperator + record.SubItems[6].Text.Replace(Environment.NewLine, " "));
							}

							File.WriteAllLines(saveFileDilog.FileName, exportLines);
						}
					}
				}
				else
				{
					SHMessageBox.Show("No data to export.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Information);
				}
			}
			catch(IOException ioexception)
			{
				// An IOException here usually means another program holds the chosen file open.
				// The null check covers a failure before the dialog was created.
				ErrorLog.WriteErrorToFile(ioexception);
				if(saveFileDilog != null)
				{
					SHMessageBox.Show("Please close file '" + Path.GetFileName(saveFileDilog.FileName) + "' before exporting data", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
				}
			}
			catch(Exception exception)
			{
				ErrorLog.WriteErrorToFile(exception);
				SHMessageBox.Show(exception.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
			}

		}
		
		#endregion		
		
		#region PicBoxHelpClick		

	    ///<summary>
		/// PicBoxHelpClick
		/// </summary>
		/// <param name="sender">Object triggers the event</param>
		/// <param name="e">Event data</param>
		void PicBoxHelpClick(object sender, EventArgs e)
		{
            Utils.ShowHelp(Handle, Utils.SHHelpEnumarator.toPerformanceCounter);
		}

		#endregion

		#region CbxShowUntilCheckedChanged

		/// <summary>
		/// Checked changed event of cbxShowUntilCheckedChanged
		/// </summary>
		/// <param name="sender">Object firing the event</param>
		/// <param name="e">Data sent by event</param>
		void CbxShowUntilCheckedChanged(object sender, EventArgs e)
		{
			// Filtering reads the check box, not the editor's Enabled state. This only stops edits
			// to an unused date.
			dateTo.Enabled = cbxShowUntil.Checked;
		}

		#endregion

		#region CbxShowFromCheckedChanged

		/// <summary>
		/// CheckedChanged event of cbxShowFrom		
		/// </summary>
		/// <param name="sender">Object firing the event</param>
		/// <param name="e">Data sent by event</param>
		void CbxShowFromCheckedChanged(object sender, EventArgs e)
		{
			dateFrom.Enabled = cbxShowFrom.Checked;
		}

		#endregion

		#region PerformanceListViewColumnClick
		
		/// <summary>
		/// Column header click event of list view
		/// </summary>
		/// <param name="sender">Object firing the event</param>
		/// <param name="e">Data sent by event</param>
		void PerformanceListViewColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Determine whether the column is the same as the last column clicked.
			if ( e.Column == lvwColumnSorter.SortColumn )
			{
				// Reverse the current sort direction for this column.
				if ( lvwColumnSorter.Order == SortOrder.Ascending )
				{
					lvwColumnSorter.Order = SortOrder.Descending;
				}
				else
				{
					lvwColumnSorter.Order = SortOrder.Ascending;
				}
			}
			else
			{
				// A newly clicked column always starts ascending. Clicking the same column again
				// flips the order.
				lvwColumnSorter.SortColumn = e.Column;
				lvwColumnSorter.Order = SortOrder.Ascending;
			}

			// Perform the sort with these new sort options.
			this.performanceListView.Sort();
		}
		
		#endregion

		#endregion

  		#region Methods

  		/// <summary>
  		/// Method to free managed and unmanaged resources
  		/// </summary>
  		/// <param name="disposing">
  		/// True if disposing, otherwise false
  		/// </param>
  		protected override void Dispose(bool disposing)
  		{
  			if(disposing && (components != null))
  			{
  				components.Dispose();
  			}
  			base.Dispose(disposing);
  		}

  		
  		
  		/// <summary>
  		/// Method to create list view items acording to records obtained
  		/// </summary>
  		/// <param name="data">
  		/// Data table representing all records in log file
  		/// </param>
  		private void AddListviewItems(DataTable data)
  		{
    		performanceListView.Items.Clear();
    		foreach(DataRow rows in data.Rows)
    		{
      		    // The Date column is typed DateTime, so the cast holds for imported rows. A row
      		    // with no Date value fails here, and the catch in GetRecordsByDate reports it.
      		    var date = (DateTime) rows["Date"];						

      			// The two range checks are inclusive. A record dated exactly on the From or Until
      			// date is kept.
      			if(cbxShowFrom.Checked && (DateTime)dateFrom.Value > date)
      				continue;
      				
      			if(cbxShowUntil.Checked && (DateTime)dateTo.Value < date)
      				continue;
      			    				
      			var item = new ListViewItem(((DateTime)rows["Date"]).ToString("dd-MMM-yyyy")) {Tag = date};      		 
      		 performanceListView.Items.Add(item);
      		 
      		 // Image 2 is "error.png" and image 1 is "warning.png" in the designer image list.
      		 // Only a Message equal to "Error", ignoring case, gets the error icon.
      		 item.ImageIndex = String.Compare(rows["Message"].ToString(), "Error", StringComparison.OrdinalIgnoreCase) == 0 ? 2 : 1;
      		 item.SubItems.Add(rows["Time"].ToString());
      		 item.SubItems.Add(rows["Project"].ToString());
      		 item.SubItems.Add(rows["RuntableName"].ToString());
      		 item.SubItems.Add(rows["Method"].ToString());
      		 item.SubItems.Add(rows["SampleID"].ToString());
      		 item.SubItems.Add(rows["Description"].ToString());
    		}
  		}		    

		///<summary>
		/// Method to clear form
		/// </summary>
		private void ClearMethod()
		{
			var currDate = DateTime.Today;
			dateFrom.Value = currDate.AddYears(-1);
			dateTo.Value = currDate;
			
			cbxShowFrom.Checked = false;
        	cbxShowUntil.Checked = false;
			
        	dateFrom.Enabled = false;
			dateTo.Enabled = false;
			
			var dataView = GetRecordsByDate();
			if (dataView != null)
			{
        		lblSampleCount.Text = this.GetNoOfSampleExecuted().ToString(CultureInfo.InvariantCulture);
        		// With both filters unchecked every log row is listed, so failedCount equals the
        		// list count here.
        		lblFailedCount.Text = failedCount.ToString(CultureInfo.InvariantCulture);
			}
        }

		///<summary>
		/// Method to get records using filter from Performance data(log) file
		/// </summary>
		/// <returns>
		/// View of the Performance data(log)
		/// </returns>
		public DataView GetRecordsByDate() 
		{
			try
			{
				var condition = string.Empty;

				if(cbxShowFrom.Checked) 
					condition = "Date >= #" + ((DateTime)dateFrom.Value).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) +"#";
        	
				if(cbxShowUntil.Checked) 
				{
					if(!string.IsNullOrEmpty(condition))
						condition = condition + " AND ";
            		condition = condition + "Date <= #" + ((DateTime)dateTo.Value).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "#";            	            		
        		}

        		// This also resets failedCount, which the count labels read afterwards.
        		DataTable sourceData = this.SetXMLIntoTable();
				AddListviewItems(sourceData);
				// The list view is filled from the unfiltered table by its own date checks. This
				// row filter only shapes the returned view, which callers test just for null.
				sourceData.DefaultView.RowFilter = condition;	
        		return sourceData.DefaultView;
			}
			catch (Exception exception)
			{
				ErrorLog.WriteErrorToFile(exception);
				SHMessageBox.Show(exception.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
				// A null view makes callers leave the count labels unchanged.
				return null;
			}
		}

		///<summary>
		/// Method to get the no of sample executed
		/// </summary>
		/// <returns>
		/// no of samples executed
		/// </returns>
		private int GetNoOfSampleExecuted()
		{
			var noOfSampleExecuted = PerformanceLog.GetSuccesfullSamples();
			// failedCount is the row count of the whole log, set by SetXMLIntoTable, and ignores
			// the date filter. It must be called after GetRecordsByDate. For example, 40
			// successful samples plus 5 logged rows gives 45.
			return noOfSampleExecuted + this.failedCount;
		}

		///<summary>
		/// Method to get the no of record present in listview
		/// </summary>
		/// <returns>
		/// Number of failed samples
		/// </returns>
		private int GetNoOfFailedCount() 
		{
			// This counts only the items that passed the From and Until checks, so it follows the
			// chosen range.
			return performanceListView.Items.Count; 
		}

		
		/// <summary>
		/// Method to convert log file as Data Table
		/// </summary>
		/// <returns>
		/// Date Table repesenting log file
		/// </returns>
		private DataTable SetXMLIntoTable()
		{			
			var dataSet = new DataSet();
			var logDataBaseLocation = Utils.DataBaseLocation();
			
			var xmlFileName = logDataBaseLocation + Path.DirectorySeparatorChar + LOG_FILE_NAME;
			if(File.Exists(xmlFileName))
			{
				// With DTDs prohibited and no resolver, the log file cannot pull in external
				// entities.
				var readerSettings = new XmlReaderSettings {DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null};
				using(var reader = XmlReader.Create(xmlFileName, readerSettings))
				{
					dataSet.ReadXml(reader);
				}
			}

			// A fixed schema keeps every column present, with Date typed DateTime, even when the
			// file is missing or has other columns. ImportRow fills only the columns whose names
			// match.
			var dataTable = new DataTable();
			dataTable.Columns.Add(new DataColumn("SampleID", typeof(string)));
			dataTable.Columns.Add(new DataColumn("Project", typeof(string)));
			dataTable.Columns.Add(new DataColumn("RuntableName", typeof(string)));
			dataTable.Columns.Add(new DataColumn("Method", typeof(string)));
			dataTable.Columns.Add(new DataColumn("Date", typeof(DateTime)));
			dataTable.Columns.Add(new DataColumn("Time", typeof(string)));
			dataTable.Columns.Add(new DataColumn("Message", typeof(string)));
			dataTable.Columns.Add(new DataColumn("Description", typeof(string)));
			
			// When the file is missing or holds no rows, the table stays empty and failedCount
			// becomes 0.
			if( dataSet.Tables.Count > 0)
			{
				foreach (DataRow logRow in dataSet.Tables[0].Rows)
					dataTable.ImportRow(logRow);
			}	

			failedCount = dataTable.Rows.Count;
			
			return dataTable;
		}
		
		#endregion
	}
}
