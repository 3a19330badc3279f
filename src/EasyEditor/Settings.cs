/*
 * Fixed editor drawing defaults: indentation of 1, no folding, comments and messages drawn below,
 * inline sections not unfolded, plus image alignment and message severity enums.
 */
namespace EasyEditor
{
    public enum ImageAlignement
    {
        Left,
        Center,
        Right,
    }

    public enum MessageType
    {
        Info,
        Warning,
        Error,
    }

    public static class Settings
    {
        public enum RenderPosition
        {
            Above,
            Below,
        }

        public const int indentation = 1;
        public const bool foldable = false;
        public const RenderPosition commentRenderPosition = RenderPosition.Below;
        public const RenderPosition messageRenderPosition = RenderPosition.Below;
        public const bool inlineUnfolded = false;
    }
}
