/*
 * Drives the helper that ProcessDordeVio chooses from a case's type, surfaces and unit types, with
 * Windows Forms controls and control events as the designer window uses them. Open writes the case
 * XML and hands its path to the static ProcessDordeVio, then reads back the static helper. Start
 * attaches a PictureBox and the Next, generate-framework and save handlers, loads the mixed
 * interface and activates the margin process the CAD facade suggests. The handlers ignore Visible
 * and keep the last other state, so each field tells whether a button is enabled. Dispose releases
 * the static helper before clearing and unbinding both facades.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DordeVio.Helper;
using DordeVio.Mixed;
using DordeVio.Model;
using Xunit;

namespace Incise.Tests
{
    // DordeVioHelper: the helper ProcessDordeVio opens for each file type, driven as the CAD designer drives it.
    // The helper works on the facade singletons, so it shares their collection.
    [Collection("CAD facade")]
    public class HelperTests : IDisposable
    {
        private readonly string m_parent = Path.Combine(Path.GetTempPath(), "incise-helper-" + Guid.NewGuid().ToString("N"));
        private readonly string m_dir;
        /// <summary>
        /// Each field holds the last Enable or Disable raised for its control; Visible events are
        /// skipped so they do not overwrite it.
        /// </summary>
        private ControlProperty m_next, m_generateFramework, m_save;

        public HelperTests()
        {
            m_dir = Path.Combine(m_parent, "job");
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            // The helper is released first, then both facades are cleared and their public fields
            // nulled, so no handler from this test reaches the next one.
            IProcessHelper.ReleaseHelper();
            InciseCAD cad = InciseCAD.InciseCADInterface();
            InciseRIB rib = InciseRIB.InciseRIBInterface();
            cad.ClearInciseCAD();
            rib.ClearInciseCAD();
            foreach (var field in typeof(InciseCAD).GetFields())
                field.SetValue(cad, null);
            foreach (var field in typeof(InciseRIB).GetFields())
                field.SetValue(rib, null);
            Directory.Delete(m_parent, true);
        }

        /// <summary>
        /// Unlike the CAD tests' version, this always writes a Surfaces element, even an empty one.
        /// </summary>
        private static string Unit(int tooth, string type, string surfaces = "")
        {
            return "<Unit><ToothNumber>" + tooth + "</ToothNumber><Type>" + type + "</Type><Surfaces>" + surfaces + "</Surfaces></Unit>";
        }

        private static string Surface(string type, string file)
        {
            return "<Surface><Type>" + type + "</Type><SurfaceFile>" + file + "</SurfaceFile></Surface>";
        }

        private IProcessHelper Open(string extra, string surfaces, string units)
        {
            string path = Path.Combine(m_dir, "InciseFrameworkOutput.xml");
            // The case also has top-level Surfaces, which is where the wax and implant cases put
            // their wax surface.
            File.WriteAllText(path, "<Framework FileTemplateVersion=\"1\">" + extra + "<DataDirectory>" + m_dir +
                "</DataDirectory><ReturnFile>InciseFrameworkInput.xml</ReturnFile><Surfaces>" + surfaces + "</Surfaces><Units>" + units + "</Units></Framework>");
            // When ProcessDordeVio throws, GetProcessHelper returns null, as the invalid-type row
            // of the theory shows.
            IProcessHelper.ProcessDordeVio(path);
            return IProcessHelper.GetProcessHelper();
        }

        // Copings on teeth 3 and 5 and a pontic on 4.
        private IProcessHelper OpenBridge()
        {
            return Open("", "", Unit(3, "Coping", Surface("Preparation", "P_3.stl")) +
                Unit(4, "Pontic", Surface("Ridge", "R_4.stl")) + Unit(5, "Coping", Surface("Preparation", "P_5.stl")));
        }

        // As DordeVioCAD starts a case: the helper's view and control events, then the suggested process.
        private void Start(IProcessHelper helper)
        {
            // The parent control and the handlers are set before LoadMixedInterface, so the events
            // it raises are already recorded.
            helper.ParentControl = new PictureBox();
            helper.NextControlProps += p => { if (p != ControlProperty.Visible) m_next = p; };
            helper.GenerateFrameworkControlProps += p => { if (p != ControlProperty.Visible) m_generateFramework = p; };
            helper.SaveControlProps += p => { if (p != ControlProperty.Visible) m_save = p; };
            helper.LoadMixedInterface();
            // The view is resized before any process is active.
            helper.ParentControl.Width = 400;
            int nToothNum = -1;
            // Each case passed to Start must suggest a margin process first; the tooth found is
            // then activated.
            Assert.Equal(eISTProcess.eSTATE_MARGIN_PROCESS, InciseCAD.InciseCADInterface().SuggestProcess(ref nToothNum));
            InciseCAD.InciseCADInterface().ActivateMarginProcess(nToothNum);
        }

        // Next, as long as it is offered, until the framework can be generated.
        private void NextUntilFrameworkOffered(IProcessHelper helper)
        {
            // At most six presses, and only while Next is enabled and generating is not. For the
            // 3-4-5 bridge it ends with generating enabled and Next disabled, which the asserts
            // require.
            for (int i = 0; i < 6 && m_next == ControlProperty.Enable && m_generateFramework != ControlProperty.Enable; i++)
                helper.PerformNextOperation();
            Assert.Equal(ControlProperty.Enable, m_generateFramework);
            Assert.Equal(ControlProperty.Disable, m_next);
        }

        [Fact]
        public void StandardBridgeRunsWithNextToASavedFrameworkAndItsReturnFile()
        {
            IProcessHelper helper = OpenBridge();
            Assert.Equal(eHelperType.StandardHelper, helper.Type);
            Start(helper);

            NextUntilFrameworkOffered(helper);
            InciseCAD cad = InciseCAD.InciseCADInterface();
            // Pressing Next alone has completed every unit by the time generating is offered.
            Assert.True(cad.GetInciseFile().Units.All(u => u.Details.IsComplete));
            cad.GetDesignProcess().CreateFinalFramework();
            // Creating the framework disables generating and enables Save, and saving disables
            // Save again.
            Assert.Equal(ControlProperty.Disable, m_generateFramework);
            Assert.Equal(ControlProperty.Enable, m_save);
            Assert.True(cad.SaveFramework());

            Assert.Equal(ControlProperty.Disable, m_save);
            XElement returned = XElement.Load(cad.GetInciseFile().SaveFilePath);
            // The return file lists the units in tooth order 3, 4, 5.
            Assert.Equal(new[] { "3", "4", "5" }, returned.Element("Units").Elements("Unit").Select(u => u.Element("ToothNumber").Value));
        }

        // The window's list selects the pontic as the element it shows; its ridge lap is undone and redone.
        [Fact]
        public void SelectingThePonticOffersRidgeLapThatIsUndoneAndRedone()
        {
            IProcessHelper helper = OpenBridge();
            ControlProperty ridgeLap = ControlProperty.Visible, undo = ControlProperty.Visible, redo = ControlProperty.Visible;
            // These handlers are attached before Start, so they also see the states raised while
            // the case is loaded.
            helper.RidgeLapControlProps += p => { if (p != ControlProperty.Visible) ridgeLap = p; };
            helper.UndoControlProps += p => { if (p != ControlProperty.Visible) undo = p; };
            helper.RedoControlProps += p => { if (p != ControlProperty.Visible) redo = p; };
            Start(helper);
            NextUntilFrameworkOffered(helper);

            // Selecting the pontic on tooth 4 enables ridge lap. A lap of 0.1 enables undo,
            // undoing enables redo, and redoing the single step disables redo again.
            helper.SelectEntity(eDentalElement.PONTIC, 4);
            Assert.Equal(ControlProperty.Enable, ridgeLap);
            IDesignProcess design = InciseCAD.InciseCADInterface().GetDesignProcess();
            Assert.True(design.RidgeLapPontic(4, 0.1f));
            Assert.Equal(ControlProperty.Enable, undo);
            Assert.True(design.PerformUndo());
            Assert.Equal(ControlProperty.Enable, redo);
            Assert.True(design.PerformRedo());
            Assert.Equal(ControlProperty.Disable, redo);
        }

        // The abutment's primary margin line comes with its platform; Next sketches the secondary
        // one, makes the abutment and leaves the margin view.
        [Fact]
        public void CustomWaxAbutmentRunsWithNextToItsFramework()
        {
            // The custom abutment unit carries both an Adaptor and a WaxupAbutment surface.
            IProcessHelper helper = Open("<Type>CustomAbutment</Type>", "",
                Unit(3, "WaxupAbutment", Surface("Adaptor", "A_3.stl") + Surface("WaxupAbutment", "W_3.stl")));
            Assert.Equal(eHelperType.CustomWaxAbutmentHelper, helper.Type);
            Start(helper);

            NextUntilFrameworkOffered(helper);
            // After Next the unit has the CustomAbutment status and its Centre_3.dat file exists
            // in the job folder.
            Assert.Equal(eUnitStatus.CustomAbutment, InciseCAD.InciseCADInterface().GetInciseFile().Units[0].Details.Status);
            Assert.True(File.Exists(Path.Combine(m_dir, "Centre_3.dat")));
        }

        // Each tooth's margin view, the first and the next, offers its line's tools and design view.
        [Fact]
        public void EachMarginViewOffersClearMarginLineAndDesignView()
        {
            IProcessHelper helper = OpenBridge();
            ControlProperty clear = ControlProperty.Visible, designView = ControlProperty.Visible;
            helper.PrimaryMarginLineSpecificControlProps += p => { if (p != ControlProperty.Visible) clear = p; };
            helper.SwitchToDesignViewControlProps += p => { if (p != ControlProperty.Visible) designView = p; };
            Start(helper);
            // Both controls are enabled on the first margin view, and again after switching to
            // tooth 5.
            Assert.Equal(ControlProperty.Enable, clear);
            Assert.Equal(ControlProperty.Enable, designView);

            InciseCAD.InciseCADInterface().ActivateMarginProcess(5);
            Assert.Equal(ControlProperty.Enable, clear);
            Assert.Equal(ControlProperty.Enable, designView);
        }

        // The implant bridge is one element: selecting it offers Modify material.
        [Fact]
        public void SelectingTheImplantBridgeOffersModifyMaterial()
        {
            IProcessHelper helper = Open("<Type>ImplantBridge</Type>", Surface("WaxImplantBridge", "Rib.stl"),
                Unit(3, "ImplantBridgeAbutment") + Unit(4, "ImplantBridgePontic") + Unit(5, "ImplantBridgeAbutment"));
            ControlProperty material = ControlProperty.Visible;
            helper.MaterialModificationControlProps += p => { if (p != ControlProperty.Visible) material = p; };
            // Start is not used because the implant case runs on the rib facade, so the rib
            // process is activated directly after loading the interface.
            helper.ParentControl = new PictureBox();
            helper.LoadMixedInterface();
            InciseRIB.InciseRIBInterface().ActivateRibProcess();
            // Modify material stays disabled until the element on tooth 4 is selected.
            Assert.Equal(ControlProperty.Disable, material);
            helper.SelectEntity(eDentalElement.VALIDATION_MACRO, 4);
            Assert.Equal(ControlProperty.Enable, material);
        }

        // Next in the design view leaves a wax-up coping whose primary margin line was cleared
        // incomplete, and Next stays offered.
        [Fact]
        public void FullWaxNextWithoutPrimaryMarginLineKeepsNextEnabled()
        {
            IProcessHelper helper = Open("", Surface("WaxBridge", "Wax.stl"), Unit(3, "WaxupCoping", Surface("WaxupPreparation", "W_3.stl")));
            Start(helper);
            InciseCAD cad = InciseCAD.InciseCADInterface();
            // Clearing the primary line of tooth 3 and then switching to the design view leaves
            // the coping without its line.
            Assert.True(cad.GetMarginProcess().CleanMarginLineInfo(3));
            cad.ActivateDesignProcess();

            // Next cannot complete the unit without a primary line, so Next remains enabled.
            helper.PerformNextOperation();
            Assert.False(cad.GetInciseFile().Units[0].Details.IsComplete);
            Assert.Equal(ControlProperty.Enable, m_next);
        }

        [Theory]
        [InlineData("", "", "Coping", eHelperType.StandardHelper)]
        [InlineData("", "<Surface><Type>WaxBridge</Type><SurfaceFile>Wax.stl</SurfaceFile></Surface>", "WaxupCoping", eHelperType.FullWaxHelper)]
        [InlineData("<Type>CustomAbutment</Type>", "", "WaxupAbutment", eHelperType.CustomWaxAbutmentHelper)]
        [InlineData("<Type>ImplantBridge</Type>", "<Surface><Type>WaxImplantBridge</Type><SurfaceFile>Rib.stl</SurfaceFile></Surface>", "ImplantBridgeAbutment", eHelperType.ImplantHelper)]
        [InlineData("<Type>CustomCADAbutment</Type>", "", "Coping", eHelperType.InvalidHelper)]
        public void EachFileTypeOpensItsHelper(string extra, string surfaces, string unitType, eHelperType expected)
        {
            // A CustomCADAbutment case throws InciseException with LIC_NOT_LOADED and leaves no
            // helper. The other rows return a helper whose Type matches the row.
            if (expected == eHelperType.InvalidHelper)
            {
                InciseException e = Assert.Throws<InciseException>(() => Open(extra, surfaces, Unit(3, unitType)));
                Assert.Equal(eExceptionReason.LIC_NOT_LOADED, e.GetReason());
                Assert.Null(IProcessHelper.GetProcessHelper());
            }
            else
            {
                Assert.Equal(expected, Open(extra, surfaces, Unit(3, unitType)).Type);
            }
        }
    }
}
