/*
 * Lets the user choose, for each planet of a star system, which pictures to produce, and records
 * those choices on the bodies. The StarSystem constructor walks the body tree from the primary
 * into plist and stacks the resulting controls in the scrolling panel. Confirm then copies each
 * control's flags onto its body and creates the image folders before closing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SystemReport
{
    public partial class SystemImageSelector : Form
    {
        List<PlanetPictureControl> plist;

        StarSystem ss;

        /// <summary>
        /// Only builds the designer controls, so plist and ss stay null with this constructor.
        /// </summary>
        public SystemImageSelector()
        {
            InitializeComponent();
        }

        public SystemImageSelector(StarSystem s)
        {
            InitializeComponent();

            plist = new List<PlanetPictureControl>();

            ss = s;

            addBodyToArray(s.primary);

            addPPCtoPanel();

            // Confirm writes this file in the working directory; when it is absent, the box starts
            // as m.jpg.
            if (File.Exists("filename.txt"))
            {
                StreamReader sr = new StreamReader("filename.txt");
                fileNameTextBox.Text = sr.ReadLine();
                sr.Close();
            }
            else
                fileNameTextBox.Text = "m.jpg";
        }

        private void addPPCtoPanel()
        {
            int top = 1;

            // Controls are stacked 1 px apart starting at y=1, so heights of 100 give tops 1, 102
            // and 203.
            foreach (PlanetPictureControl ppc in plist)
            {
                ppc.Location = new Point(5, top);
                top += ppc.Size.Height + 1;
                panel1.Controls.Add(ppc);
                ppc.Show();
            }
        }

        private void addBodyToArray(SpaceObject o)
        {

            if (o is Planet)
            {
                Planet p = (Planet)o;

                if (p.isAsteroid == false)
                {
                    // Dwarf planets, together with their children, are skipped unless the parent
                    // is a Star or has type 1.
                    if(p.isDwarf && !(p.parent is Star) && p.parent.type != 1)
                        return;

                    PlanetPictureControl ppc = new PlanetPictureControl(o);

                    plist.Add(ppc);
                }
            }

            // Children are visited even for non-planets such as stars, so the walk covers the
            // whole tree depth-first from the primary.
            foreach (SpaceObject child in o.children)
            {
                addBodyToArray(child);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            StreamWriter sw = new StreamWriter("filename.txt");
            sw.WriteLine(fileNameTextBox.Text);
            sw.Close();

            ss.miscFilename = fileNameTextBox.Text;

            foreach (PlanetPictureControl ppc in plist)
            {
                ppc.so.mapPicture = ppc.map;
                ppc.so.orbitalPicture = ppc.orbit;
                ppc.so.miscPicture = ppc.misc;
                ppc.so.miscPictureDesc = ppc.miscDesc;

                // On a directory error the dialog stays open, and bodies handled before the error
                // keep their copied flags.
                try
                {
                    if(ppc.map || ppc.orbit || ppc.misc)
                    {
                        Directory.CreateDirectory(Path.Combine("images", ss.name));
                        Directory.CreateDirectory(Path.Combine("images", ss.name, ppc.so.getSafeName()));
                    }
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
            }

            Close();
        }
    }
}
