/*
 * Round-trips order and framework submission metadata through XML files and checks what comes
 * back. Each test builds the same sample order with NewOrder, varying only the material. It writes
 * the order with a WriteMetaDataToXML method into a private temporary directory, then parses it
 * with the matching GetMetaDataFromXML. The constructor creates that directory and Dispose deletes
 * it with its contents, so files from one test never reach another.
 */
using System;
using System.IO;
using Incise.FrameworkConfiguration;
using Incise.LabClient.Common;
using InciseSubmissionData;
using Xunit;

namespace Incise.Tests
{
    // InciseSubmissionData: order and framework submission XML written and read back.
    public class SubmissionDataTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID in the name gives each test instance its own directory, and xUnit
        /// constructs the class anew for every test.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "incise-submission-" + Guid.NewGuid().ToString("N"));

        public SubmissionDataTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Builds one framework with three units: an implant at position 3 carrying a pin scan unit
        /// of radius 2.5, a pontic at 4 and a cusp at 5. The tests index into this layout.
        /// </summary>
        private static Order NewOrder(MaterialType material)
        {
            Order order = new Order();
            order.OrderReference = "ORD-1";
            Framework framework = new Framework("(3, 4)", material, order.OrderId, FrameworkType.ImplantBridge);
            FrameworkUnit implant = new FrameworkUnit(framework.FrameworkId, 3, UnitType.NobelReplaceNP);
            ScanUnit pin = new ScanUnit(implant.FrameworkUnitId, null, ScanUnit.ScanUnitType.NobelReplaceNPImplantPin);
            pin.Radius = 2.5f;
            implant.ScanUnits.Add(pin);
            framework.FrameWorkUnitList.Add(implant);
            framework.FrameWorkUnitList.Add(new FrameworkUnit(framework.FrameworkId, 4, UnitType.ImplantBridgePontic));
            framework.FrameWorkUnitList.Add(new FrameworkUnit(framework.FrameworkId, 5, UnitType.Cusp));
            order.AddFramework(framework);
            return order;
        }

        [Fact]
        public void OrderMetaDataIsWrittenAndReadBack()
        {
            Order order = NewOrder(MaterialType.ZirconiaShadeCount3);
            string path = Path.Combine(m_dir, "Order.xml");

            OrderMetaData.WriteMetaDataToXML(Guid.Empty, order, path);
            XMLOrder read = OrderMetaData.GetMetaDataFromXML(path).Order;

            Assert.Equal(order.OrderId, read.OrderID);
            Assert.Equal("ORD-1", read.CustomerOrderRef);
            XMLFramework framework = read.Frameworks.List[0];
            Assert.Equal("Zirconia", framework.Material);
            Assert.Equal("LL3", framework.Shade);
            Assert.Equal(FrameworkType.ImplantBridge, framework.Type);
            // Three units were added but only two are expected back, so the cusp unit is not
            // written to the order XML.
            Assert.Equal(2, framework.FrameworkUnits.Count);
            Assert.Equal(2.5f, framework.FrameworkUnits.List[0].ImplantData.Radius);
            Assert.Equal("ImplantBridgePontic", framework.FrameworkUnits.List[1].ProcessType);
        }

        [Fact]
        public void OrderWithUnknownMaterialWritesNothing()
        {
            string path = Path.Combine(m_dir, "Order.xml");
            // An unsupported material makes the writer throw before anything reaches disk, which
            // the file check confirms.
            Assert.Throws<Exception>(() => OrderMetaData.WriteMetaDataToXML(Guid.Empty, NewOrder(MaterialType.Wax), path));
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void FrameworkMetaDataIsWrittenAndReadBack()
        {
            Order order = NewOrder(MaterialType.Titanium);
            order.Frameworks[0].ScannerSerial = "SN-7";
            string path = Path.Combine(m_dir, "Framework.xml");

            FrameworkMetaData.WriteMetaDataToXML(order, order.Frameworks[0], path);
            FrameworkMetaData read = FrameworkMetaData.GetMetaDataFromXML(path);

            // These two values are expected regardless of the order's content.
            Assert.Equal("job", read.Type);
            Assert.Equal("Soft State", read.JobType);
            Assert.Equal("ORD-1", read.CustomerOrderRef);
            Assert.Equal("SN-7", read.ScannerSerialNo);
            Assert.Equal("ImplantBridge", read.Unit.ProcessType);
        }
    }
}
