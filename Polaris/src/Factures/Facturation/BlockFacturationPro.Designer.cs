namespace Factures.Facturation {
    partial class BlockFacturationPro {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent() {
            this.panelFacturationSociete1 = new Factures.Facturation.PanelFacturationSociete();
            this.SuspendLayout();
            // 
            // panelFacturationSociete1
            // 
            this.panelFacturationSociete1.BackColor = System.Drawing.SystemColors.Control;
            this.panelFacturationSociete1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFacturationSociete1.Location = new System.Drawing.Point(0, 0);
            this.panelFacturationSociete1.Name = "panelFacturationSociete1";
            this.panelFacturationSociete1.Padding = new System.Windows.Forms.Padding(5, 0, 2, 0);
            this.panelFacturationSociete1.Size = new System.Drawing.Size(460, 421);
            this.panelFacturationSociete1.TabIndex = 0;
            // 
            // BlockFacturationPro
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelFacturationSociete1);
            this.Name = "BlockFacturationPro";
            this.Size = new System.Drawing.Size(460, 421);
            this.ResumeLayout(false);
        }

        #endregion

        private PanelFacturationSociete panelFacturationSociete1;
    }
}
