/*
 * A first load for a clean user starts a trial with zero activity days and builds one visible
 * toolbar, whose top-level items and Help items come in a fixed order.
 */
using System;
using System.Linq;
using Microsoft.Office.Core;
using PelriRia.ConsolidationManager;
using PelriRia.Licensing;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace ConsolidationManager.Tests
{
	public class LoadTests
	{
		[Fact]
		public void FirstLoadStartsTrialAndBuildsToolbar()
		{
			Excel.Application app;
			Harness.Load(out app);

			MlLicense license = MlLicenseManager.LoadLicense();
			Assert.Equal(LicenseType.Trial, license.LicenseType);
			Assert.Equal(0, license.ActivityDays);
			CommandBar bar = app.CommandBars.Cast<CommandBar>().Single();
			Assert.True(bar.Visible);
			string[] top = bar.Controls.Cast<CommandBarControl>().Select(c => c.Caption).ToArray();
			Assert.Equal(new[] { "Simple", "Advanced", "Help", "Language" }, top);
			// The third top-level item is the Help popup.
			string[] help = ((CommandBarPopup)bar.Controls.Cast<CommandBarControl>().ElementAt(2)).Controls.Cast<CommandBarControl>().Select(c => c.Caption).ToArray();
			Assert.Equal(new[] { "Contents ACM", "About", "Register", "License Agreement", "Home page" }, help);
		}
	}
}
