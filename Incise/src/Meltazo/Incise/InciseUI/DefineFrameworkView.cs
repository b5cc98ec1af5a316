using System;
using System.Collections;
using System.Windows.Forms;

using Incise.FrameworkConfiguration;

namespace Meltazo.Incise.InciseUI
{
    /// <summary>
    /// Edits a framework configuration: one is offered for each framework type that has one, with
    /// its material, thickness, cement space and a unit for each of the 32 tooth positions.
    /// Every choice is written to the configuration at once, so GetConfiguration returns it as
    /// shown.
    /// </summary>
    public class DefineFrameworkView : UserControl
    {
        private ComboBox m_frameworkTypeBox;
        private ComboBox m_materialBox;
        private ComboBox m_thicknessBox;
        private ComboBox m_cementSpaceBox;
        private ComboBox[] m_unitBoxes = new ComboBox[FrameworkConfiguration.TOOTH_COUNT];

        // Set while the boxes are refilled, so their change events do not write back.
        private bool m_refreshing;

        public DefineFrameworkView()
        {
            TableLayoutPanel layout = new TableLayoutPanel();
            layout.Dock = DockStyle.Fill;
            layout.AutoScroll = true;
            layout.ColumnCount = 2;
            Controls.Add(layout);

            m_frameworkTypeBox = AddRow(layout, "Framework");
            m_materialBox = AddRow(layout, "Material");
            m_thicknessBox = AddRow(layout, "Thickness");
            m_cementSpaceBox = AddRow(layout, "Cement space");
            for (int toothIndex = 0; toothIndex < FrameworkConfiguration.TOOTH_COUNT; toothIndex++)
            {
                m_unitBoxes[toothIndex] = AddRow(layout, "Tooth " + (toothIndex + 1));
                m_unitBoxes[toothIndex].SelectedIndexChanged += OnUnitChanged;
            }

            m_frameworkTypeBox.Items.Add(new CrownBridgeConfiguration());
            m_frameworkTypeBox.Items.Add(new ImplantBridgeConfiguration());

            m_frameworkTypeBox.SelectedIndexChanged += delegate { ShowConfiguration(); };
            m_materialBox.SelectedIndexChanged += delegate
            {
                if (null != m_materialBox.SelectedItem)
                    GetConfiguration().MaterialType = ((MaterialTypeDescriptor)m_materialBox.SelectedItem).MaterialType;
            };
            m_thicknessBox.SelectedIndexChanged += delegate
            {
                if (null != m_thicknessBox.SelectedItem)
                    GetConfiguration().Thickness = ((ThicknessDescriptor)m_thicknessBox.SelectedItem).Thickness;
            };
            m_cementSpaceBox.SelectedIndexChanged += delegate
            {
                if (null != m_cementSpaceBox.SelectedItem)
                    GetConfiguration().CementSpace = ((CementSpaceDescriptor)m_cementSpaceBox.SelectedItem).CementSpace;
            };

            m_frameworkTypeBox.SelectedIndex = 0;
        }

        /// <summary>
        /// The configuration of the framework type shown.
        /// </summary>
        public FrameworkConfiguration GetConfiguration()
        {
            return (FrameworkConfiguration)m_frameworkTypeBox.SelectedItem;
        }

        /// <summary>
        /// Shows the given configuration in place of the one offered for its framework type.
        /// </summary>
        public void SetConfiguration(FrameworkConfiguration configuration)
        {
            for (int i = 0; i < m_frameworkTypeBox.Items.Count; i++)
            {
                if (((FrameworkConfiguration)m_frameworkTypeBox.Items[i]).FrameworkType == configuration.FrameworkType)
                {
                    m_frameworkTypeBox.Items[i] = configuration;
                    m_frameworkTypeBox.SelectedIndex = i;
                }
            }
            ShowConfiguration();
        }

        private static ComboBox AddRow(TableLayoutPanel layout, string text)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            ComboBox box = new ComboBox();
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            box.Width = 240;
            layout.Controls.Add(label);
            layout.Controls.Add(box);
            return box;
        }

        /// <summary>
        /// Fills the setting boxes with what the configuration accepts, selecting its current
        /// value; where that is not accepted the first is selected and written to it.
        /// </summary>
        private void ShowConfiguration()
        {
            FrameworkConfiguration configuration = GetConfiguration();
            Fill(m_materialBox, configuration.AcceptedMaterialTypes, new MaterialTypeDescriptor(configuration.MaterialType), true);
            Fill(m_thicknessBox, configuration.AcceptedThicknesses, new ThicknessDescriptor(configuration.Thickness), configuration.RequiresThickness);
            Fill(m_cementSpaceBox, configuration.AcceptedCementSpaces, new CementSpaceDescriptor(configuration.CementSpace), configuration.RequiresCementSpace);
            ShowUnits();
        }

        private static void Fill(ComboBox box, IList items, object current, bool enabled)
        {
            box.Items.Clear();
            foreach (object item in items)
            {
                box.Items.Add(item);
            }
            box.SelectedIndex = Math.Max(box.Items.IndexOf(current), box.Items.Count > 0 ? 0 : -1);
            box.Enabled = enabled;
        }

        /// <summary>
        /// Each tooth's box holds its current unit first, then the units available there.
        /// </summary>
        private void ShowUnits()
        {
            FrameworkConfiguration configuration = GetConfiguration();
            m_refreshing = true;
            for (int toothIndex = 0; toothIndex < FrameworkConfiguration.TOOTH_COUNT; toothIndex++)
            {
                ComboBox box = m_unitBoxes[toothIndex];
                box.Items.Clear();
                box.Items.Add(configuration.GetToothUnit(toothIndex));
                box.Items.AddRange(configuration.GetAvailableToothUnitTypes(toothIndex).ToArray());
                box.SelectedIndex = 0;
            }
            m_refreshing = false;
        }

        private void OnUnitChanged(object sender, EventArgs e)
        {
            if (!m_refreshing)
            {
                ComboBox box = (ComboBox)sender;
                GetConfiguration().SetToothUnit(Array.IndexOf(m_unitBoxes, box), ((UnitTypeDescriptor)box.SelectedItem).UnitType);
                ShowUnits();
            }
        }
    }
}
