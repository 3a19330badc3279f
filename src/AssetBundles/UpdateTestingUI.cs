/*
 * Drives the download screen for AssetBundleUpdate. Create makes a bare object under the canvas
 * tagged CanvasFront. AskDownload shows the size and waits until a button is pressed. It stores
 * the answer in owner.downloadNetworkYes, then destroys the screen. WaitDownload and
 * DownloadStreamingAsset repaint the progress every frame until the updater reaches Finsh or is
 * gone. The static instance points at the screen that woke most recently, and only that screen
 * clears it when it is destroyed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace AssetBundles
{
	/// <summary>
	/// The download screen: the size to download with a yes and a no button, then the progress.
	/// </summary>
	public class UpdateTestingUI : MonoBehaviour, ITestingUI
	{
		public static UpdateTestingUI instance = null;

		/// <summary>
		/// Called when the player agrees to download.
		/// </summary>
		public static Action OnClickYes;

		public Text txtTip;
		public Text txtProgress;
		public Button btnYes;
		public Button btnNo;
		public GameObject tip2;

		public bool isShowTip2 = false;
		/// <summary>
		/// When above 0, the progress is currentDownloadSize of totalDownloadSize instead of the
		/// updater's own figures.
		/// </summary>
		public int totalDownloadSize = 0;
		public int currentDownloadSize = 0;

		void Awake()
		{
			instance = this;
			// The buttons stay hidden until WaitClick needs an answer.
			btnYes.gameObject.SetActive(false);
			btnNo.gameObject.SetActive(false);
		}

		void Update()
		{
			// Polled every frame, so isShowTip2 can be set from elsewhere without a callback.
			tip2.SetActive(isShowTip2);
		}

		void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}

		static UpdateTestingUI Create()
		{
			// Built from code with a RectTransform so it can sit in a UI canvas. Without the
			// tagged canvas it stays at the scene root.
			UpdateTestingUI ui = new GameObject("UpdateTestingUI", typeof(RectTransform)).AddComponent<UpdateTestingUI>();
			GameObject canvas = GameObject.FindWithTag("CanvasFront");
			if (canvas != null)
			{
				ui.transform.SetParent(canvas.transform, false);
			}
			return ui;
		}

		public static ITestingUI CreateTestingStreamingAssetUI()
		{
			return Create();
		}

		public static ITestingUI CreateTestingNetAssetUI()
		{
			return Create();
		}

		/// <summary>
		/// What a load does when bundles have to come over the network: download straight away, or
		/// ask the player first.
		/// </summary>
		public static Func<AssetBundleUpdate, IEnumerator> CreateYesDownloadRequestUI(bool downloadYes)
		{
			// True skips the question and hands back the updater's own download routine.
			if (downloadYes)
			{
				return AssetBundleUpdate.IEDownloadFromNetYes;
			}
			return AskDownload;
		}

		static IEnumerator AskDownload(AssetBundleUpdate owner)
		{
			UpdateTestingUI ui = Create();
			yield return ui.StartCoroutine(ui.WaitClick(owner));
			Destroy(ui.gameObject);
		}

		public IEnumerator WaitClick(AssetBundleUpdate owner)
		{
			// Set by either button's listener; the loop below yields one frame at a time until it
			// flips.
			bool answered = false;
			txtTip.text = SizeText(owner.totalNetDownloadSize);
			btnYes.gameObject.SetActive(true);
			btnNo.gameObject.SetActive(true);
			btnYes.onClick.AddListener(() =>
			{
				owner.downloadNetworkYes = true;
				answered = true;
				// OnClickYes fires only on yes, after the answer has been stored on the owner.
				if (OnClickYes != null)
				{
					OnClickYes();
				}
			});
			btnNo.onClick.AddListener(() =>
			{
				owner.downloadNetworkYes = false;
				answered = true;
			});
			while (!answered)
			{
				yield return null;
			}
			// Listeners are removed so a later WaitClick on this screen doesn't also run the old
			// closures.
			btnYes.onClick.RemoveAllListeners();
			btnNo.onClick.RemoveAllListeners();
			btnYes.gameObject.SetActive(false);
			btnNo.gameObject.SetActive(false);
		}

		public IEnumerator WaitDownload(AssetBundleUpdate owner)
		{
			// The loop also ends if the updater is destroyed, not only when it reaches Finsh.
			while (owner != null && owner.State != AssetBundleUpdateState.Finsh)
			{
				ShowProgress(owner.netProgress, owner.currentNetDownloadSize, owner.totalNetDownloadSize);
				yield return null;
			}
		}

		public IEnumerator DownloadStreamingAsset(AssetBundleUpdate owner)
		{
			while (owner != null && owner.State != AssetBundleUpdateState.Finsh)
			{
				ShowProgress(owner.streamingProgress, owner.streamingCurrentDownloadSize, owner.streamingTotalDownloadSize);
				yield return null;
			}
		}

		void ShowProgress(float progress, int current, int total)
		{
			// For example, totalDownloadSize 2097152 with currentDownloadSize 524288 gives
			// progress 0.25, shown as "25%  0.50MB/2.00MB".
			if (totalDownloadSize > 0)
			{
				current = currentDownloadSize;
				total = totalDownloadSize;
				progress = (float)current / total;
			}
			// Progress is clamped to 0–1 and floored, so 0.999 shows 99% and anything above 1
			// shows 100%.
			txtProgress.text = string.Format("{0}%  {1}/{2}", Mathf.FloorToInt(Mathf.Clamp01(progress) * 100f), SizeText(current), SizeText(total));
		}

		static string SizeText(int size)
		{
			// Divides by 1048576 bytes per MB with two decimals, so 1572864 becomes "1.50MB".
			return string.Format("{0:F2}MB", size / 1048576f);
		}
	}
}
