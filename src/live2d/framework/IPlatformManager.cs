using UnityEngine;

namespace live2d.framework
{
    /// <summary>
    /// No access modifier, so EYE_STATE is internal; STATE_FIRST is 0 and is the default.
    /// </summary>
    enum EYE_STATE
    {
        STATE_FIRST,
        STATE_INTERVAL,
        STATE_CLOSING,
        STATE_CLOSED,
        STATE_OPENING
    }

    /// <summary>
    /// Every loader takes both path and _name, so implementations must accept both arguments.
    /// </summary>
    public interface IPlatformManager
    {
        /// <summary>
        /// byte[]を読み込みます。
        /// </summary>	
        /// <returns>The bytes.</returns>
        /// <param name="path">Path.</param>
        byte[] loadBytes(string path, string _name);

        /// <summary>
        /// 文字列を読み込みます。
        /// </summary>	
        /// <returns>The string.</returns>
        /// <param name="path">Path.</param>
        string loadString(string path, string _name);

        /// <summary>
        /// Loads the Live2D model.
        /// </summary>
        /// <returns>The Live2D model.</returns>
        /// <param name="path">Path.</param>
        ALive2DModel loadLive2DModel(string path, string _name);

        /// <summary>
        /// Loads the texture.
        /// </summary>
        /// <param name="model">Model.</param>
        /// <param name="no">Number.</param>
        /// <param name="path">Path.</param>
        void loadTexture(ALive2DModel model, int no, string path, string _name);

        /// <summary>
        /// コンソールにログを表示します。
        /// </summary>
        void log(string txt);
    }

}
