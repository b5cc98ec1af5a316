/*
 * Runs the lab client's window around one DesignFrameworkMgr. The Back, Save, Next, Edit and
 * Delete buttons call the manager, and its FrameworkStageEntered event swaps in the stage's
 * control and records which manager is shown. Each button click, the Scan button and closing the
 * window run through Reported, so an exception ends in a message box instead of leaving the
 * window. Back and Next are enabled from the shown manager: once when its stage is entered, then
 * on each StageAvailabilityChanged it raises.
 */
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
        /// <summary>
        /// Manager of the stage on screen; it stays null until the first FrameworkStageEntered, and
        /// Edit and Delete read its AssociatedFramework.
        /// </summary>
        private FrameworkMgr m_shownMgr;
        private Panel m_stagePanel = new Panel();
        private Button m_backButton;
        private Button m_nextButton;

        public MainForm()
        {
            Text = "Incise Lab Client";
            ClientSize = new Size(520, 640);
            m_stagePanel.Dock = DockStyle.Fill;
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.AutoSize = true;
            m_backButton = AddButton(buttonPanel, "Back", delegate { m_designFrameworkMgr.Back(); });
            AddButton(buttonPanel, "Save", delegate { m_designFrameworkMgr.SaveCurrentManager(); });
            m_nextButton = AddButton(buttonPanel, "Next", delegate { m_designFrameworkMgr.Next(); });
            AddButton(buttonPanel, "Edit", delegate { m_designFrameworkMgr.EditFramework(m_shownMgr.AssociatedFramework); });
            AddButton(buttonPanel, "Delete", delegate
            {
                m_designFrameworkMgr.Delete(m_shownMgr.AssociatedFramework);
                // After a delete, a fresh empty StandardBridge framework is loaded, so the window
                // again has a framework to work on.
                m_designFrameworkMgr.Load(new Framework(Guid.NewGuid(), string.Empty, FrameworkType.StandardBridge));
            });
            Controls.Add(m_stagePanel);
            Controls.Add(buttonPanel);

            // Both handlers are attached before Load, so a stage entered or an error raised while
            // loading is already handled.
            m_designFrameworkMgr.FrameworkStageEntered += OnFrameworkStageEntered;
            m_designFrameworkMgr.ErrorOccured += delegate
            {
                MessageBox.Show(this, "The framework could not be loaded or saved.", Text);
            };
            m_designFrameworkMgr.Load(new Framework(Guid.NewGuid(), string.Empty, FrameworkType.StandardBridge));
        }

        private Button AddButton(FlowLayoutPanel panel, string text, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Click += Reported(click);
            panel.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// What a button, or closing the window, asks of the framework manager: a failure, which the
        /// manager has logged, is shown in a message box and the window goes on.
        /// </summary>
        private EventHandler Reported(EventHandler click)
        {
            // The returned handler calls click and catches any exception it throws, showing only
            // its message.
            return delegate(object sender, EventArgs e)
            {
                try
                {
                    click(sender, e);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(this, exc.Message, Text);
                }
            };
        }

        /// <summary>
        /// Shows the stage's control: the definition view at the CREATE stage, the manager itself
        /// at the others.
        /// </summary>
        private void OnFrameworkStageEntered(object sender, StageEnteredEventArgs e)
        {
            if (null != m_shownMgr)
            {
                // Detaching from the previous manager keeps its availability changes from toggling
                // the buttons once another stage is shown. It also stops a handler being attached
                // twice if the same manager comes back.
                m_shownMgr.StageAvailabilityChanged -= OnStageAvailabilityChanged;
            }
            m_shownMgr = e.Manager;
            m_shownMgr.StageAvailabilityChanged += OnStageAvailabilityChanged;

            CreateFrameworkMgr createMgr = m_shownMgr as CreateFrameworkMgr;
            // A CreateFrameworkMgr shows its definition control. Every other manager is itself the
            // Control that goes in the stage panel.
            Control stageControl = (null != createMgr) ? (Control)createMgr.FrameworkDefinitionControl : m_shownMgr;
            if (m_shownMgr is ScanFrameworkMgr)
            {
                AddScanControls((ScanFrameworkMgr)m_shownMgr);
            }
            stageControl.Dock = DockStyle.Fill;
            m_stagePanel.Controls.Clear();
            m_stagePanel.Controls.Add(stageControl);

            // Availability events report only changes, so the buttons take the new manager's
            // current state here.
            m_backButton.Enabled = m_shownMgr.GetPrevStageAvailability();
            m_nextButton.Enabled = m_shownMgr.GetNextStageAvailability();
        }

        /// <summary>
        /// The scan stage: a Scan button, the scanner's stage and the scan unit being scanned.
        /// </summary>
        private void AddScanControls(ScanFrameworkMgr scanMgr)
        {
            Label unitLabel = new Label();
            Label stageLabel = new Label();
            Button scanButton = new Button();
            // WinForms docks the last-added control first, so with DockStyle.Top they read from
            // the top as Scan button, stage label, unit label. This is the reverse of the order
            // they are added.
            foreach (Control control in new Control[] { unitLabel, stageLabel, scanButton })
            {
                control.Dock = DockStyle.Top;
                scanMgr.Controls.Add(control);
            }
            scanButton.Text = "Scan";
            scanButton.Click += Reported(delegate { scanMgr.Scan(); });
            scanMgr.ScanStageChanged += delegate(object sender, ScanStageChangedEventArgs e)
            {
                stageLabel.Text = "Scan stage: " + e.NewScanStage;
                // Refresh repaints at once instead of waiting for the message loop, so the text
                // can update while a scan call is still running.
                stageLabel.Refresh();
            };
            scanMgr.ScanUnitStarted += delegate(object sender, ScanUnitEventArgs e)
            {
                unitLabel.Text = "Scan unit: " + e.AssociatedScanUnit.UnitType + " on tooth " + e.AssociatedScanUnit.ToothNumber.ID;
                unitLabel.Refresh();
            };
            scanMgr.ScanError += delegate(object sender, ScanErrorEventArgs e)
            {
                MessageBox.Show(this, e.Instructions, Text);
            };
        }

        private void OnStageAvailabilityChanged(object sender, StageAvailabilityEventArgs e)
        {
            m_backButton.Enabled = e.BackAvailable;
            m_nextButton.Enabled = e.NextAvailable;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Close runs through Reported, so a failure is shown and Dispose and the base close
            // still run.
            Reported(delegate { m_designFrameworkMgr.Close(); })(this, e);
            m_designFrameworkMgr.Dispose();
            base.OnFormClosed(e);
        }
    }
}
