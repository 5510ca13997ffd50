// Stand-in for the Unity engine: only what the game's scripts call, plus the host's part (Engine,
// Resources.Add, Input and GUI fields the host sets, Application's record). It runs the scripts'
// messages and coroutines on simulated time; no physics engine, no collision detection, no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine {
	//Host: the objects of the loaded level, the frame step and level loading
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		public static Action<int> onLoadLevel; //builds the objects of a level
		internal static HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int levelToLoad = -1;

		public static void Reset(){
			objects.Clear(); kept.Clear(); coroutines.Clear();
			levelToLoad = Application.loadedLevel = -1;
			Application.quit = false;
			Application.openedURLs.Clear();
			Time.time = Time.realtimeSinceStartup = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Physics.gravity = new Vector3(0, -9.81f, 0);
			Input.acceleration = Vector3.zero;
			Input.mouseButtons = new bool[3];
			GUI.click = null;
		}

		//One frame: first Awake then Start of new behaviours, FixedUpdate, physics, Update, coroutines, LateUpdate, OnGUI
		public static void Step(){
			for(int i = 0; i < objects.Count; i++){
				// Awake runs here, on the next Step, for each behaviour added since the last one.
				// Unity instead runs Awake as soon as AddComponent or Instantiate creates the
				// component.
				foreach(var b in objects[i].Behaviours(false).Where(b => !b.awoken)){
					b.awoken = true;
					b.Call("Awake");
				}
			}
			for(int i = 0; i < objects.Count; i++){
				foreach(var b in objects[i].Behaviours(true).Where(b => !b.started)){
					b.started = true;
					if(b.Call("Start") is IEnumerator routine) b.StartCoroutine(routine);
				}
			}
			Time.frameCount++;
			Time.realtimeSinceStartup += Time.fixedDeltaTime;
			Time.time += Time.fixedDeltaTime * Time.timeScale;
			Send("FixedUpdate");
			foreach(var body in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null)) body.Move();
			Send("Update");
			foreach(var c in coroutines.ToArray()){
				// A coroutine is dropped only when its object leaves the scene; Unity also stops
				// coroutines when their GameObject is deactivated.
				if(!objects.Contains(c.owner.gameObject) || (c.frame < Time.frameCount && Time.time >= c.until && !c.Next())) coroutines.Remove(c);
			}
			Send("LateUpdate");
			GUI.shown.Clear();
			Send("OnGUI");
			GUI.click = null;
			Input.buttonsDown.Clear();
			Input.keysDown.Clear();
			if(levelToLoad >= 0){
				Application.loadedLevel = levelToLoad;
				levelToLoad = -1;
				// Removed objects get no OnDestroy, and a kept object's children are removed too;
				// Unity sends OnDestroy and keeps a kept object's whole hierarchy.
				objects.RemoveAll(o => !kept.Contains(o));
				onLoadLevel(Application.loadedLevel);
			}
		}

		public static void Seconds(float seconds){
			for(float end = Time.time + seconds; Time.time < end;) Step();
		}

		static void Send(string message){
			foreach(var o in objects.ToArray()){
				foreach(var b in o.Behaviours(true)) b.Call(message);
			}
		}
	}

	public class Object {
		public string name;

		/// <summary>
		/// Removal is immediate and leaves the children in the scene; Unity destroys after the
		/// current Update loop and takes the children along.
		/// </summary>
		public static void Destroy(Object obj){
			if(obj is Component c) c.gameObject.components.Remove(c);
			else Engine.objects.Remove(obj as GameObject);
		}

		//Copies a GameObject with its components and their public fields
		public static Object Instantiate(Object original){
			// A component as the original throws here, only public fields are copied and children
			// are left out; Unity clones components, serialized private fields and the whole
			// hierarchy.
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)"){ tag = source.tag };
			foreach(var c in source.components){
				var target = c is Transform ? copy.transform : copy.AddComponent(c.GetType());
				foreach(var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) f.SetValue(target, f.GetValue(c));
			}
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object {
			return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
		}

		public static void DontDestroyOnLoad(Object obj){
			// A component passed here is ignored because the cast gives null; Unity keeps that
			// component's GameObject.
			Engine.kept.Add(obj as GameObject);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }
		internal List<Component> components = new List<Component>();

		public GameObject(string name = "GameObject"){
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value){ activeSelf = value; }

		public T GetComponent<T>(){ return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type){
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public static GameObject FindWithTag(string tag){
			// A tag that is not defined gives null here, unlike Unity, which throws.
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		//Calls the method of that name on every component; inactive objects get no messages
		public void SendMessage(string methodName, object value = null){
			// A message that nothing handles passes silently here; Unity's default logs an error
			// when no receiver exists.
			if(!activeInHierarchy) return;
			foreach(var c in components.ToArray()) c.Call(methodName, value);
		}

		internal MonoBehaviour[] Behaviours(bool enabledOnly){
			if(!activeInHierarchy) return new MonoBehaviour[0];
			return components.OfType<MonoBehaviour>().Where(b => b.enabled || !enabledOnly).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>(){ return gameObject.GetComponent<T>(); }

		internal object Call(string methodName, object arg = null){
			var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m == null) return null;
			return m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[]{ arg }, null);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine){
			var c = new Coroutine{ owner = this, routine = routine };
			if(c.Next()) Engine.coroutines.Add(c);
			return c;
		}

		public Coroutine StartCoroutine(string methodName){
			return StartCoroutine((IEnumerator)Call(methodName));
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float until;
		internal int frame;

		//Runs to the next yield; false once finished
		internal bool Next(){
			if(!routine.MoveNext()) return false;
			var wait = routine.Current as WaitForSeconds;
			until = wait == null ? 0 : Time.time + wait.seconds;
			frame = Time.frameCount;
			return true;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds){ this.seconds = seconds; }
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform parentTransform;
		List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position {
			// The parent's rotation and scale are ignored here; Unity includes them when
			// converting between local and world positions.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform GetChild(int index){ return children[index]; }
	}

	public class RectTransform : Transform {
		public Vector2 offsetMin;
		public Vector2 offsetMax;
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y){ this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return magnitude > 0 ? this / magnitude : zero; } }

		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d){ return new Vector3(a.x / d, a.y / d, a.z / d); }
		public override string ToString(){ return $"({x:F1}, {y:F1}, {z:F1})"; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1){ this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height){ this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector2 p){ return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180f;
		public static float Abs(float f){ return Math.Abs(f); }
		public static float Min(float a, float b){ return Math.Min(a, b); }
		public static float Max(float a, float b){ return Math.Max(a, b); }
		public static int Min(int a, int b){ return Math.Min(a, b); }
		public static int Max(int a, int b){ return Math.Max(a, b); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static float Range(float min, float max){ return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Time {
		public static float timeScale = 1;
		public static float time;
		public static float realtimeSinceStartup;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public enum KeyCode { JoystickButton0 = 330 }

	//The host sets what the player does this frame
	public static class Input {
		public static Vector3 acceleration;
		public static HashSet<string> buttonsDown = new HashSet<string>();
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static bool[] mouseButtons = new bool[3];

		public static bool GetButtonDown(string buttonName){ return buttonsDown.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key){ return keysDown.Contains(key); }
		public static bool GetMouseButton(int button){ return mouseButtons[button]; }
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	[Flags]
	public enum RigidbodyConstraints {
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
	}

	//Keeps a velocity that forces change; moves by it each frame unless frozen
	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public RigidbodyConstraints constraints;

		public void AddRelativeForce(Vector3 force){
			float yaw = transform.localEulerAngles.y * Mathf.Deg2Rad;
			// The force is turned by yaw alone, whereas Unity uses the body's full rotation.
			var world = new Vector3(force.x * MathF.Cos(yaw) + force.z * MathF.Sin(yaw), force.y, force.z * MathF.Cos(yaw) - force.x * MathF.Sin(yaw));
			velocity = velocity + world * (Time.fixedDeltaTime / mass);
		}

		public void AddRelativeTorque(float x, float y, float z){
			// The torque stays in world axes and is divided by mass; Unity applies it in local
			// axes and scales it by the inertia tensor.
			angularVelocity = angularVelocity + new Vector3(x, y, z) * (Time.fixedDeltaTime / mass);
		}

		internal void Move(){
			// No gravity acts, FreezePositionY stops all movement and FreezeRotationY all turning;
			// Unity applies gravity by default and freezes each axis on its own.
			if((constraints & RigidbodyConstraints.FreezePositionY) == 0) transform.position = transform.position + velocity * Time.fixedDeltaTime;
			if((constraints & RigidbodyConstraints.FreezeRotationY) == 0) transform.localEulerAngles = transform.localEulerAngles + new Vector3(0, angularVelocity.y * Time.fixedDeltaTime / Mathf.Deg2Rad, 0);
		}
	}

	public class Collider : Component {}

	public class Collision {
		public Collider collider;
	}

	public struct WheelHit {
		public Collider collider;
	}

	public class WheelCollider : Collider {
		public float motorTorque;
		public Collider ground; //host: what the wheel stands on, or null

		public bool GetGroundHit(out WheelHit hit){
			hit = new WheelHit{ collider = ground };
			return ground != null;
		}
	}

	public struct AnimatorStateInfo {}

	public class Animator : Behaviour {
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public static int StringToHash(string name){
			int hash = 0;
			foreach(char ch in name) hash = hash * 31 + ch;
			return hash;
		}

		public void SetFloat(string name, float value){ floats[name] = value; }
		public float GetFloat(string name){ return floats.GetValueOrDefault(name); }
		public void SetBool(string name, bool value){ bools[name] = value; }
		public bool GetBool(string name){ return bools.GetValueOrDefault(name); }
		public void SetTrigger(string name){ bools[name] = true; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex){ return new AnimatorStateInfo(); }
	}

	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play(){ isPlaying = true; }
		public void Stop(){ isPlaying = false; }
	}

	public class ParticleEmitter : Component {
		public bool emit;
	}

	public class TextMesh : Component {
		public string text;
		public Color color;
	}

	public static class Resources {
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		//Host: registers an asset; a prefab is not part of the scene
		public static void Add(string path, Object asset){
			Engine.objects.Remove(asset as GameObject);
			assets[path] = asset;
		}

		public static Object Load(string path){ return assets.GetValueOrDefault(path); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int loadedLevel = -1;
		public static bool quit;
		public static List<string> openedURLs = new List<string>();

		//The level is loaded at the end of the frame
		public static void LoadLevel(int index){ Engine.levelToLoad = index; }
		public static void Quit(){ quit = true; }
		public static void OpenURL(string url){ openedURLs.Add(url); }
	}

	//Fetches a file: or http: URL at once; a failure is reported in error
	public class WWW {
		public string error;
		string url;
		byte[] bytes;

		public WWW(string url){
			this.url = url;
			try {
				// The download completes, blocking, inside the constructor; Unity's WWW loads in
				// the background and is waited for with isDone or a yield.
				bytes = url.StartsWith("file:") ? File.ReadAllBytes(new Uri(url).LocalPath) : new HttpClient().GetByteArrayAsync(url).Result;
			} catch(Exception e){
				error = e.GetBaseException().Message;
			}
		}

		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// No image is decoded: the texture is empty and named after the URL, where Unity decodes
		/// the downloaded bytes.
		/// </summary>
		public Texture2D texture { get { return new Texture2D{ name = url }; } }
	}

	public class Texture2D : Object {}

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin : Object {
		public GUIStyle label = new GUIStyle();
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 480;
	}

	//Nothing is drawn: the host reads what was shown this frame and sets a click
	public static class GUI {
		public static GUISkin skin = new GUISkin();
		public static Vector2? click;
		public static List<string> shown = new List<string>();

		public static bool Button(Rect position, string text){
			bool hit = click.HasValue && position.Contains(click.Value);
			if(hit) click = null;
			return hit;
		}

		public static void DrawTexture(Rect position, Texture2D image){ shown.Add("[" + image.name + "]"); }
		public static void Label(Rect position, string text){ shown.Add(text); }
	}

	public static class Debug {
		public static void Log(object message){ Console.WriteLine(message); }
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}
}
