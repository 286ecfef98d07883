// Stand-in for Unity's Animator and its controller asset. A controller is a list of states built
// by the host; the first is the default. Animation events are method names sent with SendMessage
// to the animator's object when a state starts or when it has played its length.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimatorState
    {
        public string name;
        public float length;
        public string[] startEvents = new string[0];
        public string[] endEvents = new string[0];
        /// <summary>The state that follows once this one has played; null stays here.</summary>
        public string next;
        /// <summary>When this bool is true at the end, branchNext follows instead of next.</summary>
        public string branchBool, branchNext;
        /// <summary>The state does not end while this bool is true.</summary>
        public string holdBool;
        /// <summary>Entered from any other state on this trigger (consumed) or while this bool is true.</summary>
        public string trigger, whenBool;
        /// <summary>Enabled only while this state plays (the racket's collider during Stroke).</summary>
        public Behaviour[] enables = new Behaviour[0];
    }

    public class RuntimeAnimatorController : Object
    {
        public List<AnimatorState> states = new List<AnimatorState>();

        public RuntimeAnimatorController(string name) { this.name = name; }
    }

    public struct AnimatorStateInfo
    {
        public int nameHash;
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        RuntimeAnimatorController controller;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        HashSet<string> triggers = new HashSet<string>();
        AnimatorState current;
        float stateTime;
        bool ended;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                bools.Clear();
                triggers.Clear();
                Enter(controller == null ? null : controller.states.FirstOrDefault(), false);
            }
        }

        public int layerCount { get { return 1; } }

        /// <summary>The name of the state playing now, for the host's screen.</summary>
        public string stateName { get { return current == null ? null : current.name; } }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name)
        {
            bool v;
            return bools.TryGetValue(name, out v) ? v : triggers.Contains(name);
        }

        public void SetTrigger(string name) { triggers.Add(name); }

        public void ResetTrigger(string name) { triggers.Remove(name); }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (var ch in name) h = (h ^ ch) * 16777619;
                return h;
            }
        }

        static int FullHash(AnimatorState s) { return StringToHash("Base Layer." + s.name); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            if (current == null) return new AnimatorStateInfo();
            return new AnimatorStateInfo
            {
                nameHash = FullHash(current),
                normalizedTime = current.length > 0 ? stateTime / current.length : 1
            };
        }

        /// <summary>Jumps to the state at that normalized time, firing no start events.</summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            var s = controller == null ? null : controller.states.FirstOrDefault(x => FullHash(x) == stateNameHash || StringToHash(x.name) == stateNameHash);
            if (s == null) return;
            Enter(s, false);
            stateTime = normalizedTime * s.length;
            ended = stateTime >= s.length && s.length > 0;
        }

        public void Update(float deltaTime) { Tick(deltaTime); }

        void Enter(AnimatorState state, bool fireEvents)
        {
            if (current != null) foreach (var b in current.enables) b.enabled = false;
            current = state;
            stateTime = 0;
            ended = false;
            if (state == null) return;
            foreach (var b in state.enables) b.enabled = true;
            if (fireEvents) foreach (var e in state.startEvents) SendMessage(e);
        }

        bool Held(AnimatorState s) { return s.holdBool != null && GetBool(s.holdBool); }

        internal override void Tick(float deltaTime)
        {
            if (current == null) return;
            bool held = Held(current);
            foreach (var s in controller.states)
            {
                if (s == current) continue;
                if (s.whenBool != null && GetBool(s.whenBool)) { Enter(s, true); break; }
                if (!held && s.trigger != null && triggers.Remove(s.trigger)) { Enter(s, true); break; }
            }
            var state = current;
            stateTime += deltaTime;
            if (!ended && stateTime >= state.length)
            {
                ended = true;
                foreach (var e in state.endEvents) SendMessage(e);
            }
            if (ended && state == current && !Held(state))
            {
                var n = state.branchBool != null && GetBool(state.branchBool) ? state.branchNext : state.next;
                if (n != null) Enter(controller.states.First(x => x.name == n), true);
            }
        }

        /// <summary>Re-activating the object puts it back in the default state.</summary>
        internal override void OnActivation(bool active)
        {
            if (active && controller != null) Enter(controller.states.FirstOrDefault(), false);
        }

        internal override void OnCloned(Component src)
        {
            bools = new Dictionary<string, bool>(bools);
            triggers = new HashSet<string>(triggers);
        }
    }
}
