using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using AssetBundles;

/// <summary>
/// Loads one scene, or a scene with a second one added to it, behind the loading screen of
/// LoadManager, then opens a view when one is named. Each scene fills its progress share of the
/// bar; scenes from bundles come from the town/scene bundle.
/// </summary>
public static class UISceneLoader
{
    public static void Create(UISceneLoadConfig config, bool showLoader, bool clearUICache)
    {
        Load(new UISceneLoadConfig[] { config }, showLoader, string.Empty, clearUICache);
    }

    public static void Create(UISceneLoadConfig first, UISceneLoadConfig second, bool showLoader, string viewName, bool clearUICache = true)
    {
        Load(new UISceneLoadConfig[] { first, second }, showLoader, viewName, clearUICache);
    }

    static void Load(UISceneLoadConfig[] configs, bool showLoader, string viewName, bool clearUICache)
    {
        LoadManager manager = LoadManager.Instance;
        if (manager.LoadSceneUI == null)
        {
            manager.Init();
        }
        manager.StartCoroutine(IELoad(manager.LoadSceneUI, configs, showLoader, viewName, clearUICache));
    }

    static IEnumerator IELoad(LoadingProgressUI ui, UISceneLoadConfig[] configs, bool showLoader, string viewName, bool clearUICache)
    {
        if (clearUICache)
        {
            UICache.ClearCache();
        }
        if (showLoader)
        {
            ui.Begin();
            ui.StartProgress();
        }
        for (int i = 0; i < configs.Length; i++)
        {
            LoadingProgressInfo info = showLoader ? ui.AddHandle(LoadingProgressInfo.ProgressType.Scene) : new LoadingProgressInfo(LoadingProgressInfo.ProgressType.Scene);
            info.maxProgress = configs[i].progress;
            string error;
            if (configs[i].bundle && AssetBundleManager.GetLoadedAssetBundle(UIViewName.BUNDLE_SCENE_DIR, out error) == null)
            {
                bool loaded = false;
                LoadManager.LoadAssetBundle(new string[] { UIViewName.BUNDLE_SCENE_DIR }, UIViewName.BUNDLE_SCENE_DIR, (update, request) => { loaded = true; });
                while (!loaded)
                {
                    yield return null;
                }
            }
            AsyncOperation levelAsync = SceneManager.LoadSceneAsync(configs[i].scene, i == 0 ? LoadSceneMode.Single : LoadSceneMode.Additive);
            info.levelAsync = levelAsync;
            yield return levelAsync;
        }
        if (!string.IsNullOrEmpty(viewName))
        {
            MainController.OpenUI(viewName);
        }
        if (showLoader)
        {
            // The rest of the bar fills once the scenes are in.
            ui.AddHandle(LoadingProgressInfo.ProgressType.Customized).customProgress = 100f;
        }
    }
}
