using PelriRia.Tools;
using System.Windows.Forms;
using Office = Microsoft.Office.Core;

namespace PelriRia.ConsolidationManager.Forms
{
    /// <summary>
    /// Registration dialog from PelriRia.Dialogs, with its help button wired to this add-in's help
    /// file.
    /// </summary>
    public class MyRegistration : PelriRia.Dialogs.Registration
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RegForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(372, 190);
            this.Name = "MyRegistration";
            this.HelpClick += new System.EventHandler(this.MyRegistration_HelpClick);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public MyRegistration()
        {
            //
            // Требуется для поддержки конструктора форм Windows
            //
            InitializeComponent();
        }

        private void MyRegistration_HelpClick(object sender, System.EventArgs e)
        {
            // Opens the registration topic; ShowHelp first closes any help window this add-in
            // started earlier.
            Connect.ShowHelp("/registrationtop.htm");
        }
    }
}
