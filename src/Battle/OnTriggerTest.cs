/*
 * Passes Unity's 3D and 2D trigger callbacks to an IOnTriggerTest receiver, handing over itself
 * and the other collider. The receiver is looked up with GetComponentInParent, which searches this
 * object and its parents, and controller is set to the receiver's game object. OnEnable and Start
 * both set the layer, either the custom mask's layer or "Hit", and then try the lookup. If no
 * receiver is found then, the first trigger callback after each enable retries the lookup once,
 * guarded by triggerInit. That event is forwarded only if the retry succeeds; later events are
 * dropped until the next enable.
 */
using UnityEngine;
using Battle;

namespace Battle
{
    public class OnTriggerTest : MonoBehaviour
    {
        public GameObject controller;
        public IOnTriggerTest iOnTriggerTest;

        public OnTriggerType triggerType;

        public bool autoSetLayer = true;
        [SerializeField]
        protected bool useCustomLayer;
        [SerializeField]
        protected LayerMask customLayer = (LayerMask)0;
        protected bool triggerInit;
        public Vector3 scenePos;

        /// <summary>
        /// Turns the name into an index with LayerMask.NameToLayer and hands it to the int
        /// overload.
        /// </summary>
        public void SetTriggerLayer(string layer)
        {
            var tempLayer = LayerMask.NameToLayer(layer);
            SetTriggerLayer(tempLayer);
        }
        public void SetTriggerLayer(int layer)
        {
            // The whole update, including SetLayerRecursively, runs only when this object's own
            // layer differs, so children are left as they are when the root already matches.
            if (gameObject.layer != layer)
            {
                gameObject.layer = layer;
                gameObject.SetLayerRecursively(layer);
            }
        }

        /// <summary>
        /// Does nothing when autoSetLayer is off, so a layer set in the editor or by
        /// SetTriggerLayer is kept.
        /// </summary>
        protected void AutoSetLayer()
        {
            if (autoSetLayer)
            {
                if (useCustomLayer)
                {
                    // customLayer is a bit mask, so log2 of its value gives a bit index: a mask of
                    // 256 (bit 8) gives layer 8, and a mask of 12 (bits 2 and 3) gives log2 of
                    // about 3.58, which the int cast truncates to 3, the highest set bit. The
                    // clamp keeps the result inside Unity's 0 to 31 layer range.
                    SetTriggerLayer(Mathf.Clamp((int)Mathf.Log(customLayer.value, 2), 0, 31));
                }
                else
                {
                    SetTriggerLayer("Hit");
                }
            }
        }

        /// <summary>
        /// Looks up the receiver only while none is assigned, so a receiver set in the inspector or
        /// found earlier is kept and repeat calls cost nothing.
        /// </summary>
        protected void InitData()
        {
            if (iOnTriggerTest == null)
            {
                iOnTriggerTest = GetComponentInParent<IOnTriggerTest>();
                if (iOnTriggerTest == null)
                {
                    iOnTriggerTest = null;
                }
                else
                {
                    // The cast to MonoBehaviour gives access to the receiver's game object, which
                    // is stored in controller.
                    controller = ((MonoBehaviour)(object)iOnTriggerTest).gameObject;
                }
            }
        }

        /// <summary>
        /// Clearing triggerInit lets the callbacks retry the lookup once more after each re-enable.
        /// </summary>
        protected void OnEnable()
        {
            triggerInit = false;
            AutoSetLayer();
            InitData();
        }

        /// <summary>
        /// Repeats the setup done in OnEnable; InitData returns at once when OnEnable already found
        /// a receiver.
        /// </summary>
        protected void Start()
        {
            AutoSetLayer();
            InitData();
        }

        /// <summary>
        /// The same pattern is used by all six callbacks: forward when a receiver exists, otherwise
        /// spend the single retry allowed per enable.
        /// </summary>
        protected void OnTriggerEnter(Collider other)
        {
            if (iOnTriggerTest != null)
            {
                iOnTriggerTest.OnTriggerTestEnter(this, other);
            }
            else
            {
                // Once the retry has been used and failed, events reach nobody until OnEnable
                // resets triggerInit.
                if (!triggerInit)
                {
                    triggerInit = true;
                    InitData();
                    if (iOnTriggerTest != null)
                    {
                        iOnTriggerTest.OnTriggerTestEnter(this, other);
                    }
                }
            }
        }
        protected void OnTriggerStay(Collider other)
        {
            if (iOnTriggerTest != null)
            {
                iOnTriggerTest.OnTriggerTestStay(this, other);
            }
            else
            {
                if (!triggerInit)
                {
                    triggerInit = true;
                    InitData();
                    if (iOnTriggerTest != null)
                    {
                        iOnTriggerTest.OnTriggerTestStay(this, other);
                    }
                }
            }
        }
        protected void OnTriggerExit(Collider other)
        {
            if (iOnTriggerTest != null)
            {
                iOnTriggerTest.OnTriggerTestExit(this, other);
            }
            else
            {
                if (!triggerInit)
                {
                    triggerInit = true;
                    InitData();
                    if (iOnTriggerTest != null)
                    {
                        iOnTriggerTest.OnTriggerTestExit(this, other);
                    }
                }
            }
        }

        protected void OnTriggerEnter2D(Collider2D other)
        {
            if (iOnTriggerTest != null)
            {
                iOnTriggerTest.OnTriggerTestEnter2D(this, other);
            }
            else
            {
                if (!triggerInit)
                {
                    triggerInit = true;
                    InitData();
                    if (iOnTriggerTest != null)
                    {
                        iOnTriggerTest.OnTriggerTestEnter2D(this, other);
                    }
                }
            }
        }
        protected void OnTriggerStay2D(Collider2D other)
        {
            if (iOnTriggerTest != null)
            {
                iOnTriggerTest.OnTriggerTestStay2D(this, other);
            }
            else
            {
                if (!triggerInit)
                {
                    triggerInit = true;
                    InitData();
                    if (iOnTriggerTest != null)
                    {
                        iOnTriggerTest.OnTriggerTestStay2D(this, other);
                    }
                }
            }
        }
        protected void OnTriggerExit2D(Collider2D other)
        {
            if (iOnTriggerTest != null)
            {
                iOnTriggerTest.OnTriggerTestExit2D(this, other);
            }
            else
            {
                if (!triggerInit)
                {
                    triggerInit = true;
                    InitData();
                    if (iOnTriggerTest != null)
                    {
                        iOnTriggerTest.OnTriggerTestExit2D(this, other);
                    }
                }
            }
        }
    }
}
