/*
 * Builds the main window as a column of eight Map2DView rows and a panel of commands, each of
 * which calls the presenter. The presenter's status and map events arrive off the UI thread and
 * are posted to it with BeginInvoke. Only the Connected status enables the command panel and the
 * half-second status timer. Map data goes both ways through the presenter's MapBytes: ShowMapCells
 * copies MapBytes[i, j] into row 0 of view i's MapCells, and CopyRowsToMapBytes copies the views
 * back before a send or a save. The throttle params are shown late: a flag set after a read or a
 * new map is consumed by the next timer tick, which fills the check boxes and the grid once.
 */
using System;
using System.Windows.Forms;
using Box2015App.Map;
using ProtocolUnit;

namespace Box2015App
{
    /// <summary>
    /// Offers each of the presenter's commands. Its events come on the agent's threads, so they are
    /// marshalled with BeginInvoke.
    /// </summary>
    public partial class MainForm : Form
    {
        private readonly MainFormPresenter _presenter;
        /// <summary>
        /// One view for each map row: view i holds row i of MapBytes in row 0 of its MapCells,
        /// columns 0 to 15.
        /// </summary>
        private readonly Map2DView[] _mapRows = new Map2DView[8];

        /// <summary>
        /// Set when the box's throttle params are read again; the next status tick shows them.
        /// </summary>
        private bool _showEvParams;

        public MainForm(MainFormPresenter presenter)
        {
            // InitializeComponent must run first, because mapPanel has to exist before the row
            // views are added to it.
            InitializeComponent();
            _presenter = presenter;
            for (int i = 0; i < _mapRows.Length; i++)
            {
                _mapRows[i] = new Map2DView();
                mapPanel.Controls.Add(_mapRows[i]);
            }

            // BeginInvoke posts the handler and returns at once, so the thread raising the event
            // does not wait for the UI, and the status value is captured for the later call.
            _presenter.BoxStatusChanged += status => BeginInvoke(new Action(() => ShowBoxStatus(status)));
            _presenter.MapCellsChanged += () => BeginInvoke(new Action(ShowMapCells));
        }

        private void ShowBoxStatus(BoxStatus status)
        {
            boxStatusLabel.Text = status.ToString();
            // Any status other than Connected turns off both the commands and the timer, so no
            // tick polls presenter values while disconnected.
            commandsPanel.Enabled = status == BoxStatus.Connected;
            statusTimer.Enabled = status == BoxStatus.Connected;
        }

        /// <summary>
        /// The agent reads the throttle params again after each map, so they are shown again too.
        /// </summary>
        private void ShowMapCells()
        {
            for (int i = 0; i < _mapRows.Length; i++)
            {
                for (int j = 0; j < 16; j++)
                {
                    // Each byte widens to int unchanged, e.g. byte 200 becomes cell value 200.
                    _mapRows[i].MapCells[0, j] = _presenter.MapBytes[i, j];
                }
                _mapRows[i].RefreshCells();
            }
            // The next tick shows the params once and clears this flag.
            _showEvParams = true;
        }

        private void CopyRowsToMapBytes()
        {
            for (int i = 0; i < _mapRows.Length; i++)
            {
                for (int j = 0; j < 16; j++)
                {
                    // The cast keeps only the low 8 bits in the default unchecked context: a cell
                    // holding 300 is stored as 44, and -1 as 255.
                    _presenter.MapBytes[i, j] = (byte)_mapRows[i].MapCells[0, j];
                }
            }
        }

        private void ShowEvParams()
        {
            var config = _presenter.ThrottleBlockConfig;
            evEnabledCheckBox.Checked = config.EvEnabled;
            evIceHeatStopCheckBox.Checked = config.EvIceHeatStopEnabled;
            // Clearing first makes the grid bind again even when the same list object is assigned,
            // because assigning an unchanged DataSource does nothing.
            evParamsGrid.DataSource = null;
            evParamsGrid.DataSource = config.ProgramsEvParams;
        }

        private void statusTimer_Tick(object sender, EventArgs e)
        {
            // Rebuilt from presenter values on every tick; the "\n" breaks the auto-sized label
            // into three lines.
            statusLabel.Text = string.Format(
                "Pedal {0}%   In0 {1:0.00} V   In1 {2:0.00} V   Mode {3}   Program {4}   Program source {5}\n" +
                "EEPROM failure {6}   Kicked down {7}   Below learned {8}   Above learned {9}   Deviated {10}\n" +
                "Ai0 no throttle {11}, full throttle {12}   Ai1 no throttle {13}, full throttle {14}",
                _presenter.ActualXPercent, _presenter.ActualVoltageIn0, _presenter.ActualVoltageIn1,
                _presenter.ActualWorkingMode, _presenter.ActualProgram, _presenter.ActualProgramSource,
                _presenter.EEpromFailure, _presenter.GasPedalKickedDown, _presenter.GasPedalisBelowLearned,
                _presenter.GasPedalisAboveLearned, _presenter.GasPedalisdeviatedFromLearned,
                _presenter.Ai0NoThrottle, _presenter.Ai0FullThrottle, _presenter.Ai1NoThrottle, _presenter.Ai1FullThrottle);
            // The params are shown at most once per flag set, so edits in the check boxes and the
            // grid are not overwritten on every tick.
            if (_showEvParams)
            {
                _showEvParams = false;
                ShowEvParams();
            }
        }

        private void connectButton_Click(object sender, EventArgs e)
        {
            _presenter.Connect(portTextBox.Text);
        }

        private void disconnectButton_Click(object sender, EventArgs e)
        {
            // Stops the ticks at once, because ShowBoxStatus runs only later, when the posted
            // status event is handled.
            statusTimer.Enabled = false;
            _presenter.Disconnect();
        }

        private void readMapButton_Click(object sender, EventArgs e)
        {
            _presenter.ReadMap();
        }

        private void sendMapButton_Click(object sender, EventArgs e)
        {
            // Edits stay in the views until they are copied, so without this step SendMap would
            // send the earlier MapBytes.
            CopyRowsToMapBytes();
            _presenter.SendMap();
        }

        private void disabledButton_Click(object sender, EventArgs e)
        {
            _presenter.SetModeDisabled();
        }

        private void enabledButton_Click(object sender, EventArgs e)
        {
            _presenter.SetModeEnabled();
        }

        private void learnNoThrottleButton_Click(object sender, EventArgs e)
        {
            _presenter.StartLearningNoThrottle();
        }

        private void learnFullThrottleButton_Click(object sender, EventArgs e)
        {
            _presenter.StartLearningFullThrottle();
        }

        private void applyLearningsButton_Click(object sender, EventArgs e)
        {
            _presenter.ApplyThrottleLearnings();
        }

        private void setProgramButton_Click(object sender, EventArgs e)
        {
            // programUpDown is limited to 1 through 8, so the value always fits in a byte.
            _presenter.SetSoftwareProgram((byte)programUpDown.Value);
        }

        private void readParamsButton_Click(object sender, EventArgs e)
        {
            _presenter.ReadThrottleParamsRequest();
            // The flag is set at once, so the next tick, at most 500 ms later, shows whatever
            // ThrottleBlockConfig holds at that moment.
            _showEvParams = true;
        }

        private void sendParamsButton_Click(object sender, EventArgs e)
        {
            // Only the two check boxes are copied into the config here; no values are read from
            // the grid.
            var config = _presenter.ThrottleBlockConfig;
            config.EvEnabled = evEnabledCheckBox.Checked;
            config.EvIceHeatStopEnabled = evIceHeatStopCheckBox.Checked;
            _presenter.SendThrottleBoxParams(config);
        }

        private void saveConfigButton_Click(object sender, EventArgs e)
        {
            if (saveFileDialog.ShowDialog(this) != DialogResult.OK) return;
            // As before a send, the views are copied into MapBytes so that the file holds the
            // edited map.
            CopyRowsToMapBytes();
            _presenter.SaveConfigToFile(saveFileDialog.FileName);
        }

        private void loadConfigButton_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) != DialogResult.OK) return;
            // Nothing in this handler updates the map views or the EV controls after the load.
            _presenter.LoadConfigFile(openFileDialog.FileName);
        }

        private void formatButton_Click(object sender, EventArgs e)
        {
            _presenter.FormatDevice();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The presenter is disconnected whenever the form closes, whether or not a connection
            // is open.
            _presenter.Disconnect();
        }
    }
}
