// Stand-in for BestHTTP: src/PatchManager.cs names only its namespace, which this one type gives.
namespace BestHTTP
{
	public enum HTTPMethods : byte
	{
	}
}
