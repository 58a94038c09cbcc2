namespace AltaNex.NET
{
    /// <summary>
    /// Why MainForm.SaveDocument is called; it decides the target folder and the follow-up steps.
    /// </summary>
    public enum SaveMethode
    {
        Unknown,
        SaveDocument,
        SaveDocumentAs,
        SaveDocumentOnClose,
        UserSaveButton,
        UserSaveAsButton,
        SaveLibrary,
        SaveLibraryPage,
        ExportCurrentDocument,
        SendToT3,
        SendToToGo,
        SaveDocumentToProjects,
        SaveDocumentToDevices
    }
}
