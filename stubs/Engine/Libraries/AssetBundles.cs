// Stand-in for the AssetBundleManager library: nothing is downloaded; a level "from a bundle" is the host's registered
// scene, loaded through the engine, with the progress and finished events.
using System;
using System.Collections;
using UnityEngine;

namespace AssetBundles
{
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current { get { return null; } }
        public bool MoveNext() { return !IsDone(); }
        public void Reset() { }
        public abstract bool IsDone();
    }

    sealed class LevelLoadOperation : AssetBundleLoadOperation
    {
        readonly string bundle;
        readonly AsyncOperation operation;
        public LevelLoadOperation(string bundle, string level) { this.bundle = bundle; operation = Application.LoadLevelAsync(level); }
        public override bool IsDone()
        {
            AssetBundleManager.Progress(bundle, operation.progress);
            return operation.isDone;
        }
    }

    public static class AssetBundleManager
    {
        public static event Action<string, bool> onDownloadingFinish;
        public static event Action<string, float> onDownloadingProgress;
        public static event Action<float> onAnyAsyncOperation;

        public static void SetSourceAssetBundleURL(string url) { Debug.Log("asset bundles: source " + url + " (nothing is downloaded)"); }

        /// <summary>No manifest to load: nothing to wait for.</summary>
        public static AssetBundleLoadOperation Initialize() { return null; }

        /// <summary>
        /// The isAdditive argument is ignored here, and the level always goes through
        /// Application.LoadLevelAsync, whereas the library's own level operation loads the scene
        /// additively when isAdditive is true.
        /// </summary>
        public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive)
        {
            onDownloadingFinish?.Invoke(assetBundleName, true);
            return new LevelLoadOperation(assetBundleName, levelName);
        }

        internal static void Progress(string bundle, float value)
        {
            onDownloadingProgress?.Invoke(bundle, value);
            onAnyAsyncOperation?.Invoke(value);
        }

        internal static void Clear() { onDownloadingFinish = null; onDownloadingProgress = null; onAnyAsyncOperation = null; }
    }
}
