/*
 * Drives the two process-wide CAD facades, InciseCAD and InciseRIB, through whole cases written on
 * disk. Each test writes a framework output XML into its own temporary job folder, reads it with
 * FileReaderWriter and hands it to one facade, then works through the margin, design or rib
 * process and checks statuses, files and notifications. The constructor wires every capture
 * delegate to append a short text to m_events, so tests can assert the exact order of
 * notifications. Dispose clears both facades and nulls their public fields, so the next test in
 * the collection starts with no delegates bound to an old m_events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DordeVio.Mixed;
using DordeVio.Model;
using Xunit;

namespace Incise.Tests
{
    // DordeVio: the CAD facade (InciseCAD, InciseRIB) over the kernel stand-in, on cases written here.
    // The facades are process-wide singletons, so every test using them shares this collection.
    [Collection("CAD facade")]
    public class CadTests : IDisposable
    {
        /// <summary>
        /// A GUID makes the folder unique to each test instance, so repeated runs never share
        /// files; Dispose deletes the whole tree recursively.
        /// </summary>
        private readonly string m_parent = Path.Combine(Path.GetTempPath(), "incise-cad-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The job folder is the DataDirectory written into every case XML, so the facades write
        /// copings, margin lines and return files here.
        /// </summary>
        private readonly string m_dir;
        /// <summary>
        /// The exact text formats matter: tests compare whole lists such as "margin 3 True" against
        /// this list.
        /// </summary>
        private readonly List<string> m_events = new List<string>();
        /// <summary>
        /// Both accessors hand back the shared facade objects, so state left by one test is seen by
        /// the next unless Dispose clears it.
        /// </summary>
        private readonly InciseCAD m_cad = InciseCAD.InciseCADInterface();
        private readonly InciseRIB m_rib = InciseRIB.InciseRIBInterface();

        public CadTests()
        {
            m_dir = Path.Combine(m_parent, "job");
            Directory.CreateDirectory(m_dir);
            // Each handler only records its arguments; bIsPrimary is printed as True or False,
            // which the expected lists spell out.
            m_cad.m_CaptureCreateMarginLine = (n, bIsPrimary) => m_events.Add("margin " + n + " " + bIsPrimary);
            m_cad.m_CaptureGenerateCoping = n => m_events.Add("coping " + n);
            m_cad.m_CaptureLoadCoping = n => m_events.Add("load coping " + n);
            m_cad.m_CaptureGeneratePontic = n => m_events.Add("pontic " + n);
            m_cad.m_CaptureLoadConnector = (a, b) => m_events.Add("connector " + a + "-" + b);
            m_cad.m_CaptureGenerateFinalFramework = () => m_events.Add("framework");
            m_cad.m_CaptureRejectFinalFramework = () => m_events.Add("reject framework");
            m_cad.m_CaptureChangeUndoStack = () => m_events.Add("undo stack");
            m_cad.m_CaptureOperationStarted = operation => m_events.Add("started " + operation);
            m_cad.m_CaptureExceptionOccurred = reason => m_events.Add("error " + reason);
            m_rib.m_CaptureLoadRibElement = () => m_events.Add("rib element");
            m_rib.m_CaptureRevertToInitialState = () => m_events.Add("restart");
            m_rib.m_CaptureSaveFramework = () => m_events.Add("saved");
        }

        public void Dispose()
        {
            // Clearing both facades drops the loaded case. Nulling every public field through
            // reflection then unbinds all capture delegates, which point at this instance's
            // m_events.
            m_cad.ClearInciseCAD();
            m_rib.ClearInciseCAD();
            foreach (var field in typeof(InciseCAD).GetFields())
                field.SetValue(m_cad, null);
            foreach (var field in typeof(InciseRIB).GetFields())
                field.SetValue(m_rib, null);
            Directory.Delete(m_parent, true);
        }

        /// <summary>
        /// Builds one Unit element; with a surface it adds a single Surface named
        /// S_&lt;tooth&gt;.stl, and with the default empty surface it leaves the Surfaces element
        /// out. For example, Unit(4, "Pontic", "Ridge") gives tooth 4, type Pontic and surface file
        /// S_4.stl.
        /// </summary>
        private static string Unit(int tooth, string type, string surface = "")
        {
            return "<Unit><ToothNumber>" + tooth + "</ToothNumber><Type>" + type + "</Type>" +
                (surface == "" ? "" : "<Surfaces><Surface><Type>" + surface + "</Type><SurfaceFile>S_" + tooth + ".stl</SurfaceFile></Surface></Surfaces>") + "</Unit>";
        }

        // A three-unit bridge: copings on 3 and 5, a pontic on 4; or an implant bridge.
        private InciseFile OpenCase(bool bImplantBridge = false)
        {
            // The file is written only when it is absent, so a second OpenCase in the same test
            // reads the same case again, together with whatever an earlier save left in the
            // folder.
            string path = Path.Combine(m_dir, "InciseFrameworkOutput.xml");
            if (!File.Exists(path))
            {
                // An implant case adds the ImplantBridge type and one WaxImplantBridge surface,
                // and its units carry no surfaces. A plain case has copings with Preparation
                // surfaces on 3 and 5 and a pontic with a Ridge surface on 4.
                File.WriteAllText(path, "<Framework FileTemplateVersion=\"1\">" +
                    (bImplantBridge ? "<Type>ImplantBridge</Type><Surfaces><Surface><Type>WaxImplantBridge</Type><SurfaceFile>Rib.stl</SurfaceFile></Surface></Surfaces>" : "") +
                    "<DataDirectory>" + m_dir + "</DataDirectory><ReturnFile>InciseFrameworkInput.xml</ReturnFile><Units>" +
                    (bImplantBridge ? Unit(3, "ImplantBridgeAbutment") + Unit(4, "ImplantBridgePontic") + Unit(5, "ImplantBridgeAbutment")
                        : Unit(3, "Coping", "Preparation") + Unit(4, "Pontic", "Ridge") + Unit(5, "Coping", "Preparation")) +
                    "</Units></Framework>");
            }
            InciseFile file = FileReaderWriter.ReadFile(path);
            // Implant cases go to the rib facade and all others to the CAD facade; the other
            // facade is left without the file.
            if (bImplantBridge)
                m_rib.SetInciseFile(file);
            else
                m_cad.SetInciseFile(file);
            return file;
        }

        // Margin line and coping on each prep tooth as the facade suggests them, then the design view.
        private void DesignCopings()
        {
            // SuggestProcess writes the tooth to work on into nToothNum. The loop runs while the
            // suggestion is still a margin process and ends as soon as the facade suggests
            // something else.
            int nToothNum = -1;
            // Sketching has to be on before a margin is activated: in the first test
            // GenerateCoping fails until sketching is enabled and the tooth is activated again.
            m_cad.GetMarginProcess().EnableSketchingOnTooth(true);
            while (m_cad.SuggestProcess(ref nToothNum) == eISTProcess.eSTATE_MARGIN_PROCESS)
            {
                Assert.True(m_cad.ActivateMarginProcess(nToothNum));
                Assert.True(m_cad.GetMarginProcess().GenerateCoping(nToothNum));
            }
            // In the first test's expected events the pontic is generated only after the last
            // coping.
            m_cad.ActivateDesignProcess();
        }

        [Fact]
        public void EachPrepToothGetsAMarginLineAndACoping()
        {
            InciseFile file = OpenCase();
            IMarginProcess margin = m_cad.GetMarginProcess();

            // Without sketching the margin process and unit 0 become active but no margin line
            // exists yet. That is why GenerateCoping fails and records the eMarginLineNotPresent
            // error, the first expected event.
            Assert.True(m_cad.ActivateMarginProcess(3));
            Assert.True(margin.IsActiveProcess());
            Assert.True(file.Units[0].Details.IsActive);
            Assert.False(margin.GenerateCoping(3));
            margin.EnableSketchingOnTooth(true);
            // Activating tooth 3 again with sketching on creates the primary line, raising "margin
            // 3 True" and setting the unit to SinglePrepWithMargin.
            m_cad.ActivateMarginProcess(3);
            Assert.True(margin.IsMarginLineLoaded(3));
            Assert.Equal(eUnitStatus.SinglePrepWithMargin, file.Units[0].Details.Status);
            // Tooth 4 is the pontic, which has no margin process.
            Assert.False(m_cad.ActivateMarginProcess(4));

            DesignCopings();

            // "margin 3 True" appears only once, so when DesignCopings activates tooth 3 again
            // over its existing line, no second margin event is raised.
            Assert.Equal(new[] { "error eMarginLineNotPresent", "margin 3 True", "started GeneratingCoping", "coping 3",
                "margin 5 True", "started GeneratingCoping", "coping 5", "started GeneratingPontic", "pontic 4" }, m_events);
            Assert.All(file.Units, u => Assert.True(u.Details.IsComplete));
            Assert.Equal(new[] { eUnitStatus.Coping, eUnitStatus.Pontic, eUnitStatus.Coping }, file.Units.ConvertAll(u => u.Details.Status).ToArray());
            // The coping file exists as soon as it is generated, while the margin line exists only
            // under its "~$" temporary name until the framework is saved.
            Assert.True(File.Exists(Path.Combine(m_dir, "Coping_5.rbf")));
            Assert.True(File.Exists(Path.Combine(m_dir, "~$MarginLine_5.asd")));

            // Rejecting coping 5 sets the unit back to SinglePrepWithMargin and deletes its file,
            // so tooth 5 becomes the first incomplete prep tooth.
            Assert.True(margin.RejectCoping(5));
            Assert.Equal(eUnitStatus.SinglePrepWithMargin, file.Units[2].Details.Status);
            Assert.False(File.Exists(Path.Combine(m_dir, "Coping_5.rbf")));
            Assert.Equal(5, m_cad.GetFirstIncompletePrepToothNum());

            // A coping made again is shown, though copings were hidden.
            m_cad.SetVisibility(eDentalElement.Coping, false);
            // The visibility handler is bound only after copings are hidden, so the one event it
            // can record is the coping being shown again by GenerateCoping.
            m_cad.m_CaptureVisibilityChanged = (element, bIsVisible) => m_events.Add("visible " + element + " " + bIsVisible);
            Assert.True(margin.GenerateCoping(5));
            Assert.Contains("visible Coping True", m_events);
        }

        [Fact]
        public void FinalFrameworkIsCreatedOnceAllUnitsAreCompleteAndRejected()
        {
            OpenCase();
            IDesignProcess design = m_cad.GetDesignProcess();
            // The design process can be activated with no copings, but CreateFinalFramework then
            // fails and reports eMissingElements.
            m_cad.ActivateDesignProcess();
            Assert.True(design.IsActiveProcess());
            Assert.False(design.CreateFinalFramework());
            Assert.Contains("error eMissingElements", m_events);

            DesignCopings();
            Assert.True(design.CreateFinalFramework());
            Assert.True(m_cad.IsFinalFrameworkGenerated());
            // A connector is loaded for each pair of adjacent units in the 3-4-5 bridge.
            Assert.Contains("connector 3-4", m_events);
            Assert.Contains("connector 4-5", m_events);
            Assert.True(design.IsLastStrengthRatioAdequate());

            // The first revert removes the framework. The second finds nothing to revert and
            // returns false, and the last event left is the rejection.
            Assert.True(design.RevertFinalFramework());
            Assert.False(m_cad.IsFinalFrameworkGenerated());
            Assert.False(design.RevertFinalFramework());
            Assert.Equal("reject framework", m_events[m_events.Count - 1]);
        }

        [Fact]
        public void SaveWritesMetaAndReturnFilesAndAReopenedCaseReloadsThem()
        {
            InciseFile file = OpenCase();
            DesignCopings();
            m_cad.GetDesignProcess().CreateFinalFramework();
            Assert.True(m_cad.SaveFramework());

            // The metadata names files without the "~$" prefix, and the save renames each
            // temporary margin file to its plain name.
            string meta = File.ReadAllText(Path.Combine(m_dir, "InciseMetaData.xml"));
            Assert.Contains("<File>Coping_3.rbf</File>", meta);
            Assert.Contains("<File>Connector_3_4.rbf</File>", meta);
            Assert.Contains("<File>MarginLine_5.asd</File>", meta);
            Assert.True(File.Exists(Path.Combine(m_dir, "Bridge.rbf")));
            Assert.True(File.Exists(Path.Combine(m_dir, "MarginLine_3.asd")));
            Assert.False(File.Exists(Path.Combine(m_dir, "~$MarginLine_3.asd")));
            // SaveFilePath leads to the ReturnFile named in the case, InciseFrameworkInput.xml in
            // the job folder.
            string returned = File.ReadAllText(file.SaveFilePath);
            Assert.Contains("<FrameworkFile>Bridge.rbf</FrameworkFile>", returned);
            Assert.Contains("<OfRecommendedStrength>True</OfRecommendedStrength>", returned);
            Assert.Equal(Path.Combine(m_dir, "Pontic_4.rbf"), file.Units[1].FilePath);

            // Clearing the events means the assertions below see only what reloading the saved
            // case raises.
            m_cad.ClearInciseCAD();
            m_events.Clear();
            InciseFile reopened = OpenCase();
            // SetInciseFile alone does not load the saved files. SuggestProcess performs the load
            // and, because all units are complete, suggests the design process.
            Assert.False(m_cad.HasLoadCompleted());
            int nToothNum = -1;
            Assert.Equal(eISTProcess.eSTATE_DESIGN_PROCESS, m_cad.SuggestProcess(ref nToothNum));
            Assert.True(m_cad.HasLoadCompleted());
            m_cad.ActivateDesignProcess();

            Assert.Equal(new[] { eUnitStatus.Coping, eUnitStatus.Pontic, eUnitStatus.Coping }, reopened.Units.ConvertAll(u => u.Details.Status).ToArray());
            Assert.True(m_cad.GetMarginProcess().IsMarginLineLoaded(5));
            Assert.True(m_cad.IsCopingGenerated(3));
            // Saved copings and connectors are loaded, not generated again, and the pontic raises
            // no generation event.
            Assert.Contains("load coping 5", m_events);
            Assert.Contains("connector 4-5", m_events);
            Assert.DoesNotContain("pontic 4", m_events);
        }

        [Fact]
        public void AnUnsavedMarginLineIsOfferedFromItsTemporaryFileOnReopening()
        {
            OpenCase();
            m_cad.GetMarginProcess().EnableSketchingOnTooth(true);
            m_cad.ActivateMarginProcess(3);
            // Clearing without saving leaves the temporary margin file from the sketch in the job
            // folder.
            m_cad.ClearInciseCAD();

            InciseFile file = OpenCase();
            // This capture belongs to the margin process, not to the facade, and is bound after
            // reopening so it sees the temporary file being found. bCopingExists is False because
            // no coping was made.
            m_cad.GetMarginProcess().m_CaptureFoundTempMargin = (n, bCopingExists) => m_events.Add("temp " + n + " " + bCopingExists);
            m_cad.ActivateMarginProcess(3);
            Assert.Contains("temp 3 False", m_events);
            // Loading the temporary line gives the unit the same status a newly sketched line
            // gives it.
            Assert.True(m_cad.GetMarginProcess().LoadTempMarginLine(3));
            Assert.Equal(eUnitStatus.SinglePrepWithMargin, file.Units[0].Details.Status);
        }

        [Fact]
        public void MarginNudgesAreUndoneAndRedone()
        {
            OpenCase();
            IMarginProcess margin = m_cad.GetMarginProcess();
            margin.EnableSketchingOnTooth(true);
            m_cad.ActivateMarginProcess(3);
            // A freshly activated margin has an empty undo stack.
            Assert.False(margin.CanPerformUndo());

            // A single nudge fills the undo stack and raises the undo-stack event. Undoing it
            // moves it to redo, and redoing it once empties redo again, so the second redo fails.
            margin.NudgeMargin(true);
            Assert.True(margin.CanPerformUndo());
            Assert.Contains("undo stack", m_events);
            Assert.True(margin.PerformUndo());
            Assert.False(margin.CanPerformUndo());
            Assert.True(margin.CanPerformRedo());
            Assert.True(margin.PerformRedo());
            Assert.False(margin.PerformRedo());
            Assert.True(margin.CanPerformUndo());
        }

        // The designer's options file, as the designer ships it, takes the preference.
        [Fact]
        public void APreferenceIsWrittenToTheOptionsFileAndReadByTheNextCase()
        {
            // The options file is copied next to the running assembly, overwriting any file
            // already there, and deleted in finally so that no other test opens a case with it.
            string path = AppDomain.CurrentDomain.BaseDirectory + "InciseOptions.xml";
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(CadTests).Assembly.Location), "Data", "InciseOptions.xml"), path, true);
            try
            {
                OpenCase();
                Assert.False(m_cad.IsToolCompensationPreferenceOn());
                m_cad.SetToolCompensationPreference(true);
                // The preference is read back only after the facade is cleared and the case is
                // opened again, so the written value must have reached the options file.
                m_cad.ClearInciseCAD();
                OpenCase();
                Assert.True(m_cad.IsToolCompensationPreferenceOn());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ImplantBridgeIsDesignedRestartedAndSaved()
        {
            InciseFile file = OpenCase(true);
            IRibProcess rib = m_rib.GetRibProcess();
            // ActivateRibProcess succeeds for an implant case. Saving before any framework exists
            // returns false.
            Assert.True(m_rib.ActivateRibProcess());
            Assert.True(rib.IsActiveProcess());
            Assert.False(m_rib.SaveFramework());

            // A restart clears the generated framework, so it is created a second time before
            // saving.
            Assert.True(rib.CreateFinalFramework());
            Assert.True(rib.RevertToInitialState());
            Assert.False(m_rib.IsFinalFrameworkGenerated());
            Assert.True(rib.CreateFinalFramework());
            Assert.True(m_rib.SaveFramework());

            // The exact list shows that neither CreateFinalFramework call adds an event.
            Assert.Equal(new[] { "rib element", "restart", "saved" }, m_events);
            Assert.True(File.Exists(Path.Combine(m_dir, "Bridge.rbf")));
            Assert.Contains("<FrameworkFile>Bridge.rbf</FrameworkFile>", File.ReadAllText(file.SaveFilePath));

            // After clearing, reopening the same case and activating the rib process finds the
            // saved framework.
            m_rib.ClearInciseCAD();
            OpenCase(true);
            m_rib.ActivateRibProcess();
            Assert.True(m_rib.IsFinalFrameworkGenerated());
        }
    }
}
