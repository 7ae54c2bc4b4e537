namespace UnityForms
{
    /// <summary>
    /// Makes the window that stands for a form id (FormsManager.CreateForm); null when the id has
    /// no window.
    /// </summary>
    public interface ICreateFormFactory
    {
        EzForm CreateForm(G_ID windowID);
    }
}
