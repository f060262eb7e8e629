/*
 * One test for each job of the program, run as the main window runs it: Form1's per-file work on
 * the sample scripts in tests/data, in a new working directory, asserting on the files written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SystemReport.Tests
{
    /// <summary>
    /// The tests share the process working directory and the static settings that processFiles and
    /// processFile set, such as TemperatureCalc.spaceEngineTempMode, TableWriter.write and
    /// SystemFluff's state. That sharing is why the assembly attribute above turns off parallel
    /// runs.
    /// </summary>
    public class JobTests
    {
        public static string data(string name)
        {
            // Sample scripts are found beside the test assembly rather than in the working
            // directory, so they are still found after newWorkDir has changed the current
            // directory.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        /// <summary>
        /// Makes a new empty working directory and goes into it.
        /// </summary>
        public static string newWorkDir()
        {
            // The GUID in "N" format gives a folder name of 32 hex digits with no dashes, so one
            // run does not see files left by an earlier one.
            string dir = Path.Combine(Path.GetTempPath(), "systemreport-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Changing directory is the point: the reports go to the working directory, and the
            // asserts read them back by bare file name such as "planets.csv".
            Directory.SetCurrentDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Opens the main window in a new working directory, lets setOptions tick its options and
        /// runs the named sample files through it.
        /// </summary>
        static Form1 run(Action<Form1> setOptions, params string[] files)
        {
            // Each call gets its own empty folder, so a second run in one test starts clean. That
            // is why the tables-off check finds no CSV file from the first run.
            newWorkDir();
            // The constructor calls setupStarTemps, makes a new Parser and selects "None", so ids
            // restart for each run but go on across the files of one processFiles call.
            Form1 f = new Form1();
            // Options must be set before processFiles: it reads the temperature and table boxes at
            // its start, and processFile reads the other options for each file.
            if (setOptions != null)
                setOptions(f);
            // Short names become full paths here; a test that passes a path of its own, such as
            // "Still.sc", calls processFiles directly.
            f.processFiles(files.Select(data).ToArray());
            return f;
        }

        /// <summary>
        /// The row of a CSV table whose Name column is name, by column heading.
        /// </summary>
        static Dictionary<string, string> csvRow(string file, string name)
        {
            // Row 0 is the header, and the Name column is position 1, after System. For example,
            // "Earth" finds the line starting "Sol,Earth,". First throws, failing the test, when
            // no row matches.
            string[][] rows = File.ReadAllLines(file).Select(l => l.Split(',')).ToArray();
            string[] row = rows.First(r => r[1] == name);
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i < row.Length; i++)
                d[rows[0][i]] = row[i];
            return d;
        }

        static IEnumerable<Control> allControls(Control c)
        {
            // Each child comes out before its own descendants, so controls nested inside other
            // controls are found too.
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control below in allControls(child))
                    yield return below;
            }
        }

        [Fact]
        public void Start_TheMainWindowOpensWithItsOptions()
        {
            Form1 f = new Form1();
            // Show does not block, so the test can check the state and close the form itself.
            f.Show();
            Assert.True(f.Visible);
            // These are the designer defaults, and "None" is the index 0 that the constructor
            // selects.
            Assert.False(f.sciFiCheckBox.Checked);
            Assert.Equal(new[] { "None", "System only", "Life", "All" }, f.randomComboBox.Items.Cast<string>());
            Assert.Equal("None", f.randomComboBox.Text);
            Assert.True(f.seTempCheckBox.Checked);
            Assert.True(f.tablesCheckBox.Checked);
            Assert.False(f.imagesCheckBox.Checked);
            Assert.Contains(allControls(f).OfType<Button>(), b => b.Text == "Open...");
            f.Close();
        }

        [Fact]
        public void Read_GivesTheOrbitTreeAndIdsGoOnAcrossFiles()
        {
            // No Form1 is built here, so this repeats its constructor's order: star temperatures
            // first, then the parser.
            TemperatureCalc.setupStarTemps();
            // Both files use one parser, as in Form1, so Cen's ids start where Sol's stopped; the
            // last assert checks this.
            Parser parser = new Parser();
            StarSystem sol = parser.parse(data("Sol.sc"));
            StarSystem cen = parser.parse(data("Cen.sc"));

            Star sun = (Star)sol.primary;
            Assert.Equal("G", sun.stellarClass);
            Assert.Equal(5860, sun.temperature);
            Assert.True(sun.totalFlux > 3.8e26 && sun.totalFlux < 4.2e26);
            // Asteroids and dwarf planets are still plain children of the sun here; belts are made
            // only later by doBelts, so none appear in this list.
            Assert.Equal(new[] { "Mercury", "Venus", "Earth", "Mars", "Vesta", "Ceres", "Pallas", "Hygiea", "Jupiter", "Saturn", "Neptune" },
                sun.children.Select(c => c.name));
            Assert.Equal("Luna", sol.getObject("Earth").children.Single().name);
            Assert.True(((Planet)sol.getObject("Vesta")).isAsteroid);
            Assert.True(((Planet)sol.getObject("Ceres")).isDwarf);
            Assert.DoesNotContain(sol.allObjects, o => o.name == "Halley" || o.name == "Broken");
            // For the first file a parser reads, ids run from 0 to Count-1 in allObjects order,
            // with no gaps.
            Assert.Equal(Enumerable.Range(0, sol.allObjects.Count), sol.allObjects.Select(o => o.id));

            // Type 1 is a barycenter, and it has stars below it.
            Assert.Equal(1, cen.primary.type);
            Assert.True(cen.primary.hasStarChildren);
            Assert.Equal(new[] { "Alpha Centauri A", "Alpha Centauri B", "Circum" }, cen.primary.children.Select(c => c.name));
            SpaceObject pair = cen.getObject("Cen A c-d");
            Assert.Equal(new[] { "Cen A c", "Cen A d", "Cen A d I" }, pair.children.Select(c => c.name));
            Assert.Equal(sol.allObjects.Count, cen.primary.id);
        }

        [Fact]
        public void Temperatures_EveryPlanetAndMoonGetsThemAndTheModeChangesThem()
        {
            // Both names appear in file order, joined by ", " and closed by "." with no error text
            // after them.
            Form1 f = run(null, "Sol.sc", "Lonely.sc");
            Assert.Equal("Written: Sol, Lonely.", f.statusLabel.Text);
            Dictionary<string, string> earth = csvRow("planets.csv", "Earth");
            double low = double.Parse(earth["Min Temp"]), mean = double.Parse(earth["Mean Temp K"]), high = double.Parse(earth["Max Temp"]);
            // InRange(low, 250, mean) means 250 ≤ low ≤ mean, so together with the next line min ≤
            // mean ≤ max.
            Assert.InRange(low, 250, mean);
            Assert.InRange(high, mean, 330);
            Assert.True(double.Parse(csvRow("moons.csv", "Luna")["Mean Temp K"]) > 200);
            Assert.True(double.Parse(csvRow("planets.csv", "Lonely b")["Mean Temp K"]) > 200);

            string page = File.ReadAllText("Sol System.html");
            // The search starts at Earth's link, so the regex finds Earth's "Temperature, K" row
            // and its six number cells.
            string section = page.Substring(page.IndexOf(">Earth</a></td>"));
            Match m = Regex.Match(section, "Temperature, K</td>" + string.Concat(Enumerable.Repeat("<td[^>]*>([-0-9.]+)</td>", 6)));
            double[] t = Enumerable.Range(1, 6).Select(i => double.Parse(m.Groups[i].Value)).ToArray();
            // All cells but the fourth must rise, and the fourth must lie between the first and
            // last. For example, 250, 270, 288, 290, 300, 320 passes.
            Assert.Equal(new[] { t[0], t[1], t[2], t[4], t[5] }, new[] { t[0], t[1], t[2], t[4], t[5] }.OrderBy(x => x));
            Assert.InRange(t[3], t[0], t[5]);
            Assert.Contains("<td class = \"planetTableHead\" colspan = 1 >Temperature, F</td>", section);

            // With Space Engine mode off, Earth's mean must change; this shows processFiles copies
            // the checkbox into TemperatureCalc.spaceEngineTempMode.
            run(x => x.seTempCheckBox.Checked = false, "Sol.sc");
            Assert.NotEqual(mean, double.Parse(csvRow("planets.csv", "Earth")["Mean Temp K"]));

            // A copy of Lonely.sc with a zero period is written into the current folder and sent
            // to the first form, whose parser still runs.
            File.WriteAllText("Still.sc", File.ReadAllText(data("Lonely.sc")).Replace("Period  0.05", "Period  0"));
            f.processFiles(new[] { "Still.sc" });
            // The status shows "Lonely" and not "Still", since it lists ss.name and not the file
            // name; each call replaces the text.
            Assert.Equal("Written: Lonely.", f.statusLabel.Text);
            Assert.InRange(double.Parse(csvRow("planets.csv", "Lonely b")["Mean Temp K"]), 200, 1000);
        }

        [Fact]
        public void SeededExtras_ComeFromTheFileAndAreTheSameOnEveryRun()
        {
            run(null, "Sol.sc");
            string planets = File.ReadAllText("planets.csv"), moons = File.ReadAllText("moons.csv");
            string page = File.ReadAllText("Sol System.html");
            Dictionary<string, string> earth = csvRow("planets.csv", "Earth");
            Assert.StartsWith("T", earth["Class"]);
            Assert.Contains("N2", earth["Atmo Contents"]);
            Assert.Contains("O2", earth["Atmo Contents"]);
            Assert.Matches("^[ABCDF]$", earth["Hab Rating"]);
            Assert.True(double.Parse(earth["ESI"]) > 0.9);
            Assert.NotEqual("", earth["Mining Prospects"]);
            Assert.Contains("Biological History", page);
            Assert.Contains("The star system forms.", page);
            Assert.Contains("Habitablity Rating", page);
            Assert.Matches("Total Stellar Masses</td><td class = \"planetTableData\">1[.,]00 ", page);
            Dictionary<string, string> stats = csvRow("systems.csv", "Sol");
            // The order is planets, dwarf planets, asteroids, major moons, minor moons and worlds
            // with life.
            Assert.Equal(new[] { "7", "1", "3", "4", "1", "1" }, new[] { stats["Planets"], stats["Dwarf Planets"], stats["Asteroids"], stats["Major Moons"], stats["Minor Moons"], stats["Worlds with Life"] });

            // A new form in a new folder must give identical CSV files, since setupRandom is
            // seeded from the file's rSeed for each file.
            run(null, "Sol.sc");
            Assert.Equal(planets, File.ReadAllText("planets.csv"));
            Assert.Equal(moons, File.ReadAllText("moons.csv"));
        }

        [Fact]
        public void Belts_StandInTheTreeTheMenuAndBothPages()
        {
            run(null, "Sol.sc", "Cen.sc");
            // The menu is the part of the page before the content div.
            string menu = File.ReadAllText("Sol System.html").Split(new[] { "<div class = \"content\">" }, StringSplitOptions.None)[0];
            int mars = menu.IndexOf(">Mars</a>"), belt = menu.IndexOf(">Vesta</a> Belt"), jupiter = menu.IndexOf(">Jupiter</a>");
            // The belt takes its largest asteroid's name, Vesta, and must sit between Mars and
            // Jupiter in the menu, following the orbit order.
            Assert.True(mars < belt && belt < jupiter, menu);
            string page = File.ReadAllText("Sol System.html");
            Assert.Contains(">Vesta</a> Belt</td>", page);
            Assert.Contains("Contains Dwarf Planets", page);
            string old = File.ReadAllText("Solold.html");
            // The sun's children are Vesta, Ceres, Pallas, Hygiea and Jupiter. Ceres counts as a
            // dwarf and not an asteroid, as the systems.csv counts assert, so it does not break
            // the run. Jupiter closes the run, leaving 3 objects, and Ceres lies between Vesta's
            // and Hygiea's axes.
            Assert.Contains("Vesta Belt (3 Objects)", old);
            // Line ends are made CRLF so the match holds on either kind.
            Assert.Contains("<b>Contains Dwarf Planets: </b>\r\nCeres", old.Replace(Environment.NewLine, "\r\n"));
            Assert.Contains(">B-ast 2</a> Belt", File.ReadAllText("Alpha Centauri System.html"));
            Assert.Contains("B-ast 2 Belt (2 Objects)", File.ReadAllText("Alpha Centauriold.html"));
        }

        [Fact]
        public void Names_DesignationsAndRandomNamesShowWithTheFilesNames()
        {
            // With designations on, the long name is the system name followed by designations from
            // the top down, as getLongName builds it.
            run(x => x.sciFiCheckBox.Checked = true, "Cen.sc");
            string page = File.ReadAllText("Alpha Centauri System.html");
            Assert.Contains(">Alpha Centauri A I</a>", page);
            Assert.Contains("AKA: Alpha Centauri Cen A b", page);
            Assert.Contains(">Alpha Centauri A II</a>", page);
            Assert.Contains(">a</a>", page);
            Assert.Contains(">Alpha Centauri I</a>", page);
            // Survey Name holds the long name, while the Name column keeps the file's name, which
            // is how csvRow still finds "Cen A b".
            Assert.Equal("Alpha Centauri A I", csvRow("planets.csv", "Cen A b")["Survey Name"]);

            // Index 3 is "All". processFile returns ss.name after the Renamer, so the status shows
            // the random system name.
            Form1 f = run(x => x.randomComboBox.SelectedIndex = 3, "Sol.sc");
            string name = Regex.Match(f.statusLabel.Text, "Written: (\\w+)\\.").Groups[1].Value;
            Assert.NotEqual("Sol", name);
            Assert.NotEqual("Earth", csvRow("planets.csv", "Earth")["Survey Name"]);
            Assert.Contains("AKA: Sol", File.ReadAllText(name + " System.html"));
            // A second run with a new form and folder must give the same names, since the word
            // generator draws from SystemFluff.r, which is seeded per file.
            Assert.Equal(f.statusLabel.Text, run(x => x.randomComboBox.SelectedIndex = 3, "Sol.sc").statusLabel.Text);
        }

        [Fact]
        public void Pictures_ConfirmMakesTheFoldersAndTheReportShowsThem()
        {
            // ShowDialog blocks inside processFile. This timer's Tick runs in the dialog's message
            // loop, finds the selector, sets Earth's row and presses Confirm.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                SystemImageSelector selector = Application.OpenForms.OfType<SystemImageSelector>().FirstOrDefault();
                if (selector == null)
                    return;
                // The timer is stopped first so no further Tick runs while the click closes the
                // dialog.
                timer.Stop();
                PlanetPictureControl earth = allControls(selector).OfType<PlanetPictureControl>().Single(c => c.so.name == "Earth");
                Assert.Contains(allControls(selector).OfType<PlanetPictureControl>(), c => c.so.name == "Luna");
                earth.mapCheckBox.Checked = true;
                earth.miscCheckBox.Checked = true;
                earth.miscDescTextBox.Text = "Earth from orbit";
                allControls(selector).OfType<Button>().Single(b => b.Text == "Confirm").PerformClick();
            };
            timer.Start();
            // The timer must start before run, which does not return until the dialog closes.
            run(x => x.imagesCheckBox.Checked = true, "Sol.sc");
            timer.Stop();

            // After Confirm, filename.txt holds the misc picture's file name, the same name the
            // page links under Earth's folder.
            Assert.Equal("m.jpg", File.ReadAllText("filename.txt").Trim());
            Assert.True(Directory.Exists(Path.Combine("images", "Sol", "Earth")));
            // Only Mars is checked, and it has no folder because none of its pictures was ticked.
            Assert.False(Directory.Exists(Path.Combine("images", "Sol", "Mars")));
            string page = File.ReadAllText("Sol System.html");
            Assert.Contains("<img src = \"images\\Sol\\Earth\\surface_diff.png\"", page);
            Assert.Contains("<img src = \"images\\Sol\\Earth\\m.jpg\"", page);
            Assert.Contains("<i>Earth from orbit</i>", page);
            // The orbit view was left unticked, so the page has no orbit picture.
            Assert.DoesNotContain("o.jpg", page);
        }

        [Fact]
        public void HtmlReport_IsStyledWithItsMenuAndAnIndexRowPerSystem()
        {
            run(null, "Sol.sc", "Cen.sc");
            string page = File.ReadAllText("Sol System.html");
            Assert.Contains("<link rel=\"stylesheet\" type=\"text/css\" href=\"styles.css\" />", page);
            Assert.Contains("<span class = \"topmost\">The Sol System</span>", page);
            Assert.Contains("<div class = \"left\">", page);
            // The menu link and the anchor must use the same "o" plus number, here o3 for Earth.
            Assert.Contains("<a href = #o3>Earth</a> - Terra / T", page);
            Assert.Contains("<a name = \"o3\">Earth</a>", page);
            string index = File.ReadAllText("_index.html");
            // One index page covers both systems, with a single Stars heading and one row for each
            // system.
            Assert.Equal(1, Regex.Matches(index, "<b>Stars</b>").Count);
            Assert.Contains("<a href = \"Sol System.html\">Sol</a>", index);
            Assert.Contains("<a href = \"Alpha Centauri System.html\">Alpha Centauri</a></td><td>2</td>", index);
            // styles.css is read from the test's base directory, not from the working folder.
            string css = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "styles.css"));
            Assert.Contains(".left", css);
            Assert.Contains(".planetTableTop", css);
        }

        [Fact]
        public void OldReport_HasTheStarsAndEachPlanet()
        {
            run(null, "Sol.sc");
            string old = File.ReadAllText("Solold.html");
            Assert.Contains("<b>Sol System</b>", old);
            Assert.Contains("G2 V", old);
            Assert.Contains("Earth - Terra</font>", old);
            Assert.Contains("Moons (1)", old);
            Assert.Contains("<b>Habitability Class:</b>", old);
            // The old report does not show Luna with its second name the way it shows Earth.
            Assert.DoesNotContain("Luna - Selena", old);
        }

        [Fact]
        public void Tables_AppendARowPerObjectUnderOneHeaderOrNoneWhenOff()
        {
            Form1 f = run(null, "Sol.sc");
            // The same form and folder are used, so rows are added to the existing tables.
            // systems.csv gets header, Sol and Alpha Centauri, 3 lines; stars.csv gets header, one
            // and two, 4 lines.
            f.processFiles(new[] { data("Cen.sc") });
            Assert.Equal(3, File.ReadAllLines("systems.csv").Length);
            Assert.Equal(4, File.ReadAllLines("stars.csv").Length);
            string[] planets = File.ReadAllLines("planets.csv");
            // The header is written once, even across two calls.
            Assert.Equal(1, planets.Count(l => l.StartsWith("System,")));
            Assert.Equal(1, planets.Count(l => l.StartsWith("Sol,Earth,")));
            Assert.Contains(planets, l => l.StartsWith("Alpha Centauri,Cen A b,"));
            Assert.Contains(planets, l => l.StartsWith("Alpha Centauri,Cen A c,"));
            Assert.Contains(File.ReadAllLines("moons.csv"), l => l.StartsWith("Sol,Luna,Luna,Earth,"));
            Assert.Equal("Sol", csvRow("systems.csv", "Sol")["System Name"]);
            Assert.Equal("G2", csvRow("stars.csv", "Sol")["Spectra"]);

            run(x => x.tablesCheckBox.Checked = false, "Sol.sc");
            // With tables off, the new folder holds no CSV file, yet the HTML is still written.
            Assert.Empty(Directory.GetFiles(".", "*.csv"));
            Assert.True(File.Exists("Sol System.html"));
        }

        [Fact]
        public void Outline_IsTheOrbitTreeAsAnIndentedList()
        {
            run(null, "Sol.sc");
            // test.html is the outline written by ss.testPrint.
            string outline = File.ReadAllText("test.html");
            Assert.StartsWith("<html><body>", outline);
            Assert.Contains("Star Sol, G2 V. (5860K", outline);
            // Each level down adds "--": planets get two dashes and moons four.
            Assert.Contains("<br />--Planet Earth, Terra. 12742 km", outline);
            Assert.Contains("<br />----Planet Luna, Selena.", outline);
            Assert.Contains("<br />--Planet Ceres,", outline);
            // Asteroids and whatever failed to parse are left out, while the dwarf planet Ceres is
            // listed.
            Assert.DoesNotContain("Vesta", outline);
            Assert.DoesNotContain("Halley", outline);
        }

        [Fact]
        public void BadFile_PutsItsErrorInTheStatusAndTheOthersStillRun()
        {
            Form1 f = run(null, "Empty.sc", "Lonely.sc");
            // processFiles catches each file's error on its own, so Empty.sc's error follows the
            // written list and Lonely's reports are still made.
            Assert.StartsWith("Written: Lonely. Error in Empty.sc: ", f.statusLabel.Text);
            Assert.True(File.Exists("Lonely System.html"));
            Assert.True(File.Exists("Lonelyold.html"));
        }
    }
}
