/*
 * Holds a palette of named, fully opaque colours as shared static fields. Each is written as 0–255
 * byte channels through Color32 and stored as a float Color. The channel values follow the
 * same-named web colour keywords, so entries can be checked or added against that list.
 */
using UnityEngine;

namespace Ixverix.Engine
{
	/// <summary>
	/// The fields are plain static and not readonly, so an assignment anywhere replaces that colour
	/// for every later reader in the process.
	/// </summary>
	public class TnColor
	{
		/// <summary>
		/// Each Color32 converts implicitly to Color by dividing every channel by 255, so white
		/// becomes (1, 1, 1, 1), and the alpha of 255 on every entry becomes alpha 1.
		/// </summary>
		public static Color white          = new Color32( 255 , 255 , 255 , 255 );
		public static Color black          = new Color32( 000 , 000 , 000 , 255 );
		public static Color red            = new Color32( 255 , 000 , 000 , 255 );
		public static Color blue           = new Color32( 000 , 000 , 255 , 255 );
		public static Color green          = new Color32( 000 , 255 , 000 , 255 );
		public static Color yellow         = new Color32( 255 , 255 , 000 , 255 );
		/// <summary>
		/// Worked conversion: pink's green channel of 192 maps to 192/255 ≈ 0.753, and its blue
		/// channel of 203 maps to ≈ 0.796.
		/// </summary>
		public static Color pink           = new Color32( 255 , 192 , 203 , 255 ); 
		public static Color hotpink        = new Color32( 255 , 105 , 180 , 255 );
		public static Color orchid         = new Color32( 218 , 112 , 214 , 255 );
		public static Color violet         = new Color32( 238 , 130 , 238 , 255 );
		public static Color magenta        = new Color32( 255 , 000 , 255 , 255 );
		public static Color purple         = new Color32( 128 , 000 , 128 , 255 );
		/// <summary>
		/// Leading zeros such as 085 are ordinary decimal literals in C#, not octal, so 085 is
		/// eighty-five.
		/// </summary>
		public static Color mediumorchid   = new Color32( 186 , 085 , 211 , 255 );
		public static Color slateblue      = new Color32( 106 , 090 , 205 , 255 );
		public static Color darkslateblue  = new Color32( 072 , 061 , 139 , 255 );
		public static Color lightblue      = new Color32( 173 , 216 , 230 , 255 );
		public static Color mediumblue     = new Color32( 000 , 000 , 205 , 255 );
		public static Color darkblue       = new Color32( 000 , 000 , 139 , 255 );
		public static Color royalblue      = new Color32( 065 , 105 , 225 , 255 );
		public static Color lightskyblue   = new Color32( 135 , 206 , 250 , 255 );
		public static Color skyblue        = new Color32( 135 , 206 , 235 , 255 );
		public static Color deepskyblue    = new Color32( 000 , 191 , 255 , 255 );
		public static Color cyan           = new Color32( 000 , 255 , 255 , 255 );
		public static Color darkturquoise  = new Color32( 000 , 206 , 209 , 255 );
		public static Color darkcyan       = new Color32( 000 , 139 , 139 , 255 );
		public static Color lightseagreen  = new Color32( 032 , 178 , 170 , 255 );
		public static Color turquoise      = new Color32( 064 , 224 , 208 , 255 );
		public static Color springgreen    = new Color32( 000 , 255 , 127 , 255 );
		public static Color mediumspringgreen = new Color32( 000 , 250 , 154 , 255 );
		public static Color seagreen       = new Color32( 046 , 139 , 087 , 255 );
		public static Color lightgreen     = new Color32( 144 , 238 , 144 , 255 );
		public static Color forestgreen    = new Color32( 034 , 139 , 034 , 255 );
		public static Color darkolivegreen = new Color32( 085 , 107 , 047 , 255 );
		public static Color yellowgreen    = new Color32( 154 , 205 , 050 , 255 );
		public static Color beige          = new Color32( 245 , 245 , 220 , 255 );
		public static Color ivory          = new Color32( 255 , 255 , 240 , 255 );
		public static Color olive          = new Color32( 128 , 128 , 000 , 255 );
		public static Color gold           = new Color32( 255 , 215 , 000 , 255 );
		public static Color orange         = new Color32( 255 , 165 , 000 , 255 );
		public static Color darkorange     = new Color32( 255 , 140 , 000 , 255 );
		public static Color chocolate      = new Color32( 210 , 105 , 030 , 255 );
		public static Color orangered      = new Color32( 255 , 069 , 000 , 255 );
		public static Color tomato         = new Color32( 255 , 099 , 071 , 255 );
		public static Color brown          = new Color32( 165 , 042 , 042 , 255 );
		/// <summary>
		/// darkred (139) and maroon (128) differ only in the strength of the red channel.
		/// </summary>
		public static Color darkred        = new Color32( 139 , 000 , 000 , 255 );  
		public static Color maroon         = new Color32( 128 , 000 , 000 , 255 );
		/// <summary>
		/// The grey entries keep their mixed spellings (lightgrey, darkgray, dimgray), so callers
		/// must use the exact field names.
		/// </summary>
		public static Color lightgrey      = new Color32( 211 , 211 , 211 , 255 );
		public static Color silver         = new Color32( 192 , 192 , 192 , 255 );
		public static Color darkgray       = new Color32( 169 , 169 , 169 , 255 );
		public static Color dimgray        = new Color32( 105 , 105 , 105 , 255 );
	}
}
