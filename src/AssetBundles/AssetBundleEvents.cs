/*
 * Callback types that report a progress value, named download progress, and a named download's
 * success flag.
 */
namespace AssetBundles {
    public delegate void OnAnyAsyncOperationEvent(float value);

    public delegate void OnDownloadingFinishedEvent(string name, bool status);

    public delegate void OnDownloadingProgressEvent(string name, float value);
}
