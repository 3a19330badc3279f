/*
 * Wraps MasterAudio playback behind a singleton. Name overloads play directly, array overloads
 * play whichever name Util.Random.GetRandom returns, and the two-string overload forwards to the
 * FightSoundManager singleton.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
namespace Battle
{
    public class InGameSoundManager : BaseISingleton<InGameSoundManager>
    {
        public PlaySoundResult PlaySound( string name )
        {
            return MasterAudio.PlaySound( name );
        }

        public void PlaySound( string roleName, string soundName )
        {
            BaseISingleton<FightSoundManager>.I.PlaySound( roleName, soundName );
        }

        public PlaySoundResult PlaySound( string name, bool isChaining )
        {
            // Only isChaining varies; the other arguments are passed as 1, null, 0 and null.
            return MasterAudio.PlaySound( name, 1, null, 0f, null, isChaining );
        }

        public PlaySoundResult PlaySound( string[] names )
        {
            return MasterAudio.PlaySound( Util.Random.GetRandom( names ) );
        }

        public PlaySoundResult PlaySound3DAtVector3( string name, UnityEngine.Vector3 position )
        {
            return MasterAudio.PlaySound3DAtVector3( name, position );
        }

        public PlaySoundResult PlaySound3DAtVector3( string[] names, UnityEngine.Vector3 position )
        {
            return MasterAudio.PlaySound3DAtVector3( Util.Random.GetRandom( names ), position );
        }
    }
}
