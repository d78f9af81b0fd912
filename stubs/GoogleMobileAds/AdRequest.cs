// Stands in for the Google Mobile Ads plug-in's AdRequest (GoogleMobileAds.Api) and its Builder.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		private AdRequest()
		{
		}

		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
