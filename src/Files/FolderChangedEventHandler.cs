/*
 * Declares the handler signature that takes a sender object and a FolderChangedEventArgs.
 */
namespace QuavaVex.Files {
    public delegate void FolderChangedEventHandler(object sender, FolderChangedEventArgs e);
}
