using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;



namespace Welririx.Billing
{
    /// <summary>
    ///		Summary description for AlertDefinitionBlank.
  
    /// will use this web control when it has no specific data to display
    /// </summary>
    public class AlertDefinitionBlank : System.Web.UI.UserControl
    {
    
        private void Page_Load(object sender, System.EventArgs e)
        {
           
        }

        protected override void OnInit(EventArgs e)
        {
           
            
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // Base OnInit runs after the Load handler is attached, so Page_Load is wired before
            // the load phase.
            base.OnInit(e);
           
        }
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
