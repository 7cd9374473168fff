// What every test needs: one scene at a time, a temporary data folder, and the log lines.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Games.Tests
{
	/// <summary>
	/// Console output and the scene are shared by the whole process, which is why the assembly runs
	/// tests one at a time. Each instance points persistentDataPath at its own folder, captures the
	/// console for Log, and clears Scene.errors.
	/// </summary>
	public abstract class Rig : IDisposable
	{
		readonly StringWriter log = new StringWriter();
		/// <summary>
		/// The original writer is kept so that Dispose can put it back.
		/// </summary>
		readonly TextWriter console = Console.Out;
		/// <summary>
		/// The GUID in "N" format makes the folder unique for each test instance.
		/// </summary>
		protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "games-tests-" + Guid.NewGuid().ToString("N"));

		protected Rig()
		{
			Application.persistentDataPath = dataPath;
			Console.SetOut(log);
			Scene.errors.Clear();
		}

		protected void Load(string mode) { Assert.True(Play.Host.Load(mode)); }
		protected string Log { get { return log.ToString(); } }
		protected static T Get<T>(string name) where T : Component { return Scene.Find(name).GetComponent<T>(); }
		protected static void Run(float seconds) { Scene.Run(seconds); }

		public void Dispose()
		{
			Console.SetOut(console);
			// IOException covers a folder that was never created, since DirectoryNotFoundException
			// derives from it. Other exceptions still propagate.
			try { Directory.Delete(dataPath, true); } catch (IOException) { }
		}
	}
}

namespace Games.Tests
{
	/// <summary>
	/// These extensions read and write instance or static fields of any visibility by name. An
	/// unknown name makes GetField return null and then throw NullReferenceException, and a wrong T
	/// throws InvalidCastException.
	/// </summary>
	public static class Private
	{
		const System.Reflection.BindingFlags All = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
		public static T Field<T>(this object o, string name) { return (T)o.GetType().GetField(name, All).GetValue(o); }
		public static void Field(this object o, string name, object value) { o.GetType().GetField(name, All).SetValue(o, value); }
	}
}
