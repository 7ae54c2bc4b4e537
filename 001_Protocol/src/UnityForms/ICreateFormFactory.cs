namespace UnityForms
{
    /// <summary>
    /// Makes the window that stands for a form id (FormsManager.CreateForm); null when the id has
    /// no window. FormType names the window class of an id (an EzForm, or a UIMgr Form that
    /// FormsManager shows through UIMgr); null when the id has none.
    /// </summary>
    public interface ICreateFormFactory
    {
        EzForm CreateForm(G_ID windowID);
        System.Type FormType(G_ID windowID);
    }
}
