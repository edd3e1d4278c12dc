/*
 * Shows timestamped text lines in a single, lazily created list window and also appends each line
 * to a log file. Callers reach the window through Instance, which creates and shows it on first
 * access. ShowXML then posts the list update to the window's thread and writes the file on the
 * calling thread.
 */
using Bentley.Connect.Advisor.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Bentley.Connect.Advisor.FeatureTracking
{
    public class FTConsoleWindow : Form
    {

        /// <summary>
        /// Guards the check-and-create in Instance so that concurrent first reads produce only one
        /// window.
        /// </summary>
        static readonly object padlock = new object();
        static FTConsoleWindow instance = null;

        public static FTConsoleWindow Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new FTConsoleWindow();
                        // Show creates the window handle that BeginInvoke in ShowXML relies on;
                        // the window belongs to whichever thread first reads Instance.
                        instance.Show();
                    }
                }
                return instance;
            }
        }
        public FTConsoleWindow()
        {
            InitializeComponent();
        }

        public void ShowXML(string xml)
        {
            try
            {
                DateTime now = DateTime.Now;
                string message = now.ToString("dd/MM/yy HH:mm:ss") + ": " + xml;

                ListViewItem item = new ListViewItem()
                {
                    Text = message,
                };

                // BeginInvoke hands the add to the window's thread, so callers on other threads
                // are served, and it returns before the item appears.
                this.BeginInvoke((MethodInvoker)delegate
                {
                    listView.Items.Add(item);
                });

                // The file gets the raw text with its own timestamp and a " : " separator, not the
                // list item's text.
                append(xml);
            }
            catch (Exception exception)
            {
                Logger.OperationError("execute ShowXML () of FTConsoleWindow", exception);
            }
        }

        /// <summary>
        /// Appends one line to FTCoreLogs.log under Bentley\Logs in local application data,
        /// creating the folder and file first if they are missing. Every failure, including the one
        /// thrown for file creation, ends in the outer catch and is dropped.
        /// </summary>
        private void append(string message)
        {
            try
            {
                String folderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                String fileDirectory = folderPath + "\\Bentley\\Logs";
                DateTime now = DateTime.Now;

                if (!Directory.Exists(fileDirectory))
                {
                    Directory.CreateDirectory(fileDirectory);
                }

                string fileName = fileDirectory + "\\" + "FTCoreLogs" + ".log";

                if (!File.Exists(fileName))
                {
                    try
                    {
                        FileStream fs = File.Create(fileName);
                        fs.Close();
                    }
                    catch
                    {
                        throw new Exception("Unable to generate log file.");
                    }
                }

                try
                {
                    // The file is opened for each line and closed after the flush, so no handle
                    // stays open between calls.
                    StreamWriter sw = File.AppendText(fileName);
                    sw.WriteLine(now.ToString("dd/MM/yy HH:mm:ss") + " : " + message);
                    sw.Flush();
                    sw.Close();
                }
                catch (Exception exception2)
                {
                }
            }
            catch (Exception exception)
            {

            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private ListView listView;



        private void InitializeComponent()
        {
            this.listView = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.Font = new System.Drawing.Font("Times New Roman", 10.86792F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listView.Location = new System.Drawing.Point(0, 0);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(819, 514);
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.List;
            // 
            // FTConsoleWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(819, 514);
            this.Controls.Add(this.listView);
            this.Name = "FTConsoleWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "XMLConsoleWindow";
            this.ResumeLayout(false);

        }
    }
}
