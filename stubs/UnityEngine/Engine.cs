// Stand-in for the Unity engine, written for this project from what its scripts call: the host's
// side (scenes, frames), the life cycle of scripts, coroutines, messages, Instantiate and Destroy.
// No rendering, sound or physics engine. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// What the host program calls: it registers the builder of each scene, loads the first one and
    /// runs frames.
    /// </summary>
    public static class Host
    {
        public static void RegisterScene(int index, Action build) { Engine.scenes[index] = build; }

        /// <summary>
        /// Loads a scene at once; Application.LoadLevel waits for the end of the frame.
        /// </summary>
        public static void LoadScene(int index) { Engine.Load(index); }

        public static int LoadedScene { get { return Engine.loadedScene; } }

        /// <summary>
        /// Runs one frame with these touches in Input.touches.
        /// </summary>
        public static void Frame(params Touch[] touches) { Engine.Frame(touches); }

        /// <summary>
        /// Takes an object that the builder made out of the scene: it gets no calls until Instantiate
        /// makes live copies of it.
        /// </summary>
        public static void Prefab(GameObject prefab)
        {
            prefab.live = false;
            Engine.Live().Remove(prefab);
            for (int i = 0; i < prefab.transform.childCount; i++)
                Prefab(prefab.transform.GetChild(i).gameObject);
        }

        /// <summary>
        /// The live, active objects, in the order of creation.
        /// </summary>
        public static List<GameObject> Objects { get { return Engine.Live().FindAll(Engine.Alive); } }

        /// <summary>
        /// Ends every object, those kept through loads too, and every coroutine; time starts again.
        /// </summary>
        public static void Reset()
        {
            Engine.Unload(true);
            Time.time = 0f;
            Time.timeScale = 1f;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
        internal float resumeTime;
        internal bool done;
    }

    internal static class Engine
    {
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static int loadedScene = -1;
        private static readonly List<GameObject> live = new List<GameObject>();
        private static List<GameObject> building;
        private static readonly List<GameObject> destroyQueue = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        private static int levelToLoad = -1;

        internal static List<GameObject> Live() { return live; }

        internal static bool Alive(GameObject go) { return go.live && !go.markedForDestroy && go.activeInHierarchy; }

        internal static void Created(GameObject go)
        {
            go.live = true;
            live.Add(go);
            if (building != null)
                building.Add(go);
        }

        /// <summary>
        /// A script added at run time wakes at once; one added while a scene is built waits for the
        /// whole scene.
        /// </summary>
        internal static void Added(Component component)
        {
            if (building == null && component is MonoBehaviour script)
                Wake(script);
        }

        private static void Wake(MonoBehaviour script)
        {
            if (!Alive(script.gameObject))
                return;
            if (!script.awoken)
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            if (!script.enabledState && !script.gameObject.markedForDestroy)
            {
                script.enabledState = true;
                Call(script, "OnEnable");
            }
        }

        private static void Disable(MonoBehaviour script)
        {
            if (script.enabledState)
            {
                script.enabledState = false;
                Call(script, "OnDisable");
            }
        }

        private static void WakeObject(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
                if (component is MonoBehaviour script)
                    Wake(script);
        }

        private static void WakeTree(GameObject go)
        {
            WakeObject(go);
            for (int i = 0; i < go.transform.childCount; i++)
                WakeTree(go.transform.GetChild(i).gameObject);
        }

        /// <summary>
        /// Turning an object off here only calls OnDisable, and Resume checks only
        /// markedForDestroy, so the scripts' coroutines keep running while the object is off; Unity
        /// stops every coroutine of the scripts of an object that is deactivated.
        /// </summary>
        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (!go.live || building != null)
                return;
            if (active)
                WakeObject(go);
            else
                foreach (Component component in go.components.ToArray())
                    if (component is MonoBehaviour script)
                        Disable(script);
            for (int i = 0; i < go.transform.childCount; i++)
                if (go.transform.GetChild(i).gameObject.activeSelf)
                    ActiveChanged(go.transform.GetChild(i).gameObject, active);
        }

        internal static void Load(int index)
        {
            Unload(false);
            levelToLoad = -1;
            loadedScene = index;
            building = new List<GameObject>();
            scenes[index]();
            List<GameObject> built = building;
            building = null;
            foreach (GameObject go in built)
                if (go.live)
                    WakeObject(go);
        }

        internal static void Unload(bool all)
        {
            ProcessDestroys();
            foreach (GameObject go in live.ToArray())
                if (go.live && go.transform.parent is null && (all || !go.keptOnLoad))
                    Remove(go);
            if (all)
            {
                coroutines.Clear();
                touching.Clear();
                levelToLoad = -1;
            }
        }

        internal static void RequestLoad(int index) { levelToLoad = index; }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject clone = Clone(source, null);
            clone.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
                clone.transform.rotation = rotation;
            }
            if (building == null)
                WakeTree(clone);
            return original is GameObject ? clone : clone.GetComponent(original.GetType());
        }

        /// <summary>
        /// Copies the public fields of scripts and every setting of built-in components; the
        /// scripts' private fields start at their defaults.
        /// </summary>
        private static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.activeSelf = source.activeSelf;
            go.transform.SetParent(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components)
            {
                if (component is Transform)
                    continue;
                Component copy = (Component)Activator.CreateInstance(component.GetType());
                for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (component is MonoBehaviour ? field.IsPublic : !field.IsDefined(typeof(NonSerializedAttribute), false))
                            field.SetValue(copy, field.GetValue(component));
                go.Attach(copy);
            }
            for (int i = 0; i < source.transform.childCount; i++)
                Clone(source.transform.GetChild(i).gameObject, go.transform);
            return go;
        }

        /// <summary>
        /// Object.Destroy passes a component on as null, so destroying a component does nothing in
        /// this stub, unlike Unity, which removes that component.
        /// </summary>
        internal static void Destroy(GameObject go)
        {
            if (go == null || go.markedForDestroy)
                return;
            Mark(go);
            destroyQueue.Add(go);
        }

        private static void Mark(GameObject go)
        {
            go.markedForDestroy = true;
            for (int i = 0; i < go.transform.childCount; i++)
                Mark(go.transform.GetChild(i).gameObject);
        }

        private static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                GameObject go = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (!go.destroyed)
                    Remove(go);
            }
        }

        /// <summary>
        /// OnDisable, then the object, its children and their coroutines are gone.
        /// </summary>
        private static void Remove(GameObject go)
        {
            go.markedForDestroy = true;
            for (int i = go.transform.childCount - 1; i >= 0; i--)
                Remove(go.transform.GetChild(i).gameObject);
            // Only OnDisable is called here; this stub never calls OnDestroy, which Unity calls on
            // each script of a destroyed object.
            foreach (Component component in go.components)
                if (component is MonoBehaviour script)
                    Disable(script);
            foreach (Component component in go.components)
                component.destroyed = true;
            coroutines.RemoveAll(c => ReferenceEquals(c.owner.gameObject, go));
            go.transform.SetParent(null);
            live.Remove(go);
            go.live = false;
            go.destroyed = true;
        }

        internal static void Frame(Touch[] touches)
        {
            Input.touches = touches;
            // Each frame advances time by fixedDeltaTime times timeScale and runs FixedUpdate
            // exactly once while timeScale is above zero, whereas in Unity the frame length varies
            // and one frame can run FixedUpdate zero or several times.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;

            ForEachScript(null);
            if (Time.timeScale > 0f)
            {
                ForEachScript("FixedUpdate");
                foreach (Rigidbody body in Components<Rigidbody>())
                    body.Step();
                Triggers();
                Resume(c => c.waitingFor is WaitForFixedUpdate);
            }
            ForEachScript("Update");
            Resume(c => c.waitingFor == null || (c.waitingFor is WaitForSeconds && Time.time >= c.resumeTime - 1e-4f)
                || (c.waitingFor is Coroutine inner && inner.done));
            ForEachScript("LateUpdate");
            Resume(c => c.waitingFor is WaitForEndOfFrame);

            ProcessDestroys();
            if (levelToLoad >= 0)
                Load(levelToLoad);
            Input.touches = new Touch[0];
        }

        /// <summary>
        /// Starts each script that has not started yet, then calls the named method, if any.
        /// </summary>
        private static void ForEachScript(string methodName)
        {
            foreach (GameObject go in live.ToArray())
                foreach (Component component in go.components.ToArray())
                    if (component is MonoBehaviour script && script.enabledState && Alive(go))
                    {
                        if (!script.started)
                        {
                            script.started = true;
                            Call(script, "Start");
                        }
                        if (methodName != null && Alive(go))
                            Call(script, methodName);
                    }
        }

        internal static List<T> Components<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in live)
                if (Alive(go))
                    foreach (Component component in go.components)
                        if (component is T match)
                            found.Add(match);
            return found;
        }

        /// <summary>
        /// OnTriggerEnter or OnTriggerExit on both sides of each pair, one a trigger, that began or
        /// stopped overlapping since the last step.
        /// </summary>
        private static void Triggers()
        {
            List<Collider> colliders = Components<Collider>();
            List<Bounds> bounds = colliders.ConvertAll(c => c.bounds);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && Overlap(bounds[i], bounds[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                        if (!touching.Contains((colliders[i], colliders[j])))
                            entered.Add((colliders[i], colliders[j]));
                    }
            HashSet<(Collider, Collider)> before = touching;
            touching = now;
            // Only Enter and Exit messages are sent; unlike Unity, this stub never sends
            // OnTriggerStay.
            foreach ((Collider a, Collider b) in entered)
            {
                Send(a.gameObject, "OnTriggerEnter", b, true, false);
                Send(b.gameObject, "OnTriggerEnter", a, true, false);
            }
            foreach ((Collider a, Collider b) in before)
                if (!now.Contains((a, b)) && Alive(a.gameObject) && Alive(b.gameObject))
                {
                    Send(a.gameObject, "OnTriggerExit", b, true, false);
                    Send(b.gameObject, "OnTriggerExit", a, true, false);
                }
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y
                && a.min.z < b.max.z && b.min.z < a.max.z;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // There is no check that the owner is active here; Unity refuses to start a coroutine
            // on an inactive object and logs an error.
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in coroutines)
                if (coroutine.owner == owner)
                    coroutine.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        private static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.waitingFor = coroutine.routine.Current;
            if (coroutine.waitingFor is WaitForSeconds wait)
                coroutine.resumeTime = Time.time + wait.seconds;
        }

        private static void Resume(Predicate<Coroutine> ready)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
                if (!coroutine.done && !coroutine.owner.gameObject.markedForDestroy && ready(coroutine))
                    Step(coroutine);
        }

        /// <summary>
        /// Calls the method of that name on every script of the object that takes no parameter or
        /// one that fits the value.
        /// </summary>
        internal static void Send(GameObject go, string methodName, object value, bool hasValue, bool requireReceiver)
        {
            bool received = false;
            if (go.activeInHierarchy && !go.markedForDestroy)
                foreach (Component component in go.components.ToArray())
                    if (component is MonoBehaviour script)
                        received |= Call(script, methodName, value, hasValue);
            if (!received && requireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        private static bool Call(MonoBehaviour script, string methodName, object value = null, bool hasValue = false)
        {
            MethodInfo method = Find(script.GetType(), methodName, hasValue ? value?.GetType() ?? typeof(object) : null);
            if (method == null)
                return false;
            try
            {
                method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                // An exception from a script method leaves the frame at once, so later scripts are
                // not called; Unity logs such an exception and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        /// <summary>
        /// Looks through the base classes too, private methods included.
        /// </summary>
        private static MethodInfo Find(Type type, string methodName, Type valueType)
        {
            if (methods.TryGetValue((type, methodName, valueType), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.Name == methodName && (parameters.Length == 0 || (parameters.Length == 1 && valueType != null
                        && (valueType == typeof(object) ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsAssignableFrom(valueType)))))
                    {
                        found = method;
                        break;
                    }
                }
            methods[(type, methodName, valueType)] = found;
            return found;
        }
    }
}
