/*
 * Handler signature taking a sender and ProgressEventArgs, the same pair that
 * IOrmConvertable.FromDataRow receives.
 */
namespace QuavaVex.Helpers {
    public delegate void ProgressChanged(object sender, ProgressEventArgs e);
}
