/*
 * Builds the lab client's MainForm the way Program.Main does, defines a three-unit bridge in its
 * define view, then saves it and moves to the scan stage and back. Find walks the control tree
 * depth-first, and Button expects exactly one button with a given text. Count opens the SQLite
 * database in the data directory for one query per call, so the test checks what the form stored
 * there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Incise.FrameworkConfiguration;
using Incise.LabClient;
using Incise.LabClient.API;
using Incise.LabClient.BribefenDataStructureWrapper;
using Meltazo.Incise.InciseUI;
using Mono.Data.Sqlite;
using Xunit;

namespace Incise.Tests
{
    // InciseLabClient: the lab client's window over the stages, made as Program.Main makes it.
    public class LabClientFormTests
    {
        /// <summary>
        /// Recursion yields a control before its descendants, which covers nested panels and views.
        /// </summary>
        private static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                if (control is T found) yield return found;
                foreach (T inner in Find<T>(control)) yield return inner;
            }
        }

        private static Button Button(Control parent, string text)
        {
            // Single throws when no button or more than one has this text, so a stage with a
            // duplicate button fails the test.
            return Find<Button>(parent).Single(b => b.Text == text);
        }

        private static MainForm NewBridgeForm()
        {
            // The test data directory and the tooth-number table are set before the form is
            // created, as the form reads them when it is built.
            LabClientTests.UseTestDataDirectory();
            Program.FillToothNumbers();
            MainForm form = new MainForm();
            form.Show();
            FrameworkConfiguration.FrameworkConfiguration configuration = Find<DefineFrameworkView>(form).Single().GetConfiguration();
            // Positions 2 and 4 hold copings and 3 a pontic, which the define view must accept.
            Assert.True(configuration.SetToothUnit(2, UnitType.Coping));
            Assert.True(configuration.SetToothUnit(3, UnitType.Pontic));
            Assert.True(configuration.SetToothUnit(4, UnitType.Coping));
            return form;
        }

        private static long Count(string sql, Guid frameworkId)
        {
            // Each call opens its own connection, and the framework id is bound as the @id
            // parameter in its text form.
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(BribefenFolderStructureWrapper.DataDirectory, "Incise.db")))
            using (SqliteCommand command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = sql;
                command.Parameters.AddWithValue("@id", frameworkId.ToString());
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        [Fact]
        public void DefinedBridgeIsSavedAndGoesNextAndBack()
        {
            using (MainForm form = NewBridgeForm())
            {
                // Back is closed on the first stage. Saving before Next stores the bridge that the
                // scan stage then shows.
                Assert.False(Button(form, "Back").Enabled);
                Button(form, "Save").PerformClick();
                Button(form, "Next").PerformClick();

                // The scan stage shows its manager; nothing is scanned yet, so only Back is open.
                Guid frameworkId = Find<ScanFrameworkMgr>(form).Single().AssociatedFramework.FrameworkId;
                Assert.False(Button(form, "Next").Enabled);
                Assert.True(Button(form, "Back").Enabled);

                // Going back shows the define view again with the pontic still on position 3.
                Button(form, "Back").PerformClick();
                Assert.Equal(UnitType.Pontic, Find<DefineFrameworkView>(form).Single().GetConfiguration().GetToothUnit(3).UnitType);
                // The saved framework gives one matching row in Frameworks, three in
                // FrameworkUnits and five in ScanUnits.
                Assert.Equal(1, Count("SELECT COUNT(*) FROM Frameworks WHERE FrameworkId = @id AND FrameworkStage = 0 AND FrameworkType = 0", frameworkId));
                Assert.Equal(3, Count("SELECT COUNT(*) FROM FrameworkUnits WHERE FrameworkId = @id", frameworkId));
                Assert.Equal(5, Count("SELECT COUNT(*) FROM ScanUnits WHERE FrameworkId = @id", frameworkId));
                form.Close();
            }
        }
    }
}
