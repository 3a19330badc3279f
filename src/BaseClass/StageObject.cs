/*
 * Base MonoBehaviour for objects on the stage. Awake caches the object itself, its GameObject and
 * its Transform. Start marks it started and copies the Unity tag into the cached m_tag string.
 * SetTag keeps the Unity tag and the cached string in step. The two Rigidbody lookups run on first
 * access and are reused afterwards.
 */
using UnityEngine;
using System;

namespace BaseClass
{
	public class StageObject : MonoBehaviour
	{
		/// <summary>
		/// Bit flags, so values combine; for example PLAYER | AI is 1 + 8 = 9.
		/// </summary>
		[Flags]
		public enum StageObjectType
		{
			None = 0,
			PLAYER = 1 << 0,
			ENEMY = 1 << 1,
			NETWORK = 1 << 2,
			AI = 1 << 3,
			OBJECT = 1 << 4,
		}

		public StageObject m_stageObject { get; protected set; }

		public GameObject m_gameObject { get; protected set; }
		public Rigidbody2D m_rigidbody2d
		{
			get
			{
				if (_rigidbody2d == null)
				{
					_rigidbody2d = GetComponent<Rigidbody2D>();
				}
				return _rigidbody2d;
			}
		}

		public Rigidbody m_rigidbody
		{
			get
			{
				if (__rigidbody == null)
				{
					__rigidbody = GetComponent<Rigidbody>();
				}
				return __rigidbody;
			}
		}

		public Transform m_transform { get; protected set; }

		public bool IsStart { get; set; }

		[HideInInspector]
		public float pullInGravityScale = 1f;

		/// <summary>
		/// Stays empty until Start or SetTag runs, so tag-based lookups made earlier see no tag.
		/// </summary>
		private string _m_tag = string.Empty;
		public string m_tag
		{
			set { _m_tag = value; }
			get { return _m_tag; }
		}

		protected Rigidbody2D _rigidbody2d;
		protected Rigidbody __rigidbody;

		protected virtual void Awake()
		{
			m_stageObject = this;
			m_gameObject = gameObject;
			m_transform = transform;
		}

		protected virtual void Start()
		{
			IsStart = true;
			m_tag = tag;
		}

		public void SetTag(string tag)
		{
			this.tag = tag;
			m_tag = tag;
		}
	}
}
