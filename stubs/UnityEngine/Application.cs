// Stands in for the Unity engine's platform classes: Time, Application (the Android player),
// SystemInfo's device id, Screen, Debug (printing to stdout), the attributes, WWW.EscapeURL and the
// Android Java bridge.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return Engine.s_Time; } }
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float fixedDeltaTime { get { return Engine.FrameTime; } }
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string version = "1.0";
		public static int targetFrameRate { get; set; }
		public static string persistentDataPath
		{
			get
			{
				return Environment.GetEnvironmentVariable("GAME_DATA_DIR") ??
					System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game", "data");
			}
		}
		public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }
	}

	public static class SystemInfo
	{
		/// The device's id, a hash of its storage: a device here is its persistentDataPath, so two
		/// data folders are two devices.
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] path = System.Text.Encoding.UTF8.GetBytes(System.IO.Path.GetFullPath(Application.persistentDataPath));
				return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(path)).ToLowerInvariant();
			}
		}
	}

	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public static class Debug
	{
		/// Debug.isDebugBuild: a development build shows the cheat panels; the host runs a release
		/// build, and only a test can set it to a development one.
		public static bool isDebugBuild { get; set; }

		public static Action<string> Output = Console.WriteLine;

		public static void Log(object message) { Output(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
	}

	public sealed class WWW
	{
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}

	public class AndroidJavaObject : IDisposable
	{
		readonly string m_Name;
		internal AndroidJavaObject(string name) { m_Name = name; }
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return (FieldType)(object)new AndroidJavaObject(m_Name + "." + fieldName);
		}
		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Debug.Log("[Android] " + m_Name + "." + methodName + "(" + string.Join(", ", args) + ")");
			if (methodName == "moveTaskToBack") Engine.Broadcast("OnApplicationPause", true);
			return default(ReturnType);
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	public class PropertyAttribute : Attribute { }
	public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	public sealed class MultilineAttribute : PropertyAttribute { }
	public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public int order { get; set; } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
