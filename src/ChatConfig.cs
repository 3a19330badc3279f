/*
 * Holds chat display settings: emoji sprites keyed by zero-padded index, bubble colours, layout
 * offsets and a count. init fills all of them; before init runs, GetIcon finds nothing and the
 * other getters return default values.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 聊天设置
/// 表情，背景气泡
/// </summary>
public class ChatConfig
{
    private Dictionary<string, Sprite> iconsList = new Dictionary<string, Sprite>();

    private Color otherBubble;
    private Color myBubble;

    private Color sysBubble;

    private float offsetX;
    private float offsetY;

    private int chatNum;

    public int ChatNum
    {
        get
        {
            return chatNum;
        }
    }

    public void init(Sprite[] icons)
    {
        // All three bubble kinds get the same colour, RGB 139, 79, 32 over 255.
        otherBubble = new Color(139f / 255f, 79f / 255f, 32f / 255f);
        myBubble = new Color(139f / 255f, 79f / 255f, 32f / 255f);
        sysBubble = new Color(139f / 255f, 79f / 255f, 32f / 255f);
        
  
        offsetX = 10f;
        offsetY = 2f;
        chatNum = 20;
        // Null slots are skipped. Index 7 becomes "0007", 42 becomes "0042", 512 becomes "0512"
        // and 1234 stays "1234"; indices of 10000 and up are not stored.
        for (int i = 0; i < icons.Length; i++)
        {
            if (icons[i] != null)
            {
                if (i < 10)
                {
                    iconsList.Add("000" + i, icons[i]);
                }
                else if (i<100)
                {
                    iconsList.Add("00" + i, icons[i]);
                }
                else if (i<1000)
                {
                    iconsList.Add("0" + i, icons[i]);
                }
                else if (i<10000)
                {
                    iconsList.Add("" + i, icons[i]);
                }
            }
        }
        
    }

    public Sprite GetIcon(string key)
    {
        if (iconsList.ContainsKey(key))
        {
            return iconsList[key];
        }
        return null;
    }


    public float GetOffset(string _key)
    {
        // Only "x" selects offsetX; any other key returns offsetY.
        if(_key == "x")
        {
            return offsetX;
        }
        return offsetY;
    }



    public Color GetBubbleColor(ChatMsgType _type)
    {
        // Types not listed below fall back to the own-message colour.
        var color = myBubble;
        switch (_type)
        {
            case ChatMsgType.MyMsg:
                color = myBubble;
                break;
            case ChatMsgType.OtherMsg:
                color = otherBubble;
                break;
            case ChatMsgType.SysMsg:
                color = sysBubble;
                break;
        }
        return color;
    }

}
