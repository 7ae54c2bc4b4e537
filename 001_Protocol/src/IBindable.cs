/// <summary>
/// A component that a DataBindContext registers under its key and binds when its bind key
/// changes (BindLinkComp is one).
/// </summary>
public interface IBindable
{
    string key { get; }
    string bindKey { get; }
    bool isRegistration { get; }
    string bindGroupKey { get; set; }

    void Init();
    void Registration(DataContext _dataContext);
    void Bind(DataContext _dataContext);
}
