/*
 * Holds one lazily created shared instance; GetInstance is synchronized, so concurrent first calls
 * create only one.
 */
using System.Runtime.CompilerServices;

public class Client_Login
{
	public Client_Login ()
	{
	}
	private static Client_Login instance = null;
	 
	[MethodImpl(MethodImplOptions.Synchronized)]
	public static Client_Login GetInstance ()
	{
		if (instance == null) {
			instance = new Client_Login ();
		}
		return instance;
	}
	void Start ()
	{
	}
	void Update ()
	{
	}
}
