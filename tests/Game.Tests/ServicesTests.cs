using System.Collections.Generic;
using FBPrime31Wrapper;
using Prime31;
using Xunit;

public class ServicesTests : GameTest
{
	[Fact]
	public void FacebookLoginFailsAndNobodyIsLoggedIn()
	{
		var reports = new List<(bool success, P31Error error)>();
		FBManagerDelegate.OnFBLoggedInDelegate onLoggedIn = (success, error) => reports.Add((success, error));
		FBManager.Instance.SetAppId(GlobalDefination.FB_APP_ID);
		FBManager.Instance.InitFB(false);
		FBManager.OnFBLoggedIn += onLoggedIn;
		FBManager.Instance.Login();

		Assert.NotEmpty(reports);
		Assert.All(reports, r => { Assert.False(r.success); Assert.NotNull(r.error); });
		Assert.False(FBManager.Instance.IsLoggedIn);
		Assert.False(FBManager.Instance.ContainPublishPermissions());
	}
}
