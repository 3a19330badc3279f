/*
 * Each parameterless method plays one named sound through MasterAudio's static PlaySound.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class FightWinSound : MonoBehaviour
{
    //动画事件调用
    public void SoundStart1()
    {
        MasterAudio.PlaySound("Winstar1");
    }

    public void SoundStart2()
    {
        MasterAudio.PlaySound("Winstar1");
    }

    public void SoundStart3()
    {
        MasterAudio.PlaySound("Winstar2");
    }
}
