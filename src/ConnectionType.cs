/// <summary>
/// The HTTP verb of a server call; WebModel sends it in the X-HTTP-Method-Override header.
/// </summary>
public enum ConnectionType
{
	GET,
	POST,
	PUT,
}
