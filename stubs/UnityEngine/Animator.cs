// Stand-in for Unity's Animator: it keeps its parameters and plays named states, each lasting one
// second of normalizedTime, calling the StateMachineBehaviours that the host attached to them.
// No clips, blending or transitions.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HumanBodyBones
    {
        LeftFoot,
        RightFoot,
        LeftHand,
        RightHand,
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float normalizedTime;

        public bool IsName(string name)
        {
            return m_Name == name;
        }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        Dictionary<string, List<StateMachineBehaviour>> m_Behaviours = new Dictionary<string, List<StateMachineBehaviour>>();
        AnimatorStateInfo m_State;

        internal override void OnCloned()
        {
            m_Parameters = new Dictionary<string, object>(m_Parameters);
            m_Behaviours = new Dictionary<string, List<StateMachineBehaviour>>(m_Behaviours);
        }

        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public int GetInteger(string name) { return m_Parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public float GetFloat(string name) { return m_Parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }

        // A trigger enters the state of the same name.
        public void SetTrigger(string name)
        {
            Play(name);
        }

        public void Play(string stateName)
        {
            Exit();
            m_State = new AnimatorStateInfo { m_Name = stateName };
            foreach (StateMachineBehaviour b in Behaviours())
            {
                b.OnStateEnter(this, m_State, 0);
            }
        }

        /// <summary>
        /// Ignores layerIndex: one state for the whole animator, where Unity keeps one per layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return m_State;
        }

        /// <summary>
        /// Searches descendants, depth first, for one named after the bone; Unity finds the bone
        /// through the humanoid avatar, whatever its name.
        /// </summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            return Find(transform, humanBoneId.ToString());
        }

        static Transform Find(Transform t, string name)
        {
            foreach (Transform child in t.m_Children)
            {
                Transform found = child.name == name ? child : Find(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // Host side: what the animator controller asset would hold.
        public void AddBehaviour(string stateName, StateMachineBehaviour behaviour)
        {
            if (!m_Behaviours.ContainsKey(stateName))
            {
                m_Behaviours[stateName] = new List<StateMachineBehaviour>();
            }
            m_Behaviours[stateName].Add(behaviour);
        }

        List<StateMachineBehaviour> Behaviours()
        {
            return m_State.m_Name != null && m_Behaviours.TryGetValue(m_State.m_Name, out List<StateMachineBehaviour> list) ? new List<StateMachineBehaviour>(list) : new List<StateMachineBehaviour>();
        }

        void Exit()
        {
            List<StateMachineBehaviour> leaving = Behaviours();
            AnimatorStateInfo state = m_State;
            m_State = new AnimatorStateInfo();
            foreach (StateMachineBehaviour b in leaving)
            {
                b.OnStateExit(this, state, 0);
            }
        }

        internal void Tick(float dt)
        {
            if (m_State.m_Name == null)
            {
                return;
            }
            m_State.normalizedTime += dt;
            // At 1 the state exits and leaves none current, so IsName is false afterwards; Unity
            // keeps a state current past its clip's end until a transition.
            if (m_State.normalizedTime >= 1f)
            {
                Exit();
                return;
            }
            foreach (StateMachineBehaviour b in Behaviours())
            {
                b.OnStateUpdate(this, m_State, 0);
            }
        }
    }
}
