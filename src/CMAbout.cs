/*
 * Extends the inherited About dialog by applying localized resources to its inherited controls and
 * sending its help button and registration-help event to Connect's help calls.
 */
using System;

using System.Windows.Forms;

namespace PelriRia.ConsolidationManager
{
    public class CMAbout : PelriRia.Dialogs.About
    {
        private System.ComponentModel.IContainer components;

        public CMAbout()
        {
            InitializeComponent();
        }

        private void CMAbout_RegistrationHelpClick(object sender, EventArgs e)
        {
            Connect.ShowHelp("/registrationtop.htm");
        }

        private void helpButton_Click(object sender, EventArgs e)
        {
            Connect.ShowContents();
        }

        protected override void Dispose(bool disposing)
        {
            // The container is released only on explicit disposal, and the null check skips it
            // when no components were created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while resources are applied and both help handlers are attached,
        /// then resumed once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CMAbout));
            ((System.ComponentModel.ISupportInitialize)(this.productPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // helpButton
            // 
            this.helpButton.AccessibleDescription = null;
            this.helpButton.AccessibleName = null;
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.BackgroundImage = null;
            this.helpButton.Font = null;
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // productPicture
            // 
            this.productPicture.AccessibleDescription = null;
            this.productPicture.AccessibleName = null;
            resources.ApplyResources(this.productPicture, "productPicture");
            this.productPicture.BackgroundImage = null;
            this.productPicture.Font = null;
            this.productPicture.ImageLocation = null;
            // 
            // registrationAndLicense
            // 
            this.registrationAndLicense.AccessibleDescription = null;
            this.registrationAndLicense.AccessibleName = null;
            resources.ApplyResources(this.registrationAndLicense, "registrationAndLicense");
            this.registrationAndLicense.BackgroundImage = null;
            this.registrationAndLicense.Font = null;
            // 
            // mlCopyRight
            // 
            this.mlCopyRight.AccessibleDescription = null;
            this.mlCopyRight.AccessibleName = null;
            resources.ApplyResources(this.mlCopyRight, "mlCopyRight");
            this.mlCopyRight.Font = null;
            // 
            // supportLink
            // 
            this.supportLink.AccessibleDescription = null;
            this.supportLink.AccessibleName = null;
            resources.ApplyResources(this.supportLink, "supportLink");
            this.supportLink.Font = null;
            // 
            // CMAbout
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Font = null;
            this.Icon = null;
            this.Name = "CMAbout";
            this.RegistrationHelpClick += new System.EventHandler(this.CMAbout_RegistrationHelpClick);
            ((System.ComponentModel.ISupportInitialize)(this.productPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
