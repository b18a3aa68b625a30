// Stand-in for the MAT (Mobile App Tracking) SDK's MATEvent: one tracked event.
namespace MATSDK
{
	public class MATEvent
	{
		public string name;
		public double revenue;
		public string currencyCode;
		public string advertiserRefId;

		public MATEvent(string name)
		{
			this.name = name;
		}
	}
}
