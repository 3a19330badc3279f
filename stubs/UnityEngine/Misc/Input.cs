// Stand-in for UnityEngine.Input (Unity 5): no keyboard or touch; the mouse's left button and position are what the driver
// sets (Player.Mouse), read as Unity does: held, pressed this frame, released this frame.
namespace UnityEngine
{
	public static class Input
	{
		// what the driver has set; what the current frame sees; what the frame before saw
		internal static Vector3 s_SetPosition;
		internal static bool s_SetHeld, s_Held, s_WasHeld;
		static Vector3 s_Position;

		// a frame begins: the mouse as the driver left it
		internal static void Step()
		{
			s_WasHeld = s_Held;
			s_Held = s_SetHeld;
			s_Position = s_SetPosition;
		}

		internal static void Reset()
		{
			s_SetHeld = s_Held = s_WasHeld = false;
			s_SetPosition = s_Position = Vector3.zero;
		}

		public static Vector3 mousePosition { get { return s_Position; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount { get { return 0; } }
		public static bool anyKey { get { return false; } }
		public static bool anyKeyDown { get { return false; } }

		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Held && !s_WasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !s_Held && s_WasHeld; }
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
