/*
 * Declares the server-side class behind a setup page split into panes: a group box holding a tree
 * with seven nodes and a keyword edit box, a splitter, and a right-hand group box with a user
 * control container. It also holds three buttons, a menu command and a navigation bar. OnInit
 * hooks the empty Page_Load to Load before the base page initializes, so loading the page runs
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
	public class AlertDefinitionSetup : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// ASP.NET assigns each protected field the markup control with the same ID; if the markup
		/// does not declare that control, the field is left null.
		/// </summary>
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Button button3;
		/// <summary>
		/// The seven tree node fields are separate members; the class itself never links them to
		/// trAlertDefs.
		/// </summary>
		protected Welririx.UI.Web.Controls.TreeNodeWeb treeNodeWeb1;
		protected Welririx.UI.Web.Controls.TreeNodeWeb treeNodeWeb2;
		protected Welririx.UI.Web.Controls.TreeNodeWeb treeNodeWeb3;
		protected Welririx.UI.Web.Controls.TreeNodeWeb treeNodeWeb4;
		protected Welririx.UI.Web.Controls.MenuCommand menuCommand1;
		protected Welririx.UI.Web.Controls.TreeNodeWeb treeNodeWeb5;
		protected Welririx.UI.Web.Controls.TreeNodeWeb treeNodeWeb6;
		protected Welririx.UI.Web.Controls.TreeNodeWeb treeNodeWeb7;
		protected Welririx.UI.Web.Controls.GroupBox RightGroup;
		protected Welririx.UI.Web.Controls.UserControlContainer uccDetailInfo;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.EditBox ebKeyword;
		protected Welririx.UI.Web.Controls.GroupBox gbLeft;
		protected Welririx.UI.Web.Controls.Tree trAlertDefs;
		protected Welririx.UI.Web.Controls.Splitter Splitter1;
	
		/// <summary>
		/// This runs on every request, both first loads and postbacks, because it is subscribed
		/// without any IsPostBack check, though its body does nothing.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Calling InitializeComponent here, before the Load phase, is what makes Page_Load run at
		/// all.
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
