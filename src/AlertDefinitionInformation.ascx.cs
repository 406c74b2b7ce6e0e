/*
 * Declares a user control that shows an alert definition's code, description, effective and expire
 * dates, cashiering flag and HTML comments, along with two labels, three group areas, a text
 * template and a user control container. It holds no buttons, so it has no actions of its own in
 * this class. OnInit attaches the empty Page_Load to the control's Load event before the base
 * OnInit runs.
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
	/// As a UserControl rather than a page, this is placed inside a hosting page, and its Init and
	/// Load events fire as part of that page's lifecycle.
	/// </summary>
	public class AlertDefinitionInformation : System.Web.UI.UserControl
	{
	/// <summary>
	/// Each field receives the markup control whose ID matches its name; if the ID does not match,
	/// the field stays null.
	/// </summary>
	protected Welririx.UI.Web.Controls.Label label1;
	protected Welririx.UI.Web.Controls.GroupArea GROUPAREA2;
	protected Welririx.UI.Web.Controls.GroupArea gaHTMLText;
	protected Welririx.UI.Web.Controls.EditBox ebAlertCode;
	protected Welririx.UI.Web.Controls.EditBox ebDescription;
	protected Welririx.UI.Web.Controls.EditBox ebEffectiveDate;
	protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
	protected Welririx.UI.Web.Controls.CheckBox cbCashiering;
	protected Welririx.UI.Web.Controls.HTMLComments htmlText;
	protected Welririx.UI.Web.Controls.TextTemplate ttCommentsLink;
	protected Welririx.UI.Web.Controls.UserControlContainer uccComments;
	protected Welririx.UI.Web.Controls.GroupArea gaComments;
	protected Welririx.UI.Web.Controls.Label label2;
	
	
		/// <summary>
		/// Despite its name, this handles the user control's own Load event, not the hosting
		/// page's.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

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
