/*
 * Shows a modal preferences dialog with two tabs. The General tab holds the opt-in flag, the
 * logged-in user with log-out, and the stencil-set choice; the Network tab holds the standard and
 * secure proxy credentials. On Load, LoadPreferences fills the controls from
 * Configuration.Instance persistent values, ProxyManager.Instance and the service client.
 * OkButton_Click writes them back, stores proxy credentials, saves the stencil choice and persists
 * product preferences before closing. The stencil group is disabled when no user info is returned
 * or the product is unlicensed. Reset and Get Latest act at once, without waiting for OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ZenvoNia.Actions;
using ZenvoNia.Forms;
using ZenvoNia.Models;
using ZenvoNia.Utils;
using ZenvoNia.WebBrowser;
using EvsaNor.API;
using Microsoft.Win32;

namespace EvsaNor.Forms
{
    public class Preferences : Form
    {
        private IContainer components;
        private TextBox customStencilFileTextBox;
        private Button browseStencilButton;
        private Button cancelButton;
        private Button okButton;
        private Label hiddenFileLabel;
        private GroupBox stencilSetGroupBox;
        private RadioButton customStencilRadioButton;
        private RadioButton basicStencilRadioButton;
        private RadioButton defaultStencilRadioButton;
        private Label stencilFileLabel;
        private Button getLatestStencilButton;
        private GroupBox membershipGroupBox;
        private Label loggedInUserLabel;
        private Label loggedInAsLabel;
        private Button logOutButton;
        private TabControl tabControl;
        private TabPage generalTabPage;
        private TabPage networkTabPage;
        private GroupBox standardProxyGroupBox;
        private TextBox proxyPasswordTextBox;
        private TextBox proxyUserNameTextBox;
        private Label proxyPasswordLabel;
        private Label proxyUserNameLabel;
        private Button resetProxyButton;
        private GroupBox secureProxyGroupBox;
        private TextBox secureProxyPasswordTextBox;
        private TextBox secureProxyUserNameTextBox;
        private Label secureProxyPasswordLabel;
        private Label secureProxyUserNameLabel;
        private GroupBox optInGroupBox;
        private CheckBox optInCheckBox;
        private TextBox proxyAddressTextBox;
        private Label proxyAddressLabel;
        private TextBox secureProxyAddressTextBox;
        private Label secureProxyAddressLabel;
        private Label networkInfoLabel;
        private string loginFormUrl;
        /// <summary>
        /// Supplied by the constructor; source of user info, license state, login URL and the Visio
        /// application, and wrapped as the owner window for child dialogs.
        /// </summary>
        private API.VisioGarlatorServiceClient serviceClient;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the two-tab layout and wires the Click, CheckedChanged and Load handlers;
        /// cancelButton is also the form's CancelButton, so Esc closes with DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Preferences));
            this.customStencilFileTextBox = new System.Windows.Forms.TextBox();
            this.browseStencilButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.hiddenFileLabel = new System.Windows.Forms.Label();
            this.stencilSetGroupBox = new System.Windows.Forms.GroupBox();
            this.customStencilRadioButton = new System.Windows.Forms.RadioButton();
            this.getLatestStencilButton = new System.Windows.Forms.Button();
            this.basicStencilRadioButton = new System.Windows.Forms.RadioButton();
            this.defaultStencilRadioButton = new System.Windows.Forms.RadioButton();
            this.stencilFileLabel = new System.Windows.Forms.Label();
            this.membershipGroupBox = new System.Windows.Forms.GroupBox();
            this.loggedInUserLabel = new System.Windows.Forms.Label();
            this.loggedInAsLabel = new System.Windows.Forms.Label();
            this.logOutButton = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.generalTabPage = new System.Windows.Forms.TabPage();
            this.optInGroupBox = new System.Windows.Forms.GroupBox();
            this.optInCheckBox = new System.Windows.Forms.CheckBox();
            this.networkTabPage = new System.Windows.Forms.TabPage();
            this.networkInfoLabel = new System.Windows.Forms.Label();
            this.secureProxyGroupBox = new System.Windows.Forms.GroupBox();
            this.secureProxyAddressTextBox = new System.Windows.Forms.TextBox();
            this.secureProxyAddressLabel = new System.Windows.Forms.Label();
            this.secureProxyPasswordTextBox = new System.Windows.Forms.TextBox();
            this.secureProxyUserNameTextBox = new System.Windows.Forms.TextBox();
            this.secureProxyPasswordLabel = new System.Windows.Forms.Label();
            this.secureProxyUserNameLabel = new System.Windows.Forms.Label();
            this.resetProxyButton = new System.Windows.Forms.Button();
            this.standardProxyGroupBox = new System.Windows.Forms.GroupBox();
            this.proxyAddressTextBox = new System.Windows.Forms.TextBox();
            this.proxyAddressLabel = new System.Windows.Forms.Label();
            this.proxyPasswordTextBox = new System.Windows.Forms.TextBox();
            this.proxyUserNameTextBox = new System.Windows.Forms.TextBox();
            this.proxyPasswordLabel = new System.Windows.Forms.Label();
            this.proxyUserNameLabel = new System.Windows.Forms.Label();
            this.stencilSetGroupBox.SuspendLayout();
            this.membershipGroupBox.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.generalTabPage.SuspendLayout();
            this.optInGroupBox.SuspendLayout();
            this.networkTabPage.SuspendLayout();
            this.secureProxyGroupBox.SuspendLayout();
            this.standardProxyGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // customStencilFileTextBox
            // 
            this.customStencilFileTextBox.Location = new System.Drawing.Point(93, 105);
            this.customStencilFileTextBox.Name = "awg";
            this.customStencilFileTextBox.ReadOnly = true;
            this.customStencilFileTextBox.Size = new System.Drawing.Size(307, 20);
            this.customStencilFileTextBox.TabIndex = 1;
            // 
            // browseStencilButton
            // 
            this.browseStencilButton.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.browseStencilButton.Location = new System.Drawing.Point(406, 103);
            this.browseStencilButton.Name = "awh";
            this.browseStencilButton.Size = new System.Drawing.Size(26, 23);
            this.browseStencilButton.TabIndex = 2;
            this.browseStencilButton.Text = "...";
            this.browseStencilButton.UseVisualStyleBackColor = false;
            this.browseStencilButton.Click += new System.EventHandler(this.BrowseStencilButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(404, 411);
            this.cancelButton.Name = "awi";
            this.cancelButton.Size = new System.Drawing.Size(75, 22);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = false;
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.okButton.Location = new System.Drawing.Point(323, 411);
            this.okButton.Name = "awj";
            this.okButton.Size = new System.Drawing.Size(75, 22);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = false;
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // hiddenFileLabel
            // 
            this.hiddenFileLabel.AutoSize = true;
            this.hiddenFileLabel.BackColor = System.Drawing.Color.Transparent;
            this.hiddenFileLabel.Location = new System.Drawing.Point(-55, 46);
            this.hiddenFileLabel.Name = "awk";
            this.hiddenFileLabel.Size = new System.Drawing.Size(32, 13);
            this.hiddenFileLabel.TabIndex = 6;
            this.hiddenFileLabel.Text = "File:";
            // 
            // stencilSetGroupBox
            // 
            this.stencilSetGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.stencilSetGroupBox.Controls.Add(this.customStencilRadioButton);
            this.stencilSetGroupBox.Controls.Add(this.getLatestStencilButton);
            this.stencilSetGroupBox.Controls.Add(this.basicStencilRadioButton);
            this.stencilSetGroupBox.Controls.Add(this.defaultStencilRadioButton);
            this.stencilSetGroupBox.Controls.Add(this.stencilFileLabel);
            this.stencilSetGroupBox.Controls.Add(this.customStencilFileTextBox);
            this.stencilSetGroupBox.Controls.Add(this.hiddenFileLabel);
            this.stencilSetGroupBox.Controls.Add(this.browseStencilButton);
            this.stencilSetGroupBox.Location = new System.Drawing.Point(6, 127);
            this.stencilSetGroupBox.Name = "awl";
            this.stencilSetGroupBox.Size = new System.Drawing.Size(460, 173);
            this.stencilSetGroupBox.TabIndex = 7;
            this.stencilSetGroupBox.TabStop = false;
            this.stencilSetGroupBox.Text = "Default Stencil set                                        ";
            // 
            // customStencilRadioButton
            // 
            this.customStencilRadioButton.AutoSize = true;
            this.customStencilRadioButton.Location = new System.Drawing.Point(26, 79);
            this.customStencilRadioButton.Name = "awm";
            this.customStencilRadioButton.Size = new System.Drawing.Size(60, 17);
            this.customStencilRadioButton.TabIndex = 10;
            this.customStencilRadioButton.TabStop = true;
            this.customStencilRadioButton.Text = "Custom";
            this.customStencilRadioButton.UseVisualStyleBackColor = true;
            this.customStencilRadioButton.CheckedChanged += new System.EventHandler(this.CustomStencilRadioButton_CheckedChanged);
            // 
            // getLatestStencilButton
            // 
            this.getLatestStencilButton.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.getLatestStencilButton.Location = new System.Drawing.Point(26, 144);
            this.getLatestStencilButton.Name = "awq";
            this.getLatestStencilButton.Size = new System.Drawing.Size(168, 23);
            this.getLatestStencilButton.TabIndex = 11;
            this.getLatestStencilButton.Text = "Get Latest Stencil Content";
            this.getLatestStencilButton.UseVisualStyleBackColor = false;
            this.getLatestStencilButton.Click += new System.EventHandler(this.GetLatestStencilButton_Click);
            // 
            // basicStencilRadioButton
            // 
            this.basicStencilRadioButton.AutoSize = true;
            this.basicStencilRadioButton.Location = new System.Drawing.Point(26, 49);
            this.basicStencilRadioButton.Name = "awn";
            this.basicStencilRadioButton.Size = new System.Drawing.Size(51, 17);
            this.basicStencilRadioButton.TabIndex = 9;
            this.basicStencilRadioButton.TabStop = true;
            this.basicStencilRadioButton.Text = "Basic";
            this.basicStencilRadioButton.UseVisualStyleBackColor = true;
            // 
            // defaultStencilRadioButton
            // 
            this.defaultStencilRadioButton.AutoSize = true;
            this.defaultStencilRadioButton.Location = new System.Drawing.Point(26, 20);
            this.defaultStencilRadioButton.Name = "awo";
            this.defaultStencilRadioButton.Size = new System.Drawing.Size(59, 17);
            this.defaultStencilRadioButton.TabIndex = 8;
            this.defaultStencilRadioButton.TabStop = true;
            this.defaultStencilRadioButton.Text = "Default";
            this.defaultStencilRadioButton.UseVisualStyleBackColor = true;
            // 
            // stencilFileLabel
            // 
            this.stencilFileLabel.AutoSize = true;
            this.stencilFileLabel.Location = new System.Drawing.Point(53, 108);
            this.stencilFileLabel.Name = "awp";
            this.stencilFileLabel.Size = new System.Drawing.Size(32, 13);
            this.stencilFileLabel.TabIndex = 7;
            this.stencilFileLabel.Text = "File:";
            this.stencilFileLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // membershipGroupBox
            // 
            this.membershipGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.membershipGroupBox.Controls.Add(this.loggedInUserLabel);
            this.membershipGroupBox.Controls.Add(this.loggedInAsLabel);
            this.membershipGroupBox.Controls.Add(this.logOutButton);
            this.membershipGroupBox.Location = new System.Drawing.Point(6, 63);
            this.membershipGroupBox.Name = "awr";
            this.membershipGroupBox.Size = new System.Drawing.Size(460, 54);
            this.membershipGroupBox.TabIndex = 14;
            this.membershipGroupBox.TabStop = false;
            this.membershipGroupBox.Text = "Membership                                                              ";
            // 
            // loggedInUserLabel
            // 
            this.loggedInUserLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.loggedInUserLabel.Location = new System.Drawing.Point(103, 24);
            this.loggedInUserLabel.Name = "aws";
            this.loggedInUserLabel.Size = new System.Drawing.Size(197, 23);
            this.loggedInUserLabel.TabIndex = 2;
            // 
            // loggedInAsLabel
            // 
            this.loggedInAsLabel.AutoSize = true;
            this.loggedInAsLabel.Location = new System.Drawing.Point(27, 24);
            this.loggedInAsLabel.Margin = new System.Windows.Forms.Padding(0);
            this.loggedInAsLabel.Name = "awt";
            this.loggedInAsLabel.Size = new System.Drawing.Size(73, 13);
            this.loggedInAsLabel.TabIndex = 1;
            this.loggedInAsLabel.Text = "Logged In As:";
            // 
            // logOutButton
            // 
            this.logOutButton.Location = new System.Drawing.Point(323, 19);
            this.logOutButton.Name = "awu";
            this.logOutButton.Size = new System.Drawing.Size(109, 23);
            this.logOutButton.TabIndex = 0;
            this.logOutButton.Text = "Log Out";
            this.logOutButton.UseVisualStyleBackColor = true;
            this.logOutButton.Click += new System.EventHandler(this.LogOutButton_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.generalTabPage);
            this.tabControl.Controls.Add(this.networkTabPage);
            this.tabControl.Location = new System.Drawing.Point(2, 1);
            this.tabControl.Name = "awv";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(481, 404);
            this.tabControl.TabIndex = 15;
            // 
            // generalTabPage
            // 
            this.generalTabPage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.generalTabPage.Controls.Add(this.optInGroupBox);
            this.generalTabPage.Controls.Add(this.membershipGroupBox);
            this.generalTabPage.Controls.Add(this.stencilSetGroupBox);
            this.generalTabPage.Location = new System.Drawing.Point(4, 22);
            this.generalTabPage.Name = "aww";
            this.generalTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.generalTabPage.Size = new System.Drawing.Size(473, 378);
            this.generalTabPage.TabIndex = 0;
            this.generalTabPage.Text = "General";
            this.generalTabPage.UseVisualStyleBackColor = true;
            // 
            // optInGroupBox
            // 
            this.optInGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.optInGroupBox.Controls.Add(this.optInCheckBox);
            this.optInGroupBox.Location = new System.Drawing.Point(6, 12);
            this.optInGroupBox.Name = "axj";
            this.optInGroupBox.Size = new System.Drawing.Size(460, 41);
            this.optInGroupBox.TabIndex = 15;
            this.optInGroupBox.TabStop = false;
            // 
            // optInCheckBox
            // 
            this.optInCheckBox.AutoSize = true;
            this.optInCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.optInCheckBox.Location = new System.Drawing.Point(30, 18);
            this.optInCheckBox.Name = "axk";
            this.optInCheckBox.Size = new System.Drawing.Size(170, 17);
            this.optInCheckBox.TabIndex = 3;
            this.optInCheckBox.Text = "Enable Visio for Processes!";
            this.optInCheckBox.UseVisualStyleBackColor = false;
            // 
            // networkTabPage
            // 
            this.networkTabPage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.networkTabPage.Controls.Add(this.networkInfoLabel);
            this.networkTabPage.Controls.Add(this.secureProxyGroupBox);
            this.networkTabPage.Controls.Add(this.resetProxyButton);
            this.networkTabPage.Controls.Add(this.standardProxyGroupBox);
            this.networkTabPage.Location = new System.Drawing.Point(4, 22);
            this.networkTabPage.Name = "awx";
            this.networkTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.networkTabPage.Size = new System.Drawing.Size(473, 378);
            this.networkTabPage.TabIndex = 1;
            this.networkTabPage.Text = "Network";
            this.networkTabPage.UseVisualStyleBackColor = true;
            // 
            // networkInfoLabel
            // 
            this.networkInfoLabel.AutoSize = true;
            this.networkInfoLabel.Location = new System.Drawing.Point(7, 7);
            this.networkInfoLabel.MaximumSize = new System.Drawing.Size(465, 500);
            this.networkInfoLabel.Name = "F";
            this.networkInfoLabel.Size = new System.Drawing.Size(464, 52);
            this.networkInfoLabel.TabIndex = 6;
            this.networkInfoLabel.Text = resources.GetString("F.Text");
            // 
            // secureProxyGroupBox
            // 
            this.secureProxyGroupBox.Controls.Add(this.secureProxyAddressTextBox);
            this.secureProxyGroupBox.Controls.Add(this.secureProxyAddressLabel);
            this.secureProxyGroupBox.Controls.Add(this.secureProxyPasswordTextBox);
            this.secureProxyGroupBox.Controls.Add(this.secureProxyUserNameTextBox);
            this.secureProxyGroupBox.Controls.Add(this.secureProxyPasswordLabel);
            this.secureProxyGroupBox.Controls.Add(this.secureProxyUserNameLabel);
            this.secureProxyGroupBox.Location = new System.Drawing.Point(6, 210);
            this.secureProxyGroupBox.Name = "axe";
            this.secureProxyGroupBox.Size = new System.Drawing.Size(460, 131);
            this.secureProxyGroupBox.TabIndex = 5;
            this.secureProxyGroupBox.TabStop = false;
            this.secureProxyGroupBox.Text = "GARLATOR Secure Proxy";
            // 
            // secureProxyAddressTextBox
            // 
            this.secureProxyAddressTextBox.Location = new System.Drawing.Point(122, 96);
            this.secureProxyAddressTextBox.Name = "axm";
            this.secureProxyAddressTextBox.Size = new System.Drawing.Size(331, 20);
            this.secureProxyAddressTextBox.TabIndex = 7;
            // 
            // secureProxyAddressLabel
            // 
            this.secureProxyAddressLabel.Location = new System.Drawing.Point(25, 96);
            this.secureProxyAddressLabel.Margin = new System.Windows.Forms.Padding(0);
            this.secureProxyAddressLabel.Name = "e";
            this.secureProxyAddressLabel.Size = new System.Drawing.Size(100, 23);
            this.secureProxyAddressLabel.TabIndex = 6;
            this.secureProxyAddressLabel.Text = "Address:";
            // 
            // secureProxyPasswordTextBox
            // 
            this.secureProxyPasswordTextBox.Location = new System.Drawing.Point(123, 63);
            this.secureProxyPasswordTextBox.Name = "axf";
            this.secureProxyPasswordTextBox.PasswordChar = '*';
            this.secureProxyPasswordTextBox.Size = new System.Drawing.Size(331, 20);
            this.secureProxyPasswordTextBox.TabIndex = 3;
            // 
            // secureProxyUserNameTextBox
            // 
            this.secureProxyUserNameTextBox.Location = new System.Drawing.Point(123, 29);
            this.secureProxyUserNameTextBox.Name = "axg";
            this.secureProxyUserNameTextBox.Size = new System.Drawing.Size(331, 20);
            this.secureProxyUserNameTextBox.TabIndex = 2;
            // 
            // secureProxyPasswordLabel
            // 
            this.secureProxyPasswordLabel.Location = new System.Drawing.Point(26, 63);
            this.secureProxyPasswordLabel.Margin = new System.Windows.Forms.Padding(0);
            this.secureProxyPasswordLabel.Name = "axh";
            this.secureProxyPasswordLabel.Size = new System.Drawing.Size(100, 23);
            this.secureProxyPasswordLabel.TabIndex = 1;
            this.secureProxyPasswordLabel.Text = "Password:";
            // 
            // secureProxyUserNameLabel
            // 
            this.secureProxyUserNameLabel.Location = new System.Drawing.Point(25, 32);
            this.secureProxyUserNameLabel.Margin = new System.Windows.Forms.Padding(0);
            this.secureProxyUserNameLabel.Name = "axi";
            this.secureProxyUserNameLabel.Size = new System.Drawing.Size(100, 23);
            this.secureProxyUserNameLabel.TabIndex = 0;
            this.secureProxyUserNameLabel.Text = "Username:";
            // 
            // resetProxyButton
            // 
            this.resetProxyButton.Location = new System.Drawing.Point(391, 349);
            this.resetProxyButton.Name = "axd";
            this.resetProxyButton.Size = new System.Drawing.Size(75, 23);
            this.resetProxyButton.TabIndex = 4;
            this.resetProxyButton.Text = "Reset";
            this.resetProxyButton.UseVisualStyleBackColor = true;
            this.resetProxyButton.Click += new System.EventHandler(this.ResetProxyButton_Click);
            // 
            // standardProxyGroupBox
            // 
            this.standardProxyGroupBox.Controls.Add(this.proxyAddressTextBox);
            this.standardProxyGroupBox.Controls.Add(this.proxyAddressLabel);
            this.standardProxyGroupBox.Controls.Add(this.proxyPasswordTextBox);
            this.standardProxyGroupBox.Controls.Add(this.proxyUserNameTextBox);
            this.standardProxyGroupBox.Controls.Add(this.proxyPasswordLabel);
            this.standardProxyGroupBox.Controls.Add(this.proxyUserNameLabel);
            this.standardProxyGroupBox.Location = new System.Drawing.Point(6, 74);
            this.standardProxyGroupBox.Name = "awy";
            this.standardProxyGroupBox.Size = new System.Drawing.Size(460, 131);
            this.standardProxyGroupBox.TabIndex = 0;
            this.standardProxyGroupBox.TabStop = false;
            this.standardProxyGroupBox.Text = "Standard Proxy";
            // 
            // proxyAddressTextBox
            // 
            this.proxyAddressTextBox.Location = new System.Drawing.Point(123, 99);
            this.proxyAddressTextBox.Name = "axl";
            this.proxyAddressTextBox.Size = new System.Drawing.Size(331, 20);
            this.proxyAddressTextBox.TabIndex = 5;
            // 
            // proxyAddressLabel
            // 
            this.proxyAddressLabel.Location = new System.Drawing.Point(26, 99);
            this.proxyAddressLabel.Margin = new System.Windows.Forms.Padding(0);
            this.proxyAddressLabel.Name = "E";
            this.proxyAddressLabel.Size = new System.Drawing.Size(100, 23);
            this.proxyAddressLabel.TabIndex = 4;
            this.proxyAddressLabel.Text = "Address:";
            // 
            // proxyPasswordTextBox
            // 
            this.proxyPasswordTextBox.Location = new System.Drawing.Point(123, 63);
            this.proxyPasswordTextBox.Name = "awz";
            this.proxyPasswordTextBox.PasswordChar = '*';
            this.proxyPasswordTextBox.Size = new System.Drawing.Size(331, 20);
            this.proxyPasswordTextBox.TabIndex = 3;
            // 
            // proxyUserNameTextBox
            // 
            this.proxyUserNameTextBox.Location = new System.Drawing.Point(123, 29);
            this.proxyUserNameTextBox.Name = "axa";
            this.proxyUserNameTextBox.Size = new System.Drawing.Size(331, 20);
            this.proxyUserNameTextBox.TabIndex = 2;
            // 
            // proxyPasswordLabel
            // 
            this.proxyPasswordLabel.Location = new System.Drawing.Point(26, 63);
            this.proxyPasswordLabel.Margin = new System.Windows.Forms.Padding(0);
            this.proxyPasswordLabel.Name = "axb";
            this.proxyPasswordLabel.Size = new System.Drawing.Size(100, 23);
            this.proxyPasswordLabel.TabIndex = 1;
            this.proxyPasswordLabel.Text = "Password:";
            // 
            // proxyUserNameLabel
            // 
            this.proxyUserNameLabel.Location = new System.Drawing.Point(25, 32);
            this.proxyUserNameLabel.Margin = new System.Windows.Forms.Padding(0);
            this.proxyUserNameLabel.Name = "axc";
            this.proxyUserNameLabel.Size = new System.Drawing.Size(100, 23);
            this.proxyUserNameLabel.TabIndex = 0;
            this.proxyUserNameLabel.Text = "Username:";
            // 
            // Preferences
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(486, 441);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Preferences";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Preferences";
            this.Load += new System.EventHandler(this.Preferences_Load);
            this.stencilSetGroupBox.ResumeLayout(false);
            this.stencilSetGroupBox.PerformLayout();
            this.membershipGroupBox.ResumeLayout(false);
            this.membershipGroupBox.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.generalTabPage.ResumeLayout(false);
            this.optInGroupBox.ResumeLayout(false);
            this.optInGroupBox.PerformLayout();
            this.networkTabPage.ResumeLayout(false);
            this.networkTabPage.PerformLayout();
            this.secureProxyGroupBox.ResumeLayout(false);
            this.secureProxyGroupBox.PerformLayout();
            this.standardProxyGroupBox.ResumeLayout(false);
            this.standardProxyGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        public Preferences(EvsaNor.API.VisioGarlatorServiceClient client)
        {
            InitializeComponent();
            // Stored after InitializeComponent but before the form is shown, so Preferences_Load,
            // which calls LoadPreferences, can already use it.
            serviceClient = client;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The stored flag is the inverse of the checkbox: checked saves "False", and
            // LoadPreferences checks the box when it reads "False", which is also the default when
            // no value exists.
            ZenvoNia.Models.Configuration.Instance.SetPersistentUserValue("OptIn", optInCheckBox.Checked ? "False" : "True");
            // Empty text boxes become null rather than empty strings; LoadPreferences puts these
            // values back later, and a null assigned to TextBox.Text shows as empty.
            ZenvoNia.WebBrowser.ProxyManager.Instance.UserName = proxyUserNameTextBox.Text != "" ? proxyUserNameTextBox.Text : null;
            ZenvoNia.WebBrowser.ProxyManager.Instance.Password = proxyPasswordTextBox.Text != "" ? proxyPasswordTextBox.Text : null;
            ZenvoNia.WebBrowser.ProxyManager.Instance.Address = proxyAddressTextBox.Text != "" ? proxyAddressTextBox.Text : null;

            ZenvoNia.WebBrowser.ProxyManager.Instance.SecureUserName = secureProxyUserNameTextBox.Text != "" ? secureProxyUserNameTextBox.Text : null;
            ZenvoNia.WebBrowser.ProxyManager.Instance.SecurePassword = secureProxyPasswordTextBox.Text != "" ? secureProxyPasswordTextBox.Text : null;
            ZenvoNia.WebBrowser.ProxyManager.Instance.SecureAddress = secureProxyAddressTextBox.Text != "" ? secureProxyAddressTextBox.Text : null;
            // Called after all six properties are set, so the stored credentials reflect the whole
            // dialog.
            ZenvoNia.WebBrowser.ProxyManager.Instance.SecurelyStoreCredentials();

            SaveStencilPreferences(false);
            // SaveStencilPreferences has already shown its message for a custom choice with no
            // file; here the dialog stays open so a file can be picked, though the proxy values
            // above are already stored and product preferences are not persisted.
            if (stencilSetGroupBox.Enabled && customStencilRadioButton.Checked && customStencilFileTextBox.Text.Equals(""))
            {
                return;
            }
            this.serviceClient.Product.PersistPreferences();
            Close();
        }

        /// <summary>
        /// getLatest is passed through to the watermark logo update; it is false from OK and true
        /// from the Get Latest button.
        /// </summary>
        private void SaveStencilPreferences(bool getLatest)
        {
            if (customStencilRadioButton.Checked && customStencilFileTextBox.Text.Equals(""))
            {
                ZenvoNia.Forms.GARLATORMessageBox.Show("You must specify a stencil set if you choose to use a custom shape collection.", new ZenvoNia.Utils.WindowWrapper(serviceClient), false);
                return;
            }
            // Skipped when the group is disabled (not logged in or unlicensed), leaving the stored
            // stencil values untouched; the logo update below still runs.
            if (stencilSetGroupBox.Enabled)
            {
                // Key names match how LoadPreferences reads them: "UseBasicStencils" holds the
                // Custom radio state and "UseDefaultStencils" the Basic one; Default is not stored
                // and is inferred when both are "False".
                ZenvoNia.Models.Configuration.Instance.SetPersistentUserValue("UseBasicStencils", customStencilRadioButton.Checked ? "True" : "False");
                ZenvoNia.Models.Configuration.Instance.SetPersistentUserValue("UseDefaultStencils", basicStencilRadioButton.Checked ? "True" : "False");
                ZenvoNia.Models.Configuration.Instance.SetPersistentUserValue("CustomStencils", customStencilFileTextBox.Text);
            }
            LogoManager.AssignOrUpdateWatermarkLogo(serviceClient.VisioApplication, getLatest);
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Preferences_Load(object sender, EventArgs e)
        {
            LoadPreferences();
        }

        private void BrowseStencilButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Visio Stencils & Shapes (*.vss;*.vssx;*.vsx)|*.vss;*.vssx;*.vsx";
            // The window wrapper around the service client is the owner, so the file dialog is
            // modal to it; cancelling or an empty name leaves the current path unchanged.
            if (dialog.ShowDialog(new ZenvoNia.Utils.WindowWrapper(serviceClient)) == DialogResult.OK && dialog.FileName.Length > 0)
            {
                customStencilFileTextBox.Text = dialog.FileName;
            }
            dialog.Dispose();
        }

        private void CustomStencilRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            browseStencilButton.Enabled = customStencilRadioButton.Checked;
            customStencilFileTextBox.Enabled = customStencilRadioButton.Checked;
        }

        private void GetLatestStencilButton_Click(object sender, EventArgs e)
        {
            // Saves the current stencil choice and refreshes the logo right away, whether OK or
            // Cancel follows.
            SaveStencilPreferences(true);
        }

        private void UpgradeMembershipLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            new ZenvoNia.Actions.UpgradeMembershipAction(serviceClient).Run();
        }

        public void LoadPreferences()
        {
            optInCheckBox.Checked = ("False".Equals(ZenvoNia.Models.Configuration.Instance.GetPersistentUserValue("OptIn", "False")));

            ZenvoNia.Models.UserInfo userInfo = serviceClient.GetUserInfo();
            // With no user info, the stencil group is disabled and its caption gets a hint; the
            // user name label keeps empty text.
            bool notLoggedIn = (userInfo == null);
            if (notLoggedIn)
            {
                stencilSetGroupBox.Text += "   (Must log in to enable)";
                stencilSetGroupBox.Enabled = false;
            }

            // An unlicensed product also disables the stencil group, even when logged in, but
            // without the caption hint.
            if (!serviceClient.Product.Licensed)
            {
                stencilSetGroupBox.Enabled = false;
            }

            if (userInfo != null)
            {
                loggedInUserLabel.Text = userInfo.DisplayName;
            }
            // The three radios share one group box, so checking one clears the others: if both
            // stored keys read "True", setting Basic second unchecks Custom, and Default then
            // stays unchecked.
            customStencilRadioButton.Checked = ("True".Equals(ZenvoNia.Models.Configuration.Instance.GetPersistentUserValue("UseBasicStencils", "False")));
            basicStencilRadioButton.Checked = ("True".Equals(ZenvoNia.Models.Configuration.Instance.GetPersistentUserValue("UseDefaultStencils", "False")));
            defaultStencilRadioButton.Checked = (!basicStencilRadioButton.Checked && !customStencilRadioButton.Checked);
            customStencilFileTextBox.Text = ZenvoNia.Models.Configuration.Instance.GetPersistentUserValue("CustomStencils", "");
            // Set explicitly because CheckedChanged does not fire when Custom stays unchecked,
            // which would leave Browse and the path box enabled.
            browseStencilButton.Enabled = customStencilRadioButton.Checked;
            customStencilFileTextBox.Enabled = customStencilRadioButton.Checked;
            loginFormUrl = serviceClient.GetLoginFormURL();

            proxyUserNameTextBox.Text = ZenvoNia.WebBrowser.ProxyManager.Instance.UserName;
            proxyPasswordTextBox.Text = ZenvoNia.WebBrowser.ProxyManager.Instance.Password;
            proxyAddressTextBox.Text = ZenvoNia.WebBrowser.ProxyManager.Instance.Address;
            secureProxyUserNameTextBox.Text = ZenvoNia.WebBrowser.ProxyManager.Instance.SecureUserName;
            secureProxyPasswordTextBox.Text = ZenvoNia.WebBrowser.ProxyManager.Instance.SecurePassword;
            secureProxyAddressTextBox.Text = ZenvoNia.WebBrowser.ProxyManager.Instance.SecureAddress;
        }

        private void LogOutButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "Are you sure you want to log out?", "Membership                                                              ", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // Abort lets whoever showed the dialog tell a log-out request apart from the other
                // ways of closing; no log-out happens in this form.
                DialogResult = DialogResult.Abort;
                Close();
            }
        }

        private void ResetProxyButton_Click(object sender, EventArgs e)
        {
            proxyUserNameTextBox.Text = "";
            proxyPasswordTextBox.Text = "";
            proxyAddressTextBox.Text = "";
            secureProxyUserNameTextBox.Text = "";
            secureProxyPasswordTextBox.Text = "";
            secureProxyAddressTextBox.Text = "";
            // Clears the stored credentials immediately, so pressing Cancel afterwards does not
            // bring them back.
            ZenvoNia.WebBrowser.ProxyManager.Instance.ResetCredentials();
        }
    }
}
