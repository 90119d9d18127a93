/*
 * Lets an operator view and edit the settings of a Windows service and a companion test
 * application, and start or stop that service. On load, loadCurrentValues reads the service's
 * .exe.config through ConfigurationManager into the form's controls and keeps the event-log source
 * name in svcEventLogSrcName. btnUpdateConfig_Click validates the controls and then writes the
 * same values into both config files. Secrets are written only when their fields are non-blank:
 * passphrases go through BrowserLib.Shared.EncryptString and the root password through
 * ComputeSha256Hash. The service buttons and the log export work from the service name and the
 * loaded source name, so the log export only works after a load has set that name.
 */
using System;
using System.Configuration;
using System.ServiceProcess;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Diagnostics;

namespace BrowserConfigApp {
    public partial class MainWindow : Form {
		/// <summary>
		/// Upper bound on event-log entries exported by btnExtractDebugLog_Click; the newest
		/// entries are kept when the log holds more.
		/// </summary>
		const int maxLogEntries = 100000;
		/// <summary>
		/// Event-log source read from the service config by loadCurrentValues; while it stays
		/// empty, btnExtractDebugLog_Click refuses to export and shows msgSvcCfgNotLoaded.
		/// </summary>
		string svcEventLogSrcName = "";
        #region Initialization

        public MainWindow() {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the service executable path from the folder of this app's entry assembly plus the
        /// shared file-name constant, so the service must sit in the same folder;
        /// OpenExeConfiguration later reads the .config beside that path.
        /// </summary>
        private String getSvcExeFile() {
            string folder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            return folder + @"\" + BrowserLib.Shared.winSvcConfigFileName;
        }

        /// <summary>
        /// Shows the service path in lblConfigFileName with the current status appended, for
        /// example "...\svc.exe (Running)", and is called again after each start or stop.
        /// </summary>
        private void updateSvcStatus() {
            string status = "";
            try {
                using (ServiceController sc = new ServiceController(BrowserLib.Shared.winSvcName)) {
                    status = sc.Status.ToString();
                }
            }
            catch (Exception ex) {
                // When the service cannot be queried, for example because it is not installed,
                // status stays empty and the label falls back to the bare path.
                MessageBox.Show(ex.ToString(), Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            lblConfigFileName.Text = getSvcExeFile();
            if (status.Length > 0) {
                lblConfigFileName.Text += " (" + status + ")";
            }
        }

        /// <summary>
        /// Copies every setting from the service config into the controls; the test application's
        /// config is written on save but never read here.
        /// </summary>
        void loadCurrentValues() {
            updateSvcStatus();
            try {
                Configuration config = ConfigurationManager.OpenExeConfiguration(getSvcExeFile());
				// Each Settings[key] returns null when the key is absent, so .Value throws and the
				// catch below reports it; assignments made before that point stay on screen and
				// later ones keep their previous values. The source name comes first, so it is
				// already set even if a later key fails.
				svcEventLogSrcName = config.AppSettings.Settings[BrowserLib.Shared.eventLogSourceNameKey].Value;
                txtCompanyName.Text = config.AppSettings.Settings[BrowserLib.Shared.appCompanyNameKey].Value;
                // Convert.ToBoolean accepts "True"/"False" in any case, which matches the
                // bool.ToString output written back on save.
                chkDebugMode.Checked = Convert.ToBoolean(config.AppSettings.Settings[BrowserLib.Shared.isDebugEnabledKey].Value);
                chkAllowBrowse.Checked = Convert.ToBoolean(config.AppSettings.Settings[BrowserLib.Shared.enableBrowseRightsKey].Value);
                // Setting a NumericUpDown.Value outside its range throws; for example a stored 120
                // is below this control's minimum of 300, so loading stops here.
                cbbSessionExpirySecs.Value = Convert.ToInt32(config.AppSettings.Settings[BrowserLib.Shared.sessionExpirySecondsKey].Value);
                txtRootUsername.Text = config.AppSettings.Settings[BrowserLib.Shared.rootUsernameKey].Value;
                chkEnableRoot.Checked = Convert.ToBoolean(config.AppSettings.Settings[BrowserLib.Shared.enableRootKey].Value);
                cbbHttpPort.Value = Convert.ToInt32(config.AppSettings.Settings[BrowserLib.Shared.httpPortKey].Value);
                cbbHttpsPort.Value = Convert.ToInt32(config.AppSettings.Settings[BrowserLib.Shared.httpsPortKey].Value);
                txtPFXCertificate.Text = config.AppSettings.Settings[BrowserLib.Shared.certificateFileFullPathKey].Value;
                txtPGPPrivateKey.Text = config.AppSettings.Settings[BrowserLib.Shared.pgpPrivateKeyPathKey].Value;
                txtPGPPublicKey.Text = config.AppSettings.Settings[BrowserLib.Shared.pgpPublicKeyPathKey].Value;
                txtMoveItQueueFolder.Text = config.AppSettings.Settings[BrowserLib.Shared.moveItDecryptionQueueFolderPathKey].Value;
                txtMoveItDoneFolder.Text = config.AppSettings.Settings[BrowserLib.Shared.moveItDecryptionCompletedFolderPathKey].Value;
                txtMoveItFailedFolder.Text = config.AppSettings.Settings[BrowserLib.Shared.moveItDecryptionFailedFolderPathKey].Value;
                txtBrowserLocalPath.Text = config.AppSettings.Settings[BrowserLib.Shared.browserLocalFolderPathKey].Value;
                txtDeleteAPIDomain.Text = config.AppSettings.Settings[BrowserLib.Shared.deleteAPIDomainKey].Value;
                txtDeleteAPIKey.Text = config.AppSettings.Settings[BrowserLib.Shared.deleteAPISecretKeyLookup].Value;
                cbbDeleteInterval.Value = Convert.ToInt32(config.AppSettings.Settings[BrowserLib.Shared.deleteApiCallIntervalMinsKey].Value);
                cbbDeleteMaxRetries.Value = Convert.ToInt32(config.AppSettings.Settings[BrowserLib.Shared.deleteApiCallRetriesKey].Value);
                // The stored number is used directly as the combo index: 0 "No Encryption", 1 "PGP
                // Encryption", 2 "MoveIt"; any other value throws and ends the load.
                cbbEncryptionMode.SelectedIndex = Convert.ToInt32(config.AppSettings.Settings[BrowserLib.Shared.decryptionModeKey].Value);
                // Secret fields are always cleared instead of loaded, because only encrypted or
                // hashed forms are stored; blank fields mean "keep the stored value" on save.
                txtRootPassword.Text = "";
                txtRetypePassword.Text = "";
                txtPFXPassphrase1.Text = "";
                txtPFXPassphrase2.Text = "";
                txtPGPPassphrase1.Text = "";
                txtPGPPassphrase2.Text = "";

                MessageBox.Show(Properties.Resources.msgConfigLoaded + getSvcExeFile(), Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.ToString(), Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// This handler and the two key-file handlers share openFileDialog1 and copy the chosen
        /// path only when the dialog returns OK, so cancelling leaves the text box unchanged.
        /// </summary>
        private void btnBrowsePFX_Click(object sender, EventArgs e) {
            if (openFileDialog1.ShowDialog() == DialogResult.OK) {
                txtPFXCertificate.Text = openFileDialog1.FileName;
            }
        }

        private void btnBrowsePrivateKey_Click(object sender, EventArgs e) {
            if (openFileDialog1.ShowDialog() == DialogResult.OK) {
                txtPGPPrivateKey.Text = openFileDialog1.FileName;
            }
        }

        private void btnBrowsePublicKey_Click(object sender, EventArgs e) {
            if (openFileDialog1.ShowDialog() == DialogResult.OK) {
                txtPGPPublicKey.Text = openFileDialog1.FileName;
            }
        }

        /// <summary>
        /// The folder pickers share folderBrowserDialog1 and set its Description from the matching
        /// label first, so the dialog shows which folder is being chosen.
        /// </summary>
        private void btnMoveItQueueFolder_Click(object sender, EventArgs e) {
            folderBrowserDialog1.Description = lblQueueFolder.Text;
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK) {
                txtMoveItQueueFolder.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void btnMoveItDoneFolder_Click(object sender, EventArgs e) {
            folderBrowserDialog1.Description = lblDoneFolder.Text;
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK) {
                txtMoveItDoneFolder.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void btnMoveItFailedFolder_Click(object sender, EventArgs e) {
            folderBrowserDialog1.Description = lblFailedFolder.Text;
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK) {
                txtMoveItFailedFolder.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void btnBrowserLocalPath_Click(object sender, EventArgs e) {
            folderBrowserDialog1.Description = lblLocalPath.Text;
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK) {
                txtBrowserLocalPath.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Runs every check in order and stops at the first failure with a warning and focus on the
        /// related control; only when all pass are both config files written.
        /// </summary>
        private void btnUpdateConfig_Click(object sender, EventArgs e) {
            try {
                //Perform input checks
                int httpPort = (int)cbbHttpPort.Value;
                // The NumericUpDown values are integral and lie within 1..65535, so these casts to
                // int cannot lose data.
                int httpsPort = (int)cbbHttpsPort.Value;

                // Rejects equal ports; for example both controls left at their initial value of 1
                // fail here.
                if (httpPort == httpsPort) {
                    MessageBox.Show(Properties.Resources.msgSameHttpPorts, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (txtRootUsername.Text.Length == 0) {
                    MessageBox.Show(Properties.Resources.msgInvalidRootUsername, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtRootUsername.Focus();
                    return;
                }
                // A blank password with a blank retype passes this check and leaves the stored
                // hash untouched later; the two passphrase checks below work the same way.
                if (txtRootPassword.Text != txtRetypePassword.Text) {
                    MessageBox.Show(Properties.Resources.msgUnmatchedRootPass, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtRootPassword.Focus();
                    return;
                }
                if (txtPFXPassphrase1.Text != txtPFXPassphrase2.Text) {
                    MessageBox.Show(Properties.Resources.msgUnmatchedPFXPass, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtPFXPassphrase1.Focus();
                    return;
                }
                if (txtPGPPassphrase1.Text != txtPGPPassphrase2.Text) {
                    MessageBox.Show(Properties.Resources.msgUnmatchedPGPPass, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtPGPPassphrase1.Focus();
                    return;
                }
                // Certificate, key file and MoveIt folder paths are optional: an empty box skips
                // the existence check, while a non-empty one must exist.
                if ((txtPFXCertificate.Text.Length > 0) && (!File.Exists(txtPFXCertificate.Text))) {
                    MessageBox.Show(Properties.Resources.msgInvalidPFXCert, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtPFXCertificate.Focus();
                    return;
                }
                if ((txtPGPPrivateKey.Text.Length > 0) && (!File.Exists(txtPGPPrivateKey.Text))) {
                    MessageBox.Show(Properties.Resources.msgInvalidPGPPrivate, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtPGPPrivateKey.Focus();
                    return;
                }
                if ((txtPGPPublicKey.Text.Length > 0) && (!File.Exists(txtPGPPublicKey.Text))) {
                    MessageBox.Show(Properties.Resources.msgInvalidPGPPublic, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtPGPPublicKey.Focus();
                    return;
                }
                if ((txtMoveItQueueFolder.Text.Length > 0) && (!Directory.Exists(txtMoveItQueueFolder.Text))) {
                    MessageBox.Show(Properties.Resources.msgInvalidMoveItQueueFolder, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtMoveItQueueFolder.Focus();
                    return;
                }
                if ((txtMoveItDoneFolder.Text.Length > 0) && (!Directory.Exists(txtMoveItDoneFolder.Text))) {
                    MessageBox.Show(Properties.Resources.msgInvalidMoveItDoneFolder, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    btnMoveItDoneFolder.Focus();
                    return;
                }
                if ((txtMoveItFailedFolder.Text.Length > 0) && (!Directory.Exists(txtMoveItFailedFolder.Text))) {
                    MessageBox.Show(Properties.Resources.msgInvalidMoveItFailedFolder, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    btnMoveItFailedFolder.Focus();
                    return;
                }
                // Unlike the paths above, this one has no emptiness test, so it is required:
                // Directory.Exists returns false for an empty string.
                if (!Directory.Exists(txtBrowserLocalPath.Text)) {
                    MessageBox.Show(Properties.Resources.msgInvalidBrowerLocalPath, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    btnBrowserLocalPath.Focus();
                    return;
                }
                if (txtDeleteAPIDomain.Text.Length == 0) {
                    MessageBox.Show(Properties.Resources.msgInvalidDeleteAPIDomain, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtDeleteAPIDomain.Focus();
                    return;
                }
                if (txtDeleteAPIKey.Text.Length == 0) {
                    MessageBox.Show(Properties.Resources.msgInvalidDeleteAPIKey, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtDeleteAPIKey.Focus();
                    return;
                }

                //Update both configs
                string folder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                // Targets the service config and the test application config, both expected in
                // this app's folder, so both receive identical settings.
                string[] exeFiles = { folder + @"\" + BrowserLib.Shared.winSvcConfigFileName, folder + @"\" + BrowserLib.Shared.testAppConfigFileName };
                string updateResult = "";
                bool hasErrors = false;
                foreach (string exeFile in exeFiles) {
					// Each file gets its own try, so a failure on the first file is recorded and
					// the second is still attempted.
					try {
						Configuration config = ConfigurationManager.OpenExeConfiguration(exeFile);
						// Every setting is written by indexer; a key missing from a file makes
						// Settings[key] null, throws here, and marks that file as failed without
						// saving it.
						config.AppSettings.Settings[BrowserLib.Shared.decryptionModeKey].Value = cbbEncryptionMode.SelectedIndex.ToString();
						config.AppSettings.Settings[BrowserLib.Shared.rootUsernameKey].Value = txtRootUsername.Text;
						config.AppSettings.Settings[BrowserLib.Shared.appCompanyNameKey].Value = txtCompanyName.Text;
						config.AppSettings.Settings[BrowserLib.Shared.enableRootKey].Value = chkEnableRoot.Checked.ToString();
						config.AppSettings.Settings[BrowserLib.Shared.enableBrowseRightsKey].Value = chkAllowBrowse.Checked.ToString();
						config.AppSettings.Settings[BrowserLib.Shared.isDebugEnabledKey].Value = chkDebugMode.Checked.ToString();
						// decimal.ToString yields plain digits such as "300", which
						// loadCurrentValues reads back with Convert.ToInt32.
						config.AppSettings.Settings[BrowserLib.Shared.sessionExpirySecondsKey].Value = cbbSessionExpirySecs.Value.ToString();
						config.AppSettings.Settings[BrowserLib.Shared.httpPortKey].Value = cbbHttpPort.Value.ToString();
						config.AppSettings.Settings[BrowserLib.Shared.httpsPortKey].Value = cbbHttpsPort.Value.ToString();
						config.AppSettings.Settings[BrowserLib.Shared.certificateFileFullPathKey].Value = txtPFXCertificate.Text;
						config.AppSettings.Settings[BrowserLib.Shared.pgpPrivateKeyPathKey].Value = txtPGPPrivateKey.Text;
						config.AppSettings.Settings[BrowserLib.Shared.pgpPublicKeyPathKey].Value = txtPGPPublicKey.Text;
						config.AppSettings.Settings[BrowserLib.Shared.moveItDecryptionQueueFolderPathKey].Value = txtMoveItQueueFolder.Text;
						config.AppSettings.Settings[BrowserLib.Shared.moveItDecryptionCompletedFolderPathKey].Value = txtMoveItDoneFolder.Text;
						config.AppSettings.Settings[BrowserLib.Shared.moveItDecryptionFailedFolderPathKey].Value = txtMoveItFailedFolder.Text;
						config.AppSettings.Settings[BrowserLib.Shared.browserLocalFolderPathKey].Value = txtBrowserLocalPath.Text;
						config.AppSettings.Settings[BrowserLib.Shared.deleteAPIDomainKey].Value = txtDeleteAPIDomain.Text;
						config.AppSettings.Settings[BrowserLib.Shared.deleteAPISecretKeyLookup].Value = txtDeleteAPIKey.Text;
						config.AppSettings.Settings[BrowserLib.Shared.deleteApiCallIntervalMinsKey].Value = cbbDeleteInterval.Value.ToString();
						config.AppSettings.Settings[BrowserLib.Shared.deleteApiCallRetriesKey].Value = cbbDeleteMaxRetries.Value.ToString();

						// The passphrase is stored only when a new one was typed; the value from
						// BrowserLib.Shared.EncryptString replaces the previous setting.
						if (txtPGPPassphrase1.Text.Length > 0) {
							string encPgpPassphrase = BrowserLib.Shared.EncryptString(txtPGPPassphrase1.Text);
							config.AppSettings.Settings[BrowserLib.Shared.pgpPassPhraseKey].Value = encPgpPassphrase;
						}

						if (txtPFXPassphrase1.Text.Length > 0) {
							string encCertPassphrase = BrowserLib.Shared.EncryptString(txtPFXPassphrase1.Text);
							config.AppSettings.Settings[BrowserLib.Shared.certificatePrivateKeyPasswordKey].Value = encCertPassphrase;
						}

						if (txtRootPassword.Text.Length > 0) {
							// The root password is stored as its lower-cased SHA-256 text, never
							// in plain form; a blank field keeps the existing hash.
							string rootPassSHA256 = BrowserLib.Shared.ComputeSha256Hash(txtRootPassword.Text).ToLower();
							config.AppSettings.Settings[BrowserLib.Shared.rootPasswordSHA256key].Value = rootPassSHA256;
						}

						// Save writes the modified settings back to the .config file; the line
						// appended afterwards names the file so the final message lists each
						// file's outcome.
						config.Save();
						updateResult += Properties.Resources.msgSaveOk + exeFile + Environment.NewLine;
					} catch(Exception ex1) {
						updateResult += Properties.Resources.msgSaveFailed + exeFile + " - " + ex1.Message + Environment.NewLine;
						hasErrors = true;
                    }
                }
                // A single failure switches the summary to a warning listing both successes and
                // failures; otherwise the success header is shown above the per-file lines.
                if (hasErrors) {
                    MessageBox.Show(updateResult, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                } else {
                    MessageBox.Show(Properties.Resources.msgConfigUpdated + Environment.NewLine + updateResult, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.ToString(), Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Re-reads the service config into the form, discarding unsaved edits in the controls.
        /// </summary>
        private void btnReloadConfig_Click(object sender, EventArgs e) {
            loadCurrentValues();
        }
        #endregion

        private void MainWindow_Load(object sender, EventArgs e) {
            Version ver = Assembly.GetEntryAssembly().GetName().Version;
            string verDesc = ver.Major + "." + ver.Minor + "." + ver.Build;
            this.Text = Properties.Resources.txtAppName + " v" + verDesc;
            loadCurrentValues();
        }

        /// <summary>
        /// Stops the service only when it reports Running; any other status is just reported back
        /// to the user.
        /// </summary>
        private void btnStopService_Click(object sender, EventArgs e) {
            try {
                using (ServiceController sc = new ServiceController(BrowserLib.Shared.winSvcName)) {
                    string statusResult = "";
                    if (sc.Status == ServiceControllerStatus.Running) {
                        try {
                            Cursor.Current = Cursors.WaitCursor;
                            sc.Stop();
                            // This overload has no timeout, so the UI thread blocks until the
                            // service reaches Stopped.
                            sc.WaitForStatus(ServiceControllerStatus.Stopped);
                            Cursor.Current = Cursors.Default;
                            statusResult = Properties.Resources.msgServiceStopOK;
                        }
                        catch (Exception ex) {
                            Cursor.Current = Cursors.Default;
                            // Any failure from Stop or the wait restores the cursor and becomes
                            // the message shown below, so the outer catch only sees errors such as
                            // an unknown service name.
                            statusResult = ex.Message;
                    }
                    }
                    else {
                        statusResult = Properties.Resources.msgSvcStatus + sc.Status;
                    }
                    MessageBox.Show(statusResult, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex2) {
                MessageBox.Show(ex2.Message, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // Runs whether or not the stop succeeded, so the label reflects the final state.
            updateSvcStatus();
        }

        /// <summary>
        /// Mirrors the stop handler: the service is started only from Stopped, and other states are
        /// reported without action.
        /// </summary>
        private void btnStartService_Click(object sender, EventArgs e) {
            try {
                using (ServiceController sc = new ServiceController(BrowserLib.Shared.winSvcName)) {
                    string statusResult = "";
                    if (sc.Status == ServiceControllerStatus.Stopped) {                        
                        try {
                            Cursor.Current = Cursors.WaitCursor;
                            sc.Start();
                            // This waits up to 30 s for the service to report Running.
                            sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                            Cursor.Current = Cursors.Default;
                            statusResult = Properties.Resources.msgServiceStartOK;
                        }
                        catch (Exception ex) {
                            Cursor.Current = Cursors.Default;
                            // A wait that runs past its limit throws a timeout exception, whose
                            // message is shown instead of the success text.
                            statusResult = ex.Message;
                        }
                    }
                    else {
                        statusResult = Properties.Resources.msgSvcStatus + sc.Status;
                    }
                    MessageBox.Show(statusResult, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex2) {
                MessageBox.Show(ex2.Message, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            updateSvcStatus();
        }

        private void btnLaunchHttp_Click(object sender, EventArgs e) {
            try {
                string link = "http://127.0.0.1:" + cbbHttpPort.Value + "/";
                Process.Start(link);
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Same as the HTTP launcher but using the HTTPS port and scheme.
        /// </summary>
        private void btnLaunchHttps_Click(object sender, EventArgs e) {
            try {
                string link = "https://127.0.0.1:" + cbbHttpsPort.Value + "/";
                Process.Start(link);
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Exports the service's entries from the local Application event log to a text file the
        /// user picks.
        /// </summary>
        private void btnExtractDebugLog_Click(object sender, EventArgs ea) {
            try {
                if (this.svcEventLogSrcName.Length > 0) {
                    Cursor.Current = Cursors.WaitCursor;
					// "." selects the local machine; entries are filtered by the source name
					// loaded from the service config.
					EventLog svcLog = new EventLog();
					svcLog.Log = "Application";
					svcLog.MachineName = ".";
					// Sorting newest first and taking maxLogEntries keeps the latest entries; for
					// example with 150000 matches the oldest 50000 are dropped.
					var entriesToExtract = svcLog.Entries
						.Cast<EventLogEntry>()
						.Where(e => e.Source == this.svcEventLogSrcName)
						.OrderByDescending(e => e.TimeGenerated)
						.Take(maxLogEntries);

                    if ((entriesToExtract != null) && (entriesToExtract.Count() > 0)) {
                        string log = "";
                        // Reverse restores chronological order, so the file reads from oldest to
                        // newest, one "time - message" line per entry.
                        foreach (EventLogEntry entry in entriesToExtract.Reverse()) {
                            log += string.Format("{0} - {1}{2}", entry.TimeGenerated, entry.Message, Environment.NewLine);
                        }
                        Cursor.Current = Cursors.Default;
                        // Ticks makes the suggested file name differ on each export; the user can
                        // still change it in the dialog.
                        saveFileDialog1.FileName = this.svcEventLogSrcName + "_log_" + DateTime.Now.Ticks + ".txt";
                        if (saveFileDialog1.ShowDialog() == DialogResult.OK) {
                            string logPath = saveFileDialog1.FileName;
                            // WriteAllText creates the file or overwrites an existing one at the
                            // chosen path.
                            File.WriteAllText(logPath, log);
                            MessageBox.Show(Properties.Resources.msgLogSaved + logPath, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    } else {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(Properties.Resources.msgNoLogFound, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    // Disposal happens on both the found and not-found paths; the cursor was
                    // already reset in each branch before any dialog appears.
                    svcLog.Dispose();
                } else {
                    MessageBox.Show(Properties.Resources.msgSvcCfgNotLoaded, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            } catch (Exception ex) {
                // Restores the cursor in case the failure happened while it was set to the wait
                // cursor.
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, Properties.Resources.txtAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
