/*
 * Takes a three-unit bridge from the define stage to the scan stage through a shared
 * DesignFrameworkMgr and checks how ScanFrameworkMgr scans, stores and discards scan data.
 * ScanStage defines the units through the view and calls Next, and the handler set in the
 * constructor keeps the latest entered manager so the tests can reach it. Scans run either through
 * Scan or through ScanOne, which calls ScanStarted, ScanDataReceived and ScanComplete in that
 * order with raw point triples. Dispose reads the framework data path from the last entered
 * manager before disposing the design manager, then deletes that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Incise.FrameworkConfiguration;
using Incise.LabClient;
using Incise.LabClient.API;
using Incise.LabClient.Common;
using Incise.LabClient.Common.Exceptions;
using Xunit;

namespace Incise.Tests
{
    // Incise: the SCAN stage of a bridge taken there from the define stage, scanned through the
    // scanner stand-in or fed as a scanner feeds it.
    public class ScanStageTests : IDisposable
    {
        private readonly DesignFrameworkMgr m_design = new DesignFrameworkMgr();
        private FrameworkMgr m_entered;

        public ScanStageTests()
        {
            // The data directory is moved to the same temp location that LabClientTests uses.
            LabClientTests.UseTestDataDirectory();
            // The tooth numbers are registered through the program's own routine rather than
            // through the loop LabClientTests uses.
            Program.FillToothNumbers();
            m_design.FrameworkStageEntered += (sender, e) => m_entered = e.Manager;
        }

        public void Dispose()
        {
            // The path is read before the manager is disposed; m_entered must not be null here, so
            // every test has to load a framework.
            string directory = m_entered.GetFrameworkDataPath();
            m_design.Dispose();
            if (Directory.Exists(directory))
            {
                Directory.Delete(directory, true);
            }
        }

        // Copings on teeth 3 and 5 and a pontic on 4, defined and taken to the scan stage.
        private ScanFrameworkMgr ScanStage()
        {
            // The framework starts with an empty name as a standard bridge and enters the create
            // stage.
            m_design.Load(new Framework(Guid.NewGuid(), string.Empty, FrameworkType.StandardBridge));
            FrameworkConfiguration.FrameworkConfiguration configuration = Assert.IsType<CreateFrameworkMgr>(m_entered).FrameworkDefinitionControl.GetConfiguration();
            // Indices 2 to 4 are teeth 3 to 5; each call must return true for the bridge to be
            // defined.
            Assert.True(configuration.SetToothUnit(2, UnitType.Coping));
            Assert.True(configuration.SetToothUnit(3, UnitType.Pontic));
            Assert.True(configuration.SetToothUnit(4, UnitType.Coping));
            // Next stores the definition and enters the scan stage; the cast fails the test if it
            // does not.
            m_design.Next();
            return Assert.IsType<ScanFrameworkMgr>(m_entered);
        }

        private static string[] Files(ScanFrameworkMgr scan, string folder)
        {
            string directory = Path.Combine(scan.GetFrameworkDataPath(), folder);
            // A folder that does not exist counts as empty, so counting before any scan gives zero
            // instead of throwing.
            return Directory.Exists(directory) ? Directory.GetFiles(directory) : new string[0];
        }

        /// <summary>
        /// The fixed block pins the array, so the pointer stays valid while ScanDataReceived runs;
        /// the count passed is points, not doubles, so 12 doubles make 4 points.
        /// </summary>
        private static unsafe void ScanOne(ScanFrameworkMgr scan, uint index, double[] points)
        {
            // The arguments after the index are passed unchanged to every scan.
            scan.ScanStarted(index, 0, 0.5f);
            fixed (double* pData = points)
            {
                scan.ScanDataReceived(pData, (uint)points.Length / 3);
            }
            scan.ScanComplete();
        }

        [Fact]
        public void ScanFillsEveryScanUnitAndOpensNext()
        {
            ScanFrameworkMgr scan = ScanStage();
            Assert.False(scan.GetNextStageAvailability());
            List<LabClient.API.ScanStage> stages = new List<LabClient.API.ScanStage>();
            List<ScanUnit> started = new List<ScanUnit>();
            List<ScanUnit> completed = new List<ScanUnit>();
            bool nextAvailable = false;
            scan.ScanStageChanged += (sender, e) => stages.Add(e.NewScanStage);
            scan.ScanUnitStarted += (sender, e) => started.Add(e.AssociatedScanUnit);
            scan.ScanUnitCompleted += (sender, e) => completed.Add(e.AssociatedScanUnit);
            scan.StageAvailabilityChanged += (sender, e) => nextAvailable = e.NextAvailable;

            // The assertions right after this call rely on Scan returning only after every scan
            // unit has completed.
            scan.Scan();
            Assert.Equal(scan.AssociatedFramework.ScanUnits, started);
            Assert.Equal(started, completed);
            // Two copings with two scan units each plus one for the pontic make five scan units,
            // each leaving one scan file and one surface file.
            Assert.Equal(5, Files(scan, "Scans").Length);
            Assert.Equal(5, Files(scan, "Surfaces").Length);
            Assert.All(completed, u => Assert.Equal(ScanUnit.ScanStage.Complete, u.UnitScanStage));
            // After all scan units are done, the last stage reported is Idle.
            Assert.Equal(LabClient.API.ScanStage.Idle, stages.Last());
            Assert.True(nextAvailable);

            // Back drops the scans and leaves each scan unit to be scanned again.
            m_design.Back();
            Assert.Empty(Files(scan, "Scans"));
            Assert.Empty(Files(scan, "Surfaces"));
            Assert.All(completed, u => Assert.Equal(ScanUnit.ScanStage.ReadyForScan, u.UnitScanStage));
        }

        [Fact]
        public void CloseAndAFailingNextKeepTheScans()
        {
            ScanFrameworkMgr scan = ScanStage();
            scan.Scan();
            // Close comes before Next, so the failing Next below runs on a closed manager.
            m_design.Close();
            // The CAD stage has no manager here: it is the separate CAD designer, so Next leaves
            // the framework at the scan stage, stored and shown, however often it is tried.
            Assert.Throws<InciseException>(() => m_design.Next());
            Assert.Throws<InciseException>(() => m_design.Next());
            // The failed Next leaves the framework object at the scan stage.
            Assert.Equal(Framework.FrameworkStage.FRAMEWORK_STAGE_SCAN, scan.AssociatedFramework.FrameworkDevStage);
            Assert.Equal(((int)Framework.FrameworkStage.Scanning).ToString(), LabClientTests.Stage(scan.AssociatedFramework));
            Assert.Equal(5, Files(scan, "Scans").Length);
            Assert.Equal(5, Files(scan, "Surfaces").Length);
        }

        // The framework loaded again at the definition stage enters that stage.
        [Fact]
        public void LoadingTheFrameworkAtAnotherStageEntersThatStage()
        {
            // The copy constructor gives a separate object with the same id, so changing its stage
            // leaves the scanned framework untouched.
            Framework framework = new Framework(ScanStage().AssociatedFramework);
            framework.FrameworkDevStage = Framework.FrameworkStage.FRAMEWORK_STAGE_CREATE;
            m_design.Load(framework);
            Assert.IsType<CreateFrameworkMgr>(m_entered);
        }

        // Edit and Delete as the window calls them on the framework shown.
        [Fact]
        public void EditAtTheScanStageShowsTheDefinitionAndDeleteStartsANewFramework()
        {
            Framework framework = ScanStage().AssociatedFramework;
            // EditFramework on a framework at the scan stage re-enters the definition, with the
            // stored pontic on index 3.
            m_design.EditFramework(framework);
            Assert.Equal(UnitType.Pontic, Assert.IsType<CreateFrameworkMgr>(m_entered).FrameworkDefinitionControl.GetConfiguration().GetToothUnit(3).UnitType);

            // After Delete, a fresh Load gets a new id and a blank tooth 3, so nothing carries
            // over from the deleted framework.
            m_design.Delete(framework);
            m_design.Load(new Framework(Guid.NewGuid(), string.Empty, FrameworkType.StandardBridge));
            CreateFrameworkMgr created = Assert.IsType<CreateFrameworkMgr>(m_entered);
            Assert.NotEqual(framework.FrameworkId, created.AssociatedFramework.FrameworkId);
            Assert.Equal(UnitType.None, created.FrameworkDefinitionControl.GetConfiguration().GetToothUnit(3).UnitType);
        }

        [Fact]
        public void ScanDataIsKeptAndACancelledSurfacingStops()
        {
            ScanFrameworkMgr scan = ScanStage();
            // Twelve doubles make four points; each is written as one line of its coordinates
            // separated by spaces, so 4.5 stays "4.5" and -7 becomes "-7".
            double[] points = { 1, 2, 3, 4.5, 5, 6, -7, 8, 0.25, 0, 0, 1 };
            ScanOne(scan, 0, points);
            // Single also checks that exactly one scan file exists after the first scan unit.
            Assert.Equal(new[] { "1 2 3", "4.5 5 6", "-7 8 0.25", "0 0 1" }, File.ReadAllLines(Files(scan, "Scans").Single()));
            Assert.Single(Files(scan, "Surfaces"));

            // Stopped after its first triangle, the second scan unit's surface is not written and
            // the scan unit is to be scanned again.
            int progressed = 0;
            string instructions = null;
            // The sender is a ClosableThreadLock, and clearing ContinueThread on the first
            // progress report stops the surfacing.
            scan.SurfacingProgressed += (sender, e) => { progressed++; ((ClosableThreadLock)sender).ContinueThread = false; };
            // The stop is reported through ScanError, whose instructions are kept to check that
            // there are some.
            scan.ScanError += (sender, e) => instructions = e.Instructions;
            ScanOne(scan, 1, points);
            // Exactly one progress report shows that surfacing stopped after the first step.
            Assert.Equal(1, progressed);
            Assert.NotNull(instructions);
            Assert.Single(Files(scan, "Surfaces"));
            // The second scan unit's scan file is not kept either, so only the first scan remains.
            Assert.Single(Files(scan, "Scans"));
            // Index 1 is the second scan unit, the one whose surfacing was stopped.
            Assert.Equal(ScanUnit.ScanStage.RescanRequired, scan.AssociatedFramework.ScanUnits[1].UnitScanStage);
        }
    }
}
