/// <summary>
/// Something that is updated once per frame by whoever holds it (UIMgr for its forms).
/// </summary>
public interface IUpdateable
{
	void Update();
}
