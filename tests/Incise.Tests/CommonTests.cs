/*
 * Checks how an Order decides that its frameworks overlap, and how a Framework builds its
 * tooth-number reference. NewFramework creates a StandardBridge named "Unset" with a Coping on
 * each given tooth and registers it with the order, and ContainsOverlappingFrameworks is read from
 * the order. Units added to a framework after it was registered still count, and only
 * manufacturable units are compared.
 */
using System;
using Incise.FrameworkConfiguration;
using Incise.LabClient.Common;
using Xunit;

namespace Incise.Tests
{
    // InciseLabClientCommon: overlapping frameworks in an order, and the tooth string of a framework.
    public class CommonTests
    {
        /// <summary>
        /// The framework is registered after its units are added. The tests then add more units to
        /// the same list the order already holds.
        /// </summary>
        private static Framework NewFramework(Order order, params int[] teeth)
        {
            Framework framework = new Framework(order, "Unset", FrameworkType.StandardBridge);
            foreach (int tooth in teeth)
            {
                framework.FrameWorkUnitList.Add(new FrameworkUnit(framework.FrameworkId, tooth, UnitType.Coping));
            }
            order.AddFramework(framework);
            return framework;
        }

        [Fact]
        public void OnlyManufacturableUnitsOnOneToothOverlap()
        {
            Order order = new Order();
            order.OrderReference = "ORD-1";
            NewFramework(order, 3, 4);
            Framework second = NewFramework(order, 5);
            Assert.False(order.ContainsOverlappingFrameworks);
            // The copy constructor carries over the reference of the order the framework belongs
            // to.
            Assert.Equal("ORD-1", new Framework(second).OrderReference);

            // A Cusp on tooth 4, which the first framework also uses, is not a manufacturable
            // unit, so there is still no overlap. A Pontic on tooth 3 is manufacturable and makes
            // the order overlap.
            second.FrameWorkUnitList.Add(new FrameworkUnit(second.FrameworkId, 4, UnitType.Cusp));
            Assert.False(order.ContainsOverlappingFrameworks);

            second.FrameWorkUnitList.Add(new FrameworkUnit(second.FrameworkId, 3, UnitType.Pontic));
            Assert.True(order.ContainsOverlappingFrameworks);
        }

        [Fact]
        public void ToothNumberStringListsManufacturableTeethInOrder()
        {
            // ToothNumber keeps a static table, so every position is filled here and Universal
            // numbering is chosen before any reference is built, with the plain number as the
            // display text.
            for (int tooth = ToothNumber.MIN_TOOTH_NUM; tooth <= ToothNumber.MAX_TOOTH_NUM; tooth++)
            {
                ToothNumber.SetToothNumber(tooth, new ToothNumber(tooth, tooth.ToString(), "F" + tooth, "P" + tooth));
            }
            ToothNumber.SetNumberingType(ToothNumber.NumberingType.Universal);

            // Teeth given as 12, 10, 11 plus a Cusp on 13 give "(10, 11, 12)": manufacturable
            // teeth sorted ascending, with the cusp left out.
            Framework framework = NewFramework(new Order(), 12, 10, 11);
            framework.FrameWorkUnitList.Add(new FrameworkUnit(framework.FrameworkId, 13, UnitType.Cusp));
            framework.AssignToothNumberString();
            Assert.Equal("(10, 11, 12)", framework.FrameworkReference);

            // With no manufacturable unit, AssignToothNumberString leaves the existing reference
            // unchanged.
            Framework cuspOnly = new Framework(new Order(), "Kept", FrameworkType.StandardBridge);
            cuspOnly.FrameWorkUnitList.Add(new FrameworkUnit(cuspOnly.FrameworkId, 13, UnitType.Cusp));
            cuspOnly.AssignToothNumberString();
            Assert.Equal("Kept", cuspOnly.FrameworkReference);
        }
    }
}
