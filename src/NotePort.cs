using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scrolling marquee (Note): its scheduled notices from base_note, the notices kept on this
/// device, and showing or hiding it.
/// </summary>
public class NotePort
{
	public bool isEnteredFirstLogin = false;

	private List<Base_note> listBaseNote;

	public List<Base_note> GetListBaseNote
	{
		get
		{
			if (listBaseNote == null)
			{
				listBaseNote = Singleton.Instance.DBH.SelectDB<Base_note>("base_note", string.Empty, string.Empty);
			}
			return listBaseNote;
		}
	}

	/// <summary>
	/// The notices seen lately: the ones in memory, else the ones Note saved on this device
	/// ('ε' separated). Also makes Note's wait lists ready.
	/// </summary>
	public List<string> GetData()
	{
		if (Note.listWait == null)
		{
			Note.listWait = new List<string>();
		}
		if (Note.listTmp == null)
		{
			Note.listTmp = new List<string>();
		}
		if (Note.listData != null)
		{
			return Note.listData;
		}
		List<string> list = new List<string>();
		string saved = PlayerPrefs.GetString(DataPort.func.GetPrefsKey(GamePrefs.Notes), string.Empty);
		if (saved != string.Empty)
		{
			list.AddRange(saved.Split('ε'));
		}
		return list;
	}

	/// <summary>
	/// Loads the marquee once, into the main canvas.
	/// </summary>
	public void OpenNote()
	{
		if (Note.NoteInstance == null)
		{
			AppLoad.LoadAsset("town/ui", "Note", () =>
			{
				if (Note.NoteInstance != null)
				{
					return;
				}
				GameObject obj = LoadManager.GetBundleAsset<GameObject>("town/ui", "Note");
				obj = Object.Instantiate(obj);
				obj.transform.SetParent(UIController.instance.canvasMain.transform, false);
			});
		}
	}

	public void View(bool view)
	{
		if (Note.NoteInstance != null)
		{
			Note.NoteInstance.View(view);
		}
	}

	public void ViewContainer(bool view)
	{
		if (Note.NoteInstance != null)
		{
			Note.NoteInstance.ViewContainer(view);
		}
	}
}
