// Stand-in for the Live2D Cubism 2 SDK (live2d) and its sample LAppModel: the model type and the touch events; no Live2D model is loaded here.
using System;

namespace live2d
{
	public abstract class ALive2DModel
	{
	}
}

public class LAppModel
{
	/// <summary>Raised with the name of the hit area a finger moves over.</summary>
	public static event Action<string> touchMoveEventCB;
	/// <summary>Raised when the finger is lifted.</summary>
	public static event Action touchEndEventCB;
}
