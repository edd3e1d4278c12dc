/*
 * Checks ConnectClient with no signed-in user. After Initialize and StartClientApp, the client
 * reports itself running and signed out, and it refuses sign-in and user information. Portal,
 * project and chooser lookups return Unknown with null outputs. Dispose leaves the client
 * uninitialized, and Initialize can then be called again.
 */
using System;
using Syrofen.ConnectClientIntegration;
using Xunit;

namespace Syrofen.ConnectClientIntegration.Tests
{
	public class ConnectClientTests
	{
		[Fact]
		public void StartedClientReadsSignedOutAndRefusesSignIn()
		{
			using (ConnectClient client = new ConnectClient())
			{
				Assert.Equal(EnumCONNECTClientErrorStatus.Success, client.Initialize());
				Assert.Equal(EnumCONNECTClientErrorStatus.Success, client.StartClientApp(true));

				bool isRunning;
				bool isLoggedIn;
				// IsRunning's returned status is not checked; only its out value is.
				client.IsRunning(out isRunning);
				Assert.True(isRunning);
				Assert.Equal(EnumCONNECTClientErrorStatus.Success, client.IsLoggedIn(out isLoggedIn));
				Assert.False(isLoggedIn);

				Assert.False(client.Logon("user", "password"));
				Assert.Equal(EnumCONNECTClientErrorStatus.ClientError_UserCancel, client.ShowLoginWindow(IntPtr.Zero));
				UserInformation userInformation = null;
				// The ref argument starts as null, and a failed call must leave it null.
				Assert.False(client.GetUserInformation(ref userInformation));
				Assert.Null(userInformation);
			}
		}

		[Fact]
		public void PortalAndProjectLookUpsFailWhileSignedOut()
		{
			using (ConnectClient client = new ConnectClient())
			{
				client.Initialize();
				string url;
				Assert.Equal(EnumCONNECTClientErrorStatus.Unknown, client.GetPersonalPortalURL(out url));
				Assert.Null(url);
				Assert.Equal(EnumCONNECTClientErrorStatus.Unknown, client.GetProjectProtal(Guid.NewGuid(), out url));
				Assert.Null(url);

				ProjectInformation projectInformation;
				Assert.Equal(EnumCONNECTClientErrorStatus.Unknown,
					client.RunProjectChooser(1, Guid.Empty, IntPtr.Zero, "en-US", "title", "prompt", out projectInformation));
				Assert.Null(projectInformation);
			}
		}

		[Fact]
		public void DisposedClientIsUninitializedAndCanStartAgain()
		{
			ConnectClient client = new ConnectClient();
			client.Initialize();
			client.Dispose();
			Assert.False(client.IsInitialized);

			bool isLoggedIn;
			// After Dispose, a query returns Unknown instead of throwing.
			Assert.Equal(EnumCONNECTClientErrorStatus.Unknown, client.IsLoggedIn(out isLoggedIn));
			Assert.Equal(EnumCONNECTClientErrorStatus.Success, client.Initialize());
			Assert.True(client.IsInitialized);
			// A second Dispose is needed because this test has no using block.
			client.Dispose();
		}
	}
}
