/*
 * Declares the server-side class behind a page for entering an alert definition. It holds four
 * buttons, edit boxes for the alert code, description, effective date and expire date, a
 * cashiering check box, an HTML comments control, three group areas, a text template and a user
 * control container. OnInit attaches the empty Page_Load to the Load event before calling the base
 * OnInit, so loading the page runs none of this class's own logic.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Data.SqlConversion;
using Welririx.Security;
using Welririx.Logging;
using Welririx.Utilities;
using Welririx.Log;
using Welririx.Log.Client;
using Welririx.UI.Utilities;
using Welririx.UI.Web.Applet;
using Welririx.UI.Web.Controls;
using Welririx.User.OutputProfile;
using Log = Welririx.Log.Log;
using LogLevel = Welririx.Log.LogLevel;

namespace Welririx.Billing
{
	public class AlertDefinitionCreateModify : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Each protected field is bound by ASP.NET to the markup control with the same ID, so a
		/// field and its ID must be renamed together or the field stays null.
		/// </summary>
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Button button3;
		protected Welririx.UI.Web.Controls.EditBox ebAlertCode;
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.EditBox ebEffectiveDate;
		protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
		protected Welririx.UI.Web.Controls.CheckBox cbCashiering;
		protected Welririx.UI.Web.Controls.HTMLComments htmlText;
		protected Welririx.UI.Web.Controls.GroupArea GROUPAREA1;
		protected Welririx.UI.Web.Controls.GroupArea gaHTMLText;
		protected Welririx.UI.Web.Controls.TextTemplate ttCommentsLink;
		protected Welririx.UI.Web.Controls.UserControlContainer uccComments;
		protected Welririx.UI.Web.Controls.GroupArea gaComments;
		protected Welririx.UI.Web.Controls.Button button4;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The Load subscription must be made here, before the Load phase, or Page_Load would never
		/// run.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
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
