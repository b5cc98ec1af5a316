using System;
using System.Drawing;
using System.Windows.Forms;

using Incise.FrameworkConfiguration;
using Incise.LabClient.API;
using Incise.LabClient.Common;

namespace Incise.LabClient
{
    /// <summary>
    /// The lab client's window: a new framework goes through the stages of a DesignFrameworkMgr,
    /// each stage's control shown in turn.
    /// </summary>
    public class MainForm : Form
    {
        private API.DesignFrameworkMgr m_designFrameworkMgr = new API.DesignFrameworkMgr();
        private FrameworkMgr m_shownMgr;
        private Panel m_stagePanel = new Panel();
        private Button m_backButton;
        private Button m_nextButton;
        private Button m_saveButton;

        public MainForm()
        {
            Text = "Incise Lab Client";
            ClientSize = new Size(520, 640);
            m_stagePanel.Dock = DockStyle.Fill;
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.AutoSize = true;
            m_backButton = AddButton(buttonPanel, "Back", delegate { m_designFrameworkMgr.Back(); });
            m_saveButton = AddButton(buttonPanel, "Save", delegate { m_designFrameworkMgr.SaveCurrentManager(); });
            m_nextButton = AddButton(buttonPanel, "Next", delegate { m_designFrameworkMgr.Next(); });
            Controls.Add(m_stagePanel);
            Controls.Add(buttonPanel);

            m_designFrameworkMgr.FrameworkStageEntered += OnFrameworkStageEntered;
            m_designFrameworkMgr.ErrorOccured += delegate
            {
                MessageBox.Show(this, "The framework could not be loaded or saved.", Text);
            };
            m_designFrameworkMgr.Load(new Framework(Guid.NewGuid(), string.Empty, FrameworkType.StandardBridge));
        }

        public API.DesignFrameworkMgr DesignFrameworkMgr
        {
            get { return m_designFrameworkMgr; }
        }

        private static Button AddButton(FlowLayoutPanel panel, string text, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Click += click;
            panel.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Shows the stage's control: the definition view at the CREATE stage, the manager itself
        /// at the others.
        /// </summary>
        private void OnFrameworkStageEntered(object sender, StageEnteredEventArgs e)
        {
            if (null != m_shownMgr)
            {
                m_shownMgr.StageAvailabilityChanged -= OnStageAvailabilityChanged;
            }
            m_shownMgr = e.Manager;
            m_shownMgr.StageAvailabilityChanged += OnStageAvailabilityChanged;

            CreateFrameworkMgr createMgr = m_shownMgr as CreateFrameworkMgr;
            Control stageControl = (null != createMgr) ? (Control)createMgr.FrameworkDefinitionControl : m_shownMgr;
            stageControl.Dock = DockStyle.Fill;
            m_stagePanel.Controls.Clear();
            m_stagePanel.Controls.Add(stageControl);

            m_backButton.Enabled = m_shownMgr.GetPrevStageAvailability();
            m_nextButton.Enabled = m_shownMgr.GetNextStageAvailability();
        }

        private void OnStageAvailabilityChanged(object sender, StageAvailabilityEventArgs e)
        {
            m_backButton.Enabled = e.BackAvailable;
            m_nextButton.Enabled = e.NextAvailable;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            m_designFrameworkMgr.Close();
            m_designFrameworkMgr.Dispose();
            base.OnFormClosed(e);
        }
    }
}
