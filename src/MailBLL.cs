using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The player's mailbox: base_mail the mail texts the server sends by mid, user_mail the player's
/// mails (status 0 new, 1 read, 2 prize taken, 3 deleted).
/// </summary>
public class MailBLL
{
	public Dictionary<int, Base_mail> base_mail = new Dictionary<int, Base_mail>();
	public List<User_mail> user_mail = new List<User_mail>();

	/// <summary>
	/// True while some mail still waits to be opened or taken.
	/// </summary>
	public bool hasAvailable;

	/// <summary>
	/// Mail texts (one or an array), merged by id.
	/// </summary>
	public void LoadBase(JsonData jsonData)
	{
		if (jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++)
			{
				Base_mail bm = new Base_mail(jsonData[i]);
				base_mail[bm.Id] = bm;
			}
		}
		else if (jsonData.IsObject)
		{
			Base_mail bm = new Base_mail(jsonData);
			base_mail[bm.Id] = bm;
		}
	}

	/// <summary>
	/// The player's mails (one or an array), merged by id.
	/// </summary>
	public void Load(JsonData jsonData)
	{
		if (jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++)
			{
				AddUserMail(jsonData[i]);
			}
		}
		else if (jsonData.IsObject)
		{
			AddUserMail(jsonData);
		}
		Available();
	}

	private void AddUserMail(JsonData jsonData)
	{
		User_mail um = new User_mail(jsonData);
		int index = user_mail.FindIndex(m => m.id == um.id);
		if (index == -1)
		{
			user_mail.Add(um);
		}
		else
		{
			user_mail[index] = um;
		}
	}

	public void GetMails(Action cb)
	{
		SocketController.api("Mail.myMails", new JsonData(), delegate (JsonData d)
		{
			IDictionary ti = d;
			if (ti.Contains("mail"))
				LoadBase(d["mail"]);
			if (ti.Contains("user_mail"))
			{
				user_mail.Clear();
				Load(d["user_mail"]);
			}
			if (cb != null) cb();
		}, true);
	}

	/// <summary>
	/// New mails first, then read ones, then taken, deleted last; newest first within each.
	/// </summary>
	public void sortUserMailList()
	{
		user_mail.Sort(delegate (User_mail x, User_mail y)
		{
			if (x.status != y.status)
				return x.status.CompareTo(y.status);
			return y.id.CompareTo(x.id);
		});
	}

	public void UpdataStatus(string[] ids, int status)
	{
		for (int i = 0; i < user_mail.Count; i++)
		{
			if (Array.IndexOf(ids, user_mail[i].id.ToString()) != -1)
			{
				user_mail[i].status = status;
			}
		}
		Available();
	}

	public void GetMailPrize(int id, Action<JsonData> cb)
	{
		JsonData jd = new JsonData();
		jd["id"] = id;
		SocketController.api("Mail.getPrize", jd, cb, true);
	}

	public void DelMail(int id, Action<JsonData> cb)
	{
		JsonData jd = new JsonData();
		jd["id"] = id;
		SocketController.api("Mail.delete", jd, cb, true);
	}

	/// <summary>
	/// Takes the prizes of every new mail at once.
	/// </summary>
	public void OneKeyGetMail(Action<JsonData> cb)
	{
		List<string> ids = new List<string>();
		for (int i = 0; i < user_mail.Count; i++)
		{
			if (user_mail[i].status == 0)
				ids.Add(user_mail[i].id.ToString());
		}
		JsonData jd = new JsonData();
		jd["ids"] = string.Join(",", ids.ToArray());
		SocketController.api("Mail.oneKeyGet", jd, cb, true);
	}

	/// <summary>
	/// Works out hasAvailable again and refreshes the menu's red dot when it changed.
	/// </summary>
	public void Available()
	{
		bool available = user_mail.Exists(m => m.status == 0 || m.status == 1 && !string.IsNullOrEmpty(m.prizes));
		if (available != hasAvailable)
		{
			hasAvailable = available;
			DataPort.redMessage.UpdateMessageByName("menu");
		}
	}
}
