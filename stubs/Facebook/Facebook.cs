// Stand-in for the Facebook SDK's callback delegates and Graph API method (namespace Facebook).
namespace Facebook
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod
	{
		GET,
		POST,
	}
}
