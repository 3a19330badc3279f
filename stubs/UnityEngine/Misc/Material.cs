// Stand-in for UnityEngine.Material / Shader / ShaderVariantCollection (Unity 5): named properties kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		// A shader is known by its name: the same name gives the same shader.
		public static Shader Find(string name)
		{
			if (name == null)
				return null;
			Shader s;
			// Any name, even one never defined, makes a new shader here, where Unity's Shader.Find
			// returns null for a shader it cannot find.
			if (!s_Shaders.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				s_Shaders[name] = s;
			}
			return s;
		}
	}

	public sealed class ShaderVariantCollection : Object
	{
		public bool isWarmedUp { get; private set; }

		// No GPU: the shaders are ready as soon as asked.
		public void WarmUp()
		{
			isWarmedUp = true;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		Material() { }

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			foreach (var kv in source.m_Properties)
				m_Properties[kv.Key] = kv.Value;
			name = source.name;
		}

		public Shader shader { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Color GetColor(string propertyName)
		{
			object v;
			return m_Properties.TryGetValue(propertyName, out v) && v is Color ? (Color)v : Color.white;
		}

		public void SetFloat(string propertyName, float value)
		{
			m_Properties[propertyName] = value;
		}

		public void SetColor(string propertyName, Color color)
		{
			m_Properties[propertyName] = color;
		}

		public Texture GetTexture(string propertyName)
		{
			object v;
			return m_Properties.TryGetValue(propertyName, out v) ? v as Texture : null;
		}

		public void SetTexture(string propertyName, Texture value)
		{
			m_Properties[propertyName] = value;
		}
	}
}
