namespace BrowserConfigApp {
    partial class MainWindow {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnBrowsePublicKey = new System.Windows.Forms.Button();
            this.btnBrowsePrivateKey = new System.Windows.Forms.Button();
            this.txtPGPPublicKey = new System.Windows.Forms.TextBox();
            this.txtPGPPrivateKey = new System.Windows.Forms.TextBox();
            this.lblPublicKey = new System.Windows.Forms.Label();
            this.lblPrivateKey = new System.Windows.Forms.Label();
            this.txtPGPPassphrase2 = new System.Windows.Forms.TextBox();
            this.txtPGPPassphrase1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnLaunchHttps = new System.Windows.Forms.Button();
            this.btnLaunchHttp = new System.Windows.Forms.Button();
            this.cbbHttpsPort = new System.Windows.Forms.NumericUpDown();
            this.cbbHttpPort = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnBrowsePFX = new System.Windows.Forms.Button();
            this.txtPFXCertificate = new System.Windows.Forms.TextBox();
            this.lblCertificate = new System.Windows.Forms.Label();
            this.txtPFXPassphrase2 = new System.Windows.Forms.TextBox();
            this.txtPFXPassphrase1 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.chkAllowBrowse = new System.Windows.Forms.CheckBox();
            this.chkEnableRoot = new System.Windows.Forms.CheckBox();
            this.txtRetypePassword = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtRootPassword = new System.Windows.Forms.TextBox();
            this.txtRootUsername = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.cbbDeleteInterval = new System.Windows.Forms.NumericUpDown();
            this.cbbDeleteMaxRetries = new System.Windows.Forms.NumericUpDown();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.txtDeleteAPIDomain = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.txtDeleteAPIKey = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.btnBrowserLocalPath = new System.Windows.Forms.Button();
            this.txtBrowserLocalPath = new System.Windows.Forms.TextBox();
            this.lblLocalPath = new System.Windows.Forms.Label();
            this.cbbEncryptionMode = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.btnMoveItFailedFolder = new System.Windows.Forms.Button();
            this.txtMoveItFailedFolder = new System.Windows.Forms.TextBox();
            this.lblFailedFolder = new System.Windows.Forms.Label();
            this.btnMoveItDoneFolder = new System.Windows.Forms.Button();
            this.txtMoveItDoneFolder = new System.Windows.Forms.TextBox();
            this.lblDoneFolder = new System.Windows.Forms.Label();
            this.btnMoveItQueueFolder = new System.Windows.Forms.Button();
            this.txtMoveItQueueFolder = new System.Windows.Forms.TextBox();
            this.lblQueueFolder = new System.Windows.Forms.Label();
            this.btnUpdateConfig = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.lblConfigFileName = new System.Windows.Forms.Label();
            this.btnStopService = new System.Windows.Forms.Button();
            this.btnStartService = new System.Windows.Forms.Button();
            this.panel6 = new System.Windows.Forms.Panel();
            this.txtCompanyName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.chkDebugMode = new System.Windows.Forms.CheckBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.btnExtractDebugLog = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.cbbSessionExpirySecs = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbbHttpsPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbbHttpPort)).BeginInit();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbbDeleteInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbbDeleteMaxRetries)).BeginInit();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbbSessionExpirySecs)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.btnBrowsePublicKey);
            this.panel1.Controls.Add(this.btnBrowsePrivateKey);
            this.panel1.Controls.Add(this.txtPGPPublicKey);
            this.panel1.Controls.Add(this.txtPGPPrivateKey);
            this.panel1.Controls.Add(this.lblPublicKey);
            this.panel1.Controls.Add(this.lblPrivateKey);
            this.panel1.Controls.Add(this.txtPGPPassphrase2);
            this.panel1.Controls.Add(this.txtPGPPassphrase1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(432, 38);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(431, 122);
            this.panel1.TabIndex = 0;
            // 
            // btnBrowsePublicKey
            // 
            this.btnBrowsePublicKey.Location = new System.Drawing.Point(322, 91);
            this.btnBrowsePublicKey.Name = "btnBrowsePublicKey";
            this.btnBrowsePublicKey.Size = new System.Drawing.Size(93, 23);
            this.btnBrowsePublicKey.TabIndex = 10;
            this.btnBrowsePublicKey.Text = "Browse";
            this.btnBrowsePublicKey.UseVisualStyleBackColor = true;
            this.btnBrowsePublicKey.Click += new System.EventHandler(this.btnBrowsePublicKey_Click);
            // 
            // btnBrowsePrivateKey
            // 
            this.btnBrowsePrivateKey.Location = new System.Drawing.Point(322, 64);
            this.btnBrowsePrivateKey.Name = "btnBrowsePrivateKey";
            this.btnBrowsePrivateKey.Size = new System.Drawing.Size(93, 23);
            this.btnBrowsePrivateKey.TabIndex = 9;
            this.btnBrowsePrivateKey.Text = "Browse";
            this.btnBrowsePrivateKey.UseVisualStyleBackColor = true;
            this.btnBrowsePrivateKey.Click += new System.EventHandler(this.btnBrowsePrivateKey_Click);
            // 
            // txtPGPPublicKey
            // 
            this.txtPGPPublicKey.Location = new System.Drawing.Point(138, 92);
            this.txtPGPPublicKey.MaxLength = 512;
            this.txtPGPPublicKey.Name = "txtPGPPublicKey";
            this.txtPGPPublicKey.Size = new System.Drawing.Size(178, 20);
            this.txtPGPPublicKey.TabIndex = 8;
            // 
            // txtPGPPrivateKey
            // 
            this.txtPGPPrivateKey.Location = new System.Drawing.Point(138, 65);
            this.txtPGPPrivateKey.MaxLength = 512;
            this.txtPGPPrivateKey.Name = "txtPGPPrivateKey";
            this.txtPGPPrivateKey.Size = new System.Drawing.Size(178, 20);
            this.txtPGPPrivateKey.TabIndex = 7;
            // 
            // lblPublicKey
            // 
            this.lblPublicKey.Location = new System.Drawing.Point(13, 92);
            this.lblPublicKey.Name = "lblPublicKey";
            this.lblPublicKey.Size = new System.Drawing.Size(106, 23);
            this.lblPublicKey.TabIndex = 6;
            this.lblPublicKey.Text = "Public key:";
            // 
            // lblPrivateKey
            // 
            this.lblPrivateKey.Location = new System.Drawing.Point(13, 66);
            this.lblPrivateKey.Name = "lblPrivateKey";
            this.lblPrivateKey.Size = new System.Drawing.Size(106, 23);
            this.lblPrivateKey.TabIndex = 5;
            this.lblPrivateKey.Text = "Private key:";
            // 
            // txtPGPPassphrase2
            // 
            this.txtPGPPassphrase2.Location = new System.Drawing.Point(138, 37);
            this.txtPGPPassphrase2.MaxLength = 512;
            this.txtPGPPassphrase2.Name = "txtPGPPassphrase2";
            this.txtPGPPassphrase2.PasswordChar = '*';
            this.txtPGPPassphrase2.Size = new System.Drawing.Size(277, 20);
            this.txtPGPPassphrase2.TabIndex = 4;
            // 
            // txtPGPPassphrase1
            // 
            this.txtPGPPassphrase1.Location = new System.Drawing.Point(138, 7);
            this.txtPGPPassphrase1.MaxLength = 512;
            this.txtPGPPassphrase1.Name = "txtPGPPassphrase1";
            this.txtPGPPassphrase1.PasswordChar = '*';
            this.txtPGPPassphrase1.Size = new System.Drawing.Size(277, 20);
            this.txtPGPPassphrase1.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(13, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(106, 23);
            this.label2.TabIndex = 1;
            this.label2.Text = "Retype passphrase:";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(13, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(106, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "PGP passphrase:";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.btnLaunchHttps);
            this.panel2.Controls.Add(this.btnLaunchHttp);
            this.panel2.Controls.Add(this.cbbHttpsPort);
            this.panel2.Controls.Add(this.cbbHttpPort);
            this.panel2.Controls.Add(this.label9);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.btnBrowsePFX);
            this.panel2.Controls.Add(this.txtPFXCertificate);
            this.panel2.Controls.Add(this.lblCertificate);
            this.panel2.Controls.Add(this.txtPFXPassphrase2);
            this.panel2.Controls.Add(this.txtPFXPassphrase1);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.label8);
            this.panel2.Location = new System.Drawing.Point(4, 166);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(422, 162);
            this.panel2.TabIndex = 1;
            // 
            // btnLaunchHttps
            // 
            this.btnLaunchHttps.Location = new System.Drawing.Point(319, 127);
            this.btnLaunchHttps.Name = "btnLaunchHttps";
            this.btnLaunchHttps.Size = new System.Drawing.Size(93, 23);
            this.btnLaunchHttps.TabIndex = 31;
            this.btnLaunchHttps.Text = "Launch";
            this.btnLaunchHttps.UseVisualStyleBackColor = true;
            this.btnLaunchHttps.Click += new System.EventHandler(this.btnLaunchHttps_Click);
            // 
            // btnLaunchHttp
            // 
            this.btnLaunchHttp.Location = new System.Drawing.Point(319, 98);
            this.btnLaunchHttp.Name = "btnLaunchHttp";
            this.btnLaunchHttp.Size = new System.Drawing.Size(93, 23);
            this.btnLaunchHttp.TabIndex = 30;
            this.btnLaunchHttp.Text = "Launch";
            this.btnLaunchHttp.UseVisualStyleBackColor = true;
            this.btnLaunchHttp.Click += new System.EventHandler(this.btnLaunchHttp_Click);
            // 
            // cbbHttpsPort
            // 
            this.cbbHttpsPort.Location = new System.Drawing.Point(121, 128);
            this.cbbHttpsPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.cbbHttpsPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.cbbHttpsPort.Name = "cbbHttpsPort";
            this.cbbHttpsPort.Size = new System.Drawing.Size(191, 20);
            this.cbbHttpsPort.TabIndex = 29;
            this.cbbHttpsPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cbbHttpPort
            // 
            this.cbbHttpPort.Location = new System.Drawing.Point(122, 98);
            this.cbbHttpPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.cbbHttpPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.cbbHttpPort.Name = "cbbHttpPort";
            this.cbbHttpPort.Size = new System.Drawing.Size(190, 20);
            this.cbbHttpPort.TabIndex = 28;
            this.cbbHttpPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(9, 129);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(77, 23);
            this.label9.TabIndex = 12;
            this.label9.Text = "HTTPS Port:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(9, 100);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(106, 23);
            this.label3.TabIndex = 10;
            this.label3.Text = "HTTP Port:";
            // 
            // btnBrowsePFX
            // 
            this.btnBrowsePFX.Location = new System.Drawing.Point(319, 68);
            this.btnBrowsePFX.Name = "btnBrowsePFX";
            this.btnBrowsePFX.Size = new System.Drawing.Size(93, 23);
            this.btnBrowsePFX.TabIndex = 9;
            this.btnBrowsePFX.Text = "Browse";
            this.btnBrowsePFX.UseVisualStyleBackColor = true;
            this.btnBrowsePFX.Click += new System.EventHandler(this.btnBrowsePFX_Click);
            // 
            // txtPFXCertificate
            // 
            this.txtPFXCertificate.Location = new System.Drawing.Point(121, 69);
            this.txtPFXCertificate.MaxLength = 512;
            this.txtPFXCertificate.Name = "txtPFXCertificate";
            this.txtPFXCertificate.Size = new System.Drawing.Size(191, 20);
            this.txtPFXCertificate.TabIndex = 7;
            // 
            // lblCertificate
            // 
            this.lblCertificate.Location = new System.Drawing.Point(9, 70);
            this.lblCertificate.Name = "lblCertificate";
            this.lblCertificate.Size = new System.Drawing.Size(106, 23);
            this.lblCertificate.TabIndex = 5;
            this.lblCertificate.Text = "Certificate:";
            // 
            // txtPFXPassphrase2
            // 
            this.txtPFXPassphrase2.Location = new System.Drawing.Point(121, 40);
            this.txtPFXPassphrase2.MaxLength = 512;
            this.txtPFXPassphrase2.Name = "txtPFXPassphrase2";
            this.txtPFXPassphrase2.PasswordChar = '*';
            this.txtPFXPassphrase2.Size = new System.Drawing.Size(290, 20);
            this.txtPFXPassphrase2.TabIndex = 4;
            // 
            // txtPFXPassphrase1
            // 
            this.txtPFXPassphrase1.Location = new System.Drawing.Point(121, 9);
            this.txtPFXPassphrase1.MaxLength = 512;
            this.txtPFXPassphrase1.Name = "txtPFXPassphrase1";
            this.txtPFXPassphrase1.PasswordChar = '*';
            this.txtPFXPassphrase1.Size = new System.Drawing.Size(290, 20);
            this.txtPFXPassphrase1.TabIndex = 3;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(9, 41);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(106, 23);
            this.label7.TabIndex = 1;
            this.label7.Text = "Retype passphrase:";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(9, 12);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(106, 23);
            this.label8.TabIndex = 0;
            this.label8.Text = "PFX passphrase:";
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.chkAllowBrowse);
            this.panel3.Controls.Add(this.chkEnableRoot);
            this.panel3.Controls.Add(this.txtRetypePassword);
            this.panel3.Controls.Add(this.label12);
            this.panel3.Controls.Add(this.txtRootPassword);
            this.panel3.Controls.Add(this.txtRootUsername);
            this.panel3.Controls.Add(this.label13);
            this.panel3.Controls.Add(this.label14);
            this.panel3.Location = new System.Drawing.Point(4, 38);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(422, 122);
            this.panel3.TabIndex = 2;
            // 
            // chkAllowBrowse
            // 
            this.chkAllowBrowse.AutoSize = true;
            this.chkAllowBrowse.Location = new System.Drawing.Point(121, 93);
            this.chkAllowBrowse.Name = "chkAllowBrowse";
            this.chkAllowBrowse.Size = new System.Drawing.Size(116, 17);
            this.chkAllowBrowse.TabIndex = 34;
            this.chkAllowBrowse.Text = "Allow browse rights";
            this.chkAllowBrowse.UseVisualStyleBackColor = true;
            // 
            // chkEnableRoot
            // 
            this.chkEnableRoot.AutoSize = true;
            this.chkEnableRoot.Location = new System.Drawing.Point(13, 93);
            this.chkEnableRoot.Name = "chkEnableRoot";
            this.chkEnableRoot.Size = new System.Drawing.Size(80, 17);
            this.chkEnableRoot.TabIndex = 8;
            this.chkEnableRoot.Text = "Enable root";
            this.chkEnableRoot.UseVisualStyleBackColor = true;
            // 
            // txtRetypePassword
            // 
            this.txtRetypePassword.Location = new System.Drawing.Point(121, 65);
            this.txtRetypePassword.MaxLength = 64;
            this.txtRetypePassword.Name = "txtRetypePassword";
            this.txtRetypePassword.PasswordChar = '*';
            this.txtRetypePassword.Size = new System.Drawing.Size(290, 20);
            this.txtRetypePassword.TabIndex = 7;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(9, 66);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(106, 23);
            this.label12.TabIndex = 5;
            this.label12.Text = "Retype password:";
            // 
            // txtRootPassword
            // 
            this.txtRootPassword.Location = new System.Drawing.Point(121, 37);
            this.txtRootPassword.MaxLength = 64;
            this.txtRootPassword.Name = "txtRootPassword";
            this.txtRootPassword.PasswordChar = '*';
            this.txtRootPassword.Size = new System.Drawing.Size(290, 20);
            this.txtRootPassword.TabIndex = 4;
            // 
            // txtRootUsername
            // 
            this.txtRootUsername.Location = new System.Drawing.Point(121, 7);
            this.txtRootUsername.MaxLength = 64;
            this.txtRootUsername.Name = "txtRootUsername";
            this.txtRootUsername.Size = new System.Drawing.Size(290, 20);
            this.txtRootUsername.TabIndex = 3;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(9, 39);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(106, 23);
            this.label13.TabIndex = 1;
            this.label13.Text = "Root password:";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(9, 10);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(106, 23);
            this.label14.TabIndex = 0;
            this.label14.Text = "Root username:";
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.cbbDeleteInterval);
            this.panel4.Controls.Add(this.cbbDeleteMaxRetries);
            this.panel4.Controls.Add(this.label23);
            this.panel4.Controls.Add(this.label22);
            this.panel4.Controls.Add(this.txtDeleteAPIDomain);
            this.panel4.Controls.Add(this.label21);
            this.panel4.Controls.Add(this.txtDeleteAPIKey);
            this.panel4.Controls.Add(this.label20);
            this.panel4.Location = new System.Drawing.Point(4, 333);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(859, 67);
            this.panel4.TabIndex = 3;
            // 
            // cbbDeleteInterval
            // 
            this.cbbDeleteInterval.Location = new System.Drawing.Point(566, 36);
            this.cbbDeleteInterval.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.cbbDeleteInterval.Name = "cbbDeleteInterval";
            this.cbbDeleteInterval.Size = new System.Drawing.Size(277, 20);
            this.cbbDeleteInterval.TabIndex = 27;
            // 
            // cbbDeleteMaxRetries
            // 
            this.cbbDeleteMaxRetries.Location = new System.Drawing.Point(566, 5);
            this.cbbDeleteMaxRetries.Name = "cbbDeleteMaxRetries";
            this.cbbDeleteMaxRetries.Size = new System.Drawing.Size(277, 20);
            this.cbbDeleteMaxRetries.TabIndex = 26;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(441, 7);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(77, 23);
            this.label23.TabIndex = 25;
            this.label23.Text = "Max retries:";
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(441, 30);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(106, 35);
            this.label22.TabIndex = 23;
            this.label22.Text = "Interval (in minutes, 0 = disabled):";
            // 
            // txtDeleteAPIDomain
            // 
            this.txtDeleteAPIDomain.Location = new System.Drawing.Point(122, 37);
            this.txtDeleteAPIDomain.MaxLength = 512;
            this.txtDeleteAPIDomain.Name = "txtDeleteAPIDomain";
            this.txtDeleteAPIDomain.Size = new System.Drawing.Size(290, 20);
            this.txtDeleteAPIDomain.TabIndex = 22;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(10, 38);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(106, 23);
            this.label21.TabIndex = 21;
            this.label21.Text = "Delete API domain:";
            // 
            // txtDeleteAPIKey
            // 
            this.txtDeleteAPIKey.Location = new System.Drawing.Point(122, 7);
            this.txtDeleteAPIKey.MaxLength = 512;
            this.txtDeleteAPIKey.Name = "txtDeleteAPIKey";
            this.txtDeleteAPIKey.Size = new System.Drawing.Size(290, 20);
            this.txtDeleteAPIKey.TabIndex = 20;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(10, 8);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(106, 23);
            this.label20.TabIndex = 19;
            this.label20.Text = "Delete API key:";
            // 
            // btnBrowserLocalPath
            // 
            this.btnBrowserLocalPath.Location = new System.Drawing.Point(750, 7);
            this.btnBrowserLocalPath.Name = "btnBrowserLocalPath";
            this.btnBrowserLocalPath.Size = new System.Drawing.Size(93, 23);
            this.btnBrowserLocalPath.TabIndex = 18;
            this.btnBrowserLocalPath.Text = "Browse";
            this.btnBrowserLocalPath.UseVisualStyleBackColor = true;
            this.btnBrowserLocalPath.Click += new System.EventHandler(this.btnBrowserLocalPath_Click);
            // 
            // txtBrowserLocalPath
            // 
            this.txtBrowserLocalPath.Location = new System.Drawing.Point(562, 9);
            this.txtBrowserLocalPath.MaxLength = 512;
            this.txtBrowserLocalPath.Name = "txtBrowserLocalPath";
            this.txtBrowserLocalPath.Size = new System.Drawing.Size(182, 20);
            this.txtBrowserLocalPath.TabIndex = 17;
            // 
            // lblLocalPath
            // 
            this.lblLocalPath.Location = new System.Drawing.Point(441, 11);
            this.lblLocalPath.Name = "lblLocalPath";
            this.lblLocalPath.Size = new System.Drawing.Size(115, 23);
            this.lblLocalPath.TabIndex = 16;
            this.lblLocalPath.Text = "Browser local path:";
            // 
            // cbbEncryptionMode
            // 
            this.cbbEncryptionMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbEncryptionMode.FormattingEnabled = true;
            this.cbbEncryptionMode.Items.AddRange(new object[] {
            "No Encryption",
            "PGP Encryption",
            "MoveIt"});
            this.cbbEncryptionMode.Location = new System.Drawing.Point(118, 8);
            this.cbbEncryptionMode.Name = "cbbEncryptionMode";
            this.cbbEncryptionMode.Size = new System.Drawing.Size(294, 21);
            this.cbbEncryptionMode.TabIndex = 3;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(10, 9);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(95, 23);
            this.label16.TabIndex = 0;
            this.label16.Text = "Encryption mode:";
            // 
            // panel5
            // 
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Controls.Add(this.btnMoveItFailedFolder);
            this.panel5.Controls.Add(this.txtMoveItFailedFolder);
            this.panel5.Controls.Add(this.lblFailedFolder);
            this.panel5.Controls.Add(this.btnMoveItDoneFolder);
            this.panel5.Controls.Add(this.txtMoveItDoneFolder);
            this.panel5.Controls.Add(this.lblDoneFolder);
            this.panel5.Controls.Add(this.btnMoveItQueueFolder);
            this.panel5.Controls.Add(this.txtMoveItQueueFolder);
            this.panel5.Controls.Add(this.lblQueueFolder);
            this.panel5.Location = new System.Drawing.Point(432, 166);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(431, 95);
            this.panel5.TabIndex = 4;
            // 
            // btnMoveItFailedFolder
            // 
            this.btnMoveItFailedFolder.Location = new System.Drawing.Point(322, 63);
            this.btnMoveItFailedFolder.Name = "btnMoveItFailedFolder";
            this.btnMoveItFailedFolder.Size = new System.Drawing.Size(93, 23);
            this.btnMoveItFailedFolder.TabIndex = 15;
            this.btnMoveItFailedFolder.Text = "Browse";
            this.btnMoveItFailedFolder.UseVisualStyleBackColor = true;
            this.btnMoveItFailedFolder.Click += new System.EventHandler(this.btnMoveItFailedFolder_Click);
            // 
            // txtMoveItFailedFolder
            // 
            this.txtMoveItFailedFolder.Location = new System.Drawing.Point(138, 64);
            this.txtMoveItFailedFolder.MaxLength = 512;
            this.txtMoveItFailedFolder.Name = "txtMoveItFailedFolder";
            this.txtMoveItFailedFolder.Size = new System.Drawing.Size(178, 20);
            this.txtMoveItFailedFolder.TabIndex = 14;
            // 
            // lblFailedFolder
            // 
            this.lblFailedFolder.Location = new System.Drawing.Point(13, 66);
            this.lblFailedFolder.Name = "lblFailedFolder";
            this.lblFailedFolder.Size = new System.Drawing.Size(115, 23);
            this.lblFailedFolder.TabIndex = 13;
            this.lblFailedFolder.Text = "MoveIt failed folder:";
            // 
            // btnMoveItDoneFolder
            // 
            this.btnMoveItDoneFolder.Location = new System.Drawing.Point(322, 37);
            this.btnMoveItDoneFolder.Name = "btnMoveItDoneFolder";
            this.btnMoveItDoneFolder.Size = new System.Drawing.Size(93, 23);
            this.btnMoveItDoneFolder.TabIndex = 12;
            this.btnMoveItDoneFolder.Text = "Browse";
            this.btnMoveItDoneFolder.UseVisualStyleBackColor = true;
            this.btnMoveItDoneFolder.Click += new System.EventHandler(this.btnMoveItDoneFolder_Click);
            // 
            // txtMoveItDoneFolder
            // 
            this.txtMoveItDoneFolder.Location = new System.Drawing.Point(138, 38);
            this.txtMoveItDoneFolder.MaxLength = 512;
            this.txtMoveItDoneFolder.Name = "txtMoveItDoneFolder";
            this.txtMoveItDoneFolder.Size = new System.Drawing.Size(178, 20);
            this.txtMoveItDoneFolder.TabIndex = 11;
            // 
            // lblDoneFolder
            // 
            this.lblDoneFolder.Location = new System.Drawing.Point(13, 38);
            this.lblDoneFolder.Name = "lblDoneFolder";
            this.lblDoneFolder.Size = new System.Drawing.Size(115, 23);
            this.lblDoneFolder.TabIndex = 10;
            this.lblDoneFolder.Text = "MoveIt done folder:";
            // 
            // btnMoveItQueueFolder
            // 
            this.btnMoveItQueueFolder.Location = new System.Drawing.Point(322, 8);
            this.btnMoveItQueueFolder.Name = "btnMoveItQueueFolder";
            this.btnMoveItQueueFolder.Size = new System.Drawing.Size(93, 23);
            this.btnMoveItQueueFolder.TabIndex = 9;
            this.btnMoveItQueueFolder.Text = "Browse";
            this.btnMoveItQueueFolder.UseVisualStyleBackColor = true;
            this.btnMoveItQueueFolder.Click += new System.EventHandler(this.btnMoveItQueueFolder_Click);
            // 
            // txtMoveItQueueFolder
            // 
            this.txtMoveItQueueFolder.Location = new System.Drawing.Point(138, 9);
            this.txtMoveItQueueFolder.MaxLength = 512;
            this.txtMoveItQueueFolder.Name = "txtMoveItQueueFolder";
            this.txtMoveItQueueFolder.Size = new System.Drawing.Size(178, 20);
            this.txtMoveItQueueFolder.TabIndex = 7;
            // 
            // lblQueueFolder
            // 
            this.lblQueueFolder.Location = new System.Drawing.Point(13, 10);
            this.lblQueueFolder.Name = "lblQueueFolder";
            this.lblQueueFolder.Size = new System.Drawing.Size(115, 23);
            this.lblQueueFolder.TabIndex = 5;
            this.lblQueueFolder.Text = "MoveIt queue folder:";
            // 
            // btnUpdateConfig
            // 
            this.btnUpdateConfig.Location = new System.Drawing.Point(13, 454);
            this.btnUpdateConfig.Name = "btnUpdateConfig";
            this.btnUpdateConfig.Size = new System.Drawing.Size(93, 28);
            this.btnUpdateConfig.TabIndex = 19;
            this.btnUpdateConfig.Text = "Update Config";
            this.btnUpdateConfig.UseVisualStyleBackColor = true;
            this.btnUpdateConfig.Click += new System.EventHandler(this.btnUpdateConfig_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "All files|*.*";
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(442, 459);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(418, 20);
            this.label18.TabIndex = 21;
            this.label18.Text = "Restart service to apply config. Leave blank for password fields if unchanged.";
            this.label18.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(13, 9);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(106, 23);
            this.label19.TabIndex = 22;
            this.label19.Text = "Service process:";
            // 
            // lblConfigFileName
            // 
            this.lblConfigFileName.Location = new System.Drawing.Point(126, 8);
            this.lblConfigFileName.Name = "lblConfigFileName";
            this.lblConfigFileName.Size = new System.Drawing.Size(722, 23);
            this.lblConfigFileName.TabIndex = 23;
            // 
            // btnStopService
            // 
            this.btnStopService.Location = new System.Drawing.Point(117, 454);
            this.btnStopService.Name = "btnStopService";
            this.btnStopService.Size = new System.Drawing.Size(93, 28);
            this.btnStopService.TabIndex = 24;
            this.btnStopService.Text = "Stop Service";
            this.btnStopService.UseVisualStyleBackColor = true;
            this.btnStopService.Click += new System.EventHandler(this.btnStopService_Click);
            // 
            // btnStartService
            // 
            this.btnStartService.Location = new System.Drawing.Point(221, 454);
            this.btnStartService.Name = "btnStartService";
            this.btnStartService.Size = new System.Drawing.Size(93, 28);
            this.btnStartService.TabIndex = 25;
            this.btnStartService.Text = "Start Service";
            this.btnStartService.UseVisualStyleBackColor = true;
            this.btnStartService.Click += new System.EventHandler(this.btnStartService_Click);
            // 
            // panel6
            // 
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel6.Controls.Add(this.cbbEncryptionMode);
            this.panel6.Controls.Add(this.label16);
            this.panel6.Controls.Add(this.lblLocalPath);
            this.panel6.Controls.Add(this.txtBrowserLocalPath);
            this.panel6.Controls.Add(this.btnBrowserLocalPath);
            this.panel6.Location = new System.Drawing.Point(4, 403);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(859, 41);
            this.panel6.TabIndex = 26;
            // 
            // txtCompanyName
            // 
            this.txtCompanyName.Location = new System.Drawing.Point(138, 3);
            this.txtCompanyName.MaxLength = 64;
            this.txtCompanyName.Name = "txtCompanyName";
            this.txtCompanyName.Size = new System.Drawing.Size(277, 20);
            this.txtCompanyName.TabIndex = 28;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(13, 6);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(106, 23);
            this.label4.TabIndex = 27;
            this.label4.Text = "Company name:";
            // 
            // chkDebugMode
            // 
            this.chkDebugMode.AutoSize = true;
            this.chkDebugMode.Location = new System.Drawing.Point(322, 35);
            this.chkDebugMode.Name = "chkDebugMode";
            this.chkDebugMode.Size = new System.Drawing.Size(88, 17);
            this.chkDebugMode.TabIndex = 33;
            this.chkDebugMode.Text = "Debug Mode";
            this.chkDebugMode.UseVisualStyleBackColor = true;
            // 
            // panel7
            // 
            this.panel7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel7.Controls.Add(this.cbbSessionExpirySecs);
            this.panel7.Controls.Add(this.label5);
            this.panel7.Controls.Add(this.txtCompanyName);
            this.panel7.Controls.Add(this.chkDebugMode);
            this.panel7.Controls.Add(this.label4);
            this.panel7.Location = new System.Drawing.Point(432, 263);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(431, 65);
            this.panel7.TabIndex = 29;
            // 
            // btnExtractDebugLog
            // 
            this.btnExtractDebugLog.Location = new System.Drawing.Point(327, 454);
            this.btnExtractDebugLog.Name = "btnExtractDebugLog";
            this.btnExtractDebugLog.Size = new System.Drawing.Size(93, 28);
            this.btnExtractDebugLog.TabIndex = 34;
            this.btnExtractDebugLog.Text = "Save Log";
            this.btnExtractDebugLog.UseVisualStyleBackColor = true;
            this.btnExtractDebugLog.Click += new System.EventHandler(this.btnExtractDebugLog_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "Text files|*.txt";
            // 
            // cbbSessionExpirySecs
            // 
            this.cbbSessionExpirySecs.Location = new System.Drawing.Point(138, 33);
            this.cbbSessionExpirySecs.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.cbbSessionExpirySecs.Minimum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.cbbSessionExpirySecs.Name = "cbbSessionExpirySecs";
            this.cbbSessionExpirySecs.Size = new System.Drawing.Size(112, 20);
            this.cbbSessionExpirySecs.TabIndex = 35;
            this.cbbSessionExpirySecs.Value = new decimal(new int[] {
            300,
            0,
            0,
            0});
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(13, 35);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(119, 23);
            this.label5.TabIndex = 34;
            this.label5.Text = "Session expiry (secs):";
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(866, 491);
            this.Controls.Add(this.btnExtractDebugLog);
            this.Controls.Add(this.panel7);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.btnStartService);
            this.Controls.Add(this.btnStopService);
            this.Controls.Add(this.lblConfigFileName);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.btnUpdateConfig);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainWindow";
            this.Text = "SFTP Browser Service Configuration";
            this.Load += new System.EventHandler(this.MainWindow_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbbHttpsPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbbHttpPort)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbbDeleteInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbbDeleteMaxRetries)).EndInit();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbbSessionExpirySecs)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtPGPPassphrase2;
        private System.Windows.Forms.TextBox txtPGPPassphrase1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnBrowsePublicKey;
        private System.Windows.Forms.Button btnBrowsePrivateKey;
        private System.Windows.Forms.TextBox txtPGPPublicKey;
        private System.Windows.Forms.TextBox txtPGPPrivateKey;
        private System.Windows.Forms.Label lblPublicKey;
        private System.Windows.Forms.Label lblPrivateKey;
        private System.Windows.Forms.Button btnBrowsePFX;
        private System.Windows.Forms.TextBox txtPFXPassphrase2;
        private System.Windows.Forms.TextBox txtPFXPassphrase1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblCertificate;
        private System.Windows.Forms.TextBox txtPFXCertificate;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox txtRetypePassword;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtRootPassword;
        private System.Windows.Forms.TextBox txtRootUsername;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.ComboBox cbbEncryptionMode;
        private System.Windows.Forms.CheckBox chkEnableRoot;
        private System.Windows.Forms.Label lblQueueFolder;
        private System.Windows.Forms.TextBox txtMoveItQueueFolder;
        private System.Windows.Forms.Button btnMoveItQueueFolder;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Button btnMoveItFailedFolder;
        private System.Windows.Forms.Label lblDoneFolder;
        private System.Windows.Forms.TextBox txtMoveItDoneFolder;
        private System.Windows.Forms.Button btnMoveItDoneFolder;
        private System.Windows.Forms.Label lblFailedFolder;
        private System.Windows.Forms.TextBox txtMoveItFailedFolder;
        private System.Windows.Forms.Button btnBrowserLocalPath;
        private System.Windows.Forms.TextBox txtBrowserLocalPath;
        private System.Windows.Forms.Label lblLocalPath;
        private System.Windows.Forms.Button btnUpdateConfig;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label lblConfigFileName;
        private System.Windows.Forms.Button btnStopService;
        private System.Windows.Forms.Button btnStartService;
        private System.Windows.Forms.TextBox txtDeleteAPIKey;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txtDeleteAPIDomain;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.NumericUpDown cbbDeleteInterval;
        private System.Windows.Forms.NumericUpDown cbbDeleteMaxRetries;
        private System.Windows.Forms.NumericUpDown cbbHttpPort;
        private System.Windows.Forms.NumericUpDown cbbHttpsPort;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.TextBox txtCompanyName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnLaunchHttps;
        private System.Windows.Forms.Button btnLaunchHttp;
        private System.Windows.Forms.CheckBox chkDebugMode;
        private System.Windows.Forms.CheckBox chkAllowBrowse;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Button btnExtractDebugLog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.NumericUpDown cbbSessionExpirySecs;
        private System.Windows.Forms.Label label5;
    }
}
