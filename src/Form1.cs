/*
 * The main window. Its options choose sci-fi designations, the random name mode, Space Engine
 * temperatures, the tables and the pictures; Open... runs each chosen system script through the
 * parser, the temperature simulation, the seeded extras and the printers, and writes the reports
 * to the working directory. An error stops only its own file and is shown in the status line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace SystemReport
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// One parser for the whole run, so ids go on across the files.
        /// </summary>
        Parser parser;

        public Form1()
        {
            InitializeComponent();

            TemperatureCalc.setupStarTemps();
            parser = new Parser();
            randomComboBox.SelectedIndex = 0;
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                processFiles(openFileDialog1.FileNames);
            }
        }

        public void processFiles(string[] files)
        {
            TemperatureCalc.spaceEngineTempMode = seTempCheckBox.Checked;
            TableWriter.write = tablesCheckBox.Checked;

            List<String> written = new List<String>();
            String errors = "";
            foreach (string file in files)
            {
                try
                {
                    written.Add(processFile(file));
                }
                catch (Exception ex)
                {
                    errors += " Error in " + Path.GetFileName(file) + ": " + ex.Message;
                }
            }
            statusLabel.Text = "Written: " + String.Join(", ", written) + "." + errors;
        }

        /// <summary>
        /// The pictures are chosen before the Renamer, since the selector names folders after
        /// ss.name; the Renamer comes before doBelts, whose belts it has no holder for.
        /// </summary>
        private String processFile(string file)
        {
            StarSystem ss = parser.parse(file);
            if (imagesCheckBox.Checked)
            {
                new SystemImageSelector(ss).ShowDialog();
            }

            SystemFluff.reset();
            SystemFluff.setupRandom(ss.rSeed);
            new Renamer(ss, sciFiCheckBox.Checked, randomComboBox.SelectedIndex);

            TemperatureCalc.calculateSystemTemperatures(ss);
            SystemFluff.GenerateFluff(ss);
            SystemFluff.sFluff.doBelts();

            new NewSystemPrinter().printSystem(ss);
            new SystemPrinter().printSystem(ss);
            TableWriter.WriteTables(ss, SystemFluff.sFluff);
            ss.testPrint();
            return ss.name;
        }
    }
}
