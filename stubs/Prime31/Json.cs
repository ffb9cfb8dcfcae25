// Stand-in for Prime31's Json utility (shipped with its billing plug-ins): jsonDecode as MiniJSON reads.
namespace Prime31
{
	public static class Json
	{
		public static object jsonDecode(string json)
		{
			return MiniJSON.Json.Deserialize(json);
		}
	}
}
