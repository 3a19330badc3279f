using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AssetBundles;

/// <summary>
/// The loading screen: a bar made of parts (AddHandle), each adding its points, shown from Begin
/// until the bar is full or the load ends. Create loads one scene, or a scene with a second one
/// added to it, behind this screen.
/// </summary>
public class UISceneLoader : MonoBehaviour
{
    public UISliderController progressBar;
    public Text txtProgress;

    private List<LoadingProgressInfo> handles = new List<LoadingProgressInfo>();
    private bool isProgress = false;

    public float Progress
    {
        get
        {
            float progress = 0f;
            for (int i = 0; i < handles.Count; i++)
            {
                progress += handles[i].Progress;
            }
            return Mathf.Clamp(progress, 0f, 100f);
        }
    }

    public void Begin()
    {
        handles.Clear();
        isProgress = false;
        gameObject.SetActive(true);
        ShowProgress(0f);
    }

    public bool StartProgress()
    {
        isProgress = true;
        return gameObject.activeSelf;
    }

    public LoadingProgressInfo AddHandle(LoadingProgressInfo.ProgressType type)
    {
        LoadingProgressInfo info = new LoadingProgressInfo(type);
        handles.Add(info);
        return info;
    }

    /// <summary>
    /// Ends the loading screen at once, as on logging out.
    /// </summary>
    public void LoaderEndLoginOut()
    {
        End();
    }

    void End()
    {
        isProgress = false;
        handles.Clear();
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (!isProgress)
        {
            return;
        }
        float progress = Progress;
        ShowProgress(progress);
        if (progress >= 100f)
        {
            End();
        }
    }

    void ShowProgress(float progress)
    {
        progressBar.fillAmount = progress / 100f;
        txtProgress.text = Mathf.FloorToInt(progress) + "%";
    }

    public static void Create(UISceneLoadConfig config, bool showLoader, bool clearUICache)
    {
        Load(new UISceneLoadConfig[] { config }, showLoader, string.Empty, clearUICache);
    }

    /// <summary>
    /// Loads first, adds second to it, then opens viewName when given.
    /// </summary>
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
        manager.StartCoroutine(manager.LoadSceneUI.IELoad(configs, showLoader, viewName, clearUICache));
    }

    IEnumerator IELoad(UISceneLoadConfig[] configs, bool showLoader, string viewName, bool clearUICache)
    {
        if (clearUICache)
        {
            UICache.ClearCache();
        }
        if (showLoader)
        {
            Begin();
            StartProgress();
        }
        for (int i = 0; i < configs.Length; i++)
        {
            LoadingProgressInfo info = AddHandle(LoadingProgressInfo.ProgressType.Scene);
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
        if (!showLoader)
        {
            handles.Clear();
        }
        else
        {
            // The rest of the bar fills once the scenes are in.
            AddHandle(LoadingProgressInfo.ProgressType.Customized).customProgress = 100f;
        }
    }
}
