/*
 * Customizes the inherited start wizard: InitializeComponent places three localized labels in
 * inherited panels, sets the info-page images and hooks the help event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace PelriRia.ConsolidationManager.Forms
{
	public class MyStartWizard : TrialWizards.StartWizard
	{
		private System.ComponentModel.IContainer components;
		private Label label7;
		private Label label8;
		private Label label9;
		
		protected override void Dispose( bool disposing ){
			if(disposing && components != null){
				components.Dispose();
			}

			base.Dispose( disposing );
		}

		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MyStartWizard));
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.infoPage1.SuspendLayout();
            this.infoPage2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.infoPage3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.selectLangPage.SuspendLayout();
            this.programInfoPage.SuspendLayout();
            this.trialInfoPage.SuspendLayout();
            this.completingPage.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // infoPage1
            // 
            this.infoPage1.Image = global::PelriRia.ConsolidationManager.Properties.Resources.help_bmp;
            this.infoPage1.Controls.SetChildIndex(this.label6, 0);
            // 
            // infoPage2
            // 
            this.infoPage2.Image = global::PelriRia.ConsolidationManager.Properties.Resources.help_bmp;
            this.infoPage2.Controls.SetChildIndex(this.panel2, 0);
            // 
            // supportLink
            // 
            resources.ApplyResources(this.supportLink, "supportLink");
            // 
            // label7
            // 
            this.panel2.Controls.Add(this.label7);
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label9);
            this.panel3.Controls.Add(this.label8);
            this.panel3.Controls.SetChildIndex(this.label8, 0);
            this.panel3.Controls.SetChildIndex(this.label9, 0);
            this.panel3.Controls.SetChildIndex(this.label2, 0);
            this.panel3.Controls.SetChildIndex(this.label5, 0);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // infoPage3
            // 
            this.infoPage3.Image = global::PelriRia.ConsolidationManager.Properties.Resources.help_bmp;
            this.infoPage3.Controls.SetChildIndex(this.panel4, 0);
            // 
            // MyStartWizard
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "MyStartWizard";
            this.HelpClick += new PelriRia.TabWizard.HelpRequestHandler(this.MyStartWizard_HelpClick);
            this.infoPage1.ResumeLayout(false);
            this.infoPage1.PerformLayout();
            this.infoPage2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.infoPage3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.selectLangPage.ResumeLayout(false);
            this.programInfoPage.ResumeLayout(false);
            this.trialInfoPage.ResumeLayout(false);
            this.completingPage.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		public MyStartWizard()
		{
			InitializeComponent();			
		}

        /// <summary>
        /// Hooked to HelpClick in InitializeComponent.
        /// </summary>
        private void MyStartWizard_HelpClick(object sender, System.EventArgs e)
        {
            Connect.ShowContents();
        }
	}
}
