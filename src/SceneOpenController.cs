/*
 * Runs the opening scene: it plays the intro animation and sounds while an asset-bundle update
 * downloads, shows progress every frame, and then loads Scene_Pick. The switch needs two events,
 * in either order: the animation end (PlayAnimationEnd) and download completion
 * (OnDownloadCompleted). Each event sets its own flag and calls ChangeScene only when the other
 * flag is already set, and isChangeScene stops ChangeScene from running twice. A check one second
 * after Awake handles an update that has already finished.
 */
using Common;
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;

public class SceneOpenController : MonoBehaviour
{
    public const bool IS_END_LOAD = false;
    [SerializeField] private Animator ani;

    [SerializeField] private UISliderController uiSliderController;
    [SerializeField] private Text uiSliderControllerText;
    [SerializeField] private GameObject uiSliderControllerObj;

    [SerializeField] private Button btnSkip;

    [SerializeField] private AudioClip sceneopenBg1;
    [SerializeField] private AudioClip sceneopenBg2;

    [SerializeField] private AudioClip[] audioClips;

    [SerializeField] private Text txtLoadContent;
    private bool isPlayEnd;
    private bool isDownEnd;

    private bool isChangeScene;

    private bool isNeedUpdate = false;

    private AssetBundles.AssetBundleUpdate assetBundleUpdate;

    private void Awake()
    {
        // Replaces any earlier static OnClickYes handler; OnDestroy clears it again. The download
        // event is subscribed here and unsubscribed in OnDownloadCompleted.
        AssetBundles.UpdateTestingUI.OnClickYes = OnClickYes;
        LogoScript.OnDownloadCompleted += OnDownloadCompleted;

        LoaderUI.Instance.SetLoaderUIShowHide(false);

        PlayAnimationBg1();
        // Needs a GameObject named AssetBundleUpdate with an AssetBundleUpdateC component, because
        // Update reads its sizes every frame.
        assetBundleUpdate = GameObject.Find("AssetBundleUpdate").GetComponent<AssetBundleUpdateC>().assetBundleUpdate;

        bool b = false;
        btnSkip.gameObject.SetActive(b);
        uiSliderControllerObj.SetActive(false);


        Invoke("CheckSliderActive", 1f);
    }

    private void CheckSliderActive()
    {
        bool active1 = (assetBundleUpdate.State != AssetBundles.AssetBundleUpdateState.Finsh);
        uiSliderControllerObj.SetActive(active1);
        // If the update already reports Finsh but completion has not been handled, it is handled
        // here, so the scene change does not depend on the event alone.
        if(assetBundleUpdate.State == AssetBundles.AssetBundleUpdateState.Finsh && !isDownEnd)
        {
            OnDownloadCompleted();
        }
    }    

    private void OnDownloadCompleted()
    {
        uiSliderControllerObj.SetActive(false);
        btnSkip.gameObject.SetActive(true);

        // Unsubscribing makes the event handler run once, and isDownEnd blocks a later direct call
        // from CheckSliderActive.
        LogoScript.OnDownloadCompleted -= OnDownloadCompleted;
        isDownEnd = true;
        if (isPlayEnd && !isChangeScene)
        {
            ChangeScene();
        }
    }

    private void OnClickYes()
    {
        if (AssetBundles.UpdateTestingUI.instance != null)
        {
            AssetBundles.UpdateTestingUI.instance.isShowTip2 = false;
        }
        isNeedUpdate = true;
        PlayAnimation();
    }

    public void PlayAnimationEnd()
    {
        // Marks the intro as done and turns the second tip back on. The scene changes here only if
        // the download has already finished.
        isPlayEnd = true;
        if (AssetBundles.UpdateTestingUI.instance != null)
        {
            AssetBundles.UpdateTestingUI.instance.isShowTip2 = true;
        }
        if (isDownEnd && !isChangeScene)
        {
            ChangeScene();
        }
    }

    private void ChangeScene()
    {
        // Set first so that neither completion path can start a second scene load.
        isChangeScene = true;

        SocketController.initLoadTip();
        UISceneLoadConfig config = new UISceneLoadConfig("Scene_Pick", true, 100.0f);
        UISceneLoader.Create(config, true, true);
        // Deactivating this object also stops its Update, so the progress text stops changing.
        this.gameObject.SetActive(false);
    }

    public void PlayAnimation()
    {
        ani.speed = 1f;
        PlayAnimationBg1();
        ani.PlayInFixedTime("Store_Main");
    }

    public void PlayAnimationBg1()
    {
        SoundManager.I.PlayKeySound2D(sceneopenBg1);
    }

    public void PlayAnimationBg2()
    {
        SoundManager.I.PlayKeySound2D(sceneopenBg2);
    }

    /// <summary>
    /// Maps event codes to clip indices that do not follow code order (802 plays clip 13, 901 plays
    /// clip 10). Code 601 plays two clips and unknown codes play nothing. The array needs at least
    /// 19 clips to cover every case.
    /// </summary>
    public void PlayPointSound(int index)
    {
        switch (index)
        {
            case 101:
                SoundManager.I.PlayKeySound2D(audioClips[0]);
                break;
            case 201:
                SoundManager.I.PlayKeySound2D(audioClips[1]);
                break;
            case 301:
                SoundManager.I.PlayKeySound2D(audioClips[2]);
                break;
            case 401:
                SoundManager.I.PlayKeySound2D(audioClips[3]);
                break;
            case 501:
                SoundManager.I.PlayKeySound2D(audioClips[4]);
                break;
            case 601:
                SoundManager.I.PlayKeySound2D(audioClips[5]);
                SoundManager.I.PlayKeySound2D(audioClips[6]);
                break;
            case 701:
                SoundManager.I.PlayKeySound2D(audioClips[7]);
                break;
            case 801:
                SoundManager.I.PlayKeySound2D(audioClips[8]);
                break;
            case 802:
                SoundManager.I.PlayKeySound2D(audioClips[13]);
                break;
            case 803:
                SoundManager.I.PlayKeySound2D(audioClips[14]);
                break;
            case 804:
                SoundManager.I.PlayKeySound2D(audioClips[15]);
                break;
            case 805:
                SoundManager.I.PlayKeySound2D(audioClips[17]);
                break;
            case 806:
                SoundManager.I.PlayKeySound2D(audioClips[18]);
                break;
            case 901:
                SoundManager.I.PlayKeySound2D(audioClips[10]);
                break;
            case 1001:
                SoundManager.I.PlayKeySound2D(audioClips[9]);
                break;
            case 2001:
                SoundManager.I.PlayKeySound2D(audioClips[11]);
                break;
            case 2002:
                SoundManager.I.PlayKeySound2D(audioClips[16]);
                break;
            case 3001:
                SoundManager.I.PlayKeySound2D(audioClips[12]);
                break;
            default:
                break;
        }
    }

    public void OnClickSkip()
    {
        btnSkip.gameObject.SetActive(false);
        // Plays layer 0 of Store_Main at normalized time 1, which jumps to the end of the state.
        ani.Play("Store_Main",0, 1f);
    }

    private void ViewLoadTxt()
    {
        // The first text shows while the streaming counts differ. After that, a zero network total
        // gives empty text; otherwise sizes show in megabytes, so 5242880 bytes reads 5.00M.
        if (assetBundleUpdate.streamingCurrentDownloadSize != assetBundleUpdate.streamingTotalDownloadSize)
        {
            txtLoadContent.text = LanguageCoverData.GetCover(131);
        }
        else
        {
            if (assetBundleUpdate.totalNetDownloadSize == 0)
            {
                txtLoadContent.text = string.Empty;
            }
            else
            {
                txtLoadContent.text = LanguageCoverData.GetCover(132) + '\n' +
                    (assetBundleUpdate.currentNetDownloadSize / 1024f / 1024f).ToString("0.00") + "M/" +
                    (assetBundleUpdate.totalNetDownloadSize / 1024f / 1024f).ToString("0.00") + "M";

            }
        }
    }

    private void Update()
    {
        ViewLoadTxt();
        // Progress is the bytes done (network plus streaming) divided by the streaming total plus
        // the network total, clamped to 0..1. While the network total is still 0, firstNetSize is
        // used in its place. For example, streaming 100 of 100 and network 50 of 150 give 150 /
        // 250 = 0.6, shown as 60.0%.
        float value = Mathf.Clamp((float)(assetBundleUpdate.currentNetDownloadSize + assetBundleUpdate.streamingCurrentDownloadSize) / (assetBundleUpdate.streamingTotalDownloadSize + (assetBundleUpdate.totalNetDownloadSize == 0 ? AssetBundles.AssetBundleUpdate.firstNetSize : assetBundleUpdate.totalNetDownloadSize)), 0f, 1f);
        uiSliderController.fillAmount = value;
        uiSliderControllerText.text = (value * 100f).ToString("f1") + "%";
    }

    private void OnDestroy()
    {
        // Clears the static callback so the update UI no longer calls into this destroyed object.
        AssetBundles.UpdateTestingUI.OnClickYes = null;
    }
}
