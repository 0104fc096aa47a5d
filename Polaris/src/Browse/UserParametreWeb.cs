/*
 * Provides a scrollable 260 by 420 control with a tooltip and holds a photo-record reference and
 * sort-column lists for derived controls. The photo constructor chains to the default one, so the
 * layout is built before the reference is stored.
 */
using SortField = Listes.BListView.myReverserClass.ColonneTri;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Windows.Forms;
using VegaControl;

namespace Browse
{
    public class UserParametreWeb : VUserControl
    {
        protected UFichePhoto _UFichePhoto = null;
        /// <summary>
        /// One sort-column list per array slot; null until assigned.
        /// </summary>
        protected List<SortField>[] _ListTrie = null;

        protected internal const float ATaille = (float)1.25;

        private IContainer components = null;
        private VTooltip vTooltip1;

        public UserParametreWeb()
        {
            InitializeComponent();
        }

        public UserParametreWeb(UFichePhoto UFichePhoto)
            : this()
        {
            _UFichePhoto = UFichePhoto;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.vTooltip1 = new VTooltip();
            this.SuspendLayout();
            // 
            // vTooltip1
            // 
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            this.vTooltip1.UseAnimation = true;
            // 
            // UserParametreWeb
            // 
            this.AutoScroll = true;
            this.Margin = new Padding(0);
            this.Name = "UserParametreWeb";
            this.Size = new System.Drawing.Size(260, 420);
            this.vTooltip1.SetToolTip(this, "");
            this.ResumeLayout(false);
        }
    }
}
