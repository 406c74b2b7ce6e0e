/*
 * Declares the server-side class behind a page with a navigation bar, three buttons, an alert code
 * edit box and an alert type drop-down with eight items. OnInit wires the Load event to Page_Load
 * before the base page runs its own initialization. Page_Load is empty, so loading the page runs
 * none of this class's own logic.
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
	/// <summary>
	/// Inherits from Welririx.UI.Web.Controls.Page rather than System.Web.UI.Page, so any request
	/// handling beyond these members comes from that base.
	/// </summary>
	public class AlertDefinitionChangeAlertType : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// ASP.NET fills each protected control field from the markup control whose ID matches the
		/// field name; if a field is renamed without its markup ID, it stays null.
		/// </summary>
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.EditBox ebAlertCode;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem1;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem2;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem3;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem4;
		protected Welririx.UI.Web.Controls.DropDownBox ddAlertType;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem5;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem6;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem7;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem8;
		protected Welririx.UI.Web.Controls.Button button3;

	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent runs during the Init phase, before Load, so the Load handler is
		/// already attached when Load fires.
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
