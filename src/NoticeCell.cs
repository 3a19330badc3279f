/*
 * Formats one notice text. Show sets the font size, alignment and pivot for a title or for body
 * text, turns square-bracket markup into rich-text tags, rescales "px" sizes and removes underline
 * tags. The other helpers build underline text, place sprite images and count keywords.
 */
using System;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Msg = GNet.Msg;

public class NoticeCell : MonoBehaviour {
	
	[SerializeField]private Text m_Text;
	[SerializeField]private Image m_Image;
	[SerializeField]private Text m_TextOutLine;
	
	// Use this for initialization
	void Start () {
		
	}
	public void Show(string val, bool title = false)
	{
        // Body text uses size 25 and titles size 35; titles are centred on a middle pivot, while
        // body text is left-aligned on a left pivot.
        m_Text.fontSize = 25;
        RectTransform clcRect = this.gameObject.GetComponent<RectTransform>();
        if (title)
        {
            m_Text.alignment = TextAnchor.MiddleCenter;
            m_Text.fontSize = 35;
            clcRect.pivot = new Vector2(0.5f, 0.5f);
        }
        else
        {
            m_Text.alignment = TextAnchor.MiddleLeft;
            
            clcRect.pivot = new Vector2(0, 0.5f);
        }

        m_Text.fontStyle = FontStyle.Normal;
		// For example, "[b]" becomes "<b>", so bracket markup renders as Unity rich text.
		val = val.Replace("[","<");
		val = val.Replace("]",">");
		val = GetNumFromString(val);
		val = val.Replace("<u>", string.Empty);
		val = val.Replace("</u>", string.Empty);
		m_Text.text = val; 
	}

	/// <summary>
	/// set texture under the text
	/// </summary>
	/// <param name="_sp">_sp.</param>
	/// <param name="left">Left.</param>
	private float CreateImage (Sprite _sp, float left = 0)
	{
		Image image = GameObject.Instantiate(m_Image);
		Transform image_transform = image.transform;
		image_transform.SetParent(this.transform);
		image_transform.localScale = Vector3.one;
		image.sprite = _sp;
		image.gameObject.SetActive(true);
		RectTransform p=image.GetComponent<RectTransform>();
		// Sets the image's centre half its width to the right of left, so its left edge sits at
		// left; vertically the centre is half its height below y = 8.
		image_transform.localPosition = new Vector3(left+p.rect.width/2, - p.rect.height / 2+8, 0);
		return p.rect.height;
	}
	
	/// <summary>
	/// create screenText's line
	/// </summary>
	/// <param name="width">Width.</param>
	private void CreatLine (Text text, float width = 0, float leftSize = 0)
	{
		if (text == null) {
			return;
		}
		Text line = GameObject.Instantiate(text);
		line.name = "Underline";
		line.transform.SetParent(text.transform);
		RectTransform rect = line.rectTransform;
		rect.anchoredPosition3D = Vector3.zero;
		rect.anchorMax = Vector2.one;
		rect.anchorMin = Vector2.zero;
		rect.offsetMax = Vector2.zero;
		// The clone stretches over its parent text, inset on the left by leftSize.
		rect.offsetMin = new Vector2(leftSize, 0);
		rect.localScale = Vector3.one;
		line.text = "_";
		float iWidth = line.preferredWidth;
		// A width of 100 with an underscore 12 wide gives round(8.33) = 8 underscores.
		int _count = Mathf.RoundToInt(width / iWidth);
		for (int i = 1; i < _count; i++)
		{
			line.text += "_";
		}
	}
	
	private string GetNumFromString(string data)
	{
		int position = 0;
		int size = 0;
		string local = "px";
		int count = 0;
		while ((position = data.IndexOf(local,position)) != -1)
		{
			count ++;
			// Reads the one or two digits before "px". For "size=24px" it takes "24"; 24 / 0.525 =
			// 45.7, truncated to 45, so the text becomes "size=45px" and the "px" is kept.
			int start = (data[position - 2] >= '0' && data[position - 2] < ':') ? position - 2 : position - 1;
			int leg = GetSize(data, position - 2);
			string txt = data.Substring(start, leg);
			size = (int)(int.Parse(txt) / 0.525f);
			data = data.Remove(start, position - start);
			data = data.Insert(start, size.ToString());
			// Moves the search past this "px" so the same match is not found again.
			position = local.Length + position;
		}
		return data;
	}
	private int GetSize(string data, int index = 0)
	{
		int count = 0;
		// Counts the first run of digits at or after index and stops at the first non-digit after
		// it.
		for (int i = index;i < data.Length; i++)
		{
			if (i > 0 && data[i] >= '0' && data[i] < ':') {
				count ++;
			}else if (count > 0) {
				break;
			}
		}
		return count;
	}
	private int StyleRoundByKeyWord(string data, string keyWord)
	{
		int position = 0;
		int count = 0;
		// Counts non-overlapping occurrences, because each search resumes after the previous
		// match.
		while ((position = data.IndexOf(keyWord,position)) != -1)
		{
			count ++;
			position = keyWord.Length + position;
		}
		return count;
	}
	// Update is called once per frame
	void Update () {
		
	}
	//end class
}
