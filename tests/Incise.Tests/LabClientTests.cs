/*
 * Drives the lab client's define stage end to end: each test builds a crown or implant bridge
 * configuration, loads a new framework into a shared DesignFrameworkMgr, and reads back what was
 * stored in the Incise.db SQLite database under the test data directory. The constructor moves the
 * data directory to the temp folder, registers tooth numbers and captures the FrameworkMgr that
 * the design manager last entered through its FrameworkStageEntered event, which Define and the
 * tests then inspect. Frameworks created through Define are recorded so that Dispose can delete
 * their folders after disposing the design manager. Rows opens its own connection for each query
 * and flattens each row to a string, so expected values compare as plain arrays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Incise.FrameworkConfiguration;
using Incise.LabClient.API;
using Incise.LabClient.BribefenDataStructureWrapper;
using Incise.LabClient.Common;
using Incise.LabClient.Common.Exceptions;
using Incise.LabClient.DesignFrameworkMgr;
using Mono.Data.Sqlite;
using Xunit;
using Configuration = Incise.FrameworkConfiguration.FrameworkConfiguration;
using ScanType = Incise.LabClient.Common.ScanUnit.ScanUnitType;

namespace Incise.Tests
{
    // Incise: the define stage through DesignFrameworkMgr (what Save, Next and Back store, the error
    // log), the scan configuration, and an implant bridge through the define view.
    public class LabClientTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each Fact, so each test gets a fresh design
        /// manager and list of frameworks.
        /// </summary>
        private readonly DesignFrameworkMgr m_design = new DesignFrameworkMgr();
        private readonly List<Framework> m_frameworks = new List<Framework>();
        /// <summary>
        /// Set only by the FrameworkStageEntered handler and overwritten on every stage change, so
        /// it always holds the most recently entered manager; it stays null until Load or a stage
        /// move raises the event.
        /// </summary>
        private FrameworkMgr m_entered;

        public LabClientTests()
        {
            // Set first so the paths the manager builds during this test resolve under the temp
            // folder rather than the user's real data folder.
            UseTestDataDirectory();
            // The tooth numbers the lab client holds; the same ones CommonTests sets.
            for (int tooth = ToothNumber.MIN_TOOTH_NUM; tooth <= ToothNumber.MAX_TOOTH_NUM; tooth++)
            {
                // Each tooth gets its own number as its first name and "F" or "P" prefixed strings
                // for the other two; for example, tooth 4 becomes (4, "4", "F4", "P4").
                ToothNumber.SetToothNumber(tooth, new ToothNumber(tooth, tooth.ToString(), "F" + tooth, "P" + tooth));
            }
            // The lambda closes over this instance, so a stage change in any test lands in
            // m_entered for the assertions that follow.
            m_design.FrameworkStageEntered += (sender, e) => m_entered = e.Manager;
        }

        public void Dispose()
        {
            // The manager is disposed before the folders are removed, so it is finished with the
            // framework files when they are deleted.
            m_design.Dispose();
            foreach (Framework framework in m_frameworks)
            {
                // Only frameworks created through Define are listed; the copy reopened in the
                // implant test shares its id and therefore its folder.
                string directory = BribefenFolderStructureWrapper.GetFrameworkDir(framework.FrameworkId.ToString());
                if (Directory.Exists(directory))
                {
                    // The recursive delete also removes the scan and CAD files that the tests
                    // write into the framework folder.
                    Directory.Delete(directory, true);
                }
            }
        }

        // The lab client's data directory is a folder under the user's local application data;
        // the tests keep theirs under the temp folder.
        internal static void UseTestDataDirectory()
        {
            // On Linux, .NET takes the local application data folder from XDG_DATA_HOME, so
            // pointing it at temp/Incise.Tests moves the data directory and database there; it is
            // internal so ScanStageTests can reuse it.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "Incise.Tests"));
        }

        // A standard bridge on teeth 4 to 6: copings on 4 and 6, the given unit on 5.
        private static Configuration StandardBridge(UnitType middle)
        {
            Configuration config = new CrownBridgeConfiguration();
            config.MaterialType = MaterialType.Zirconia2;
            config.Thickness = Thickness.Medium;
            config.CementSpace = CementSpace.Loose;
            // SetToothUnit takes a zero-based index: index 3 is tooth 4, as the Row(4, ...)
            // expectations in the tests show, and each call must return true for the bridge to be
            // built.
            Assert.True(config.SetToothUnit(3, UnitType.Coping));
            Assert.True(config.SetToothUnit(4, middle));
            Assert.True(config.SetToothUnit(5, UnitType.Coping));
            return config;
        }

        // Loads a new framework at the CREATE stage and shows the configuration in its define view.
        private CreateFrameworkMgr Define(Configuration config)
        {
            // The framework always starts as a StandardBridge named "Unset"; the implant test
            // shows that the stored type follows the configuration set in the view instead.
            Framework framework = new Framework(Guid.NewGuid(), "Unset", FrameworkType.StandardBridge);
            // Recorded before Load so that Dispose still removes the folder if Load or a later
            // step fails.
            m_frameworks.Add(framework);
            m_design.Load(framework);
            // Relies on Load raising FrameworkStageEntered before it returns, so m_entered already
            // holds the create-stage manager.
            CreateFrameworkMgr create = Assert.IsType<CreateFrameworkMgr>(m_entered);
            // The configuration goes into the view only; nothing is stored until
            // SaveCurrentManager or Next runs.
            create.FrameworkDefinitionControl.SetConfiguration(config);
            return create;
        }

        // The rows the query finds for the framework, each as its columns joined by ':'.
        private static List<string> Rows(string sql, Framework framework)
        {
            List<string> rows = new List<string>();
            // The path is resolved on every call, so it follows whatever data directory is in
            // effect.
            string database = Path.Combine(BribefenFolderStructureWrapper.DataDirectory, "Incise.db");
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + database))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    // A null framework binds an empty string, so queries that do not use @id, such
                    // as the Errors count, can share this helper.
                    command.Parameters.AddWithValue("@id", null == framework ? string.Empty : framework.FrameworkId.ToString());
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string[] values = new string[reader.FieldCount];
                            for (int i = 0; i < values.Length; i++)
                            {
                                // Convert.ToString turns a DBNull column into an empty string, so
                                // a null column still yields a slot between the colons.
                                values[i] = Convert.ToString(reader.GetValue(i));
                            }
                            // A row with ToothId 4 and UnitType value v becomes "4:v", the same
                            // form that Row builds, so the expected arrays compare directly.
                            rows.Add(string.Join(":", values));
                        }
                    }
                }
            }
            return rows;
        }

        private static List<string> Units(Framework framework)
        {
            // Ordering by tooth makes the comparison independent of insertion order.
            return Rows("SELECT ToothId, UnitType FROM FrameworkUnits WHERE FrameworkId = @id ORDER BY ToothId", framework);
        }

        private static List<string> ScanUnits(Framework framework)
        {
            // Ordering by both columns puts the several scan units of one tooth in a fixed order.
            return Rows("SELECT ToothIndex, ScanUnitType FROM ScanUnits WHERE FrameworkId = @id ORDER BY ToothIndex, ScanUnitType", framework);
        }

        internal static string Stage(Framework framework)
        {
            // Indexing [0] throws if the framework has no row yet, that is, if it was never
            // stored.
            return Rows("SELECT FrameworkStage FROM Frameworks WHERE FrameworkId = @id", framework)[0];
        }

        private static string Row(int tooth, object type)
        {
            // Convert.ToInt32 on a boxed enum gives its underlying value, so the helper serves
            // both UnitType and ScanType.
            return tooth + ":" + Convert.ToInt32(type);
        }

        [Fact]
        public void SaveStoresTheFrameworkItsUnitsAndScanUnits()
        {
            CreateFrameworkMgr create = Define(StandardBridge(UnitType.Pontic));
            m_design.SaveCurrentManager();
            Framework framework = create.AssociatedFramework;

            // The five columns come back joined by ':' as Rows builds them; the framework row is
            // written by the save.
            Assert.Equal(new[] { "0:0:2:1:2" },
                Rows("SELECT FrameworkType, FrameworkStage, Material, Thickness, CementSpace FROM Frameworks WHERE FrameworkId = @id", framework));
            // The blocked lower arch and the empty positions store no unit.
            Assert.Equal(new[] { Row(4, UnitType.Coping), Row(5, UnitType.Pontic), Row(6, UnitType.Coping) }, Units(framework));
            // Each coping tooth, 4 and 6, gets a Full and an OpOcclusalAntagonist scan unit and
            // the pontic on 5 only a Full one, which makes five rows, ordered by type value within
            // a tooth.
            Assert.Equal(new[] { Row(4, ScanType.Full), Row(4, ScanType.OpOcclusalAntagonist), Row(5, ScanType.Full),
                Row(6, ScanType.Full), Row(6, ScanType.OpOcclusalAntagonist) }, ScanUnits(framework));
        }

        [Fact]
        public void ASecondSaveReplacesTheUnitsAndOnlyAMajorChangeDropsTheCADFiles()
        {
            CreateFrameworkMgr create = Define(StandardBridge(UnitType.Pontic));
            m_design.SaveCurrentManager();
            Framework framework = create.AssociatedFramework;
            // The id of the first unit is kept to show that a later save reuses the unit of an
            // unchanged tooth.
            Guid keptUnit = framework.FrameWorkUnitList[0].FrameworkUnitId;

            // The CAD file sits in the framework data path and the scan file in the scan folder
            // for tooth 4's Full scan unit; the directory for the scan file is created first.
            string cadFile = Path.Combine(create.GetFrameworkDataPath(), "Bridge.rbf");
            string scanFile = BribefenFolderStructureWrapper.GetScanFilePath(framework.FrameworkId.ToString(), 4, ScanType.Full.ToString());
            Directory.CreateDirectory(Path.GetDirectoryName(scanFile));
            // Empty files suffice, because only their existence is checked.
            File.WriteAllText(cadFile, string.Empty);
            File.WriteAllText(scanFile, string.Empty);

            // Saving the same configuration again leaves the CAD file in place.
            m_design.SaveCurrentManager();
            Assert.True(File.Exists(cadFile));

            // GetConfiguration returns the view's own configuration, so changing index 4 (tooth 5)
            // from pontic to coping alters what the next save stores.
            Assert.True(create.FrameworkDefinitionControl.GetConfiguration().SetToothUnit(4, UnitType.Coping));
            m_design.SaveCurrentManager();

            // The unit change removes the CAD file but keeps the scan file.
            Assert.False(File.Exists(cadFile));
            Assert.True(File.Exists(scanFile));
            Assert.Equal(new[] { Row(4, UnitType.Coping), Row(5, UnitType.Coping), Row(6, UnitType.Coping) }, Units(framework));
            // Three copings with two scan units each make six rows.
            Assert.Equal(6, ScanUnits(framework).Count);
            // An unchanged tooth keeps its unit.
            Assert.Equal(keptUnit, framework.FrameWorkUnitList[0].FrameworkUnitId);
        }

        [Fact]
        public void NextAndBackStoreTheStage()
        {
            CreateFrameworkMgr create = Define(StandardBridge(UnitType.Pontic));
            Framework framework = create.AssociatedFramework;

            // Next stores the definition, records the Scanning stage in the database and enters
            // the scan manager, whose next stage stays closed until scanning is done.
            m_design.Next();
            Assert.IsType<ScanFrameworkMgr>(m_entered);
            Assert.Equal(((int)Framework.FrameworkStage.Scanning).ToString(), Stage(framework));
            Assert.False(m_entered.GetNextStageAvailability());

            // Back records the Definition stage again and re-enters a create-stage manager.
            m_design.Back();
            CreateFrameworkMgr defined = Assert.IsType<CreateFrameworkMgr>(m_entered);
            Assert.Equal(((int)Framework.FrameworkStage.Definition).ToString(), Stage(framework));
            // Load puts the stored definition back into the view.
            Assert.Equal(UnitType.Pontic, defined.FrameworkDefinitionControl.GetConfiguration().GetToothUnit(4).UnitType);
        }

        [Fact]
        public void AFailureIsLoggedToTheErrorsTable()
        {
            Define(StandardBridge(UnitType.Pontic));
            // The errors are counted by description text, and the count taken before makes the
            // test independent of rows left by earlier runs in the shared database.
            const string query = "SELECT COUNT(*) FROM Errors WHERE ModuleName = 'Incise' AND Description LIKE '%DesignFrameworkMgr.Back%'";
            int before = int.Parse(Rows(query, null)[0]);

            // The definition is the first stage, so there is no going back.
            Assert.Throws<InciseException>(() => m_design.Back());

            // Exactly one error row is added for the failed Back.
            Assert.Equal(before + 1, int.Parse(Rows(query, null)[0]));
        }

        private static string Setting(CScanConfiguration configuration, string device, string name)
        {
            // Both lookups are by name, so a device or setting that is absent makes the test fail
            // instead of yielding a value.
            SScanUnitType scanUnitType = configuration.ScanUnitTypes.Find(t => t.Name == device);
            return scanUnitType.Settings.Find(s => s.Name == name).Value;
        }

        [Fact]
        public void ScanConfigurationGivesDefaultsAndAppliesTheOverridesFile()
        {
            // Reflection reaches the private static singleton field so it can be cleared and
            // GetInstance builds a new configuration; the string must match the field's name.
            FieldInfo instance = typeof(CScanConfiguration).GetField("s_gcpInstance", BindingFlags.NonPublic | BindingFlags.Static);
            // The overrides file is looked for beside the assembly that holds CScanConfiguration.
            string file = Path.Combine(Path.GetDirectoryName(typeof(CScanConfiguration).Assembly.Location), "ScanConfiguration.xml");
            try
            {
                // Cleared first so an instance cached by an earlier test cannot hide the defaults.
                instance.SetValue(null, null);
                CScanConfiguration defaults = CScanConfiguration.GetInstance();
                // Expected defaults go through Convert.ToString(float), so they are formatted in
                // the same culture as the stored values.
                Assert.Equal(Convert.ToString(0.75f), Setting(defaults, "ESUT_PrecisionLaserDouble", "MaxSectionSeparation"));
                Assert.Equal(Convert.ToString(0.5f), Setting(defaults, "ESUT_Touch", "MaxSectionSeparation"));

                // The file overrides one existing setting of ESUT_Touch and adds a device that is
                // not in the defaults.
                File.WriteAllText(file,
                    "<Configuration>" +
                    "<ScanUnitType Name=\"ESUT_Touch\"><Setting Name=\"MaxSectionSeparation\"><Value>0.3</Value></Setting></ScanUnitType>" +
                    "<ScanUnitType Name=\"ESUT_Custom\"><Setting Name=\"StylusIndex\"><Value>7</Value></Setting></ScanUnitType>" +
                    "</Configuration>");
                // Cleared again; otherwise GetInstance would return the cached defaults and never
                // read the file.
                instance.SetValue(null, null);
                CScanConfiguration overridden = CScanConfiguration.GetInstance();

                // The override is kept as its text, exactly "0.3".
                Assert.Equal("0.3", Setting(overridden, "ESUT_Touch", "MaxSectionSeparation"));
                // A setting of the overridden device that the file does not mention keeps its
                // default.
                Assert.Equal(Convert.ToString(0.08f), Setting(overridden, "ESUT_Touch", "ChordalTolerance"));
                Assert.Equal("7", Setting(overridden, "ESUT_Custom", "StylusIndex"));
                // The default setting the touch device shared with another device is left alone.
                Assert.Equal(Convert.ToString(0.5f), Setting(overridden, "ESUT_PrecisionLaser", "MaxSectionSeparation"));
            }
            finally
            {
                // The finally block removes the file and clears the singleton, so later
                // GetInstance calls see the defaults whether or not the test passed.
                File.Delete(file);
                instance.SetValue(null, null);
            }
        }

        [Fact]
        public void AnImplantBridgeIsDefinedAndShownAgainThroughTheView()
        {
            // Indices 3 to 5 are teeth 4 to 6: an implant on each end and an implant bridge pontic
            // between them.
            Configuration implant = new ImplantBridgeConfiguration();
            Assert.True(implant.SetToothUnit(3, UnitType.NobelReplaceNP));
            Assert.True(implant.SetToothUnit(4, UnitType.ImplantBridgePontic));
            Assert.True(implant.SetToothUnit(5, UnitType.StraumannBoneLevel33NC));
            CreateFrameworkMgr create = Define(implant);
            m_design.SaveCurrentManager();
            Framework framework = create.AssociatedFramework;

            // The stored type follows the configuration, although Define created the framework as
            // a StandardBridge.
            Assert.Equal(FrameworkType.ImplantBridge, framework.Type);
            // The view offers the implant bridge's own materials only.
            Assert.Equal(MaterialType.Titanium, framework.Material);
            Assert.Equal(new[] { Row(4, UnitType.NobelReplaceNP), Row(5, UnitType.ImplantBridgePontic),
                Row(6, UnitType.StraumannBoneLevel33NC) }, Units(framework));

            // A second manager loading a copy of the framework shows the definition read back from
            // storage rather than from the first view.
            using (DesignFrameworkMgr reopened = new DesignFrameworkMgr())
            {
                FrameworkMgr shown = null;
                // A separate local captures its stage, because m_entered listens to m_design only.
                reopened.FrameworkStageEntered += (sender, e) => shown = e.Manager;
                reopened.Load(new Framework(framework));
                Configuration config = Assert.IsType<CreateFrameworkMgr>(shown).FrameworkDefinitionControl.GetConfiguration();

                Assert.Equal(FrameworkType.ImplantBridge, config.FrameworkType);
                Assert.Equal(UnitType.ImplantBridgePontic, config.GetToothUnit(4).UnitType);
                // Index 20 of the configuration reads back as Unavailable.
                Assert.Equal(UnitType.Unavailable, config.GetToothUnit(20).UnitType);
                Assert.Equal(MaterialType.Titanium, config.MaterialType);
            }
        }
    }
}
