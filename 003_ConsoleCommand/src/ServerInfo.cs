/// <summary>
/// Plain holder for one server entry's world, name, address, port, status and load figures, all
/// kept as strings.
/// </summary>
public class ServerInfo
{
	public ServerInfo() {}
	
	public string World
	{
		get;
		set;
	}
	
	public string Name
	{
		get;
		set;
	}
	
	public string IP
	{
		get;
		set;
	}
	
	public string Port
	{
		get;
		set;
	}
	
	public string Status
	{
		get;
		set;
	}
	
	public string CapacityType
	{
		get;
		set;
	}
	
	public string Max
	{
		get;
		set;
	}
	
	public string Now
	{
		get;
		set;
	}
}
