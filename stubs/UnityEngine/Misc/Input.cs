// Stand-in for UnityEngine.Input (Unity 5): no mouse or keyboard; the one finger the driver puts down (Player.Press) is
// reported through the mouse calls, as Unity does on a touch screen.
namespace UnityEngine
{
	public static class Input
	{
		internal static Vector3 s_Position;
		internal static bool s_Held;
		// the frames in which the finger went down and came up
		internal static int s_DownFrame = -1, s_UpFrame = -1;

		public static Vector3 mousePosition { get { return s_Position; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount { get { return 0; } }
		public static bool anyKey { get { return false; } }
		public static bool anyKeyDown { get { return false; } }

		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_DownFrame == Time.frameCount; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_UpFrame == Time.frameCount; }
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }
	}

	public enum KeyCode
	{
		None = 0,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}
}
