// The host side of the Unity stand-in: what Unity's player does around the game's scripts. The start (example/) and the tests
// fill the scene and prefab tables, then run frames and feed input through it. Scenes and prefabs are blank placeholders that
// carry the game components the table places.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();
        public static readonly List<Exception> Errors = new List<Exception>();
        internal static readonly string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public const float FrameTime = 1f / 30f;
        public static bool QuitRequested;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly List<Contact> contacts = new List<Contact>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static List<Component> building;
        private static bool buildingAsset;
        private static string pendingLevel;
        private static AsyncOperation pendingOperation;
        private static float fixedTime;

        // Registers a GameObject; during a build it is a placeholder of the scene or prefab.
        internal static void Register(GameObject go)
        {
            if (building != null)
                go.placeholder = true;
            go.asset = buildingAsset;
            if (!buildingAsset)
                objects.Add(go);
        }

        internal static void Added(Component c)
        {
            if (building != null)
            {
                if (c.GetType().Assembly != typeof(Object).Assembly)
                    building.Add(c);
                return;
            }
            Sync(c);
        }

        internal static Transform MakeChild(Transform parent, string name)
        {
            bool wasAsset = buildingAsset;
            buildingAsset = parent.gameObject.asset;
            GameObject go = new GameObject(name);
            buildingAsset = wasAsset;
            go.placeholder = true;
            go.transform.SetParentLocal(parent);
            return go.transform;
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            return objects.ToArray();
        }

        // The object at a path of names from a scene root, or null; where names repeat, the first active one.
        public static GameObject Find(string path)
        {
            GameObject found = null;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null)
                    found = FindFrom(go.transform, path.Split('/'), 0, found);
            return found;
        }

        private static GameObject FindFrom(Transform t, string[] names, int depth, GameObject found)
        {
            if (t.name != names[depth] || (found != null && found.activeInHierarchy))
                return found;
            if (depth == names.Length - 1)
                return found == null || t.gameObject.activeInHierarchy ? t.gameObject : found;
            foreach (Transform child in t.children.ToArray())
                found = FindFrom(child, names, depth + 1, found);
            return found;
        }

        // The component of that type that the object holds, making none.
        public static T Existing<T>(GameObject go) where T : Component
        {
            return (T)go.GetComponentOnly(typeof(T));
        }

        // Runs Awake and OnEnable or OnDisable for what a change of activation touched.
        internal static void Refresh(GameObject go)
        {
            if (building != null && !go.destroyed)
                return;
            foreach (Component c in go.components.ToArray())
                Sync(c);
            foreach (Transform child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        internal static void Sync(Component c)
        {
            if (c.destroyed || c.owner.asset || building != null)
                return;
            bool active = c.owner.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake", null);
            }
            bool on = active && (!(c is Behaviour) || ((Behaviour)c).enabled);
            if (on != c.enabledNotified && !c.destroyed)
            {
                c.enabledNotified = on;
                Send(c, on ? "OnEnable" : "OnDisable", null);
                if (!active && c is MonoBehaviour)
                    ((MonoBehaviour)c).StopAllCoroutines();
            }
        }

        private static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m))
                return m;
            for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1)
                    {
                        m = candidate;
                        break;
                    }
            methods[key] = m;
            return m;
        }

        // Calls a message on a MonoBehaviour, as Unity would; an exception is logged and kept, and the game goes on.
        internal static bool Send(Component c, string name, object value)
        {
            if (!(c is MonoBehaviour))
                return false;
            MethodInfo m = Method(c.GetType(), name);
            if (m == null)
                return false;
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
                object result = m.Invoke(c, args);
                if (result is System.Collections.IEnumerator)
                    ((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException);
            }
            return true;
        }

        internal static object Call(MonoBehaviour c, string name, object value)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null)
                throw new MissingMethodException(c.GetType().Name, name);
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException);
                return null;
            }
        }

        internal static void Fail(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e.ToString());
        }

        // Builds the objects of a scene or prefab, then fills their blank fields; Awake runs after, for the whole build.
        private static void Build(Action builder)
        {
            List<Component> outer = building;
            building = new List<Component>();
            try
            {
                builder();
                foreach (Component c in building.ToArray())
                    FillFields(c);
            }
            finally
            {
                building = outer;
            }
        }

        /// <summary>
        /// A null public or [SerializeField] field of type GameObject, Transform or a concrete
        /// engine component gets a new placeholder child named after the field, unlike Unity, where
        /// an unassigned object reference reads as null; filling a null array of objects with an
        /// empty one and a serializable class with a new instance matches Unity.
        /// </summary>
        private static void FillFields(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null)
                        continue;
                    Type ft = f.FieldType;
                    object value = null;
                    if (ft == typeof(GameObject))
                        value = MakeChild(c.transform, f.Name).gameObject;
                    else if (ft == typeof(Transform))
                        value = MakeChild(c.transform, f.Name);
                    else if (typeof(Component).IsAssignableFrom(ft) && ft.Assembly == typeof(Object).Assembly && !ft.IsAbstract)
                        value = MakeChild(c.transform, f.Name).gameObject.GetComponent(ft);
                    else if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                        value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsClass && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                        && (ft.IsSerializable || ft == typeof(AnimationCurve)) && ft.GetConstructor(Type.EmptyTypes) != null)
                        value = Activator.CreateInstance(ft);
                    if (value != null)
                        f.SetValue(c, value);
                }
        }

        // A prefab asset, as Resources.Load gives it: a blank placeholder with the game components of the prefab table.
        internal static GameObject LoadPrefab(string name)
        {
            GameObject prefab = null;
            bool wasAsset = buildingAsset;
            buildingAsset = true;
            try
            {
                // Each call builds a new prefab object from the table, whereas Unity's
                // Resources.Load gives the same asset for the same path every time.
                Build(() => prefab = BuildPrefab(name, name));
            }
            finally
            {
                buildingAsset = wasAsset;
            }
            return prefab;
        }

        private static GameObject BuildPrefab(string prefabName, string objectName)
        {
            GameObject go = new GameObject(objectName);
            go.prefabName = prefabName;
            Action<GameObject> builder;
            if (Prefabs.TryGetValue(prefabName, out builder))
                builder(go);
            return go;
        }

        internal static GameObject Clone(GameObject prefab, Vector3? position = null, Quaternion? rotation = null)
        {
            // Only a prefab from LoadPrefab is accepted, unlike Unity's Instantiate, which copies
            // any object with its current values; the clone is rebuilt from the prefab table, so
            // changes made to the loaded prefab do not carry over to it.
            if (prefab.prefabName == null)
                throw new NotSupportedException("only prefabs are instantiated: " + prefab.name);
            GameObject clone = null;
            Build(() => clone = BuildPrefab(prefab.prefabName, prefab.name + "(Clone)"));
            if (position != null)
                clone.transform.position = position.Value;
            if (rotation != null)
                clone.transform.rotation = rotation.Value;
            Refresh(clone);
            return clone;
        }

        // Loads a scene from the table at the end of this frame, as Unity does.
        internal static AsyncOperation RequestLevel(string name)
        {
            pendingLevel = name;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        // Loads a scene now: destroys what is not kept, builds the new scene, then wakes it.
        public static void LoadLevel(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keptOnLoad)
                    DestroyNow(go);
            Action builder;
            if (!Scenes.TryGetValue(name, out builder))
                throw new ArgumentException("scene not in the host's table: " + name);
            Application.loadedLevelName = name;
            List<GameObject> before = new List<GameObject>(objects);
            Build(builder);
            foreach (GameObject go in objects.ToArray())
                if (!before.Contains(go) && go.transform.parent == null)
                    Refresh(go);
        }

        internal static void QueueDestroy(Object obj, float at)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, at));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                    DestroyComponent(c);
                go.destroyed = true;
                objects.Remove(go);
                if (go.transform.parent != null)
                    go.transform.parent.children.Remove(go.transform);
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                DestroyComponent(component);
                component.owner.components.Remove(component);
                return;
            }
            obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.enabledNotified)
            {
                c.enabledNotified = false;
                Send(c, "OnDisable", null);
            }
            if (c.awoken)
                Send(c, "OnDestroy", null);
            if (c is MonoBehaviour)
                ((MonoBehaviour)c).StopAllCoroutines();
            c.destroyed = true;
        }

        private static List<Component> Live()
        {
            List<Component> live = new List<Component>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    live.AddRange(go.components);
            return live;
        }

        private static void Broadcast(string message)
        {
            foreach (Component c in Live())
                if (!c.destroyed && c.started && c.owner.activeInHierarchy && c is MonoBehaviour && ((MonoBehaviour)c).enabled)
                    Send(c, message, null);
        }

        // One frame of FrameTime seconds: fixed steps, Start, Update, Invoke, coroutines, animation, LateUpdate, end of frame.
        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            // realtimeSinceStartup and unscaledDeltaTime grow by exactly FrameTime each frame,
            // while Unity reads them from the real clock; a run of 30 frames therefore always
            // reports one second of real time.
            Time.realtimeSinceStartup += FrameTime;
            float delta = FrameTime * Time.timeScale;
            fixedTime += delta;
            while (fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Time.time += Time.fixedDeltaTime;
                delta -= Time.fixedDeltaTime;
                foreach (Component c in Live())
                    if (c is MonoBehaviour && !c.started)
                        Start(c);
                Broadcast("FixedUpdate");
                foreach (Contact contact in contacts.ToArray())
                    contact.Step();
            }
            Time.time += delta;
            Time.deltaTime = FrameTime * Time.timeScale;
            foreach (Component c in Live())
                if (c is MonoBehaviour && !c.started)
                    Start(c);
            Broadcast("Update");
            foreach (Component c in Live())
                if (c is MonoBehaviour && !c.destroyed)
                    ((MonoBehaviour)c).RunInvocations();
            RunCoroutines(false);
            foreach (Component c in Live())
                if (!c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled))
                    c.EngineUpdate();
            Broadcast("LateUpdate");
            RunCoroutines(true);
            foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
                if (d.Value <= Time.time)
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.Key);
                }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                AsyncOperation operation = pendingOperation;
                pendingLevel = null;
                LoadLevel(level);
                operation.isDone = true;
            }
            Input.EndFrame();
        }

        private static void Start(Component c)
        {
            if (!((Behaviour)c).enabled)
                return;
            c.started = true;
            Send(c, "Start", null);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Component c in Live())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m == null || m.destroyed)
                    continue;
                foreach (Coroutine routine in m.coroutines.ToArray())
                    if (routine.Ready(endOfFrame))
                        routine.Step();
            }
        }

        // Runs frames for the given seconds of host time.
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f && !QuitRequested; t += FrameTime)
                Frame();
        }

        public static void KeyDown(KeyCode key)
        {
            Input.PressKey(key);
        }

        // A touch of the screen on an object: the left mouse button is down during the next frame, and a touch's ray finds the object.
        public static void Touch(GameObject touched)
        {
            Input.SetMouse(true, Input.mousePosition);
            Input.touched = touched;
        }

        // One brief contact, as the physics reports it: enter now, stay on the next fixed step, then exit.
        public static void Trigger(GameObject target, GameObject other)
        {
            Collider collider = other.GetComponent<Collider>();
            target.SendMessage("OnTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
            contacts.Add(new Contact { target = target, other = collider });
        }

        private class Contact
        {
            public GameObject target;
            public Collider other;

            public void Step()
            {
                contacts.Remove(this);
                if (target == null)
                    return;
                target.SendMessage("OnTriggerStay", other, SendMessageOptions.DontRequireReceiver);
                if (target != null)
                    target.SendMessage("OnTriggerExit", other, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
