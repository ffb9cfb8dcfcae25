// Stand-in for BestHTTP's HTTPMethods: the HTTP request methods.
namespace BestHTTP
{
	public enum HTTPMethods : byte
	{
		Get,
		Head,
		Post,
		Put,
		Delete,
		Patch,
		Merge
	}
}
