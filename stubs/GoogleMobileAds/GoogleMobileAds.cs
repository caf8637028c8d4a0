// A plain stand-in for the Google Mobile Ads plugin, which can't be had here. No ad network is reached: an
// interstitial loads at once and, when shown, prints a line and closes as if the player closed it at once.
using System;

namespace GoogleMobileAds.Api
{
	public enum Gender
	{
		Unknown,
		Male,
		Female
	}

	public class AdRequest
	{
		internal Gender gender;

		public class Builder
		{
			readonly AdRequest request = new AdRequest();

			public Builder AddTestDevice(string deviceId) => this;

			public Builder SetGender(Gender gender)
			{
				request.gender = gender;
				return this;
			}

			public AdRequest Build() => request;
		}
	}

	public class BannerView
	{
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		AdRequest loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed;
#pragma warning disable CS0067 // never raised: with no ad network, a load never fails and no ad is clicked
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdLeftApplication;
#pragma warning restore CS0067

		public void LoadAd(AdRequest request)
		{
			loaded = request;
			AdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() => loaded != null;

		public void Show()
		{
			Console.WriteLine($"Interstitial ad {adUnitId} shown, gender {loaded.gender}");
			AdOpened?.Invoke(this, EventArgs.Empty);
			AdClosing?.Invoke(this, EventArgs.Empty);
			AdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			loaded = null;
		}
	}
}
