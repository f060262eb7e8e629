/*
 * One row of the SystemImageSelector: a planet's name, whether the report shows its surface map,
 * its orbit view and a misc picture, and the misc picture's caption.
 */
using System;
using System.Windows.Forms;

namespace SystemReport
{
    public partial class PlanetPictureControl : UserControl
    {
        public SpaceObject so;

        public PlanetPictureControl(SpaceObject o)
        {
            InitializeComponent();

            so = o;
            nameLabel.Text = o.name;
        }

        public bool map
        {
            get
            {
                return mapCheckBox.Checked;
            }
        }

        public bool orbit
        {
            get
            {
                return orbitCheckBox.Checked;
            }
        }

        public bool misc
        {
            get
            {
                return miscCheckBox.Checked;
            }
        }

        public String miscDesc
        {
            get
            {
                return miscDescTextBox.Text;
            }
        }
    }
}
