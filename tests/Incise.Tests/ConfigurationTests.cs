/*
 * Sets units on the three configuration kinds and checks what SetToothUnit accepts, how a unit
 * changes the rest of the arch, whether the layout is valid and how descriptors print and compare.
 * Map reads the unit type at every position from 0 to TOOTH_COUNT - 1, so effects across the whole
 * arch can be checked in one array.
 */
using System.Collections.Generic;
using System.Linq;
using Incise.FrameworkConfiguration;
using Xunit;
using Configuration = Incise.FrameworkConfiguration.FrameworkConfiguration;

namespace Incise.Tests
{
    // InciseFrameworkConfiguration: units set under the arch and reference rules, validity, descriptor texts.
    public class ConfigurationTests
    {
        private static UnitType[] Map(Configuration config)
        {
            // Positions are zero-based indexes into the configuration, the same numbers passed to
            // SetToothUnit.
            return Enumerable.Range(0, Configuration.TOOTH_COUNT).Select(i => config.GetToothUnit(i).UnitType).ToArray();
        }

        [Fact]
        public void ImplantBridgeNeedsAGaplessSpanWithTwoSupports()
        {
            Configuration config = new ImplantBridgeConfiguration();

            // An abutment and a pontic alone are invalid. The span becomes valid only with a
            // second support on 5, and a Coping is refused because the implant bridge does not
            // accept it.
            Assert.True(config.SetToothUnit(3, UnitType.NobelReplaceNP));
            Assert.True(config.SetToothUnit(4, UnitType.ImplantBridgePontic));
            Assert.False(config.ConfigurationIsValid());
            Assert.True(config.SetToothUnit(5, UnitType.StraumannBoneLevel33NC));
            Assert.True(config.ConfigurationIsValid());
            Assert.False(config.SetToothUnit(6, UnitType.Coping));

            // The upper arch is taken, so a lower unit is overwritten as unavailable.
            Assert.True(config.SetToothUnit(20, UnitType.NobelReplaceNP));
            Assert.All(Map(config).Skip(16), t => Assert.Equal(UnitType.Unavailable, t));

            // Removing the pontic leaves a gap between the supports on 3 and 5, so the span is
            // invalid again.
            Assert.True(config.SetToothUnit(4, UnitType.None));
            Assert.False(config.ConfigurationIsValid());
        }

        [Fact]
        public void ACrownOfOneCopingIsValid()
        {
            Configuration config = new CrownBridgeConfiguration();
            Assert.True(config.SetToothUnit(3, UnitType.Coping));
            Assert.True(config.ConfigurationIsValid());
        }

        [Fact]
        public void ReferencesBlockTheArchOutsideTheirSpan()
        {
            Configuration config = new DisplayConfiguration();
            // Reference is added to the accepted types here before references are set on this
            // configuration.
            config.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.Reference));

            // The first reference at 6 and a unit at 10 make positions 0 to 5 Unavailable, while
            // 11 to 15 stay None as the span is still open.
            config.SetToothUnit(6, UnitType.Reference);
            config.SetToothUnit(10, UnitType.DisplayUnit);
            UnitType[] map = Map(config);
            Assert.All(map.Take(6), t => Assert.Equal(UnitType.Unavailable, t));
            Assert.All(map.Skip(11).Take(5), t => Assert.Equal(UnitType.None, t));

            // A second reference at 12 closes the span: from 13 to the end every position is
            // Unavailable, and position 7 inside the span stays None.
            config.SetToothUnit(12, UnitType.Reference);
            map = Map(config);
            Assert.All(map.Skip(13), t => Assert.Equal(UnitType.Unavailable, t));
            Assert.Equal(UnitType.None, map[7]);
            // A blocked position cannot be cleared.
            Assert.False(config.SetToothUnit(2, UnitType.None));
        }

        [Fact]
        public void DescriptorsShowTheirTextsAndCompareByValue()
        {
            Configuration config = new ImplantBridgeConfiguration();
            Assert.Equal("Implant Bridge", config.ToString());
            Assert.False(config.RequiresThickness);
            Assert.Equal("Nobel", config.AcceptedUnitTypes[0].Family);

            // The three accepted materials print in this order, taken from AcceptedMaterialTypes.
            Assert.Equal(new[] { "Titanium", "Titanium for Acrylic", "Titanium for Porcelain" }, config.AcceptedMaterialTypes.Select(m => m.ToString()).ToArray());

            Assert.Equal("Zirconia 3", new MaterialTypeDescriptor(MaterialType.ZirconiaShadeCount3).ToString());
            // Descriptors compare by their material, and these two enum members give equal
            // descriptors.
            Assert.True(new MaterialTypeDescriptor(MaterialType.ZirconiaShadeCount3) == new MaterialTypeDescriptor(MaterialType.Zirconia3));
            Assert.Equal("Loose", new CementSpaceDescriptor(CementSpace.Loose).ToString());
            Assert.Equal("Thin", new ThicknessDescriptor(Thickness.Thin).ToString());
            // Comparing a descriptor with null gives false without an exception.
            Assert.False(new ThicknessDescriptor(Thickness.Thin) == null);
            // A material with no display text prints as an empty string.
            Assert.Equal(string.Empty, new MaterialTypeDescriptor(MaterialType.TitaniumWithTiNiCoating).ToString());
        }
    }
}
